using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Tetra_Master.Resources;
using Tetra_Master.Settings;

namespace Tetra_Master
{
    /// <summary>
    /// The duel's board rules (who a placed card flips or fights) and the pieces Duel draws over
    /// the board: score, HP badges, flashes, combo logo, result banner and the duel menus.
    /// </summary>
    public class DuelItems
    {
        private DrawWindow _Draw = new DrawWindow();
        private ICard _Card = new ICard();

        // Column and row step of each arrow, clockwise from the top-left as in BattleCard.Arrows.
        private int[] a_col = new int[] { -1, 0, 1, 1, 1, 0, -1, -1 };
        private int[] a_row = new int[] { -1, -1, -1, 0, 1, 1, 1, 0 };

        // Lunge of the attacker and push of the defender over the 8 slide frames.
        private int[] lunge = new int[] { 0, 6, 12, 18, 12, 6, 0, 0 };
        private int[] push = new int[] { 0, 0, 0, 6, 10, 6, 3, 0 };

        // Sprites are keyed on white, Duel's own layers on (8, 8, 8).
        ImageAttributes ia = new ImageAttributes();
        ImageAttributes ib = new ImageAttributes();

        // Flat sources for DrawAlpha, which always reads its source from the origin.
        private Bitmap white_bitmap;
        private Graphics white_layer;
        private Bitmap red_bitmap;
        private Graphics red_layer;
        private Bitmap button_bitmap;
        private Graphics button_layer;

        public void Load()
        {
            ia.SetColorKey(Color.FromArgb(255, 255, 255), Color.FromArgb(255, 255, 255));
            ib.SetColorKey(Color.FromArgb(8, 8, 8), Color.FromArgb(8, 8, 8));

            int[] t_buff = PreLoader.Key(10, new int[] { -1, 1 });
            white_bitmap = new Bitmap(t_buff[0], t_buff[1]);
            white_layer = Graphics.FromImage(white_bitmap);
            white_layer.Clear(Color.White);
            red_bitmap = new Bitmap(t_buff[0], t_buff[1]);
            red_layer = Graphics.FromImage(red_bitmap);
            _Card.BlankCard_g(red_layer, (int)Constants.CardBacks.red);
            button_bitmap = new Bitmap(140, 36);
            button_layer = Graphics.FromImage(button_bitmap);
        }
        public void Dispose()
        {
            _Draw.Dispose();
            _Card.Dispose();
            ia.Dispose();
            ib.Dispose();
            white_layer.Dispose();
            white_bitmap.Dispose();
            red_layer.Dispose();
            red_bitmap.Dispose();
            button_layer.Dispose();
            button_bitmap.Dispose();
            GC.Collect();
        }

        #region Rules
        /// <summary>
        /// The cell next to place in arrow direction a, or -1 off the 4x4 board.
        /// </summary>
        private int Space(int place, int a)
        {
            int col = place % 4 + a_col[a];
            int row = place / 4 + a_row[a];
            if (col < 0 || col > 3 || row < 0 || row > 3)
                return -1;
            return row * 4 + col;
        }

