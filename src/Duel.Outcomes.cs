/*
 * Plays the end-of-duel outcomes on a Duel form: taking a won card, losing a card, and the draw
 * menu. Each frame is composed in offScreenGraphics from BackgroundBitmap and the card_layer
 * drawing in card_bitmap, then copied to onScreenGraphics, with Thread.Sleep between frames, so
 * the calling thread is blocked for the whole animation. Before a card changes hands or the draw
 * menu is offered, cards whose Ownership differs from their starting side are set back (E_Cards to
 * 1, Y_Cards to 0). That reset happens under a fade that blends a full-screen snapshot in over
 * seven frames and out over seven more. Accept_Card and User_Lost then change Main.UserCards and
 * Main.CardGrid and call End_Duel. User_Lost calls Update_LoseCards first so the lost card alone
 * keeps its flipped owner.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

using Tetra_Master.Resources;

namespace Tetra_Master
{
    public partial class Duel : System.Windows.Forms.Form
    {
        #region Actions
        
        /// <summary>
        /// For wager_t 1, 3 or 4, accepted true moves E_Cards[s_card] into the right column and the
        /// collection and ends the duel, while false slides the held card back to its row and
        /// reopens selection with Window_Type 5. Any other wager_t draws nothing; the brush is only
        /// created and disposed.
        /// </summary>
        public void Accept_Card(bool accepted)
        {
            // Background-coloured brush used to clear a column of card_layer before its cards are
            // redrawn; both branches reach the Dispose at the end of the method.
            Brush delete = new SolidBrush(this.BackColor);

            switch (wager_t)
            {
                // Cases 1, 3 and 4 fall through to one shared body.
                case 1:
                case 3:
                case 4:

                if (accepted)
                {
                    //Enemy cards and user card diapear, ending animation with user card crashing into pile, enemy cards replacing user cards
                    int[] slot_y = new int[] { 66, 154, 242, 330 };
                    // c counts only the cards actually drawn, so skipping s_card closes the gap:
                    // with s_card 1, card 2 lands in the second slot at y 154, four slots 88
                    // apart.
                    int c = 0;
                    card_layer.FillRectangle(delete, new Rectangle(85, 66, 84, 368));
                    for (int i = 0; i < 5; i++)
                    {
                        if (i != s_card)
                        {
                            _Card.DrawCard(card_layer, 85, slot_y[c], E_Cards[i]);
                            c++;
                        }
                    }
                    // Only the 84x368 left column goes through the off-screen buffer to the
                    // screen; the rest of the display is left as it was.
                    offScreenGraphics.DrawImage(BackgroundBitmap, new Rectangle(85, 66, 84, 368), new Rectangle(85, 66, 84, 368), GraphicsUnit.Pixel);
                    offScreenGraphics.DrawImage(card_bitmap, new Rectangle(85, 66, 84, 368), new Rectangle(85, 66, 84, 368), GraphicsUnit.Pixel);
                    onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(85, 66, 84, 368), new Rectangle(85, 66, 84, 368), GraphicsUnit.Pixel);
                    Thread.Sleep(100);

                    // bout turns true once any card other than s_card has an owner it did not
                    // start with: Ownership not 1 for E_Cards, not 0 for Y_Cards. Setting i to 6
                    // ends the scan early.
                    bool bout = false;
                    for (int i = 0; i < 5; i++)
                    {
                        if (E_Cards[i].Ownership != 1 && i != s_card) bout = true;
                        if (Y_Cards[i].Ownership != 0) bout = true;

                        if (bout) i = 6;
                    }
                    // Without any flipped card the fade is skipped and the slide starts at once.
                    if (bout)
                    {
                        // Screen2 is a full-screen snapshot of background and cards, with each
                        // flipped slot passed to Color_RevertCard or Color_RevertCard2; it is the
                        // overlay blended in during the fade.
                        Bitmap Screen2Bitmap = new Bitmap(800, 480);
                        Graphics Screen2Graphics = Graphics.FromImage(Screen2Bitmap);
                        Screen2Graphics.DrawImage(BackgroundBitmap, 0, 0);
                        Screen2Graphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);

                        // Screen3 keeps the 320x418 centre block as it is now and is pasted back
                        // after every blend, so the centre takes no part in the fade.
                        Bitmap Screen3Bitmap = new Bitmap(320, 418);
                        Graphics Screen3Graphics = Graphics.FromImage(Screen3Bitmap);
                        Screen3Graphics.DrawImage(offScreenBitmap, new Rectangle(0, 0, 320, 418), new Rectangle(240, 56, 320, 418), GraphicsUnit.Pixel);

                        // cr records which slots were flipped, row 0 for Y_Cards and row 1 for
                        // E_Cards, because Ownership is reset mid-fade and the overlay must be
                        // rebuilt for the same slots.
                        int[,] cr = new int[2, 5];
                        for (int i = 0; i < 5; i++)
                        {
                            if (Y_Cards[i].Ownership != 0)
                            {
                                cr[0, i] = 1; //Reset App_Y_card Owner
                                _Duel.Color_RevertCard(Screen2Graphics, 0, i);
                            }
                            if (E_Cards[i].Ownership != 1 && i != s_card)
                            {
                                cr[1, i] = 1; //Reset App_E_Tcard Owner
                                // The column is closed up without s_card, so later cards sit one slot higher.
                                _Duel.Color_RevertCard2(Screen2Graphics, i > s_card ? i - 1 : i);
                            }
                        }

                        // Fade: t climbs 0, 42 … 252 over seven frames; at i 6 it is pulled back
                        // to 252, i is set to -1 and up cleared, so seven more frames run from 252
                        // down to 0. The peak is shown twice, before and after the ownership swap,
                        // so the swap happens under the strongest overlay. 252 is the largest
                        // multiple of 42 below 256; a bigger step or more frames would wrap in the
                        // byte cast.
                        int t = 0;
                        bool up = true;
                        int[] slot_y1 = new int[] { 66, 132, 198, 264, 330 };
                        for (int i = 0; i < 7; i++)
                        {
                            // Each frame restores only the two card columns before blending;
                            // Screen3 then covers the centre.
                            offScreenGraphics.DrawImage(BackgroundBitmap, new Rectangle(85, 66, 84, 368), new Rectangle(85, 66, 84, 368), GraphicsUnit.Pixel);
                            offScreenGraphics.DrawImage(card_bitmap, new Rectangle(85, 66, 84, 368), new Rectangle(85, 66, 84, 368), GraphicsUnit.Pixel);

                            offScreenGraphics.DrawImage(BackgroundBitmap, new Rectangle(631, 66, 84, 368), new Rectangle(631, 66, 84, 368), GraphicsUnit.Pixel);
                            offScreenGraphics.DrawImage(card_bitmap, new Rectangle(631, 66, 84, 368), new Rectangle(631, 66, 84, 368), GraphicsUnit.Pixel);

                            _Draw.DrawAlpha(offScreenGraphics, Screen2Graphics, (byte)t, 0, 0, 800, 480);

                            offScreenGraphics.DrawImage(Screen3Bitmap, new Rectangle(240, 56, 320, 418), new Rectangle(0, 0, 320, 418), GraphicsUnit.Pixel);
                            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                            Thread.Sleep(100);

                            // The rising half ends at i 6, where the swap below restarts the loop
                            // for the falling half.
                            if (up)
                            {
                                t += 42;
                                if (i == 6)
                                {
                                    t -= 42;
                                    i = -1;
                                    up = false;

                                    // Under the peak overlay Ownership is reset and both columns
                                    // redrawn: E_Cards without s_card in the four packed slots,
                                    // all Y_Cards in the five regular slots 66 apart.
                                    c = 0;
                                    for (int j = 0; j < 5; j++)
                                    {
                                        if (j != s_card)
                                        {
                                            if (E_Cards[j].Ownership != 1) 
                                                E_Cards[j].Ownership = 1;
                                            _Card.DrawCard(card_layer, 85, slot_y[c], E_Cards[j]);
                                            c++;
                                        }

                                        if (Y_Cards[j].Ownership != 0) Y_Cards[j].Ownership = 0;
                                        _Card.DrawCard(card_layer, 631, slot_y1[j], Y_Cards[j]);
                                    }

                                    // Screen2 is rebuilt from the updated card layer and the same
                                    // slots from cr are passed again, so the fade-out starts from
                                    // an overlay matching the new layout.
                                    Screen2Graphics.DrawImage(BackgroundBitmap, 0, 0);
                                    Screen2Graphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);

                                    for (int j = 0; j < 5; j++)
                                    {
                                        if (cr[0, j] == 1) _Duel.Color_RevertCard(Screen2Graphics, 0, j);
                                        if (cr[1, j] == 1) _Duel.Color_RevertCard2(Screen2Graphics, j > s_card ? j - 1 : j);
                                    }
                                }
                            }
                            else
                            {
                                t -= 42;
                            }
                        }

                        // The temporary bitmaps and their graphics are freed once the fade ends,
                        // and a collection is forced after them.
                        Screen3Graphics.Dispose();
                        Screen3Bitmap.Dispose();

                        Screen2Graphics.Dispose();
                        Screen2Bitmap.Dispose();

                        GC.Collect();
                    }

                    //Cards slide over
                    for (int i = 0; i < 5; i++)
                    {
                        // Slide: mcard_bitmap moves 54 right and 26 down per frame from 358,198; i
                        // 0 gives 412,224 and i 4 gives 628,328, next to where E_Cards[s_card] is
                        // drawn at 631,331.
                        offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                        offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
                        offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(358 + 54 * (i + 1), 198 + 26 * (i + 1), 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
                        onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                        Thread.Sleep(100);

                        // At the third frame the right column is redrawn with the five Y_Cards at
                        // tighter spacing, leaving room at the bottom for the arriving card.
                        if (i == 2)
                        {
                            card_layer.FillRectangle(delete, new Rectangle(631, 66, 84, 368));

                            _Card.DrawCard(card_layer, 631, 66, Y_Cards[0]);
                            _Card.DrawCard(card_layer, 631, 118, Y_Cards[1]);
                            _Card.DrawCard(card_layer, 631, 181, Y_Cards[2]);
                            _Card.DrawCard(card_layer, 631, 224, Y_Cards[3]);
                            _Card.DrawCard(card_layer, 631, 277, Y_Cards[4]);
                        }
                    }
                    // Final right column: the five Y_Cards at the tight spacing plus
                    // E_Cards[s_card] at y 331, six cards in all.
                    card_layer.FillRectangle(delete, new Rectangle(631, 66, 84, 368));

                    _Card.DrawCard(card_layer, 631, 66, Y_Cards[0]);
                    _Card.DrawCard(card_layer, 631, 118, Y_Cards[1]);
                    _Card.DrawCard(card_layer, 631, 181, Y_Cards[2]);
                    _Card.DrawCard(card_layer, 631, 224, Y_Cards[3]);
                    _Card.DrawCard(card_layer, 631, 277, Y_Cards[4]);

                    _Card.DrawCard(card_layer, 631, 331, E_Cards[s_card]);

                    offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                    offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
                    onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);

                    Window_Type = -1;

                    //Add collected card to collection
                    Settings.CardData dt = new Settings.CardData();
                    // The won card is copied into a new CardData through Import. Its key is the
                    // current Count, which is free only while existing keys stay below it;
                    // User_Lost passes the collection through FixCards after a removal. CardGrid
                    // holds a per-CardFace count, raised here and lowered in User_Lost.
                    dt.Import(E_Cards[s_card]);
                    Main.UserCards.Add(Main.UserCards.Count, dt);
                    Main.CardGrid[dt.CardFace]++;

                    End_Duel(1, 0);
                }
                else
                {
                    //Selected card goes back to its spot and board is reverted
                    int delta_y = (198 - y_p[s_card]) / 5;
                    // delta_y is a fifth of the distance from y 198 to y_p[s_card], truncated:
                    // y_p[s_card] 66 gives (198 - 66) / 5 = 26, so after five frames the card sits
                    // at x 88 (358 - 54 * 5), y 68. The full redraw after the loop places it
                    // exactly.
                    for (int i = 0; i < 5; i++)
                    {
                        offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                        offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
                        offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(358 - 54 * (i + 1), 198 - delta_y * (i + 1), 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
                        onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                        Thread.Sleep(100);

                        // At the third frame the left column is redrawn without s_card so the
                        // moving card is not shown twice; after the loop all five are drawn in
                        // their rows.
                        if (i == 2)
                        {
                            card_layer.FillRectangle(delete, new Rectangle(85, 65, 84, 368));
                            if (s_card != 0) _Card.DrawCard(card_layer, 85, 66, E_Cards[0]);
                            if (s_card != 1) _Card.DrawCard(card_layer, 85, 132, E_Cards[1]);
                            if (s_card != 2) _Card.DrawCard(card_layer, 85, 198, E_Cards[2]);
                            if (s_card != 3) _Card.DrawCard(card_layer, 85, 264, E_Cards[3]);
                            if (s_card != 4) _Card.DrawCard(card_layer, 85, 330, E_Cards[4]);
                        }
                    }
                    card_layer.FillRectangle(delete, new Rectangle(85, 65, 84, 368));

                    _Card.DrawCard(card_layer, 85, 66, E_Cards[0]);
                    _Card.DrawCard(card_layer, 85, 132, E_Cards[1]);
                    _Card.DrawCard(card_layer, 85, 198, E_Cards[2]);
                    _Card.DrawCard(card_layer, 85, 264, E_Cards[3]);
                    _Card.DrawCard(card_layer, 85, 330, E_Cards[4]);

                    offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                    offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);

                    // A help window asking for a card is drawn over the restored board before
                    // Window_Type becomes 5.
                    _Draw.Window(offScreenGraphics, 1, 308, 28, 184, 40, true);
                    _Draw.HorizontalBar(offScreenGraphics, 308, 22, 184, 2);
                    _Draw.WindowName(offScreenGraphics, 320, 16, Constants.WindowNames.help);
                    _Draw.Text(offScreenGraphics, "Select a card", 320, 40, 2, false);

                    onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);

                    Window_Type = 5;
                }

                break;
            }
            delete.Dispose();
        }

        /// <summary>
        /// Only type 1 does any work. It picks one of the user's cards now owned by the other side,
        /// moves it from the right column to the centre, shows its name and removes it from
        /// Main.UserCards and Main.CardGrid, then slides it into the left column. Types 2, 3, 4 and
        /// any other value go straight to End_Duel(0, 0).
        /// </summary>
        private void User_Lost(int type)
        {
            int[] slot_y = new int[] { 66, 132, 198, 264, 330 };

            bool animate = true;
            string s_data = "";
            Brush delete = new SolidBrush(this.BackColor);

            switch (type)
            {
                case 1: //One Card lost
                    // c_one gathers the indexes of user cards now owned by the enemy (Ownership
                    // 1); unused entries stay -1. With no such card lost_count is 0, rand.Next(0,0)
                    // returns 0 and c_one[0] is -1, which fails as an index.
                    int[] c_one = new int[5];
                    int lost_count = 0;
                    for (int i = 0; i < 5; i++)
                    {
                        c_one[i] = -1;
                        if (Y_Cards[i].Ownership == 1)
                        {
                            c_one[lost_count] = i;
                            lost_count++;
                        }
                    }
                    // The upper bound is exclusive, so each of the first lost_count entries is
                    // equally likely and the -1 fillers are never picked while lost_count is above
                    // 0.
                    int pick_one = rand.Next(0, lost_count);
                    // Update_LoseCards runs first and reverts every other flipped card, while the
                    // chosen one keeps Ownership 1; the column redraw at i 1 relies on that to
                    // leave it out.
                    Update_LoseCards(c_one[pick_one]);
                    // The chosen card is drawn with DrawCard_g onto mcard_graphics before
                    // mcard_bitmap is used as the moving image.
                    _Card.DrawCard_g(mcard_graphics, Y_Cards[c_one[pick_one]]);

                    int delta_y;
                    // The loop runs twice: five frames with animate true from the right column to
                    // the centre, then i resets to -1 for five frames with animate false into the
                    // left column.
                    for (int i = 0; i < 5; i++)
                    {
                        // On the second frame the right column is redrawn with only Ownership 0
                        // cards in four packed slots 88 apart; after Update_LoseCards that leaves
                        // out exactly the chosen card.
                        if (i == 1)
                        {
                            if (animate)
                            {
                                int c = 0;
                                int[] slot_y1 = new int[] { 66, 154, 242, 330 };
                                card_layer.FillRectangle(delete, new Rectangle(631, 66, 84, 366));
                                for (int j = 0; j < 5; j++)
                                {
                                    if (Y_Cards[j].Ownership == 0)
                                    {
                                        _Card.DrawCard(card_layer, 631, slot_y1[c], Y_Cards[j]);
                                        c++;
                                    }
                                }
                            }
                        }

                        offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                        offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);

                        if (animate)
                        {
                            // x moves 68 left per frame from 631 to 359, and y moves a truncated
                            // quarter of its distance to 198. Row 330 gives delta 132 and steps of
                            // 33, reaching 198; row 132 gives delta 66 and steps of 16, stopping
                            // at 196.
                            if (slot_y[c_one[pick_one]] > 198)
                            {
                                delta_y = slot_y[c_one[pick_one]] - 198;
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(631 - 68 * i, slot_y[c_one[pick_one]] - (delta_y / 4) * i, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
                            }
                            else
                            {
                                delta_y = 198 - slot_y[c_one[pick_one]];
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(631 - 68 * i, slot_y[c_one[pick_one]] + (delta_y / 4) * i, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
                            }
                        }
                        else
                        {
                            // Second pass: from 358,198 the card moves 68 left and 33 down per
                            // frame, reaching 86,330 at i 4, the bottom of the left column.
                            offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(358 - 68 * i, 198 + 33 * i, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
                        }
                        onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);

                        Thread.Sleep(100);
                        if (i < 4)
                        {
                            // At the fourth frame of the second pass the left column is redrawn at
                            // tighter spacing ending at 277, freeing y 330 for the arriving card.
                            if (i == 3)
                            {
                                if (!animate)
                                {
                                    int[] slot_y2 = new int[] { 66, 118, 171, 224, 277 };
                                    card_layer.FillRectangle(delete, new Rectangle(85, 66, 84, 366));

                                    for (int j = 0; j < 5; j++)
                                    {
                                        _Card.DrawCard(card_layer, 85, slot_y2[j], E_Cards[j]);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (animate)
                            {
                                // End of the first pass: the card is shown at the centre with a
                                // window sized from the text width w. The window spans 376 - w/2
                                // to 424 + w/2 and the text starts at 400 - w/2, both centred on x
                                // 400; w 100 gives a window from 326 to 474.
                                offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                                offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(358, 198, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);

                                s_data = "Lost: " + _Draw.CardName(Y_Cards[c_one[pick_one]].CardFace);
                                delta_y = _Draw.TextSize(s_data, 2);
                                _Draw.Window(offScreenGraphics, 2, 376 - (delta_y / 2), 320, delta_y + 48, 56, true);
                                _Draw.Text(offScreenGraphics, s_data, 400 - (delta_y / 2), 340, 2, false);

                                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);

                                //delete card from collection
                                Main.UserCards.Remove(Y_Cards[c_one[pick_one]].Main_DeckNumber);
                                // CardGrid's count for this face drops to match the removal, and
                                // the result of FixCards replaces Main.UserCards.
                                Main.CardGrid[Y_Cards[c_one[pick_one]].CardFace]--;
                                Main.UserCards = _Draw.FixCards(Main.UserCards);

                                // The centre view holds for 700 ms; then animate false and i -1
                                // restart the loop at 0 for the second pass.
                                Thread.Sleep(700);
                                animate = false;
                                i = -1;
                            }
                        }
                    }
                    // The chosen card, still Ownership 1, is drawn into card_layer at the bottom
                    // of the left column so it remains after the animation.
                    _Card.DrawCard(card_layer, 85, 330, Y_Cards[c_one[pick_one]]);
                    offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                    offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
                    onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                    break;
                case 2: //All lost
                    break;
                case 3: //One Choice
                    break;
                case 4: //Random Card
                    break;
            }

            // The brush is disposed and End_Duel reached for every type.
            delete.Dispose();
            End_Duel(0, 0);
        }

        /// <summary>
        /// Runs the same rising and falling fade as Accept_Card, but every frame repaints the whole
        /// screen with nothing kept aside, and Color_RevertCard is used on both sides, with side 1
        /// for E_Cards. lost_card is skipped in both the check and the reset, so it keeps its
        /// Ownership; -1 matches no card, so every flipped card is reset.
        /// </summary>
        private void Update_LoseCards(int lost_card)
        {
            // bout turns true on the first flipped card outside lost_card; setting i to 6 ends the
            // scan.
            bool bout = false;
            for (int i = 0; i < 5; i++)
            {
                if (E_Cards[i].Ownership != 1) bout = true;
                if (Y_Cards[i].Ownership != 0 && i != lost_card) bout = true;

                if (bout) i = 6;
            }

            // t starts at 0; when the fade runs it climbs to 252 and falls back to 0 in steps of
            // 42.
            int t = 0;
            if (bout)
            {
                Bitmap Screen2Bitmap = new Bitmap(800, 480);
                Graphics Screen2Graphics = Graphics.FromImage(Screen2Bitmap);
                Screen2Graphics.DrawImage(BackgroundBitmap, 0, 0);
                Screen2Graphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);

                int[,] cr = new int[2, 5];
                for (int i = 0; i < 5; i++)
                {
                    if (Y_Cards[i].Ownership != 0 && i != lost_card)
                    {
                        cr[0, i] = 1; //Reset App_Y_card Owner
                        _Duel.Color_RevertCard(Screen2Graphics, 0, i);
                    }
                    if (E_Cards[i].Ownership != 1)
                    {
                        cr[1, i] = 1; //Reset App_E_Tcard Owner
                        _Duel.Color_RevertCard(Screen2Graphics, 1, i);
                    }
                }

                bool up = true;
                int[] slot_y = new int[] { 66, 132, 198, 264, 330 };
                for (int i = 0; i < 7; i++)
                {
                    offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                    offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
                    _Draw.DrawAlpha(offScreenGraphics, Screen2Graphics, (byte)t, 0, 0, 800, 480);
                    onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                    Thread.Sleep(100);

                    if (up)
                    {
                        t += 42;
                        if (i == 6)
                        {
                            t -= 42;
                            i = -1;
                            up = false;

                            // All five E_Cards are set back to 1, since none is held out on this
                            // side; among Y_Cards only lost_card keeps its flipped owner.
                            for (int j = 0; j < 5; j++)
                            {
                                if (E_Cards[j].Ownership != 1)
                                    E_Cards[j].Ownership = 1;

                                _Card.DrawCard(card_layer, 85, slot_y[j], E_Cards[j]);

                                if (Y_Cards[j].Ownership != 0 && j != lost_card) Y_Cards[j].Ownership = 0;
                                _Card.DrawCard(card_layer, 631, slot_y[j], Y_Cards[j]);
                            }

                            Screen2Graphics.DrawImage(BackgroundBitmap, 0, 0);
                            Screen2Graphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);

                            for (int j = 0; j < 5; j++)
                            {
                                if (cr[0, j] == 1) _Duel.Color_RevertCard(Screen2Graphics, 0, j);
                                if (cr[1, j] == 1) _Duel.Color_RevertCard(Screen2Graphics, 1, j);
                            }
                        }
                    }
                    else
                    {
                        t -= 42;
                    }
                }

                Screen2Graphics.Dispose();
                Screen2Bitmap.Dispose();

                GC.Collect();
            }
        }

        /// <summary>
        /// choice 0 shows the draw menu and resets flipped cards under a fade, then sets
        /// result_type 4 and Window_Type 6. Choice 1 starts a new Duel after Clean and choice 2
        /// calls SaveCards; both then call Leave. Choice -1 redraws the two buttons with their last
        /// argument false on the off-screen buffer only.
        /// </summary>
        private void Draw_Action(int choice)
        {
            bool leave = false;
            if (choice == 0) //Ask for draw options
            {
                // The prompt goes into card_layer rather than the off-screen buffer, so it stays
                // part of card_bitmap in later frames and in the Screen2 overlay.
                if (save_dh == -1)
                {
                    //Save duel history prompt
                    _Draw.Window(card_layer, 1, 11, 12, 238, 36, true);
                    _Draw.Text(card_layer, "Save duel history?", 27, 22, 2, false);
                    offScreenGraphics.DrawImage(card_bitmap, new Rectangle(11, 12, 238, 36), new Rectangle(11, 12, 238, 36), GraphicsUnit.Pixel);
                }

                _Draw.Window(offScreenGraphics, 2, 234, 165, 331, 170, true);
                _Draw.WindowName(offScreenGraphics, 258, 161, Constants.WindowNames.menu);
                _Draw.Text(offScreenGraphics, "Duel ended in a draw,", 288, 189, 2, false);
                _Draw.Text(offScreenGraphics, "choose an option:", 305, 219, 2, false);

                // The last Window argument differs between the buttons, false for Re-duel and true
                // for Home; case -1 later redraws both with false.
                _Draw.Window(offScreenGraphics, 1, 277, 265, 122, 36, false);
                _Draw.Text(offScreenGraphics, "Re-duel", 295, 275, 2, false);

                _Draw.Window(offScreenGraphics, 1, 432, 265, 90, 36, true);
                _Draw.Text(offScreenGraphics, "Home", 450, 275, 2, false);

                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);

                Thread.Sleep(200);

                // bout is found the same way as in Accept_Card, but with no card held out.
                bool bout = false;
                for (int i = 0; i < 5; i++)
                {
                    if (E_Cards[i].Ownership != 1) bout = true;
                    if (Y_Cards[i].Ownership != 0) bout = true;

                    if (bout) i = 6;
                }
                if (bout)
                {
                    Bitmap Screen2Bitmap = new Bitmap(800, 480);
                    Graphics Screen2Graphics = Graphics.FromImage(Screen2Bitmap);
                    Screen2Graphics.DrawImage(BackgroundBitmap, 0, 0);
                    Screen2Graphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);

                    // Screen3 copies the 331x174 region from y 161, covering the menu title at 161
                    // and its window from 165 to 335, so the menu is pasted back unblended every
                    // frame.
                    Bitmap Screen3Bitmap = new Bitmap(331, 174);
                    Graphics Screen3Graphics = Graphics.FromImage(Screen3Bitmap);
                    Screen3Graphics.DrawImage(offScreenBitmap, new Rectangle(0, 0, 331, 174), new Rectangle(234, 161, 331, 174), GraphicsUnit.Pixel);

                    int[,] cr = new int[2, 5];
                    int t = 0;
                    for (int i = 0; i < 5; i++)
                    {
                        if (Y_Cards[i].Ownership != 0)
                        {
                            cr[0, i] = 1; //Reset App_Y_card Owner
                            _Duel.Color_RevertCard(Screen2Graphics, 0, i);
                        }
                        if (E_Cards[i].Ownership != 1)
                        {
                            cr[1, i] = 1; //Reset App_E_Tcard Owner
                            _Duel.Color_RevertCard(Screen2Graphics, 1, i);
                        }
                    }

                    bool up = true;
                    int[] slot_y = new int[] { 66, 132, 198, 264, 330 };
                    // The fade matches Accept_Card's: seven frames up to 252, a reset of all five
                    // cards on both sides, then seven frames down.
                    for (int i = 0; i < 7; i++)
                    {
                        offScreenGraphics.DrawImage(BackgroundBitmap, new Rectangle(85, 66, 84, 368), new Rectangle(85, 66, 84, 368), GraphicsUnit.Pixel);
                        offScreenGraphics.DrawImage(card_bitmap, new Rectangle(85, 66, 84, 368), new Rectangle(85, 66, 84, 368), GraphicsUnit.Pixel);

                        offScreenGraphics.DrawImage(BackgroundBitmap, new Rectangle(631, 66, 84, 368), new Rectangle(631, 66, 84, 368), GraphicsUnit.Pixel);
                        offScreenGraphics.DrawImage(card_bitmap, new Rectangle(631, 66, 84, 368), new Rectangle(631, 66, 84, 368), GraphicsUnit.Pixel);

                        _Draw.DrawAlpha(offScreenGraphics, Screen2Graphics, (byte)t, 0, 0, 800, 480);

                        offScreenGraphics.DrawImage(Screen3Bitmap, new Rectangle(234, 161, 331, 174), new Rectangle(0, 0, 331, 174), GraphicsUnit.Pixel);
                        onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                        Thread.Sleep(100);

                        if (up)
                        {
                            t += 42;
                            if (i == 6)
                            {
                                t -= 42;
                                i = -1;
                                up = false;

                                for (int j = 0; j < 5; j++)
                                {
                                    if (E_Cards[j].Ownership != 1)
                                        E_Cards[j].Ownership = 1;

                                    _Card.DrawCard(card_layer, 85, slot_y[j], E_Cards[j]);

                                    if (Y_Cards[j].Ownership != 0) Y_Cards[j].Ownership = 0;
                                    _Card.DrawCard(card_layer, 631, slot_y[j], Y_Cards[j]);
                                }

                                Screen2Graphics.DrawImage(BackgroundBitmap, 0, 0);
                                Screen2Graphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);

                                for (int j = 0; j < 5; j++)
                                {
                                    if (cr[0, j] == 1) _Duel.Color_RevertCard(Screen2Graphics, 0, j);
                                    if (cr[1, j] == 1) _Duel.Color_RevertCard(Screen2Graphics, 1, j);
                                }
                            }
                        }
                        else
                        {
                            t -= 42;
                        }
                    }

                    Screen3Graphics.Dispose();
                    Screen3Bitmap.Dispose();

                    Screen2Graphics.Dispose();
                    Screen2Bitmap.Dispose();

                    GC.Collect();
                }

                // These are set whether or not the fade ran.
                result_type = 4;
                Window_Type = 6;
            }
            else
            {
                switch (choice) //choice == 1 then re-duel, choice == 2 then end game
                {
                    // Case -1 changes only the off-screen buffer; nothing here copies it to the
                    // screen.
                    case -1:
                        _Draw.Window(offScreenGraphics, 1, 277, 265, 122, 36, false);
                        _Draw.Window(offScreenGraphics, 1, 432, 265, 90, 36, false);
                        break;
                    case 1:
                        // Clean runs on this form before the new Duel is created and shown; Leave
                        // follows after the switch.
                        this.Clean();
                        Duel newDuel = new Duel();
                        newDuel.Show();
                        leave = true;
                        break;
                    case 2:
                        SaveCards();
                        leave = true;
                        break;
                }
            }
            // leave is set only by choices 1 and 2.
            if (leave) Leave();
        }
        #endregion
    }
}
