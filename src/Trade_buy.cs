/*
 * A Windows CE form where the player picks owned cards to offer in exchange for one requested
 * card, whose price is worked out from its face and stats. Every drawing goes to an 800x480 back
 * buffer, and the buffer is then copied to the screen. SetUp must run before the first paint,
 * because the lists and the trade logic index ownedFaces with card_l + card_s. Mouse down sorts a
 * press into an area and a row, mouse move scrolls, and mouse up acts on quick taps. The offered
 * cards build up in chosen, and the running total is checked against the price. Confirming the
 * offer rebuilds the collection, recounts CardGrid, credits the surplus and passes everything to
 * Main.newData before the form closes.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Tetra_Master.Settings;
using System.Drawing.Imaging;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;


namespace Tetra_Master
{
    public class Trade_buy : Form
    {   

        /// <summary>
        /// The back buffer that every draw call targets. A handler copies the whole rect, or a
        /// small region of it, to onScreenGraphics once its drawing is done.
        /// </summary>
        private Bitmap offScreenBitmap;
        private Graphics offScreenGraphics;
        private Graphics onScreenGraphics;
        private Rectangle flip;
        private Color kTransparentColor = Color.FromArgb(255, 255, 255);
        private ImageAttributes ia = new ImageAttributes();

        private bool buyBlink = true;
        /// <summary>
        /// price is the requested card's cost and total is the summed price of the offered cards.
        /// faceCount counts distinct owned faces, f_place moves with card-list scrolling, and
        /// offer_place is the first entry shown in the offer strip.
        /// </summary>
        private int price, total, faceCount, f_place, offer_place;
        private bool fUp = true;

        private bool blink = true;
        /// <summary>
        /// rect covers the whole screen, while card_w and info_w are the hit areas of the card list
        /// and the info list.
        /// </summary>
        private Rectangle rect = new Rectangle(0, 0, 800, 480);
        private Rectangle card_w = new Rectangle(82, 117, 304, 324);
        private Rectangle info_w = new Rectangle(424, 127, 288, 330);
        private int[] ownedFaces;
        /// <summary>
        /// card_l is the first visible row of the face list and card_s is the highlighted row
        /// relative to it. info_l and info_s do the same for the copies of the current face.
        /// </summary>
        private int card_l, card_s, info_l, info_s;

        /// <summary>
        /// In the offer window, selected is -1 for a press outside the window and 0 for a press on
        /// nothing active inside it.
        /// </summary>
        private int target, selected;// 1==card list,2==info list,3==menu button,4==buy button,5==trade list
        /// <summary>
        /// moveInit holds the coordinate where a drag began or last scrolled a step. tickInt and
        /// tickNow time a press from down to up.
        /// </summary>
        private int moveInit, moveNow, moveNum, tickInt, tickNow;

        /// <summary>
        /// The red level of the fader outline, stepped by 40 each tick.
        /// </summary>
        private int fInt;
        /// <summary>
        /// Set when a drag has scrolled a list, so the release that ends the drag is not also taken
        /// as a tap.
        /// </summary>
        private bool moved;

        /// <summary>
        /// Maps a key to {face, copy index among the cards of that face}. Flip_trade reuses the
        /// lowest free key below Count before it appends a key at Count.
        /// </summary>
        private Dictionary<int, int[]> chosen = new Dictionary<int, int[]>();
        TradeBuyItems _Trade = new TradeBuyItems();
        DrawWindow _Draw = new DrawWindow();
        private bool offerOpen;
        /// <summary>
        /// CardGrid[face] is the number of owned copies of each of 100 faces.
        /// </summary>
        private int[] stats, UserProfile = new int[7], CardGrid = new int[100];
        private int requestedFace;
        private int[] arrows;
        /// <summary>
        /// UpdateTotal looks cards up by the keys 0 to Count-1.
        /// </summary>
        private Dictionary<int, CardData> Cards = new Dictionary<int, CardData>();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer blinking_arrows;

        public Trade_buy()
        {
            InitializeComponent();
            // The buffer matches the 800x480 client size set in InitializeComponent.
            offScreenBitmap = new Bitmap(800, 480);

            offScreenGraphics = Graphics.FromImage(offScreenBitmap);
            offScreenGraphics.Clear(BackColor);
            // This screen Graphics is kept for the life of the form and is disposed only on the
            // closing paths in MouseUp.
            onScreenGraphics = CreateGraphics();

            // Pixels of pure white drawn through ia count as transparent.
            ia.SetColorKey(kTransparentColor, kTransparentColor);

        }

        private void Trade_buy_Paint(object sender, PaintEventArgs e)
        {
            // Every system paint redraws the whole screen, and the false argument also
            // recalculates the total.
            PaintBack(false);
        }
        /// <summary>
        /// Must run before the form is shown. ownedFaces ends up holding every face index from 0 to
        /// 99 with at least one copy, in ascending order, and faceCount holds how many there are.
        /// </summary>
        public void SetUp(Dictionary<int, CardData> _Cards, int[] _cGrid, int[] uProfile, int _cardFace, int[] _stats, int[] _arrows)
        {
            Cards = _Cards;
            CardGrid = _cGrid;
            UserProfile = uProfile;
            _Trade.Load(Cards,CardGrid);
            requestedFace = _cardFace;
            stats = _stats;
            arrows = _arrows;
            // The price is worked out once here, and UpdateTotal compares the running total against it.
            price = _Draw.Price(requestedFace, stats);
            // faceCount is never reset, so a second call would add to the count from the first.
            for (int a = 0; a < 100; a++)
            {
                if (CardGrid[a] > 0)
                    faceCount++;
            }
            // For example, if copies are owned only of faces 3 and 7, faceCount is 2 and
            // ownedFaces is {3, 7}.
            ownedFaces = new int[faceCount];
            int first = 0;
            for (int a = 0; a < 100;a++)
            {
                if (CardGrid[a] > 0)
                {
                    ownedFaces[first] = a;
                    first++;
                }
            }
        }

        /// <summary>
        /// When update is true, only the changing parts are redrawn. When it is false, the whole
        /// screen is repainted and the total recalculated. The scroll bars and the lists are then
        /// drawn from card_l, the selected face index card_l + card_s and info_l, and the full
        /// buffer is copied out.
        /// </summary>
        public void PaintBack(bool update)
        {
            if(update)
            {
                _Trade.BlankUpdate(offScreenGraphics);
            }
            else
            {
                _Trade.PaintScreen(offScreenGraphics);
                UpdateTotal();
            }
            _Trade.UpdateBars(offScreenGraphics, true,faceCount, card_l);
            _Trade.UpdateList(offScreenGraphics,ownedFaces,card_l+card_s, info_l, chosen);
            onScreenGraphics.DrawImage(offScreenBitmap, rect, rect, GraphicsUnit.Pixel);

        }

        /// <summary>
        /// Sorts each press into an area in target and a row in selected. flip keeps the row's area so
        /// MouseUp can check the release lands on the same row.
        /// </summary>
        private void Trade_buy_MouseDown(object sender, MouseEventArgs e)
        {
            selected = 0; target = 0;
            if (card_w.Contains(e.X, e.Y) && !offerOpen)
            {
                target = 1; moveInit = e.Y;
                // Rows are 36 pixels apart, starting at y 117. A press at y 200 falls in 189 to
                // 224, giving selected 3 and a flip rectangle from y 193, 28 pixels tall.
                if (e.Y < 153)
                    selected = 1;
                if (e.Y > 152 && e.Y < 189)
                    selected = 2;
                if (e.Y > 188 && e.Y < 225)
                    selected = 3;
                if (e.Y > 224 && e.Y < 261)
                    selected = 4;
                if (e.Y > 260 && e.Y < 297)
                    selected = 5;
                if (e.Y > 296 && e.Y < 333)
                    selected = 6;
                if (e.Y > 332 && e.Y < 369)
                    selected = 7;
                if (e.Y > 368 && e.Y < 405)
                    selected = 8;
                if (e.Y > 404)
                    selected = 9;
                flip = new Rectangle(82, 121 + (selected - 1) * 36, 304, 28);
                tickInt = Environment.TickCount;
            }
            if (info_w.Contains(e.X, e.Y) && !offerOpen)
            {
                target = 2; moveInit = e.Y;
                // The info list has three cells, 108 pixels apart. A press at y 300 gives selected
                // 2 and a flip rectangle from y 241.
                if (e.Y < 238)
                    selected = 1;
                if (e.Y > 237 && e.Y < 346)
                    selected = 2;
                if (e.Y > 345)
                    selected = 3;
                flip = new Rectangle(424, 133 + (selected - 1) * 108, 84, 102);
                tickInt = Environment.TickCount;
            }
            if (new Rectangle(614, 18, 134, 52).Contains(e.X, e.Y))
            {
                target = 3;
            }
            // The buy button reacts only once total has reached price. It is drawn highlighted at
            // once, so the press shows before the release.
            if (new Rectangle(373, 28, 194, 32).Contains(e.X, e.Y) && total >= price)
            {
                _Draw.SelectedWindow(offScreenGraphics, 379, 28, 194, 32,false);
                onScreenGraphics.DrawImage(offScreenBitmap, rect, rect, GraphicsUnit.Pixel);
                target = 4;
                flip = new Rectangle(373, 28, 194, 32);
                tickInt = Environment.TickCount;
            }
            // This block runs last, so while the offer window is open every press ends with target
            // 5, overriding a 3 or 4 set above.
            if (offerOpen)
            {
                target = 5;
                if (new Rectangle(109, 96, 558, 366).Contains(e.X, e.Y))
                {
                    // A press on the strip of offered cards starts a horizontal drag that
                    // MouseMove tracks through moveInit.
                    if (new Rectangle(153, 154, 470, 122).Contains(e.X, e.Y))
                    {
                        moveInit = e.X;
                        selected = 1;
                        flip = new Rectangle(153, 154, 470, 122);
                    }
                    // Only the two buttons react: the left one (x below 462) completes the trade
                    // in MouseUp, and the right one (x above 483) returns to the lists. A press
                    // between them leaves selected 0, and MouseUp has no case for that.
                    if (new Rectangle(381, 381, 250, 40).Contains(e.X, e.Y))
                    {
                        if (e.X < 462)
                        {
                            selected = 2;
                            flip = new Rectangle(381, 381, 116, 40);
                            _Draw.SelectedWindow(offScreenGraphics, flip.X, flip.Y, flip.Width, flip.Height, false);
                        }
                        if (e.X > 483)
                        {
                            selected = 3;

                            flip = new Rectangle(519, 381, 112, 40);
                            _Draw.SelectedWindow(offScreenGraphics, flip.X, flip.Y, flip.Width, flip.Height, false);

                        }
                    }
                }
                else
                {
                    // Releasing outside the window as well closes the offer in MouseUp.
                    flip = new Rectangle(109, 96, 558, 366);
                    selected = -1;
                }
            }

        }

        /// <summary>
        /// A list tap counts only when it is released inside the flip rectangle within 600 ms and
        /// no scroll happened in between. moved is cleared at the end, whatever the target.
        /// </summary>
        private void Trade_buy_MouseUp(object sender, MouseEventArgs e)
        {
            switch(target)
            {
                case 1:
                    if(!moved)
                    if (flip.Contains(e.X, e.Y))
                    {
                        tickNow = Environment.TickCount ;
                        // A row below the last owned face holds nothing to choose.
                        if (tickNow - tickInt < 600 && card_l + selected - 1 < faceCount)
                        {
                            // card_s is the highlighted row relative to the first visible row
                            // card_l, so the chosen face is ownedFaces[card_l + card_s]. A new
                            // face resets the info list to its first copy.
                            card_s = selected-1;
                            info_l = 0; info_s = 0;
                            PaintBack(true);
                        }
                    }
               
                    break;
                case 2:
                    if(!moved)
                    if (flip.Contains(e.X, e.Y))
                    {
                        tickNow = Environment.TickCount;
                        // A cell below the last owned copy of the face holds no card to offer.
                        if (tickNow - tickInt < 600 && info_l + selected - 1 < CardGrid[ownedFaces[card_l + card_s]])
                        {
                          
                            info_s = selected - 1;
                            // UpdateTotal must run after Flip_trade so the total and buy bar match the new
                            // selection.
                            Flip_trade();
                            UpdateTotal();
                            PaintBack(true);
                        }
                    }

                    break;
                case 3:// menu button
                    if (new Rectangle(614, 18, 134, 52).Contains(e.X, e.Y))
                    {
                        // The timers are stopped before the graphics objects are disposed, so no
                        // tick draws to them afterwards.
                        timer1.Enabled = false;
                        blinking_arrows.Enabled = false;
                        offScreenGraphics.Dispose();
                        onScreenGraphics.Dispose();
                        offScreenBitmap.Dispose();
                        _Trade.Dispose();
                        GC.SuppressFinalize(this);
                        GC.Collect();
                        this.Dispose();
                        this.Close();
                    }

                    break;
                case 4:// buy button
                    {
                        // A quick release on the buy button opens the offer window, which shows
                        // the surplus total - price and the chosen cards. The Buy blink stops
                        // while the window is open.
                        if (flip.Contains(e.X, e.Y))
                        {
                            tickNow = Environment.TickCount;
                            if (tickNow - tickInt < 600)
                            {
                                CardData offer = new CardData(requestedFace, stats, arrows, 0, 0,0);
                                _Trade.OfferWindow(offScreenGraphics, (total - price), chosen, offer);
                                offerOpen = true;
                                timer1.Enabled = false;
                            }
                        }
                        // The button is redrawn unhighlighted whether or not the tap counted.
                        _Draw.Window(offScreenGraphics, 1, 379, 28, 194, 32,false);
                        onScreenGraphics.DrawImage(offScreenBitmap, rect, rect, GraphicsUnit.Pixel);
                        break;
                    }
                case 5:// offer window
                    switch(selected)
                    {
                        case -1:
                            if (!flip.Contains(e.X, e.Y))
                            {
                                offerOpen = false;
                                PaintBack(false);
                            }
                            break;
                        case 2:
                            if (flip.Contains(e.X, e.Y))
                            {
                                // The kept cards have keys 0 to n-1, so the requested card goes in
                                // at key n. With 10 cards and 3 offered, it lands at key 7.
                                Dictionary<int,CardData> newCards = Return_Cards();
                                CardData offer = new CardData(requestedFace, stats, arrows, 0, 0,0);
                                newCards.Add(newCards.Count, offer);
                                // CardGrid is rebuilt from scratch so the copy counts match the
                                // new collection.
                                for (int a = 0; a < 100; a++)
                                    CardGrid[a] = 0;
                                foreach (CardData _cardD in newCards.Values)
                                    CardGrid[_cardD.CardFace]++;
                                // The surplus is credited. With total 50 and price 40,
                                // UserProfile[2] rises by 10.
                                UserProfile[2] += (total - price);
                                Main.newData(CardGrid, newCards, UserProfile);
                                timer1.Enabled = false;
                                blinking_arrows.Enabled = false;
                                offScreenGraphics.Dispose();
                                onScreenGraphics.Dispose();
                                offScreenBitmap.Dispose();
                                _Trade.Dispose();
                                GC.SuppressFinalize(this);
                                GC.Collect();
                                this.Dispose();
                                this.Close();


                            }
                            else
                            {
                                // A release off the button restores its unhighlighted frame, and
                                // the offer window stays open.
                                _Draw.Window(offScreenGraphics, 1, flip.X, flip.Y, flip.Width, flip.Height,false);
                            }
                            break;
                        case 3:
                            if (flip.Contains(e.X, e.Y))
                            {

                                // Cancelling repaints the full screen and restarts the Buy blink.
                                PaintBack(false);
                                timer1.Enabled = true;
                                offerOpen = false;

                            }
                            else
                            {
                                _Draw.Window(offScreenGraphics, 1, flip.X, flip.Y, flip.Width, flip.Height,false);
                            }
                            break;
                    }
                    break;
            }

            moved = false;
        }

        /// <summary>
        /// Every 36 pixels of vertical drag scrolls the card list by one row. card_s moves the
        /// other way so the highlight stays on the same card. Scrolling stops at card_l equal to
        /// faceCount - 9, since nine rows are visible.
        /// </summary>
        private void Trade_buy_MouseMove(object sender, MouseEventArgs e)
        {

            // moveNum is reset on each event, so a list scrolls at most one step per move, and
            // only after the drag passes the threshold.
            moveNum = 0;
            switch (target)
            {
                case 1:
                    moveNow = e.Y;
                    if (moveNow > moveInit + 36)
                        moveNum = -1;
                    if (moveNow < moveInit - 36)
                        moveNum = 1;
                    int card_temp = card_l;
                    if (moveNum < 0 && card_l > 0)
                    {
                        f_place++;
                        card_s++; card_l--;
                    }
                    // With faceCount 12, card_l stops at 3. When fewer than nine faces are owned,
                    // the limit is negative and the list does not scroll.
                    if (moveNum > 0 && card_l < faceCount - 9)
                    {
                        f_place--;
                        card_s--; card_l++;
                    }
                    if (card_temp != card_l)
                    {
                        moveInit = moveNow;
                        moved = true;
                        PaintBack(true);
                    }

                    break;
                case 2:
                    moveNow = e.Y;
                    if (moveNow > moveInit + 108)
                        moveNum = -1;
                    if (moveNow < moveInit - 108)
                        moveNum = 1;
                    int temp = info_l;
                    if (moveNum < 0 && info_l > 0)
                    {
                        info_s++; info_l--;
                    }
                    // Three cells are visible, so with 5 copies info_l ranges from 0 to 2.
                    if (moveNum > 0 && info_l < CardGrid[ownedFaces[card_l + card_s]] - 3)
                    {
                        info_s--; info_l++;
                    }
                    if (temp != info_l)
                    {
                        moveInit = moveNow;
                        moved = true;
                        PaintBack(true);
                    }
                    break;
                case 5:
                    // Dragging right by more than 112 pixels steps the strip back and dragging
                    // left steps it forward. offer_place stops at chosen.Count - 4.
                    if (selected == 1)
                    {
                        moveNow = e.X;
                        if (moveNow > moveInit + 112)
                            moveNum = 1;
                        if (moveNow < moveInit - 112)
                            moveNum = -1;
                        int place = offer_place;
                        if (moveNum > 0 && offer_place > 0)
                        {
                            offer_place--;
                        }
                        if (moveNum < 0 && offer_place < chosen.Count - 4)
                        {
                            offer_place++;
                        }
                        if (place != offer_place)
                        {
                            moveInit = moveNow;
                            _Trade.Update_offerWindow(offScreenGraphics, chosen, offer_place);

                        }
                    }
                    break;
            }
            // The whole buffer is copied on every move event, even when nothing scrolled.
            onScreenGraphics.DrawImage(offScreenBitmap, rect, rect, GraphicsUnit.Pixel);
        }
        /// <summary>
        /// Returns null when no copy of the face is owned. Otherwise it returns one slot per owned
        /// copy, and the n-th chosen entry of that face, read by keys 0 to Count-1, sets slot n to
        /// 1 when its copy index is 1.
        /// </summary>
        private int[] Selected_Int(int card)
        {
            int[] nums = null;
            if (CardGrid[card] > 0)
            {
                nums = new int[CardGrid[card]];
                int num = 0;
                for (int a = 0; a < chosen.Count; a++)
                {
                    int[] check = chosen[a];
                    if (check[0] == card)
                    {
                        if (check[1] == 1)
                            nums[num] = 1;
                        num++;
                    }
                }
            }
            return nums;
        }

        private void fader_Tick(object sender, EventArgs e)
        {
            if (target == 1)
            {
                // The outline sits at x 97 to 124, 36 pixels further down for each step of f_place
                // from y 105. Only that 28x28 region is copied to the screen.
                if (f_place > 0 && f_place < 7)
                {
                    Pen pen = new Pen(Color.FromArgb(fInt, 0, 0), 1);
                    int place = 105 + (f_place - 1) * 36;
                    offScreenGraphics.DrawLine(pen, 99, place, 122, place);
                    offScreenGraphics.DrawLine(pen, 99, place + 1, 122, place + 1);
                    offScreenGraphics.DrawLine(pen, 97, place + 2, 97, place + 25);
                    offScreenGraphics.DrawLine(pen, 98, place + 2, 98, place + 25);
                    offScreenGraphics.DrawLine(pen, 99, place + 26, 122, place + 26);
                    offScreenGraphics.DrawLine(pen, 99, place + 27, 122, place + 27);
                    offScreenGraphics.DrawLine(pen, 123, place + 2, 123, place + 25);
                    offScreenGraphics.DrawLine(pen, 124, place + 2, 124, place + 25);
                    pen.Dispose();
                    // fInt runs 0, 40, ... 240. The next step would reach 280, so it drops back to
                    // 240 and starts down. Both ends are therefore drawn twice in a row.
                    if (fUp)
                    {
                        fInt += 40;
                    }
                    else
                        fInt -= 40;
                    if (fInt > 255)
                    {
                        fInt -= 40;
                        fUp = false;
                    }
                    if (fInt < 0)
                    {
                        fInt += 40;
                        fUp = true;
                    }
                    onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(97, place, 28, 28), new Rectangle(97, place, 28, 28), GraphicsUnit.Pixel);
                }
            }
        }
        private void Flip_trade()
        {
            // Toggles the selected card in or out of the offer
            bool add = false; int num = -1;

            // An entry matches when it has the highlighted face and the copy index info_l +
            // info_s.
            foreach (int a in chosen.Keys)
            {
                int[] check = null;
                if (chosen.TryGetValue(a, out check))
                {
                    if (check[0] == ownedFaces[card_l + card_s] && check[1] == info_l + info_s)
                    {
                        add = true;
                        num = a;

                    }
                }
            }
            if (!add)
            {
                bool assign = false;
                // Looks for the lowest key below Count that is not in use. With keys {0, 2} it
                // picks 1; with keys {0, 1} nothing is free, so num becomes Count, which is 2.
                for (int a = 0; a < chosen.Count; a++)
                {
                    if (!assign)
                    {
                        if (!chosen.ContainsKey(a))
                        {
                            num = a;
                            assign = true;
                            // Setting a to Count ends the loop once a free key has been found.
                            a = chosen.Count;
                        }
                    }
                }
                if (num == -1)
                    num = chosen.Count;


                chosen.Add(num, new int[] { ownedFaces[card_l + card_s], info_l + info_s });
            }
            else
            {
                if (num > -1)
                    chosen.Remove(num);
            }
            // The strip shows four entries, so the arrows blink only when more than four are
            // offered.
            if (chosen.Count > 4)
                blinking_arrows.Enabled = true;
            else
                blinking_arrows.Enabled = false;


        }
        private void UpdateTotal()
        {
            // Info bar amount
            total = 0;
            int card_n = -1, stat_n = 0, second;
            foreach(int[] check in chosen.Values)
            {
                // Finds the check[1]-th card of face check[0] in key order. For example, {7, 1}
                // picks the second card with face 7 found in Cards.
                card_n = -1; stat_n = 0;
                for(second = 0; second < Cards.Count; second++)
                {
                    if(Cards[second].CardFace == check[0])
                    {
                        if(stat_n == check[1])
                        {
                            card_n = second; second = Cards.Count;
                        }
                        else
                            stat_n++;
                    }
                }
                total += _Draw.Price(Cards[card_n]);
            }
            // Clears the info bar and writes "total/price" into it.
            _Draw.Window(offScreenGraphics, 0, 151, 38, 208, 16,true);
            _Draw.sNumbers(offScreenGraphics, total.ToString() + "/" + price.ToString(), 151, 38);
            // The Buy blink is switched off here and switched back on only when total reaches
            // price.
            timer1.Enabled = false;
            _Draw.Window(offScreenGraphics, 0, 379, 28, 198, 32,true);
            


            int amount = 0,x=0;
            // Below the price, the shortfall is shown. With price 40 and total 25 it reads Remain:
            // 15 at x 481. Otherwise, with total 50 it shows Buy+ and 10$ at x 459.
            if (total < price)
            {
                
                amount = price - total;
                x = 481;
                _Draw.Text(offScreenGraphics, "Remain:", 379, 34, 1,false);
            }
            else
            {
                _Draw.Window(offScreenGraphics, 1, 379, 28, 194, 32,false);
                amount = total - price; x = 459;
                _Draw.Text(offScreenGraphics, "Buy+", 385, 34, 1,false);
                timer1.Enabled = true;
            }
            // x is 459 only in the affordable branch, so only the surplus gets the dollar sign.
            if (x == 459)
            {
                
                _Draw.sNumbers(offScreenGraphics, amount.ToString() + "$", x, 38);
            }
            else
                _Draw.sNumbers(offScreenGraphics, amount.ToString(), x, 38);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Every 500 ms tick alternates the two draws of "Buy", which makes the label blink,
            // and then copies the whole buffer.
            if (buyBlink)
            {
                _Draw.Text(offScreenGraphics, "Buy", 385, 34, 1,false);
                buyBlink = false;
            }
            else
            {
                _Draw.Text(offScreenGraphics, "Buy", 385, 34, 1,true);
                buyBlink = true;
            }
            onScreenGraphics.DrawImage(offScreenBitmap, rect, rect, GraphicsUnit.Pixel);
        }
        /// <summary>
        /// Rebuilds the collection without the offered cards. For each card, numbers[face] counts
        /// the earlier cards of the same face, so a card is dropped when some chosen entry for that
        /// face has that count as its copy index in check[1], as UpdateTotal and the offer window read it.
        /// </summary>
        private Dictionary<int, CardData> Return_Cards()
        {
            Dictionary<int, CardData> kept = new Dictionary<int, CardData>();
            bool offered;
            // place numbers the kept cards 0, 1, 2 ... in the order of Cards.Values.
            int place = 0;
            int[] numbers = new int[100];
            foreach (CardData card in Cards.Values)
            {
                offered = false;
                foreach (int[] check in chosen.Values)
                {
                    if (!offered)
                    {
                        if (check[0] == card.CardFace)
                        {
                           
                            if (check[1] == numbers[check[0]])
                            {
                                offered = true;
                            }
                        }
                    }
                }
                
                if (!offered)
                {
                    kept.Add(place, card);
                    place++;
                }
                // The counter grows after the check, so the first card of a face has index 0.
                numbers[card.CardFace]++;
            }
            return kept;
        }

        private void blinking_arrows_Tick(object sender, EventArgs e)
        {
            // Every 700 ms, one tick draws the left arrow when earlier entries are scrolled away
            // and the right arrow when later ones are hidden. The next tick erases both.
            if (offerOpen)
            {
                if (blink)
                {
                    if (offer_place > 0)
                        _Draw.Blinking_h(offScreenGraphics, 129, 197, true, true);
                    if (offer_place < chosen.Count - 4)
                        _Draw.Blinking_h(offScreenGraphics, 625, 197, false, true);
                    
                    blink = false;
                }
                else
                {
                    _Draw.Blinking_h(offScreenGraphics, 129, 197, true, false);
                    _Draw.Blinking_h(offScreenGraphics, 625, 197, false, false);
                    blink = true;
                }
                onScreenGraphics.DrawImage(offScreenBitmap, rect, rect, GraphicsUnit.Pixel);
            }
        }

        private void Trade_buy_Resize(object sender, EventArgs e)
        {
            // Any orientation other than Angle270 is put back. A worker thread waits 500 ms, and
            // the change then runs on the UI thread.
            if (SystemSettings.ScreenOrientation != ScreenOrientation.Angle270)
            {
                new System.Threading.Thread(new Action(Restore_Angle).Invoke).Start();
            }
        }

        private void Restore_Angle()
        {
            System.Threading.Thread.Sleep(500);
            // On the worker thread InvokeRequired is true, so Set_Angle runs through Invoke on the
            // form's thread.
            if (InvokeRequired)
            {
                Invoke(new Action(Set_Angle));
            }
        }

        private static void Set_Angle()
        {
            SystemSettings.ScreenOrientation = ScreenOrientation.Angle270;
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only the base
            // disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both timers start disabled, and UpdateTotal and Flip_trade switch them on. The form is a
        /// maximized, black 800x480 window with no control box, and its paint, resize and mouse
        /// handlers are hooked up here.
        /// </summary>
        private void InitializeComponent()
        {
            this.timer1 = new System.Windows.Forms.Timer();
            this.blinking_arrows = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // blinking_arrows
            // 
            this.blinking_arrows.Interval = 700;
            this.blinking_arrows.Tick += new System.EventHandler(this.blinking_arrows_Tick);
            // 
            // Trade_buy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "Trade_buy";
            this.Text = "Trade_buy";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Trade_buy_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Trade_buy_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Trade_buy_MouseDown);
            this.Resize += new System.EventHandler(this.Trade_buy_Resize);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Trade_buy_MouseMove);
            this.ResumeLayout(false);
        }

    }
}
