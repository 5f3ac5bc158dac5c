using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Tetra_Master.Settings;

namespace Tetra_Master
{
    /// <summary>
    /// Duel setup: the wager first, then one of nine CPU opponents. Layout entries come from set 8
    /// of PreLoader.Key, and the fixed frame is WS_Items. The chosen duel goes to Main.Queue[0]
    /// and CardSelection opens for the player's five cards.
    /// </summary>
    public class WagerSelection : Form
    {
        private IContainer components = null;

        private WS_Items _WS = new WS_Items();
        DrawWindow _Draw = new DrawWindow();
        private Random rand = new Random();

        private Graphics offScreenGraphics, onScreenGraphics, Background;
        private Bitmap offScreenBitmap, BackgroundBitmap;

        //State 0 - Opponent panels
        //State 1 - Wager type window
        //State 2 - Money amount window
        //State 3 - Duel confirmation
        private int state = 1;
        // The button or panel pressed in MouseDown, -1 for none; leave is set by a press on Menu.
        private int held = -1;
        private bool leave;
        private int wager_type, wager_amount, opponent;
        // The amount shown in the amount window, in steps of 100.
        private int amount = 100;
        private string info = "Choose the wager.";

        // Labels of the five wager buttons; types 3 and 4 show the card and money glyphs instead.
        private string[] Names = new string[] { "Cards", "Money", "", "", "Practice" };
        // Title and two lines shown for each wager type while its button is held.
        private string[,] About = new string[,] {
            { "Cards", "The winner takes a card,", "a perfect win all five." },
            { "Money", "The winner takes the amount", "from the loser's money." },
            { "One card each", "Both sides wager one card,", "the winner takes it." },
            { "Two cards each", "Both sides wager two cards,", "the winner takes them." },
            { "Practice", "Nothing is won or lost", "and no card levels up." } };
        // Amount window buttons: Less, More, OK, Cancel.
        private int[][] AmountKeys = new int[][] {
            new int[] { 3, 0, 1, 0 }, new int[] { 3, 0, 2, 0 }, new int[] { 3, 2, 0 }, new int[] { 3, 3, 0 } };

        public WagerSelection()
        {
            InitializeComponent();

            offScreenBitmap = new Bitmap(800, 480);
            offScreenGraphics = Graphics.FromImage(offScreenBitmap);
            offScreenGraphics.Clear(BackColor);

            BackgroundBitmap = new Bitmap(800, 480);
            Background = Graphics.FromImage(BackgroundBitmap);

            onScreenGraphics = CreateGraphics();
            Opponents();
        }

        /// <summary>
        /// Fills Main.Choices with nine CPU players. Each row of panels is one level above the
        /// last, around the player's level (UserProfile[1]). Enemy cards are built the way IO
        /// loads them: Max_Stat for the face, XP_to_RStat for power, physical and magic defence.
        /// </summary>
        private void Opponents()
        {
            Main.Choices.Clear();
            for (int i = 0; i < 9; i++)
            {
                DuelChoices d = new DuelChoices();
                d.User_id = rand.Next(1000, 10000);
                int level = Math.Max(0, Math.Min(15, Main.UserProfile[1] + i / 3 - 1));
                double sum = 0;
                for (int key = 0; key < 5; key++)
                {
                    int face = rand.Next(100);
                    int[] arrows = new int[8];
                    for (int a = 0; a < 8; a++)
                        arrows[a] = rand.Next(2);
                    // XP is drawn inside the band of the level, never above the face's own cap.
                    int[] vis = _Draw.Max_Visual_Stat(face);
                    int[] xp = new int[3];
                    for (int s = 0; s < 3; s++)
                    {
                        int lv = Math.Min(level, vis[s == 0 ? 0 : s + 1]);
                        xp[s] = rand.Next(lv == 0 ? 0 : _Draw.Max_Xp(lv - 1) + 1, _Draw.Max_Xp(lv) + 1);
                        sum += _Draw.XP_to_VStat(xp[s]);
                    }
                    int[] stats = _Draw.Max_Stat(face);
                    stats[0] = _Draw.XP_to_RStat(xp[0]);
                    stats[2] = _Draw.XP_to_RStat(xp[1]);
                    stats[3] = _Draw.XP_to_RStat(xp[2]);
                    d.e_cards.Add(key, new BattleCard(face, arrows, stats, xp, new int[3], 1, 1, key, -1));
                }
                // AVG Level: the mean visual level of the fifteen stats.
                d.skill = Math.Round(sum / 15, 1);
                Main.Choices.Add(i, d);
            }
        }

        private void WagerSelection_Resize(object sender, EventArgs e)
        {
            // Forces landscape (Angle270) half a second after any resize to another orientation.
            if (SystemSettings.ScreenOrientation != Microsoft.WindowsCE.Forms.ScreenOrientation.Angle270)
            {
                new Thread(delegate()
                {
                    Thread.Sleep(500);
                    if (this.InvokeRequired)
                    {
                        this.Invoke((MethodInvoker)delegate()
                        {
                            SystemSettings.ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation.Angle270;
                        });
                    }
                }).Start();
            }
        }

