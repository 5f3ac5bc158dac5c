/*
 * Sets up and opens a duel screen. The constructor allocates screen-sized drawing layers, builds
 * smaller coin and scratch surfaces from PreLoader.Key sizes, and loads the queued duel settings.
 * The first Paint event then fades in the intro background and runs DrawStuff. DrawStuff either
 * tosses a coin for a fresh duel or, for a resumed duel, takes the starting side from the last log
 * entry, then fades the coin out. Every frame is built in offScreenBitmap and copied to the screen
 * through onScreenGraphics, with Thread.Sleep pacing the animations on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using Microsoft.WindowsCE.Forms;
using Tetra_Master.Resources.Engine;

namespace Tetra_Master {
    public partial class Duel : Form {
        ICard _Card = new ICard();
        DrawWindow _Draw = new DrawWindow();
        DuelItems _Duel = new DuelItems();
        Tetra_Master.Resources.Engine.AI _AI = new Tetra_Master.Resources.Engine.AI();

        /// <summary>
        /// Its bounds size every full-screen layer, so those layers match the primary screen rather
        /// than the 800x480 client size.
        /// </summary>
        System.Windows.Forms.Screen Srn = System.Windows.Forms.Screen.PrimaryScreen;
        /// <summary>
        /// This equals the form's BackColor, and every layer is cleared with BackColor, so cleared
        /// pixels become the transparency key.
        /// </summary>
        Color kTransparentColor = Color.FromArgb(8, 8, 8);
        /// <summary>
        /// Set up in the constructor so that kTransparentColor pixels are skipped when card_bitmap
        /// and mcard_bitmap are drawn through it.
        /// </summary>
        ImageAttributes ia = new ImageAttributes(); 
        
        public Duel() {
            InitializeComponent();
            _Duel.Load();
            offScreenBitmap = new Bitmap(Srn.Bounds.Width, Srn.Bounds.Height);
            offScreenGraphics = Graphics.FromImage(offScreenBitmap);
            offScreenGraphics.Clear(this.BackColor);
            BackgroundBitmap = new Bitmap(Srn.Bounds.Width, Srn.Bounds.Height);
            Background = Graphics.FromImage(BackgroundBitmap);
            Background.Clear(this.BackColor);
            card_bitmap = new Bitmap(Srn.Bounds.Width, Srn.Bounds.Height);
            card_layer = Graphics.FromImage(card_bitmap);
            card_layer.Clear(this.BackColor);

            // t_buffer is reused as a scratch array, and here its first two entries give the width
            // and height of the auxiliary bitmap.
            t_buffer = PreLoader.Key(10, new int[] { -1, 0, 0 });
            AuxBitmap = new Bitmap(t_buffer[0], t_buffer[1]);
            Aux = Graphics.FromImage(AuxBitmap);
            
            onScreenGraphics = CreateGraphics();
            t_buffer = PreLoader.Key(10, new int[] { -1, 1 });
            mcard_bitmap = new Bitmap(t_buffer[0], t_buffer[1]);
            mcard_graphics = Graphics.FromImage(mcard_bitmap);
            mcard_graphics.Clear(this.BackColor);
            ia.SetColorKey(kTransparentColor, kTransparentColor);
            grid_x = PreLoader.Key(10, new int[] { -1, 4, 0 });
            grid_y = PreLoader.Key(10, new int[] { -1, 4, 1 });

            // Runs LoadData once during construction, and Duel_Paint calls it again on the first
            // paint.
            LoadData();

        }

        /// <summary>
        /// Fills s_time with the zero-padded month, day, four-digit year, 24-hour hour and minute.
        /// </summary>
        private void GetTime() {
            DateTime now = DateTime.Now;
            s_time[0] = now.ToString("MM");
            s_time[1] = now.ToString("dd");
            s_time[2] = now.ToString("yyyy");
            s_time[3] = now.ToString("HH");
            s_time[4] = now.ToString("mm");
        }

        public void LoadData() {
            // The duel settings always come from the first queued entry.
            Settings.DuelChoices s = Main.Queue[0];
            E_Cards = s.e_cards;
            Y_Cards = s.y_cards;

            wager_t = s.wager_type;
            wager_a = s.wager_amount;

            // A non-empty log means a resumed duel, which restores the turn count, board obstacles
            // and grid contents.
            if (s.Log.Count > 0) {
                log_step = s.Log.Count;
                Log = s.Log;
                // The resumed duel owns the log now; the queue keeps it again only if suspended
                s.Log = new Dictionary<int, Settings.DuelLog>();
                // bricks and grid_objects are only assigned here when a log exists. On the second
                // call s.Log is already empty, so the values restored on the first call are kept.
                bricks = s.bricks;
                grid_objects = s.grid_objects;
            }
        }

        #region Math Shit
        private const double c_0 = 2.515517;
        private const double c_1 = 0.802853;
        private const double c_2 = 0.010328;

        private const double d_1 = 1.432788;
        private const double d_2 = 0.189269;
        private const double d_3 = 0.001308;
        
        /// <summary>
        /// Gets a Gaussian Distribution Value of A to B.
        /// </summary>
        /// <param name="dMu">The Mean.</param>
        /// <param name="dSigma">The Deviation (Give or Take).</param>
        /// <returns>Gaussian Value.</returns>
        public int NextGaussian(double dMu, double dSigma) {
            // Rejection loop that keeps drawing until the truncated value lies in 0..100. Because
            // the cast truncates toward zero, raw values from just above -1 up to just below 101
            // are accepted. For example, with dMu 50, dSigma 10 and a draw of p = 0.025, the value
            // is 50 + 1.96 * 10 = 69.6, which returns 69.
            bool lb_correct = false;
            double value = 0;

            while (!lb_correct) {
                value = dMu + (CumulativeGaussian(rand.NextDouble()) * dSigma);

                if ((int)value >= 0 && (int)value <= 100) {
                    lb_correct = true;
                }
            }

            return (int)value;
        }
        #endregion
        /// <summary>
        /// NOTE ON THIS: It is our persistent belief that the algorithm implemented in the C language in the BBSRC report ... is incorrectly transcribed from Bevington [1], and
        /// gives incorrect results for x &lt; 0. The following version appears to give correct results.
        /// </summary>
        private static double CumulativeGaussian(double p) {
            // Rational approximation that maps a uniform p to a standard normal deviate. For p
            // below 0.5 it gives the positive upper-tail value, and above 0.5 it mirrors p and
            // negates. For example, p = 0.025 gives t ≈ 2.716 and returns about 1.96, while p =
            // 0.5 returns about 0.
            bool lb_inverted = false;

            if (p > 0.5) {
                p = 1 - p;
                lb_inverted = true;
            }

            double t = Math.Sqrt( Math.Log(1 / (p * p)));
            double t2 = t * t;
            double t3 = t2 * t;
            
            double min = t - (c_0 + (c_1 * t) + (c_2 * t2)) / (1 + (d_1 * t) + (d_2 * t2) + (d_3 * t3));
            
            if (!lb_inverted) {
                return min;
            } else {
                return -min;
            }
        }

        private void Duel_Paint(object sender, PaintEventArgs e) {
            // first_load makes the intro and coin sequence run only once, so later Paint events do
            // nothing here.
            if (!first_load) {
                LoadData();
                Loading_Intro();
                DrawStuff();
                first_load = true;
            }
        }

        private void Loading_Intro() {
            _Draw.Background(Background, 0);
            // intro_fade steps 20, 40, …, 240, which gives 12 blended frames about 50 ms apart
            // before it reaches 260 and the loop exits.
            intro_fade = 20;
            Bitmap cmp_BB;
            Graphics cmp_BD;
            cmp_BB = new Bitmap(Srn.Bounds.Width, Srn.Bounds.Height);
            cmp_BD = Graphics.FromImage(cmp_BB);
            cmp_BD.Clear(this.BackColor);
            // The target image stacks backgrounds 0 and 3, and it is blended with a rising alpha
            // over the plain background 0 held in BackgroundBitmap.
            _Draw.Background(cmp_BD, 0);
            _Draw.Background(cmp_BD, 3);

            while (intro_fade < 250) {
                offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                _Draw.DrawAlpha(offScreenGraphics, cmp_BD, (byte)intro_fade, 0, 0, Srn.Bounds.Width, Srn.Bounds.Height);
                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                intro_fade += 20;
                Thread.Sleep(50);
            }
            
            cmp_BB.Dispose();
            cmp_BD.Dispose();

            // Frees the temporary full-screen bitmap right away.
            System.GC.Collect();
        }

        private void Duel_Resize(object sender, EventArgs e) {
            // Any resize while the screen is not at 270 degrees starts Restore_Angle on a separate
            // thread.
            if (Microsoft.WindowsCE.Forms.SystemSettings.ScreenOrientation != Microsoft.WindowsCE.Forms.ScreenOrientation.Angle270) { 
                new Thread(() => { Restore_Angle(); }).Start();
            }
        }

        public void DrawStuff() {
            Start_Back();

            offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
            offScreenGraphics.DrawImage(card_bitmap, new Rectangle(0, 0, Srn.Bounds.Width, Srn.Bounds.Height), 0, 0, Srn.Bounds.Width, Srn.Bounds.Height, GraphicsUnit.Pixel, ia);
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);

            // A fixed 800x480 snapshot of the composed board that is redrawn under every coin
            // frame to erase the previous one.
            Bitmap tBG = new Bitmap(800,480);
            Graphics tBGg = Graphics.FromImage(tBG);
            tBGg.DrawImage(offScreenBitmap, 0, 0);

            if (Log.Count == 0) {
                r_buffer = PreLoader.Key(10, 0, new int[] { -1, 2, 0 });
            
                bool bounced = true;
                int rpos = 0;
                // 18 coin frames 60 ms apart. rpos alternates steps of +2 and +3 and wraps past 7,
                // giving 0, 2, 5, 7, 2, 4, 7, 1, …
                for (int i = 0; i < 18; i++) {
                    mcard_graphics.Clear(this.BackColor);
                    _Draw.Coin(mcard_graphics, rpos);
                
                    offScreenGraphics.DrawImage(tBG,0,0);
                    offScreenGraphics.DrawImage(mcard_bitmap, r_buffer, 0, 0, mcard_bitmap.Width, mcard_bitmap.Height, GraphicsUnit.Pixel, ia);
                    
                    // Only the coin's rectangle is copied to the screen each frame.
                    onScreenGraphics.DrawImage(offScreenBitmap, r_buffer, r_buffer, GraphicsUnit.Pixel);
                    Thread.Sleep(60);

                    if (bounced) {
                        rpos += 2;
                        bounced = false;
                    } else {
                        rpos += 3;
                        bounced = true;
                    }

                    if (rpos > 7) {
                        rpos -= 8;
                    }
                }
            
                // rand.Next(0, 2) yields 0 or 1. A 0 sets duel_starter and shows coin face 6,
                // while a 1 clears it and shows face 2.
                if (rand.Next(0, 2) == 0) {//0 is PC,1 is Player
                    duel_starter = true;
                    mcard_graphics.Clear(this.BackColor);
                    _Draw.Coin(mcard_graphics, 6);
                } else {
                    duel_starter = false;
                    mcard_graphics.Clear(this.BackColor);
                    _Draw.Coin(mcard_graphics, 2);
                }

                offScreenGraphics.DrawImage(tBG, 0, 0);
                offScreenGraphics.DrawImage(mcard_bitmap, r_buffer, 0, 0, mcard_bitmap.Width, mcard_bitmap.Height, GraphicsUnit.Pixel, ia);
                onScreenGraphics.DrawImage(offScreenBitmap, r_buffer, r_buffer, GraphicsUnit.Pixel);
                Thread.Sleep(250);
            } else {
                duel_starter = true;
                // A resumed duel skips the toss, and duel_starter is false only when the last
                // logged step has side 0.
                if (Log[Log.Count - 1].side == 0) {
                    duel_starter = false;
                }
            }

            now_step = new Settings.DuelLog();

            // Fades the coin out over 6 frames at the starter-specific rectangle. The alpha is 240
            // - i^3.1, truncated to byte: 240, 239, 231, 209, 166, 93.
            for (int i = 0; i < 6; i++) {
                if (duel_starter) {
                    t_buffer = PreLoader.Key(10, new int[] { -1, 2, 1, i });
                } else {
                    t_buffer = PreLoader.Key(10, new int[] { -1, 2, 2, i });
                }
            
                // Copies the board patch under the coin first, so the blend fades the coin into
                // the board instead of into BackColor.
                mcard_graphics.DrawImage(tBG, new Rectangle(0, 0, 84, 102), new Rectangle(t_buffer[0], t_buffer[1], 84, 102), GraphicsUnit.Pixel);
                _Draw.Coin(mcard_graphics, duel_starter ? 6 : 2);

                offScreenGraphics.DrawImage(tBG, 0, 0);
                _Draw.DrawAlpha(offScreenGraphics, mcard_graphics, (byte)(240 - Math.Pow(i, 3.1)), t_buffer[0], t_buffer[1], 84, 102);
                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
                Thread.Sleep(40);
            }
            
            // When duel_starter is false, user actions are switched off and Turn_Timer is started.
            if (!duel_starter) {
                User_action = false;
                Turn_Timer.Enabled = true;
            }

            offScreenGraphics.DrawImage(tBG, 0, 0);
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
            tBGg.Dispose();
            tBG.Dispose();

            // Stores the player's card dictionary back into the queued duel settings.
            Main.Queue[0].y_cards = Y_Cards;
        }
    }
}
