using System;
using System.Drawing;
using System.Windows.Forms;
using Tetra_Master.Settings;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;

namespace Tetra_Master
{
    /// <summary>
    /// Card shop: a drag-scrolled list of the 100 card types with their minimum price, an info
    /// panel with the card on offer and its stock, and the buy dialog (Buy, Trade, Stats, Cancel).
    /// Everything is drawn over BackgroundBitmap into the offscreen bitmap, then copied to screen.
    /// </summary>
    public class Shop : Form
    {
        private ShopItems _Shop = new ShopItems();
        private DrawWindow _Draw = new DrawWindow();
        private Bitmap offScreenBitmap, BackgroundBitmap, ListBitmap;
        private Graphics offScreenGraphics, onScreenGraphics, Background, ListLayer;
        private Random rand = new Random();

        private bool FirstShow = true;
        private bool moved;
        /// <summary>
        /// openWindow: 0 the shop, 1 the buy dialog, 2 the stats popup over it. press is
        /// what the last MouseDown hit: 1 list, 2 Recast, 3 Buy, 4 Back, 10 + n buy dialog option n.
        /// </summary>
        private int openWindow, press;
        /// <summary>
        /// First card type shown in the six row list, 0 to 94.
        /// </summary>
        private int first;
        private int moveInit;
        private int fInt;
        private bool fUp = true;
        /// <summary>
        /// The card on offer, null until a row is chosen.
        /// </summary>
        private CardData offer;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer BlinkingArrowsTimer;
        private System.Windows.Forms.Timer selectedT;

        public Shop()
        {
            InitializeComponent();
            _Shop.Load();
            offScreenBitmap = new Bitmap(800, 480);
            offScreenGraphics = Graphics.FromImage(offScreenBitmap);
            offScreenGraphics.Clear(BackColor);
            BackgroundBitmap = new Bitmap(800, 480);
            Background = Graphics.FromImage(BackgroundBitmap);
            // Items draws at the origin, so the list is drawn on its own list-sized surface.
            ListBitmap = new Bitmap(PreLoader.Key(6, new int[] { 0, 0 })[2], PreLoader.Key(6, new int[] { 0, 0 })[3]);
            ListLayer = Graphics.FromImage(ListBitmap);
            onScreenGraphics = CreateGraphics();
            BlinkingArrowsTimer.Enabled = true;
            selectedT.Enabled = true;
        }

        private void Shop_Paint(object sender, PaintEventArgs e)
        {
            if (FirstShow)
            {
                FirstShow = false;
                _Shop.PaintScreen(Background, Main.UserProfile);
            }
            PaintBack();
        }

        /// <summary>
        /// Draws the whole screen from the statics, so funds and stock are right again after a
        /// trade has changed them.
        /// </summary>
        private void PaintBack()
        {
            offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
            _Draw.sNumbers(offScreenGraphics, Main.UserProfile[2].ToString(), PreLoader.Key(6, new int[] { 0, 3 }));

            Rectangle list = PreLoader.Key(6, 0, new int[] { 0, 0 });
            ListLayer.DrawImage(BackgroundBitmap, new Rectangle(0, 0, list.Width, list.Height), list, GraphicsUnit.Pixel);
            _Shop.Items(ListLayer, first);
            offScreenGraphics.DrawImage(ListBitmap, list.X, list.Y);

            if (offer != null)
            {
                _Shop.Show_Info(offScreenGraphics, offer, Main.Stock_Check(offer.CardFace));
                _Shop.Info_Selected(offScreenGraphics, -1);
            }
            // The Buy option is only offered when the funds cover the price.
            if (openWindow > 0)
                _Shop.Buy_W(offScreenGraphics, offer, Main.UserProfile[2] >= _Draw.Price(offer));
            if (openWindow == 2)
                _Shop.Stats(offScreenGraphics, offer);
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
        }

        private void Shop_MouseDown(object sender, MouseEventArgs e)
        {
            press = 0; moved = false;
            switch (openWindow)
            {
                case 0:
                    if (PreLoader.Key(6, e, new int[] { 1, 0 })) { press = 1; moveInit = e.Y; }
                    if (offer != null)
                    {
                        if (PreLoader.Key(6, e, new int[] { 2, 1 })) { press = 2; _Shop.Info_Selected(offScreenGraphics, 0); }
                        if (PreLoader.Key(6, e, new int[] { 2, 2 })) { press = 3; _Shop.Info_Selected(offScreenGraphics, 1); }
                    }
                    if (PreLoader.Key(6, e, new int[] { 5 })) { press = 4; }
                    break;
                case 1:
                    for (int a = 0; a < 4; a++)
                    {
                        if (PreLoader.Key(6, e, new int[] { 4, a }))
                        {
                            press = 10 + a;
                            _Shop.Buy_Selected(offScreenGraphics, a);
                        }
                    }
                    break;
            }
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
        }

        /// <summary>
        /// Every 36 pixels of vertical drag on the list scrolls it by one row.
        /// </summary>
        private void Shop_MouseMove(object sender, MouseEventArgs e)
        {
            if (press == 1)
            {
                int place = first;
                if (e.Y > moveInit + 36 && first > 0)
                    first--;
                if (e.Y < moveInit - 36 && first < 94)
                    first++;
                if (place != first)
                {
                    moveInit = e.Y;
                    moved = true;
                    PaintBack();
                }
            }
        }