        private void WagerSelection_Paint(object sender, PaintEventArgs e)
        {
            Drawback();
        }

        /// <summary>
        /// Draws the panels into Background, then the window of the current state over them.
        /// </summary>
        private void Drawback()
        {
            _WS.PaintBackground(Background);
            _Draw.Text(Background, info, PreLoader.Key(8, new int[] { -1, 2, 3 }));
            _Draw.TButton(Background, "Wager", PreLoader.Key(8, new int[] { -1, 5 }), false);
            _Draw.Window(Background, 2, PreLoader.Key(8, new int[] { -1, 6, 0 }), true);
            for (int i = 1; i < 3; i++)
            {
                int[] bar = PreLoader.Key(8, new int[] { -1, 6, i });
                _Draw.Verticalbar(Background, bar[0], bar[1], bar[2]);
            }
            // Panel lines are placed from the panel window's corner, as in the Next Duel box.
            int[] k1 = PreLoader.Key(8, new int[] { 5, 1, 1 }), k2 = PreLoader.Key(8, new int[] { 5, 1, 2 });
            int[] k3 = PreLoader.Key(8, new int[] { 5, 1, 3 }), k4 = PreLoader.Key(8, new int[] { 5, 1, 4 });
            string wager = "-";
            if (wager_amount > 0)
                wager = wager_amount.ToString();
            for (int i = 0; i < 9; i++)
            {
                int[] p = Rect(0, i);
                _Draw.Window(Background, 1, p, true);
                _Draw.Text(Background, "User: " + Main.Choices[i].User_idS, p[0] + k1[0], p[1] + k1[1], k1[2], false);
                _Draw.HorizontalBar(Background, p[0] + k2[0], p[1] + k2[1], k2[2], k2[3]);
                _Draw.Text(Background, "AVG Level: " + Main.Choices[i].skill, p[0] + k3[0], p[1] + k3[1], k3[2], false);
                _Draw.Text(Background, "Wager: " + wager, p[0] + k4[0], p[1] + k4[1], k4[2], false);
            }
            offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);

            if (state > 0)
            {
                _Draw.Tint(offScreenGraphics, 100, PreLoader.Key(8, new int[] { -1, 3 }));
            }
            switch (state)
            {
                case 1:
                    _Draw.Window(offScreenGraphics, 2, PreLoader.Key(8, new int[] { -1, 1, 0 }), true);
                    for (int t = 0; t < 5; t++)
                    {
                        int[] k = Rect(1, t);
                        if (k.Length > 4)
                        {
                            _Draw.TButton(offScreenGraphics, Names[t], k, false);
                        }
                        else
                        {
                            _Draw.Window(offScreenGraphics, 1, k, true);
                            _Draw.Special(offScreenGraphics, PreLoader.Key(8, new int[] { 0, t, 4 }), 1);
                            _Draw.Text(offScreenGraphics, t == 2 ? "/" : "&", PreLoader.Key(8, new int[] { 0, t, 5 }));
                            _Draw.Special(offScreenGraphics, PreLoader.Key(8, new int[] { 0, t, 6 }), 8);
                        }
                    }
                    if (held < 0)
                    {
                        Centre("Tap a wager to see it.", PreLoader.Key(8, new int[] { 0, -1, 1 }));
                    }
                    else
                    {
                        for (int l = 0; l < 3; l++)
                            Centre(About[held, l], PreLoader.Key(8, new int[] { 0, held, l + 1 }));
                    }
                    break;
                case 2:
                    _Draw.Window(offScreenGraphics, 2, PreLoader.Key(8, new int[] { 3, -1 }), true);
                    _Draw.TButton(offScreenGraphics, amount.ToString(), 1, 1, PreLoader.Key(8, new int[] { 3, 0, 0, 0 }), false);
                    _Draw.Window(offScreenGraphics, 1, PreLoader.Key(8, new int[] { 3, 0, 0, 2 }), true);
                    _Draw.Text(offScreenGraphics, "Money: " + Main.UserProfile[2], PreLoader.Key(8, new int[] { 3, 0, 0, 3 }));
                    _Draw.Window(offScreenGraphics, 1, Rect(2, 0), true);
                    _Draw.Text(offScreenGraphics, "Less", PreLoader.Key(8, new int[] { 3, 0, 1, 1 }));
                    _Draw.Text(offScreenGraphics, "-", PreLoader.Key(8, new int[] { 3, 0, 1, 2 }));
                    _Draw.Window(offScreenGraphics, 1, Rect(2, 1), true);
                    _Draw.Text(offScreenGraphics, "More", PreLoader.Key(8, new int[] { 3, 0, 2, 1 }));
                    _Draw.Text(offScreenGraphics, "+", PreLoader.Key(8, new int[] { 3, 0, 2, 2 }));
                    _Draw.TButton(offScreenGraphics, "OK", 1, 1, Rect(2, 2), false);
                    _Draw.TButton(offScreenGraphics, "Cancel", 1, 1, Rect(2, 3), false);
                    break;
                case 3:
                    _Draw.Window(offScreenGraphics, 2, PreLoader.Key(8, new int[] { 4, -1 }), true);
                    _Draw.Text(offScreenGraphics, "Duel User " + Main.Choices[opponent].User_idS + " for this wager?", PreLoader.Key(8, new int[] { 4, 2 }));
                    _Draw.TButton(offScreenGraphics, "Yes", Rect(3, 0), false);
                    _Draw.TButton(offScreenGraphics, "No", Rect(3, 1), false);
                    break;
            }
            if (held >= 0)
            {
                int[] r = Rect(state, held);
                _Draw.SelectedWindow(offScreenGraphics, r[0], r[1], r[2], r[3], false);
            }
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
        }

