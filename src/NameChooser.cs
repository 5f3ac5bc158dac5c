using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;
using Tetra_Master.Resources;
using Tetra_Master.Settings;

namespace Tetra_Master
{
    /// <summary>
    /// On-screen keyboard laid out by table 1 of PreLoader.Key. Opened with true (File, New) the
    /// entered name starts a new game; opened with false (the About logo) the profile is kept and
    /// the keys typed are handed to Main.Cheat as a code.
    /// </summary>
    public class NameChooser : Form
    {
        #region Form Code
        private DrawWindow _Draw = new DrawWindow();
        private Bitmap BackgroundBitmap;
        private Graphics Background;
        private Graphics offScreenGraphics;
        private Graphics onScreenGraphics;
        private Bitmap offScreenBitmap;

        // The two 10x3 grids, row by row: keys 0-29 the upper grid, 30-59 the lower. There is no
        // '<', as IO reads a saved name up to the next '<'.
        private const string Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ.,-'abcdefghijklmnopqrstuvwxyz!?&:";
        /// <summary>
        /// The command column, keys 60-64. Key 65 is the Menu button.
        /// </summary>
        private string[] Commands = new string[] { "Del", "Clear", "Space", "Cancel", "OK" };

        private bool NewGame;
        private string UName = "";
        /// <summary>
        /// The key index of every character in UName, in step with it. Main.Cheat reads the first
        /// five.
        /// </summary>
        private List<int> Typed = new List<int>();
        /// <summary>
        /// The key held down, or -1.
        /// </summary>
        private int press = -1;

