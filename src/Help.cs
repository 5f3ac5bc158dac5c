/*
 * Shows one full-screen page of help text with a Menu button that closes it. Type must be called
 * before the first paint: it sets Title and Lines, and the first Paint composes the whole page
 * into an off-screen bitmap sized to the primary screen. After that, every paint and every button
 * change only copies that bitmap to the form. MouseDown and MouseUp hit-test MenuKey through
 * PreLoader.IR and share the pressed flag; a release on the button calls Leave, which releases the
 * drawing objects and closes the form. Resize pushes the screen back to landscape from a
 * short-lived thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;
using Tetra_Master.Resources;

namespace Tetra_Master
{
    /// <summary>
    /// One page of help text. Type(1) is the basics of the menus, Type(2) how a duel is played;
    /// Main calls Type before Show.
    /// </summary>
    public class Help : Form
    {
        #region Form Code
        /// <summary>
        /// Does every piece of drawing for this form; Leave disposes it together with the bitmap
        /// and both Graphics objects.
        /// </summary>
        private DrawWindow _Draw = new DrawWindow();
        /// <summary>
        /// The page is composed in offScreenBitmap through offScreenGraphics and reaches the form
        /// in one DrawImage, so each screen update is a single copy.
        /// </summary>
        private Graphics offScreenGraphics;
        private Graphics onScreenGraphics;
        private Bitmap offScreenBitmap;

        /// <summary>
        /// Four numbers for the Menu button, handed both to PreLoader.IR for hit-testing and to the
        /// drawing calls. Read as x, y, width and height, like the 16, 16, 300, 52 of the title
        /// window, they span 650 to 784 across and 16 to 68 down, which covers the (700, 40) that
        /// HelpTests taps.
        /// </summary>
        private int[] MenuKey = new int[] { 650, 16, 134, 52 };
        private string Title;
        private string[] Lines;
        private bool FirstShow = true;
        /// <summary>
        /// Set on MouseDown only when the press lands on the button; MouseUp acts only while it is
        /// set, so a press that starts elsewhere and ends on the button neither leaves nor redraws.
        /// </summary>
        private bool pressed;

        /// <summary>
        /// Each entry is one drawn line placed 24 px below the previous one, so these ten lines run
        /// from y 114 to 330.
        /// </summary>
        private string[] Basics = new string[] {
            "File, New: type a name to start a new game with five cards",
            "and some money. File, Save keeps the game in a slot, and",
            "File, Load brings a saved game back.",
            "View, Cards: the grid holds the 100 kinds of card. Tap a kind",
            "you own to see your copies, then trade one in or sell it.",
            "Shop, Buy: pick a card from the list and buy it with money.",
            "Duel, Local: choose a wager and an opponent, pick five of",
            "your cards and play. Continue goes back to a duel left",
            "halfway. Cards grow stronger with the battles they fight,",
            "and a duel can win you cards or money. Save often."
        };
        /// <summary>
        /// Fourteen lines: the last sits at 114 + 13 × 24 = 426, still inside the body window that
        /// spans y 94 to 464.
        /// </summary>
        private string[] Dueling = new string[] {
            "You and the opponent bring five cards each to a 4x4",
            "board, where some squares may be blocked. A coin decides",
            "who starts; then each places one card a turn on an empty",
            "square. A card has up to eight arrows. An arrow pointing",
            "at a foe's card flips it to your side, if that card points",
            "no arrow back. If it does, the two cards battle (you choose",
            "which, if more than one): attack against defence, each",
            "with a random roll. P cards attack physical defence, M",
            "magical, X the lower one; A uses its best stat against the",
            "foe's weakest. The loser changes sides, then its arrows",
            "take the cards they point at (a combo) and the winner's",
            "arrows flip the rest. With all cards down, the side holding",
            "more wins. The wager sets the prize: cards, money, or none",
            "in a practice duel."
        };

        private System.ComponentModel.IContainer components = null;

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
            this.SuspendLayout();
            //
            // Form
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(8, 8, 8);
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "Help";
            this.Text = "Help";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Help_MouseUp);
            this.Paint += new PaintEventHandler(this.Help_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Help_MouseDown);
            this.Resize += new System.EventHandler(this.Help_Resize);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// The bitmap takes the primary screen's full bounds rather than the client size, since the
        /// form is maximised. The one Graphics from CreateGraphics is kept and reused by every copy
        /// to the screen.
        /// </summary>
        public Help()
        {
            InitializeComponent();
            Screen curScreen = Screen.PrimaryScreen;
            offScreenBitmap = new Bitmap(curScreen.Bounds.Width, curScreen.Bounds.Height);
            offScreenGraphics = Graphics.FromImage(offScreenBitmap);
            offScreenGraphics.Clear(this.BackColor);
            onScreenGraphics = this.CreateGraphics();
        }

        /// <summary>
        /// 1 is the basics page (Main's Tutorial), 2 the dueling page (Main's F.A.Q).
        /// </summary>
        public void Type(int t)
        {
            // Any value other than 1, including 0 or a negative number, gives the dueling page.
            if (t == 1)
            {
                Title = "Basics";
                Lines = Basics;
            }
            else
            {
                Title = "Dueling";
                Lines = Dueling;
            }
        }
        #endregion

        #region Drawing Functions
        private void Help_Paint(object sender, PaintEventArgs e)
        {
            // The page is drawn once; later paints only copy it.
            if (FirstShow)
            {
                FirstShow = false;
                _Draw.Background(offScreenGraphics, 1);
                // Title box at the top left, then the Menu button drawn plain; MouseDown later
                // draws the pressed look over the same spot.
                _Draw.Window(offScreenGraphics, 2, 16, 16, 300, 52, true);
                _Draw.Text(offScreenGraphics, Title, 36, 31, 1);
                _Draw.TButton(offScreenGraphics, "Menu", 2, 1, MenuKey, false);

                _Draw.Window(offScreenGraphics, 1, 16, 94, 768, 370, true);
                _Draw.HorizontalBar(offScreenGraphics, 16, 88, 768, 2);
                _Draw.WindowName(offScreenGraphics, 28, 84, Constants.WindowNames.help);
                for (int i = 0; i < Lines.Length; i++)
                    _Draw.Text(offScreenGraphics, Lines[i], 36, 114 + i * 24, 2);
            }
            // The whole bitmap is copied through the stored onScreenGraphics on every paint;
            // e.Graphics and its clip rectangle are not used.
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
        }

        private void Help_Resize(object sender, EventArgs e)
        {
            // Forces landscape (Angle270) half a second after any resize to another orientation.
            if (SystemSettings.ScreenOrientation != ScreenOrientation.Angle270)
            {
                new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                {
                    // The wait runs on the worker thread, leaving the UI thread free meanwhile.
                    System.Threading.Thread.Sleep(500);
                    // The worker is not the thread that created the form, so InvokeRequired is
                    // true and the orientation change is sent to the UI thread through Invoke.
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new Action(() =>
                        {
                            SystemSettings.ScreenOrientation = ScreenOrientation.Angle270;
                        }));
                    }
                })).Start();
            }
        }
        #endregion

        #region Controls
        private void Help_MouseDown(object sender, MouseEventArgs e)
        {
            // A press anywhere off the button clears pressed, so a stale press never carries over
            // to the next release.
            pressed = PreLoader.IR(MenuKey).Contains(e.X, e.Y);
            if (pressed)
            {
                // The highlight goes into the off-screen bitmap, not just onto the screen, so any
                // repaint during the press keeps showing it.
                _Draw.SelectedWindow(offScreenGraphics, MenuKey[0], MenuKey[1], MenuKey[2], MenuKey[3], false);
                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
            }
        }
        private void Help_MouseUp(object sender, MouseEventArgs e)
        {
            // A release on the button after a press on it leaves. A release elsewhere after such a
            // press restores the plain button. A release with no press on the button does nothing.
            if (pressed && PreLoader.IR(MenuKey).Contains(e.X, e.Y))
                Leave();
            else if (pressed)
            {
                // Released off the button: it is drawn again without the highlight.
                pressed = false;
                _Draw.TButton(offScreenGraphics, "Menu", 2, 1, MenuKey, false);
                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
            }
        }
        #endregion

        #region Leaving Function
        /// <summary>
        /// Frees _Draw, both Graphics objects and the bitmap, runs a full garbage collection at
        /// once, then closes the form; HelpTests checks that the form is disposed after this.
        /// </summary>
        private void Leave()
        {
            _Draw.Dispose();
            offScreenGraphics.Dispose();
            onScreenGraphics.Dispose();
            offScreenBitmap.Dispose();
            GC.Collect();
            Close();
        }
        #endregion
    }
}
