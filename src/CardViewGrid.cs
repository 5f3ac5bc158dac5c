using System;
using System.Drawing;
using System.Drawing.Imaging;
using Tetra_Master.Settings;
using Tetra_Master.Resources;

namespace Tetra_Master
{
    /// <summary>
    /// Paints the card library of ViewCards: the grid of the 100 card types, the player's record,
    /// the clock, the strip header and the panel of the picked copy. Every spot comes from Key
    /// form 3, the table ViewCards hit-tests against. Load must run before any drawing.
    /// </summary>
    public class CardViewGrid : IDisposable
    {
        private DrawWindow _Draw = new DrawWindow();
        /// <summary>
        /// The grid tiles, their count digits and the XP caps are the card selection grid's own.
        /// </summary>
        private CardSelectionGrid _grid = new CardSelectionGrid();
        private Color kTransparentColor = Color.FromArgb(255, 255, 255);
        private ImageAttributes ia = new ImageAttributes();
        private int[] t_buff;

        public void Load()
        {
            //transparancy color for images
            ia.SetColorKey(kTransparentColor, kTransparentColor);
        }

        public void Dispose()
        {
            _grid.Dispose();
            _Draw.Dispose();
            ia.Dispose();
            GC.SuppressFinalize(this);
            GC.Collect();
        }

        /// <summary>
        /// Static screen: background, exit button, clock box, and the window behind the strip with
        /// its header band. ViewCards restores from it, so it is cleared opaque first.
        /// </summary>
        public void PaintBackground(Graphics g)
        {
            g.FillRectangle(new SolidBrush(Color.FromArgb(8, 8, 8)), 0, 0, 800, 480);
            _Draw.Background(g, 0);

            //Exit button
            _Draw.TButton(g, "Menu", 2, 1, PreLoader.Key(3, new int[] { 3 }), false);
            // The clock box sits a thick frame (10 px) around the clock text.
            t_buff = PreLoader.Key(3, new int[] { -1 });
            _Draw.Window(g, 2, t_buff[0] - 10, t_buff[1] - 10, t_buff[2] + 20, t_buff[3] + 20, true);
            //Strip of the copies, with the card's name and number on top
            t_buff = PreLoader.Key(3, new int[] { 6, 0 });
            _Draw.Window(g, 2, t_buff, true);
            _Draw.WindowName(g, t_buff[0] + 24, t_buff[1] - 4, Constants.WindowNames.card);
        }

        /// <summary>
        /// Level, wins, losses and draws (UserProfile 1, 5, 6 and 7) beside the LWLD labels, in
        /// the free space above the strip.
        /// </summary>
        public void userStats(Graphics g, int[] profile)
        {
            t_buff = PreLoader.Key(3, new int[] { 6, 0 });
            int x = t_buff[0] + 78;
            int y = t_buff[1] - 144;
            _Draw.Window(g, 2, x, y, 200, 120, true);
            RImage line = PreLoader.GetSelectionItem(Constants.CardSelectionItems.LWLD);
            g.DrawImage(line.ImageData, new Rectangle(x + 20, y + 22, line.Width, line.Height), 0, 0, line.Width, line.Height, GraphicsUnit.Pixel, ia);
            _Draw.sNumbers_B(g, profile[1].ToString(), x + 180, y + 22);
            _Draw.sNumbers_B(g, profile[5].ToString(), x + 180, y + 42);
            _Draw.sNumbers_B(g, profile[6].ToString(), x + 180, y + 62);
            _Draw.sNumbers_B(g, profile[7].ToString(), x + 180, y + 82);
        }

