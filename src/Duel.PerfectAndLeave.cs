/*
 * Plays the animation that moves each of the opponent's five cards into the player's column after
 * a perfect win, and handles leaving a duel: saving the player's cards, moving the duel queue on
 * to its next entry, and releasing the form's drawing resources. Every frame is built the same
 * way. The background goes down first, then card_bitmap (which card_layer paints on), then
 * optionally mcard_bitmap holding the single card in flight, all drawn through ia onto
 * offScreenBitmap. The finished frame is then copied to the screen in one DrawImage call.
 * User_Perfect drives P_Move step by step and ends in End_Duel, while NextDuel runs Clean and then
 * Leave, in that order.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging; //attributes
using System.Collections.Generic; //Dictionary
using Microsoft.WindowsCE.Forms; //controle orientação
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;
using System.Threading;
using System.Windows.Forms;
using Tetra_Master.Settings;

namespace Tetra_Master
{
	public partial class Duel : Form
	{
        /// <summary>
        /// Waits half a second, then sets the screen orientation through Invoke on the UI thread;
        /// the orientation is only set when the call comes from another thread.
        /// </summary>
        private void Restore_Angle()
        {
            Thread.Sleep(500);
            if (this.InvokeRequired)
                this.Invoke((Action)(() => { SystemSettings.ScreenOrientation = ScreenOrientation.Angle270; }));
        }
        /// <summary>
        /// Runs the five card transfers one after another, each in two legs: from the left column
        /// to the centre, then from the centre to the right column. Each leg is five P_Move steps
        /// of about 100 ms, with a 600 ms pause at the centre.
        /// </summary>
        private void User_Perfect()
        {
            // a is true during the first leg and false during the second, and P_Move uses it to
            // choose its path.
            bool a = true;
            string text = "";
            Brush brush = new SolidBrush(BackColor);
            CardData card = new CardData();

            // Cards are taken from the highest index down, so while E_Cards[i] moves,
            // E_Cards[0..i-1] stay in the left column.
            for (int i = 4; i > -1; i--)
            {
                mcard_graphics.Clear(BackColor);
                a = true;
                // Clears the left column and redraws the remaining cards with overlapping spacing;
                // i = 0 matches no case, so the column is left empty.
                card_layer.FillRectangle(brush, new Rectangle(85, 66, 84, 366));
                switch (i)
                {
                    case 4:
                        _Card.DrawCard(card_layer, 85, 66, E_Cards[0]);
                        _Card.DrawCard(card_layer, 85, 132, E_Cards[1]);
                        _Card.DrawCard(card_layer, 85, 198, E_Cards[2]);
                        _Card.DrawCard(card_layer, 85, 264, E_Cards[3]);
                        break;
                    case 3:
                        _Card.DrawCard(card_layer, 85, 66, E_Cards[0]);
                        _Card.DrawCard(card_layer, 85, 154, E_Cards[1]);
                        _Card.DrawCard(card_layer, 85, 242, E_Cards[2]);
                        break;
                    case 2:
                        _Card.DrawCard(card_layer, 85, 66, E_Cards[0]);
                        _Card.DrawCard(card_layer, 85, 198, E_Cards[1]);
                        break;
                    case 1:
                        _Card.DrawCard(card_layer, 85, 120, E_Cards[0]);
                        break;
                }
                // Renders the card being moved into mcard_bitmap once; P_Move then only copies
                // that bitmap to a new position each step.
                _Card.DrawCard_g(mcard_graphics, E_Cards[i]);

                // For the first leg this loop runs u = 0..4. At u = 4 it resets u to -1, so the
                // same loop runs a second time, u = 0..4 again, for the second leg.
                for (int u = 0; u < 5; u++)
                {
                    if (u == 0)
                    {
                        if (a)
                        {
                            // At the start of the first leg the remaining left cards are respaced
                            // more loosely to close the gap; for example, with i = 2 the two cards
                            // move from 66 and 198 to 120 and 276.
                            card_layer.FillRectangle(brush, new Rectangle(85, 66, 84, 366));
                            switch (i)
                            {
                                case 4:
                                    _Card.DrawCard(card_layer, 85, 66, E_Cards[0]);
                                    _Card.DrawCard(card_layer, 85, 154, E_Cards[1]);
                                    _Card.DrawCard(card_layer, 85, 242, E_Cards[2]);
                                    _Card.DrawCard(card_layer, 85, 330, E_Cards[3]);
                                    break;
                                case 3:
                                    _Card.DrawCard(card_layer, 85, 66, E_Cards[0]);
                                    _Card.DrawCard(card_layer, 85, 198, E_Cards[1]);
                                    _Card.DrawCard(card_layer, 85, 330, E_Cards[2]);
                                    break;
                                case 2:
                                    _Card.DrawCard(card_layer, 85, 120, E_Cards[0]);
                                    _Card.DrawCard(card_layer, 85, 276, E_Cards[1]);
                                    break;
                                case 1:
                                    _Card.DrawCard(card_layer, 85, 199, E_Cards[0]);
                                    break;
                            }
                        }
                    }

                    P_Move(i, u, a);
                    if (u == 4)
                    {
                        if (a)
                        {
                            // After the last step of the first leg the card sits at the centre
                            // (358, 198), and the name caption and its window are centred on x =
                            // 400 using the measured text width c.
                            offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                            offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
                            offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(358, 198, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
                            text = "Receved: " + _Draw.CardName(E_Cards[i].CardFace);
                            int c = _Draw.TextSize(text, 2);
                            _Draw.Window(offScreenGraphics, 2, 376 - c / 2, 320, c + 48, 56);
                            _Draw.Text(offScreenGraphics, text, 400 - c / 2, 340, 2);
                            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                            // A fresh CardData is filled by Import so the stored entry is separate
                            // from the E_Cards object. It is keyed by the current count, placing
                            // it after existing entries when keys run from 0 upward.
                            card = new CardData();
                            card.Import(E_Cards[i]);
                            Main.UserCards.Add(Main.UserCards.Count, card);
                            Main.CardGrid[E_Cards[i].CardFace]++; //give receved cards to CD_Grid
                            Thread.Sleep(600);
                            // Switching a to false and setting u to -1 makes the next u++ give 0,
                            // which starts the second leg. It also stops this block and the u == 0
                            // block from running again for this card.
                            a = false;
                            u = -1;
                        }
                    }

                    // Midway through the second leg the right column is redrawn tighter to make
                    // room. The spacing shrinks from 53 to 44, 38, 33 and 29 pixels as i falls,
                    // and the earlier received cards E_Cards[4..i+1] appear below the player's
                    // five.
                    if (u == 2 && a == false)
                    {
                        card_layer.FillRectangle(brush, new Rectangle(631, 66, 84, 368));
                        switch (i)
                        {
                            case 4:
                                _Card.DrawCard(card_layer, 631, 66, Y_Cards[0]);
                                _Card.DrawCard(card_layer, 631, 119, Y_Cards[1]);
                                _Card.DrawCard(card_layer, 631, 172, Y_Cards[2]);
                                _Card.DrawCard(card_layer, 631, 225, Y_Cards[3]);
                                _Card.DrawCard(card_layer, 631, 278, Y_Cards[4]);
                                break;
                            case 3:
                                _Card.DrawCard(card_layer, 631, 66, Y_Cards[0]);
                                _Card.DrawCard(card_layer, 631, 110, Y_Cards[1]);
                                _Card.DrawCard(card_layer, 631, 154, Y_Cards[2]);
                                _Card.DrawCard(card_layer, 631, 198, Y_Cards[3]);
                                _Card.DrawCard(card_layer, 631, 242, Y_Cards[4]);
                                _Card.DrawCard(card_layer, 631, 286, E_Cards[4]);
                                break;
                            case 2:
                                _Card.DrawCard(card_layer, 631, 66, Y_Cards[0]);
                                _Card.DrawCard(card_layer, 631, 104, Y_Cards[1]);
                                _Card.DrawCard(card_layer, 631, 142, Y_Cards[2]);
                                _Card.DrawCard(card_layer, 631, 180, Y_Cards[3]);
                                _Card.DrawCard(card_layer, 631, 218, Y_Cards[4]);
                                _Card.DrawCard(card_layer, 631, 256, E_Cards[4]);
                                _Card.DrawCard(card_layer, 631, 294, E_Cards[3]);
                                break;
                            case 1:
                                _Card.DrawCard(card_layer, 631, 66, Y_Cards[0]);
                                _Card.DrawCard(card_layer, 631, 99, Y_Cards[1]);
                                _Card.DrawCard(card_layer, 631, 132, Y_Cards[2]);
                                _Card.DrawCard(card_layer, 631, 165, Y_Cards[3]);
                                _Card.DrawCard(card_layer, 631, 198, Y_Cards[4]);
                                _Card.DrawCard(card_layer, 631, 231, E_Cards[4]);
                                _Card.DrawCard(card_layer, 631, 264, E_Cards[3]);
                                _Card.DrawCard(card_layer, 631, 297, E_Cards[2]);
                                break;
                            case 0:
                                _Card.DrawCard(card_layer, 631, 66, Y_Cards[0]);
                                _Card.DrawCard(card_layer, 631, 95, Y_Cards[1]);
                                _Card.DrawCard(card_layer, 631, 124, Y_Cards[2]);
                                _Card.DrawCard(card_layer, 631, 153, Y_Cards[3]);
                                _Card.DrawCard(card_layer, 631, 182, Y_Cards[4]);
                                _Card.DrawCard(card_layer, 631, 211, E_Cards[4]);
                                _Card.DrawCard(card_layer, 631, 240, E_Cards[3]);
                                _Card.DrawCard(card_layer, 631, 269, E_Cards[2]);
                                _Card.DrawCard(card_layer, 631, 298, E_Cards[1]);
                                break;
                        }
                    }
                }
                // After the second leg, the card just received is painted permanently at the foot
                // of the right column, around y = 330, where P_Move's last step leaves it (198 +
                // 26 × 5 = 328).
                switch (i)
                {
                    case 4:
                        _Card.DrawCard(card_layer, 631, 331, E_Cards[4]);
                        break;
                    case 3:
                        _Card.DrawCard(card_layer, 631, 330, E_Cards[3]);
                        break;
                    case 2:
                        _Card.DrawCard(card_layer, 631, 332, E_Cards[2]);
                        break;
                    case 1:
                        _Card.DrawCard(card_layer, 631, 330, E_Cards[1]);
                        break;
                    case 0:
                        _Card.DrawCard(card_layer, 631, 327, E_Cards[0]);
                        break;
                }
                // Presents one frame without the moving card, so the next iteration starts from
                // the updated columns.
                offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
            }
            brush.Dispose();
            // Runs only after all five cards have moved.
            End_Duel(1, 0);
        }
        /// <summary>
        /// Draws one animation frame with mcard_bitmap placed at position step (0..4) of a
        /// five-step path, then holds it for 100 ms. The x coordinate moves 54 pixels per step.
        /// </summary>
        private void P_Move(int card, int step, bool to_middle)
        {
            offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
            offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
            // The first-leg start height depends on where the card sat in the column; for card 0
            // it is 199.
            int yl = 0;
            if (to_middle)
            {
                switch (card)
                {
                    case 4:
                    case 3:
                    case 2:
                        yl = 330;
                        break;
                    case 1:
                        yl = 276;
                        break;
                    case 0:
                        yl = 199;
                        break;
                }
                // The vertical step is (198 − yl) / 5 in integer arithmetic. With yl = 330 that
                // gives −132 / 5 = −26, so step 4 lands at 330 − 130 = 200. With yl = 199 it gives
                // 0, so the card slides straight across. Meanwhile x reaches 85 + 270 = 355.
                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(85 + ((54) * (step + 1)), yl + (((198 - yl)) / 5) * (step + 1), 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
            }
            else
            {
                // The second leg starts from the centre point (358, 198). Step 4 lands at (628,
                // 328), which matches the right column at x = 631.
                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(358 + ((54) * (step + 1)), 198 + (26 * (step + 1)), 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
            }
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
            Thread.Sleep(100);
        }
        /// <summary>
        /// Copies each of the five player cards into a new CardData and writes it back into
        /// Main.UserCards under that card's Main_DeckNumber, replacing the earlier entry.
        /// </summary>
        private void SaveCards()
		{
            for (int i = 0; i < 5; i++)
            {
                CardData c = new CardData();
                c.Import(Y_Cards[i]);
                Main.UserCards[Y_Cards[i].Main_DeckNumber] = c;
            }
		}
        /// <summary>
        /// Drops the finished duel at key 0, renumbers the remaining queue entries from 0, and
        /// opens a new Duel for the new first entry before closing this one.
        /// </summary>
        private void NextDuel()
        {
            // Needs at least one queued entry, because a negative capacity makes the Dictionary
            // constructor throw. Queue[0] is also read after the removal, so a second entry must
            // exist.
            Dictionary<int, DuelChoices> tmp = new Dictionary<int, DuelChoices>(Main.Queue.Count - 1);
            Main.Queue.Remove(0);
            int j = 0;

            // Copies the remaining values into consecutive keys 0, 1, 2…, so Queue[0] is always
            // the next duel.
            foreach (KeyValuePair<int, DuelChoices> pair in Main.Queue)
            {
                tmp[j] = pair.Value;
                j++;
            }
            Main.Queue.Clear();
            Main.Queue = tmp;
            // Wager type 5 hands on Y_Cards as this duel left them; any other type hands on
            // Y_Cardsb.
            if (Main.Queue[0].wager_type == 5)
                Main.Queue[0].y_cards = Y_Cards;
            else
                Main.Queue[0].y_cards = Y_Cardsb;
            // Must follow the y_cards assignment, because Clean edits the arrays now referenced by
            // Queue[0]. It runs before the new Duel is constructed.
            Clean();
            Duel d = new Duel();
            d.Show();
            Leave();
        }
        /// <summary>
        /// Resets the first five cards of both sides in Queue[0] to off-grid (GridPlace −1) with XP
        /// gains zeroed. Ownership is set to 0 for the player's cards and 1 for the opponent's, so
        /// both arrays need at least five entries.
        /// </summary>
        private void Clean()
        {
            for (int i = 0; i < 5; i++)
            {
                Main.Queue[0].y_cards[i].GridPlace = -1;
                Main.Queue[0].y_cards[i].MagXP_p = 0;
                Main.Queue[0].y_cards[i].PhysXP_p = 0;
                Main.Queue[0].y_cards[i].PowerXP_p = 0;
                Main.Queue[0].y_cards[i].Ownership = 0;

                Main.Queue[0].e_cards[i].GridPlace = -1;
                Main.Queue[0].e_cards[i].MagXP_p = 0;
                Main.Queue[0].e_cards[i].PhysXP_p = 0;
                Main.Queue[0].e_cards[i].PowerXP_p = 0;
                Main.Queue[0].e_cards[i].Ownership = 1;
            }
        }

        private void Leave()
        {
            // The timers are stopped first so that no tick handler runs against the graphics
            // objects disposed below.
            flash.Enabled = false;
            Turn_Timer.Enabled = false;
            snap.Enabled = false;
            duel_actionT.Enabled = false;

            _Card.Dispose();
            _Draw.Dispose();
            _Duel.Dispose();
            Background.Dispose();
            BackgroundBitmap.Dispose();
            offScreenGraphics.Dispose();
            onScreenGraphics.Dispose();
            offScreenBitmap.Dispose();
            mcard_graphics.Dispose();
            mcard_bitmap.Dispose();
            card_layer.Dispose();
            card_bitmap.Dispose();
            // info_layer is only disposed together with info_bitmap, so it is assumed to exist
            // whenever info_bitmap is set.
            if (info_bitmap != null)
            {
                info_layer.Dispose();
                info_bitmap.Dispose();
            }
            ia.Dispose();
            // Close runs only after every drawing resource has been disposed.
            GC.SuppressFinalize(this);
            GC.Collect();
            Close();
        }
    }
}
