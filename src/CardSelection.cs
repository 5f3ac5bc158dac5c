/*
 * Runs the screen where the player builds a five-card hand. Tapping a grid cell picks a card type
 * and starts a blinking frame. A further tap opens a scrolling strip of the owned copies of that
 * type, and tapping a row and its add button moves that copy in or out of one of five hand slots.
 * Every frame is assembled from layered bitmaps into offScreenBitmap and then copied, whole or in
 * parts, to the form through onScreenGraphics. Mouse handlers share a tap counter (press), the
 * hand array (cardDisplay), the chosen type (indexB) and the strip's top row (choiceint).
 * selectedT animates the highlight, and Selection_Snap finishes a drag and then runs the tap
 * actions. Once five slots are filled, a Duel button and a request overlay lead to the duel, and
 * Leave frees every bitmap before the form closes.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Drawing.Imaging;

using Tetra_Master.Resources;
using Tetra_Master.Settings;

namespace Tetra_Master
{
    public class CardSelection : Form
    {
        private IContainer components;
        /// <summary>
        /// Ticks every 150 ms to pulse the frame around the chosen grid cell.
        /// </summary>
        private System.Windows.Forms.Timer selectedT;
        /// <summary>
        /// Ticks every 10 ms to slide the copy strip to a whole-row position after a drag ends.
        /// </summary>
        private System.Windows.Forms.Timer Selection_Snap;
        /// <summary>
        /// Scratch rectangle filled from PreLoader.Key just before each use. It carries nothing
        /// from one call to the next.
        /// </summary>
        private Rectangle r_buff;
        /// <summary>
        /// Scratch array that each PreLoader.Key call replaces. What each index holds depends on
        /// the key arguments of that call, so read it right after the assignment.
        /// </summary>
        private int[] t_buff;
        /// <summary>
        /// Background holds the grid, user stats, blank slots and any Duel button. Each full redraw
        /// starts from it.
        /// </summary>
        private Graphics Background;
        private Bitmap BackgroundBitmap;
        private Bitmap BlackBack_b;
        private Graphics Blackback;
        /// <summary>
        /// Layer1 holds the large card of the chosen type and the hand cards. Areas cleared to
        /// BackColor become transparent when composited through ia.
        /// </summary>
        private Graphics Layer1;
        private Bitmap Layer1_Bitmap;
        /// <summary>
        /// Layer2 holds the strip frame and the scroll progress. Layer3 holds the stat panel of one
        /// strip row.
        /// </summary>
        private Graphics Layer2;
        private Bitmap Layer2_Bitmap;
        /// <summary>
        /// Strip with one row per owned copy of the chosen type. It is rebuilt by
        /// findSelectableCards and is null until the first list opens.
        /// </summary>
        private Graphics SelectionCards;
        private Bitmap SelectionCards_Bitmap;
        private Graphics Layer3;
        private Bitmap Layer3_Bitmap;
        private Graphics FaderSquare;
        private Bitmap FaderSquare_Bitmap;
        /// <summary>
        /// Composition buffer. The mouse and timer handlers draw here, then copy all of it or a
        /// rectangle of it to the screen.
        /// </summary>
        private Graphics offScreenGraphics;
        private Bitmap offScreenBitmap;
        /// <summary>
        /// Form graphics from CreateGraphics. Drawing goes straight to the window, outside the
        /// Paint event's own Graphics.
        /// </summary>
        private Graphics onScreenGraphics;
        /// <summary>
        /// Tap counting: each counted MouseDown and MouseUp adds one to press, and a count of 4 is
        /// a double tap. tickInt is the time of the first press and tickNow the time of the latest
        /// release.
        /// </summary>
        private int tickInt;
        private int tickNow;
        private int press;
        private Rectangle Click_Area;
        /// <summary>
        /// True while the copy strip is in touch mode after a press on it. The blink stops and the
        /// stat panel buttons respond.
        /// </summary>
        private Boolean Swid;
        /// <summary>
        /// True while the copy strip of indexB is open.
        /// </summary>
        private Boolean selectedGC;
        /// <summary>
        /// Set by a press on the open-list area. The next MouseUp opens the strip.
        /// </summary>
        private Boolean enable_selection;
        /// <summary>
        /// A grid type has been chosen, which enables the blink in selectedT_Tick.
        /// </summary>
        private Boolean selection;
        private Boolean added;
        /// <summary>
        /// Set by a press on the Menu area or by the duel start. MouseUp then calls Leave.
        /// </summary>
        private Boolean leave;
        /// <summary>
        /// True while the request overlay is shown. Grid, hand and strip input is ignored
        /// meanwhile.
        /// </summary>
        private Boolean Dual_Ready;
        /// <summary>
        /// True while all five slots are filled and the Duel button is drawn.
        /// </summary>
        private Boolean Dual_Enabled;
        /// <summary>
        /// Last MouseUp arguments, kept because CardUp_Actions runs later from Selection_Snap.
        /// </summary>
        private MouseEventArgs m_events;
        /// <summary>
        /// Cell from GridIndex. The value -200 is treated as no cell.
        /// </summary>
        private int index;
        private int removeC;
        /// <summary>
        /// Index into SelectableCards of the top visible strip row. It ranges from 0 to copies
        /// minus 3 when more than three copies exist.
        /// </summary>
        private int choiceint;
        /// <summary>
        /// Keys into Cards of each copy of indexB, in ascending key order, which is also their row
        /// order in the strip.
        /// </summary>
        private int[] SelectableCards;
        /// <summary>
        /// Strip row 1 to 3 whose stat panel is open, or 0 for none.
        /// </summary>
        private int chosenCard;
        /// <summary>
        /// The stat panel is on screen, so the next drag repaints a wider area to erase it.
        /// </summary>
        private Boolean CleanStats;
        /// <summary>
        /// Snap plan set in MouseUp: the slide direction (move_up), and whether choiceint steps
        /// forward (add_one) or back (neg_one) when the slide ends.
        /// </summary>
        private Boolean move_up;
        private Boolean add_one;
        private Boolean neg_one;
        /// <summary>
        /// Current strip offset in pixels as last passed to DrawCards(int). Negative values show
        /// later rows and positive values earlier ones.
        /// </summary>
        private int moved_ammount;
        /// <summary>
        /// During a strip drag this is the start Y of the drag. Outside drags it is reused as a
        /// code: 1 or 2 for the overlay buttons, 3 for the Duel button.
        /// </summary>
        private int moveInit;
        private int moveNow;
        private int moveNum;
        /// <summary>
        /// The gesture counted as a drag, because it crossed a row step or left Click_Area. Tap
        /// actions are skipped.
        /// </summary>
        private Boolean moved;
        /// <summary>
        /// Stat panel button 1 to 3 pressed on MouseDown. MouseUp acts only if the release hits the
        /// same one.
        /// </summary>
        private int selectedC;
        /// <summary>
        /// Red level of the blink frame. It is stepped by 40 and turned back at the ends.
        /// </summary>
        private int fInt;
        /// <summary>
        /// Set when a new type is chosen, so the next tick recomputes the frame position (bx, by)
        /// or erases the old one.
        /// </summary>
        private Boolean newFD;
        private int bx;
        private int by;
        private Boolean firstLoad;
        private Boolean fUp;
        private Screen Srn;
        private CardSelectionGrid _cardgrid;
        private ICard _Card;
        private DrawWindow _Draw;

        /// <summary>
        /// Keyed by int. SelectableCards and cardDisplay store these keys, and findSelectableCards
        /// reads keys 0 to Count-1.
        /// </summary>
        private Dictionary<int, CardData> Cards
        {
            get { return Main.UserCards; }
        }

        private Color kTransparentColor;
        /// <summary>
        /// Copies owned for each card type, indexed by type. A value above 0 makes a cell
        /// selectable, and it also sizes SelectableCards and the strip.
        /// </summary>
        private int[] CardGrid
        {
            get { return Main.CardGrid; }
        }

        /// <summary>
        /// Elements 1, 5, 6 and 7 feed the stats drawn by DrawGrid.
        /// </summary>
        private int[] UserProfile
        {
            get { return Main.UserProfile; }
        }        
        /// <summary>
        /// Color key built in the constructor that makes kTransparentColor pixels transparent.
        /// Because that is also BackColor, cleared layer areas let lower layers show.
        /// </summary>
        private ImageAttributes ia;

        /// <summary>
        /// Five hand slots holding Cards keys, with -1 for an empty slot.
        /// </summary>
        private int[] cardDisplay;
        /// <summary>
        /// Chosen card type. It starts at -5, and any negative value means nothing is chosen, so
        /// DrawCard does nothing.
        /// </summary>
        private int indexB;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.selectedT = new System.Windows.Forms.Timer();
            this.Selection_Snap = new System.Windows.Forms.Timer();
            base.SuspendLayout();
            this.selectedT.Interval = 150;
            this.selectedT.Tick += new System.EventHandler(this.selectedT_Tick);
            this.Selection_Snap.Interval = 10;
            this.Selection_Snap.Tick += new System.EventHandler(this.Selection_Snap_Tick);
            base.AutoScaleDimensions = new System.Drawing.SizeF(192f, 192f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(8, 8, 8);
            base.ClientSize = new System.Drawing.Size(800, 480);
            base.ControlBox = false;
            base.Location = new System.Drawing.Point(0, 0);
            base.MinimizeBox = false;
            base.Name = "CardSelection";
            this.Text = "CardSelection";
            base.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            base.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CardSelection_MouseUp);
            base.Paint += new System.Windows.Forms.PaintEventHandler(this.CardSelection_Paint);
            base.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CardSelection_MouseDown);
            base.Resize += new System.EventHandler(this.CardSelection_Resize);
            base.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CardSelection_MouseMove);
            base.ResumeLayout(false);
        }
        public CardSelection()
        {
            this.firstLoad = true;
            this.Srn = Screen.PrimaryScreen;
            this._cardgrid = new CardSelectionGrid();
            this._Card = new ICard();
            this._Draw = new DrawWindow();
            // Matches BackColor exactly, so clearing a layer to BackColor is the same as clearing
            // it to transparent.
            this.kTransparentColor = Color.FromArgb(8, 8, 8);
            this.ia = new ImageAttributes();
            this.cardDisplay = new int[] { -1, -1, -1, -1, -1 };
            this.indexB = -5;
            this.fUp = true;
            this.InitializeComponent();
            this.BackgroundBitmap = new Bitmap(this.Srn.Bounds.Width, this.Srn.Bounds.Height);
            this.Background = Graphics.FromImage(this.BackgroundBitmap);
            this.Background.Clear(this.BackColor);
            this.t_buff = PreLoader.Key(9, new int[2]
            {
        -1,
        -1
            });
            // Here t_buff[0] and t_buff[1] are the width and height of the black bitmap. The layer
            // bitmaps below read width and height from t_buff[2] and t_buff[3].
            this.BlackBack_b = new Bitmap(this.t_buff[0], this.t_buff[1]);
            this.Blackback = Graphics.FromImage(this.BlackBack_b);
            this.Blackback.Clear(Color.Black);
            this.t_buff = PreLoader.Key(9, new int[3]
            {
        -1,
        1,
        0
            });
            this.Layer1_Bitmap = new Bitmap(this.t_buff[2], this.t_buff[3]);
            this.Layer1 = Graphics.FromImage(this.Layer1_Bitmap);
            this.Layer1.Clear(this.BackColor);
            this.t_buff = PreLoader.Key(9, new int[3]
            {
        -1,
        1,
        1
            });
            this.Layer2_Bitmap = new Bitmap(this.t_buff[2], this.t_buff[3]);
            this.Layer2 = Graphics.FromImage(this.Layer2_Bitmap);
            this.Layer2.Clear(this.BackColor);
            this.t_buff = PreLoader.Key(9, new int[3]
            {
        -1,
        1,
        2
            });
            this.Layer3_Bitmap = new Bitmap(this.t_buff[2], this.t_buff[3]);
            this.Layer3 = Graphics.FromImage(this.Layer3_Bitmap);
            this.Layer3.Clear(this.BackColor);
            this.t_buff = PreLoader.Key(9, new int[4]
            {
        -1,
        1,
        3,
        0
            });
            this.FaderSquare_Bitmap = new Bitmap(this.t_buff[2], this.t_buff[3]);
            this.FaderSquare = Graphics.FromImage(this.FaderSquare_Bitmap);
            this.FaderSquare.Clear(this.BackColor);
            // The buffer and Background are screen-sized, so full copies to the form line up at
            // 0,0.
            this.offScreenBitmap = new Bitmap(this.Srn.Bounds.Width, this.Srn.Bounds.Height);
            this.offScreenGraphics = Graphics.FromImage(this.offScreenBitmap);
            this.offScreenGraphics.Clear(this.BackColor);
            this.onScreenGraphics = this.CreateGraphics();
            this.ia.SetColorKey(this.kTransparentColor, this.kTransparentColor);


        }

        private void CardSelection_Resize(object sender, EventArgs e)
        {
            // Any resize that leaves the screen away from Angle270 queues a switch back. The
            // worker waits 500 ms, then marshals the change to the UI thread through Invoke; a
            // worker thread always reports InvokeRequired as true.
            if (SystemSettings.ScreenOrientation != Microsoft.WindowsCE.Forms.ScreenOrientation.Angle270)
            {
                new Thread(() =>
                {
                    Thread.Sleep(500);
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new System.Action(() =>
                        {
                            SystemSettings.ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation.Angle270;
                        }));
                    }
                }).Start();
            }
        }

        private void CardSelection_Paint(object sender, PaintEventArgs e)
        {
            // Only the first paint builds Background. Later paints just copy offScreenBitmap, so
            // every state change must already be drawn into it.
            if (this.firstLoad)
            {
                this.DrawGrid();
                this.firstLoad = false;
                this.offScreenGraphics.DrawImage(this.BackgroundBitmap, 0, 0);
            }
            this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
        }
        private void Resumeback()
        {
            // Resets the buffer to Background and redraws the chosen card and the hand. When
            // indexB is negative, DrawCard returns at once and the screen is left as it was.
            this.offScreenGraphics.DrawImage(this.BackgroundBitmap, 0, 0);
            this.DrawCard();
        }
        private void DrawEverything()
        {
            // Compositing order: background, then Layer1 cards, then the strip (DrawCards(0) also
            // redraws Layer2), then the Layer3 panel, then the screen.
            this.offScreenGraphics.DrawImage(this.BackgroundBitmap, 0, 0);
            this.DrawLayer(1);
            this.DrawCards(0);
            this.DrawLayer(3);
            this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
        }
        public void DrawGrid()
        {
            // Grid, stats and blank slots are painted straight into Background.
            this._cardgrid.PaintBackground(Background);
            this._cardgrid.GridPaint(this.Background, this.CardGrid);
            this._cardgrid.userStats(this.Background, this.UserProfile[1], this.UserProfile[5], this.UserProfile[6], this.UserProfile[7]);
            this.DrawBlanks();
            // Background goes onto the buffer through the color key, so its BackColor pixels keep
            // whatever the buffer already had. The merged result is then copied back into
            // Background.
            this.offScreenGraphics.DrawImage(this.BackgroundBitmap, this.Srn.Bounds, 0, 0, this.Srn.Bounds.Width, this.Srn.Bounds.Height, GraphicsUnit.Pixel, this.ia);
            this.Background.DrawImage(this.offScreenBitmap, 0, 0);
            this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
        }
        private void DrawBlanks()
        {
            // The loop runs from 4 to 8, so index minus 3 draws blank slots 1 to 5.
            for (int index = 4; index < 9; ++index)
            {
                this.t_buff = PreLoader.Key(9, new int[3]
                {
          0,
          0,
          index - 3
                });
                _Card.BlankCard(this.Background, this.t_buff[0], this.t_buff[1], index - 3);
            }
        }

        private void DrawCard()
        {
            if (this.indexB < 0)
                return;
            // Clearing Layer1 makes empty slots transparent, so the blanks in Background show
            // through.
            this.Layer1.Clear(this.BackColor);
            this.t_buff = PreLoader.Key(9, new int[3]
            {
        0,
        1,
        0
            });
            // Draws the large card of type indexB and its name and number, then the hand cards
            // over Layer1.
            this._Card.DrawCard(this.Layer1, this.t_buff[0], this.t_buff[1], 0, this.indexB);
            this._cardgrid.CardNameNumber(this.Layer1, this.indexB);
            this.DrawCards();
            this.offScreenGraphics.DrawImage(this.BackgroundBitmap, 0, 0);
            this.r_buff = PreLoader.Key(9, 0, new int[3]
            {
        -1,
        1,
        0
            });
            this.offScreenGraphics.DrawImage(this.Layer1_Bitmap, this.r_buff, 0, 0, this.r_buff.Width, this.r_buff.Height, GraphicsUnit.Pixel, this.ia);
            this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
        }
        private void DrawCards()
        {
            for (int index = 0; index < 5; ++index)
            {
                // Only filled slots are drawn. Slot i is placed at the position from key index
                // i+1, matching the slot numbers in DrawBlanks.
                if (this.cardDisplay[index] != -1)
                {
                    this.t_buff = PreLoader.Key(9, new int[3]
                    {
            0,
            1,
                        index + 1
                    });
                    _Card.DrawCard(this.Layer1, this.t_buff[0], this.t_buff[1], 0, this.Cards[this.cardDisplay[index]].CardFace, this.Cards[this.cardDisplay[index]].Stats, this.Cards[this.cardDisplay[index]].Arrows);
                }
            }
        }
        private void DrawCards(int y_pos)
        {
            // Redraws the frame and progress before the strip so the strip lands on top of them.
            this.DrawSelection(1, 0);
            this.r_buff = PreLoader.Key(9, 0, new int[3]
            {
        -1,
        1,
        1
            });
            this.offScreenGraphics.DrawImage(this.Layer2_Bitmap, this.r_buff, 0, 0, this.r_buff.Width, this.r_buff.Height, GraphicsUnit.Pixel, this.ia);
            // Records the offset before it is clipped, so MouseUp and Selection_Snap see the real
            // drag distance.
            this.moved_ammount = y_pos;
            int clip = 0;
            int srcY = 0;
            // At the first row a positive offset would read above the strip. Instead, the target
            // is moved down by the offset and the height is cut by the same amount.
            if (y_pos > 0 && this.choiceint == 0)
            {
                clip = y_pos;
                srcY = y_pos;
                y_pos = 0;
            }
            // At the last position (copies minus 3) a negative offset would read past the strip's
            // end, so the height is cut by its size.
            if (this.CardGrid[this.indexB] - 3 == this.choiceint && y_pos < 0)
                clip = y_pos * -1;
            this.t_buff = PreLoader.Key(9, new int[3]
            {
         -1,
         1,
         4
            });
            // The source Y is choiceint times the row height, minus the offset. With choiceint 2
            // and offset -30 the copy starts 30 px below row 2, so the list appears to move 30 px
            // up. No color key is used, so the strip is copied opaque.
            this.offScreenGraphics.DrawImage(this.SelectionCards_Bitmap, new Rectangle(this.t_buff[4], this.t_buff[5] + srcY, this.t_buff[0], this.t_buff[2] - clip), new Rectangle(0, this.choiceint * this.t_buff[1] - y_pos, this.t_buff[0], this.t_buff[2] - clip), GraphicsUnit.Pixel);
        }
        private void DrawSelection(int wind, int iy)
        {
           switch (wind)
            {
                case 1:
                    this._cardgrid.DrawSelection(this.Layer2, 1, 0);
                    this._cardgrid.DrawProgress(this.Layer2, this.CardGrid[this.indexB], this.choiceint);
                    break;
                case 2:
                    // Case 2 builds the stat panel for visible row iy on Layer3, then recomposes
                    // the whole frame with the panel on top.
                    if (this.choiceint + iy > this.SelectableCards.Length)
                        break;
                    this.Layer3.Clear(this.BackColor);
                    this._cardgrid.DrawSelection(this.Layer3, 2, iy);
                    // The add button is enabled only when this copy is not already in a hand slot.
                    int add = 1;
                    int index = this.SelectableCards[this.choiceint + iy];

                    for (int i = 0; i < 5; ++i)
                    {
                        if (this.cardDisplay[i] == index)
                            add = 0;
                    }
                    this._cardgrid.AddButton(this.Layer3, iy, Convert.ToBoolean(add));
                    this._cardgrid.DisplayStat(this.Layer3, iy, this.Cards[index].PowerXP, this.Cards[index].PhysXP, this.Cards[index].MagXP);
                    this.offScreenGraphics.DrawImage(this.BackgroundBitmap, 0, 0);
                    this.r_buff = PreLoader.Key(9, 0, new int[3]
                    {
            -1,
            1,
            0
                    });
                    this.offScreenGraphics.DrawImage(this.Layer1_Bitmap, this.r_buff, 0, 0, this.r_buff.Width, this.r_buff.Height, GraphicsUnit.Pixel, this.ia);
                    this.DrawCards(0);
                    this.r_buff = PreLoader.Key(9, 0, new int[3]
                    {
            -1,
            1,
            2
                    });
                    this.offScreenGraphics.DrawImage(this.Layer3_Bitmap, this.r_buff, 0, 0, this.r_buff.Width, this.r_buff.Height, GraphicsUnit.Pixel, this.ia);
                    this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                    break;
            }
        }
        private void selectedT_Tick(object sender, EventArgs e)
        {
            // The square size is the third value of the fader key plus one. It is used both for
            // drawing and for the partial screen copy.
            int size = PreLoader.Key(9, new int[4]
            {
         -1,
         1,
         3,
         0
            })[2] + 1;
            // The blink runs only while a type is chosen and the strip is not in touch mode.
            if (this.selection && this.indexB >= 0 && !this.Swid)
            {
                if (this.newFD)
                {
                    int[] highlight = new int[2];
                    this.bx = 0;
                    this.by = 0;
                    if (this.indexB >= 0)
                        highlight = this._cardgrid.Highlight(this.indexB);
                    this.bx = highlight[0];
                    this.by = highlight[1];
                    this.newFD = false;
                }
                this.FaderSquare.Clear(this.BackColor);
                // The XOR of the outer and inner key rectangles leaves only a ring, so the cell's
                // interior is not covered.
                Region region = new Region(PreLoader.Key(9, 0, new int[4]
                {
           -1,
           1,
           3,
           0
                }));
                region.Xor(PreLoader.Key(9, 0, new int[4]
                {
           -1,
           1,
           3,
           1
                }));
                // Color.FromArgb with three values sets only the red channel here.
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(this.fInt, 0, 0)))
                    this.FaderSquare.FillRegion(brush, region);
                region.Dispose();
                this.offScreenGraphics.DrawImage(this.FaderSquare_Bitmap, new Rectangle(this.bx, this.by, size, size), 0, 0, size, size, GraphicsUnit.Pixel, this.ia);
                // fInt goes 0, 40, ..., 240. At 280 it drops back to 240 and turns down, and at
                // -40 it goes back to 0 and turns up, so each end value is drawn on two ticks in a
                // row.
                if (this.fUp)
                    this.fInt += 40;
                else
                    this.fInt -= 40;
                if (this.fInt > byte.MaxValue)
                {
                    this.fInt -= 40;
                    this.fUp = false;
                }
                if (this.fInt < 0)
                {
                    this.fInt += 40;
                    this.fUp = true;
                }
            }
            // On entering touch mode, the square is erased once instead of blinking.
            if (this.Swid && this.newFD)
            {
                this.BlankBlinking();
                this.newFD = false;
            }
            // Only the square is copied to the screen each tick, which keeps the rest of the
            // window untouched.
            this.onScreenGraphics.DrawImage(this.offScreenBitmap, new Rectangle(this.bx, this.by, size, size), new Rectangle(this.bx, this.by, size, size), GraphicsUnit.Pixel);

        }
        private void BlankBlinking()
        {
            // bx and by start at 0, which is read as no square drawn yet, so there is nothing to
            // erase.
            if (this.bx > 0 && this.by > 0)
            {
                int size = PreLoader.Key(9, new int[4]
                {
           -1,
           1,
           3,
           0
                })[2] + 1;
                this.FaderSquare.Clear(this.BackColor);
                // Copies the buffer's version of the square area to the screen, covering the last
                // drawn pulse.
                this.onScreenGraphics.DrawImage(this.offScreenBitmap, new Rectangle(this.bx, this.by, size, size), new Rectangle(this.bx, this.by, size, size), GraphicsUnit.Pixel);
            }
        }
        private void findSelectableCards()
        {
            int length = 0;
            int copies = this.CardGrid[this.indexB];
            // The previous strip is freed, and a collection is forced, before a new bitmap sized
            // for the current type is allocated.
            if (this.SelectionCards_Bitmap != null)
                this.SelectionCards_Bitmap.Dispose();
            if (this.SelectionCards != null)
                this.SelectionCards.Dispose();
            GC.Collect();
            this.t_buff = PreLoader.Key(9, new int[3]
            {
         -1,
         1,
         4
            });
            // Above two copies the strip is one row pitch per copy plus a top margin. Otherwise it
            // is the height of the visible window. For example, 5 copies give t_buff[3] plus 5
            // times t_buff[1].
            if (copies > 2)
                this.SelectionCards_Bitmap = new Bitmap(this.t_buff[0], this.t_buff[3] + this.t_buff[1] * copies);
            else
                this.SelectionCards_Bitmap = new Bitmap(this.t_buff[0], this.t_buff[2]);
            this.SelectionCards = Graphics.FromImage(this.SelectionCards_Bitmap);
            SelectionCards.Clear(Color.FromArgb(33, 24, 24));
            this.SelectableCards = new int[copies];
            CardData cardData = null;
            // Walks keys 0 to Count-1 and keeps those whose face is indexB, drawing each at row
            // length. Setting index1 to Count stops the loop once copies matches are found, so
            // SelectableCards is never written past its end.
            for (int index1 = 0; index1 < this.Cards.Count; ++index1)
            {
                cardData = this.Cards[index1];
                if (cardData.CardFace == this.indexB)
                {
                    this.SelectableCards[length] = index1;
                    this.t_buff = PreLoader.Key(9, new int[3]
                    {
             -1,
             1,
             4
                    });
                    _Card.DrawCard(this.SelectionCards, 0, this.t_buff[3] + this.t_buff[1] * length, 0, cardData);
                    for (int index2 = 0; index2 < 5; ++index2)
                    {
                        // Copies already in the hand are tinted in the strip.
                        if (this.cardDisplay[index2] == index1)
                            _Draw.Tint(this.SelectionCards, 100, 0, this.t_buff[3] + this.t_buff[1] * length, PreLoader.Key(9, new int[2]
                            {
                -1,
                0
                            })[0], PreLoader.Key(9, new int[2]
                            {
                -1,
                0
                            })[1]);
                    }
                    ++length;
                }
                if (length == copies)
                    index1 = this.Cards.Count;
            }
        }
        /// <summary>
        /// Toggles the copy at strip row choiceint+selected. If it is not in the hand it goes into
        /// the first empty slot; if it is, it is taken out.
        /// </summary>
        private void AR_Selected(int selected)
        {
            int add = 1;
            for (int index = 0; index < 5; ++index)
            {
                if (this.cardDisplay[index] == this.SelectableCards[this.choiceint + selected])
                    add = 0;
            }
            if (add == 1)
            {
                int index1 = 0;
                this.added = false;
                // The loop scans the slots in order. If no slot is empty it stops at index 5
                // without adding.
                while (!this.added)
                {
                    if (this.cardDisplay[index1] == -1)
                    {
                        this.cardDisplay[index1] = this.SelectableCards[this.choiceint + selected];
                        this.added = true;
                        this._cardgrid.AddButton(this.Layer3, selected, false);
                        this.t_buff = PreLoader.Key(9, new int[3]
                        {
                0,
                1,
                index1 + 1
                        });
                        _Card.DrawCard(this.Layer1, this.t_buff[0], this.t_buff[1], 0, this.Cards[this.cardDisplay[index1]].CardFace, this.Cards[this.cardDisplay[index1]].Stats, this.Cards[this.cardDisplay[index1]].Arrows);
                        this.offScreenGraphics.DrawImage(this.BackgroundBitmap, 0, 0);
                        this.r_buff = PreLoader.Key(9, 0, new int[3]
                        {
                  -1,
                  1,
                  0
                        });
                        this.offScreenGraphics.DrawImage(this.Layer1_Bitmap, this.r_buff, 0, 0, this.r_buff.Width, this.r_buff.Height, GraphicsUnit.Pixel, this.ia);
                        this.t_buff = PreLoader.Key(9, new int[3]
                        {
                -1,
                1,
                4
                        });
                        // Tints the just-added row in the strip so it shows as used.
                        this._Draw.Tint(this.SelectionCards, 100, 0, this.t_buff[3] + (this.choiceint + selected) * this.t_buff[1], this.t_buff[0], this.t_buff[1] - this.t_buff[3]);
                        this.DrawCards(0);
                        this.r_buff = PreLoader.Key(9, 0, new int[3]
                        {
                  -1,
                  1,
                  2
                        });
                        this.offScreenGraphics.DrawImage(this.Layer3_Bitmap, this.r_buff, 0, 0, this.r_buff.Width, this.r_buff.Height, GraphicsUnit.Pixel, this.ia);
                    }
                    else
                    {
                        ++index1;
                        if (index1 == 5)
                            this.added = true;
                    }
                }
                int filled = 0;
                for (int index2 = 0; index2 < 5; ++index2)
                {
                    if (this.cardDisplay[index2] != -1)
                        ++filled;
                }
                // Filling the fifth slot closes the strip and leaves touch mode. It then draws the
                // Duel button and the request overlay on the buffer.
                if (filled == 5 && !this.Dual_Ready)
                {
                    this.selectedGC = false;
                    this.moved = false;
                    this.Swid = false;
                    this.Dual_Ready = true;
                    this.Dual_Enabled = true;
                    this._Draw.TButton(this.offScreenGraphics, "Duel", 2, 0, PreLoader.Key(9, new int[3]
                    {
             -1,
             2,
             1
                    }), false);
                    this._cardgrid.ShowRequest(this.offScreenGraphics);
                }
                this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
            }
            else
            {
                for (int index = 0; index < 5; ++index)
                {
                    // Finds the slot holding this copy, redraws the row untinted, re-enables its
                    // add button and draws a blank into that slot of Layer1. Setting index to 5
                    // ends the search.
                    if (this.cardDisplay[index] == this.SelectableCards[this.choiceint + selected])
                    {
                        this.t_buff = PreLoader.Key(9, new int[3]
                        {
                 -1,
                 1,
                 4
                        });
                        this._Card.DrawCard(this.SelectionCards, 0, this.t_buff[3] + (this.choiceint + selected) * this.t_buff[1], 0, this.Cards[this.cardDisplay[index]].CardFace, this.Cards[this.cardDisplay[index]].Stats, this.Cards[this.cardDisplay[index]].Arrows);
                        this._cardgrid.AddButton(this.Layer3, selected, true);
                        this.cardDisplay[index] = -1;
                        this.t_buff = PreLoader.Key(9, new int[3]
                        {
                0,
                1,
                index + 1
                        });
                        this._Card.BlankCard(this.Layer1, this.t_buff[0], this.t_buff[1], index + 1);
                        index = 5;
                    }
                }
                int filled = 0;
                for (int index = 0; index < 5; ++index)
                {
                    if (this.cardDisplay[index] != -1)
                        ++filled;
                }
                // Dropping below five filled slots removes the Duel button from Background and
                // clears both duel flags.
                if (filled < 5 && this.Dual_Enabled)
                {
                    this.Dual_Ready = false;
                    this.Dual_Enabled = false;
                    using (SolidBrush brush = new SolidBrush(this.BackColor))
                        this.Background.FillRectangle(brush, PreLoader.Key(9, 0, new int[3]
                    {
                0,
                2,
                0
                    }));
                }
                this.DrawEverything();
            }
        }
        /// <summary>
        /// Clears hand slot BlankS (0..4). An empty slot is ignored. The slot is cleared first, so
        /// the rebuilt list shows the removed card untinted, and the Duel button is removed.
        /// </summary>
        private void removeCard(int BlankS)
        {
            if (this.cardDisplay[BlankS] == -1)
                return;
            // Dual_Ready needs no reset here: removal taps are counted only while Dual_Ready is
            // false.
            this.cardDisplay[BlankS] = -1;
            // Rebuilds the strip for the type now in indexB, so its tints match the changed hand.
            this.findSelectableCards();
            this.Dual_Enabled = false;
            using (SolidBrush brush = new SolidBrush(this.BackColor))
                this.Background.FillRectangle(brush, PreLoader.Key(9, 0, new int[3]
            {
         0,
         2,
         0
            }));
            this.Resumeback();
        }
        private void CardSelection_MouseDown(object sender, MouseEventArgs e)
        {
            // A new press cancels any count left at 1 or 3 by a sequence that did not finish.
            if (this.press == 1 || this.press == 3)
                this.press = 0;
            // A first tap expires if this press comes more than 600 ms after its release.
            if (this.press == 2 && Environment.TickCount - this.tickNow > 600)
                this.press = 0;
            if (this.press == 0)
                this.moveInit = 0;
            this.moved = false;
            // A press on the Menu button, the area MouseUp leaves from.
            if (PreLoader.Key(9, e, new int[3]
            {
         -1,
         2,
         0
            }))
                this.leave = true;
            // In touch mode, records the stat panel button under the press, but only for the row
            // whose panel is open (chosenCard).
            if (this.Swid && PreLoader.Key(9, e, new int[3]
            {
         2,
         0,
         0
            }))
            {
                for (int index = 1; index < 4; ++index)
                {
                    if (PreLoader.Key(9, e, new int[3]
                    {
             2,
             0,
             index
                    }) && this.chosenCard == index)
                        this.selectedC = index;
                }
            }
            if (PreLoader.Key(9, e, new int[3]
            {
         0,
         0,
         0
            }) && !this.Dual_Ready)
            {
                // Looks for the hand slot under the press. The first match wins, and setting index
                // to 6 ends the loop.
                for (int index = 0; index < 6; ++index)
                {
                    if (PreLoader.Key(9, e, new int[3]
                    {
             0,
             0,
             index + 1
                    }))
                    {
                        this.removeC = index + 1;
                        index = 6;
                    }
                }
                // removeC is the slot number 1-5 that MouseUp checks. A value of 0 means no hand
                // slot was hit, and then the tap is not counted.
                if (this.removeC > 0)
                    ++this.press;
                // tickInt marks the first press of a possible double tap.
                if (this.press == 1)
                    this.tickInt = Environment.TickCount;
            }
            if (this.selectedGC && PreLoader.Key(9, e, new int[3]
            {
         1,
         0,
         0
            }))
            {
                // The first press on the strip restarts the tap count, so earlier taps elsewhere
                // are not counted.
                if (!this.Swid)
                    this.press = 0;
                this.Swid = true;
                // The key rectangle is moved relative to the press point. A key rectangle at (10,
                // 20) sized 40x40, pressed at (200, 300), becomes (190, 280, 40, 40). Leaving it
                // while dragging marks the gesture as a drag.
                this.Click_Area = PreLoader.Key(9, 0, new int[2]
                {
           -1,
           -1
                });
                this.Click_Area.X = e.X - this.Click_Area.X;
                this.Click_Area.Y = e.Y - this.Click_Area.Y;
                this.moveInit = e.Y;
                ++this.press;
                if (this.press == 1)
                    this.tickInt = Environment.TickCount;
            }
            if (!this.selectedGC && this.selection && (!this.Dual_Ready && PreLoader.Key(9, e, new int[3]
            {
         0,
         0,
         6
            })))
                this.enable_selection = true;
            // A press that hit neither the strip nor a panel button, and started no drag, closes
            // the strip and redraws without it.
            if (!this.Dual_Ready && this.selectedGC && (this.press == 0 && this.selectedC == 0) && this.moveInit == 0)
            {
                this.selectedGC = false;
                this.moved = false;
                this.Swid = false;
                this.newFD = true;
                this.Resumeback();
            }
            this.index = this._cardgrid.GridIndex(e.X, e.Y);
            if (this.index != this.indexB && this.index != -200 && !this.Dual_Ready)
            {
                this.selectedC = 0;
                this.choiceint = 0;
                this.Swid = false;
                // Only types with at least one copy are chosen. The old blink square is erased
                // before newFD makes the next tick place the frame on the new cell.
                if (this.CardGrid[this.index] > 0)
                {
                    this.indexB = this.index;
                    this.BlankBlinking();
                    this.newFD = true;
                    this.selectedT.Enabled = true;
                    this.selection = true;
                    this.selectedGC = false;
                    this.DrawCard();
                }
            }
            // Code 3 makes the following MouseUp on the same area open the request overlay.
            if (this.Dual_Enabled && PreLoader.Key(9, e, new int[3]
            {
         0,
         2,
         0
            }))
                this.moveInit = 3;
            if (!this.Dual_Ready)
                return;
            // While the overlay is up, a press on either of its buttons records codes 1 or 2 and
            // draws that button pressed. moveNow then remembers the held button.
            if (PreLoader.Key(9, e, new int[3]
                {
                        -1,
                        4,
                        2
                }))
            {
                this.moveInit = 1;
                this._cardgrid.ShowRequest(this.offScreenGraphics, 1);
            }
            if (PreLoader.Key(9, e, new int[3]
                {
                        -1,
                        4,
                        3
                }))
            {
                this.moveInit = 2;
                this._cardgrid.ShowRequest(this.offScreenGraphics, 2);
            }
            if (this.moveInit <= 0)
                return;
            this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
            this.moveNow = this.moveInit;
        }

        private void CardSelection_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.Swid && PreLoader.Key(9, e, new int[3]
            {
         1,
         0,
         0
            }))
            {
                this.moveNow = e.Y;
                this.moveNum = 0;
                // The row pitch of the strip is the step needed to move choiceint.
                int rowHeight = PreLoader.Key(9, new int[3]
                {
           -1,
           1,
           4
                })[1];
                // Dragging down by more than a row shows earlier entries, and dragging up shows
                // later ones. The move only happens when more than three copies exist and stays in
                // 0 to copies minus 3. For example, with moveInit 200 and a drag to 200 plus the
                // row pitch plus 5, choiceint drops by one.
                if (this.moveNow > this.moveInit + rowHeight)
                    this.moveNum = -1;
                if (this.moveNow < this.moveInit - rowHeight)
                    this.moveNum = 1;
                int rowBefore = this.choiceint;
                if (this.moveNum < 0 && this.choiceint > 0 && this.CardGrid[this.indexB] > 3)
                    --this.choiceint;
                if (this.moveNum > 0 && this.choiceint + 3 < this.CardGrid[this.indexB] && this.CardGrid[this.indexB] > 3)
                    ++this.choiceint;
                // After a row step the drag origin is moved to the current Y, so the drawn offset
                // starts again from 0.
                if (rowBefore != this.choiceint)
                {
                    this.moved = true;
                    this.moveInit = this.moveNow;
                }
                if (!this.Click_Area.Contains(e.X, e.Y))
                    this.moved = true;
                if (this.moved)
                    this.DrawCards(this.moveNow - this.moveInit);
                // The first redraw after the stat panel appeared rebuilds background, Layer1 and
                // strip, and copies the wider rectangle from key {-1,3,0}. Other moves copy only
                // the rectangle from key {-1,3,1}.
                if (this.CleanStats)
                {
                    if (this.moved)
                    {
                        this.offScreenGraphics.DrawImage(this.BackgroundBitmap, 0, 0);
                        this.r_buff = PreLoader.Key(9, 0, new int[3]
                        {
              -1,
              1,
              0
                        });
                        this.offScreenGraphics.DrawImage(this.Layer1_Bitmap, this.r_buff, 0, 0, this.r_buff.Width, this.r_buff.Height, GraphicsUnit.Pixel, this.ia);
                        this.DrawCards(this.moveNow - this.moveInit);
                        this.onScreenGraphics.DrawImage(this.offScreenBitmap, PreLoader.Key(9, 0, new int[3]
                        {
                -1,
                3,
                0
                        }), PreLoader.Key(9, 0, new int[3]
                        {
                -1,
                3,
                0
                        }), GraphicsUnit.Pixel);
                        this.CleanStats = false;
                    }
                    else
                        this.onScreenGraphics.DrawImage(this.offScreenBitmap, PreLoader.Key(9, 0, new int[3]
                        {
                -1,
                3,
                1
                        }), PreLoader.Key(9, 0, new int[3]
                        {
                -1,
                3,
                1
                        }), GraphicsUnit.Pixel);
                }
                else
                    this.onScreenGraphics.DrawImage(this.offScreenBitmap, PreLoader.Key(9, 0, new int[3]
                    {
              -1,
              3,
              1
                    }), PreLoader.Key(9, 0, new int[3]
                    {
              -1,
              3,
              1
                    }), GraphicsUnit.Pixel);
            }
            // Moving browses the grid only with a held press, as the stylus does; a desktop hover
            // took the type under it without selecting it, so the tap on it then did nothing.
            if (this.moveInit == 0 && !this.Dual_Ready && e.Button != MouseButtons.None)
            {
                this.index = this._cardgrid.GridIndex(e.X, e.Y);
                if (this.index != this.indexB && this.index != -200)
                {
                    this.choiceint = 0;
                    if (this.CardGrid[this.index] > 0)
                    {
                        this.indexB = this.index;
                        this.BlankBlinking();
                        this.newFD = true;
                        this.DrawCard();
                    }
                }
            }
            if (!this.Dual_Ready)
                return;
            // moveInit is recomputed on each move, so sliding off an overlay button drops its code
            // and the release does nothing.
            this.moveInit = 0;
            if (PreLoader.Key(9, e, new int[3]
                {
                        -1,
                        4,
                        2
                }))
            {
                this.moveInit = 1;
                this._cardgrid.ShowRequest(this.offScreenGraphics, 1);
            }
            if (PreLoader.Key(9, e, new int[3]
                {
                        -1,
                        4,
                        3
                }))
            {
                this.moveInit = 2;
                this._cardgrid.ShowRequest(this.offScreenGraphics, 2);
            }
            // When the finger has left both buttons, the overlay is redrawn unpressed once and
            // moveNow is cleared.
            if (this.moveInit == 0 && this.moveNow > 0)
            {
                this.moveNow = 0;
                this._cardgrid.ShowRequest(this.offScreenGraphics, 0);
                this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
            }
            if (this.moveInit <= 0)
                return;
            this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
            this.moveNow = this.moveInit;
        }

        private void CardSelection_MouseUp(object sender, MouseEventArgs e)
        {
            // Leaving needs both press and release on the Menu area. It empties Main.Queue and
            // shows WagerSelection before this form is torn down.
            if (PreLoader.Key(9, e, new int[3]
            {
         -1,
         2,
         0
            }))
            {
                if (this.leave)
                {
                    Main.Queue.Clear();
                    new WagerSelection().Show();
                    this.Leave();
                }
                else
                    this.leave = false;
            }
            else if (this.leave)
                this.leave = false;
            // Once Leave has run, the graphics are disposed, so no further handling may draw.
            if (this.leave)
                return;

            this.tickNow = Environment.TickCount;
            // Double tap on a hand slot: down 1, up 2, down 3, up 4. For example, a press at 0 ms,
            // release at 100, press at 300 and release at 450 give press 4 with 450 - 0 < 600, so
            // the slot pressed first (removeC) is emptied if the release is on it.
            if (PreLoader.Key(9, e, new int[3]
                {
                        0,
                        0,
                        0
                }))
            {
                ++this.press;
                if (this.press == 4)
                {
                    if (this.tickNow - this.tickInt < 600)
                    {
                        for (int index = 1; index < 6; ++index)
                        {
                            if (PreLoader.Key(9, e, new int[3]
                            {
                 0,
                 0,
                 index
                            }) && this.removeC == index)
                                this.removeCard(index - 1);
                        }
                    }
                    this.press = 0;
                }
            }
            // Double tap inside Click_Area on a strip row. The row with the open panel toggles its
            // copy, and any other row redraws the strip without the panel.
            if (this.selectedGC && PreLoader.Key(9, e, new int[3]
            {
         1,
         0,
         0
            }))
            {
                ++this.press;
                if (this.press == 4)
                {
                    if (this.tickNow - this.tickInt < 600 && this.Click_Area.Contains(e.X, e.Y) && this.chosenCard > 0)
                    {
                        for (int index = 1; index < 4; ++index)
                        {
                            if (PreLoader.Key(9, e, new int[3]
                            {
                 1,
                 0,
                 index
                            }))
                            {
                                if (this.chosenCard == index)
                                    this.AR_Selected(this.chosenCard - 1);
                                else
                                    this.DrawSelection();
                            }
                        }
                    }
                    this.press = 0;
                }
            }
            // A panel button acts only when press and release hit the same button.
            if (this.Swid && PreLoader.Key(9, e, new int[3]
            {
         2,
         0,
         0
            }))
            {
                for (int index = 0; index < 3; ++index)
                {
                    if (PreLoader.Key(9, e, new int[3]
                    {
             2,
             0,
             index + 1
                    }) && this.selectedC == index + 1)
                        this.AR_Selected(index);
                }
            }
            // Both values are per gesture and are cleared after every release.
            this.removeC = 0;
            this.selectedC = 0;
            if (this.Dual_Ready)
            {
                // Overlay button 2 draws the Duel button into Background so it survives redraws,
                // then hides the overlay. Dual_Enabled stays set, so Duel can be pressed again.
                if (PreLoader.Key(9, e, new int[3]
                    {
                        -1,
                        4,
                        3
                }) && this.moveInit == 2)
                {
                    this._Draw.TButton(this.Background, "Duel", 2, 0, PreLoader.Key(9, new int[3]
                    {
                        -1,
                        2,
                        1
                    }), false);
                    this.Resumeback();
                    this.Dual_Ready = false;
                }
                // Overlay button 1 copies the five hand cards into BattleCards keyed 0 to 4,
                // stores them in Main.Queue[0], opens Duel and marks this form to leave. Every
                // slot must hold a key here; Dual_Enabled, which gates the Duel button, is cleared
                // whenever a slot is emptied.
                if (PreLoader.Key(9, e, new int[3]
                    {
                        -1,
                        4,
                        2
                }) && this.moveInit == 1)
                {
                    this._cardgrid.ShowRequest(this.offScreenGraphics);
                    this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                    this.leave = true;
                    Dictionary<int, BattleCard> dictionary = new Dictionary<int, BattleCard>();
                    for (int key = 0; key < 5; ++key)
                    {
                        BattleCard battleCard = new BattleCard();
                        battleCard.CardFace = this.Cards[this.cardDisplay[key]].CardFace;
                        battleCard.Arrows = this.Cards[this.cardDisplay[key]].Arrows;
                        battleCard.Stats = this.Cards[this.cardDisplay[key]].Stats;
                        battleCard.Main_DeckNumber = this.cardDisplay[key];
                        battleCard.PowerXP = this.Cards[this.cardDisplay[key]].PowerXP;
                        battleCard.PhysXP = this.Cards[this.cardDisplay[key]].PhysXP;
                        battleCard.MagXP = this.Cards[this.cardDisplay[key]].MagXP;
                        battleCard.Ownership = 0;
                        battleCard.BattleDeck = 0;
                        battleCard.DeckNumber = key;
                        battleCard.GridPlace = -1;
                        dictionary.Add(key, battleCard);
                    }
                    Main.Queue[0].y_cards = dictionary;
                    new Duel().Show();
                }
            }
            // Releasing on the Duel button after pressing it (code 3) shows the request overlay.
            if (this.Dual_Enabled && this.moveInit == 3 && !this.leave && PreLoader.Key(9, e, new int[3]
                {
                        0,
                        2,
                        0
                }))
            {
                this.Dual_Ready = true;
                this._cardgrid.ShowRequest(this.offScreenGraphics);
                this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
            }
            if (this.press == 1 || this.press == 3)
                this.press = 0;
            // A first tap whose release came more than 300 ms after its press is dropped.
            if (this.press == 2 && this.tickNow - this.tickInt > 300)
                this.press = 0;
            if (this.leave)
            {
                this.Leave();
                return;
            }
            if (this.selectedGC)
            {
                this.m_events = e;
                this.move_up = false;
                this.add_one = false;
                this.neg_one = false;
                // Chooses the snap after a strip gesture. An offset below -56 slides on to a full
                // row up and then advances one entry. Above 56 (when not at the top) it slides a
                // full row down and then goes back one entry. Any other offset slides back to 0.
                // For example, -70 gives move_up and add_one.
                if (this.moved_ammount < -56 || this.moved_ammount > 0)
                {
                    this.move_up = true;
                    if (this.moved_ammount < 0)
                    {
                        if (this.moved_ammount < -56)
                            this.add_one = true;
                    }
                    else if (this.moved_ammount > 56 && this.choiceint != 0)
                    {
                        this.neg_one = true;
                        this.move_up = false;
                    }
                }
                // At the last position, or with three or fewer copies, no row step is allowed, and
                // the strip only slides back toward 0.
                if (this.CardGrid[this.indexB] - 3 == this.choiceint && this.moved_ammount < 0)
                {
                    this.add_one = false;
                    this.move_up = false;
                }
                if (this.CardGrid[this.indexB] < 4)
                {
                    this.add_one = false;
                    this.neg_one = false;
                    if (this.moved_ammount < 0)
                        this.move_up = false;
                    else
                        this.move_up = true;
                }

                this.Selection_Snap.Enabled = true;
            }
            else
            {
                if (!this.enable_selection)
                    return;
                // Opening the strip builds it for indexB and copies only a fixed screen rectangle
                // around it.
                this.findSelectableCards();
                this.selectedGC = true;
                this.DrawCards(0);
                this.onScreenGraphics.DrawImage(this.offScreenBitmap, new Rectangle(417, 114, 117, 336), new Rectangle(417, 114, 117, 336), GraphicsUnit.Pixel);
                this.enable_selection = false;
            }
            
        }

        private void CardUp_Actions()
        {
            if (!this.moved)
            {
                // Runs only for taps, since Selection_Snap calls it only when moved is false. A
                // tap inside the strip's rectangle opens the stat panel of the row hit, ignoring
                // rows past the list's end.
                if (this.Swid && new Rectangle(425, 123, 84, 318).Contains(m_events.X, m_events.Y))
                {
                    this.chosenCard = 0;
                    this.t_buff = PreLoader.Key(9, new int[3]
                    {
             1,
             0,
             4
                    });
                    int height = PreLoader.Key(9, new int[3]
                    {
             1,
             0,
             1
                    })[3];
                    for (int index = 0; index < 3; ++index)
                    {
                        if (this.choiceint + index < this.SelectableCards.Length && new Rectangle(this.t_buff[0], this.t_buff[1] + index * this.t_buff[2], this.t_buff[3], height).Contains(m_events.X, m_events.Y))
                        {
                            this.chosenCard = index + 1;
                            this.DrawSelection(2, index);
                            this.CleanStats = true;
                        }
                    }
                    // A tap between rows closes any panel, redraws the strip alone and leaves
                    // touch mode.
                    if (this.chosenCard < 1)
                    {
                        this.offScreenGraphics.DrawImage(this.BackgroundBitmap, 0, 0);
                        this.DrawLayer(1);
                        this.DrawCards(0);
                        this.DrawLayer(4);
                        this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                        this.Swid = false;
                    }
                }
            }
            else
            {
                if (!this.selectedGC)
                    return;
                this.chosenCard = 0;
            }
        }
        private void DrawLayer(int layer)
        {
            switch (layer)
            {
                case 1:
                    this.r_buff = PreLoader.Key(9, 0, new int[3]
                    {
              -1,
              1,
              0
                    });
                    this.offScreenGraphics.DrawImage(this.Layer1_Bitmap, this.r_buff, 0, 0, this.r_buff.Width, this.r_buff.Height, GraphicsUnit.Pixel, this.ia);
                    break;
                case 2:
                    this.r_buff = PreLoader.Key(9, 0, new int[3]
                    {
              -1,
              1,
              1
                    });
                    this.offScreenGraphics.DrawImage(this.Layer2_Bitmap, this.r_buff, 0, 0, this.r_buff.Width, this.r_buff.Height, GraphicsUnit.Pixel, this.ia);
                    break;
                case 3:
                    this.r_buff = PreLoader.Key(9, 0, new int[3]
                    {
              -1,
              1,
              2
                    });
                    this.offScreenGraphics.DrawImage(this.Layer3_Bitmap, this.r_buff, 0, 0, this.r_buff.Width, this.r_buff.Height, GraphicsUnit.Pixel, this.ia);
                    break;
                case 4:
                    this.t_buff = PreLoader.Key(9, new int[3]
                    {
             -1,
             1,
             4
                    });
                    // Copies the strip window at choiceint with no offset and through the color
                    // key. DrawCards(int) copies it opaque and offset instead.
                    this.offScreenGraphics.DrawImage(this.SelectionCards_Bitmap, new Rectangle(this.t_buff[4], this.t_buff[5], this.t_buff[0], this.t_buff[2]), 0, this.choiceint * this.t_buff[1], this.t_buff[0], this.t_buff[2], GraphicsUnit.Pixel, this.ia);
                    break;
            }
        }
        private void DrawSelection()
        {
            // Same composition as DrawEverything but with the strip in place of the stat panel, so
            // a shown panel disappears.
            this.offScreenGraphics.DrawImage(this.BackgroundBitmap, 0, 0);
            this.DrawLayer(1);
            this.DrawCards(0);
            this.DrawLayer(4);
            this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
        }

        private void Selection_Snap_Tick(object sender, EventArgs e)
        {
            this.t_buff = PreLoader.Key(9, new int[3]
            {
         -1,
         1,
         4
            });
            // A full row up with more than three copies is the end of an add_one slide, so the
            // offset is reset to 0 before the target test.
            if (this.moved_ammount == -this.t_buff[1] && this.move_up && this.CardGrid[this.indexB] > 3)
                this.moved_ammount = 0;
            bool sliding = true;
            bool atTarget = false;
            // atTarget marks the slide as done once moved_ammount reaches its target: a full row down
            // for neg_one, else 0 (a full row up was reset to 0 above). The two overrides below
            // keep sliding while moved_ammount is non-zero with three or fewer entries or at
            // choiceint 0, where neg_one is never set.
            if (this.moved_ammount - (this.neg_one ? this.t_buff[1] : 0) == 0)
                atTarget = true;
            if (atTarget)
                sliding = false;
            if (this.CardGrid[this.indexB] < 4 && this.moved_ammount != 0)
                sliding = true;
            if (this.choiceint == 0 && this.moved_ammount != 0)
                sliding = true;
            if (sliding)
            {
                // Each tick moves at most 20 px, clamped so the offset lands exactly on its
                // target.
                int num = 20;
                if (this.move_up)
                {
                    // Moving up from a positive offset ends at 0. For example, 35 goes 35, 15, 0.
                    if (this.moved_ammount > 0)
                    {
                        if (this.moved_ammount < num)
                            num = this.moved_ammount;
                    }
                    else
                    {
                        // Moving up from a negative offset ends at minus one row pitch. With three
                        // or fewer copies the step is 10 px, clamped to reach 0.
                        if (this.t_buff[1] + this.moved_ammount < num)
                            num = this.t_buff[1] + this.moved_ammount;
                        if (this.CardGrid[this.indexB] < 4)
                        {
                            num = 10;
                            if (this.moved_ammount > num * -1)
                                num = this.moved_ammount * -1;
                        }
                    }
                    this.DrawCards(this.moved_ammount - num);
                }
                else
                {
                    // Moving down, a negative offset ends at 0 and a positive one at plus one row
                    // pitch, the neg_one target.
                    if (this.moved_ammount < 0)
                    {
                        if (this.moved_ammount * -1 < num)
                            num = this.moved_ammount * -1;
                    }
                    else if (this.t_buff[1] - this.moved_ammount < num)
                        num = this.t_buff[1] - this.moved_ammount;
                    this.DrawCards(this.moved_ammount + num);
                }
                this.onScreenGraphics.DrawImage(this.offScreenBitmap, PreLoader.Key(9, 0, new int[3]
                {
           -1,
           3,
           2
                }), PreLoader.Key(9, 0, new int[3]
                {
           -1,
           3,
           2
                }), GraphicsUnit.Pixel);
            }
            else
            {
                // At the target, the row step is applied and the strip redrawn at offset 0. The
                // timer then stops, and a gesture that was not a drag goes on to the tap handling
                // in CardUp_Actions.
                if (this.add_one)
                {
                    ++this.choiceint;
                    this.DrawCards(0);
                    this.onScreenGraphics.DrawImage(this.offScreenBitmap, PreLoader.Key(9, 0, new int[3]
                    {
             -1,
             3,
             2
                    }), PreLoader.Key(9, 0, new int[3]
                    {
             -1,
             3,
             2
                    }), GraphicsUnit.Pixel);
                }
                if (this.neg_one)
                {
                    --this.choiceint;
                    this.DrawCards(0);
                    this.onScreenGraphics.DrawImage(this.offScreenBitmap, PreLoader.Key(9, 0, new int[3]
                    {
             -1,
             3,
             2
                    }), PreLoader.Key(9, 0, new int[3]
                    {
             -1,
             3,
             2
                    }), GraphicsUnit.Pixel);
                }
                this.Selection_Snap.Enabled = false;
                if (this.moved)
                    return;
                this.CardUp_Actions();
            }
        }
        /// <summary>
        /// Stops both timers before disposing the bitmaps their handlers draw with, then closes the
        /// form. The list strip exists only once a list has been opened.
        /// </summary>
        private void Leave()
        {
            this.selectedT.Enabled = false;
            this.Selection_Snap.Enabled = false;
            // Disposal runs in full even if only part of the screen was used, so each bitmap here
            // must already exist, except the strip, which is checked.
            this._cardgrid.Dispose();
            this._Card.Dispose();
            this.Background.Dispose();
            this.BackgroundBitmap.Dispose();
            this.Layer1.Dispose();
            this.Layer1_Bitmap.Dispose();
            this.Layer2.Dispose();
            this.Layer2_Bitmap.Dispose();
            this.Layer3.Dispose();
            this.Layer3_Bitmap.Dispose();
            this.FaderSquare.Dispose();
            this.FaderSquare_Bitmap.Dispose();
            this.Blackback.Dispose();
            this.BlackBack_b.Dispose();
            if (this.SelectionCards != null)
                this.SelectionCards.Dispose();
            if (this.SelectionCards_Bitmap != null)
                this.SelectionCards_Bitmap.Dispose();
            // onScreenGraphics came from CreateGraphics, so it belongs to this form and is freed
            // here.
            this.offScreenGraphics.Dispose();
            this.onScreenGraphics.Dispose();
            this.offScreenBitmap.Dispose();
            this.ia.Dispose();
            GC.SuppressFinalize(this);
            GC.Collect();
            this.Close();
        }
    }
}
