/*
 * A full-screen card collection viewer that draws everything into offScreenBitmap and copies
 * finished regions to the form, with BackgroundBitmap holding the static layout so any region can
 * be erased by copying it back. Tapping or hovering over a grid square shows that card type, and
 * findSelectableCards builds CardBitmap, a horizontal strip holding every owned card of that type.
 * Dragging scrolls the strip three cards at a time, and on release the SelectionSnap timer
 * animates it to a whole card position. A quick tap picks a card and opens a panel that trades it
 * in, sells it or cancels, changing Main.UserCards, Main.CardGrid and Main.UserProfile. The
 * selectedT timer pulses a red outline around the current grid square, and Leave stops the three
 * timers before disposing the shared drawing objects and closing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;
using System.Diagnostics;

namespace Tetra_Master
{
    /// <summary>
    /// Mouse handlers, timers and drawing helpers share the fields below, so the values they hold
    /// between events form the screen's state machine.
    /// </summary>
    public class ViewCards : Form
    {
        #region Form Code
        private CardViewGrid _cardgrid = new CardViewGrid();
        /// <summary>
        /// BackgroundBitmap holds the static screen: background, user stats and grid squares. Its
        /// rectangles are copied back over offScreenBitmap to erase whatever was drawn over them.
        /// </summary>
        private Bitmap BackgroundBitmap; private Graphics Background;
        private ICard _Card = new ICard();
        private Bitmap CardBitmap; private Graphics CardLayer;
        private DrawWindow _Draw = new DrawWindow();
        private Graphics offScreenGraphics;
        private Graphics onScreenGraphics;
        private Bitmap offScreenBitmap;
        /// <summary>
        /// This matches the form's BackColor, and ia uses it as a colour key, so pixels of exactly
        /// this colour in CardBitmap are skipped when the strip is drawn.
        /// </summary>
        private System.Drawing.Color kTransparentColor = System.Drawing.Color.FromArgb(8, 8, 8);
        private ImageAttributes ia = new ImageAttributes();

        /// <summary>
        /// Swid is true while a card is picked and its stats and choice panel are on screen. The
        /// grid highlight pulse does not draw while it is true.
        /// </summary>
        private bool Swid;
        private bool selectedGC;
        private bool moved;
        private bool leave;
        private bool answered;
        private bool resumed;
        private bool newC;

        /// <summary>
        /// press counts a down in the card strip and the up that follows, so a finished tap in the
        /// strip brings it to 2.
        /// </summary>
        private int press;
        private int tickInt;
        private int tickNow;

        private Rectangle Click_Area;

        /// <summary>
        /// indexB is the grid square whose cards fill the strip, or -1 before any square has been
        /// chosen. index is the square under the latest pointer position.
        /// </summary>
        private int index = -1;
        private int indexB = -1;
        /// <summary>
        /// Hit code for the current press: -2 means the leave area, -1 nothing, 0 to 2 a visible
        /// strip slot, and 1 or 2 a choice panel button.
        /// </summary>
        private int selected;
        /// <summary>
        /// Maps a strip slot to the card's index in Main.UserCards and is filled by
        /// findSelectableCards.
        /// </summary>
        private int[] cardDisplay;

        private bool FirstShow = true;

        /// <summary>
        /// Pixel offset used by the last DrawCards call. One card plus its gap is 110 pixels, so
        /// multiples of 110 are whole positions.
        /// </summary>
        private int moved_ammount;
        private int list_size;
        /// <summary>
        /// Index of the leftmost of the three visible cards in the strip.
        /// </summary>
        private int choiceint;
        private int moveInit;
        private int moveNow;
        private int moveNum;
        /// <summary>
        /// Snap plan set on release: move_right makes SelectionSnap raise the offset and otherwise
        /// lower it. add_one and neg_one shift choiceint once the snap ends.
        /// </summary>
        private bool move_right;
        private bool add_one;
        private bool neg_one;

        /// <summary>
        /// Strip slot of the picked card, or -1 when none is picked.
        /// </summary>
        int chosenCard;


        /// <summary>
        /// 0 means no panel, 1 trade in, 2 sell and 3 cancel. Values 4 and 5 reach only empty
        /// cases.
        /// </summary>
        int action;

        /// <summary>
        /// Tells selectedT_Tick to rebuild the outline region because indexB changed.
        /// </summary>
        bool newFD = false;
        /// <summary>
        /// fInt is the red level of the pulsing outline, and fUp gives the direction it is moving.
        /// </summary>
        bool fUp = true;
        int fInt = 0;
        int[] highlightXY;
        private System.Windows.Forms.Timer selectedT;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer SelectionSnap;
        private Brush f_Box = new SolidBrush(Color.Black);
        /// <summary>
        /// Outline of the highlighted square: four 2 pixel bars around a 28 pixel box, with the
        /// corners left out.
        /// </summary>
        private Region r_box = new Region();
        #endregion

        #region Start Up Functions

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// timer1 redraws the clock once a second, selectedT pulses the grid highlight every 150
        /// ms, and SelectionSnap runs the strip's snap animation every 10 ms once enabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.timer1 = new System.Windows.Forms.Timer();
            this.selectedT = new System.Windows.Forms.Timer();
            this.SelectionSnap = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            //  Update Function
            //
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // selectedT
            // 
            this.selectedT.Interval = 150;
            this.selectedT.Tick += new System.EventHandler(this.selectedT_Tick);
            //
            // Selection Snap
            //
            this.SelectionSnap.Interval = 10;
            this.SelectionSnap.Tick += new System.EventHandler(this.SelectionSnap_Tick);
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
            this.Name = "ViewCards";
            this.Text = "ViewCards";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ViewCards_MouseUp);
            this.Paint += new PaintEventHandler(this.ViewCards_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ViewCards_MouseDown);
            this.Resize += new System.EventHandler(this.ViewCards_Resize);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ViewCards_MouseMove);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Both bitmaps are sized to the primary screen, so the form's maximized client area can be
        /// drawn one pixel to one pixel. onScreenGraphics is kept for the form's lifetime, which
        /// lets handlers draw outside Paint.
        /// </summary>
        public ViewCards()
        {
            InitializeComponent();
            _cardgrid.Load();
            Screen curScreen = Screen.PrimaryScreen;
            BackgroundBitmap = new Bitmap(curScreen.Bounds.Width, curScreen.Bounds.Height);
            Background = Graphics.FromImage(BackgroundBitmap);
            offScreenBitmap = new Bitmap(curScreen.Bounds.Width, curScreen.Bounds.Height);
            offScreenGraphics = Graphics.FromImage(offScreenBitmap);
            offScreenGraphics.Clear(this.BackColor);
            onScreenGraphics = this.CreateGraphics();
            // Setting the low and high key to the same colour makes only that exact colour
            // transparent.
            ia.SetColorKey(kTransparentColor, kTransparentColor);
            timer1.Enabled =true;
        }
        #endregion
	
        #region Drawing Functions
        private void ViewCards_Paint(object sender, PaintEventArgs e)
        {
            // The static layout is composed only on the first paint. Later paints just copy the
            // finished buffer, since handlers draw their changes into offScreenGraphics
            // themselves.
            if (FirstShow == true)
            {
                FirstShow = false;
                _cardgrid.PaintBackground(Background);
                _cardgrid.userStats(Background, Main.UserProfile);
                _cardgrid.gridSquares(Background, Main.CardGrid);
                offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
            }
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
        }
        /// <summary>
        /// Only the clock rectangle is copied to the screen, so the rest of the display does not
        /// flicker each second.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            _cardgrid.DisplayDateTime(offScreenGraphics);
            onScreenGraphics.DrawImage(offScreenBitmap, PreLoader.Key(3, 0, new int[] { -1 }), PreLoader.Key(3, 0, new int[] { -1 }), GraphicsUnit.Pixel);
        }
        private void ViewCards_Resize(object sender, EventArgs e)
        {
            // Whenever the form resizes into any orientation other than 270 degrees, it requests
            // that orientation again.
            if (SystemSettings.ScreenOrientation != ScreenOrientation.Angle270)
{                // assume its everything else, and set it to 270!
                // A worker thread waits 500 ms so the form's own resize finishes first. It then
                // uses Invoke, because only the UI thread may change the window.
                new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                {
                    // be patient, wait for WM6 to do its resize thing so 
                    // the window coords are correct
                    // and the form widgets look right before messing with it!
                    System.Threading.Thread.Sleep(500);
                    if (this.InvokeRequired)
                    {
                        // gotta run on the right threat to manipulate windows !
                        this.Invoke(new Action(() =>
                        {
                            SystemSettings.ScreenOrientation = ScreenOrientation.Angle270;
                        }));
                    }
                })).Start();
            }
        }

        /// <summary>
        /// Shows the panel in its default state together with the stats and price of the picked
        /// card. It needs chosenCard to be a valid slot, and it copies the whole buffer to the
        /// screen.
        /// </summary>
        private void DrawSelection()
        {
            _cardgrid.DrawSelection(offScreenGraphics,0);
            _cardgrid.DisplayStat(offScreenGraphics, Main.UserCards[cardDisplay[chosenCard]]);
            _cardgrid.DisplayPrice(offScreenGraphics, Main.UserCards[cardDisplay[chosenCard]], false);
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
        }

        /// <summary>
        /// Draws the three visible cards of the strip shifted by x_pos pixels, after first
        /// restoring the strip area from BackgroundBitmap. A positive x_pos moves the cards right,
        /// toward earlier cards.
        /// </summary>
        private void DrawCards(int x_pos)
        {
            offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(3, 0, new int[] { 6, 0 }), 
                    PreLoader.Key(3, 0, new int[] { 6, 0 }), GraphicsUnit.Pixel);
            // A square with no cards leaves only the erased area, and moved_ammount keeps its
            // previous value.
            if (Main.CardGrid[indexB] > 0)
            {
                _cardgrid.CardNameNumber(offScreenGraphics, indexB, 0);
                _Draw.DrawScrollBar(offScreenGraphics, PreLoader.Key(3, new int[] { 6, 1 }), list_size, choiceint, true);
                moved_ammount = x_pos;
                int add_one_in = 0;
                int padding = 0;
                // At the first position, a right drag slides the picture right instead of reading
                // before CardBitmap's left edge. For x_pos 30, the destination moves 30 pixels
                // right and 30 pixels narrower, and the source starts at 0.
                if (x_pos > 0 && choiceint == 0)
                {
                    add_one_in = x_pos;
                    padding = x_pos;
                    x_pos = 0;
                }
                // At the last position, a left drag narrows the copied width by the drag distance,
                // so no columns past CardBitmap's right edge are read.
                if (x_pos < 0 && list_size - 3 == choiceint)
                {
                    add_one_in = x_pos * -1;
                }
                // Card slots are 26 pixel gaps plus 84 pixel cards, so each position is 110
                // pixels. For example, choiceint 2 and x_pos -30 give a source x of 250.
                int xval = choiceint * 26 + choiceint * 84 - x_pos;
            int[] XYWH = PreLoader.Key(3, new int[] { 2, 0 });
                offScreenGraphics.DrawImage(CardBitmap, new Rectangle(
                    XYWH[0] + padding, XYWH[1],
            XYWH[2] - add_one_in, XYWH[3]), xval, 0,
                XYWH[2] - add_one_in, XYWH[3],
                GraphicsUnit.Pixel, ia);
            }
           
        }
        #endregion

        #region Controls
        /// <summary>
        /// Works out what the press hit and stores it in selected, action and press. MouseMove and
        /// MouseUp then act on it.
        /// </summary>
        private void ViewCards_MouseDown(object sender, MouseEventArgs e)
        {
            #region Double Click Support
            // A count left at 1 or 3, or a 2 older than 600 ms since the last release, starts a
            // fresh count.
            if (press == 1 || press == 3)
            {
                press = 0;
            }
            if (press == 2)
            {
                if ((Environment.TickCount - tickNow) > 600)
                {
                    press = 0;
                }
            }
            #endregion
            // When no tap is in progress, moveInit is cleared and only a press in the strip sets
            // it again.
            if (press == 0)
            {
                moveInit = 0;
            }
            moved = false;
            selected = -1;
            #region Choice Pannel
            // action 1 or 2 means the trade-in or sell panel is open. Its two buttons set selected
            // to 1 or 2 and mark that a choice was made.
            if (action == 1 || action == 2)
            {
                if (PreLoader.Key(3, e, new int[] { 0, 0 })) { selected = 1; answered = true; }
                if (PreLoader.Key(3, e, new int[] { 0, 1 })) { selected = 2; answered = true; }
            }
            #endregion
            #region Click for Selected Card
            #region Card Choice
            // Only while a card is picked, the press's x is split by four thresholds from
            // PreLoader.Key into trade in (action 1), sell (action 2) and cancel (action 3).
            // MouseUp opens or runs that action.
            if (PreLoader.Key(3, e, new int[] { 1, 0 }) && Swid == true)
            {
                if (e.X < PreLoader.Key(3, new int[] { 1, 1 })[0])
                {
                    selected = 0;
                    action = 1;
                }

                if (e.X > PreLoader.Key(3, new int[] { 1, 1 })[1])
                {
                    if (e.X < PreLoader.Key(3, new int[] { 1, 1 })[2])
                    {
                        selected = 0;
                        action = 2;
                    }
                }

                if (e.X > PreLoader.Key(3, new int[] { 1, 1 })[3])
                {
                    selected = 0;
                    action = 3;
                }
            }
            #endregion
            #region Scroll Actions
            if (indexB != -1)
            {
                if (PreLoader.Key(3, e, new int[] { 2, 0 }))
                {
                    // A 32 by 64 box centred on the press. Leaving it during a drag counts as a
                    // move, so a slightly shaky tap still counts as a tap.
                    Click_Area = new Rectangle(e.X - 16, e.Y - 32, 32, 64);
                    moveInit = e.X;
                    selected = -1;
                    if (PreLoader.Key(3, e, new int[] { 2, 1 })) { selected = 0; }
                    if (PreLoader.Key(3, e, new int[] { 2, 2 })) { selected = 1; }
                    if (PreLoader.Key(3, e, new int[] { 2, 3 })) { selected = 2; }
                    // tickInt records when the first press of a tap began, and MouseUp measures
                    // the tap from it.
                    press += 1;
                    if (press == 1)
                    {
                        tickInt = Environment.TickCount;
                    }
                
                }
            }
            #endregion
            #endregion
            #region Detraction
            // selected -2 marks the leave area, and MouseUp then closes the form.
            if (PreLoader.Key(3, e, new int[] { 3 })) { selected = -2; }
            #endregion
            #region Name Understanding
            // A press that hit nothing else may switch the shown card type to the square under it.
            // A square holding zero cards or the current square leaves everything unchanged.
            if (selected == -1)
            {
                if (PreLoader.Key(3, e, new int[] { 4, 0 }))
                {
                    index = _cardgrid.GridIndex(e.X, e.Y);
                    if (index != indexB && index != -1)
                    {
                        if (Main.CardGrid[index] > 0)
                        {
                            // The pulse timer is stopped while the old outline area is erased, so
                            // it cannot draw with the old outline before indexB and newFD change.
                            selectedT.Enabled = false;
                            offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(3, 0, new int[] { 4, 1 }), PreLoader.Key(3, 0, new int[] { 4, 1 }), GraphicsUnit.Pixel);
                            indexB = index;
                            newFD = true;
                            selectedT.Enabled = true;
                            Swid = false;
                            newC = true;
                            chosenCard = -1;
                            choiceint = 0;
                            findSelectableCards();
                            DrawCards(0);
                            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Drags the strip when the pointer moves inside the strip area, and otherwise lets
        /// hovering switch the shown card type.
        /// </summary>
        private void ViewCards_MouseMove(object sender, MouseEventArgs e)
        {
            moveNum = 0;
            #region Scroll Fuction
            if (indexB != -1)
            {
                if (PreLoader.Key(3, e, new int[] { 2, 0 }))
                {
                    moveNow = e.X;
                    moveNum = 0;
                    // Moving beyond the threshold from moveInit shifts choiceint by one card.
                    // Moving right shows earlier cards and moving left shows later ones.
                    if (moveNow > (moveInit + PreLoader.Key(3, new int[] { 2, -1 })[0]))
                    {
                        moveNum = -1;
                    }
                    if (moveNow < (moveInit - PreLoader.Key(3, new int[] { 2, -1 })[0]))
                    {
                        moveNum = 1;
                    }
                    int quick_hold = choiceint;
                 #region Move
                    // choiceint stays between 0 and list_size - 3, and a list of three cards or
                    // fewer never scrolls.
                    if (moveNum > 0 && (choiceint + 3 < list_size) && list_size > 3)
                    {
                        choiceint += 1;
                    }
                    if (moveNum < 0 && choiceint > 0)
                    {
                        choiceint -= 1;
                    }

                    // After a one-card shift moveInit moves to the pointer, so the drag offset
                    // starts again from zero.
                    if (quick_hold != choiceint)
                    {
                        moved = true;
                        moveInit = moveNow;
                    }
                    // Once the pointer leaves Click_Area the press counts as a drag, and MouseUp
                    // snaps the strip instead of treating it as a tap.
                    if (!Click_Area.Contains(e.X, e.Y))
                    {
                        moved = true;
                    }
                    #endregion
                    if (moved)
                    {
                        DrawCards(moveNow - moveInit);
                    }

                    onScreenGraphics.DrawImage(offScreenBitmap, PreLoader.Key(3, 0, new int[] { 2, 4 }), PreLoader.Key(3, 0, new int[] { 2, 4 }), GraphicsUnit.Pixel);
                }
            }
            #endregion
            #region Selected Name Switch
            if (selected == -1)
            {
                // Hover switching stops after a picked card has been released (resumed), so the
                // screen does not change under the user.
                if (!resumed)
                {
                    index = _cardgrid.GridIndex(e.X, e.Y);
                    if (index != indexB && index != -1)
                    {
                        if (Main.CardGrid[index] > 0)
                        {
                            selectedT.Enabled = false;
                            offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(3, 0, new int[] { 4, 1 }), PreLoader.Key(3, 0, new int[] { 4, 1 }), GraphicsUnit.Pixel);
                            indexB = index;
                            newFD = true;
                            selectedT.Enabled = true;
                            Swid = false;
                            chosenCard = -1;
                            choiceint = 0;
                            findSelectableCards();
                            DrawCards(0);
                            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// On release, finishes a tap (pick, choice panel step) or starts the snap after a drag,
        /// then copies the buffer to the screen unless the form is closing.
        /// </summary>
        private void ViewCards_MouseUp(object sender, MouseEventArgs e)
        {
            #region Detraction
            if(selected == -2) {
                leave = true;
            }
            #endregion
            if (!moved)
            {
                tickNow = Environment.TickCount;
                press += 1;
                #region Double Click Support
                // A tap in the strip whose press lasted under 400 ms, measured from tickInt,
                // counts as a pick.
                if (press == 2 && (tickNow - tickInt) < 400)
                {
                    // The slot's card index must be below list_size, so tapping an empty slot in a
                    // short list does nothing.
                    if (PreLoader.Key(3, e, new int[] { 2, 5 }) && choiceint + selected < list_size)
                    {
                        Swid = true;
                        action = 0;
                        selectedT.Enabled = false;
                        offScreenGraphics.DrawImage(BackgroundBitmap,PreLoader.Key(3, 0, new int[] { 4, 0 }),
                                    PreLoader.Key(3, 0, new int[] { 4, 0 }), GraphicsUnit.Pixel);
                        int[] dxy = PreLoader.Key(3, new int[] { 2, 6 });
                        // Drawing the previously picked card again over its tinted slot removes
                        // the tint. Tapping that same card again unpicks it and returns to the
                        // plain strip view.
                        if (chosenCard != -1)
                        {
                            _Card.DrawCard(CardLayer, ((chosenCard + 1) * dxy[0]) + chosenCard * dxy[1],
                                0, 0, Main.UserCards[cardDisplay[chosenCard]]);
                            if (chosenCard == choiceint + selected)
                            {
                                selectedGC = false;
                                action = 0;
                                answered = false;
                                Swid = false;
                                resumed = true;
                                selectedT.Enabled = true;
                                chosenCard = -1;
                                offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(3, 0, new int[] { 5, 2 }),
                                    PreLoader.Key(3, 0, new int[] { 5, 2 }), GraphicsUnit.Pixel);
                                DrawCards(0);
                                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                            }
                        }
                        else
                        {
                            // The picked card's slot in CardLayer is tinted so it stays marked
                            // while the strip scrolls. dxy gives the gap and card sizes used for
                            // its x position.
                            chosenCard = choiceint + selected;
                            _Draw.Tint(CardLayer, 100, ((chosenCard + 1) * dxy[0]) + chosenCard * dxy[1],
                                0, dxy[1], dxy[3]);
                            DrawCards(0);
                            DrawSelection();
                        }
                    }
                    // The count resets after each quick tap, so the next press starts a new one.
                    press = 0;
                }
                // The first release after a panel button only draws the panel. The release after a
                // yes or no answer (selected 1 or 2) carries out or cancels the action.
                if (action > 0)
                {
                    switch (action)
                    {
                        case 3:
                            /*  Cancel  */
                            break;
                        case 4:
                            /*  Stats   */
                            /*  Unused  */
                            break;
                        case 5:
                            /*  Profile */
                            /*  Unused  */
                            break;
                        case 1:
                            #region Trade In
                            if (answered)
                            {
                                if (selected == 1)
                                {
                                    answered = false;
                                    action = 0;
                                    // The card is removed by index and the type count is
                                    // decremented so that Main.CardGrid stays consistent with
                                    // Main.UserCards. The strip is then rebuilt because the
                                    // indices in cardDisplay are now stale, and no card stays
                                    // picked.
                                    Main.UserCards.Remove(cardDisplay[chosenCard]);
                                    Main.CardGrid[indexB] -= 1;
                                    Main.UserCards = _Draw.FixCards(Main.UserCards);
                                    chosenCard = -1;
                                    Swid = false;
                                    selectedT.Enabled = true;
                                    _cardgrid.gridSquares(Background, Main.CardGrid);
                                    offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(3, 0, new int[] { 4, 1 }), PreLoader.Key(3, 0, new int[] { 4, 1 }), GraphicsUnit.Pixel);
                                    findSelectableCards();
                                    DrawCards(0);
                                }
                                else
                                {
                                    
                                    answered = false;
                                    action = 0;
                                    DrawSelection();
                                }
                            }
                            else
                            {
                                // With no answer yet, the trade-in panel is drawn and the name is
                                // drawn again over it.
                                _cardgrid.DrawSelection(offScreenGraphics,1);
                                /*This Draws the text back*/
                                _cardgrid.showName(offScreenGraphics, indexB);
                            }
                            #endregion
                            break;
                        case 2:
                            #region Sell Card
                            if (answered)
                            {
                                if (selected == 1)
                                {
                                    // DisplayPrice is called with true here and its result is
                                    // added to Main.UserProfile[2]. The card is then removed and
                                    // the strip is rebuilt, just as for a trade in.
                                    Main.UserProfile[2] += _cardgrid.DisplayPrice(offScreenGraphics, Main.UserCards[cardDisplay[chosenCard]], true);
                                    Main.UserCards.Remove(cardDisplay[chosenCard]);
                                    Main.CardGrid[indexB] -= 1;
                                    Main.UserCards = _Draw.FixCards(Main.UserCards);
                                    chosenCard = -1;
                                    Swid = false;
                                    selectedT.Enabled = true;
                                    answered = false;
                                    action = 0;
                                    _cardgrid.gridSquares(Background, Main.CardGrid);
                                    offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(3, 0, new int[] { 1, 2 }), PreLoader.Key(3, 0, new int[] { 1, 2 }), GraphicsUnit.Pixel);
                                    findSelectableCards();
                                    DrawCards(0);
                                }
                                else
                                {
                                    answered = false;
                                    action = 0;
                                    DrawSelection();
                                }
                            }
                            else
                            {
                                // With no answer yet, the sell panel shows the name and the price
                                // the card would fetch.
                                _cardgrid.DrawSelection(offScreenGraphics,2);
                                _cardgrid.showName(offScreenGraphics, indexB);
                                _cardgrid.DisplayPrice(offScreenGraphics, Main.UserCards[cardDisplay[chosenCard]], true);
                            }
                            #endregion
                            break;
                        default:
                            break;
                    }
                }

                #region Double Click Interruption
                // Any count other than a fresh 2 is cleared, so a slow tap does not carry over
                // into the next press.
                if (press == 1 || press == 3)
                {
                    press = 0;
                }
                if (press == 2)
                {
                    if ((tickNow - tickInt) > 300)
                    {
                        press = 0;
                    }
                }
                #endregion
                #endregion
            } else // Released the mouse
            {
                if (selectedGC)
                {
                    chosenCard = 0;
                    
                }                

                // The snap decision uses half a card, 60 pixels. A left drag past -60 snaps to the
                // next card and a right drag past 60 snaps to the previous one, while smaller
                // drags snap back. For example, moved_ammount -75 gives add_one.
                move_right = true;
                add_one = false;
                neg_one = false;
                if (moved_ammount < 0)
                {
                    move_right = true;
                    if (moved_ammount < -60)
                    {
                        move_right = false;
                        add_one = true;
                    }
                }
                else
                {
                    move_right = false;
                    if (moved_ammount > 60)
                    {
                        if (choiceint > 0)
                        {
                            move_right = true;
                            neg_one = true;
                        }
                    }
                }

                // At the last position a left drag always snaps back, because no later card
                // exists.
                if (Main.CardGrid[indexB] - 3 == choiceint && moved_ammount < 0)
                {
                    add_one = false;
                    move_right = true;
                }

                // With three cards or fewer there is nothing to scroll to, so any drag only snaps
                // back to offset 0.
                if (list_size < 4)
                {
                    add_one = false;
                    neg_one = false;
                    if (moved_ammount < 0)
                    {
                        move_right = true;
                    }
                    else
                    {
                        move_right = false;
                    }
                }
                SelectionSnap.Enabled = true;
            }
            #region Selected Name Switch
            if (selected == -1)
            {
                bool resume = true;
                // While a card is picked, a release outside that area closes the picked view and
                // redraws the picked card without its tint.
                if (Swid)
                {
                    if (PreLoader.Key(3, e, new int[] { 5, 1 }))
                    {
                        resume = false;
                    }
                    if (resume)
                    {
                        selectedGC = false;
                        action = 0;
                        answered = false;
                        Swid = false;
                        resumed = true;
                        selectedT.Enabled = true;
                        offScreenGraphics.DrawImage(BackgroundBitmap,PreLoader.Key(3, 0, new int[] { 5, 2 }),
                                PreLoader.Key(3, 0, new int[] { 5, 2 }), GraphicsUnit.Pixel);
                        if (chosenCard != -1)
                        {
                            _Card.DrawCard(CardLayer, (((chosenCard + 1) * 26) + chosenCard * 84), 0, 0, Main.UserCards[cardDisplay[chosenCard]]);
                        }
                        DrawCards(0);
                        onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                    }
                }
            }
            #endregion
            // Leave disposes onScreenGraphics, so the final copy to the screen is done only when
            // the form stays open.
            if (leave)
            {
                Leave();
            }
            else
            {
                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds CardBitmap for the square indexB and resets the scroll to the first card.
        /// Callers must set indexB first and call DrawCards afterwards.
        /// </summary>
        private void findSelectableCards()
        {
            choiceint = 0;
            if (CardBitmap != null)
            {
                CardBitmap.Dispose();
            }
            if (CardLayer != null)
            {
                CardLayer.Dispose();
            }
            GC.Collect();
            int i = 0;
            int size = Main.CardGrid[indexB];
            list_size = size;
            cardDisplay = new int[size];
            // The bitmap always has room for at least three slots, so DrawCards can copy a full
            // three-card width even for shorter lists. For example, 5 cards give 6*26 + 5*84 = 576
            // pixels.
            if (size < 3)
            {
                CardBitmap = new Bitmap(((3 + 1) * 26) + 3 * 84, 102);
            }
            else
            {
                CardBitmap = new Bitmap(((size + 1) * 26) + size * 84, 102);
            }
            
            CardLayer = Graphics.FromImage(CardBitmap);
            // Clearing to the colour key makes empty space in the strip transparent when drawn
            // through ia.
            CardLayer.Clear(this.BackColor);

            #region Card Selection
            if (size >= 0)
            {
                // Cards whose CardFace equals indexB fill the slots in Main.UserCards order.
                // Setting ci to Count ends the loop once the count from Main.CardGrid is reached.
                for (int ci = 0; ci < Main.UserCards.Count; ci++)
                {
                    if (Main.UserCards[ci].CardFace == indexB)
                    {
                        cardDisplay[i] = ci;
                        _Card.DrawCard(CardLayer, (i + 1) * 26 + i * 84, 0, 0, Main.UserCards[ci]);
                        i += 1;
                        if (i == size)
                        {
                            ci = Main.UserCards.Count;
                        }
                    }
                }
            }
            #endregion
        }
        
        #region Selected Functions
        /// <summary>
        /// Pulses the outline of the square indexB in red. It repaints only that 28 pixel square on
        /// screen.
        /// </summary>
        private void selectedT_Tick(object sender, EventArgs e)
        {
            if (indexB != -1)
            {
                if (newFD)
                {
                    highlightXY = _cardgrid.Highlight(indexB);
                    newFD = false;
                    r_box.MakeEmpty();
                    r_box.Union(new Rectangle(highlightXY[0] + 2, highlightXY[1], 24, 2));
                    r_box.Union(new Rectangle(highlightXY[0] + 26, highlightXY[1] + 2, 2, 24));
                    r_box.Union(new Rectangle(highlightXY[0] + 2, highlightXY[1] + 26, 24, 2));
                    r_box.Union(new Rectangle(highlightXY[0], highlightXY[1] + 2, 2, 24));
                }
                f_Box.Dispose();
                f_Box = new SolidBrush(Color.FromArgb(fInt, 0, 0));
                if (Swid != true)
                {
                    offScreenGraphics.FillRegion(f_Box, r_box);
                    onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(highlightXY[0], highlightXY[1], 28, 28),
                        new Rectangle(highlightXY[0], highlightXY[1], 28, 28), GraphicsUnit.Pixel);
                }
                // fInt steps by 40 and turns back before leaving 0..255, so it runs 0, 40, ...,
                // 240 and back down to 0.
                if (fUp)
                {
                    fInt += 40;
                    if (fInt > 255)
                    {
                        fInt -= 40;
                        fUp = false;
                    }
                }
                else
                {
                    fInt -= 40;
                    if (fInt < 0)
                    {
                        fInt += 40;
                        fUp = true;
                    }
                }
            }
        }
        #endregion

        #region Leaving Function
        /// <summary>
        /// The timers are stopped first because their handlers draw with the graphics objects
        /// disposed below.
        /// </summary>
        private void Leave()
        {
            selectedT.Enabled = false;
            timer1.Enabled = false;
            SelectionSnap.Enabled = false;
        #region Form Controls
        if (CardBitmap != null) { 
        CardBitmap.Dispose(); 
        }
        if (CardLayer != null) { 
        CardLayer.Dispose(); 
        }
        _cardgrid.Dispose();
        _Card.Dispose();
        offScreenGraphics.Dispose();
        onScreenGraphics.Dispose();
        offScreenBitmap.Dispose();
        Background.Dispose();
        BackgroundBitmap.Dispose();
        ia.Dispose();
        #endregion
        #region Free Managed Resources
        System.GC.SuppressFinalize(this);
        #endregion
        
        GC.Collect();
        Close();
        }
        #endregion

        #region Selection Snap
        /// <summary>
        /// Each tick moves the strip up to 20 pixels toward the target chosen on release. When a
        /// whole position is reached, it applies add_one or neg_one and draws at offset 0.
        /// </summary>
        private void SelectionSnap_Tick(object sender, EventArgs e)
        {
            bool keeprun = true;
            // Reaching -110 while moving left means the strip already shows the next position.
            // Resetting to 0 ends the snap there, because at choiceint 0 a nonzero offset would
            // otherwise keep the timer running with a step of 0.
            if (moved_ammount == -110)
            {
                if (!(move_right))
                {
                    moved_ammount = 0;
                }
            }
            // The real and integer quotients differ unless moved_ammount is a multiple of 110, so
            // this detects a whole position.
            if ((moved_ammount / 110.0) - (moved_ammount / 110) == 0)
            {
                keeprun = false;
            }
            // At the first position or in a short list, any nonzero offset keeps the snap running
            // until it reaches 0.
            if (moved_ammount != 0)
            {
                if (list_size < 4)
                {
                    keeprun = true;
                }
                if (choiceint == 0)
                {
                    keeprun = true;
                }
          
            }
            if (keeprun)
            {
                
                // The step is cut so the offset lands exactly on 0 or ±110. For example, -95
                // moving left takes a step of 15 and ends at -110.
                int step = 20;
                if (move_right)
                {
                    if (moved_ammount < 0)
                    {
                        if ((moved_ammount * -1) < step)
                        {
                            step = (moved_ammount * -1);
                        }
                    }
                    else
                    {
                        if ((110 - moved_ammount) < step)
                        {
                            step = (110 - moved_ammount);
                        }
                    }

                    DrawCards(moved_ammount + step);
                }
                else
                {
                    if (moved_ammount > 0)
                    {
                        if (moved_ammount < step)
                        {
                            step = (moved_ammount);
                        }
                    }
                    else
                    {
                        if ((110 + moved_ammount) < step)
                        {
                            step = (110 + moved_ammount);
                        }

                        if (list_size < 4)
                        {
                            step = 10;
                            if (moved_ammount > (step * -1))
                            {
                                step = (moved_ammount * -1);
                            }
                        }
                    }
                    DrawCards(moved_ammount - step);
                }
            }
            else
            {
                // The strip drawn at ±110 is the same picture as the next position drawn at 0, so
                // changing choiceint here causes no jump.
                if (add_one)
                {
                    choiceint += 1;
                }
                if (neg_one)
                {
                    choiceint -= 1;
                }
                DrawCards(0);
                SelectionSnap.Enabled = false;
            }
            onScreenGraphics.DrawImage(offScreenBitmap, PreLoader.Key(3, 0, new int[] { 2, 4 }), PreLoader.Key(3, 0, new int[] { 2, 4 }), GraphicsUnit.Pixel);
        }
        #endregion
    }
}