        /// <summary>
        /// True when a card ("y_" or "e_", not a brick) lies in any of the cells around place, so
        /// that Flip_or_Duel has something to look at.
        /// </summary>
        public bool Area_Action(int place, string[] grid_objects)
        {
            for (int a = 0; a < 8; a++)
            {
                int n = Space(place, a);
                if (n != -1 && grid_objects[n] != null && grid_objects[n].Substring(0, 1) != "g")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Row a: the cell the card's arrow a points at ([a,0], -1 for no arrow or off the board)
        /// and the side of that cell facing the card, (a + 4) % 8, as the flash style ([a,1]).
        /// </summary>
        public int[,] Arrow_to_Space(BattleCard card)
        {
            int[,] spaces = new int[8, 2];
            for (int a = 0; a < 8; a++)
            {
                spaces[a, 0] = -1;
                spaces[a, 1] = -1;
                if (card.Arrows[a] == 1)
                {
                    spaces[a, 0] = Space(card.GridPlace, a);
                    if (spaces[a, 0] != -1)
                        spaces[a, 1] = (a + 4) % 8;
                }
            }
            return spaces;
        }

        /// <summary>
        /// Judges the card just put on place. [0][0,0] is 0 for nothing, 1 for flips, 2 for duels;
        /// [1] lists the cards, one a row from row 0 and -1 after the last: cell, side (0 Y_Cards,
        /// 1 E_Cards), hand index, then the arrow for a duel or the flash style for a flip. As after
        /// a battle, an arrow reaches a card that is not a brick and not the placer's own; a card
        /// pointing back is fought, any other is flipped, and flips wait while there is a duel.
        /// </summary>
        public int[][,] Flip_or_Duel(int place, string[] grid_objects, Dictionary<int, BattleCard> Y_Cards, Dictionary<int, BattleCard> E_Cards)
        {
            int[][,] result = new int[2][,];
            result[0] = new int[1, 1];
            int[,] flips = new int[8, 4];
            int[,] duels = new int[8, 4];
            int f = 0, d = 0;

            BattleCard placed = Hand_Card(grid_objects[place], Y_Cards, E_Cards);
            for (int a = 0; a < 8; a++)
            {
                flips[a, 0] = -1;
                duels[a, 0] = -1;
            }
            for (int a = 0; a < 8; a++)
            {
                int n = Space(place, a);
                if (placed.Arrows[a] != 1 || n == -1 || grid_objects[n] == null || grid_objects[n].Substring(0, 1) == "g")
                    continue;
                BattleCard target = Hand_Card(grid_objects[n], Y_Cards, E_Cards);
                if (target.Ownership == placed.Ownership)
                    continue;
                int side = grid_objects[n].Substring(0, 1) == "e" ? 1 : 0;
                int index = int.Parse(grid_objects[n].Substring(2, 1));
                if (target.Arrows[(a + 4) % 8] == 1)
                {
                    duels[d, 0] = n; duels[d, 1] = side; duels[d, 2] = index; duels[d, 3] = a;
                    d++;
                }
                else
                {
                    flips[f, 0] = n; flips[f, 1] = side; flips[f, 2] = index; flips[f, 3] = (a + 4) % 8;
                    f++;
                }
            }

            result[1] = flips;
            if (d > 0)
            {
                result[0][0, 0] = 2;
                result[1] = duels;
            }
            else if (f > 0)
            {
                result[0][0, 0] = 1;
            }
            return result;
        }

        /// <summary>
        /// The card a grid string names: "y_N" is Y_Cards[N], "e_N" is E_Cards[N].
        /// </summary>
        private BattleCard Hand_Card(string grid_object, Dictionary<int, BattleCard> Y_Cards, Dictionary<int, BattleCard> E_Cards)
        {
            int index = int.Parse(grid_object.Substring(2, 1));
            if (grid_object.Substring(0, 1) == "e")
                return E_Cards[index];
            return Y_Cards[index];
        }

        /// <summary>
        /// Pixel offsets [0 attacker / 1 defender, frame 0..7, 0 x / 1 y]: the attacker lunges
        /// toward the defender, which is pushed back the same way. Cards in one column never move
        /// sideways, cards in one row never move up or down.
        /// </summary>
        public int[, ,] Duel_moving(int attacker, int defender)
        {
            int[, ,] moving = new int[2, 8, 2];
            int sx = Math.Sign(defender % 4 - attacker % 4);
            int sy = Math.Sign(defender / 4 - attacker / 4);
            for (int s = 0; s < 8; s++)
            {
                moving[0, s, 0] = sx * lunge[s];
                moving[0, s, 1] = sy * lunge[s];
                moving[1, s, 0] = sx * push[s];
                moving[1, s, 1] = sy * push[s];
            }
            return moving;
        }
        #endregion

        #region Board
        /// <summary>
        /// Player's score (blue) ends at the right of the upper box, the enemy's (red) starts at
        /// the left of the lower one.
        /// </summary>
        public void ScoreUpdate(Graphics g, int[] score)
        {
            SolidBrush clear = new SolidBrush(Color.FromArgb(8, 8, 8));
            g.FillRectangle(clear, PreLoader.Key(10, 0, new int[] { -1, 5, 0 }));
            g.FillRectangle(clear, PreLoader.Key(10, 0, new int[] { -1, 5, 1 }));
            int[] t_buff = PreLoader.Key(10, new int[] { -1, 5, 3 });

            RImage number = _Draw.Score(true, score[0]);
            g.DrawImage(number.ImageData, new Rectangle(t_buff[0] - number.Width, t_buff[1], number.Width, number.Height), 0, 0, number.Width, number.Height, GraphicsUnit.Pixel, ia);
            number = _Draw.Score(false, score[1]);
            g.DrawImage(number.ImageData, new Rectangle(t_buff[2], t_buff[3], number.Width, number.Height), 0, 0, number.Width, number.Height, GraphicsUnit.Pixel, ia);
        }

        /// <summary>
        /// The battle HP badge in the middle of a card drawn at the origin of g.
        /// </summary>
        public void Duel_HP(Graphics g, int hp)
        {
            int w = _Draw.TextSize(hp.ToString(), 1) + 16;
            _Draw.Window(g, 1, (84 - w) / 2, 36, w, 30, true);
            _Draw.Text(g, hp.ToString(), (84 - w) / 2 + 8, 41, 1, false);
        }

        /// <summary>
        /// Explosion frame step (0..7) at x, y.
        /// </summary>
        public void explosion(Graphics g, Bitmap b, int x, int y, int step)
        {
            RImage frame = PreLoader.GetAnimationItem((int)Constants.AnimationItems.E0 + step);
            g.DrawImage(frame.ImageData, new Rectangle(x, y, frame.Width, frame.Height), 0, 0, frame.Width, frame.Height, GraphicsUnit.Pixel, ia);
        }

        /// <summary>
        /// One frame of a capture flash on the card in b: white rises to its peak on the frame
        /// where Duel turns the card (7 for a flip, 6 for the duel loser, variant false) and is gone
        /// again four frames later, when it returns true on a plain card.
        /// </summary>
        public bool Flash_Image(Graphics g, Bitmap b, bool variant, int step)
        {
            int peak = variant ? 7 : 6;
            return Flash(g, peak, step, 0, 0, 84, 102);
        }

        /// <summary>
        /// The combo flash: the white sweeps in from the side style (an arrow direction) to cover
        /// the card on frame 5, when Duel turns it, and is gone on frame 9.
        /// </summary>
        public bool Flash_Image(Graphics g, Bitmap b, int step, int style)
        {
            int x = 0, y = 0, w = 84, h = 102;
            if (step < 5 && style >= 0)
            {
                if (a_col[style] != 0) w = 84 * (step + 1) / 6;
                if (a_row[style] != 0) h = 102 * (step + 1) / 6;
                if (a_col[style] > 0) x = 84 - w;
                if (a_row[style] > 0) y = 102 - h;
            }
            return Flash(g, 5, step, x, y, w, h);
        }

        private bool Flash(Graphics g, int peak, int step, int x, int y, int w, int h)
        {
            int alpha = step <= peak ? 255 * step / peak : 255 * (peak + 4 - step) / 4;
            if (alpha > 0)
                _Draw.DrawAlpha(g, white_layer, alpha, x, y, w, h);
            return step >= peak + 4;
        }

        /// <summary>
        /// "N COMBO!" over the cell at x, y, kept inside the strip Duel redraws (192 to 580).
        /// </summary>
        public void Show_Combo(Graphics g, int x, int y, int count)
        {
            RImage digit = PreLoader.GetDuelInfo((Constants.DuelingInfo)((int)Constants.DuelingInfo.c0 + count));
            RImage combo = PreLoader.GetDuelInfo(Constants.DuelingInfo.combo);
            RImage cex = PreLoader.GetDuelInfo(Constants.DuelingInfo.cex);
            int w = digit.Width + 4 + combo.Width + cex.Width;
            int cx = Math.Min(Math.Max(x + 42 - w / 2, 192), 580 - w);
            int cy = y + 51 - digit.Height / 2;

            g.DrawImage(digit.ImageData, new Rectangle(cx, cy, digit.Width, digit.Height), 0, 0, digit.Width, digit.Height, GraphicsUnit.Pixel, ia);
            cx += digit.Width + 4;
            g.DrawImage(combo.ImageData, new Rectangle(cx, cy, combo.Width, combo.Height), 0, 0, combo.Width, combo.Height, GraphicsUnit.Pixel, ia);
            cx += combo.Width;
            g.DrawImage(cex.ImageData, new Rectangle(cx, cy, cex.Width, cex.Height), 0, 0, cex.Width, cex.Height, GraphicsUnit.Pixel, ia);
        }

        /// <summary>
        /// Lights up a card the player may fight, on the card drawn at the origin of g.
        /// </summary>
        public void Flash_DuelCard(Graphics g, Bitmap card)
        {
            _Draw.DrawAlpha(g, white_layer, 100, 0, 0, 84, 102);
            _Draw.SelectedWindow(g, 0, 0, 84, 102, false);
        }

        /// <summary>
        /// Draws card at x, y and darkens it: a card that cannot be fought.
        /// </summary>
        public void Shade_card(Graphics g, Bitmap card, int x, int y)
        {
            g.DrawImage(card, new Rectangle(x, y, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ib);
            _Draw.Tint(g, 100, x, y, 84, 102);
        }

        /// <summary>
        /// Frame step (0..5) of the result banner (1 win, 2 loss, 3 perfect, 4 draw) growing over
        /// the board snapshot, centred on the board.
        /// </summary>
        public void Game_Results(Graphics g, Bitmap boardSnap, int result_type, int step)
        {
            int[] board = PreLoader.Key(10, new int[] { -1, 4, 2 });
            g.DrawImage(boardSnap, new Rectangle(board[0], board[1], board[2], board[3]), 0, 0, board[2], board[3], GraphicsUnit.Pixel);
            for (int s = 1; s >= 0; s--)
            {
                RImage banner = PreLoader.GetDuelInfo((Constants.DuelingInfo)((result_type - 1) * 2 + s));
                int w = banner.Width * (step + 1) / 6;
                int h = banner.Height * (step + 1) / 6;
                g.DrawImage(banner.ImageData, new Rectangle(board[0] + board[2] / 2 - w / 2, board[1] + board[3] / 2 - h / 2, w, h), 0, 0, banner.Width, banner.Height, GraphicsUnit.Pixel, ia);
            }
        }

        /// <summary>
        /// Redraws hand card slot in its first owner's colour: side 0 the player's column, side 1
        /// the enemy's.
        /// </summary>
        public void Color_RevertCard(Graphics g, int side, int slot)
        {
            BattleCard card = side == 0 ? Main.Queue[0].y_cards[slot] : Main.Queue[0].e_cards[slot];
            _Card.DrawCard(g, side == 0 ? 631 : 85, 66 + 66 * slot, side, card.CardFace, card.Stats, card.Arrows);
        }

        /// <summary>
        /// Turns slot of the enemy column closed up to four cards (66, 154, 242, 330) back to red.
        /// </summary>
        public void Color_RevertCard2(Graphics g, int slot)
        {
            _Draw.DrawAlpha(g, red_layer, 160, 85, 66 + 88 * slot, 84, 102);
        }
        #endregion

        #region Menus
        /// <summary>
        /// The in-duel menu; selected (1..4) is framed, -1 frames none.
        /// </summary>
        public void Menu(Graphics g, int selected)
        {
            _Draw.Window(g, 2, 257, 121, 276, 266, true);
            _Draw.WindowName(g, 281, 117, Constants.WindowNames.menu);
            _Draw.SButton(g, "Resume", new int[] { 329, 157, 132, 44, 1, 1 }, selected == 1);
            _Draw.SButton(g, "Dueling Help", new int[] { 287, 207, 216, 44, 1, 1 }, selected == 2);
            _Draw.SButton(g, "Options", new int[] { 309, 257, 172, 44, 1, 1 }, selected == 3);
            _Draw.HorizontalBar(g, 267, 311, 256, 1);
            _Draw.SButton(g, "Suspend", new int[] { 297, 323, 196, 44, 1, 1 }, selected == 4);
        }

        /// <summary>
        /// Yes (1) and No (2) of the "Accept?" window; 0 frames neither.
        /// </summary>
        public void Card_opt(Graphics g, int sel)
        {
            _Draw.SButton(g, "Yes", new int[] { 336, 366, 58, 36, 1, 2 }, sel == 1);
            _Draw.SButton(g, "No", new int[] { 406, 366, 58, 36, 1, 2 }, sel == 2);
        }

        /// <summary>
        /// Re-duel (1) and Home (2) after a draw; 0 frames neither.
        /// </summary>
        public void Draw_opt(Graphics g, int sel)
        {
            _Draw.SButton(g, "Re-duel", new int[] { 277, 265, 122, 36, 1, 2 }, sel == 1);
            _Draw.SButton(g, "Home", new int[] { 432, 265, 90, 36, 1, 2 }, sel == 2);
        }

        /// <summary>
        /// Next duel (1) and Home (2) at the end of a duel; Next duel fades when no other duel is
        /// queued, as End_Duel draws it.
        /// </summary>
        public void After_opt(Graphics g, int sel)
        {
            _Draw.SButton(g, "Next duel", new int[] { 271, 265, 140, 36, 1, 2 }, sel == 1);
            if (Main.Queue.Count < 2)
            {
                _Draw.Window(button_layer, 1, 0, 0, 140, 36, true);
                _Draw.DrawAlpha(g, button_layer, 100, 271, 265, 140, 36);
            }
            _Draw.SButton(g, "Home", new int[] { 439, 265, 90, 36, 1, 2 }, sel == 2);
        }
        #endregion
    }
}