        private System.ComponentModel.IContainer components = null;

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
            //
            // Form
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(8, 8, 8);
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "NameChooser";
            this.Text = "NameChooser";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.NameChooser_MouseUp);
            this.Paint += new PaintEventHandler(this.NameChooser_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.NameChooser_MouseDown);
            this.Resize += new System.EventHandler(this.NameChooser_Resize);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.NameChooser_MouseMove);
            this.ResumeLayout(false);
        }
        public NameChooser(bool new_game)
        {
            InitializeComponent();
            NewGame = new_game;
            Screen curScreen = Screen.PrimaryScreen;
            BackgroundBitmap = new Bitmap(curScreen.Bounds.Width, curScreen.Bounds.Height);
            Background = Graphics.FromImage(BackgroundBitmap);
            offScreenBitmap = new Bitmap(curScreen.Bounds.Width, curScreen.Bounds.Height);
            offScreenGraphics = Graphics.FromImage(offScreenBitmap);
            offScreenGraphics.Clear(this.BackColor);
            onScreenGraphics = this.CreateGraphics();
            PaintBackground(Background);
        }
        #endregion

        #region Drawing Functions
        /// <summary>
        /// Key k's rectangle in table 1.
        /// </summary>
        private int[] KeyRect(int k)
        {
            if (k < 60)
                return PreLoader.Key(1, new int[] { 1 + k / 30, k % 10, (k % 30) / 10 });
            if (k < 65)
                return PreLoader.Key(1, new int[] { 3, k - 60 });
            return PreLoader.Key(1, new int[] { 0 });
        }

        /// <summary>
        /// The key under the pointer, or -1.
        /// </summary>
        private int KeyAt(MouseEventArgs e)
        {
            for (int k = 0; k < 66; k++)
                if (PreLoader.IR(KeyRect(k)).Contains(e.X, e.Y))
                    return k;
            return -1;
        }

        private void PaintBackground(Graphics g)
        {
            _Draw.Background(g, 1);
            _Draw.TButton(g, "Menu", 2, 1, KeyRect(65), false);

            // The name line, with the cursor spot of table 1 at its start.
            _Draw.Window(g, 1, 218, 124, 425, 40, true);
            _Draw.HorizontalBar(g, 218, 118, 425, 2);
            _Draw.WindowName(g, 230, 114, Constants.WindowNames.name);

            _Draw.Window(g, 2, 75, 166, 568, 265, true);
            for (int k = 0; k < 60; k++)
                _Draw.TButton(g, Letters.Substring(k, 1), 1, 1, KeyRect(k), false);
            for (int k = 60; k < 65; k++)
                _Draw.TButton(g, Commands[k - 60], 1, 1, KeyRect(k), false);
        }

        /// <summary>
        /// Width of a name plus the gap before the next glyph.
        /// </summary>
        private int NameWidth(string s)
        {
            if (s.Length == 0)
                return 0;
            return _Draw.TextSize(s, 1) + 2;
        }

        private void Drawback()
        {
            offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
            int[] spot = PreLoader.Key(1, new int[] { 6 });
            _Draw.Text(offScreenGraphics, UName, spot[0], spot[1], 1);
            _Draw.SelectedWindow(offScreenGraphics, spot[0] + NameWidth(UName), spot[1], spot[2], spot[3], false);
            if (press != -1)
            {
                int[] r = KeyRect(press);
                _Draw.SelectedWindow(offScreenGraphics, r[0], r[1], r[2], r[3], false);
                _Draw.Tint(offScreenGraphics, 100, r[0], r[1], r[2], r[3]);
            }
            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
        }

        private void NameChooser_Paint(object sender, PaintEventArgs e)
        {
            Drawback();
        }

        private void NameChooser_Resize(object sender, EventArgs e)
        {
            // Forces landscape (Angle270) half a second after any resize to another orientation.
            if (SystemSettings.ScreenOrientation != ScreenOrientation.Angle270)
            {
                new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                {
                    System.Threading.Thread.Sleep(500);
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new Action(() =>
                        {
                            SystemSettings.ScreenOrientation = ScreenOrientation.Angle270;
                        }));
                    }
                })).Start();
            }
        }
        #endregion

        #region Controls
        private void NameChooser_MouseDown(object sender, MouseEventArgs e)
        {
            press = KeyAt(e);
            Drawback();
        }
        private void NameChooser_MouseMove(object sender, MouseEventArgs e)
        {
            // Sliding off the pressed key lets it go.
            if (press != -1 && KeyAt(e) != press)
            {
                press = -1;
                Drawback();
            }
        }
        private void NameChooser_MouseUp(object sender, MouseEventArgs e)
        {
            int k = press;
            press = -1;
            switch (k)
            {
                case -1:
                    break;
                case 60: // Del
                    if (UName.Length > 0)
                    {
                        UName = UName.Substring(0, UName.Length - 1);
                        Typed.RemoveAt(Typed.Count - 1);
                    }
                    break;
                case 61: // Clear
                    UName = "";
                    Typed.Clear();
                    break;
                case 63: // Cancel
                case 65: // Menu
                    Leave();
                    return;
                case 64: // OK
                    if (NewGame)
                    {
                        // A blank name is refused.
                        if (UName.Trim().Length == 0)
                            break;
                        StartGame();
                    }
                    else if (Typed.Count > 4)
                        Main.Cheat(Typed.ToArray());
                    Leave();
                    return;
                default: // A letter, or Space
                    string c = " ";
                    if (k < 60)
                        c = Letters.Substring(k, 1);
                    // The name and the cursor after it must fit the name line.
                    if (NameWidth(UName + c) + PreLoader.Key(1, new int[] { 6 })[2] <= PreLoader.Key(1, new int[] { 4 })[2])
                    {
                        UName += c;
                        Typed.Add(k);
                    }
                    break;
            }
            Drawback();
        }
        #endregion

        #region New Game
        /// <summary>
        /// Sets up a fresh profile under the entered name. There is no starter set, so the new
        /// player gets the plainest start that opens every menu: the first five faces, built as IO
        /// builds a stored card (no XP yet, random arrows), level 1 and money for the Shop.
        /// </summary>
        private void StartGame()
        {
            Main.makeNewGame(UName);
            // New arrays and queue: a loaded profile's are shared with Main.Profiles.
            Main.UserProfile = new int[8];
            Main.UserProfile[1] = 1;
            Main.UserProfile[2] = 1000;
            Main.GameSettings = new int[5];
            Main.Queue = new Dictionary<int, DuelChoices>();

            Random rand = new Random();
            Dictionary<int, CardData> cards = new Dictionary<int, CardData>();
            int[] grid = new int[100];
            for (int face = 0; face < 5; face++)
            {
                cards.Add(cards.Count, _Draw.NewCard(face, rand));
                grid[face]++;
            }
            Main.makeNewGame(cards, grid);
        }
        #endregion

        #region Leaving Function
        private void Leave()
        {
            _Draw.Dispose();
            Background.Dispose();
            BackgroundBitmap.Dispose();
            offScreenGraphics.Dispose();
            onScreenGraphics.Dispose();
            offScreenBitmap.Dispose();
            GC.Collect();
            Close();
        }
        #endregion
    }
}