        /// <summary>
        /// A press only acts when it is released on the same item it started on.
        /// </summary>
        private void Shop_MouseUp(object sender, MouseEventArgs e)
        {
            switch (press)
            {
                case 1:
                    if (!moved && PreLoader.Key(6, e, new int[] { 0, 0 }))
                        offer = _Draw.NewCard(first + (e.Y - PreLoader.Key(6, new int[] { 0, 0 })[1]) / 36, rand);
                    break;
                case 2:// Recast
                    if (PreLoader.Key(6, e, new int[] { 2, 1 }))
                        offer = _Draw.NewCard(offer.CardFace, rand);
                    break;
                case 3:
                    if (PreLoader.Key(6, e, new int[] { 2, 2 }))
                        openWindow = 1;
                    break;
                case 4:
                    if (PreLoader.Key(6, e, new int[] { 5 }))
                    {
                        Leave();
                        return;
                    }
                    break;
                case 10:// Buy
                    int price = _Draw.Price(offer);
                    if (PreLoader.Key(6, e, new int[] { 4, 0 }) && Main.UserProfile[2] >= price)
                    {
                        Main.UserProfile[2] -= price;
                        Main.UserCards.Add(Main.UserCards.Count, offer);
                        Main.CardGrid[offer.CardFace]++;
                        // The sold card is not offered again, so no two owned cards share one.
                        offer = _Draw.NewCard(offer.CardFace, rand);
                        openWindow = 0;
                    }
                    break;
                case 11:// Trade, for owned cards
                    if (PreLoader.Key(6, e, new int[] { 4, 1 }) && Main.UserCards.Count > 0)
                    {
                        Trade_buy trade = new Trade_buy();
                        trade.SetUp(Main.UserCards, Main.CardGrid, Main.UserProfile, offer.CardFace, offer.Stats, offer.Arrows);
                        offer = _Draw.NewCard(offer.CardFace, rand);
                        openWindow = 0;
                        trade.Show();
                    }
                    break;
                case 12:// Stats
                    if (PreLoader.Key(6, e, new int[] { 4, 2 }))
                        openWindow = 2;
                    break;
                case 13:// Cancel
                    if (PreLoader.Key(6, e, new int[] { 4, 3 }))
                        openWindow = 0;
                    break;
                default:
                    // The stats popup closes on a tap anywhere.
                    if (openWindow == 2)
                        openWindow = 1;
                    break;
            }
            PaintBack();
        }

        /// <summary>
        /// Blinks the list arrows that have more rows beyond them.
        /// </summary>
        private void BlinkingArrowsTimer_Tick(object sender, EventArgs e)
        {
            if (openWindow == 0)
            {
                _Shop.Item_blink(offScreenGraphics, first > 0, first < 94);
                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
            }
        }

        /// <summary>
        /// Pulses a red frame, in steps of 40, around the icon of the card on offer while its row
        /// is in view.
        /// </summary>
        private void selectedT_Tick(object sender, EventArgs e)
        {
            if (openWindow == 0 && offer != null && offer.CardFace >= first && offer.CardFace < first + 6)
            {
                int y = PreLoader.Key(6, new int[] { 0, 0 })[1] + (offer.CardFace - first) * 36;
                Brush f_Box = new SolidBrush(Color.FromArgb(fInt, 0, 0));
                for (int a = 0; a < 4; a++)
                    offScreenGraphics.FillRectangle(f_Box, PreLoader.Key(6, 0, new int[] { 1, 2, a, y }));
                f_Box.Dispose();
                Rectangle icons = PreLoader.Key(6, 0, new int[] { 1, 2, 4 });
                onScreenGraphics.DrawImage(offScreenBitmap, icons, icons, GraphicsUnit.Pixel);
                fInt += fUp ? 40 : -40;
                if (fInt > 255 || fInt < 0)
                {
                    fUp = !fUp;
                    fInt += fUp ? 80 : -80;
                }
            }
        }

        private void Shop_Resize(object sender, EventArgs e)
        {
            if (SystemSettings.ScreenOrientation != ScreenOrientation.Angle270)
            {
                new System.Threading.Thread(new Action(Restore_Angle).Invoke).Start();
            }
        }

        private void Restore_Angle()
        {
            System.Threading.Thread.Sleep(500);
            if (InvokeRequired)
            {
                Invoke(new Action(Set_Angle));
            }
        }

        private static void Set_Angle()
        {
            SystemSettings.ScreenOrientation = ScreenOrientation.Angle270;
        }

        /// <summary>
        /// Stops the timers and releases the drawing resources before the form closes.
        /// </summary>
        private void Leave()
        {
            BlinkingArrowsTimer.Enabled = false;
            selectedT.Enabled = false;
            _Shop.Dispose();
            _Draw.Dispose();
            ListLayer.Dispose();
            ListBitmap.Dispose();
            Background.Dispose();
            BackgroundBitmap.Dispose();
            offScreenGraphics.Dispose();
            onScreenGraphics.Dispose();
            offScreenBitmap.Dispose();
            GC.Collect();
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.BlinkingArrowsTimer = new System.Windows.Forms.Timer();
            this.selectedT = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // BlinkingArrowsTimer
            // 
            this.BlinkingArrowsTimer.Interval = 700;
            this.BlinkingArrowsTimer.Tick += new System.EventHandler(this.BlinkingArrowsTimer_Tick);
            // 
            // selectedT
            // 
            this.selectedT.Interval = 150;
            this.selectedT.Tick += new System.EventHandler(this.selectedT_Tick);
            // 
            // Shop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(8, 8, 8);
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "Shop";
            this.Text = "Shop";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Shop_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Shop_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Shop_MouseDown);
            this.Resize += new System.EventHandler(this.Shop_Resize);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Shop_MouseMove);
            this.ResumeLayout(false);
        }
    }
}
