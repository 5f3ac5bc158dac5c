/*
 * Draws the card trade screen: a static frame, a list of card faces with owned and chosen counts,
 * an info panel showing up to three owned copies of the selected face with their XP, and an offer
 * confirmation dialog. Load must run first, because it stores the card dictionary and per-face
 * count grid that every drawing method reads, and it sets the white color key used for icons and
 * digits. Chosen trades arrive as a dictionary whose values are [face, copy ordinal] pairs. A copy
 * ordinal is the 0-based position of a card among cards of the same face in D_Cards. findInfoCards
 * fills the shared InfoDisplay slots, which UpdateList then reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using static Tetra_Master.Resources.Constants;

namespace Tetra_Master
{
    public class TradeBuyItems
    {

        DrawWindow _Draw = new DrawWindow();
        ICard _Card = new ICard();

        /// <summary>
        /// Load sets pure white as the color key, so white pixels of anything drawn through ia are
        /// left transparent.
        /// </summary>
        Color kTransparentColor = Color.FromArgb(255, 255, 255);
        System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
        Rectangle rect = new Rectangle(0, 0, 800, 480);

        /// <summary>
        /// Holds up to three D_Cards keys for the info panel slots, with -1 marking an empty slot.
        /// findInfoCards fills it and UpdateList reads it.
        /// </summary>
        int[] InfoDisplay = new int[3];
        /// <summary>
        /// Owned count for each card face, indexed by face id 0 to 99. Load replaces it with the
        /// caller's array.
        /// </summary>
        int[] CardGrid = new int[100];

        /// <summary>
        /// findInfoCards reads keys 0 to Count-1 through the indexer, so the keys must run without
        /// gaps from 0, or the indexer throws KeyNotFoundException.
        /// </summary>
        Dictionary<int, Settings.CardData> D_Cards = new Dictionary<int, Settings.CardData>();
        Dictionary<int, int[]> chosen = new Dictionary<int, int[]>();


        /// <summary>
        /// Keeps the caller's dictionary and array themselves, not copies, so later changes the
        /// caller makes show on the next paint. It also clears the info slots.
        /// </summary>
        public void Load(Dictionary<int, Settings.CardData> _Cards, int[] _cGrid)
        {
            D_Cards = _Cards;
            CardGrid = _cGrid;

            ia.SetColorKey(kTransparentColor, kTransparentColor);

            for(int x = 0; x < 3; x++)
            {
                InfoDisplay[x] = -1;
            }
        }
        /// <summary>
        /// Releases both drawing helpers and the image attributes, so nothing may be painted
        /// afterward.
        /// </summary>
        public void Dispose()
        {
            _Draw.Dispose();
            _Card.Dispose();
            ia.Dispose();

            GC.Collect();
        }
        /// <summary>
        /// Draws only the static frame: the help bar with the Total label, the Back button, the
        /// card list window with its card and number headings, and the info window. UpdateList
        /// fills in their contents.
        /// </summary>
        public void PaintScreen(Graphics g)
        {
            _Draw.Background(g, 1);

            _Draw.Window(g, 2, 45, 18, 550, 52, true);
            _Draw.WindowName(g, 69, 14, WindowNames.help);
            _Draw.Text(g, "Total:", 63, 34, 1, false);
            _Draw.Verticalbar(g, 365, 28, 32);
            _Draw.Window(g, 2, 614, 18, 134, 52, true);
            _Draw.Text(g, "Back", 649, 34, 1, false);

            _Draw.Window(g, 1, 70, 109, 344, 340, true);
            _Draw.HorizontalBar(g, 70, 103, 346, 2);
            _Draw.WindowName(g, 82, 99, WindowNames.card);
            _Draw.WindowName(g, 346, 99, WindowNames.number);

            _Draw.Window(g, 2, 410, 80, 320, 387, true);
            _Draw.WindowName(g, 434, 76, WindowNames.info);
            _Draw.HorizontalBar(g, 420, 121, 300, 1);
        }

        /// <summary>
        /// faces holds the face ids for the visible rows, selectedIndex picks the face shown in the
        /// info panel, info is the scroll offset among that face's copies, and _chosen holds the
        /// [face, copy ordinal] pairs already picked for trade.
        /// </summary>
        public void UpdateList(Graphics g, int[] faces, int selectedIndex, int info, Dictionary<int, int[]> _chosen)
        {
            int pos = 0;
            int card = 0;
            // selectedIndex indexes faces, so it must be in range even when the list is empty.
            int finfo = faces[selectedIndex];
            int[] minichosen = null;
            // Each row sits 36 pixels below the previous one, with the first icon at y=121.
            for (int y = 0; y < faces.Length; y++)
            {
                card = faces[y];
                g.DrawImage(c_Image(card, false).ImageData, new Rectangle(82, 121 + (pos * 36), 28, 28), 0, 0, 28, 28, GraphicsUnit.Pixel, ia);
                _Draw.Text(g, _Draw.CardName(card), 120, 125 + (pos * 36), 1, false);
                minichosen = Selected_Int(_chosen, card);
                // h counts the chosen copies of this face. Entries of -1 are unused slots from
                // Selected_Int, and null means nothing is chosen at all, which gives 0.
                int h = 0;
                if (minichosen != null)
                {
                    for (int t = 0; t < minichosen.Length; t++)
                    {
                        if (minichosen[t] != -1) { h++; }
                    }
                }
                _Draw.sNumbers_B(g, h.ToString(), 386, 130 + (pos * 36));
                // The owned count is drawn as digit images over the icon, and a count of 0 draws
                // no digits.
                int number_n = CardGrid[faces[y]];
                if (number_n > 0)
                {
                    if (number_n < 10)
                    {
                        g.DrawImage(CardNumber(number_n).ImageData, new Rectangle(98, 133 + (pos * 36), 8, 12), 0, 0, 8, 12, GraphicsUnit.Pixel, ia);
                    }
                    else
                    {
                        // The tens digit goes at x=90 and the units at x=98, the same slot a
                        // single digit uses. For 12, the 1 goes at x=90 and the 2 at x=98.
                        string temp_n = number_n.ToString();
                        int sn = int.Parse(temp_n.Substring(0, 1));
                        int sn2 = int.Parse(temp_n.Substring(1, 1));
                        Image t_Image = CardNumber(sn).ImageData;
                        g.DrawImage(t_Image, new Rectangle(90, 133 + (pos * 36), 8, 12), 0, 0, 8, 12, GraphicsUnit.Pixel, ia);
                        t_Image = CardNumber(sn2).ImageData;
                        g.DrawImage(t_Image, new Rectangle(98, 133 + (pos * 36), 8, 12), 0, 0, 8, 12, GraphicsUnit.Pixel, ia);
                    }
                }
                pos++;
            }
            {
                pos = 0;
                // findInfoCards refills InfoDisplay with copies of the selected face starting at
                // offset info. If none are found, the panel stays undrawn, but the scrollbar below
                // is still drawn.
                if (findInfoCards(finfo, info) == true)
                {
                    minichosen = Selected_Int(_chosen, finfo);
                    int sl = _Draw.TextSize(_Draw.CardName(finfo), 1);
                    // Centers the name on x=570, so a 100-pixel name starts at x=520. This is also
                    // the center of the strip that BlankUpdate clears.
                    _Draw.Text(g, _Draw.CardName(finfo), (570 - (sl / 2)), 96, 1, false);
                    for (int x = 0; x < 3; x++)
                        if (InfoDisplay[x] != -1)
                        {
                            bool contains = false;

                            if (minichosen != null)
                            {
                                for (int t = 0; t < minichosen.Length; t++)
                                {
                                    // Slot x shows the copy with ordinal info+x, so the slot
                                    // counts as chosen when a chosen ordinal equals that number. A
                                    // chosen copy is drawn with 1 as the third argument instead of
                                    // 0.
                                    if (minichosen[t] == info + x) { contains = true; }
                                }
                            }
                            if (contains == true) { _Card.DrawCard(g, 424, 133 + (x * 108), 1, finfo, D_Cards[InfoDisplay[x]].Stats, D_Cards[InfoDisplay[x]].Arrows); }
                            else { _Card.DrawCard(g, 424, 133 + (x * 108), 0, finfo, D_Cards[InfoDisplay[x]].Stats, D_Cards[InfoDisplay[x]].Arrows); }
                            // Each slot is 108 pixels tall. Its XP rows sit 20 pixels apart, and
                            // each shows the current XP over the next threshold from xpCap.
                            _Draw.Special(g, 520, 142 + (x * 108), 4);
                            card = D_Cards[InfoDisplay[x]].PowerXP;
                            _Draw.sNumbers_B(g, card.ToString() + "/" + xpCap(card), 712, 143 + (x * 108));
                            _Draw.Special(g, 520, 162 + (x * 108), 5);
                            card = D_Cards[InfoDisplay[x]].PhysXP;
                            _Draw.sNumbers_B(g, card.ToString() + "/" + xpCap(card), 712, 163 + (x * 108));
                            _Draw.Special(g, 520, 182 + (x * 108), 6);
                            card = D_Cards[InfoDisplay[x]].MagXP;
                            _Draw.sNumbers_B(g, card.ToString() + "/" + xpCap(card), 712, 183 + (x * 108));
                            _Draw.Special(g, 520, 202 + (x * 108), 7);
                        }
                }
                // The info scrollbar covers all owned copies of the face, positioned at offset
                // info.
                UpdateBars(g, false, CardGrid[finfo], info);
            }
        }
        /// <summary>
        /// Paints blank windows over the list interior, the name strip centered on x=570 and the
        /// three info slots, which clears what UpdateList draws before a redraw.
        /// </summary>
        public void BlankUpdate(Graphics g)
        {
            _Draw.Window(g, 0, 74, 113, 314, 324, true);
            _Draw.Window(g, 0, 466, 96, 208, 22, true);
            _Draw.Window(g, 0, 424, 133, 288, 318, true);
        }
        /// <summary>
        /// Face ids below 0 or above 99 fall outside every range and get the grey icon. selected
        /// picks the S variant, and UpdateList always passes false.
        /// </summary>
        private Resources.RImage c_Image(int item, bool selected)
        {
            const int summon_start = 56;
            const int summon_end = 69;
            const int weapon_start = 70;
            const int weapon_end = 79;
            const int ship_start = 80;
            const int ship_end = 87;
            const int bird_start = 88;
            const int bird_end = 92;
            const int castle_start = 93;
            const int castle_end = 94;
            const int Mystery_start = 95;
            const int Mystery_end = 99;
            if (item >= 0 && item < summon_start)
            {
                if (selected == true) { return PreLoader.GetGriditem(GridItems.monsterS); }
                else { return PreLoader.GetGriditem(GridItems.monster); }
            }
            else if (item >= summon_start && item <= summon_end)
            {
                if (selected == true) { return PreLoader.GetGriditem(GridItems.summonS); }
                else { return PreLoader.GetGriditem(GridItems.summon); }
            }
            else if (item >= weapon_start && item <= weapon_end)
            {
                if (selected == true) { return PreLoader.GetGriditem(GridItems.weaponS); }
                else { return PreLoader.GetGriditem(GridItems.weapon); }
            }
            else if (item >= ship_start && item <= ship_end)
            {
                if (selected == true) { return PreLoader.GetGriditem(GridItems.shipS); }
                else { return PreLoader.GetGriditem(GridItems.ship); }
            }
            else if (item >= bird_start && item <= bird_end)
            {
                if (selected == true) { return PreLoader.GetGriditem(GridItems.birdS); }
                else { return PreLoader.GetGriditem(GridItems.bird); }
            }
            else if (item >= castle_start && item <= castle_end)
            {
                if (selected == true) { return PreLoader.GetGriditem(GridItems.castleS); }
                else { return PreLoader.GetGriditem(GridItems.castle); }
            }
            else if (item >= Mystery_start && item <= Mystery_end)
            {
                if (selected == true) { return PreLoader.GetGriditem(GridItems.unknownS); }
                else { return PreLoader.GetGriditem(GridItems.unknown); }
            }
            else
            {
                return PreLoader.GetGriditem(GridItems.grey);
            }
        }
        /// <summary>
        /// Maps a single digit 0 to 9 to its image. Any other value falls through the switch and
        /// returns the n0 image, so callers split larger numbers into digits first.
        /// </summary>
        private Resources.RImage CardNumber(int number)
        {
            Resources.RImage t_Image = PreLoader.GetGriditem(GridItems.n0);

            switch (number)
            {
                case 0:
                    t_Image = PreLoader.GetGriditem(GridItems.n0);
                    break;
                case 1:
                    t_Image = PreLoader.GetGriditem(GridItems.n1);
                    break;
                case 2:
                    t_Image = PreLoader.GetGriditem(GridItems.n2);
                    break;
                case 3:
                    t_Image = PreLoader.GetGriditem(GridItems.n3);
                    break;
                case 4:
                    t_Image = PreLoader.GetGriditem(GridItems.n4);
                    break;
                case 5:
                    t_Image = PreLoader.GetGriditem(GridItems.n5);
                    break;
                case 6:
                    t_Image = PreLoader.GetGriditem(GridItems.n6);
                    break;
                case 7:
                    t_Image = PreLoader.GetGriditem(GridItems.n7);
                    break;
                case 8:
                    t_Image = PreLoader.GetGriditem(GridItems.n8);
                    break;
                case 9:
                    t_Image = PreLoader.GetGriditem(GridItems.n9);
                    break;
            }
            return t_Image;
        }
        /// <summary>
        /// Returns the first threshold strictly above xp, shown as the denominator in the info
        /// panel: xp 49 gives 50, xp 50 gives 190 and xp 500 gives 1080. From 78650 upward it stays
        /// 99200, even when xp is larger.
        /// </summary>
        private int xpCap(int xp)
        {
            if (xp < 50)
            {
                return 50;
            }
            else if (xp >= 50 && xp < 190)
            {
                return 190;
            }
            else if (xp >= 190 && xp < 500)
            {
                return 500;
            }
            else if (xp >= 500 && xp < 1080)
            {
                return 1080;
            }
            else if (xp >= 1080 && xp < 2060)
            {
                return 2060;
            }
            else if (xp >= 2060 && xp < 3600)
            {
                return 3600;
            }
            else if (xp >= 3600 && xp < 5860)
            {
                return 5860;
            }
            else if (xp >= 5860 && xp < 9030)
            {
                return 9030;
            }
            else if (xp >= 9030 && xp < 13330)
            {
                return 13330;
            }
            else if (xp >= 13330 && xp < 19030)
            {
                return 19030;
            }
            else if (xp >= 19030 && xp < 26400)
            {
                return 26400;
            }
            else if (xp >= 26400 && xp < 35700)
            {
                return 35700;
            }
            else if (xp >= 35700 && xp < 47300)
            {
                return 47300;
            }
            else if (xp >= 47300 && xp < 61500)
            {
                return 61500;
            }
            else if (xp >= 61500 && xp < 78650)
            {
                return 78650;
            }
            else if (xp >= 78650)
            {
                return 99200;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Walks D_Cards in key order, counting copies of face type. Copies past the first start
        /// are stored in InfoDisplay until three are stored or all CardGrid[type] copies have been
        /// seen. Returns true if at least one slot was filled.
        /// </summary>
        private bool findInfoCards(int type, int start)
        {
            int counter = 0;
            int infocounter = 0;

            bool sameFace = false;
            bool found = false;

            int amount = CardGrid[type];

            for (int x = 0; x < 3; x++)
            {
                InfoDisplay[x] = -1;
            }

            for (int x = 0; x < D_Cards.Count; x++)
            {
                Settings.CardData temp_Card = D_Cards[x];

                if (temp_Card.CardFace == type)
                {
                    counter++;
                    sameFace = true;
                }
                else { sameFace = false; }
                
                // counter is the 1-based count of matching copies seen so far, so storing starts
                // at ordinal start. With 5 copies and start 2, copies 3, 4 and 5 fill the three
                // slots.
                if (counter > start)
                {
                    if (sameFace == true)
                    {
                        InfoDisplay[infocounter] = x;
                        infocounter++;
                        found = true;
                    }
                }
                // Setting x to Count ends the loop early. With amount 0, counter equals amount on
                // the first pass, so nothing is stored and false is returned.
                if (counter == amount || infocounter == 3) { x = D_Cards.Count; }
            }
            return found;
        }
        /// <summary>
        /// true draws the scrollbar beside the card list. false draws the info scrollbar, whose 3
        /// matches the three info slots.
        /// </summary>
        public void UpdateBars(Graphics g, bool CardBar, int amount, int position)
        {
            if (CardBar == true) { _Draw.DrawScrollBar(g, 396, 117, 308, 9, amount, position, false); }
            else { _Draw.DrawScrollBar(g, 720, 130, 308, 3, amount, position, false); }
        }

        /// <summary>
        /// Collects the chosen copy ordinals of one face into an array sized to that face's owned
        /// count and padded with -1. Returns null when no trades are chosen at all. For example,
        /// chosen values [12,0], [12,2] and [5,1], with three owned copies of face 12, give [0, 2,
        /// -1].
        /// </summary>
        private int[] Selected_Int(Dictionary<int, int[]> chosen, int card)
        {
            int[] minichosen = null;
            bool contains = false;
            if (chosen.Count > 0)
            {

                minichosen = new int[CardGrid[card]];
                for (int x = 0; x < minichosen.Length; x++) { minichosen[x] = -1; }
                {
                    int pos = 0;
                    foreach (int[] t in chosen.Values)
                    {
                        if (t[0] == card)
                        {
                            contains = true;
                            minichosen[pos] = t[1];
                            pos++;
                        }
                    }
                    if (contains == false) { minichosen[0] = -1; }
                }
            }
            return minichosen;
        }

        /// <summary>
        /// Draws the trade confirmation dialog: the number of offered cards, the first four of them
        /// with prices, the requested card, the extra money when total is above 0, and the Accept
        /// and Decline buttons.
        /// </summary>
        public void OfferWindow(Graphics g, int total, Dictionary<int, int[]> _chosen, Settings.CardData Requested)
        {
            _Draw.Window(g, 2, 109, 96, 558, 366, true);
            _Draw.WindowName(g, 133, 92, WindowNames.trade);
            string TempInfo = "";

            TempInfo = "Trade the following " + _chosen.Count.ToString() + " Card";
            // Adds the plural s only for more than one card, as in "Trade the following 3 Cards".
            if (_chosen.Count > 1) { TempInfo = TempInfo + "s"; }

            _Draw.Text(g, TempInfo, 148, 116, 1, false);

            TempInfo = "";
            TempInfo = TempInfo + "For 1 (" + _Draw.CardName(Requested.CardFace) + ")";
            if (total > 0) { TempInfo = TempInfo + " and"; }

            _Draw.Text(g, TempInfo, 148, 294, 1, false);
            // Places the amount just right of the "For 1 (...) and" text, using that text's
            // measured width.
            if (total > 0) { _Draw.sNumbers(g, total.ToString() + " $", (148 + _Draw.TextSize(TempInfo, 1)), 298); }

            _Draw.Window(g, 1, 139, 144, 498, 142, true);
            int counter = 0;
            // Each entry's copy is found by walking D_Cards.Values while counter2 counts the
            // earlier cards of each face, so entry [12,1] matches the second face-12 card met.
            // counter2 is rebuilt for each entry and needs face ids below 100.
            foreach (int[] t in _chosen.Values)
            {
                if (counter < 4)
                {
                    int[] counter2 = new int[100];
                    foreach (Settings.CardData item in D_Cards.Values)
                    {
                        if (t[0] == item.CardFace)
                        {
                            if (t[1] == counter2[t[0]])
                            {
                                // Offered cards sit 120 pixels apart starting at x=166, and each
                                // price is centered at 212 plus 120 per slot.
                                _Card.DrawCard(g, 166 + (counter * 120), 154, 0, item.CardFace, item.Stats, item.Arrows);
                                int temp_I = _Draw.Price(item);
                                TempInfo = temp_I.ToString() + "$";
                                _Draw.sNumbers(g, TempInfo, ((212 + (counter * 120)) - _Draw.TextSize(TempInfo, 2) / 2), 260);
                                counter++;
                            }
                        }
                        // Incremented after the comparison, so the first copy of a face has
                        // ordinal 0.
                        counter2[item.CardFace] += 1;
                    }
                }
            }

            // The requested card and its price go below the offered row, at the left.
            _Card.DrawCard(g, 194, 324, 0, Requested.CardFace, Requested.Stats, Requested.Arrows);
            {
                TempInfo = _Draw.Price(Requested.CardFace, Requested.Stats).ToString() + "$";
                _Draw.sNumbers(g, TempInfo, (240 - _Draw.TextSize(TempInfo, 2) / 2), 430);

                _Draw.HorizontalBar(g, 353, 346, 304, 1);
                _Draw.Verticalbar(g, 353, 350, 102);

                _Draw.Window(g, 1, 381, 381, 116, 40, true);
                _Draw.Text(g, "Accept", 391, 391, 1, false);
                _Draw.Window(g, 1, 519, 381, 112, 40, true);
                _Draw.Text(g, "Decline", (529), 391, 1, false);

                _Draw.Blinking_h(g, 129, 197, true, false);
                // The right arrow gets true only when more than four cards are offered, which is
                // more than the row shows.
                if (_chosen.Count > 4) { _Draw.Blinking_h(g, 625, 197, false, true); }
                else { _Draw.Blinking_h(g, 625, 197, false, false); }
            }
        }

        /// <summary>
        /// Clears the card row, then redraws up to four chosen entries starting at index
        /// chosen_place in _chosen.Values order, matching copies the same way OfferWindow does.
        /// With chosen_place 2 and six entries, entries 2 to 5 are drawn.
        /// </summary>
        public void Update_offerWindow(Graphics g, Dictionary<int, int[]> _chosen, int chosen_place)
        {
            _Draw.Window(g, 0, 153, 154, 470, 122, true);
            int counter = 0;
            int counter_2 = 0;
            foreach (int[] t in _chosen.Values)
            {
                if (counter_2 >= chosen_place)
                {
                    if (counter < 4)
                    {
                        int[] counter2 = new int[100];
                        foreach (Settings.CardData item in D_Cards.Values)
                        {
                            if (t[0] == item.CardFace)
                            {
                                if (t[1] == counter2[t[0]])
                                {
                                    _Card.DrawCard(g, 166 + (counter * 120), 154, 0, item.CardFace, item.Stats, item.Arrows);
                                    string TempInfo = _Draw.Price(item).ToString() + "$";
                                    _Draw.sNumbers(g, TempInfo, ((212 + (counter * 120)) - _Draw.TextSize(TempInfo, 2) / 2), 260);
                                    counter++;
                                }
                            }
                            counter2[item.CardFace] += 1;
                        }
                    }
                }
                // Counts every entry, drawn or not, so counter_2 tracks the position in
                // _chosen.Values.
                counter_2 += 1;
            }
        }
    }
}
