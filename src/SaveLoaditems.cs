using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Tetra_Master.Resources;
using Tetra_Master.Settings;

namespace Tetra_Master
{
    /// <summary>
    /// Paints the save/load screen: its frame and clock, the profile blocks, the scroll ball and
    /// arrows, the two message windows and the progress window. Positions come from set 2 of
    /// PreLoader.Key.
    /// </summary>
    public class SaveLoaditems
    {
        private DrawWindow _Draw = new DrawWindow();
        private Color kTransparentColor = Color.FromArgb(255, 255, 255);
        private ImageAttributes ia = new ImageAttributes();
        private int[] t_buff;

        /// <summary>
        /// How many block rows the profile strip holds; slot s sits on row s mod rows.
        /// </summary>
        private int rows = 9;

        public SaveLoaditems()
        {
            // White is keyed out so the sprites drawn here with ia keep their see-through parts.
            ia.SetColorKey(kTransparentColor, kTransparentColor);
        }

        public void Dispose()
        {
            _Draw.Dispose();
            ia.Dispose();
            GC.Collect();
        }

        /// <summary>
        /// The still screen: background, title window with the clock divider, the Menu button,
        /// then the block window. The "Load from..." or "Save to..." title is the form's.
        /// </summary>
        public void Drawback(Graphics g)
        {
            _Draw.Background(g, 1);

            _Draw.Window(g, 1, PreLoader.Key(2, new int[] { 0, 0, 0 }), true);
            _Draw.HorizontalBar(g, PreLoader.Key(2, new int[] { 0, 0, 1 }));
            _Draw.WindowName(g, PreLoader.Key(2, new int[] { 0, 0, 3 }), Constants.WindowNames.file);
            t_buff = PreLoader.Key(2, new int[] { 0, 0, 2 });
            _Draw.Verticalbar(g, t_buff[0], t_buff[1], t_buff[2]);

            _Draw.TButton(g, "Menu", PreLoader.Key(2, new int[] { 0, 0, 4 }), false);
            Drawback(g, true);
        }

        /// <summary>
        /// Repaints only the block window area, which is what a popup tints; the title keeps its
        /// text.
        /// </summary>
        public void Drawback(Graphics g, bool x)
        {
            t_buff = PreLoader.Key(2, new int[] { 0, 0, 5 });
            g.SetClip(PreLoader.IR(t_buff));
            _Draw.Background(g, 1);
            g.ResetClip();
            _Draw.Window(g, 2, t_buff, true);

            // Two 2 px rails down each side of the blocks, cut from the vertical bar piece.
            RImage v = PreLoader.GetWindow(Constants.WindowsId.vertT);
            for (int d = 6; d < 8; d++)
            {
                t_buff = PreLoader.Key(2, new int[] { 0, 0, d });
                for (int y = 0; y < t_buff[4]; y += v.Height)
                {
                    int h = Math.Min(v.Height, t_buff[4] - y);
                    g.DrawImage(v.ImageData, new Rectangle(t_buff[0], t_buff[2] + y, t_buff[3], h), 0, 0, t_buff[3], h, GraphicsUnit.Pixel, ia);
                    g.DrawImage(v.ImageData, new Rectangle(t_buff[1], t_buff[2] + y, t_buff[3], h), 0, 0, t_buff[3], h, GraphicsUnit.Pixel, ia);
                }
            }

            // Scroll column: up arrow, track and down arrow boxes.
            for (int b = 1; b < 4; b++)
            {
                _Draw.Window(g, 1, PreLoader.Key(2, new int[] { 0, 3, b }), true);
            }
        }

        /// <summary>
        /// Clears the track on the 22 x 348 scroll surface and puts the ball where the first shown
        /// block sits among the total, moved by the drag in progress.
        /// </summary>
        public void DrawBall(Graphics g, int total, int first, int dragPx)
        {
            t_buff = PreLoader.Key(2, new int[] { 0, 3, -1 }); //0 = x, 1 = top, 2 = ball size, 3 = track length, 4 = lowest top, 5 = travel, 6 = block height
            _Draw.Window(g, 0, t_buff[0], t_buff[1], t_buff[2], t_buff[3], true);
            _Draw.DrawScrollBar(g, t_buff[0] + 3, t_buff[1], t_buff[3], 0, 0, 0, false);

            // The travel is spread over the total - 3 steps a three-block view can take, e.g. with
            // 6 slots and first 3 the ball sits at the bottom.
            int y = t_buff[1];
            if (total > 3)
                y += t_buff[5] * (first * t_buff[6] - dragPx) / ((total - 3) * t_buff[6]);
            if (y < t_buff[1]) y = t_buff[1];
            if (y > t_buff[4]) y = t_buff[4];

            RImage ball = PreLoader.GetSelectionItem(Constants.CardSelectionItems.G_Sphere);
            g.DrawImage(ball.ImageData, new Rectangle(t_buff[0], y, t_buff[2], t_buff[2]), 0, 0, ball.Width, ball.Height, GraphicsUnit.Pixel, ia);
        }

