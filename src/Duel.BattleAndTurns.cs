/*
 * Runs a duel's turns on timers. duel_actionT steps one battle through the frame counter
 * battle_action: it draws the attacker and defender sliding together, an explosion and falling HP
 * on the Aux layer, then picks a winner and collects combo and flip candidates, handing off to the
 * flash timer or to Turn_Timer. Each Turn_Timer tick does one of three things: it runs
 * After_Action for a card the computer has just placed, passes the turn through Switch_Turns, or,
 * once all ten cards are on the board, counts owners, shows the result and calls Post_Actions.
 * Switch_Turns logs the finished step and then either places a random enemy card in a random empty
 * cell, setting enemy_action for the next Turn_Timer tick, or gives input back to the player.
 * Post_Actions slides every card back to its hand and settles the wager. Frames are built on
 * offScreenGraphics and copied through onScreenGraphics, with card_layer and mcard_graphics used
 * as layers and a scratch card.
 */
namespace Tetra_Master
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;
    using static Tetra_Master.Resources.Constants;
    using Tetra_Master.Settings;

    /// <summary>
    /// The duel class.
    /// </summary>
    public partial class Duel : Form
    {
        /// <summary>
        /// The duel_action t_ tick.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void duel_actionT_Tick(object sender, EventArgs e)
        {
            // Clear auxiliary layer
            Aux.Clear(BackColor);
            // Aux covers only the 342x414 board area whose top-left corner sits at (224,33) on the
            // form. The background is therefore copied from that offset to (0,0), and every grid
            // position below is shifted by -224 and -33 so it lands in Aux coordinates.
            Aux.DrawImage(BackgroundBitmap, new Rectangle(0, 0, 342, 414), new Rectangle(224, 33, 342, 414), GraphicsUnit.Pixel);

            // Draw all cards (minus active cards)
            for (int i = 0; i < 16; i++)
            {
                // The attacker (dueling_card) and defender (duel_chosen) are left out here because
                // the phases below redraw them with slide offsets or HP bars. Drawing them here as
                // well would leave an unmoved copy under the moving one.
                if (grid_objects[i] != null && i != dueling_card && i != duel_chosen)
                {
                    // Draw card in grid
                    int row = i / 4;
                    // Grid cells are numbered 0 to 15 row by row. For example, cell 9 gives row 2
                    // and col 9 - 8 = 1, which selects grid_x[1] and grid_y[2].
                    int col = i - (row * 4);
                    int x = grid_x[col] - 224;
                    int y = grid_y[row] - 33;

                    // A grid_objects entry is a string whose first character names the hand and
                    // whose third character is a one-digit index into that hand, the format
                    // Switch_Turns builds with "e_" + c. Entries whose first character is neither
                    // "e" nor "y" match no case and are not drawn here.
                    int id = int.Parse(grid_objects[i].Substring(2, 1));
                    switch (grid_objects[i].Substring(0, 1))
                    {
                        case "e":
                            // Enemy card
                            _Card.DrawCard(mcard_graphics, 0, 0, E_Cards[id].Ownership, E_Cards[id].CardFace, E_Cards[id].Stats, E_Cards[id].Arrows);
                            Aux.DrawImage(mcard_bitmap, x, y);
                            break;
                        case "y":
                            // User card
                            _Card.DrawCard(mcard_graphics, 0, 0, Y_Cards[id].Ownership, Y_Cards[id].CardFace, Y_Cards[id].Stats, Y_Cards[id].Arrows);
                            Aux.DrawImage(mcard_bitmap, x, y);
                            break;
                    }
                }
            }

            // Update cards involved in combat
            if (battle_action > 20)
            {
                // Draw Defender
                int row = duel_chosen / 4;
                int col = duel_chosen - (row * 4);
                int x1 = grid_x[col] - 224;
                int y1 = grid_y[row] - 33;

                _Card.DrawCard(mcard_graphics, 0, 0, Defender.Ownership, Defender.CardFace, Defender.Stats, Defender.Arrows);

                // Update HP if duel is over
                if (battle_action == 21)
                {
                    // On tick 21 the HP bar shows the last frame of the drop animation,
                    // hp_drop[...,9]. On tick 22 the cards are drawn without any HP overlay.
                    _Duel.Duel_HP(mcard_graphics, hp_drop[1, 9]);
                }

                Aux.DrawImage(mcard_bitmap, x1, y1);

                // Draw Attacker
                row = dueling_card / 4;
                col = dueling_card - (row * 4);
                int x2 = grid_x[col] - 224;
                int y2 = grid_y[row] - 33;

                _Card.DrawCard(mcard_graphics, 0, 0, Attacker.Ownership, Attacker.CardFace, Attacker.Stats, Attacker.Arrows);

                // Update HP if duel is over
                if (battle_action == 21)
                {
                    _Duel.Duel_HP(mcard_graphics, hp_drop[0, 9]);
                }

                Aux.DrawImage(mcard_bitmap, x2, y2);
            }

            // Draw card slide
            if (battle_action < 3)
            {
                // Defender original hp
                int row = duel_chosen / 4;
                int col = duel_chosen - (row * 4);
                int x1 = grid_x[col] - 224;
                int y1 = grid_y[row] - 33;

                _Card.DrawCard(mcard_graphics, 0, 0, Defender.Ownership, Defender.CardFace, Defender.Stats, Defender.Arrows);
                // def_max and att_max are the HP values shown before any damage, and they stay on
                // the cards through the slide phase as well.
                _Duel.Duel_HP(mcard_graphics, def_max);
                Aux.DrawImage(mcard_bitmap, x1, y1);

                // Attacker original hp
                row = dueling_card / 4;
                col = dueling_card - (row * 4);
                int x2 = grid_x[col] - 224;
                int y2 = grid_y[row] - 33;
                
                _Card.DrawCard(mcard_graphics, 0, 0, Attacker.Ownership, Attacker.CardFace, Attacker.Stats, Attacker.Arrows);
                _Duel.Duel_HP(mcard_graphics, att_max);
                Aux.DrawImage(mcard_bitmap, x2, y2);
            }
            else if (battle_action < 11)
            {
                // Slide Cards
                int step = battle_action - 3;

                // Defender original hp
                int row = duel_chosen / 4;
                int col = duel_chosen - (row * 4);
                int x1 = grid_x[col] - 224 + duel_movement[1, step, 0];
                int y1 = grid_y[row] - 33 + duel_movement[1, step, 1];

                _Card.DrawCard(mcard_graphics, 0, 0, Defender.Ownership, Defender.CardFace, Defender.Stats, Defender.Arrows);
                _Duel.Duel_HP(mcard_graphics, def_max);
                Aux.DrawImage(mcard_bitmap, x1, y1);

                // Attacker original hp
                row = dueling_card / 4;
                col = dueling_card - (row * 4);
                int x2 = grid_x[col] - 224 + duel_movement[0, step, 0];
                int y2 = grid_y[row] - 33 + duel_movement[0, step, 1];

                _Card.DrawCard(mcard_graphics, 0, 0, Attacker.Ownership, Attacker.CardFace, Attacker.Stats, Attacker.Arrows);
                _Duel.Duel_HP(mcard_graphics, att_max);
                Aux.DrawImage(mcard_bitmap, x2, y2);

                // Draw explosion
                int x3, y3;

                // The explosion's x comes from the slid positions. When x2 equals x1 the cards
                // share a column, and the explosion uses the attacker's column at grid_x - 222,
                // which is 2 px into Aux. Otherwise it uses the left-hand card's column at grid_x
                // - 179, which is grid_x - 224 + 45.
                if (x2 == x1)
                {
                    row = dueling_card / 4;
                    col = dueling_card - (row * 4);
                    x3 = grid_x[col] - 222;
                }
                else if (x2 < x1)
                {
                    row = dueling_card / 4;
                    col = dueling_card - (row * 4);
                    x3 = grid_x[col] - 179;
                }
                else
                {
                    row = duel_chosen / 4;
                    col = duel_chosen - (row * 4);
                    x3 = grid_x[col] - 179;
                }

                // The y is chosen the same way. An equal y uses the attacker's row at grid_y - 24,
                // which is grid_y - 33 + 9. Otherwise the upper card's row is used at grid_y + 28,
                // which is grid_y - 33 + 61.
                if (y2 == y1)
                {
                    row = dueling_card / 4;
                    y3 = grid_y[row] - 24;
                }
                else if (y2 < y1)
                {
                    row = dueling_card / 4;
                    y3 = grid_y[row] + 28;
                }
                else
                {
                    row = duel_chosen / 4;
                    y3 = grid_y[row] + 28;
                }

                // The same slide step (0 to 7) is passed as the explosion's frame index, drawn on
                // Aux over the two cards.
                _Duel.explosion(Aux, AuxBitmap, x3, y3, step);
            }
            else if (battle_action < 21)
            {
                // hp drop animation
                int step = battle_action - 11;

                // Defender original hp
                int row = duel_chosen / 4;
                int col = duel_chosen - (row * 4);
                int x1 = grid_x[col] - 224;
                int y1 = grid_y[row] - 33;

                _Card.DrawCard(mcard_graphics, 0, 0, Defender.Ownership, Defender.CardFace, Defender.Stats, Defender.Arrows);
                _Duel.Duel_HP(mcard_graphics, hp_drop[1, step]);
                Aux.DrawImage(mcard_bitmap, x1, y1);

                // Attacker original hp
                row = dueling_card / 4;
                col = dueling_card - (row * 4);
                int x2 = grid_x[col] - 224;
                int y2 = grid_y[row] - 33;

                _Card.DrawCard(mcard_graphics, 0, 0, Attacker.Ownership, Attacker.CardFace, Attacker.Stats, Attacker.Arrows);
                _Duel.Duel_HP(mcard_graphics, hp_drop[0, step]);
                Aux.DrawImage(mcard_bitmap, x2, y2);

                // The sleep blocks the UI thread, adding 50 ms to each of these ten ticks and
                // slowing the HP drop.
                Thread.Sleep(50);
            }
            else
            {
                // Check results and stop timer
                if (battle_action == 21)
                {
                    // Only a strictly higher attacker HP wins. On equal HP the else branch makes
                    // the defender the winner: with Attacker_hp 40 and Defender_hp 40, duel_chosen
                    // is stored as the winner.
                    if (Attacker_hp > Defender_hp)
                    {
                        // Attacker won
                        now_step.Duel_Result(1);

                        // Battle_Results[X,0] 
                        // X = 0; Winner grid space, X = 1; Loser grid space
                        Battle_Results[0, 0] = dueling_card;
                        Battle_Results[1, 0] = duel_chosen;

                        // Battle_Results[X,1] 
                        // X = 0; Winner type, X = 1; Loser type
                        // 0 = user, 1 = enemy 
                        if (grid_objects[dueling_card].Substring(0, 1) == "e")
                        {
                            Battle_Results[0, 1] = 1;
                        }
                        else
                        {
                            Battle_Results[0, 1] = 0;
                        }

                        if (grid_objects[duel_chosen].Substring(0, 1) == "e")
                        {
                            Battle_Results[1, 1] = 1;
                        }
                        else
                        {
                            Battle_Results[1, 1] = 0;
                        }

                        // Battle_Results[X,2]
                        // X = 0; Winner ID, X = 1; Loser ID
                        Battle_Results[0, 2] = int.Parse(grid_objects[dueling_card].Substring(2, 1));
                        Battle_Results[1, 2] = int.Parse(grid_objects[duel_chosen].Substring(2, 1));

                        // An attacking winner gains only PowerXP_p, +5, whatever its Stats[1]. A
                        // winning defender instead gains XP according to its Stats[1], in the else
                        // branch.
                        if (Battle_Results[0, 1] == 0)
                        {
                            // Update User XP win
                            Y_Cards[Battle_Results[0, 2]].PowerXP_p += 5;
                        }
                        else
                        {
                            // Update Enemy XP win
                            E_Cards[Battle_Results[0, 2]].PowerXP_p += 5;
                        }
                    }
                    else
                    {
                        // Defender won
                        // Battle_Results[X,0] 
                        // X = 0; winner space, X = 1; loser space
                        now_step.Duel_Result(0);
                        Battle_Results[0, 0] = duel_chosen;
                        Battle_Results[1, 0] = dueling_card;

                        // Battle_Results[X,1] 
                        // X = 0; winner type, X = 1; loser type
                        // 0 = user, 1 = enemy 
                        if (grid_objects[duel_chosen].Substring(0, 1) == "e")
                        {
                            Battle_Results[0, 1] = 1;
                        }
                        else
                        {
                            Battle_Results[0, 1] = 0;
                        }

                        if (grid_objects[dueling_card].Substring(0, 1) == "e")
                        {
                            Battle_Results[1, 1] = 1;
                        }
                        else
                        {
                            Battle_Results[1, 1] = 0;
                        }

                        // Battle_Results[X,2]
                        // X = 0; winner id, X =1; loser id
                        Battle_Results[0, 2] = int.Parse(grid_objects[duel_chosen].Substring(2, 1));
                        Battle_Results[1, 2] = int.Parse(grid_objects[dueling_card].Substring(2, 1));

                        if (Battle_Results[0, 1] == 0)
                        {
                            // Update User XP win
                            switch (Y_Cards[Battle_Results[0, 2]].Stats[1])
                            {
                                case 0:
                                    // Physical
                                    Y_Cards[Battle_Results[0, 2]].PhysXP_p += 5;
                                    break;
                                case 1:
                                    // Magical
                                    Y_Cards[Battle_Results[0, 2]].MagXP_p += 5;
                                    break;
                                case 2:
                                    // Physical and magical
                                    Y_Cards[Battle_Results[0, 2]].PhysXP_p += 3;
                                    Y_Cards[Battle_Results[0, 2]].MagXP_p += 3;
                                    break;
                                case 3:
                                    // All
                                    Y_Cards[Battle_Results[0, 2]].PowerXP_p += 4;
                                    Y_Cards[Battle_Results[0, 2]].PhysXP_p += 4;
                                    Y_Cards[Battle_Results[0, 2]].MagXP_p += 4;
                                    break;
                            }
                        }
                        else
                        {
                            // Update Enemy XP win
                            switch (E_Cards[Battle_Results[0, 2]].Stats[1])
                            {
                                case 0:
                                    // Physical
                                    E_Cards[Battle_Results[0, 2]].PhysXP_p += 5;
                                    break;
                                case 1:
                                    // Magical
                                    E_Cards[Battle_Results[0, 2]].MagXP_p += 5;
                                    break;
                                case 2:
                                    // Physical and magical
                                    E_Cards[Battle_Results[0, 2]].PhysXP_p += 3;
                                    E_Cards[Battle_Results[0, 2]].MagXP_p += 3;
                                    break;
                                case 3:
                                    // All
                                    E_Cards[Battle_Results[0, 2]].PowerXP_p += 4;
                                    E_Cards[Battle_Results[0, 2]].PhysXP_p += 4;
                                    E_Cards[Battle_Results[0, 2]].MagXP_p += 4;
                                    break;
                            }
                        }
                    }

                    // This timer stops and the flash timer starts at frame 0 with flash_type 2.
                    // The tick still falls through to the bottom: battle_action becomes 22 and the
                    // resting board from Aux is copied on screen.
                    duel_actionT.Enabled = false;
                    flash_type = 2;
                    flash_stepper = 0;
                    flash.Enabled = true;
                }
                
                if (battle_action == 22)
                {
                    // step counts the rows filled so far and is the row index for the next entry,
                    // first in combo_cards and later in flip_cards.
                    int step = 0;
                    Settings.BattleCard winner = new Settings.BattleCard();
                    Settings.BattleCard loser = new Settings.BattleCard();

                    // Check for combos and flips
                    int ownind = 0;

                    // populate battle_cards array
                    for (int ij = 0; ij < 7; ij++)
                    {
                        // Only column 0 is reset, because -1 there marks an unused row. The checks
                        // in this method read column 0 alone, so old values in the other columns
                        // of unused rows do not affect them.
                        combo_cards[ij, 0] = -1;
                        flip_cards[ij, 0] = -1;
                    }

                    // flip_cards row 7 is reset too, so up to eight flip rows can be marked. Only
                    // combo rows 0 to 6 are reset.
                    flip_cards[7, 0] = -1;

                    // Get owner value
                    if (Battle_Results[0, 1] == 0)
                    {
                        winner = Y_Cards[Battle_Results[0, 2]];
                    }
                    else
                    {
                        winner = E_Cards[Battle_Results[0, 2]];
                    }

                    // ownind is the current owner of the winning card. Neighbours already owned by
                    // that side are left out of both the combo list and the flip list.
                    ownind = winner.Ownership;

                    if (Battle_Results[1, 1] == 0)
                    {
                        loser = Y_Cards[Battle_Results[1, 2]];
                    }
                    else
                    {
                        loser = E_Cards[Battle_Results[1, 2]];
                    }

                    // Arrow_to_Space returns eight rows, one per arrow index a. In column 0, -1 is
                    // skipped and any other value is used as a grid cell; column 1 is copied into
                    // column 3 of the combo or flip row.
                    loser_targets = _Duel.Arrow_to_Space(loser);

                    // Get combos
                    for (int a = 0; a < 8; a++)
                    {
                        // A combo candidate is an occupied cell that one of the loser's arrows
                        // points to, other than the winner's own cell. The switch then drops "g"
                        // entries and cards the winner's side already owns.
                        if (loser_targets[a, 0] != -1 && loser_targets[a, 0] != winner.GridPlace && grid_objects[loser_targets[a, 0]] != null)
                        {
                            // Check owner
                            string Value = grid_objects[loser_targets[a, 0]];
                            int iValue = int.Parse(Value.Substring(2, 1));
                            switch (Value.Substring(0, 1))
                            {
                                case "g":
                                    // no chain action for ghost cards
                                    break;
                                case "e":
                                    // Chain logic
                                    if (E_Cards[iValue].Ownership == ownind)
                                    {
                                        break;
                                    }

                                    // store combo data
                                    combo_cards[step, 0] = loser_targets[a, 0];
                                    combo_cards[step, 1] = 1;
                                    combo_cards[step, 2] = iValue;
                                    combo_cards[step, 3] = loser_targets[a, 1];
                                    combo_cards[step, 4] = a;
                                    step++;
                                    break;
                                case "y":
                                    // Chain logic
                                    if (Y_Cards[iValue].Ownership == ownind)
                                    {
                                        break;
                                    }

                                    // store combo data
                                    combo_cards[step, 0] = loser_targets[a, 0];
                                    combo_cards[step, 1] = 0;
                                    combo_cards[step, 2] = iValue;
                                    combo_cards[step, 3] = loser_targets[a, 1];
                                    combo_cards[step, 4] = a;
                                    step++;
                                    break;
                            }
                        }
                    }

                    // step is reset so that flips fill flip_cards from row 0, however many combos
                    // were found.
                    step = 0;
                    winner_targets = _Duel.Arrow_to_Space(winner);
                    for (int a = 0; a < 8; a++)
                    {
                        // Flip candidates come from the winner's arrows, skipping the loser's cell
                        // and empty cells.
                        if (winner_targets[a, 0] != -1 && winner_targets[a, 0] != loser.GridPlace && grid_objects[winner_targets[a, 0]] != null)
                        {
                            // check combo array
                            bool combo_listed = false;
                            // A cell already listed as a combo is not listed again as a flip, so
                            // each neighbour appears in at most one list. For example, if both the
                            // winner's and the loser's arrows point at cell 6, cell 6 is stored
                            // only as a combo.
                            for (int ij = 0; ij < 7; ij++)
                            {
                                if (combo_cards[ij, 0] == winner_targets[a, 0])
                                {
                                    combo_listed = true;
                                }
                            }

                            if (!combo_listed)
                            {
                                // Check owner
                                string Value = grid_objects[winner_targets[a, 0]];
                                int iValue = int.Parse(Value.Substring(2, 1));
                                switch (Value.Substring(0, 1))
                                {
                                    case "g":
                                        // no flip action for ghost cards
                                        break;
                                    case "e":
                                        // Flip logic
                                        if (E_Cards[iValue].Ownership == ownind)
                                        {
                                            break;
                                        }

                                        // store flip data
                                        flip_cards[step, 0] = winner_targets[a, 0];
                                        flip_cards[step, 1] = 1;
                                        flip_cards[step, 2] = iValue;
                                        flip_cards[step, 3] = winner_targets[a, 1];
                                        step++;
                                        break;
                                    case "y":
                                        // Flip logic
                                        if (Y_Cards[iValue].Ownership == ownind)
                                        {
                                            break;
                                        }

                                        // store flip data
                                        flip_cards[step, 0] = winner_targets[a, 0];
                                        flip_cards[step, 1] = 0;
                                        flip_cards[step, 2] = iValue;
                                        flip_cards[step, 3] = winner_targets[a, 1];
                                        step++;
                                        break;
                                }
                            }
                        }
                    }
                    
                    // Update log
                    now_step.Combo(combo_cards);
                    now_step.Flip(flip_cards);

                    // Combos take priority: flash_type 4 is chosen when any combo row exists, even
                    // if flips were found too. The turn ends at once only when both lists are
                    // empty.
                    if (combo_cards[0, 0] != -1)
                    {
                        // Combo action
                        flash_type = 4;
                        flash_stepper = 0;
                        duel_actionT.Enabled = false;
                        flash.Enabled = true;
                    }
                    else if (flip_cards[0, 0] != -1)
                    {
                        // Flip action
                        flash_type = 1;
                        flash_stepper = 0;
                        duel_actionT.Enabled = false;
                        flash.Enabled = true;
                    }
                    else
                    {
                        // Switch Turns
                        enable_switchTurns = true;
                    }
                }
            }

            if (enable_switchTurns)
            {
                // Switch turns
                offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
                // At the end of the turn, card_bitmap is composited through ia over the off-screen
                // buffer and the board region is shown. This timer then stops and Turn_Timer takes
                // over; its next tick chooses between After_Action, Switch_Turns and the end of
                // the game.
                onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(224, 33, 342, 414), new Rectangle(224, 33, 342, 414), GraphicsUnit.Pixel);
                duel_actionT.Enabled = false;
                enable_switchTurns = false;
                Turn_Timer.Enabled = true;
            }
            else
            {
                // Every tick that does not end the turn advances battle_action, including a tick
                // that has just stopped this timer for a flash, so a later restart resumes at the
                // next phase.
                battle_action++;

                // Update board if it is not a chain action
                if (flash_type != 4)
                {
                    offScreenGraphics.DrawImage(AuxBitmap, new Rectangle(224, 33, 342, 414), new Rectangle(0, 0, 342, 414), GraphicsUnit.Pixel);
                    onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(224, 33, 342, 414), new Rectangle(224, 33, 342, 414), GraphicsUnit.Pixel);
               }
            }
        }

        /// <summary>
        /// The turn_ timer_ tick.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Turn_Timer_Tick(object sender, EventArgs e)
        {
            // check if there any open spaces, if there are non, move to next step in the duel
            bool open_spots = true;
            // count is the number of cards still in hand across both five-card hands. Zero means
            // all ten cards are on the board, which ends the game.
            int count = 0;
            for (int a = 0; a < 5; a++)
            {
                if (E_Cards[a].GridPlace == -1)
                {
                    count++;
                }

                if (Y_Cards[a].GridPlace == -1)
                {
                    count++;
                }
            }

            if (count == 0)
            {
                open_spots = false;
            }

            // Add current card positions to game queue
            Main.Queue[0].y_cards = Y_Cards;
            // The current hands are stored into Main.Queue[0] on every tick, before any branch
            // runs.
            Main.Queue[0].e_cards = E_Cards;
                
            // Switch_Turns sets enemy_action right after the computer places a card. The following
            // tick therefore runs After_Action for that card instead of switching turns again, and
            // it clears the flag and stops this timer first.
            if (enemy_action)
            {
                enemy_action = false;
                Turn_Timer.Enabled = false;
                After_Action();
            }
            else if (open_spots)
            {
                Switch_Turns();
            }
            else
            {
                // No turn switch follows the last move, so it is logged here for the history.
                Log.Add(log_step, now_step);
                // count_cards decides the result here. end_stat holds the same tally but is a
                // field, so the counts remain available after this method.
                int[] count_cards = new int[2];
                end_stat = new int[2];
                for (int i = 0; i < 5; i++)
                {
                    // Cards are counted by current Ownership rather than by the hand they came
                    // from: 0 counts for the player side and any other value for the enemy side.
                    if (E_Cards[i].GridPlace != -1)
                    {
                        if (E_Cards[i].Ownership == 0)
                        {
                            count_cards[0] += 1;
                            end_stat[0] += 1;
                        }
                        else
                        {
                            count_cards[1] += 1;
                            end_stat[1] += 1;
                        }
                    }

                    if (Y_Cards[i].GridPlace != -1)
                    {
                        if (Y_Cards[i].Ownership == 0)
                        {
                            count_cards[0] += 1;
                            end_stat[0] += 1;
                        }
                        else
                        {
                            count_cards[1] += 1;
                            end_stat[1] += 1;
                        }
                    }
                }

                // Examples: 6 player-owned cards to 4 give result_type 1, all 10 give 3, 5 to 5
                // gives 4, and fewer than 5 gives 2.
                if (count_cards[0] > count_cards[1])
                {
                    // Player win
                    if (count_cards[0] == 10)
                    {
                        // player perfected the game
                        result_type = 3;
                    }
                    else
                    {
                        // player won normally
                        result_type = 1;
                    }
                }
                else if (count_cards[0] == count_cards[1])
                {
                    // Draw
                    result_type = 4;
                }
                else
                {
                    // Player lost
                    result_type = 2;
                }

                // Put results on screen
                Aux.DrawImage(offScreenBitmap, new Rectangle(0, 0, 342, 414), new Rectangle(224, 33, 342, 414), GraphicsUnit.Pixel);
                // Aux first receives the board region of offScreenBitmap. Game_Results then draws
                // frame i of six on offScreenGraphics using AuxBitmap, and each frame is shown 50
                // ms apart.
                for (int i = 0; i < 6; i++)
                {
                    // background, active card layer, result type, step
                    _Duel.Game_Results(offScreenGraphics, AuxBitmap, result_type, i);
                    onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                    Thread.Sleep(50);
                }

                // These sleeps block the UI thread, holding the result on screen for one second
                // before the cards slide back.
                Thread.Sleep(1000);

                // Roll ending animation
                Post_Actions();
                // Turn_Timer is disabled only after Post_Actions returns. Both run on the UI
                // thread, so no tick can fire in between.
                Turn_Timer.Enabled = false;
            }
        }

        /// <summary>
        /// The switch_ turns.
        /// </summary>
        private void Switch_Turns()
        {
            // Update log; when the computer opens the duel, its first turn has no player's step to log
            if (duel_starter || !Users_Turn || Log.Count > 0)
            {
                Log.Add(log_step, now_step);
                log_step++;
            }
            // A fresh DuelLog collects the step of the turn that starts now.
            now_step = new DuelLog();

            // Check to see if the enemy plays now
            if (Users_Turn)
            {
                Turn_Timer.Enabled = false;
                Users_Turn = false;

                // Create selection holder
                int a = 0;
                // select packs the indices of enemy cards still in hand into its first a slots.
                // For example, with cards 1 and 3 placed, the loop leaves select as {0, 2, 4, -1,
                // -1} and a = 3.
                int[] select = new int[5];

                for (int b = 0; b < 5; b++)
                {
                    select[b] = -1;
                    if (E_Cards[b].GridPlace == -1)
                    {
                        select[a] = b;
                        a++;
                    }
                }

                // rand.Next(0, a) returns a value from 0 to a - 1, so the card is picked evenly
                // among the a cards in hand. The -1 slots are never chosen when a is at least 1.
                int c = select[rand.Next(0, a)];

                // Create Board grid_space selection holder
                int[] open_space = new int[16];
                // The same packing collects the empty grid cells into open_space, and d counts
                // them, so the cell is also picked evenly among empty cells.
                int d = 0;
                for (int b = 0; b < 16; b++)
                {
                    open_space[b] = -1;
                    if (grid_objects[b] == null)
                    {
                        open_space[d] = b;
                        d++;
                    }
                }

                int e = open_space[rand.Next(0, d)];

                // Add Card to Board
                int row = e / 4;
                int col = e - (row * 4);
                // (row * 4) + col is e again. "e_" + c yields the type_index string read elsewhere
                // with Substring(0,1) and Substring(2,1), which works because c is one digit from
                // 0 to 4.
                grid_objects[(row * 4) + col] = "e_" + c.ToString();
                E_Cards[c].GridPlace = (row * 4) + col;
                // The placed cell becomes dueling_card, the cell the battle drawing treats as the
                // attacker.
                dueling_card = (row * 4) + col;

                // Update Log
                now_step.Add_grid(1, c, E_Cards[c].CardFace, dueling_card);

                // Display dealing animation
                int hold = a - 1;
                // Frame i draws the fanned hand with card i pushed 42 px right of its slot (71
                // against 29, 93 against 51, and so on). The slots step 22 px right and 30 px
                // down, and each frame shows hold + 1 cards, counting the one being played.
                for (int i = 0; i < hold; i++)
                {
                    // clear area
                    offScreenGraphics.DrawImage(BackgroundBitmap, new Rectangle(29, 34, 192, 222), new Rectangle(29, 34, 192, 222), GraphicsUnit.Pixel);
                    
                    // draw cards for enemy
                    switch (i)
                    {
                        case 0:
                            _Card.DrawCard(offScreenGraphics, 71, 34, 2);
                            if (hold > 0)
                            {
                                _Card.DrawCard(offScreenGraphics, 51, 64, 2);
                                if (hold > 1)
                                {
                                    _Card.DrawCard(offScreenGraphics, 73, 94, 2);
                                    if (hold > 2)
                                    {
                                        _Card.DrawCard(offScreenGraphics, 95, 124, 2);
                                        if (hold > 3)
                                        {
                                            _Card.DrawCard(offScreenGraphics, 117, 154, 2);
                                        }
                                    }
                                }
                            }

                            break;
                        case 1:
                            _Card.DrawCard(offScreenGraphics, 29, 34, 2);
                            _Card.DrawCard(offScreenGraphics, 93, 64, 2);
                            if (hold > 1)
                            {
                                _Card.DrawCard(offScreenGraphics, 73, 94, 2);
                                if (hold > 2)
                                {
                                    _Card.DrawCard(offScreenGraphics, 95, 124, 2);
                                    if (hold > 3)
                                    {
                                        _Card.DrawCard(offScreenGraphics, 117, 154, 2);
                                    }
                                }
                            }

                            break;
                        case 2:
                            _Card.DrawCard(offScreenGraphics, 29, 34, 2);
                            _Card.DrawCard(offScreenGraphics, 51, 64, 2);
                            _Card.DrawCard(offScreenGraphics, 115, 94, 2);
                            if (hold > 2)
                            {
                                _Card.DrawCard(offScreenGraphics, 95, 124, 2);
                                if (hold > 3)
                                {
                                    _Card.DrawCard(offScreenGraphics, 117, 154, 2);
                                }
                            }

                            break;
                        case 3:
                            _Card.DrawCard(offScreenGraphics, 29, 34, 2);
                            _Card.DrawCard(offScreenGraphics, 51, 64, 2);
                            _Card.DrawCard(offScreenGraphics, 73, 94, 2);
                            _Card.DrawCard(offScreenGraphics, 137, 124, 2);
                            if (hold > 3)
                            {
                                _Card.DrawCard(offScreenGraphics, 117, 154, 2);
                            }

                            break;
                    }
                    // Only the 192x222 hand region is copied to the screen for each 50 ms frame.
                    onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(29, 34, 192, 222), new Rectangle(29, 34, 192, 222), GraphicsUnit.Pixel);
                    Thread.Sleep(50);
                }

                // Clear hand layer and add enemy cards
                using (SolidBrush clear = new SolidBrush(BackColor))
                    card_layer.FillRectangle(clear, 29, 34, 172, 222);
                // The hand on card_layer is rebuilt with just the hold remaining cards, in slots 0
                // to hold - 1.
                if (hold > 0)
                {
                    _Card.DrawCard(card_layer, 29, 34, 2);
                    if (hold > 1)
                    {
                        _Card.DrawCard(card_layer, 51, 64, 2);
                        if (hold > 2)
                        {
                            _Card.DrawCard(card_layer, 73, 94, 2);
                            if (hold > 3)
                            {
                                _Card.DrawCard(card_layer, 95, 124, 2);
                            }
                        }
                    }
                }

                // Draw new placement card on active layer
                _Card.DrawCard_g(mcard_graphics, 1, E_Cards[c].CardFace, E_Cards[c].Stats, E_Cards[c].Arrows);
                // The placed card is drawn for ownership 1 into the scratch card and composited
                // through ia onto card_layer at its grid position, 84x102 px.
                card_layer.DrawImage(mcard_bitmap, new Rectangle(grid_x[col], grid_y[row], 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);

                // Draw final result
                offScreenGraphics.DrawImage(BackgroundBitmap, new Rectangle(29, 33, 537, 414), new Rectangle(29, 33, 537, 414), GraphicsUnit.Pixel);
                // The final frame lays background and card_bitmap over the 537x414 region from
                // (29,33), covering both hand and board, and shows it.
                offScreenGraphics.DrawImage(card_bitmap, new Rectangle(29, 33, 537, 414), 29, 33, 537, 414, GraphicsUnit.Pixel, ia);
                onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(29, 33, 537, 414), new Rectangle(29, 33, 537, 414), GraphicsUnit.Pixel);

                // Update score and continue
                UpdateScore();
                // Setting enemy_action with Turn_Timer enabled makes the next Turn_Timer tick call
                // After_Action for this placement.
                enemy_action = true;
                Turn_Timer.Enabled = true;
            }
            else
            {
                // Return control to player
                Turn_Timer.Enabled = false;
                // With the timer stopped, nothing moves until the player acts. User_action and
                // Users_Turn hand input back and snapping is cleared.
                User_action = true;
                Users_Turn = true;
                snapping = false;
            }
        }

        /// <summary>
        /// The post_ actions.
        /// </summary>
        public void Post_Actions()
        {
            // Window_Type starts at -1 and is set to 5 below only when a "Select a card" window is
            // drawn.
            Window_Type = -1;
            // The layers are cleared, so after the animation card_layer holds only the cards
            // painted on the last frame.
            card_layer.Clear(BackColor);
            _Draw.Background(Background, 0);

            // Final y positions of the returned cards
            int[] y = new int[] { 66, 132, 198, 264, 330 };

            // Create Grid step
            int x_step, y_step, row, col;

            // Create Step arrays
            for (int i = 0; i < 5; i++)
            {
                // Player card deck
                int place = Y_Cards[i].GridPlace;
                // Turn_Timer_Tick calls this only once all ten cards are on the board, so each
                // GridPlace here is a cell from 0 to 15.
                row = place / 4;
                col = place - (row * 4);

                // Each card moves in eight frames. Frames 0 to 6 step by a truncated seventh of
                // the distance, and frame 7 snaps to the target so the truncation never leaves the
                // card short. For example, from x 300 to 631: x_step = 331 / 7 = 47, frame 6 is
                // 582 and frame 7 is 631.
                x_step = (631 - grid_x[col]) / 7;
                y_step = (y[i] - grid_y[row]) / 7;
                // y_step is kept positive, and the per-frame sign is chosen by comparing
                // grid_y[row] with y[i], so cards can move up or down.
                if (y_step < 0)
                {
                    y_step *= -1;
                }

                for (int j = 0; j < 7; j++)
                {
                    post_actions[0, i, 0, j] = grid_x[col] + (x_step * j);
                    if (grid_y[row] > y[i])
                    {
                        post_actions[0, i, 1, j] = grid_y[row] - (y_step * j);
                    }
                    else
                    {
                        post_actions[0, i, 1, j] = grid_y[row] + (y_step * j);
                    }
                }
                post_actions[0, i, 0, 7] = 631;
                post_actions[0, i, 1, 7] = y[i];

                // Enemy Card Deck
                place = E_Cards[i].GridPlace;
                row = place / 4;
                col = place - (row * 4);

                // Enemy cards travel left to x 85, so x_step is subtracted. From x 300: (300 - 85)
                // / 7 = 30, frame 6 is 120 and frame 7 snaps to 85.
                x_step = (grid_x[col] - 85) / 7;
                y_step = (y[i] - grid_y[row]) / 7;
                if (y_step < 0)
                {
                    y_step *= -1;
                }

                for (int j = 0; j < 7; j++)
                {
                    post_actions[1, i, 0, j] = grid_x[col] - (x_step * j);
                    if (grid_y[row] > y[i])
                    {
                        post_actions[1, i, 1, j] = grid_y[row] - (y_step * j);
                    }
                    else
                    {
                        post_actions[1, i, 1, j] = grid_y[row] + (y_step * j);
                    }
                }

                post_actions[1, i, 0, 7] = 85;
                post_actions[1, i, 1, 7] = y[i];
            }

            // Each of the eight frames redraws the whole background and then all ten cards, 100 ms
            // apart. DrawCard_g uses each card's Ownership, so every card shows its final owner
            // while it returns.
            for (int j = 0; j < 8; j++)
            {
                // Clear drawn bitmap
                offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                for (int i = 0; i < 5; i++)
                {
                    _Card.DrawCard_g(mcard_graphics, E_Cards[i].Ownership, E_Cards[i].CardFace, E_Cards[i].Stats, E_Cards[i].Arrows);
                    offScreenGraphics.DrawImage(mcard_bitmap, post_actions[1, i, 0, j], post_actions[1, i, 1, j]);

                    // On the last frame each card is also painted onto card_layer, so the returned
                    // hands stay visible after the animation.
                    if (j == 7)
                    {
                        card_layer.DrawImage(mcard_bitmap, post_actions[1, i, 0, j], post_actions[1, i, 1, j]);
                    }

                    _Card.DrawCard_g(mcard_graphics, Y_Cards[i].Ownership, Y_Cards[i].CardFace, Y_Cards[i].Stats, Y_Cards[i].Arrows);
                    offScreenGraphics.DrawImage(mcard_bitmap, post_actions[0, i, 0, j], post_actions[0, i, 1, j]);

                    if (j == 7)
                    {
                        card_layer.DrawImage(mcard_bitmap, post_actions[0, i, 0, j], post_actions[0, i, 1, j]);
                    }
                }

                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                Thread.Sleep(100);
            }

            Y_Cardsb = Y_Cards;

            if (wager_t != 5)
            {
                // Check_Upgrades runs for every wager type except practice (5), including "no
                // wager" (0).
                Check_Upgrades();
            }

            // A new 212x100 info bitmap and its Graphics are created and cleared on every call.
            info_bitmap = new Bitmap(212, 100);
            info_layer = Graphics.FromImage(info_bitmap);
            info_layer.Clear(BackColor);

            // In wagers 1 to 4, UserProfile[3] increments on every result, [5] on a win or perfect
            // win, [6] on a loss, and [7] on a draw; practice (5) counts nothing.
            switch (wager_t)
            {
                case 0: // No wager
                    break;
                case 1: // almost all cards
                    switch (result_type)
                    {
                        case 1: // win without max flips
                            // A normal win draws a help window asking for a card and sets
                            // Window_Type 5. This branch calls neither End_Duel nor Draw_Action.
                            _Draw.Window(offScreenGraphics, 1, 308, 28, 184, 40, true);
                            _Draw.HorizontalBar(offScreenGraphics, 308, 22, 184, 2);
                            _Draw.WindowName(offScreenGraphics, 320, 16, WindowNames.help);
                            _Draw.Text(offScreenGraphics, "Select a card", 320, 40, 2, false);
                            Window_Type = 5;
                            Main.UserProfile[3]++;
                            Main.UserProfile[5]++;
                            break;
                        case 2: // loss
                            Main.UserProfile[3]++;
                            Main.UserProfile[6]++;
                            User_Lost(1);
                            break;
                        case 3: // perfect win
                            Main.UserProfile[3]++;
                            Main.UserProfile[5]++;
                            User_Perfect();
                            break;
                        case 4: // Draw
                            Main.UserProfile[3]++;
                            Main.UserProfile[7]++;
                            Draw_Action(0);
                            break;
                    }

                    break;
                case 2: // money: the winner takes wager_a from the loser
                    Main.UserProfile[3]++;
                    switch (result_type)
                    {
                        case 2: // loss
                            Main.UserProfile[6]++;
                            // UserProfile[2] is lowered or raised by wager_a. Win and loss both
                            // end through End_Duel(1, 0), while a draw goes to Draw_Action(0).
                            Main.UserProfile[2] -= wager_a;
                            End_Duel(1, 0);
                            break;
                        case 4: // draw
                            Main.UserProfile[7]++;
                            Draw_Action(0);
                            break;
                        // default covers result_type 1 and 3, so a perfect win pays the same
                        // wager_a as a normal win.
                        default: // win or perfect win
                            Main.UserProfile[5]++;
                            Main.UserProfile[2] += wager_a;
                            End_Duel(1, 0);
                            break;
                    }

                    break;
                // Wager types 3 and 4 open selection on a normal win and take all five cards on a
                // perfect win; a loss costs one card, as in type 1.
                case 3: // 1 card from both wagers
                    // The branch bodies match wager type 1: a selection window on a normal win,
                    // User_Lost(1) on a loss, User_Perfect on a perfect win and Draw_Action(0) on
                    // a draw.
                    switch (result_type)
                    {
                        case 1: // win w/o max flips
                            _Draw.Window(offScreenGraphics, 1, 308, 28, 184, 40, true);
                            _Draw.HorizontalBar(offScreenGraphics, 308, 22, 184, 2);
                            _Draw.WindowName(offScreenGraphics, 320, 16, WindowNames.help);
                            _Draw.Text(offScreenGraphics, "Select a card", 320, 40, 2, false);
                            Window_Type = 5;
                            Main.UserProfile[3]++;
                            Main.UserProfile[5]++;
                            break;
                        case 2: // loss
                            Main.UserProfile[3]++;
                            Main.UserProfile[6]++;
                            User_Lost(1);
                            break;
                        case 3: // perfect win
                            Main.UserProfile[3]++;
                            Main.UserProfile[5]++;
                            User_Perfect();
                            break;
                        case 4: // draw
                            Main.UserProfile[3]++;
                            Main.UserProfile[7]++;
                            Draw_Action(0);
                            break;
                    }

                    break;
                case 4: // 2 cards from both wagers
                    // These are the same four branches as wager types 1 and 3, with identical
                    // calls and counters.
                    switch (result_type)
                    {
                        case 1: // win
                            _Draw.Window(offScreenGraphics, 1, 308, 28, 184, 40, true);
                            _Draw.HorizontalBar(offScreenGraphics, 308, 22, 184, 2);
                            _Draw.WindowName(offScreenGraphics, 320, 16, WindowNames.help);
                            _Draw.Text(offScreenGraphics, "Select a card", 320, 40, 2, false);
                            Window_Type = 5;
                            Main.UserProfile[3]++;
                            Main.UserProfile[5]++;
                            break;
                        case 2: // loss
                            Main.UserProfile[3]++;
                            Main.UserProfile[6]++;
                            User_Lost(1);
                            break;
                        case 3: // perfect win
                            Main.UserProfile[3]++;
                            Main.UserProfile[5]++;
                            User_Perfect();
                            break;
                        case 4: // draw
                            Main.UserProfile[3]++;
                            Main.UserProfile[7]++;
                            Draw_Action(0);
                            break;
                    }

                    break;
                case 5: // practice: nothing is won or lost
                    // Practice updates no UserProfile counters: a draw goes to Draw_Action(0) and
                    // every other result to End_Duel(1, 0).
                    if (result_type == 4)
                        Draw_Action(0);
                    else
                        End_Duel(1, 0);
                    break;
            }

            // Windows drawn by the branches above on offScreenGraphics become visible only with
            // this final full-screen copy.
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
        }
    }
}