        /// <summary>
        /// Frame, fill and the 100 tiles of K(3,{4,0}). The fill clears every cell, so a count
        /// that changed is drawn fresh. The frame pieces sit where the card selection grid puts
        /// them around its own fill, 2 px outside the tiles.
        /// </summary>
        public void gridSquares(Graphics g, int[] grid)
        {
            t_buff = PreLoader.Key(3, new int[] { 4, 0 });
            int x = t_buff[0] - 2;
            int y = t_buff[1] - 2;
            //top, bottom, left, right
            GridPiece(g, Constants.CardSelectionItems.gridTop, x - 7, y - 7);
            GridPiece(g, Constants.CardSelectionItems.gridBottom, x - 7, y + 293);
            GridPiece(g, Constants.CardSelectionItems.gridLeft, x - 7, y + 9);
            GridPiece(g, Constants.CardSelectionItems.gridRight, x + 295, y + 9);
            //fill
            g.FillRectangle(new SolidBrush(Color.FromArgb(16, 8, 8)), new Rectangle(x, y, t_buff[2] + 4, t_buff[3] + 4));
            _grid.GridTiles(g, grid, t_buff[0], t_buff[1]);
        }
        private void GridPiece(Graphics g, Constants.CardSelectionItems piece, int x, int y)
        {
            RImage tp = PreLoader.GetSelectionItem(piece);
            g.DrawImage(tp.ImageData, new Rectangle(x, y, tp.Width, tp.Height), 0, 0, tp.Width, tp.Height, GraphicsUnit.Pixel, ia);
        }

        /// <summary>
        /// Clears the clock spot K(3,{-1}) and writes the date and time centred in it. ViewCards
        /// copies the spot to the screen every second without restoring it first.
        /// </summary>
        public void DisplayDateTime(Graphics g)
        {
            t_buff = PreLoader.Key(3, new int[] { -1 });
            _Draw.Window(g, 0, t_buff, true);
            string now = DateTime.Now.ToString("MM-dd-yy  HH:mm:ss");
            _Draw.Text(g, now, t_buff[0] + (t_buff[2] - _Draw.TextSize(now, 2)) / 2, t_buff[1] + 1, 2);
        }

        /// <summary>
        /// Mode 0 is the picked copy's panel: the stat window K(3,{5,0}) with its labels, over
        /// K(3,{5,2}), and the action bar K(3,{1,0}) cut at the x points K(3,{1,1}) into Trade-in,
        /// Sell and Cancel. Modes 1 (trade in) and 2 (sell) redraw only the stat window as a
        /// question with Yes K(3,{0,0}) and No K(3,{0,1}); the action bar stays.
        /// </summary>
        public void DrawSelection(Graphics g, int mode)
        {
            if (mode == 0)
            {
                _Draw.Window(g, 0, PreLoader.Key(3, new int[] { 5, 2 }), true);
            }
            t_buff = PreLoader.Key(3, new int[] { 5, 0 });
            _Draw.Window(g, 2, t_buff, true);
            switch (mode)
            {
                case 0:
                    {
                        _Draw.WindowName(g, t_buff[0] + 24, t_buff[1] - 4, Constants.WindowNames.stat);
                        _Draw.Text(g, "Power:", t_buff[0] + 20, t_buff[1] + 14, 1);
                        _Draw.Text(g, "Phys. Def:", t_buff[0] + 20, t_buff[1] + 42, 1);
                        _Draw.Text(g, "Mag. Def:", t_buff[0] + 20, t_buff[1] + 70, 1);
                        int[] bar = PreLoader.Key(3, new int[] { 1, 0 });
                        int[] cut = PreLoader.Key(3, new int[] { 1, 1 });
                        _Draw.TButton(g, "Trade-in", 1, 1, new int[] { bar[0], bar[1], cut[0] - bar[0], bar[3] }, false);
                        _Draw.TButton(g, "Sell", 1, 1, new int[] { cut[1], bar[1], cut[2] - cut[1], bar[3] }, false);
                        _Draw.TButton(g, "Cancel", 1, 1, new int[] { cut[3], bar[1], bar[0] + bar[2] - cut[3], bar[3] }, false);
                        break;
                    }
                case 1:
                case 2:
                    {
                        string ask = "Trade in?";
                        Constants.WindowNames name = Constants.WindowNames.trade;
                        if (mode == 2)
                        {
                            ask = "Sell?";
                            name = Constants.WindowNames.price;
                        }
                        _Draw.WindowName(g, t_buff[0] + 24, t_buff[1] - 4, name);
                        _Draw.Text(g, ask, t_buff[0] + (t_buff[2] - _Draw.TextSize(ask, 1)) / 2, t_buff[1] + 22, 1);
                        _Draw.TButton(g, "Yes", 1, 1, PreLoader.Key(3, new int[] { 0, 0 }), false);
                        _Draw.TButton(g, "No", 1, 1, PreLoader.Key(3, new int[] { 0, 1 }), false);
                        break;
                    }
            }
        }