        /// <summary>
        /// The strip draws MX_sb block rows; MakeProfiles wraps slots onto them.
        /// </summary>
        public void AdjustSize(int n)
        {
            rows = n;
        }

        /// <summary>
        /// Draws one block per strip row, slot s on row s mod rows, starting low enough that the
        /// three shown from first are in; with fewer than 10 slots every slot is drawn.
        /// </summary>
        public void MakeProfiles(Graphics g, Dictionary<int, ProfileData> p, int first)
        {
            t_buff = PreLoader.Key(2, new int[] { 3, 0, 0 });
            int wide = t_buff[0],
                high = t_buff[1];
            Bitmap block_bitmap = new Bitmap(wide, high);
            Graphics block = Graphics.FromImage(block_bitmap);

            int start = first + 3 - rows;
            if (start < 0) start = 0;
            for (int s = start; s < start + rows; s++)
            {
                // Outside the block stays the form's colour key.
                block.Clear(Color.FromArgb(8, 8, 8));
                ProfileData slot = null;
                foreach (KeyValuePair<int, ProfileData> kvp in p)
                {
                    if (kvp.Value.ProfileNumber == s) slot = kvp.Value;
                }
                Block(block, s, slot);
                g.DrawImage(block_bitmap, new Rectangle(0, (s % rows) * high, wide, high), new Rectangle(0, 0, wide, high), GraphicsUnit.Pixel);
            }

            block.Dispose();
            block_bitmap.Dispose();
        }

        /// <summary>
        /// One slot block. An empty slot looks like the removal frame the form pastes after a
        /// delete; a saved one shows the player's name, save date and time, wins/losses/draws,
        /// cards, money and level.
        /// </summary>
        private void Block(Graphics g, int s, ProfileData slot)
        {
            _Draw.Window(g, 1, PreLoader.Key(2, new int[] { 3, 0, 1 }), true);
            _Draw.Special(g, PreLoader.Key(2, new int[] { 3, 0, 2, 0 }), 9);
            _Draw.sNumbers(g, Number(s), PreLoader.Key(2, new int[] { 3, 0, 2, 1 }));

            if (slot == null)
            {
                _Draw.Text(g, "Empty Block", PreLoader.Key(2, new int[] { 3, 0, 3 }));
                return;
            }

            string[] dt = slot.DateTime; //MM dd yy HH mm ss
            int[] up = slot.UserProfile;
            _Draw.Text(g, slot.Username, PreLoader.Key(2, new int[] { 3, 1, 0 }));
            _Draw.Text(g, dt[0] + "/" + dt[1] + "/" + dt[2], PreLoader.Key(2, new int[] { 3, 1, 1 }));
            _Draw.Text(g, dt[3] + ":" + dt[4] + ":" + dt[5], PreLoader.Key(2, new int[] { 3, 1, 2 }));

            t_buff = PreLoader.Key(2, new int[] { 3, 1, 3 });
            _Draw.Text(g, "W/L/D", t_buff[0], t_buff[1], 2, false);
            _Draw.sNumbers(g, up[5] + "/" + up[6] + "/" + up[7], PreLoader.Key(2, new int[] { 3, 1, 4 }));

            _Draw.Special(g, PreLoader.Key(2, new int[] { 3, 1, 5, 0 }), 1);
            _Draw.Text(g, slot.UserCards.Count.ToString(), PreLoader.Key(2, new int[] { 3, 1, 5, 1 }));
            _Draw.Special(g, PreLoader.Key(2, new int[] { 3, 1, 6, 0 }), 8);
            _Draw.Text(g, up[2].ToString(), PreLoader.Key(2, new int[] { 3, 1, 6, 1 }));

            _Draw.Window(g, 1, PreLoader.Key(2, new int[] { 3, 1, 7, 0 }), true);
            _Draw.Text(g, "Level " + up[1], PreLoader.Key(2, new int[] { 3, 1, 7, 1 }));
        }

        /// <summary>
        /// Slot numbers are shown one-based with two digits, as on the removal frame: 4 gives "05".
        /// </summary>
        private string Number(int s)
        {
            string n = "";
            if (s < 9) n = "0";
            return n + (s + 1).ToString();
        }

        /// <summary>
        /// The date and time in the title; the form restores the area behind it first.
        /// </summary>
        public void DisplayDateTime(Graphics g)
        {
            _Draw.Text(g, DateTime.Now.ToString("MM/dd/yy HH:mm:ss"), PreLoader.Key(2, new int[] { 0, 0, -1 }));
        }

        /// <summary>
        /// Blink phase shared by both arrows.
        /// </summary>
        bool vert_b;
        /// <summary>
        /// One frame of the scroll arrows: an arrow with more to show blinks, the other is drawn
        /// off. The up arrow sits 6 px from the top of the scroll surface, the down one at 326.
        /// </summary>
        public void more_blink(Graphics g, bool up, bool down)
        {
            t_buff = PreLoader.Key(2, new int[] { 0, 3, 3 });
            _Draw.Blinking_v(g, 0, 6, true, up && vert_b);
            _Draw.Blinking_v(g, 0, t_buff[4], false, down && vert_b);
            vert_b = !vert_b;
        }

