/*
 * Paints the card shop screen through a DrawWindow: the static frame, a six-row item list with
 * icon, name and price, a buy dialog with option buttons, an info panel showing the card, a stats
 * box, a haggle box, and blinking scroll arrows for the list and the hand. Load must run before
 * drawing, because it sets the white color key on ia, which the item icons are drawn with. Buy_W
 * records in lastBuyable whether buying was allowed, and Buy_Selected reads it, so Buy_W must be
 * called for the current card before selections are drawn. The blink methods flip a bool on each
 * call, so calling them repeatedly alternates the arrow frames.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Tetra_Master.Settings;
using Tetra_Master.Resources;

namespace Tetra_Master
{
    public class ShopItems : IDisposable
    {
        /// <summary>
        /// This is not done in a constructor, so until Load is called ia has no color key and item
        /// icons draw with their white pixels opaque.
        /// </summary>
        public void Load()
        {
            ia.SetColorKey(kTransparentColor, kTransparentColor);
        }

        /// <summary>
        /// Disposes the shared card renderer, the window drawer, the image attributes and the
        /// scratch bitmap. The object must not be used for drawing after this.
        /// </summary>
        public void Dispose()
        {
            _Card.Dispose();
            _Draw.Dispose();
            ia.Dispose();
            if (AuxBitmap != null) { AuxBitmap.Dispose(); }
            if (Aux != null) { Aux.Dispose(); }
            System.GC.Collect();
        }

        private DrawWindow _Draw = new DrawWindow();
        /// <summary>
        /// Separate ICard instance that paints the card in the info panel; it is disposed together
        /// with this object.
        /// </summary>
        private ICard _Card = new ICard();
        private Color kTransparentColor = Color.FromArgb(255, 255, 255);
        private ImageAttributes ia = new ImageAttributes();

        /// <summary>
        /// Paints only the fixed layout and labels. List rows, info and hand contents are drawn on
        /// top of it by the other methods.
        /// </summary>
        public void PaintScreen(Graphics g, int[] profile)
        {
            _Draw.Background(g, 1);

            _Draw.Window(g, 2, 116, 16, 326, 52, true);
            _Draw.Window(g, 2, 528, 16, 134, 52, true);
            
            _Draw.Window(g, 1, 84, 88, 390, 236, true);
            _Draw.HorizontalBar(g, 84, 82, 388, 2);
            _Draw.WindowName(g, 96, 78, Constants.WindowNames.card);
            _Draw.WindowName(g, 348, 78, Constants.WindowNames.min);
            _Draw.WindowName(g, 392, 78, Constants.WindowNames.price);
            
            _Draw.Window(g, 1, 474, 88, 240, 236, true);
            _Draw.HorizontalBar(g, 474, 82, 238, 2);
            _Draw.WindowName(g, 486, 78, Constants.WindowNames.info);
            
            _Draw.Window(g, 1, 87, 330, 624, 126, true);
            _Draw.HorizontalBar(g, 87, 324, 622, 2);
            _Draw.WindowName(g, 99, 320, Constants.WindowNames.hand);
            
            _Draw.Text(g, "Funds:", 141, 32, 1);
            _Draw.Text(g, "Back", 563, 32, 1);
        }

        //
        //  MAIN ITEMS
        //

        public void Items(Graphics g, int item)
        {
            // Draws six consecutive items starting at index item, one row every 36 pixels; for
            // example, item 10 shows items 10 to 15, with the last row at y 180. Positions are
            // relative to g's origin, not to the list window.
            for (int a = 0; a < 6; a++)
            {
                g.DrawImage(c_Image(item + a).ImageData, new Rectangle(0, a * 36, 28, 28),  0, 0, 28, 28, GraphicsUnit.Pixel, ia);
                _Draw.Text(g, _Draw.CardName(item + a), 36, 4 + a * 36, 1);
                // Each row passes a fresh, zero-filled four-entry array to Price.
                int[] stat = new int[4];
                _Draw.sNumbers_B(g, _Draw.Price(item + a, stat).ToString(), 356, 6 + a * 36);
            }
        }

        /// <summary>
        /// Picks the list icon by index range: 0-55 monster, 56-69 summon, 70-79 weapon, 80-87
        /// ship, 88-92 bird, 93-94 castle, 95-99 unknown. Anything else, including negatives, gets
        /// grey; for example, 57 gives summon.
        /// </summary>
        private RImage c_Image(int item)
        {
            if (item >= 0 && item <= 55)
            {
                return PreLoader.GetGriditem(Constants.GridItems.monster);
            }
            else if (item >= 56 && item <= 69)
            {
                return PreLoader.GetGriditem(Constants.GridItems.summon);
            }
            else if (item >= 70 && item <= 79)
            {
                return PreLoader.GetGriditem(Constants.GridItems.weapon);
            }
            else if (item >= 80 && item <= 87)
            {
                return PreLoader.GetGriditem(Constants.GridItems.ship);
            }
            else if (item >= 88 && item <= 92)
            {
                return PreLoader.GetGriditem(Constants.GridItems.bird);
            }
            else if (item >= 93 && item <= 94)
            {
                return PreLoader.GetGriditem(Constants.GridItems.castle);
            }
            else if (item >= 95 && item <= 99)
            {
                return PreLoader.GetGriditem(Constants.GridItems.unknown);
            }
            else
            {
                return PreLoader.GetGriditem(Constants.GridItems.grey);
            }
        }

        /// <summary>
        /// Blink phase for the list arrows, toggled at the end of each Item_blink call.
        /// </summary>
        bool vert_b;
        /// <summary>
        /// An arrow with more content in its direction follows vert_b, which alternates on each
        /// call; an arrow with none is always drawn with false. For example, with vert_b starting
        /// false, two calls with more_Up true draw the up arrow with false and then with true.
        /// </summary>
        public void Item_blink(Graphics g, bool more_Up, bool more_Down)
        {
            if (more_Up)
            {
                _Draw.Blinking_v(g, 464, 98, true, vert_b);
            }
            else
            {
                _Draw.Blinking_v(g, 464, 98, true, false);
            }

            if (more_Down)
            {
                _Draw.Blinking_v(g, 464, 294, false, vert_b);
            }
            else
            {
                _Draw.Blinking_v(g, 464, 294, false, false);
            }

            if (vert_b)
            {
                vert_b = false;
            }
            else
            {
                vert_b = true;
            }
        }

        #region _BUY_WINDOW_

        /// <summary>
        /// Set by Buy_W so that Buy_Selected redraws the Buy button and allows it to be highlighted
        /// only when buying was possible.
        /// </summary>
        bool lastBuyable;
        /// <summary>
        /// When buyable is false, the Buy button is painted on the scratch bitmap and blended in
        /// through DrawAlpha with 100. The Trade button is drawn that way whatever buyable is.
        /// </summary>
        public void Buy_W(Graphics g, CardData card, bool buyable)
        {
            _Draw.Window(g, 2, 166, 138, 288, 222, true);
            _Draw.HorizontalBar(g, 176, 184, 268, 1);
            _Draw.WindowName(g, 190, 134, Constants.WindowNames.buy);

            _Draw.Text(g, "Price:", 208, 196, 1);
            _Draw.Text(g, _Draw.Price(card).ToString() + "$", 286, 200, 3);
            string name = _Draw.CardName(card.CardFace);
            // Centres the name on x 310 by subtracting half its measured width.
            _Draw.Text(g, name, 310 - _Draw.TextSize(name, 1) / 2, 156, 1);

            #region _OPTIONS_
            lastBuyable = buyable;
            
            if (buyable)
            {
                _Draw.Window(g, 1, 194, 234, 110, 40, true);
                _Draw.Text(g, "Buy", 223, 244, 1);
            }
            else
            {
                if (AuxBitmap != null) {AuxBitmap.Dispose();}
                if (Aux != null) { Aux.Dispose(); }
                System.GC.Collect();
                AuxBitmap = new Bitmap(110, 40);
                Aux = Graphics.FromImage(AuxBitmap);
                _Draw.Window(Aux, 1, 0, 0, 110, 40, true);
                _Draw.Text(Aux, "Buy", 29, 10, 1, true);
                _Draw.DrawAlpha(g, Aux, 100, 194, 235, 110, 40);
            }
            if (AuxBitmap != null) { AuxBitmap.Dispose(); }
            if (Aux != null) { Aux.Dispose(); }
            System.GC.Collect();
            AuxBitmap = new Bitmap(110, 40);
            Aux = Graphics.FromImage(AuxBitmap);
            _Draw.Window(Aux, 1, 0, 0, 110, 40, true);
            _Draw.Text(Aux, "Trade", 15, 10, 1, true);
            _Draw.DrawAlpha(g, Aux, 100, 316, 234, 110, 40);
            
            _Draw.Window(g, 1, 194, 292, 110, 40, true);
            _Draw.Text(g, "Stats", 211, 302, 1);
            _Draw.Window(g, 1, 316, 292, 110, 40, true);
            _Draw.Text(g, "Cancel", 328, 302, 1);
            #endregion
        }

        /// <summary>
        /// Redraws every option button unselected, then highlights the one at index selected: 0
        /// Buy, 1 Trade, 2 Stats, 3 Cancel. Index 0 gets no highlight when the last Buy_W was not
        /// buyable, and values outside 0 to 3 leave every button plain.
        /// </summary>
        public void Buy_Selected(Graphics g, int selected)
        {
            #region _DEPOSE_
            if (lastBuyable)
            {
                _Draw.Window(g, 1, 194, 234, 110, 40, false);
                _Draw.Window(g, 1, 194, 234, 110, 40, false);
                _Draw.Text(g, "Buy", 223, 244, 1);
            }

            _Draw.Window(g, 1, 316, 235, 110, 40, false);
            
            _Draw.Window(g, 1, 194, 292, 110, 40, false);
            _Draw.Text(g, "Stats", 211, 302, 1);
            _Draw.Window(g, 1, 316, 292, 110, 40, false);
            _Draw.Text(g, "Cancel", 328, 302, 1);
            #endregion

            #region _ACTIONS_
            switch (selected)
            {
                case 0:
                    if (lastBuyable)
                    {
                        _Draw.SelectedWindow(g, 194, 234, 110, 40, false);
                    }
                    break;
                case 1:
                    _Draw.SelectedWindow(g, 316, 234, 110, 40, false);
                    break;
                case 2:
                    _Draw.SelectedWindow(g, 194, 292, 110, 40, false);
                    break;
                case 3:
                    _Draw.SelectedWindow(g, 316, 292, 110, 40, false);
                    break;
            }
            #endregion
        }
        #endregion

        #region _INFO_

        public void Show_Info(Graphics g, CardData card, int amount)
        {
            string name = _Draw.CardName(card.CardFace);
            // Half the measured width, used to centre the name on x 594.
            int letters = _Draw.TextSize(name, 1) / 2;

            _Draw.Text(g, name, 594 - letters, 102, 1);
            _Draw.Text(g, "Stock:", 528, 136, 1);
            _Draw.Text(g, amount.ToString(), 620, 136, 1);
            
            _Card.DrawCard(g, 493, 178,0, card);
            
            _Draw.WindowName(g, 497, 292, Constants.WindowNames.no);
            // The number shown is one-based, so CardFace 0 displays as 1.
            _Draw.Text(g, (card.CardFace + 1).ToString(), 531, 292, 3);
        }

        /// <summary>
        /// Redraws both buttons, highlights 0 Recast or 1 Buy, and writes the labels last so that
        /// the highlight does not cover them.
        /// </summary>
        public void Info_Selected(Graphics g, int selected)
        {
            _Draw.Window(g, 1, 588, 184, 118, 40, true);
            _Draw.Window(g, 1, 588, 234, 118, 40, true);

            switch (selected)
            {
                case 0:
                    _Draw.SelectedWindow(g, 588, 184, 118, 40, false);
                    break;
                case 1:
                    _Draw.SelectedWindow(g, 588, 234, 118, 40, false);
                    break;
            }

            _Draw.Text(g, "Recast", 600, 194, 1);
            _Draw.Text(g, "Buy", 621, 244, 1);
        }

        public void Stats(Graphics g, CardData card)
        {
            _Draw.Window(g, 2, 131, 156, 358, 177, true);
            _Draw.WindowName(g, 155, 152, Constants.WindowNames.stat);
            
            // Each line shows the current XP over the threshold that xpCap returns for it.
            _Draw.Text(g, "Power: " + card.PowerXP.ToString() + "/" + xpCap(card.PowerXP).ToString(), 151, 175, 1);
            _Draw.Text(g, "Phys. Def: " + card.PhysXP.ToString() + "/" + xpCap(card.PhysXP).ToString(), 151, 203, 1);
            _Draw.Text(g, "Mag. Def: " + card.MagXP.ToString() + "/" + xpCap(card.MagXP).ToString(), 151, 233, 1);

            _Draw.HorizontalBar(g, 171, 281, 278, 1);
            _Draw.Text(g, "Click anywhere to close.", 180, 295, 2);
        }

        /// <summary>
        /// Returns the smallest threshold above xp; a value equal to a threshold moves on to the
        /// next one, so 189 gives 190 and 190 gives 500. Anything below 50, negatives included,
        /// gives 50, and 78650 or more gives 99200.
        /// </summary>
        private int xpCap(int xp)
        {
            if (xp < 50) { return 50; }
            else if (xp >= 50 && xp < 190) { return 190; }
            else if (xp >= 190 && xp < 500) { return 500; }
            else if (xp >= 500 && xp < 1080) { return 1080; }
            else if (xp >= 1080 && xp < 2060) { return 2060; }
            else if (xp >= 2060 && xp < 3600) { return 3600; }

            else if (xp >= 3600 && xp < 5860) { return 5860; }
            else if (xp >= 5860 && xp < 9030) { return 9030; }
            else if (xp >= 9030 && xp < 13330) { return 13330; }
            else if (xp >= 13330 && xp < 19030) { return 19030; }
            else if (xp >= 19030 && xp < 26400) { return 26400; }

            else if (xp >= 26400 && xp < 35700) { return 35700; }
            else if (xp >= 35700 && xp < 47300) { return 47300; }
            else if (xp >= 47300 && xp < 61500) { return 61500; }
            else if (xp >= 61500 && xp < 78650) { return 78650; }
            else if (xp >= 78650) { return 99200; }
            else { return 0; }
        }

        #endregion

        #region _HAGGLE WINDOW_ 
        /// <summary>
        /// Paints the haggle panel frame and its three labels; Request_color can later repaint the
        /// Request label on its own.
        /// </summary>
        public void Haggle_W(Graphics g)
        {
            _Draw.Window(g, 2, 418, 170, 275, 162, true);
            _Draw.HorizontalBar(g, 428, 240, 255, 1);

            _Draw.Window(g, 2, 490, 332, 140, 46, true, false);

            _Draw.Text(g, "Offer:", 436, 188, 1);
            _Draw.Text(g, "Wagger:", 434, 272, 1);
            _Draw.Text(g, "Request:", 504, 338, 1); 
        }

        /// <summary>
        /// Repaints only the Request label, passing selectable to Text, over the label that
        /// Haggle_W drew.
        /// </summary>
        public void Request_color(Graphics g, bool selectable)
        {
            _Draw.Text(g, "Request:", 504, 338, 1, selectable);
        }
        #endregion

        #region _HANDS_

        /// <summary>
        /// Blink phase for the hand arrows, kept separate from vert_b.
        /// </summary>
        bool horz_b;
        /// <summary>
        /// Uses the same alternation as Item_blink, for the left and right arrows at x 67 and x
        /// 709.
        /// </summary>
        public void Hand_blink(Graphics g, bool more_Left, bool more_Right)
        {
            if (more_Left)
            {
                _Draw.Blinking_h(g, 67, 385, true, horz_b);
            }
            else
            {
                _Draw.Blinking_h(g, 67, 385, true, false);
            }

            if (more_Right)
            {
                _Draw.Blinking_h(g, 709, 385, false, horz_b);
            }
            else
            {
                _Draw.Blinking_h(g, 709, 385, false, false);
            }

            if (horz_b)
            {
                horz_b = false;
            }
            else
            {
                horz_b = true;
            }
        }
        #endregion

        /// <summary>
        /// Scratch surface for greyed buttons. It is replaced on each use and freed in Dispose.
        /// </summary>
        Bitmap AuxBitmap;
        /// <summary>
        /// Graphics over AuxBitmap, kept alongside it and disposed with it.
        /// </summary>
        Graphics Aux;
    }
}