        /// <summary>
        /// The copy's Power, Phys. Def and Mag. Def experience as "xp/cap", right-aligned on the
        /// labels of mode 0.
        /// </summary>
        public void DisplayStat(Graphics g, CardData c)
        {
            t_buff = PreLoader.Key(3, new int[] { 5, 0 });
            int x = t_buff[0] + t_buff[2] - 20;
            _Draw.xp_B(g, c.PowerXP.ToString() + "/" + CardSelectionGrid.xpCap(c.PowerXP).ToString(), x, t_buff[1] + 16);
            _Draw.xp_B(g, c.PhysXP.ToString() + "/" + CardSelectionGrid.xpCap(c.PhysXP).ToString(), x, t_buff[1] + 44);
            _Draw.xp_B(g, c.MagXP.ToString() + "/" + CardSelectionGrid.xpCap(c.MagXP).ToString(), x, t_buff[1] + 72);
        }

        /// <summary>
        /// Draws the copy's price and returns it, so the value shown is the value credited. With
        /// confirm false it is the last line of the mode 0 panel; with true it is centred under
        /// the name on the sell question.
        /// </summary>
        public int DisplayPrice(Graphics g, CardData c, bool confirm)
        {
            int price = _Draw.Price(c);
            string s = price.ToString() + "$";
            t_buff = PreLoader.Key(3, new int[] { 5, 0 });
            if (confirm)
            {
                int w = _Draw.TextSize("Price: ", 1) + _Draw.TextSize(s, 2);
                int x = t_buff[0] + (t_buff[2] - w) / 2;
                _Draw.Text(g, "Price: ", x, t_buff[1] + 100, 1);
                _Draw.sNumbers(g, s, x + _Draw.TextSize("Price: ", 1), t_buff[1] + 104);
            }
            else
            {
                _Draw.Text(g, "Price:", t_buff[0] + 20, t_buff[1] + 100, 1);
                _Draw.sNumbers_B(g, s, t_buff[0] + t_buff[2] - 20, t_buff[1] + 104);
            }
            return price;
        }

        /// <summary>
        /// Name and number of the shown type in the header band of the strip window, above the
        /// strip K(3,{2,0}); x shifts it along.
        /// </summary>
        public void CardNameNumber(Graphics g, int card, int x)
        {
            t_buff = PreLoader.Key(3, new int[] { 6, 0 });
            x += t_buff[0];
            int y = t_buff[1] + 18;
            _Draw.Text(g, _Draw.CardName(card), x + 20, y, 1);
            RImage number = PreLoader.GetSelectionItem(Constants.CardSelectionItems.number);
            g.DrawImage(number.ImageData, new Rectangle(x + 262, y + 4, number.Width, number.Height), 0, 0, number.Width, number.Height, GraphicsUnit.Pixel, ia);
            // Card numbers shown to the player start at 1, while the card index starts at 0.
            _Draw.sNumbers(g, (card + 1).ToString(), x + 296, y + 4);
        }

        /// <summary>
        /// Puts the card's name back, centred under the question of modes 1 and 2.
        /// </summary>
        public void showName(Graphics g, int card)
        {
            t_buff = PreLoader.Key(3, new int[] { 5, 0 });
            string name = _Draw.CardName(card);
            _Draw.Text(g, name, t_buff[0] + (t_buff[2] - _Draw.TextSize(name, 1)) / 2, t_buff[1] + 66, 1);
        }

        /// <summary>
        /// Top-left of the 28x28 tile of card, in the column-major order of the grid: card 47 is
        /// column 4, row 7. Tiles are 28 px with a 2 px gap.
        /// </summary>
        public int[] Highlight(int card)
        {
            t_buff = PreLoader.Key(3, new int[] { 4, 0 });
            return new int[] { t_buff[0] + 30 * (card / 10), t_buff[1] + 30 * (card % 10) };
        }

        /// <summary>
        /// The card under a point, or -1 off the grid or in a gap between tiles.
        /// </summary>
        public int GridIndex(int gridX, int gridY)
        {
            t_buff = PreLoader.Key(3, new int[] { 4, 0 });
            int x = gridX - t_buff[0];
            int y = gridY - t_buff[1];
            if (x < 0 || y < 0 || x >= t_buff[2] || y >= t_buff[3] || x % 30 >= 28 || y % 30 >= 28)
            {
                return -1;
            }
            return (x / 30) * 10 + y / 30;
        }
    }
}