        /// <summary>
        /// 1 tells a load that the block is empty (OK); 2 asks whether to save over a used block
        /// (Yes/No). The button boxes match the ones SaveLoad's mouse handlers test.
        /// </summary>
        public void Message(Graphics g, int kind)
        {
            if (kind == 1)
            {
                _Draw.Window(g, 2, PreLoader.Key(2, new int[] { 2, 0, 0 }), true);
                Line(g, "There is no saved game", PreLoader.Key(2, new int[] { 2, 0, 1 }));
                Line(g, "in this block to load.", PreLoader.Key(2, new int[] { 2, 0, 2 }));
                _Draw.Window(g, 1, PreLoader.Key(2, new int[] { 2, 0, 3 }), true);
                Line(g, "OK", PreLoader.Key(2, new int[] { 2, 0, 4 }));
            }
            if (kind == 2)
            {
                _Draw.Window(g, 2, PreLoader.Key(2, new int[] { 2, 1, 0 }), true);
                Line(g, "This block holds a saved game.", PreLoader.Key(2, new int[] { 2, 1, 1 }));
                Line(g, "Save over it?", PreLoader.Key(2, new int[] { 2, 1, 2 }));
                _Draw.Window(g, 1, PreLoader.Key(2, new int[] { 2, 1, 3 }), true);
                Line(g, "Yes", PreLoader.Key(2, new int[] { 2, 1, 4 }));
                _Draw.Window(g, 1, PreLoader.Key(2, new int[] { 2, 1, 5 }), true);
                Line(g, "No", PreLoader.Key(2, new int[] { 2, 1, 6 }));
            }
        }

        /// <summary>
        /// Message text is in the mini letters, which the button labels' keyed y centres.
        /// </summary>
        private void Line(Graphics g, string s, int[] k)
        {
            _Draw.Text(g, s, k[0], k[1], 2, false);
        }

        /// <summary>
        /// The progress window on its own 486 x 173 layer, with an empty bar.
        /// </summary>
        public void ProgressWindow(Graphics g)
        {
            _Draw.Window(g, 2, PreLoader.Key(2, new int[] { 2, 2, 0 }), true);
            Bar(g, 0);
        }

        private string[] setup = new string[] { "Cards", "Missing", "Time" };
        /// <summary>
        /// Steps 0 to 2 write the setup lines (cards held, faces not yet owned, the time), with
        /// flag drawing the value in the grey letters; step 3 writes the block number beside the
        /// bar; step 4 fills it and writes the closing word. pct is the bar's percent until then.
        /// </summary>
        public void progresssettings(Graphics g, bool loading, int step, bool flag, double pct)
        {
            if (step < 3)
            {
                string value = Main.UserCards.Count.ToString();
                if (step == 1)
                {
                    int missing = 0;
                    for (int i = 0; i < Main.CardGrid.Length; i++)
                    {
                        if (Main.CardGrid[i] == 0) missing++;
                    }
                    value = missing.ToString();
                }
                if (step == 2) value = DateTime.Now.ToString("HH:mm:ss");
                _Draw.Text(g, setup[step], PreLoader.Key(2, new int[] { 2, 2, 1 + (step * 2) }));
                t_buff = PreLoader.Key(2, new int[] { 2, 2, 2 + (step * 2) });
                _Draw.Text(g, value, t_buff[0], t_buff[1], t_buff[2], flag);
            }
            if (step == 3)
            {
                _Draw.Text(g, "ID " + Number(Main.profile_id), PreLoader.Key(2, new int[] { 2, 2, 7 }));
            }
            if (step == 4)
            {
                // Both callers pass the card total in place of the percent here.
                progressStat(g, loading, (int)pct, (int)pct, 100);
                t_buff = PreLoader.Key(2, new int[] { 2, 2, 10 });
                _Draw.Text(g, loading ? "Loaded" : "Saved", t_buff[0], t_buff[1], 1, false);
            }
            else
            {
                Bar(g, pct);
            }
        }

        /// <summary>
        /// The card counter n/total over the bar, filled to pct.
        /// </summary>
        public void progressStat(Graphics g, bool loading, int n, int total, double pct)
        {
            Bar(g, pct);
            _Draw.Text(g, n + "/" + total, PreLoader.Key(2, new int[] { 2, 2, 9 }));
        }

        private void Bar(Graphics g, double pct)
        {
            t_buff = PreLoader.Key(2, new int[] { 2, 2, 8 });
            _Draw.Window(g, 0, t_buff, true);
            _Draw.DrawScrollBar(g, t_buff[0], t_buff[1], t_buff[2], (int)pct, 100, 0, true);
        }
    }
}
