/*
 * Builds the duel board and routes screen taps for the Duel form. Start_Back paints the fixed
 * board into Background and card_layer. It rolls the random bricks once and saves them on
 * Main.Queue[0]. It then plays an 18-frame deal in which bricks shrink onto their cells and enemy
 * hand cards slide up, each frame built in offScreenBitmap from BackgroundBitmap and card_bitmap
 * and copied to the screen every 50 ms. DrawObjects then repaints every hand and placed card
 * except Y_Cards[card_number]. Duel_MouseDown branches on Window_Type and records each hit in
 * fields such as card_number, u_x, u_y, duel_chosen, s_card and button_sel rather than carrying it
 * out.
 */
namespace Tetra_Master
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Threading;

    using Microsoft.WindowsCE.Forms;
    using Tetra_Master.Resources;

    public partial class Duel : Form
    {
        /// <summary>
        /// Everything drawn before the deal loop goes to Background and card_layer. The loop itself
        /// only composites BackgroundBitmap and card_bitmap into the off-screen buffer each frame
        /// and adds the moving bricks and enemy cards on top.
        /// </summary>
        void Start_Back()
        {
            // Draw the Background
            _Draw.Background(Background, 2);

            // Draw the score divider above the U and E cards
            ia.SetColorKey(Color.FromArgb(255, 255, 255), Color.FromArgb(255, 255, 255));
            Background.DrawImage(PreLoader.GetSelectionItem(Constants.CardSelectionItems.ScoreDivider).ImageData, new Rectangle(107, 353, 84, 46), 0, 0, 84, 46, GraphicsUnit.Pixel, ia);
            ia.SetColorKey(kTransparentColor, kTransparentColor);

            // Update the score
            // A fresh zeroed two-element array is passed to ScoreUpdate.
            _Duel.ScoreUpdate(card_layer, new int[2]);

            // Draw card place holders
            _Card.BlankCard(Background, 588, 52, 1, false);
            // The five placeholders alternate between x 588 and x 694 while y steps by about 72
            // (52, 125, 197, 270, 342), and each gets its own index from 1 to 5.
            _Card.BlankCard(Background, 694, 125, 2, false);
            _Card.BlankCard(Background, 588, 197, 3, false);
            _Card.BlankCard(Background, 694, 270, 4, false);
            _Card.BlankCard(Background, 588, 342, 5, false);

            // Draw undealt cards
            for (int i = 0; i < 5; i++)
            {
                // Only cards still in hand (GridPlace -1) are drawn here. PreLoader.Key(10, {-1,
                // 3, 0, i}) supplies hand slot i, and its first two elements serve as the card's
                // top-left corner, as the hit test in Duel_MouseDown also uses them.
                if (Y_Cards[i].GridPlace == -1)
                {
                    t_buffer = PreLoader.Key(10, new int[] { -1, 3, 0, i });
                    _Card.DrawCard(card_layer, t_buffer, Y_Cards[i]);
                }
            }

            /* Bricks need only be generated on the first time
             * the user plays the duel */
            if (bricks == null)
            {
                // Each row is one brick: column 0 holds its grid index (row * 4 + column) or -1
                // for no brick, and column 1 holds the tile variant passed to DrawCard_g. Rows
                // whose column 0 stays -1 are skipped by the deal loop.
                bricks = new int[6, 2];
                for (int i = 0; i < 6; i++)
                {
                    // Only column 0 is set to -1. Column 1 keeps 0 until a brick fills the row,
                    // and the deal loop reads it only for rows that hold a grid index.
                    bricks[i, 0] = -1;
                }

                // Generate a random amount of bricks
                int tempInt = rand.Next(0, 6);
                // Generate the brick grid place
                for (int j = 0; j < tempInt; j++)
                {
                    // rand.Next(0, 6) yields 0 to 5, so between zero and five bricks are placed,
                    // filling the rows of bricks from row 0 upward in order.
                    bool exit_loop = false;
                    // Random cells are drawn again and again until one has a null grid_objects
                    // entry, so a brick never lands on an occupied cell. This is the loop's only
                    // exit.
                    while (!exit_loop)
                    {
                        // rand.Next(0, 4) gives 0 to 3, any column and row of the grid.
                        int tempJ = rand.Next(0, 4);
                        int tempK = rand.Next(0, 4);

                        // grid_objects is indexed row * 4 + column. For example, tempK 2 and tempJ
                        // 1 give cell 9.
                        if (grid_objects[tempK * 4 + tempJ] == null)
                        {
                            exit_loop = true;
                            // Back 3 or 4: stone1 or stone2.
                            int tempL = rand.Next(3, 5);
                            // The cell is marked with the string "g_" plus the variant, so a later
                            // pick in this loop sees it as taken. The same index and variant go
                            // into bricks for the animation.
                            grid_objects[tempK * 4 + tempJ] = "g_" + tempL.ToString();
                            bricks[j, 0] = tempK * 4 + tempJ;
                            bricks[j, 1] = tempL;
                        }
                    }
                }

                // Store the generated bricks with the queued duel
                Main.Queue[0].bricks = bricks;
            }

            // Counts enemy cards still in hand. The deal below animates hand positions 0 to
            // enemy_cards - 1, so with all five placed no enemy card is dealt.
            int enemy_cards = 0;
            for (int i = 0; i < 5; i++)
            {
                if (E_Cards[i].GridPlace == -1)
                {
                    enemy_cards++;
                }
            }

            // Card Deal Loop
            for (int i = 0; i < 18; i++)
            {
                // Each pass is one frame. Brick k starts on frame 3k, and the enemy hand cards
                // enter on frames 0, 3, 5, 8 and 10. All 18 frames always run with a 50 ms pause,
                // even with no bricks and no enemy cards.
                int temp_x = 0, temp_y = 0;

                // Draw the Background to the off-screen bitmap
                offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);

                // Draw the cards to the off-screen buffer
                offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);
                // First Brick
                if (i <= 3 && bricks[0, 0] != -1)
                {
                    // The tile is rendered through mcard_graphics and then drawn from
                    // mcard_bitmap, and its cell is decoded from the grid index. Index 9 gives row
                    // 9 / 4 = 2 and column 9 - 8 = 1, so it sits at grid_x[1], grid_y[2].
                    // mcard_graphics is also written by Duel_MouseDown when a card is picked up.
                    _Card.DrawCard_g(mcard_graphics, bricks[0, 1]);
                    temp_y = bricks[0, 0] / 4;
                    temp_x = bricks[0, 0] - (temp_y * 4);
                    // grid_x and grid_y turn a column and row into the pixel corner of that cell,
                    // the same lookup DrawObjects and Duel_MouseDown use.
                    temp_x = grid_x[temp_x];
                    temp_y = grid_y[temp_y];

                    // The first three frames draw the 84 x 102 tile scaled down in steps (120 x
                    // 146, then 104 x 126, then 90 x 108), each centred on the cell. For example,
                    // (120 - 84) / 2 = 18 and (146 - 102) / 2 = 22 give the -18, -22 offset. These
                    // frames go only to the off-screen buffer, and each new frame starts again
                    // from BackgroundBitmap.
                    if (i >= 0 && i <= 2)
                    {
                        switch (i)
                        {
                            case 0:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 18, temp_y - 22, 120, 146), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                            case 1:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 10, temp_y - 12, 104, 126), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                            case 2:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 3, temp_y - 3, 90, 108), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                        }

                    }
                    else
                    {
                        // Draw card to screen
                        offScreenGraphics.DrawImage(mcard_bitmap, temp_x, temp_y);

                        // Save card to background
                        Background.DrawImage(mcard_bitmap, temp_x, temp_y);
                    }
                }

                // Second Brick
                if (i >= 3 && i <= 6 && bricks[1, 0] != -1)
                {
                    // Same pattern three frames later: scaled on frames 3 to 5, settled on frame
                    // 6. On frame 3, brick 0 settles while this one starts. The blocks must keep
                    // this order because both render into the one mcard_bitmap, and brick 0 has
                    // already drawn it out before DrawCard_g overwrites it here.
                    _Card.DrawCard_g(mcard_graphics, bricks[1, 1]);
                    temp_y = bricks[1, 0] / 4;
                    temp_x = bricks[1, 0] - (temp_y * 4);
                    temp_x = grid_x[temp_x];
                    temp_y = grid_y[temp_y];

                    if (i >= 3 && i <= 5)
                    {
                        switch (i)
                        {
                            case 3:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 18, temp_y - 22, 120, 146), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                            case 4:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 10, temp_y - 12, 104, 126), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                            case 5:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 3, temp_y - 3, 90, 108), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                        }

                    }
                    else
                    {
                        // Draw card to screen
                        offScreenGraphics.DrawImage(mcard_bitmap, temp_x, temp_y);

                        // Save card to background
                        Background.DrawImage(mcard_bitmap, temp_x, temp_y);
                    }
                }

                // Third Brick
                if (i >= 6 && i <= 9 && bricks[2, 0] != -1)
                {
                    // Third brick: scaled on frames 6 to 8 and settled on frame 9, sharing frame 6
                    // with the second brick.
                    _Card.DrawCard_g(mcard_graphics, bricks[2, 1]);
                    temp_y = bricks[2, 0] / 4;
                    temp_x = bricks[2, 0] - (temp_y * 4);
                    temp_x = grid_x[temp_x];
                    temp_y = grid_y[temp_y];

                    if (i >= 6 && i <= 8)
                    {
                        switch (i)
                        {
                            case 6:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 18, temp_y - 22, 120, 146), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                            case 7:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 10, temp_y - 12, 104, 126), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                            case 8:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 3, temp_y - 3, 90, 108), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                        }

                    }
                    else
                    {
                        // Draw card to screen
                        offScreenGraphics.DrawImage(mcard_bitmap, temp_x, temp_y);

                        // Save card to background
                        Background.DrawImage(mcard_bitmap, temp_x, temp_y);

                    }
                }

                // Fourth Brick
                if (i >= 9 && i <= 12 && bricks[3, 0] != -1)
                {
                    // Fourth brick: scaled on frames 9 to 11 and settled on frame 12.
                    _Card.DrawCard_g(mcard_graphics, bricks[3, 1]);
                    temp_y = bricks[3, 0] / 4;
                    temp_x = bricks[3, 0] - (temp_y * 4);
                    temp_x = grid_x[temp_x];
                    temp_y = grid_y[temp_y];

                    if (i >= 9 && i <= 11)
                    {
                        switch (i)
                        {
                            case 9:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 18, temp_y - 22, 120, 146), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                            case 10:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 10, temp_y - 12, 104, 126), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                            case 11:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 3, temp_y - 3, 90, 108), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                        }

                    }
                    else
                    {
                        // Draw card to screen
                        offScreenGraphics.DrawImage(mcard_bitmap, temp_x, temp_y);

                        // Save card to background
                        Background.DrawImage(mcard_bitmap, temp_x, temp_y);
                    }
                }

                // Fifth Brick
                if (i >= 12 && i <= 15 && bricks[4, 0] != -1)
                {
                    // Fifth brick: scaled on frames 12 to 14 and settled on frame 15.
                    _Card.DrawCard_g(mcard_graphics, bricks[4, 1]);
                    temp_y = bricks[4, 0] / 4;
                    temp_x = bricks[4, 0] - (temp_y * 4);
                    temp_x = grid_x[temp_x];
                    temp_y = grid_y[temp_y];

                    if (i >= 12 && i <= 14)
                    {
                        switch (i)
                        {
                            case 12:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 18, temp_y - 22, 120, 146), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                            case 13:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 10, temp_y - 12, 104, 126), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                            case 14:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 3, temp_y - 3, 90, 108), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                        }

                    }
                    else
                    {
                        // Draw card to screen
                        offScreenGraphics.DrawImage(mcard_bitmap, temp_x, temp_y);

                        // Save card to background
                        Background.DrawImage(mcard_bitmap, temp_x, temp_y);
                    }
                }

                // Sixth Brick
                if (i >= 15 && bricks[5, 0] != -1)
                {
                    // The sixth row is drawn scaled on frames 15 to 17, the last frames of the
                    // loop.
                    _Card.DrawCard_g(mcard_graphics, bricks[5, 1]);
                    temp_y = bricks[5, 0] / 4;
                    temp_x = bricks[5, 0] - (temp_y * 4);
                    temp_x = grid_x[temp_x];
                    temp_y = grid_y[temp_y];

                    if (i >= 15 && i <= 17)
                    {
                        switch (i)
                        {
                            case 15:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 18, temp_y - 22, 120, 146), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                            case 16:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 10, temp_y - 12, 104, 126), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                            case 17:
                                offScreenGraphics.DrawImage(mcard_bitmap, new Rectangle(temp_x - 3, temp_y - 3, 90, 108), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
                                break;
                        }

                    }
                    else
                    {
                        // Draw card to screen
                        offScreenGraphics.DrawImage(mcard_bitmap, temp_x, temp_y);

                        // Save card to background
                        Background.DrawImage(mcard_bitmap, temp_x, temp_y);
                    }
                }

                // Deal the enemy cards
                if (i <= 6 && enemy_cards > 0)
                {
                    // Hand card 0 climbs at x 29 from y 365 to y 34 over frames 0 to 6. The steps
                    // shrink (97, 80, 64, 47, 30 and 13 px), so it slows near its place. Only its
                    // final position, on frame 6, is also drawn into card_layer so it stays.
                    temp_x = 29;
                    switch (i)
                    {
                        case 0:
                            temp_y = 365;
                            break;
                        case 1:
                            temp_y = 268;
                            break;
                        case 2:
                            temp_y = 188;
                            break;
                        case 3:
                            temp_y = 124;
                            break;
                        case 4:
                            temp_y = 77;
                            break;
                        case 5:
                            temp_y = 47;
                            break;
                        case 6:
                            temp_y = 34;
                            break;
                    }
                    // DrawCard with a trailing 2 is the same call DrawObjects uses for enemy hand
                    // cards; the in-between positions reach only the off-screen buffer.
                    _Card.DrawCard(offScreenGraphics, temp_x, temp_y, 2);
                    if (i == 6)
                    {
                        _Card.DrawCard(card_layer, temp_x, temp_y, 2);
                    }
                }
                // Card 1 moves at x 51 on frames 3 to 8 and rests at y 64. Each card lands 22 px
                // right of and 30 px below the one before: x 29, 51, 73, 95, 117 and y 34, 64, 94,
                // 124, 154.
                if (i >= 3 && i <= 8 && enemy_cards > 1)
                {
                    temp_x = 51;
                    switch (i)
                    {
                        case 3:
                            temp_y = 356;
                            break;
                        case 4:
                            temp_y = 254;
                            break;
                        case 5:
                            temp_y = 174;
                            break;
                        case 6:
                            temp_y = 114;
                            break;
                        case 7:
                            temp_y = 78;
                            break;
                        case 8:
                            temp_y = 64;
                            break;
                    }
                    _Card.DrawCard(offScreenGraphics, temp_x, temp_y, 2);
                    if (i == 8)
                    {
                        _Card.DrawCard(card_layer, temp_x, temp_y, 2);
                    }
                }
                // Card 2 moves on frames 5 to 10 and rests at (73, 94).
                if (i >= 5 && i <= 10 && enemy_cards > 2)
                {
                    temp_x = 73;
                    switch (i)
                    {
                        case 5:
                            temp_y = 366;
                            break;
                        case 6:
                            temp_y = 272;
                            break;
                        case 7:
                            temp_y = 198;
                            break;
                        case 8:
                            temp_y = 144;
                            break;
                        case 9:
                            temp_y = 108;
                            break;
                        case 10:
                            temp_y = 94;
                            break;
                    }
                    _Card.DrawCard(offScreenGraphics, temp_x, temp_y, 2);
                    if (i == 10)
                    {
                        _Card.DrawCard(card_layer, temp_x, temp_y, 2);
                    }
                }
                // Card 3 moves on frames 8 to 12, five steps instead of six, and rests at (95,
                // 124).
                if (i >= 8 && i <= 12 && enemy_cards > 3)
                {
                    temp_x = 95;
                    switch (i)
                    {
                        case 8:
                            temp_y = 357;
                            break;
                        case 9:
                            temp_y = 260;
                            break;
                        case 10:
                            temp_y = 189;
                            break;
                        case 11:
                            temp_y = 143;
                            break;
                        case 12:
                            temp_y = 124;
                            break;
                    }
                    _Card.DrawCard(offScreenGraphics, temp_x, temp_y, 2);
                    if (i == 12)
                    {
                        _Card.DrawCard(card_layer, temp_x, temp_y, 2);
                    }
                }
                // Card 4 moves on frames 10 to 14 and rests at (117, 154). It is drawn after the
                // others in each frame, so it lies on top wherever they overlap.
                if (i >= 10 && i <= 14 && enemy_cards > 4)
                {
                    temp_x = 117;
                    switch (i)
                    {
                        case 10:
                            temp_y = 370;
                            break;
                        case 11:
                            temp_y = 280;
                            break;
                        case 12:
                            temp_y = 214;
                            break;
                        case 13:
                            temp_y = 172;
                            break;
                        case 14:
                            temp_y = 154;
                            break;
                    }
                    _Card.DrawCard(offScreenGraphics, temp_x, temp_y, 2);
                    if (i == 14)
                    {
                        _Card.DrawCard(card_layer, temp_x, temp_y, 2);
                    }
                }

                // The finished frame reaches the screen in a single draw. Sleep then holds the
                // calling thread, so the deal takes at least 18 x 50 = 900 ms.
                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);

                System.Threading.Thread.Sleep(50);
            }

            // DrawObjects repaints card_layer with every hand and placed card once the deal is
            // done, including the enemy cards the animation has just drawn there.
            DrawObjects();

            // The Menu button is drawn into Background only after the loop, so no deal frame
            // contains it.
            _Draw.TButton(Background, "Menu", new int[] { 20, 412, 106, 48, 1, 1 }, false);
        } // Start_Back()

        /// <summary>
        /// Draws all ten cards into card_layer. An unplaced card goes to its hand slot from
        /// PreLoader.Key(10, {-1, 3, side, i}), with side 0 for the player and 1 for the enemy. A
        /// placed card goes to grid_x and grid_y of its GridPlace. Nothing is erased first, so it
        /// paints over whatever card_layer already holds.
        /// </summary>
        void DrawObjects()
        {
            // Draw the hand card objects atop the card deals
            int temp_x = 0, temp_y = 0;

            // Draw placed cards
            for (int i = 0; i < 5; ++i)
            {
                // The player card indexed by card_number is left out, so a card picked up in
                // Duel_MouseDown, whose slot was cleared there, is not painted back. When
                // card_number is not 0 to 4, all five are drawn.
                if (i != card_number)
                {
                    if (Y_Cards[i].GridPlace == -1)
                    {
                        t_buffer = PreLoader.Key(10, new int[] { -1, 3, 0, i });
                        _Card.DrawCard(card_layer, t_buffer, Y_Cards[i]);
                    }
                    else
                    {
                        // GridPlace 14, for example, decodes to row 3 and column 2, so the card
                        // goes to grid_x[2], grid_y[3].
                        temp_y = Y_Cards[i].GridPlace / 4;
                        temp_x = Y_Cards[i].GridPlace - (temp_y * 4);
                        _Card.DrawCard(card_layer, grid_x[temp_x], grid_y[temp_y], Y_Cards[i]);
                    }
                }

                if (E_Cards[i].GridPlace == -1)
                {
                    // Enemy hand cards use the (x, y, 2) overload, as in the deal animation, while
                    // placed enemy cards pass the card itself like the player's.
                    t_buffer = PreLoader.Key(10, new int[] { -1, 3, 1, i });
                    _Card.DrawCard(card_layer, t_buffer[0], t_buffer[1], 2);
                }
                else
                {
                    temp_y = E_Cards[i].GridPlace / 4;
                    temp_x = E_Cards[i].GridPlace - (temp_y * 4);
                    _Card.DrawCard(card_layer, grid_x[temp_x], grid_y[temp_y], E_Cards[i]);
                }
            }
        } // DrawObjects()

        /// <summary>
        /// Works only by hit-testing fixed rectangles. In the game view (Window_Type 0) it picks up
        /// hand cards, picks a duelable card and presses Menu. In other window types it sets
        /// button_sel and highlights the tapped choice off screen. It records the choice in fields
        /// rather than carrying it out.
        /// </summary>
        private void Duel_MouseDown(object sender, MouseEventArgs e)
        // events from mouse actions (sel card, sel button, etc.)
        {
             // Main Duel Game
             if (Window_Type == 0)
             {
                // Picking up a card and choosing a duel card happen only while User_action is set.
                // The Menu check further down runs either way.
                if (User_action)
                {
                    // A New Player card has been selected
                    if (!snapping)
                    {
                        // on_card is cleared on each tap that is not snapping and set again only
                        // on a hit, so a tap away from the hand marks that no card is held. The
                        // loop does not stop at a hit; if slots overlapped, the last matching one
                        // would win.
                        on_card = false;
                        // Loop for selecting the card
                        for (int i = 0; i < 5; i++)
                        {
                            t_buffer = PreLoader.Key(10, new int[] { -1, 3, 0, i });
                            // Mouse click is inside the confines of the new card
                            if (new Rectangle(t_buffer[0], t_buffer[1], 84, 102).Contains(e.X, e.Y) && Y_Cards[i].GridPlace == -1)
                            {
                                on_card = true;
                                // u_x and u_y keep where inside the card the tap landed. With a
                                // slot at (20, 40) and a tap at (32, 48), they become 12 and 8.
                                u_x = e.X - t_buffer[0];
                                u_y = e.Y - t_buffer[1];
                                card_number = i;
                                snap_x = -1;

                                // The card's 84 x 102 pixels are copied out of card_bitmap through
                                // ia to the origin of mcard_graphics first. Only then is its slot
                                // on card_layer filled with the form's BackColor.
                                mcard_graphics.DrawImage(card_bitmap, new Rectangle(0, 0, 84, 102), t_buffer[0], t_buffer[1], 84, 102, GraphicsUnit.Pixel, ia);

                                // Clean up the old card
                                using (SolidBrush clear = new SolidBrush(this.BackColor))
                                    card_layer.FillRectangle(clear, new Rectangle(t_buffer[0], t_buffer[1], 84, 102));
                            }
                        }
                    } // A user card has been selected or dropped

                    // PreLoader.Key(10, e, {-1, 4, 2}) is a first hit test on the tap. Only when
                    // it passes are the candidate cells checked one by one.
                    if (Select_DuelCard)
                    {
                        if (PreLoader.Key(10, e, new int[] { -1, 4, 2 }))
                        {
                            // Find which duelable card was clicked
                            for (int i = 0; i < duelable_cards; i++)
                            {
                                // Maps i to the row of the i-th entry in Select_DCards whose
                                // column 0 is not -1. With rows 0 and 3 empty and rows 1 and 2
                                // filled, i = 1 skips row 0, counts row 1 as x = 1, then stops on
                                // row 2 with x = 2 by setting j to 8.
                                int x = 0;
                                for (int j = 0; j < 8; j++)
                                {
                                    if (Select_DCards[j, 0] != -1)
                                    {
                                        if (x == i)
                                        {
                                            x = j;
                                            j = 8;
                                        }
                                        else
                                        {
                                            x++;
                                        }
                                    }
                                }

                                int temp_y = Select_DCards[x, 0] / 4;
                                int temp_x = Select_DCards[x, 0] - (temp_y * 4);
                                temp_x = grid_x[temp_x];
                                temp_y = grid_y[temp_y];

                                // A hit on that cell's 84 x 102 rectangle stores its grid index in
                                // duel_chosen and sets i to duelable_cards to leave the outer
                                // loop.
                                if (new Rectangle(temp_x, temp_y, 84, 102).Contains(e.X, e.Y))
                                {
                                    duel_chosen = Select_DCards[x, 0];
                                    i = duelable_cards;
                                }
                            }
                        }
                    }
                }

                // Menu button pressed
                if (PreLoader.Key(10, e, new int[] { 0, 0 }))
                {
                    // PreLoader.Key(10, e, {0, 0}) tests the tap against the Menu button. Key(10,
                    // new int[2]) then returns the geometry handed to SButton, which paints the
                    // pressed state off screen before the frame is copied out.
                    t_buffer = PreLoader.Key(10, new int[2]);
                    _Draw.SButton(offScreenGraphics, "Menu", t_buffer, true);
                    button_sel = 1;
                    onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                }

             }
             // Options Menu
             else
             {
                 // button_sel is reset on every tap outside the game view, so it stays 0 when no
                 // rectangle is hit, and the branches below test it for that.
                 button_sel = 0;
                 // Check Mouse position against the option rectangles for selected buttons
                 switch (Window_Type)
                 {
                     case 1:
                         // The four option rectangles do not overlap (y 157-200, 207-250, 257-300,
                         // 323-366), so at most one sets button_sel to 1, 2, 3 or 4 and is
                         // highlighted.
                         if (new Rectangle(329, 157, 132, 44).Contains(e.X, e.Y))
                         {
                             button_sel = 1;
                             _Draw.SelectedWindow(offScreenGraphics, 329, 157, 132, 44, false);
                         }
                         if (new Rectangle(287, 207, 216, 44).Contains(e.X, e.Y))
                         {
                             button_sel = 2;
                             _Draw.SelectedWindow(offScreenGraphics, 287, 207, 216, 44, false);
                         }
                         if (new Rectangle(309, 257, 172, 44).Contains(e.X, e.Y))
                         {
                             button_sel = 3;
                             _Draw.SelectedWindow(offScreenGraphics, 309, 257, 172, 44, false);
                         }
                         if (new Rectangle(297, 323, 196, 44).Contains(e.X, e.Y))
                         {
                             button_sel = 4;
                             _Draw.SelectedWindow(offScreenGraphics, 297, 323,196,44,false);
                         }

                         // Copy Memory to the screen
                         onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                         break;

                     case 5:
                         // s_card starts at -1, and the tap column (x 85 to 168, y 66 to 431) is
                         // split into 66 px bands, one per enemy card, the last running from 330
                         // to the bottom. A tap at y 200 falls in 198 to 263 and picks E_Cards[2],
                         // but only if its Ownership is Self.
                         s_card = -1;
                         if (new Rectangle(85, 66, 84, 366).Contains(e.X, e.Y))
                         {
                             press_x = 0;
                             // Select a card from the enemy stack to Start the battle at
                             if (e.Y < 132)
                             {
                                 if (E_Cards[0].Ownership == Ownership.Self)
                                 {
                                     s_card = 0;
                                 }
                             }
                             if (e.Y >= 132 && e.Y < 198)
                             {
                                 if (E_Cards[1].Ownership == Ownership.Self)
                                 {
                                     s_card = 1;
                                 }
                             }
                             if (e.Y >= 198 && e.Y < 264)
                             {
                                 if (E_Cards[2].Ownership == Ownership.Self)
                                 {
                                     s_card = 2;
                                 }
                             }
                             if (e.Y >= 264 && e.Y < 330)
                             {
                                 if (E_Cards[3].Ownership == Ownership.Self)
                                 {
                                     s_card = 3;
                                 }
                             }
                             if (e.Y >= 330)
                             {
                                 if (E_Cards[4].Ownership == Ownership.Self)
                                 {
                                     s_card = 4;
                                 }
                             }

                             if (s_card != -1)
                             {
                                 // Stores the tap x only when a card was picked. Otherwise
                                 // press_x stays 0.
                                 press_x = e.X;
                                 // First_Select runs only for a card owned by Self. Taps on other
                                 // cards, or outside the column, leave s_card at -1 and trigger
                                 // nothing.
                                 First_Select(s_card);
                             }

                         }

                         break;

                     // Wager item quote
                     case 6:
                         // Wager choices are handled only for result_type 1 with wager_t 1, 3 or
                         // 4, the types that pick a card. The other wager types take no taps here.
                         if (result_type == 1)
                         {
                             switch (wager_t)
                             {
                                 case 1:
                                 case 3:
                                 case 4:
                                     // The Yes and No rectangles are 58 x 36 at x 336 and x 406, y
                                     // 366. A hit sets button_sel to 1 or 2 and redraws the choice
                                     // through Card_opt.
                                     if (new Rectangle(336, 366, 58, 36).Contains(e.X, e.Y))
                                     {
                                         button_sel = 1;
                                         _Duel.Card_opt(offScreenGraphics, Select.Yes);
                                     }
                                     if (new Rectangle(406, 366, 58, 36).Contains(e.X, e.Y))
                                     {
                                         button_sel = 2;
                                         _Duel.Card_opt(offScreenGraphics, Select.No);
                                     }
                                     break;
                                 case 2:
                                     break;
                             }
                         }

                         if (result_type == 4)
                         {
                             if (new Rectangle(277, 265, 122, 36).Contains(e.X, e.Y))
                             {
                                 button_sel = 1;
                                 _Duel.Draw_opt(offScreenGraphics, Select.Yes);
                             }
                             if (new Rectangle(432, 265, 90, 36).Contains(e.X, e.Y))
                             {
                                 button_sel = 2;
                                 _Duel.Draw_opt(offScreenGraphics, Select.No);
                             }
                             // If neither Draw_opt button was hit, button_sel is still 0 from the
                             // reset above, and the Normal state is drawn so no button stays
                             // highlighted.
                             if (button_sel == 0)
                             {
                                 _Duel.Draw_opt(offScreenGraphics, Select.Normal);
                             }
                         }

                         // Top Card Menu Bar
                         if (new Rectangle(11, 12, 238, 36).Contains(e.X, e.Y))
                         {
                             // save_dh steps the top bar through states. From -1, a tap highlights
                             // the 238 px bar and moves to 0. From 1, it highlights a 243 px bar,
                             // restores the 276 x 86 area at (262, 58) from card_bitmap, and moves
                             // to 2. In states 0 and 2 a tap changes nothing.
                             switch (save_dh)
                             {
                                 case -1:
                                     _Draw.SelectedWindow(offScreenGraphics, 11, 12, 238, 36, false);
                                     save_dh = 0;
                                     break;
                                 case 1:
                                     _Draw.SelectedWindow(offScreenGraphics, 11, 12, 243, 36, false);
                                     offScreenGraphics.DrawImage(card_bitmap, new Rectangle(262, 58, 276, 86), 262, 58, 276, 86, GraphicsUnit.Pixel, ia);
                                     save_dh = 2;
                                     break;
                             }
                         }

                         // One copy to the screen after all of the case 6 drawing, whether or not
                         // anything was hit.
                         onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                         break;

                     // After Battle Text
                     case 7:
                         // Yes reacts only while Main.Queue holds more than one entry. No is
                         // always live, and a miss on both redraws After_opt in its Normal state.
                         if (new Rectangle(271, 265, 140, 36).Contains(e.X, e.Y) && Main.Queue.Count > 1)
                         {
                             button_sel = 1;
                             _Duel.After_opt(offScreenGraphics, Select.Yes);
                         }
                         if (new Rectangle(439, 265, 87, 36).Contains(e.X, e.Y))
                         {
                             button_sel = 2;
                             _Duel.After_opt(offScreenGraphics, Select.No);
                         }
                         if (button_sel == 0)
                         {
                             _Duel.After_opt(offScreenGraphics, Select.Normal);
                         }

                         // Same top bar handling as in case 6, with the same save_dh steps from -1
                         // to 0 and from 1 to 2.
                         if (new Rectangle(11, 12, 238, 36).Contains(e.X, e.Y))
                         {
                             switch (save_dh)
                             {
                                 case -1:
                                     _Draw.SelectedWindow(offScreenGraphics, 11, 12, 238, 36, false);
                                     save_dh = 0;
                                     break;
                                 case 1:
                                     
                                     _Draw.SelectedWindow(offScreenGraphics, 11, 12, 243, 36, false);
                                     offScreenGraphics.DrawImage(card_bitmap, new Rectangle(262, 58, 276, 86), 262, 58, 276, 86, GraphicsUnit.Pixel, ia);

                                     save_dh = 2;
                                     break;
                             }
                         }
 

                         onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);

                         break;

                     // Intro Screen
                     case 8:
                         // intro_fade -1 offers two 74 x 36 buttons, at x 303 and x 423, and -2
                         // offers one at (363, 255). Any other value hit-tests nothing, but the
                         // buffer is still copied to the screen.
                         if (intro_fade == -1)
                         {
                             if (new Rectangle(303, 241, 74, 36).Contains(e.X, e.Y))
                             {
                                 button_sel = 1;
                                 _Draw.SelectedWindow(offScreenGraphics, 303, 241, 74, 36, false);
                             }
                             if (new Rectangle(423, 241, 74, 36).Contains(e.X, e.Y))
                             {
                                 button_sel = 2;
                                 _Draw.SelectedWindow(offScreenGraphics, 423, 241, 74, 36, false);
                             }
                         }

                         if (intro_fade == -2)
                         {
                             if (new Rectangle(363, 255, 74, 36).Contains(e.X, e.Y))
                             {
                                 button_sel = 1;
                                 _Draw.SelectedWindow(offScreenGraphics, 363, 255, 74, 36, false);
                             }
                         }

                         onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                         break;

                     // Window types 2, 3 and 4, and any value not listed, leave button_sel at 0
                     // and copy nothing to the screen.
                     case 2:
                         break;
                     case 3:
                         break;
                     case 4:
                         break;
                 }
             }
        } // mouse events handled
    }
}