        /// <summary>
        /// Font 2 text on line k, centred in the wager window's text area.
        /// </summary>
        private void Centre(string s, int[] k)
        {
            int[] a = PreLoader.Key(8, new int[] { -1, 1, 1 });
            _Draw.Text(offScreenGraphics, s, a[0] + (a[2] - _Draw.TextSize(s, 2)) / 2, k[1], 2, false);
        }

        /// <summary>
        /// The area of button or panel h in state s. In state 0, 0-8 are the panels in reading
        /// order (a column key crossed with a row key) and 9 is the Wager button.
        /// </summary>
        private int[] Rect(int s, int h)
        {
            switch (s)
            {
                case 0:
                    if (h == 9) return PreLoader.Key(8, new int[] { -1, 5 });
                    int[] c = PreLoader.Key(8, new int[] { 2, 1 + h % 3 });
                    int[] r = PreLoader.Key(8, new int[] { 2, 4 + h / 3 });
                    return new int[] { c[0], r[1], c[2], r[3] };
                case 1: return PreLoader.Key(8, new int[] { 0, h, 0 });
                case 2: return PreLoader.Key(8, AmountKeys[h]);
                default: return PreLoader.Key(8, new int[] { 4, h });
            }
        }

        private int Hit(MouseEventArgs e)
        {
            int n = new int[] { 10, 5, 4, 2 }[state];
            for (int h = 0; h < n; h++)
                if (PreLoader.IR(Rect(state, h)).Contains(e.X, e.Y)) return h;
            return -1;
        }

        private void WagerSelection_MouseDown(object sender, MouseEventArgs e)
        {
            leave = PreLoader.Key(8, e, new int[] { -1, 4 });
            held = Hit(e);
            Drawback();
        }

        private void WagerSelection_MouseMove(object sender, MouseEventArgs e)
        {
            // Sliding off the held button drops it, as in SaveLoad.
            if (held >= 0 && Hit(e) != held)
            {
                held = -1;
                Drawback();
            }
        }

        /// <summary>
        /// A release acts only on the button or panel the press began on.
        /// </summary>
        private void WagerSelection_MouseUp(object sender, MouseEventArgs e)
        {
            if (leave && PreLoader.Key(8, e, new int[] { -1, 4 }))
            {
                Leave();
                return;
            }
            int h = held;
            held = -1;
            if (h >= 0 && Hit(e) == h)
            {
                switch (state)
                {
                    case 0:
                        if (h == 9)
                        {
                            state = 1;
                            info = "Choose the wager.";
                        }
                        else
                        {
                            opponent = h;
                            state = 3;
                        }
                        break;
                    case 1:
                        if (h == 1)
                            state = 2;
                        else
                            SetWager(h + 1, 0);
                        break;
                    case 2:
                        if (h == 0 && amount > 100) amount -= 100;
                        if (h == 1) amount += 100;
                        // A money wager can not be above the player's money.
                        if (h == 2)
                        {
                            if (amount > Main.UserProfile[2])
                                info = "Not enough money.";
                            else
                                SetWager(2, amount);
                        }
                        if (h == 3) state = 1;
                        break;
                    case 3:
                        if (h == 0)
                        {
                            Start();
                            return;
                        }
                        state = 0;
                        break;
                }
            }
            Drawback();
        }

        private void SetWager(int type, int a)
        {
            wager_type = type;
            wager_amount = a;
            info = "Choose an opponent.";
            state = 0;
        }

        /// <summary>
        /// Hands the chosen duel on as Main.Queue[0], with y_cards left for CardSelection.
        /// </summary>
        private void Start()
        {
            DuelChoices d = Main.Choices[opponent];
            d.wager_type = wager_type;
            d.wager_amount = wager_amount;
            Main.Queue.Clear();
            Main.Queue.Add(0, d);
            new CardSelection().Show();
            Leave();
        }

        private void Leave()
        {
            _WS.Dispose();
            _Draw.Dispose();
            Background.Dispose();
            BackgroundBitmap.Dispose();
            offScreenGraphics.Dispose();
            onScreenGraphics.Dispose();
            offScreenBitmap.Dispose();
            GC.Collect();
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(8, 8, 8);
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "WagerSelection";
            this.Text = "WagerSelection";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WagerSelection_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.WagerSelection_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.WagerSelection_MouseDown);
            this.Resize += new System.EventHandler(this.WagerSelection_Resize);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.WagerSelection_MouseMove);
            this.ResumeLayout(false);
        }
    }
}
