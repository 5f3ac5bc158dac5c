/*
 * Applies the duel's XP to the user's five cards and shows each stat or type change as a fading
 * message and a flashing card. It also draws the end-of-duel menu and the history prompt, writes
 * the duel log to a text file, and animates picking one of the enemy's cards. Every method draws
 * into the back buffer (offScreenGraphics over offScreenBitmap), blends the card layer
 * (card_bitmap, written through card_layer) over it with ia, and then copies the changed region or
 * the whole 800 by 480 frame to the screen through onScreenGraphics. Check_Upgrades hands work to
 * Milestone only through the fields milestone_card and milestone_kind. First_Select fills
 * mcard_bitmap and info_bitmap, which Post_Actions2 later animates. End_Duel, the selection code
 * and Post_Actions2 set Window_Type to 7, 8 or 6 to record which dialog is on screen.
 */
using System;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Tetra_Master.Resources;
using Tetra_Master.Settings;

namespace Tetra_Master
{
    /// <summary>
    /// Class to handle duel loop.
    /// </summary>
    public partial class Duel : Form
    {
        /// <summary>
        /// Adds the XP gained in the duel to each of the user's five cards.
        /// Power, physical and magical defense go up when their visual stat rises;
        /// the card type may change with a small random chance.
        /// Every milestone is shown as a message, and the changed card flashes.
        /// </summary>
        private void Check_Upgrades()
        {
            // Screen Memory
            Aux.Dispose();
                AuxBitmap.Dispose();
            // Aux and AuxBitmap are replaced by a new 208 by 40 surface cleared to the back
            // colour. Milestone builds each message block on it, and 208 is the width of its
            // widest block (Type Downgrade), so every message fits.
            AuxBitmap = new Bitmap(208, 40);
            Aux = Graphics.FromImage(AuxBitmap);
            Aux.Clear(BackColor);

            #region Milestone

            // roll holds the latest random draw. exist records whether the current card reached
            // any milestone and is cleared again after that card's flash.
            int roll = 0;
            bool exist = false;
            int card_x = 0; // Card position.
            int card_y = 0;
            // getting info ready
            Y_Cardsb = Y_Cards;
            // Cards are handled one at a time in slot order, so each card's messages and flash
            // finish before the next card is checked.
            for (int card = 0; card < 5; card++)
            {
                bool lev_up = false;
                int xp_hold, mx_xp;
                BattleCard card_c;
                // milestone_card is set before any Milestone thread starts, because Milestone
                // reads it to pick the row for its message.
                milestone_card = card;
                card_c = Y_Cards[card];
                // new milestone checks.
                int[] vis_stats;
                // In the code below, entries 0, 2 and 3 of vis_stats give, through Max_Xp, the XP
                // caps for power, physical and magical defense. Entry 1 is the type that a
                // downgrade sets.
                vis_stats = _Draw.Max_Visual_Stat(card_c.CardFace);

                // Every user card sits in the column at x 631, held in card_x; card_y holds the y.
                card_x = 631;                     // X is always the same for the same window width
                // The rows step by 66 from 66, so card 3 sits at y 264 = 66 × 4. This matches the
                // 66 × (card + 1) formula in Update_CardLayer.
                switch (card)
                {
                    case 0:
                        card_y = 66;
                        break;
                    case 1:
                        card_y = 132;
                        break;
                    case 2:
                        card_y = 198;
                        break;
                    case 3:
                        card_y = 264;
                        break;
                    case 4:
                        card_y = 330;
                        break;
                }

                // Check Power
                xp_hold = _Draw.XP_to_VStat(card_c.PowerXP);
                // The visual stat before the gain is saved in xp_hold, then this duel's gain
                // PowerXP_p is added.
                card_c.PowerXP = card_c.PowerXP + card_c.PowerXP_p;
                mx_xp = _Draw.Max_Xp(vis_stats[0]);
                // The XP never exceeds the cap for this card face, so a capped card's visual stat
                // cannot rise past its maximum.
                if (card_c.PowerXP > mx_xp)
                    card_c.PowerXP = mx_xp;
                // A milestone happens only when the derived visual stat crosses a step. XP that
                // grows within the same step changes nothing on screen.
                if (_Draw.XP_to_VStat(card_c.PowerXP) > xp_hold)
                {
                    // lev_up makes sure the card is drawn into its 84 by 102 slot on the back
                    // buffer and on screen only once, before the first message for this card,
                    // whichever check comes first.
                    if (!lev_up)
                        {
                            lev_up = true;
                            _Card.DrawCard(offScreenGraphics, card_x, card_y, card_c);
                            onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(card_x, card_y, 84, 102), new Rectangle(card_x, card_y, 84, 102), GraphicsUnit.Pixel);
                        }
                    // Only the Power check raises an entry of Stats directly, here Stats[0] by
                    // one.
                    card_c.Stats[0]++;
                    exist = true;
                    milestone_kind = 0;
                    // Milestone runs on a thread but is joined at once, so the duel loop blocks
                    // until the fade ends; it passes its card and message through the fields
                    // milestone_card and milestone_kind, which must be set before Start.
                    System.Threading.Thread n = new System.Threading.Thread(Milestone);
                    n.Start();
                    n.Join();
                }
                // Check Least X Stat
                switch (card_c.Stats[1])
                {
                    // rand.Next(0, 6400) returns 0 to 6399, so matching 5 is a 1 in 6400 chance.
                    // Types 0 and 1 both become type 2 and show the Type Upgrade message (kind 1).
                    case 0:
                    case 1:
                        roll = rand.Next(0, 6400);
                        if (roll == 5)
                        {
                            if (!lev_up)
                            {
                                lev_up = true;
                                _Card.DrawCard(offScreenGraphics, card_x, card_y, card_c);
                                onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(card_x, card_y, 84, 102), new Rectangle(card_x, card_y, 84, 102), GraphicsUnit.Pixel);
                            }
                            card_c.Stats[1] = 2;
                            exist = true;
                            milestone_kind = 1;
                            System.Threading.Thread n = new System.Threading.Thread(Milestone);
                            n.Start();
                            n.Join();
                        }
                        break;
                    // Type 2 has the same 1 in 6400 chance; a hit sets the type to vis_stats[1]
                    // and shows Type Downgrade (kind 2).
                    case 2:
                        roll = rand.Next(0, 6400);
                        if (roll == 5)
                        {
                            if (!lev_up)
                            {
                                lev_up = true;
                                _Card.DrawCard(offScreenGraphics, card_x, card_y, card_c);
                                onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(card_x, card_y, 84, 102), new Rectangle(card_x, card_y, 84, 102), GraphicsUnit.Pixel);
                            }
                            card_c.Stats[1] = vis_stats[1];
                            exist = true;
                            milestone_kind = 2;
                            System.Threading.Thread n = new System.Threading.Thread(Milestone);
                            n.Start();
                            n.Join();
                        }
                        break;
                    // Type 3 uses a range of 17800, a 1 in 17800 chance; a hit sets the type to 3
                    // and shows the Type Upgrade message (kind 1). Types outside 0 to 3 match no
                    // case and skip this check.
                    case 3:
                        roll = rand.Next(0, 17800);
                        if (roll == 5)
                        {
                            if (!lev_up)
                            {
                                lev_up = true;
                                _Card.DrawCard(offScreenGraphics, card_x, card_y, card_c);
                                onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(card_x, card_y, 84, 102), new Rectangle(card_x, card_y, 84, 102), GraphicsUnit.Pixel);
                            }
                            card_c.Stats[1] = 3;
                            exist = true;
                            milestone_kind = 1;
                            System.Threading.Thread n = new System.Threading.Thread(Milestone);
                            n.Start();
                            n.Join();
                        }
                        break;
                }
                // Check Phys Def
                xp_hold = _Draw.XP_to_VStat(card_c.PhysXP);
                // Same steps as the Power check: save the old visual stat, add PhysXP_p, cap with
                // Max_Xp(vis_stats[2]), and show kind 3 when the visual stat rises.
                card_c.PhysXP = card_c.PhysXP + card_c.PhysXP_p;
                mx_xp = _Draw.Max_Xp(vis_stats[2]);
                if (card_c.PhysXP > mx_xp)
                    card_c.PhysXP = mx_xp;
                if (_Draw.XP_to_VStat(card_c.PhysXP) > xp_hold)
                {
                    if (!lev_up)
                    {
                        lev_up = true;
                        _Card.DrawCard(offScreenGraphics, card_x, card_y, card_c);
                        onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(card_x, card_y, 84, 102), new Rectangle(card_x, card_y, 84, 102), GraphicsUnit.Pixel);
                    }
                    exist = true;
                    milestone_kind = 3;
                    System.Threading.Thread n = new System.Threading.Thread(Milestone);
                    n.Start();
                    n.Join();
                }
                // Check Mag Def
                xp_hold = _Draw.XP_to_VStat(card_c.MagXP);
                // Magical defense follows the same pattern with MagXP_p, the cap from vis_stats[3]
                // and message kind 4.
                card_c.MagXP = card_c.MagXP + card_c.MagXP_p;
                mx_xp = _Draw.Max_Xp(vis_stats[3]);
                if (card_c.MagXP > mx_xp)
                    card_c.MagXP = mx_xp;
                if (_Draw.XP_to_VStat(card_c.MagXP) > xp_hold)
                {
                    if (!lev_up)
                    {
                        lev_up = true;
                        _Card.DrawCard(offScreenGraphics, card_x, card_y, card_c);
                        onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(card_x, card_y, 84, 102), new Rectangle(card_x, card_y, 84, 102), GraphicsUnit.Pixel);
                    }
                    exist = true;
                    milestone_kind = 4;
                    System.Threading.Thread n = new System.Threading.Thread(Milestone);
                    n.Start();
                    n.Join();
                }

                // The updated card is written back to slot card of Y_Cardsb after all four checks.
                Y_Cardsb[card] = card_c;

                // Update at the end of the card
                if (exist)
                {
                    // exist is cleared so that the next card flashes only if it has milestones of
                    // its own.
                    exist = false;
                    // Animate card flashing.
                    bool flash_finished = false,
                        flash_card = true; // loop again if there are other milestones.
                    // flash_stepper is the frame counter handed to Flash_Image and restarts at 0
                    // for each pass.
                    flash_stepper = 0;
                    mcard_graphics.Clear(BackColor);
                    // The card is copied in three strips: rows 0–1 and 100–101 are only 80 wide,
                    // starting 2 pixels in, and rows 2–99 are the full 84. This leaves the four 2
                    // by 2 corners in the back colour.
                    mcard_graphics.DrawImage(offScreenBitmap, 2, 0, new Rectangle(card_x + 2, card_y, 80, 2), GraphicsUnit.Pixel);
                    mcard_graphics.DrawImage(offScreenBitmap, 0, 2, new Rectangle(card_x, card_y + 2, 84, 98), GraphicsUnit.Pixel);
                    mcard_graphics.DrawImage(offScreenBitmap, 2, 100, new Rectangle(card_x + 2, card_y + 100, 80, 2), GraphicsUnit.Pixel);
                    // The loop runs two passes. The first flashes the copied card. When it ends,
                    // the card is redrawn with DrawCard_g from card_c and a second flash runs. The
                    // loop stops when the second pass reports finished, with one frame about every
                    // 100 ms.
                    while (!flash_finished)
                    {
                        flash_finished = _Duel.Flash_Image(mcard_graphics, mcard_bitmap, true, flash_stepper);
                        flash_stepper++;
                        if (flash_finished)
                        {
                            if (flash_card)
                            {
                                mcard_graphics.Clear(BackColor);
                                _Card.DrawCard_g(mcard_graphics, card_c);
                                flash_stepper = 0;
                                flash_card = false;
                                flash_finished = false;
                            }
                        }
                        // Apply ui
                        offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(card_x, card_y, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
                        onScreenGraphics.DrawImage(offScreenBitmap, card_x, card_y, new Rectangle(card_x, card_y, 84, 102), GraphicsUnit.Pixel);
                        System.Threading.Thread.Sleep(100);
                    }
                    // Re-draw card on card_layer
                    Update_CardLayer(card);
                }
            }
            #endregion
        }
        /// <summary>
        /// Redraws the given user card and the ones that follow it on the card layer.
        /// </summary>
        /// <param name="card">Index of the updated card.</param>
        private void Update_CardLayer(int card)
        {
            // 66 × (card + 1) gives the same rows as Check_Upgrades: card 2 is drawn at y 198.
            _Card.DrawCard(card_layer, 631, 66 * (card + 1), Y_Cards[card]);
            // Rows match Check_Upgrades (66 per slot from 66). The cards below overlap this one,
            // so they are drawn again over it; card 4 has none below.
            switch (card)
            {
                case 0: _Card.DrawCard(card_layer, 631, 132, Y_Cards[1]); 
                    _Card.DrawCard(card_layer, 631, 198, Y_Cards[2]); 
                    _Card.DrawCard(card_layer, 631, 264, Y_Cards[3]); 
                    _Card.DrawCard(card_layer, 631, 330, Y_Cards[4]);
                    break;
                case 1: _Card.DrawCard(card_layer, 631, 198, Y_Cards[2]); 
                    _Card.DrawCard(card_layer, 631, 264, Y_Cards[3]); 
                    _Card.DrawCard(card_layer, 631, 330, Y_Cards[4]);
                    break;
                case 2: _Card.DrawCard(card_layer, 631, 264, Y_Cards[3]); 
                    _Card.DrawCard(card_layer, 631, 330, Y_Cards[4]);
                    break;
                case 3: _Card.DrawCard(card_layer, 631, 330, Y_Cards[4]);
                    break;
            }
            // The full card layer is blended over the back buffer, and the whole frame is then
            // copied to the screen.
            offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
        }
        /// <summary>
        /// Fades in and out the milestone message milestone_kind next to card milestone_card.
        /// </summary>
        private void Milestone()
        {
           // Aux bitmap variables
           int ga_x = 0, ga_y = 0; // Aux
           // ga_x and ga_y stay 0, so the message block is always built from the top-left of Aux.
           int bg_x = 0, bg_y = 0; // Image source
           int len_x = 0;
           string m_text = "";
           // Card origin - Background origin:
           //// 630 - 503
           //// 566 - 439
           //// 538 - 411
           //// 604 - 477
           //// 612 - 485
           // block 208*40
           // Background pick
           switch (milestone_card)
           {
               // Each row is the card's y plus 31. Card 0 sits at 66, so its message is at 97;
               // card 4 sits at 330, so its message is at 361.
               case 0:  bg_y = 97; break;
               case 1:  bg_y = 163; break;
               case 2:  bg_y = 229; break;
               case 3:  bg_y = 295; break;
               case 4:  bg_y = 361; break;
           }
           // Background block width size
           switch (milestone_kind)
           {
               // len_x is the block width for each message. Adding it to bg_x below always gives
               // 619; for example, Power is 503 + 116 and Type Downgrade is 411 + 208. Every block
               // therefore ends 12 pixels left of the card column at 631.
               case 0:
                   len_x = 116;
                   m_text = "Power+1";
                   break;
               case 1:
                   len_x = 180;
                   m_text = "Type Upgrade";
                   break;
               case 2:
                   len_x = 208;
                   m_text = "Type Downgrade";
                   break;
               case 3:
                   len_x = 142;
                   m_text = "Phys Def+1";
                   break;
               case 4:
                   len_x = 134;
                   m_text = "Mag Def+1";
                   break;
           }
            // Background pick
            switch (milestone_kind)
            {
                case 0:
                    bg_x = 503;
                    break;
                case 1:
                    bg_x = 439;
                    break;
                case 2:
                    bg_x = 411;
                    break;
                case 3:
                    bg_x = 477;
                    break;
                case 4:
                    bg_x = 485;
                    break;
            }

            // The block is built once in Aux: the background under it, then a message window and
            // the text. Each fade frame then blends the finished block at a new alpha.
            Aux.DrawImage(BackgroundBitmap, ga_x, ga_y, new Rectangle(bg_x, bg_y, len_x, 40), GraphicsUnit.Pixel);
            _Draw.Message_Window(Aux, 0, 0, len_x, 40);
            _Draw.Text(Aux, m_text, 12, 12, 2, false);
            // Fade in over 8 frames, 100 ms apart, with alpha 31 × (i + 1), from 31 up to 248.
            // Each frame first restores the background and the card layer under the block, so the
            // alphas never pile up.
            for (int i = 0; i < 8; i++)
            {
                offScreenGraphics.DrawImage(BackgroundBitmap, bg_x, bg_y, new Rectangle(bg_x, bg_y, len_x, 40), GraphicsUnit.Pixel);
                offScreenGraphics.DrawImage(card_bitmap, new Rectangle(bg_x, bg_y, len_x, 40), bg_x, bg_y, len_x, 40, GraphicsUnit.Pixel, ia);
                _Draw.DrawAlpha(offScreenGraphics, Aux, (31 * (i + 1)), bg_x, bg_y, len_x, 40);
                onScreenGraphics.DrawImage(offScreenBitmap, bg_x, bg_y, new Rectangle(bg_x, bg_y, len_x, 40), GraphicsUnit.Pixel);
                System.Threading.Thread.Sleep(100);
            }
            // The message holds for 500 ms. It then fades out over 9 frames, 200 ms apart, with
            // alpha 248 down to 0. The last frame leaves only the background and the card layer,
            // erasing the block. In total 800 + 500 + 1800 = 3100 ms, during which Check_Upgrades
            // waits in Join.
            System.Threading.Thread.Sleep(500);
            for (int i = 8; i > -1; i--)
            {
                offScreenGraphics.DrawImage(BackgroundBitmap, bg_x, bg_y, new Rectangle(bg_x, bg_y, len_x, 40), GraphicsUnit.Pixel);
                offScreenGraphics.DrawImage(card_bitmap, new Rectangle(bg_x, bg_y, len_x, 40), bg_x, bg_y, len_x, 40, GraphicsUnit.Pixel, ia);
                _Draw.DrawAlpha(offScreenGraphics, Aux, (31 * i), bg_x, bg_y, len_x, 40);
                onScreenGraphics.DrawImage(offScreenBitmap, bg_x, bg_y, new Rectangle(bg_x, bg_y, len_x, 40), GraphicsUnit.Pixel);
                System.Threading.Thread.Sleep(200);
            }
        }

        /// <summary>
        /// End of the match.
        /// 
        /// type 1, choice 0: draw the end of duel window
        /// type 1, choice 1: next match
        /// type 1, choice 2: save the cards and leave
        /// 
        /// type 0, choice 0: ask for saving the duel history
        /// type 0, choice 1: save the duel history
        /// type 0, choice 2: leave
        /// </summary>
        /// <param name="type">1: end of duel window,
        ///     0: saving of the duel history.</param>
        /// <param name="choice">Option within the given type.</param>
        private void End_Duel(int type, int choice)
        {
            // next and end defer NextDuel and Leave until the switches are done, so any drawing or
            // saving in the chosen case happens first.
            bool end = false, next = false;
            // Parent window 7
            if (type == 1)
                switch (choice)
                {
                    // Choice -1 matches a case but does nothing; with type 1, neither next nor end
                    // is set.
                    case -1: break;
                    case 0:
                        // The frame is rebuilt from scratch: the background, then the card layer
                        // blended with ia.
                        offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                        offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
                        /* Button graphics*/
                        // Info window
                        if (this.save_dh == -1)
                        {
                            _Draw.Window(card_layer, 1, 11, 12, 238, 36, true);
                            _Draw.Text(card_layer, "Save duel history?", 27, 22, 2, false);
                            offScreenGraphics.DrawImage(card_bitmap, 11, 12, new Rectangle(11, 12, 238, 36), GraphicsUnit.Pixel);
                        }
                        // If another duel is queued, show the next user.
                        if (Main.Queue.Count > 1) { 
                        _Draw.Window(offScreenGraphics, 2, 233, 307, 242, 155, true);
                        _Draw.Text(offScreenGraphics, "Next Duel:", 263, 343, 2, false);
                        _Draw.HorizontalBar(offScreenGraphics, 261, 362, 178, 1);
                        // Username:
                        _Draw.Text(offScreenGraphics, "User: " + Main.Queue[1].User_idS, 263, 376, 2, false);
                        // AVG level:
                        _Draw.Text(offScreenGraphics, "AVG Level: " + Main.Queue[1].skill, 263, 400, 2, false);
                        // wager:
                        string wager = "-";
                        // A wager of 0 or less is shown as "-".
                        if (Main.Queue[1].wager_amount > 0)
                            wager = Main.Queue[1].wager_amount.ToString();
                        _Draw.Text(offScreenGraphics, "Wager: " + wager, 263, 424, 2, false);
                        }
                        // Choice text
                        _Draw.Window(offScreenGraphics, 2, 233, 165, 334, 170, true);
                        _Draw.Text(offScreenGraphics, "End of the duel,", 315, 189, 2, false);
                        _Draw.Text(offScreenGraphics, "choose an option:", 301, 219, 2, false);
                        // draw next button
                        //// It's a drawn button when there are no other matches
                        if (Main.Queue.Count < 2)
                        {
                            // Before the button is drawn, info_layer keeps the 140 by 36 area
                            // under it, then the button's 132 by 28 inner area without text. After
                            // the text is drawn, that copy is blended back at alpha 100, which
                            // fades the label.
                            info_layer.DrawImage(offScreenBitmap, 0, 0, new Rectangle(271, 265, 140, 36), GraphicsUnit.Pixel);
                            _Draw.Window(offScreenGraphics, 1, 271, 265, 140, 36, true);

                            info_layer.DrawImage(offScreenBitmap, 4, 4, new Rectangle(275, 269, 132, 28), GraphicsUnit.Pixel);
                            _Draw.Text(offScreenGraphics, "Next duel", 289, 275, 2, false);
                            _Draw.DrawAlpha(offScreenGraphics, info_layer, 100, 271, 265, 140, 36);
                        }
                        else
                        {
                            _Draw.Window(offScreenGraphics, 1, 271, 265, 140, 36, true);
                            _Draw.Text(offScreenGraphics, "Next duel", 289, 275, 2, false);
                        }
                        // draw leave button
                        _Draw.Window(offScreenGraphics, 1, 439, 265, 90, 36, true);
                        _Draw.Text(offScreenGraphics, "Home", 457, 275, 2, false);
                        // Copy to screen:
                        // No animations;
                        onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                        // Window_Type 7 records that the end-of-duel window with the Next duel and
                        // Home buttons is now shown.
                        Window_Type = 7;

                        break;
                        /* End of the options */
                    case 1: next = true; break;
                    case 2: 
                        // The cards are saved before Leave is called once the switches are done.
                        this.SaveCards();
                        end = true; 
                        break;
                }
            // Parent window 0
            if (type == 0)
                switch (choice)
                {
                    case 0:
                        // A dialog with Yes and No buttons, drawn straight into the back buffer
                        // and copied to the screen as a whole.
                        _Draw.Window(offScreenGraphics, 2, 247, 165, 306, 146, true);
                        _Draw.Text(offScreenGraphics, "Save the duel history?", 277, 195, 2, false);
                        // buttons
                        _Draw.Window(offScreenGraphics, 1, 303, 241, 74, 36, true);
                        _Draw.Text(offScreenGraphics, "Yes", 321, 251, 2, false);
                        // buttons
                        _Draw.Window(offScreenGraphics, 1, 423, 241, 74, 36, true);
                        _Draw.Text(offScreenGraphics, "No", 447, 251, 2, false);
                        // Copy to screen:
                        // No animations;
                        onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);

                        // Window_Type 8 records that the history prompt is shown, and intro_fade
                        // is set to -1 for this state.
                        Window_Type = 8;
                        intro_fade = -1;
                        break;
                    case 1:
                        // The history file is written before the confirmation is drawn, so "Duel
                        // history saved" appears only after SaveHistory returns. intro_fade is set
                        // to -2 for the OK state.
                        this.SaveHistory(); intro_fade = -2;
                        // The one button of this state, which a release ends the duel on
                        _Draw.Window(offScreenGraphics, 2, 247, 165, 306, 146, true);
                        _Draw.Text(offScreenGraphics, "Duel history saved", 277, 195, 2, false);
                        _Draw.Window(offScreenGraphics, 1, 363, 255, 74, 36, true);
                        _Draw.Text(offScreenGraphics, "OK", 389, 265, 2, false);
                        onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                        break;
                    // Choice 2 leaves without calling SaveCards; only type 1 choice 2 saves the
                    // cards.
                    case 2: end = true; break;
                } 
            // NextDuel and Leave are never both requested by one call, since next is set only by
            // type 1 choice 1.
            if (next) 
                NextDuel();
            if (end)
                Leave();
        }
        /// <summary>
        /// Creates a file with this match's info.
        /// </summary>
        private void SaveHistory()
        {
            // The folder is an absolute path on the device, under the My Documents folder.
            string path = "\\My Documents\\Tetra Master\\History";
            // Directory.CreateDirectory creates any missing folders on the path and does nothing
            // if they exist.
            System.IO.Directory.CreateDirectory(path);

            GetTime();

            // The name joins s_time parts 0 to 2 with dashes, then a comma, then parts 3 and 4
            // with no separator. For example, parts a, b, c, d, e give a-b-c,de.txt.
            string filename = s_time[0] + "-" + s_time[1] + "-" + s_time[2] + "," + s_time[3] + s_time[4] + ".txt";

            string pathC = string.Format(@"{0}\{1}", path, filename);

            // open the file
            System.IO.StreamWriter file = new System.IO.StreamWriter(pathC);
            
            // date and time
            file.WriteLine("[ " + s_time[0] + "-" + s_time[1] + "-" + s_time[2] + "; " + s_time[3] + ":" + s_time[4] + " ]");
            // Flip
            if (duel_starter)
                file.WriteLine("= User won coin flip");
            else
                file.WriteLine("= Enemy won coin flip");

            // p[0] is the move: owner (0 is the user), card index, card face passed to CardName,
            // then the two board coordinates. p[1] is the attack: the target's owner or -1 for
            // none, the target index, its two coordinates, and 1 in entry 4 when the attacker won.
            int[][] p; // step
            string text;

            bool some_pos = false; // Got do both combo and flip if the first steps == false.

            // Each log entry writes a blank line, a move line, then attack, combo and flip lines
            // or "No possible action", then "End of turn".
            for (int m = 0; m < Log.Count; m++)
            {
                file.WriteLine();
                some_pos = false;
                p = Log[m].Step();
                text = "= ";

                // Move
                if (p[0][0] == 0)
                    text = text + "User moved U." + p[0][1];
                else
                    text = text + "Enemy moved E." + p[0][1];
                // New:
                text = text + " \"" + _Draw.CardName(p[0][2]) + "\" to (";
                // end
                text = text + p[0][3] + "," + p[0][4] + ")";

                // Write
                file.WriteLine(text);

                // reset
                text = "- ";

                // attack
                if (p[1][0] != -1)
                {
                    some_pos = true; // Just in case
                    // The attacker is always the card that just moved, so its label comes from
                    // p[0].
                    if (p[0][0] == 0)
                        text = text + "U." + p[0][1];
                    else
                        text = text + "E." + p[0][1];

                    text = text + " attacked ";

                    // Aimed card
                    if (p[1][0] == 0)
                        text = text + "U." + p[1][1];
                    else
                        text = text + "E." + p[1][1];

                    // end
                    text = text + " at (" + p[1][2] + "," + p[1][3] + ")";
                    // Write
                    file.WriteLine(text);

                    // reset
                    text = "- ";

                    // who won 
                    if (p[1][4] == 1)
                    {
                        // If the attacker won, its side takes the target. Otherwise the other side
                        // takes the attacker, for example "U.3 lost, enemy won U.3".
                        if (p[0][0] == 0)
                            text = text + "U." + p[0][1] + " won, user wins ";
                        else
                            text = text + "E." + p[0][1] + " won, enemy wins ";

                        // aimed card
                        if (p[1][0] == 0)
                            text = text + "U." + p[1][1];
                        else
                            text = text + "E." + p[1][1];
                    }
                    else
                    {
                        if (p[0][0] == 0)
                            text = text + "U." + p[0][1] + " lost, enemy won U." + p[0][1];
                        else
                            text = text + "E." + p[0][1] + " lost, user won E." + p[0][1];
                    }
                    // Write
                    file.WriteLine(text);

                    // Combo
                    if (Log[m].H_combo())
                    {
                        // The combo starts from the card that changed hands in the battle: the
                        // target when the attacker won, otherwise the attacker.
                        text = "- ";
                        // Combo cause
                        if (p[1][4] == 1)
                        {
                            if (p[1][0] == 0) 
                                text = text + "U." + p[1][1];
                            else
                                text = text + "E." + p[1][1];
                        }
                        else
                            if (p[0][0] == 0)
                                text = text + "U." + p[0][1];
                            else
                                text = text + "E." + p[0][1];

                        text = text + " combo flipped: ";

                        int counter = 0, total = 0;
                        // Each of the 7 rows is either empty (column 0 is -1) or holds the owner
                        // in column 1 and the card index in column 2.
                        int[,] a_c = Log[m].Combo_Steps(); // return [7]
                        // get the number of true
                        for (int k = 0; k < 7; k++)
                            if (a_c[k, 0] != -1)
                                total++;
                        for (int k = 0; k < 7; k++)
                        {
                            if (a_c[k, 0] != -1)
                            {
                                if (a_c[k, 1] == 0)
                                    text = text + "U." + a_c[k, 2];
                                else
                                    text = text + "E." + a_c[k, 2];
                                counter++;
                                // Separators depend on the count of filled rows. Two give "U.1 and
                                // E.2"; three give "U.1, E.2 and E.4", with no comma before the
                                // last name.
                                if (counter < total)
                                {
                                    if (total == 2)
                                        text = text + " and ";
                                    else if (counter < total - 1)
                                        text = text + ", ";
                                    else
                                        text = text + " and ";
                                }
                                // Setting k to 8 ends the loop right after the last filled row.
                                if (counter == total)
                                    k = 8;
                            }
                        }
                        // WriteLine
                        file.WriteLine(text);
                    }
                }
                // Check if a flip happened.
                if (Log[m].H_flipped())
                { 
                    some_pos = true;
                    text = "- ";
                        // The card credited with the flip is chosen this way: with no attack, the
                        // card that moved; when the attacker won, the attacker; when it lost, the
                        // target.
                        if (p[1][0] == -1)
                            if (p[0][0] == 0)
                                text = text + "U." + p[0][1];
                            else
                                text = text + "E." + p[0][1];
                        else
                            if (p[1][4] == 1)
                                if (p[0][0] == 0)
                                    text = text + "U." + p[0][1];
                                else
                                    text = text + "E." + p[0][1];
                            else
                                    if (p[1][0] == 0)
                                        text = text + "U." + p[1][1];
                                    else
                                        text = text + "E." + p[1][1];

                    text = text + " flipped: ";
                    // flip steps
                    int counter = 0, total = 0;
                    int[,] a_f = Log[m].Flip_Steps();
                    for (int k = 0; k < 8; k++)
                        if (a_f[k, 0] != -1)
                            total++;
                    for (int k = 0; k < 8; k++)
                    {
                        if (a_f[k, 0] != -1)
                        {
                            if (a_f[k, 1] == 0)
                                text = text + "U." + a_f[k, 2];
                            else
                                text = text + "E." + a_f[k, 2];
                            counter++;
                            if (counter < total)
                            {
                                // Unlike the combo list, three or more names put ", and " before
                                // the last, as in "U.1, U.2, and E.0".
                                if (total == 2)
                                    text = text + " and ";
                                else if (counter < total - 1)
                                    text = text + ", ";
                                else
                                    text = text + ", and ";
                            }
                            if (counter == total)
                                k = 8;
                        }
                    }
                    // Write
                    file.WriteLine(text);
                }
                // some_pos stays false only when the turn had neither an attack nor a flip.
                if (!some_pos)
                {
                    text = "- No possible action";
                    // Write
                    file.WriteLine(text);
                }
                // End
                text = "- End of turn";
                // Write
                file.WriteLine(text);
            }
            file.WriteLine();
            // The final score line uses end_stat[0] for the user and end_stat[1] for the enemy.
            text = "= User: " + end_stat[0].ToString() + ", Enemy: " + end_stat[1].ToString();
            file.WriteLine(text);
            text = "= End of log =";
            file.WriteLine(text);

            // Close flushes the buffered lines to the file.
            file.Close();
        }
        /// <summary>
        /// Draws the enemy's cards for selection; the chosen card is shown with its info.
        /// </summary>
        /// <param name="card">Chosen card, -1 for none.</param>
        private void First_Select(int card)
        {
            // Sent the new background
            offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
         
            // With a card chosen, the help window asks the user to drag right. The chosen card is
            // left out of the card layer and drawn separately, so it can move on its own later.
            if (card != -1)
            {
                _Draw.Window(offScreenGraphics, 1, 269, 28, 262, 40, true);
                _Draw.HorizontalBar(offScreenGraphics, 269, 22, 262, 2);
                _Draw.WindowName(offScreenGraphics, 281, 16, Constants.WindowNames.help);
                _Draw.Text(offScreenGraphics, "Drag right to choose", 281, 40, 2, false);
                // Clear and fill with back-color
                System.Drawing.Brush g = new System.Drawing.SolidBrush(this.BackColor);
                // The enemy column, 84 wide at x 85 from y 66 to 432, is cleared so that redrawn
                // cards leave no trace of the last selection.
                card_layer.FillRectangle(g, new Rectangle(85, 66, 84, 366));
                g.Dispose();
                // Redraw all cards in the new rol
                for (int i = 0; i < 5; i++)
                    if (i != card)
                        _Card.DrawCard(card_layer, 85, y_p[i], E_Cards[i]);
                // Copy card layer to background
                offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);

                // Now, the user cards.
                mcard_graphics.Clear(BackColor);
                // Draw the selected card in the beginning
                _Card.DrawCard_g(mcard_graphics, (E_Cards[card]));
                // Show info next to it
                info_layer.Clear(BackColor);
                _Draw.Window(info_layer, 2, 0, 4, 212, 96, true);
                _Draw.WindowName(info_layer, 24, 0, Constants.WindowNames.info);
                _Draw.Text(info_layer, _Draw.CardName((E_Cards[card]).CardFace), 18, 22, 2, false);
                // NO is shown one-based: CardFace 0 prints NO:1.
                string str = "NO:" + ((E_Cards[card]).CardFace + 1);
                _Draw.Text(info_layer, str, 18, 44, 2, false);
                // Stock
                _Draw.Text(info_layer, "Stock:", 18, 66, 2, false);
                // The stock count comes from Main.Stock_Check for the chosen card's face.
                _Draw.Text(info_layer, Main.Stock_Check((E_Cards[card]).CardFace).ToString(), 98, 66, 2, false);
                // 
                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(85, y_p[card], 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
                offScreenGraphics.DrawImage(info_bitmap, new Rectangle(189, y_p[card], 212, 100), 0, 0, 212, 100, GraphicsUnit.Pixel, ia);
            }
            else
            {
                // Just fill a background cards.
                System.Drawing.Brush g = new System.Drawing.SolidBrush(this.BackColor);
                // Without a selection, all five enemy cards are redrawn in the column and no help
                // or info window is shown.
                card_layer.FillRectangle(g, new Rectangle(85, 66, 84, 366));
                g.Dispose();
                // Redraw all cards in the new rol
                for (int i = 0; i < 5; i++)
                        _Card.DrawCard(card_layer, 85, y_p[i], E_Cards[i]);
                // Copy card layer to background
                offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
            }
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
        }
        /// <summary>
        /// Moves the chosen card and its info window into place, then asks for acceptance.
        /// </summary>
        /// <param name="move">Horizontal offset of the dragged card.</param>
        private void Post_Actions2(int move)
        {
            // cards_pos[0, i] holds the card's x and y for frame i, and cards_pos[1, i] holds the
            // same for the info window, over 4 frames.
            int[, ,] cards_pos = new int[2, 4, 2];
            int speed = 0, step = 0;
            // For any wager_t other than 1, 3 or 4, speed and step stay 0, so the card is redrawn
            // where it was dragged in every frame.
            switch (wager_t)
            {
                // The card moves a quarter of the distance each frame. If y_p[s_card] were 66,
                // step is (198 − 66) / 4 = 33, giving rows 99, 132, 165 and 198.
                case 1: // User owns;
                    // x step: card.X + speed*step;
                    //      from 85 to 269;
                    //      from 189 to 273;
                    speed = (273 - move) / 4;
                    // y step: card.Y - speed*step
                    //      from yp to 198;
                    step = (198 - y_p[s_card]) / 4;
                    break;
                case 3:
                case 4:
                    // x step: card.X + speed*step
                    //      from 85 to 266;
                    speed = (266 - move) / 4;
                    // y step: card.Y + step, toward the middle as in type 1
                    //      from y_p to 211;
                    step = (211 - y_p[s_card]) / 4;
                    break;
            }
            // X
            for (int i = 0; i < 4; i++)
            {
                // X
                cards_pos[0, i, 0] = 85 + move + speed * (i + 1);
                // Y
                cards_pos[0, i, 1] = y_p[s_card] + step * (i + 1);
            }
            // Now magicrons
            // Recycle
            speed = (294 - (189 + move)) / 4;
            // The info window rises toward y 56. From row 264, step is 52, giving 212, 160, 108
            // and 56.
            step = (y_p[s_card] - 56) / 4;
            for (int i = 0; i < 4; i++)
            {
                // X
                cards_pos[1, i, 0] = 189 + move + speed * (i + 1);
                // Y
                cards_pos[1, i, 1] = y_p[s_card] - step * (i + 1);
            }
            // Clear Card Selection
            System.Drawing.Brush g = new System.Drawing.SolidBrush(BackColor);
            // This clears the help window that First_Select drew (the bar and name from y 16, the
            // window from 28 to 68) before the card layer is blended in again.
            card_layer.FillRectangle(g, new Rectangle(269, 16, 262, 52));
            g.Dispose();
            // Animated movement
            for (int i = 0; i < 4; i++)
            {
                // Apply background
                offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                // Fix current card layer
                offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
                // Add Magicron
                offScreenGraphics.DrawImage(info_bitmap, new Rectangle(cards_pos[1, i, 0], cards_pos[1, i, 1], 212, 100), 0, 0, 212, 100, GraphicsUnit.Pixel, ia);
                // Apply chosen card
                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(cards_pos[0, i, 0], cards_pos[0, i, 1], 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                System.Threading.Thread.Sleep(100);
            }
            // Ask for agreement
            _Draw.Window(offScreenGraphics, 2, 302, 319, 196, 103, true);
            _Draw.Text(offScreenGraphics, "Accept?", 355, 341, 2, false);
            // The Accept? dialog is drawn after the last frame, so it covers the moved card and
            // window where they overlap.
            _Duel.Card_opt(offScreenGraphics, Select.Normal);
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
            // Window_Type 6 records that the Accept? dialog is now shown.
            Window_Type = 6;
        }
    }
}
