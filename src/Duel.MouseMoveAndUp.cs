/*
 * Handles pointer movement and release for the duel form, and contains helpers that snap a dropped
 * card to the board and repaint the score. Both handlers branch first on Window_Type. Value 0 is
 * the board, where a move drags the held card and hovers the Menu button. The other values are
 * overlay screens whose buttons are highlighted on move and acted on at release. Moves store the
 * hovered button in button_sel and the history-button state in save_dh, and most release branches
 * act only if button_sel still names the button under the pointer. Drawing goes to the off-screen
 * bitmap first and reaches the screen in one onScreenGraphics copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using static Tetra_Master.Resources.Constants;
using Tetra_Master.Settings;

namespace Tetra_Master
{
    public partial class Duel : Form
    {
        
        /// <summary>
        /// Runs on every pointer move and only repaints; apart from the hand-window drag handoff,
        /// it changes selection state (button_sel, s_card, save_dh) that Duel_MouseUp later reads.
        /// </summary>
        private void Duel_MouseMove(object sender, MouseEventArgs e)
        {
            // On the board these hold the card's previous top-left corner; in the hand window y
            // instead holds the previous s_card.
            int x;
            int y;

            //Window_Type 0 = Ingame, 1 = Menu, 5 = Hand, 6 = Wager Accept / Results, 7 = After Battle, 8 = Intro
            if (this.Window_Type == 0)
            {
                //Moves the card to the selected location.
                if (this.on_card && !this.snapping)
                {
                    // The old corner is kept so the area the card covered can be repainted before
                    // it is drawn at its new place.
                    x = (int)this.c_x;
                    y = (int)this.c_y;
                    // The new corner is the pointer position less the stored u_x/u_y offset.
                    this.c_x = e.X - this.u_x;
                    this.c_y = e.Y - this.u_y;

                    //Prevents drag off edge;
                    if (this.c_x < 0)
                        this.c_x = 0;

                    // 716 is 800 minus the 84-pixel card width, so the card stays wholly inside
                    // the 800-wide surface.
                    if (this.c_x > 716)
                        this.c_x = 716;

                    if (this.c_y < 0)
                        this.c_y = 0;

                    // 378 is 480 minus the 102-pixel card height, the same rule vertically.
                    if (this.c_y > 378)
                        this.c_y = 378;

                    //Survey the land.
                    this.offScreenGraphics.DrawImage(this.BackgroundBitmap, new Rectangle(x, y, 84, 102), new Rectangle(x, y, 84, 102), GraphicsUnit.Pixel);
                    // The first two values returned here are used as the x and y of a second
                    // 84x102 area, which is also restored from the background.
                    this.t_buffer = PreLoader.Key(10, new int[] { -1, 3, 0, this.card_number });
                    this.offScreenGraphics.DrawImage(this.BackgroundBitmap, new Rectangle(t_buffer[0], t_buffer[1], 84, 102), new Rectangle(t_buffer[0], t_buffer[1], 84, 102), GraphicsUnit.Pixel);
                    // Order matters: background first, then the card layer over the old area
                    // through ia, then the moving card on top, so the old place is cleared before
                    // the new one is drawn.
                    this.offScreenGraphics.DrawImage(this.card_bitmap, new Rectangle(x, y, 84, 102), x, y, 84, 102, GraphicsUnit.Pixel, this.ia);
                    this.offScreenGraphics.DrawImage(this.mcard_bitmap, new Rectangle(((int)this.c_x), (int)this.c_y, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, this.ia);
                    // One copy of the whole off-screen image puts the repainted frame on screen.
                    this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                }

                //Option Button
                this._Draw.SButton(this.offScreenGraphics, "Menu", PreLoader.Key(10, new int[] { 0, 0 }), false);

                // The Menu button was just repainted unselected off-screen; this bool overload of
                // PreLoader.Key is used as the hover test for that button.
                if (PreLoader.Key(10, e, new int[] { 0, 0 }))
                {
                    // The highlight is drawn and shown only on entering the button, not on every
                    // move inside it.
                    if (this.button_sel == 0)
                    {
                        this._Draw.SButton(this.offScreenGraphics, "Menu", PreLoader.Key(10, new int[] { 0, 0 }), true);
                        this.button_sel = 1;
                        this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                    }
                }
                else
                {
                    // On leaving, one blit shows the unselected button painted above; later moves
                    // outside do no screen copy.
                    if (this.button_sel == 1)
                        this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);

                    this.button_sel = 0;
                }
            }
            else //Menu
            {
                // Overlay screens: each case hit-tests its own fixed rectangles and leaves the
                // last hovered choice in button_sel.
                switch (this.Window_Type)
                {
                    case 1:
                        // The plain menu is redrawn first so a highlight from an earlier move is
                        // cleared before the current one is drawn.
                        this._Duel.Menu(this.offScreenGraphics, -1);

                        // The four menu rows do not overlap, so at most one highlight is drawn;
                        // outside all of them button_sel keeps its old value.
                        if (new Rectangle(329, 157, 132, 44).Contains(e.X, e.Y))
                        {
                            this.button_sel = 1;
                            this._Draw.SelectedWindow(this.offScreenGraphics, 329, 157, 132, 44, false);
                        }

                        if (new Rectangle(287, 207, 216, 44).Contains(e.X, e.Y))
                        {
                            this.button_sel = 2;
                            this._Draw.SelectedWindow(this.offScreenGraphics, 287, 207, 216, 44, false);
                        }

                        if (new Rectangle(309, 257, 172, 44).Contains(e.X, e.Y))
                        {
                            this.button_sel = 3;
                            this._Draw.SelectedWindow(this.offScreenGraphics, 309, 257, 172, 44, false);
                        }

                        if (new Rectangle(297, 323, 196, 44).Contains(e.X, e.Y))
                        {
                            this.button_sel = 4;
                            this._Draw.SelectedWindow(this.offScreenGraphics, 297, 323, 196, 44, false);
                        }

                        // One copy shows the menu together with any highlight.
                        this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                        break;

                    case 5: //Hand Window

                        // The hand strip is 84 wide and runs from y 66 to 432 in 66-pixel rows;
                        // for example e.Y = 200 falls in row 2 (198 to 263).
                        if (new Rectangle(85, 66, 84, 366).Contains(e.X, e.Y))
                        {
                            // The previous selection is kept so First_Select runs only when the
                            // highlighted card changes.
                            y = s_card;
                            //Highlight

                            this.s_card = -1;

                            // A row is selectable only while that E_Cards slot has Ownership.Self;
                            // otherwise s_card stays -1.
                            if (e.Y < 132 && E_Cards[0].Ownership == Ownership.Self)
                                this.s_card = 0;

                            if (e.Y >= 132 && e.Y < 198 && E_Cards[1].Ownership == Ownership.Self)
                                this.s_card = 1;

                            if (e.Y >= 198 && e.Y < 264 && E_Cards[2].Ownership == Ownership.Self)
                                this.s_card = 2;

                            if (e.Y >= 264 && e.Y < 330 && E_Cards[3].Ownership == Ownership.Self)
                                this.s_card = 3;

                            if (e.Y >= 330 && E_Cards[4].Ownership == Ownership.Self)
                                this.s_card = 4;
                            
                            // Moving within the same row does not call First_Select again.
                            if (this.s_card != y && this.s_card != -1)
                                First_Select(this.s_card);

                            // Over a row whose card is not Self-owned, First_Select(-1) is called
                            // on every such move.
                            if (this.s_card == -1)
                                First_Select(-1);
                        }

                        //Card drag
                        bool drag_card = true;
                        // Horizontal distance in pixels that the card must be dragged right before
                        // it counts as chosen.
                        int comparable = 60;

                        // press_x is the X position where the press started. A negative offset,
                        // meaning a drag to the left, stops the drag.
                        if ((85 + (e.X - press_x)) < 85)
                            drag_card = false;

                        // Only a held press drags: the stylus never moves unpressed, but a desktop
                        // hover (no button) would pick the card under it or the one just declined.
                        if (this.s_card == -1 || e.Button == MouseButtons.None)
                            drag_card = false;
                      
                        // With a selected card, a held button and no leftward offset, the card
                        // follows the pointer until the offset reaches comparable.
                        if (drag_card)
                        {
                            // For example, with press_x = 100 and e.X = 140 the offset is 40, so
                            // the card is drawn at x 125 and its info panel at x 229; at e.X = 165
                            // the offset is 65 and the choice is made.
                            if (e.X - press_x < comparable)
                            {
                                // The full frame is rebuilt from the background and card layer,
                                // because the card and info panel slide across other content.
                                this.offScreenGraphics.DrawImage(this.BackgroundBitmap, 0, 0);
                                this.offScreenGraphics.DrawImage(this.card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, ia);

                                this.offScreenGraphics.DrawImage(this.mcard_bitmap, new Rectangle(85 + (e.X - this.press_x), this.y_p[s_card], 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, this.ia);
                                this.offScreenGraphics.DrawImage(this.info_bitmap, new Rectangle(189 + (e.X - this.press_x), this.y_p[s_card], 212, 100), 0, 0, 212, 100, GraphicsUnit.Pixel, this.ia);

                                this._Draw.Window(this.offScreenGraphics, 1, 269, 28, 262, 40, true);
                                this._Draw.HorizontalBar(this.offScreenGraphics, 269, 22, 262, 2);
                                this._Draw.WindowName(this.offScreenGraphics, 281, 16, WindowNames.help);
                                this._Draw.Text(this.offScreenGraphics, "Drag right to choose", 281, 40, 2, false);
                                this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                            }
                            else
                            {
                                // -1 matches no case in this switch or the Window_Type switch in
                                // Duel_MouseUp, so later moves and releases in the hand window do
                                // nothing while Post_Actions2 runs with x 145.
                                Window_Type = -1;
                                this.Post_Actions2(85 + comparable);
                            }
                        }

                        break;

                    case 6: //Wager and results page
                        // When button_sel is 0 this block is skipped; otherwise it is reset to -1
                        // and set to 1 or 2 by the hit tests below.
                        if (result_type == 1 && button_sel != 0) //You wish to wager and they have agreed.
                        {
                            this.button_sel = -1;
                            // Only wager types 1, 3 and 4 show the Yes/No card buttons; other
                            // values draw nothing here.
                            switch (this.wager_t)
                            {
                                case 1:
                                case 3:
                                case 4:
                                    if (new Rectangle(336, 366, 58, 36).Contains(e.X, e.Y))
                                    {
                                        this.button_sel = 1;
                                        this._Duel.Card_opt(this.offScreenGraphics, Select.Yes);
                                    }

                                    if (new Rectangle(406, 366, 58, 36).Contains(e.X, e.Y))
                                    {
                                        this.button_sel = 2;
                                        this._Duel.Card_opt(this.offScreenGraphics, Select.No);
                                    }

                                    // Outside both buttons, the normal state is redrawn to clear
                                    // any previous highlight.
                                    if (this.button_sel == -1)
                                        this._Duel.Card_opt(this.offScreenGraphics, Select.Normal);

                                    break;
                            }
                        }

                        //Draw Options
                        if (result_type == 4)
                        {
                            // For result type 4, button_sel is reset on every move, so a release
                            // acts only if the last move ended over a button.
                            this.button_sel = 0;

                            if (new Rectangle(277, 265, 122, 36).Contains(e.X, e.Y))
                            {
                                this.button_sel = 1;
                                this._Duel.Draw_opt(this.offScreenGraphics, Select.Yes);
                            }

                            if (new Rectangle(432, 265, 90, 36).Contains(e.X, e.Y))
                            {
                                this.button_sel = 2;
                                this._Duel.Draw_opt(this.offScreenGraphics, Select.No);
                            }

                            if (this.button_sel == 0)
                                this._Duel.Draw_opt(this.offScreenGraphics, Select.Normal);
                        }

                        // The history button follows a four-state cycle in save_dh: -1 unsaved and
                        // not hovered, 0 unsaved and hovered, 1 saved and not hovered, 2 saved and
                        // hovered.
                        if (new Rectangle(11, 12, 238, 36).Contains(e.X, e.Y))
                        {
                            // States 0 and 2 are left unchanged here, so the highlight is drawn
                            // only on entering the button.
                            switch (this.save_dh)
                            {
                                case -1:
                                    this._Draw.SelectedWindow(this.offScreenGraphics, 11, 12, 238, 36, false);
                                    
                                    this.save_dh = 0;
                                    break;

                                case 1:
                                    // After saving the button is 243 wide instead of 238, and
                                    // hovering also reveals the saved-path panel at 262,58 from
                                    // the card layer.
                                    this._Draw.SelectedWindow(this.offScreenGraphics, 11, 12, 243, 36, false);

                                    this.offScreenGraphics.DrawImage(this.card_bitmap, new Rectangle(262, 58, 276, 86), 262, 58, 276, 86, GraphicsUnit.Pixel, this.ia);
                                    this.save_dh = 2;
                                    break;
                            }
                        }
                        else
                        {
                            // On leaving, the button is drawn unhighlighted and the state drops
                            // back (0 to -1, 2 to 1); with state 2, the panel area is also
                            // restored from the background.
                            switch (this.save_dh)
                            {
                                case 0:
                                    this._Draw.Window(this.offScreenGraphics, 1, 11, 12, 238, 36, false);
                                    
                                    this.save_dh = -1;
                                    break;

                                case 2:
                                    this._Draw.Window(this.offScreenGraphics, 1, 11, 12, 243, 36, false);

                                    this.offScreenGraphics.DrawImage(this.BackgroundBitmap, new Rectangle(262, 58, 276, 86), new Rectangle(262, 58, 276, 86), GraphicsUnit.Pixel);
                                    this.save_dh = 1;
                                    break;
                            }
                        }

                        // All changes made for this screen are shown by one copy.
                        this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                        break;

                    case 7: //Post Results Screen
                        //Aftermath Menu
                        if (new Rectangle(271, 265, 140, 36).Contains(e.X, e.Y) && Main.Queue.Count > 1)
                        {
                            this.button_sel = 1;
                            this._Duel.After_opt(this.offScreenGraphics, Select.Yes);
                        }

                        if (new Rectangle(439, 265, 87, 36).Contains(e.X, e.Y))
                        {
                            this.button_sel = 2;
                            this._Duel.After_opt(this.offScreenGraphics, Select.No);
                        }

                        // If button_sel is still 0 after the hit tests, the options are redrawn in
                        // the normal state.
                        if (this.button_sel == 0)
                            this._Duel.After_opt(this.offScreenGraphics, Select.Normal);

                        //History Button
                        if (new Rectangle(11, 12, 238, 36).Contains(e.X, e.Y))
                        {
                            // Same history-button state cycle as on the wager and results screen.
                            switch (this.save_dh)
                            {
                                case -1:
                                    this._Draw.SelectedWindow(this.offScreenGraphics, 11, 12, 238, 36, false);
                                    
                                    this.save_dh = 0;
                                    break;

                                case 1:
                                    this._Draw.SelectedWindow(this.offScreenGraphics, 11, 12, 243, 36, false);

                                    this.offScreenGraphics.DrawImage(this.card_bitmap, new Rectangle(262, 58, 276, 86), 262, 58, 276, 86, GraphicsUnit.Pixel, this.ia);
                                    this.save_dh = 2;
                                    break;
                            }
                        }
                        else
                        {
                            switch (this.save_dh)
                            {
                                case 0:
                                    this._Draw.Window(this.offScreenGraphics, 1, 11, 12, 238, 36, false);
                                    
									this.save_dh = -1;
                                    break;

                                case 2:
                                    this._Draw.Window(this.offScreenGraphics, 1, 11, 12, 243, 36, false);

                                    this.offScreenGraphics.DrawImage(this.BackgroundBitmap, new Rectangle(262, 58, 276, 86), new Rectangle(262, 58, 276, 86), GraphicsUnit.Pixel);
									this.save_dh = 1;
									break;
                            }
                        }

                        this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                        break;

                    case 8: //Opener - Always the Same.
                        // intro_fade -1 shows two buttons; both are redrawn unselected before the
                        // hovered one is highlighted.
                        if (this.intro_fade == -1) //Waiting for user
                        {
                            this._Draw.Window(this.offScreenGraphics, 1, 303, 241, 74, 36, false);
                            this._Draw.Window(this.offScreenGraphics, 1, 423, 241, 74, 36, false);

                            if (new Rectangle(303, 241, 74, 36).Contains(e.X, e.Y))
                            {
                                this.button_sel = 1;
                                this._Draw.SelectedWindow(this.offScreenGraphics, 303, 241, 74, 36, false);
                            }

                            if (new Rectangle(423, 241, 74, 36).Contains(e.X, e.Y))
                            {
                                this.button_sel = 2;
                                this._Draw.SelectedWindow(this.offScreenGraphics, 423, 241, 74, 36, false);
                            }
                        }

                        // intro_fade -2 shows a single button at 363,255.
                        if (this.intro_fade == -2)
                        {
                            if (new Rectangle(363, 255, 74, 36).Contains(e.X, e.Y))
                            {
                                this.button_sel = 1;
                                this._Draw.SelectedWindow(this.offScreenGraphics, 363, 255, 74, 36, false);
                            }
                            else
                            {
                                // The unselected frame is redrawn only if this button was the one
                                // last highlighted.
                                if (this.button_sel == 1)
                                    this._Draw.Window(this.offScreenGraphics, 1, 363, 255, 74, 36, false);
                            }
                        }

                        // One copy puts this screen's changes on screen.
                        this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                        break;
                }
            }

        }
		
        /// <summary>
        /// Acts on release using the state that moves and presses left behind: on_card,
        /// Select_DuelCard, button_sel, save_dh and Window_Type.
        /// </summary>
        private void Duel_MouseUp(object sender, MouseEventArgs e)
        {
            // Leaving is deferred to the end so every branch below finishes its drawing first.
            bool leave = false;

            if (this.Window_Type == 0)
            {
                // Board input is accepted only while User_action is set.
                if (User_action)
                {
                    //Cards
                    if (this.on_card) //Release from card
                    {
                        // card_added is cleared here; Card_GridNum sets it again only if the card
                        // lands on a free cell.
                        this.card_added = false;
                        this.on_card = false;

                        if (this.Card_GridNum())
                        {
                            // The cell index is row * 4 + column; for example grid_place {2, 1}
                            // gives p = 6.
                            int p = (grid_place[1] * 4) + grid_place[0];
                            this.dueling_card = p;
                            // The grid entry records the placing side and hand index, and the card
                            // stores its cell, so later code can find the card from either side.
                            this.grid_objects[p] = "y_" + this.card_number.ToString();
                            this.Y_Cards[this.card_number].GridPlace = p;

                            //Data Log
                            this.now_step.Add_grid(Ownership.Self, this.card_number, this.Y_Cards[this.card_number].CardFace, p);
                        }

                        // The snap timer starts whether or not a cell was found.
                        this.snapping = true;
                        this.snap.Enabled = true;
                    }

                    // A duel target is confirmed only by releasing inside the card that
                    // duel_chosen names.
                    if (this.Select_DuelCard && this.duel_chosen != -1)
                    {
                        // For example, duel_chosen 9 gives row r = 2 and column l = 1, which are
                        // then turned into pixel coordinates through grid_x and grid_y.
                        int r = (duel_chosen / 4);
                        int l = (duel_chosen - (r * 4));
                        l = this.grid_x[l];
                        r = this.grid_y[r];

                        if (new Rectangle(l, r, 84, 102).Contains(e.X, e.Y))
                        {
                            this.flash.Enabled = false;
                            this.Select_DuelCard = false;
                            // The flash is stopped and the board area is redrawn from the card
                            // layer, which clears any flash highlight, before duel_Action runs.
                            this.offScreenGraphics.DrawImage(this.card_bitmap, new Rectangle(224, 33, 342, 414), 224, 33, 342, 414, GraphicsUnit.Pixel, this.ia);
                            this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);

                            this.duel_Action();
                        }
                    }
                }

                //Options
                this._Draw.Window(this.Background, 1, 20, 412, 106, 48, true);
                // The Menu button is redrawn unselected on the Background graphics after every
                // board release.
                this._Draw.Text(this.Background, "Menu", 38, 426, 1, false);

                if (new Rectangle(20, 412, 106, 48).Contains(e.X, e.Y))
                {
                    // The menu opens only if the last move left the pointer over the button
                    // (button_sel 1).
                    if (this.button_sel == 1)
                    {
                        // The menu cannot open while any of the flash, turn, snap or duel-action
                        // timers is running; the release then just recopies the frame.
                        if (!this.flash.Enabled && !this.Turn_Timer.Enabled && !this.snap.Enabled && !this.duel_actionT.Enabled)
                        {
                            this._Draw.Tint(this.offScreenGraphics, 100, 0, 0, 800, 480);
                            this._Duel.Menu(this.offScreenGraphics, -1);
                            // The board is tinted and the menu drawn before Window_Type switches
                            // to 1.
                            this.Window_Type = 1;
                        }

                        this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                    }
                }
            }
            else
            {
                // This runs before the screen switch for every overlay screen, because the history
                // button exists on more than one of them.
                switch (save_dh)
                {
                    // A release while the saved-path panel is shown hides it and returns to state
                    // 1.
                    case 2:
                        this.offScreenGraphics.DrawImage(this.BackgroundBitmap, new Rectangle(262, 58, 276, 86), new Rectangle(262, 58, 276, 86), GraphicsUnit.Pixel);
                        this._Draw.Window(this.offScreenGraphics, 1, 11, 12, 243, 36, false);
                        
						this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                        this.save_dh = 1;
                        break;

                    // A release while the unsaved button is hovered saves the history, relabels
                    // both areas on card_layer, and copies them to the off-screen image.
                    case 0:
                        this.SaveHistory();
                        this._Draw.TButton(card_layer, "Duel History: saved", new int[] { 11, 12, 244, 36, 1, 2 }, false);
                        this._Draw.TButton(card_layer, "History Saved to:", new int[] { 262, 58, 276, 86, 1, 2 }, false);

                        // The file name is built from the five s_time parts.
                        string time = this.s_time[0] + "-" + this.s_time[1] + "-" + this.s_time[2] + "," + this.s_time[3] + this.s_time[4] + ".txt";

                        // The name is centred on x 400, half of the 800-wide surface, by
                        // subtracting half its measured width.
                        this._Draw.Text(card_layer, time, 400 - (this._Draw.TextSize(time, 2) / 2), 108, 2, false);
                        this.offScreenGraphics.DrawImage(this.card_bitmap, new Rectangle(262, 58, 276, 86), 262, 58, 276, 86, GraphicsUnit.Pixel, this.ia);
                        this.offScreenGraphics.DrawImage(this.card_bitmap, new Rectangle(11, 12, 243, 36), new Rectangle(11, 12, 243, 36), GraphicsUnit.Pixel);
                        this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                        this.save_dh = 1;
                        break;
                }

                // Each case acts only when the release lands inside a button; most also require
                // button_sel to match the button the last move highlighted.
                switch (this.Window_Type)
                {
                    case 1: //Menu

                        // Resume: the board is rebuilt from the background and card layer, and
                        // later input goes to the board branch.
                        if (new Rectangle(329, 157, 132, 44).Contains(e.X, e.Y))
                        {
                            this.offScreenGraphics.DrawImage(this.BackgroundBitmap, 0, 0);
                            this.offScreenGraphics.DrawImage(this.card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, this.ia);

                            this.Window_Type = 0;
                        }

                        // The two middle items only redraw the menu here.
                        if (new Rectangle(287, 207, 216, 44).Contains(e.X, e.Y))
                        {
                            this._Duel.Menu(this.offScreenGraphics, -1);
                        }

                        if (new Rectangle(309, 257, 172, 44).Contains(e.X, e.Y))
                        {
                            this._Duel.Menu(this.offScreenGraphics, -1);
                        }

                        // The quit item copies the log, both card sets and the grid into
                        // Main.Queue[0], then marks the form to leave.
                        if (new Rectangle(297, 323, 196, 44).Contains(e.X, e.Y))
                        {
                            Main.Queue[0].Log = this.Log;
                            Main.Queue[0].e_cards = this.E_Cards;
                            Main.Queue[0].y_cards = this.Y_Cards;
                            Main.Queue[0].grid_objects = this.grid_objects;
                            leave = true;
                        }

                        this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                        break;

                    case 5: //Hand Window
                        
                        // A release in the hand window with a card still selected means the drag
                        // did not reach the threshold, so the hand is redrawn at its rest
                        // position.
                        if (s_card != -1)
                        {
                            this.offScreenGraphics.DrawImage(this.BackgroundBitmap, 0, 0);

                            // The hand strip on card_layer is cleared with the form colour before
                            // the five cards are redrawn.
                            SolidBrush clear = new SolidBrush(this.BackColor);

                            this.card_layer.FillRectangle(clear, new Rectangle(85, 66, 84, 366));
                            clear.Dispose();

                            for (int i = 0; i < 5; i++)
                            {
                                this._Card.DrawCard(this.card_layer, 85, this.y_p[i], E_Cards[i].Ownership, E_Cards[i].CardFace, E_Cards[i].Stats, E_Cards[i].Arrows);
                            }

                            this.offScreenGraphics.DrawImage(this.card_bitmap, new Rectangle(0, 0, 800, 480), 0, 0, 800, 480, GraphicsUnit.Pixel, this.ia);

                            // The help window is drawn again with the plain "Select a card" prompt
                            // that replaces the drag hint.
                            this._Draw.Window(this.offScreenGraphics, 1, 308, 28, 184, 40, true);
                            this._Draw.HorizontalBar(this.offScreenGraphics, 308, 22, 184, 2);
                            this._Draw.WindowName(this.offScreenGraphics, 320, 16, WindowNames.help);
                            this._Draw.Text(this.offScreenGraphics, "Select a card", 320, 40, 2, false);
                            this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);
                        }
                        break;

                    case 6: //Wager and results page
                    
                        // The card buttons are reset to normal first, then the matching choice is
                        // accepted only if it was the one hovered.
                        if (result_type == 1) //You wish to wager and they have agreed.
                        {
                            switch (this.wager_t)
                            {
                                case 1:
                                case 3:
                                case 4:
                                    this._Duel.Card_opt(this.offScreenGraphics, Select.Normal);

                                    if (new Rectangle(336, 366, 58, 36).Contains(e.X, e.Y))
                                    {
                                        if (this.button_sel == 1)
                                            this.Accept_Card(true);
                                    }

                                    if (new Rectangle(406, 366, 58, 36).Contains(e.X, e.Y))
                                    {
                                        if (this.button_sel == 2)
                                            this.Accept_Card(false);
                                    }

                                    break;
                            }
                        }

                        if (result_type == 4)
                        {
                            // Draw_Action(-1) is called and the frame shown before the chosen
                            // option, 1 or 2, is passed in.
                            Draw_Action(-1);

                            this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);

                            if (new Rectangle(277, 265, 122, 36).Contains(e.X, e.Y))
                            {
                                if (this.button_sel == 1)
                                    Draw_Action(1);
                            }

                            if (new Rectangle(432, 265, 90, 36).Contains(e.X, e.Y))
                            {
                                if (this.button_sel == 2)
                                    Draw_Action(2);
                            }
                        }

                        break;

                    case 7: //Post Results Screen     

                        // The options are redrawn normal and shown before End_Duel runs, so the
                        // screen does not keep a highlight.
                        this._Duel.After_opt(this.offScreenGraphics, Select.Normal);
                        this.onScreenGraphics.DrawImage(this.offScreenBitmap, 0, 0);

                        // The first argument 1 marks this screen to End_Duel, and the second gives
                        // the chosen button.
                        if (new Rectangle(271, 265, 140, 36).Contains(e.X, e.Y))
                        {
                            if (this.button_sel == 1)
                                this.End_Duel(1, 1);
                        }

                        if (new Rectangle(439, 265, 90, 36).Contains(e.X, e.Y))
                        {
                            if (this.button_sel == 2)
                                this.End_Duel(1, 2);
                        }

                        break;

                    case 8: //Opener - Always the Same.

                        // On the opener, the two buttons pass 0 and the chosen button to End_Duel.
                        if (this.intro_fade == -1) //Waiting for user
                        {
                            if (new Rectangle(303, 241, 74, 36).Contains(e.X, e.Y))
                            {
                                if (this.button_sel == 1)
                                    this.End_Duel(0, 1);
                            }

                            if (new Rectangle(423, 241, 74, 36).Contains(e.X, e.Y))
                            {
                                if (this.button_sel == 2)
                                    this.End_Duel(0, 2);
                            }
                        }

                        if (this.intro_fade == -2)
                        {
                            // With the single button, any release inside it ends with choice 2,
                            // whatever button_sel holds.
                            if (new Rectangle(363, 255, 74, 36).Contains(e.X, e.Y))
                            {
                                this.End_Duel(0, 2);
                            }
                        }
                        break;

                }
            }

            //FInal things
            if (leave)
                Leave();
        }

        /// <summary>
        /// Looks for a free board cell near the dragged card's corner (c_x, c_y) and stores its
        /// column and row in grid_place, or -1 for both if there is none.
        /// </summary>
        private bool Card_GridNum()
        {
            bool grided = false;

            // Both entries are reset first so a miss leaves no stale cell for later code.
            this.grid_place[0] = -1;
            this.grid_place[1] = -1;

            for (int i = 0; i < 4; i++)
            {
                // The row test uses the absolute distance to each row's y; for example grid_y 100
                // and c_y 130 give 30, which is under 39, so that row is searched.
                int f = this.grid_y[i] - ((int)this.c_y);
                if (f < 0)
                    f *= -1;

                if (f < 39)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        int k = this.grid_x[j] - ((int)this.c_x);
                        if (k < 0)
                            k *= -1;

                        // A column matches when it is under 34 pixels away and its grid slot is
                        // null, so an occupied cell is skipped and a later cell may match.
                        if (k < 34 && grid_objects[(i * 4) + j] == null)
                        {
                            this.grid_place[0] = j;
                            this.grid_place[1] = i;
                            grided = true;
                            this.card_added = true;

                            //"Exit" loop
                            i = 4;
                            // Setting both counters to 4 ends both loops after the first free cell
                            // found in row-then-column order.
                            j = 4;
                        }
                    }
                }
            }

            return grided;
        }

        /// <summary>
        /// Counts placed cards by owner, then repaints the score area of the off-screen image and
        /// shows only that area on screen.
        /// </summary>
        private void UpdateScore()
        {
            // Index 0 counts Self-owned cards and index 1 all others.
            int[] score_s = new int[2];

            int a;

            //Gets score
            for (a = 0; a < 5; a++)
            {
                // Cards with GridPlace -1 are not on the board and are not counted; for example
                // three placed cards, two Self-owned, give {2, 1}.
                if (E_Cards[a].GridPlace != -1)
                    if (E_Cards[a].Ownership == Ownership.Self)
                        score_s[0]++;
                    else
                        score_s[1]++;

                if (Y_Cards[a].GridPlace != -1)
                    if (Y_Cards[a].Ownership == Ownership.Self)
                        score_s[0]++;
                    else
                        score_s[1]++;
            }

            //Paints the bottom over
            this.r_buffer = PreLoader.Key(10, 0, new int[] { -1, 5, 0 });

            // The rectangle returned by PreLoader.Key is used as both source and target, so these
            // calls restore the same screen areas from the background.
            this.offScreenGraphics.DrawImage(this.BackgroundBitmap, this.r_buffer, this.r_buffer, GraphicsUnit.Pixel);

            this.r_buffer = PreLoader.Key(10, 0, new int[] { -1, 5, 1 });
            this.offScreenGraphics.DrawImage(this.BackgroundBitmap, this.r_buffer, this.r_buffer, GraphicsUnit.Pixel);

            // The new score is drawn on card_layer, then that area is copied from card_bitmap
            // through ia.
            this._Duel.ScoreUpdate(this.card_layer, score_s);
            this.r_buffer = PreLoader.Key(10, 0, new int[] { -1, 5, 2 });

            this.offScreenGraphics.DrawImage(this.card_bitmap, this.r_buffer, this.r_buffer.X, this.r_buffer.Y, this.r_buffer.Width, this.r_buffer.Height, GraphicsUnit.Pixel, this.ia);

            // Only the score rectangle is copied to the screen, not the whole frame.
            this.onScreenGraphics.DrawImage(this.offScreenBitmap, r_buffer, r_buffer, GraphicsUnit.Pixel);
        }
    }
}
