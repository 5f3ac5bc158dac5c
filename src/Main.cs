/*
 * Runs a tabbed main menu and keeps, in static fields, player state that is replaced through
 * LoadData, newData and makeNewGame. Frames are built off screen: Background holds the base menu,
 * Layer holds the panel of the open tab, and DrawScreen copies the tab's region from both before
 * pushing it to the screen. A tap passes through MouseDown, which picks a tab or a button of the
 * open tab, then MouseMove, which tracks the hovered button, then MouseUp, which acts on what is
 * still selected and opens the matching form. previous_sel carries the open tab between taps, with
 * 0 meaning none.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;
using Tetra_Master.Settings;

namespace Tetra_Master
{
    public class Main : Form
    {
      /// <summary>
      /// Shown on the About panel; MouseDown passes it to _Main.About_B whenever that panel is
      /// drawn.
      /// </summary>
      static public string VERSION = "0.84 (5-26-11)";

         /// <summary>
         /// True while the About panel is open. It blocks every other tab, and MouseDown and
         /// MouseMove read each tap in tab 2 as either Back or close.
         /// </summary>
         bool about_open = false;
        // Affects the visibility of the Friend/Battle selecting option
        static public bool show_friend = false;
        // Affects the settings which proffice certain game rules
        static public int[] GameSettings = new int[5];
        // Represents the username; Set to an empty string right now
        static public string UserName = "";
        // User's profile details
        static public int[] UserProfile = new int[8];
        /// <summary>
        /// Cards the player owns. Paint and MouseDown need at least 1 entry to allow the View tab
        /// and at least 5 to allow the Duel tab.
        /// </summary>
        static public Dictionary<int, CardData> UserCards = new Dictionary<int, CardData>();
        /// <summary>
        /// Flat 10 by 10 grid of 100 entries that Stock_Check indexes directly, so valid card
        /// numbers run from 0 to 99.
        /// </summary>
        static public int[] CardGrid = new int[10*10];

        // All profile data - Used for sending save data when a game is selected
        static public Dictionary<int, ProfileData> Profiles = new Dictionary<int, ProfileData>();

        // Used for duel setup pages - The CPU data is stored in here as well
        static public Dictionary<int, DuelChoices> Choices = new Dictionary<int, DuelChoices>();
        /// <summary>
        /// MouseUp only opens a Duel when this holds key 0 with a non-empty Log; LoadData replaces
        /// it from the profile.
        /// </summary>
        static public Dictionary<int, DuelChoices> Queue = new Dictionary<int, DuelChoices>();

        // Used to determine which type of pages are being viewed
        static public int Skill_Type = 0;

        /// <summary>
        /// Its DecryptFile reads the users file in FilePath.
        /// </summary>
        IO f_checker = new IO();

        /// <summary>
        /// Draws the menu parts: Basebackground onto Background and the per-tab panels (File_B,
        /// Shop_B and the rest) onto Layer. The panels are called with 0 when no button is
        /// selected.
        /// </summary>
        MainItems _Main = new MainItems();

        /// <summary>
        /// Supplies Transparentize, which FadeOptions uses on options that cannot be chosen.
        /// </summary>
        DrawWindow _Draw = new DrawWindow();

        // Used to set a transparent image
        Color kTransparentColor = Color.FromArgb(8, 8, 8);
        /// <summary>
        /// Color key that makes pixels of kTransparentColor see-through. The form's BackColor is
        /// the same (8, 8, 8), so any part of Layer left cleared drops out when Layer is drawn over
        /// the background.
        /// </summary>
        ImageAttributes ia = new ImageAttributes();

        // Wager
        int[] Wager = new int[2] { 4, 200 };

        /// <summary>
        /// Number of the loaded profile, set by LoadData.
        /// </summary>
        static public int profile_id;
        static public bool FirstLoad = true;

        // Settings
        int skill = 0;

        /// <summary>
        /// sel_tab is the selected tab, sel_button the button within it, and last_button the button from the previous
        /// move event. Only last_button has an explicit initializer, but all three are fields and so start
        /// at 0 anyway.
        /// </summary>
        int sel_tab, sel_button, last_button = 0;

        /// <summary>
        /// FileExists is recomputed by FilePath on every paint, and ProfileExists is set once a
        /// user name is present. FadeOptions dims Load and Save from these flags, and MouseUp
        /// refuses those buttons while they are false.
        /// </summary>
        static public bool FileExists = false, ProfileExists = false;

        // Will the photo be flipped?, Used if its saving
        bool flip = false;

        // When the exit procedure has been called, no return drawing will need to take place.
        bool exit_c = false;

        /// <summary>
        /// Tab left open by the last tap (2 to 8), or 0 when none is open. MouseDown compares the
        /// new tab with it to decide whether to close, switch or keep the tab.
        /// </summary>
        int previous_sel = 0;

        private System.ComponentModel.IContainer components = null;

        // this panel is only set so the screen won't show anything else for a little bit during the unrotation before :Dispose() is called
        private System.Windows.Forms.Panel panel1;

        #region Designer

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(373, 23);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(55, 52);
            this.panel1.Visible = false;
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(8)))), ((int)(((byte)(8)))), ((int)(((byte)(8)))));
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Main";
            this.Text = "Tetra Master";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Main_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Main_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Main_MouseDown);
            this.Resize += new System.EventHandler(this.Main_Resize);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Main_MouseMove);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        /// <summary>
        /// Region DrawScreen works on; it keeps its last value between calls.
        /// </summary>
        Rectangle tr;
        int[] ti;

        /// <summary>
        /// Composed frame, pushed to the screen with a single draw call.
        /// </summary>
        Graphics offScreenGraphics;
        Graphics onScreenGraphics; // Bitmaps are used to remove flickering
        Bitmap offScreenBitmap;

        Graphics Background;
        Bitmap BackgroundBitmap;

        /// <summary>
        /// Holds a copy of the last painted frame, refreshed by Main_Paint.
        /// </summary>
        Graphics Raw;
        Bitmap RawBack;

        /// <summary>
        /// Holds the open tab's panel. It is cleared to BackColor before each redraw, so only newly
        /// drawn parts stay opaque under the color key.
        /// </summary>
        Graphics Layer;
        Bitmap LayerBitmap;

        Graphics Aux;
        Bitmap AuxBitmap;

        /// <summary>
        /// Builds the form, loads the menu art and sizes the buffers to the primary screen. It then
        /// shows the base menu drawn as if the player had no cards.
        /// </summary>
        public Main()
        {
            InitializeComponent();

            _Main.Load();

            Screen myscreen = Screen.PrimaryScreen;

            // For the main screen - onScreenGraphics

            offScreenBitmap = new Bitmap(myscreen.Bounds.Width, myscreen.Bounds.Height);
            offScreenGraphics = Graphics.FromImage(offScreenBitmap);

            // Buffers start filled with BackColor so untouched regions match both the form and the
            // color key.
            offScreenGraphics.Clear(this.BackColor);

            // For the backgrounds & items (The one cannot be erased, it is cloned within one bitmap)
            BackgroundBitmap = new Bitmap(myscreen.Bounds.Width, myscreen.Bounds.Height);
            Background = Graphics.FromImage(BackgroundBitmap);

            Background.Clear(this.BackColor);


            // Used for flipping the image when saving it
            RawBack = new Bitmap(myscreen.Bounds.Width, myscreen.Bounds.Height);
            Raw = Graphics.FromImage(RawBack);


            // Used for items which have to be cloned over the background with different transparent values
            LayerBitmap = new Bitmap(myscreen.Bounds.Width, myscreen.Bounds.Height);
            Layer = Graphics.FromImage(LayerBitmap);

            Layer.Clear(this.BackColor);


            // Auxillary Graphics

            // rupees
            AuxBitmap = new Bitmap(144, 44);
            // Small fixed 144 by 44 buffer, unlike the screen-sized ones.
            Aux = Graphics.FromImage(AuxBitmap);

            // Graphics bound directly to the form: every draw on it appears at once, which is why
            // frames are built off screen first.
            onScreenGraphics = this.CreateGraphics();


            // The low and high bounds are the same color, so only that exact color becomes
            // transparent.
            ia.SetColorKey(kTransparentColor, kTransparentColor);


            _Main.Basebackground(Background, false, false);
            onScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
        }

        /// <summary>
        /// Releases the helpers, the buffers and the color key. MouseUp calls it during exit; after
        /// that no drawing may touch these objects, which is why exit_c stops the final redraw.
        /// </summary>
        public void Dispose_t()
        {
            _Main.Dispose();
            _Draw.Dispose();

            offScreenGraphics.Dispose();
            onScreenGraphics.Dispose();
            offScreenBitmap.Dispose();

            Background.Dispose();
            BackgroundBitmap.Dispose();

            Raw.Dispose();
            RawBack.Dispose();

            Layer.Dispose();
            LayerBitmap.Dispose();

            Aux.Dispose();
            AuxBitmap.Dispose();

            ia.Dispose();
        }


        // Functions

        private void Main_Paint(object sender, PaintEventArgs e)
        {
            // Rebuilds the whole menu from current state. The card counts decide which tabs the
            // base background shows as usable, FilePath refreshes FileExists, and the fresh frame
            // replaces any open tab panel on screen.
            bool can_use_cards = false;

            // One card is enough for View.
            if (UserCards.Count > 0)
                can_use_cards = true;

            bool full_deck = false;

            // Five or more cards are needed for Duel, the same limits MouseDown uses.
            if (UserCards.Count > 4)
                full_deck = true;

            skill = UserProfile[1];

            FilePath();

            // This only ever sets the flag to true; it is never cleared here.
            if (UserName.Length > 0)
                ProfileExists = true;

            _Main.Basebackground(Background, can_use_cards, full_deck);

            offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
            // Keeps a copy of the finished frame in RawBack.
            Raw.DrawImage(offScreenBitmap, 0, 0);

            onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
        }

        /// <summary>
        /// Whenever the form resizes outside 270-degree orientation, forces the screen back to 270
        /// degrees after a short delay.
        /// </summary>
        private void Main_Resize(object sender, EventArgs e)
        {
            if (SystemSettings.ScreenOrientation != ScreenOrientation.Angle270)
            {
                // Ts is only here because the skin has to be FF'd in some circumstances for the WM6.5 mobile and HTC HD2

                Action t = delegate()
                    {
                        // The half-second wait runs on a worker thread so the UI thread keeps
                        // pumping messages meanwhile.
                        System.Threading.Thread.Sleep(500);

                        // The delegate runs on the new thread, so InvokeRequired is true and the
                        // orientation change is marshalled to the UI thread.
                        if (InvokeRequired)
                            Invoke((Action)delegate() { SystemSettings.ScreenOrientation = ScreenOrientation.Angle270; });
                    };

                // A new thread is started on each qualifying resize; nothing joins or cancels it.
                new System.Threading.Thread(t.Invoke).Start();
            }
        }

        /// <summary>
        /// Sets FileExists to true only when Settings\Users.txt exists beside the running module
        /// and its decrypted contents do not start with a NUL character. Every other case leaves it
        /// false.
        /// </summary>
        public void FilePath()
        {
            // Path of the executable's first module; its directory is the base for the Settings
            // folder.
            string sample = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            FileInfo to_file = new FileInfo(sample);

            string dir_to = to_file.Directory.FullName;

            string settings = string.Format("{0}\\Settings\\Users.txt", dir_to);
            FileInfo set_path = new FileInfo(settings);

            FileExists = false;

            if (set_path.Exists)
            {
                string test = f_checker.DecryptFile(settings).Substring(0, 1);

                // A leading "\0" is read as an empty users file.
                if (test != "\0")
                    FileExists = true;
                else
                    FileExists = false;
            }
            else
                FileExists = false;
        }

        #region Draw-related

        /// <summary>
        /// Composes one frame for the current sel_tab. It picks that tab's region (or the whole
        /// screen), restores the background there, lays the Layer panel over it through the color
        /// key and dims unusable options. It then pushes either the whole buffer or just that
        /// region to the screen.
        /// </summary>
        void DrawScreen()
        {
            // Lets see with the transparent colors
            switch(sel_tab)
            {
                // About
                case 2:
                    // PreLoader.Key with {2, n} gives the rectangle of tab n's panel, from About
                    // at index 0 to Help at index 6.
                    tr = PreLoader.Key(0, 0, new int[]{2, 0});
                    break;

                // File
                case 3:
                    tr = PreLoader.Key(0, 0, new int[]{2, 1});
                    break;

                // Shop
                case 4:
                    tr = PreLoader.Key(0, 0, new int[]{2, 2});
                    break;

                // View
                case 5:
                    tr = PreLoader.Key(0, 0, new int[]{2, 3});
                    break;

                // Duel
                case 6:
                    tr = PreLoader.Key(0, 0, new int[]{2, 4});
                    break;

                // Options
                case 7:
                    tr = PreLoader.Key(0, 0, new int[]{2, 5});
                    break;

                // Help
                case 8:
                    tr = PreLoader.Key(0, 0, new int[]{2, 6});
                    break;

                // With no tab open, the region is the whole buffer, so the background is restored
                // everywhere.
                default:
                    tr.X = 0;
                    tr.Y = 0;
                    tr.Width = BackgroundBitmap.Width;
                    tr.Height = BackgroundBitmap.Height;
                    break;
            }

            // Source and destination are the same rectangle, so pixels land where they were.
            offScreenGraphics.DrawImage(BackgroundBitmap, tr, tr, GraphicsUnit.Pixel);

            // The default case puts the region at X 0, so the overlay and fading only run for tab
            // regions that start right of the left edge.
            if (tr.X != 0)
            {
                // Draws the tab's panel from Layer over the restored background; cleared Layer
                // pixels equal kTransparentColor and let the background show through.
                offScreenGraphics.DrawImage(LayerBitmap, tr, tr.X, tr.Y, tr.Width, tr.Height, GraphicsUnit.Pixel, ia);

                FadeOptions();
            }

            // While a tab stayed open, the whole buffer is pushed so the old tab's panel is
            // replaced on screen too; otherwise only the changed region is sent. For example,
            // switching from Shop (4) to Duel (6) pushes the full frame.
            if (previous_sel != 0)
                onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
            else
                onScreenGraphics.DrawImage(offScreenBitmap, tr, tr, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Greys out options that cannot be used in the open tab. Each one first gets its
        /// background restored, then the same rectangle, the Layer graphics and level 80 go to
        /// _Draw.Transparentize.
        /// </summary>
        void FadeOptions() // Fades the options lis
        {
            int trans = 80;

            switch (sel_tab)
            {
                // Load is dimmed while no users file exists and Save while no profile exists; both
                // can be dimmed at once.
                case 3: // File

                    // Load will black out, until file name has been selected - Current profile will black out until new or profile has been selected

                    if (!FileExists)
                    {
                        offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(0, 0, new int[] { 1, 1, 0 }), PreLoader.Key(0, 0, new int[] { 1, 1, 0 }), GraphicsUnit.Pixel);
                        _Draw.Transparentize(offScreenGraphics, Layer, trans, PreLoader.Key(0, new int[] { 1, 1, 0 }), PreLoader.Key(0, new int[] { 1, 1, 0 }));
                    }

                    if (!ProfileExists)
                    {
                        offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(0, 0, new int[] { 1, 1, 2 }), PreLoader.Key(0, 0, new int[] { 1, 1, 2 }), GraphicsUnit.Pixel);
                        _Draw.Transparentize(offScreenGraphics, Layer, trans, PreLoader.Key(0, new int[] { 1, 1, 2 }), PreLoader.Key(0, new int[] { 1, 1, 2 }));
                    }

                    break;

                // The shop option at {1, 2, 1} is dimmed in every case.
                case 4: // Shop

                    // Both options will darken

                    offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(0, 0, new int[] { 1, 2, 1 }), PreLoader.Key(0, 0, new int[] { 1, 2, 1 }), GraphicsUnit.Pixel);
                    _Draw.Transparentize(offScreenGraphics, Layer, trans, PreLoader.Key(0, new int[] { 1, 2, 1 }), PreLoader.Key(0, new int[] { 1, 2, 1 }));
                   
                    break;

                // Both the option at {1, 3, 1} and the one at {1, 3, 2} are dimmed in every case.
                case 5: // View

                    offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(0, 0, new int[] { 1, 3, 1 }), PreLoader.Key(0, 0, new int[] { 1, 3, 1 }), GraphicsUnit.Pixel);
                    _Draw.Transparentize(offScreenGraphics, Layer, trans, PreLoader.Key(0, new int[] { 1, 3, 1 }), PreLoader.Key(0, new int[] { 1, 3, 1 }));

                    offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(0, 0, new int[] { 1, 3, 2 }), PreLoader.Key(0, 0, new int[] { 1, 3, 2 }), GraphicsUnit.Pixel);
                    _Draw.Transparentize(offScreenGraphics, Layer, trans, PreLoader.Key(0, new int[] { 1, 3, 2 }), PreLoader.Key(0, new int[] { 1, 3, 2 }));

                    break;

                // Only the option at {1, 4, 2}, which MouseDown reads as button 3, is dimmed.
                case 6: // Duel

                    offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(0, 0, new int[] { 1, 4, 2 }), PreLoader.Key(0, 0, new int[] { 1, 4, 2 }), GraphicsUnit.Pixel);
                    _Draw.Transparentize(offScreenGraphics, Layer, trans, PreLoader.Key(0, new int[] { 1, 4, 2 }), PreLoader.Key(0, new int[] { 1, 4, 2 }));

                    break;
                // Both buttons of this tab, {1, 5, 0} and {1, 5, 1}, are dimmed.
                case 7: // Options

                    offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(0, 0, new int[] { 1, 5, 0 }), PreLoader.Key(0, 0, new int[] { 1, 5, 0 }), GraphicsUnit.Pixel);
                    _Draw.Transparentize(offScreenGraphics, Layer, trans, PreLoader.Key(0, new int[] { 1, 5, 0 }), PreLoader.Key(0, new int[] { 1, 5, 0 }));

                    offScreenGraphics.DrawImage(BackgroundBitmap, PreLoader.Key(0, 0, new int[] { 1, 5, 1 }), PreLoader.Key(0, 0, new int[] { 1, 5, 1 }), GraphicsUnit.Pixel);
                    _Draw.Transparentize(offScreenGraphics, Layer, trans, PreLoader.Key(0, new int[] { 1, 5, 1 }), PreLoader.Key(0, new int[] { 1, 5, 1 }));

                    break;
            }
        }

        #endregion

        #region Load Methods

        #region Userdata

        /// <summary>
        /// Replaces the active profile's number, settings, name, stats, cards, grid and queue with
        /// those of Data. Choices, Profiles and the existence flags are left as they were, and the
        /// next paint sets ProfileExists if the new name is not empty.
        /// </summary>
        static public void LoadData(ProfileData Data)
        {
            profile_id = Data.ProfileNumber;
            GameSettings = Data.GameSettings;
            UserName = Data.Username;
            UserProfile = Data.UserProfile;
            UserCards = Data.UserCards;
            CardGrid = Data.CardGrid;
            Queue = Data.Queue;
        }

        #endregion

        #region NPC data related

        // Used at the end of a match to send the updated versions of the npcs cards, grid & items obtained
        static public void newData(int[] cGrid, Dictionary<int, CardData> Cards, int[] uProfile)
        {
            // Only the profile stats, cards and grid change; name, settings and queue keep their
            // values.
            UserProfile = uProfile;
            UserCards = Cards;
            CardGrid = cGrid;
        }

        #endregion

        // Used after saving a new game, to set the proper card positions
        static public void makeNewGame(Dictionary<int, CardData> Cards, int[] cGrid)
        {
            UserCards = Cards;
            CardGrid = cGrid;
        }

        /// <summary>
        /// Sets only the name; the next paint counts the profile as existing if UName is not empty.
        /// </summary>
        static public void makeNewGame(string UName)
        {
            UserName = UName;
        }

        #region Cheat-related

        /// <summary>
        /// Acts only when entries 0 to 2 match the fixed sequence and entry 4 equals 11. Entry 3
        /// then picks the amount added to UserProfile[2]: 58 adds 5000, 62 adds 9000, and any other
        /// value changes nothing. The array needs at least 3 entries, and at least 5 once the first
        /// three match.
        /// </summary>
        static public void Cheat(int[] cht)
        {
            if (cht[0] == 7 && cht[1] == 5 && cht[2] == 20)
            {
                if (cht[4] != 11)
                    return;

                switch (cht[3])
                {
                    case 58:
                        UserProfile[2] += 5000;
                        break;
                    case 62:
                        UserProfile[2] += 9000;
                        break;
                    default:
                        return;
                }
            }
            else
                return;
        }

        #endregion

        #region Stock Checking

        /// <summary>
        /// Returns the value kept for a card; card must lie in 0 to 99, or the array index throws.
        /// </summary>
        static public int Stock_Check(int card)
        {
            return CardGrid[card];
        }

        #endregion

        #endregion

        #region Mouse Events

        /// <summary>
        /// Turns a tap into a tab index (sel_tab) and a button within the open tab (sel_button). Buttons of the
        /// open tab (previous_sel) are tested first; the tab strip is only hit-tested when no
        /// button was hit.
        /// </summary>
        private void Main_MouseDown(object sender, MouseEventArgs e)
        {
            // Layer starts empty on every tap, so whichever panel is drawn below becomes the only
            // thing DrawScreen overlays.
            Layer.Clear(this.BackColor);

            // Both values are reset, so a tap that hits nothing leaves sel_tab and sel_button at
            // 0.
            sel_tab = 0;
            sel_button = 0;

            // Hit-tests the buttons of the tab left open by the previous tap. Where hit areas
            // overlap the later test wins, because each hit overwrites sel_button.
            switch (previous_sel)
            {
                case 2:
                    // With the About panel open, every tap is captured. Inside the panel Back is
                    // button 1 and anywhere else is button 2, so the tab strip is never tested.
                    if (about_open)
                    {
                        _Main.About_B(Layer, VERSION);

                        if (PreLoader.Key(0, e, new int[] { 1, 0, 0 }))
                        {
                            if (PreLoader.Key(0, e, new int[] { 1, 0, 1 }))
                            {
                                sel_button = 1; // Back
                            }
                            else
                            {
                                sel_button = 2; // Toggle
                            }
                        }
                        else
                        {
                            sel_button = 2;
                        }
                    }
                    break;
               
                // A hit redraws the File panel with that button highlighted; a miss leaves Layer
                // empty.
                case 3:

                    // Load
                    if (PreLoader.Key(0, e, new int[] { 1, 1, 0 }))
                        sel_button = 1;

                    // New
                    if (PreLoader.Key(0, e, new int[] { 1, 1, 1 }))
                        sel_button = 2;

                    // Save
                    if (PreLoader.Key(0, e, new int[] { 1, 1, 2 }))
                        sel_button = 3;

                    // Fade the others in event new/save

                    if (sel_button > 0)
                        _Main.File_B(Layer, sel_button, FileExists, ProfileExists);

                    break;
                    
                case 4:

                    // Exchange Button
                    if (PreLoader.Key(0, e, new int[] { 1, 2, 0 }))
                        sel_button = 1;

                    // Shop : 'You Have'
                    if (PreLoader.Key(0, e, new int[] { 1, 2, 1 }))
                        sel_button = 2;

                    // Buy Pack
                    if (PreLoader.Key(0, e, new int[] { 1, 2, 2 }))
                        sel_button = 3;

                    // Fade the others in event of Buy/Exchange

                    if (sel_button > 0)
                        _Main.Shop_B(Layer, sel_button);

                    break;

                case 5:

                    // Sell Cards
                    if (PreLoader.Key(0, e, new int[] { 1, 3, 0 }))
                        sel_button = 1;

                    // View Cards : 'You Have'
                    if (PreLoader.Key(0, e, new int[] { 1, 3, 1 }))
                        sel_button = 2;

                    // Advanced Display
                    if (PreLoader.Key(0, e, new int[] { 1, 3, 2 }))
                        sel_button = 3;

                    // Fade the others in event of Card Selling / Advanced Display

                    if (sel_button > 0)
                        _Main.View_B(Layer, sel_button);

                    break;
                case 6:

                    // Rules
                    if (PreLoader.Key(0, e, new int[] { 1, 4, 0 }))
                        sel_button = 1;

                    // Computer
                    if (PreLoader.Key(0, e, new int[] { 1, 4, 1 }))
                        sel_button = 2;

                    // Player
                    if (PreLoader.Key(0, e, new int[] { 1, 4, 2 }))
                        sel_button = 3;

                    // Duel : '<cheat>'
                    if (PreLoader.Key(0, e, new int[] { 1, 4, 3 }))
                        sel_button = 4;

                    // Fade the others in event of Computer, Player, Back

                    if (sel_button > 0)
                        _Main.Duel_B(Layer, sel_button);

                    break;
                case 7:

                    // Back
                    if (PreLoader.Key(0, e, new int[] { 1, 5, 0 }))
                        sel_button = 1;

                    // Restore Options : 'Back'
                    if (PreLoader.Key(0, e, new int[] { 1, 5, 1 }))
                        sel_button = 2;

                    if (sel_button > 0)
                        _Main.Options_B(Layer, sel_button);
                    break;

                case 8:

                    // Tutorial
                    if (PreLoader.Key(0, e, new int[] { 1, 6, 0 }))
                        sel_button = 1;

                    // F.A.Q
                    if (PreLoader.Key(0, e, new int[] { 1, 6, 1 }))
                        sel_button = 2;

                    if (sel_button > 0)
                        _Main.Help_B(Layer, sel_button);
                    break;
            }

            // The tab strip is only read when no button took the tap; entries {0, 0} to {0, 7} map
            // to tabs 1 to 8.
            if (sel_button == 0)
            {
                // Exit
                if (PreLoader.Key(0, e, new int[] { 0, 0 }))
                    sel_tab = 1;

                // About can be chosen even while its panel is open; every other tab is blocked by
                // about_open.
                if (PreLoader.Key(0, e, new int[] { 0, 1 }))
                {
                    sel_tab = 2; // Highlight clicked

                    _Main.About_B(Layer, VERSION);
                }

                // List Items

                if (PreLoader.Key(0, e, new int[] { 0, 2 }) && !about_open)
                {
                    sel_tab = 3; // Highlight clicked

                    _Main.File_B(Layer, 0, FileExists, ProfileExists);
                }

                if (PreLoader.Key(0, e, new int[] { 0, 3 }) && !about_open)
                {
                    sel_tab = 4; // Highlight clicked

                    _Main.Shop_B(Layer, 0);
                }

                // View needs at least one card and Duel at least five, matching the limits in
                // Main_Paint.
                if (PreLoader.Key(0, e, new int[] { 0, 4 }) && !about_open && UserCards.Count > 0)
                {
                    sel_tab = 5; // Highlight clicked

                    _Main.View_B(Layer, 0);
                }

                if (PreLoader.Key(0, e, new int[] { 0, 5 }) && !about_open && UserCards.Count > 4)
                {
                    sel_tab = 6; // Highlight clicked

                    _Main.Duel_B(Layer, 0);
                }

                if (PreLoader.Key(0, e, new int[] { 0, 6 }) && !about_open)
                {
                    sel_tab = 7; // Highlight clicked

                    _Main.Options_B(Layer, 0);
                }

                if (PreLoader.Key(0, e, new int[] { 0, 7 }) && !about_open)
                {
                    sel_tab = 8; // Highlight clicked

                    _Main.Help_B(Layer, 0);
                }
            }

            // Tapping the open tab again closes it. For example, with Shop open (previous_sel 4),
            // tapping Shop gives sel_tab 4 and the panel is cleared. This branch also runs when a
            // tap hits nothing while no tab is open, since both values are then 0.
            if (sel_tab == previous_sel)
            {
                // Gets rid of the tab
                sel_tab = 0;
                previous_sel = 0;
                Layer.Clear(this.BackColor);
                DrawScreen();
            }
            else if (sel_tab == 0)
            {
                // A button of the open tab was hit. sel_tab is restored to that tab so DrawScreen and
                // MouseUp handle it as part of the tab.
                if(sel_button != 0)
                {
                    // previous_sel is non-zero here, because a 0 would have taken the first
                    // branch.
                    sel_tab = previous_sel;
                    DrawScreen();
                }
            }
            else
            {
                // Opening the first tab only needs its own region drawn.
                if (previous_sel == 0)
                    DrawScreen();
                else
                {
                    // When switching tabs, the full background is laid down first to wipe the old
                    // panel from the buffer. The new tab is then drawn and pushed whole, since
                    // previous_sel is non-zero.
                    offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);
                    DrawScreen();
                }
            }
        }

        /// <summary>
        /// last_button keeps the button hovered on the last move event. Layer is only redrawn when the
        /// hovered button changes, which keeps redraws rare on the device.
        /// </summary>
        private void Main_MouseMove(object sender, MouseEventArgs e)
        {
            // Keeps the button hovered on the previous event before recomputing it.
            last_button = sel_button;

            // This also decides what MouseUp sees: in the File to Help tabs, dragging off a button
            // leaves sel_button at 0, so releasing there fires nothing.
            sel_button = 0;

            // Set only when Layer changed; only then is DrawScreen run.
            int should_redraw = 0;

            // Low-Power Draw option
            switch (sel_tab)
            {
                // Sliding off Back while the About panel is open turns the release into button 2,
                // which only closes the panel. This case never sets should_redraw.
                case 2:
                    if (about_open)
                    {
                        if (PreLoader.Key(0, e,  new int[] { 1, 0, 1 }))
                        {
                            sel_button = 1;
                        }
                        else
                            sel_button = 2;
                    }
                    break;

                // File 
                case 3:
                    // These fixed rectangles are the hit areas while dragging, separate from the
                    // PreLoader areas MouseDown uses. For example, a finger at (100, 180) lies
                    // within X 71 to 156 and Y 159 to 202, so sel_button becomes 1 (Load).
                    if (new Rectangle(71, 159, 86, 44).Contains(e.X, e.Y))
                        sel_button = 1;
                    if (new Rectangle(162, 105, 78, 44).Contains(e.X, e.Y))
                        sel_button = 2;
                    if (new Rectangle(245, 159, 88, 44).Contains(e.X, e.Y))
                        sel_button = 3;

                    // Entering a new button draws it highlighted and staying on it redraws
                    // nothing. Leaving every button redraws the panel once with none highlighted.
                    if (sel_button > 0)
                    {
                        if (sel_button != last_button)
                        {
                            _Main.File_B(Layer, sel_button, FileExists, ProfileExists);
                            last_button = sel_button;
                            should_redraw = 1;
                        }
                    }
                    else if (last_button > 0)
                    {
                        _Main.File_B(Layer, 0, FileExists, ProfileExists);
                        last_button = 0;

                        should_redraw = 1;
                    }

                    break;

                // Shop
                case 4:
                    if (new Rectangle(470, 159, 76, 44).Contains(e.X, e.Y))
                        sel_button = 1;
                    if (new Rectangle(533, 105, 136, 44).Contains(e.X, e.Y))
                        sel_button = 2;
                    if (new Rectangle(656, 159, 68, 44).Contains(e.X, e.Y))
                        sel_button = 3;

                    if (sel_button > 0)
                    {
                        if (sel_button != last_button)
                        {
                            _Main.Shop_B(Layer, sel_button);
                            last_button = sel_button;
                            should_redraw = 1;
                        }
                    }
                    else if (last_button > 0)
                    {
                        _Main.Shop_B(Layer, 0);
                        last_button = 0;

                        should_redraw = 1;
                    }

                    break;

                // View
                case 5:

                    if (new Rectangle(49, 278, 100, 44).Contains(e.X, e.Y))
                        sel_button = 1;
                    if (new Rectangle(152, 332, 100, 44).Contains(e.X, e.Y))
                        sel_button = 2;
                    if (new Rectangle(253, 278, 124, 44).Contains(e.X, e.Y))
                        sel_button = 3;

                    if (sel_button > 0)
                    {
                        if (sel_button != last_button)
                        {
                            _Main.View_B(Layer, sel_button);
                            last_button = sel_button;
                            should_redraw = 1;
                        }
                    }
                    else if (last_button > 0)
                    {
                        _Main.View_B(Layer, 0);
                        last_button = 0;

                        should_redraw = 1;
                    }

                    break;
                    
                // Duel
                case 6:
                    // Duel has four hover areas; the fourth, starting at Y 224, is the button
                    // MouseUp uses to continue a queued duel.
                    if (new Rectangle(445, 278, 106, 44).Contains(e.X, e.Y))
                        sel_button = 1;
                    if (new Rectangle(539, 332, 124, 44).Contains(e.X, e.Y))
                        sel_button = 2;
                    if (new Rectangle(651, 278, 106, 44).Contains(e.X, e.Y))
                        sel_button = 3;
                    if (new Rectangle(529, 224, 144, 44).Contains(e.X, e.Y))
                        sel_button = 4;

                    if (sel_button > 0)
                    {
                        if (sel_button != last_button)
                        {
                            _Main.Duel_B(Layer, sel_button);
                            last_button = sel_button;
                            should_redraw = 1;
                        }
                    }
                    else if (last_button > 0)
                    {
                        _Main.Duel_B(Layer, 0);
                        last_button = 0;

                        should_redraw = 1;
                    }

                    break;
                    
                // Options
                case 7:

                    if (new Rectangle(153, 420, 90, 44).Contains(e.X, e.Y))
                        sel_button = 1;
                    if (new Rectangle(256, 366, 116, 44).Contains(e.X, e.Y))
                        sel_button = 2;
                    
                    if (sel_button > 0)
                    {
                        if (sel_button != last_button)
                        {
                            _Main.Options_B(Layer, sel_button);
                            last_button = sel_button;
                            should_redraw = 1;
                        }
                    }
                    else if (last_button > 0)
                    {
                        _Main.Options_B(Layer, 0);
                        last_button = 0;
                        should_redraw = 1;
                    }

                    break;
                    
                // Help
                case 8:
                    if (new Rectangle(410, 366, 110, 44).Contains(e.X, e.Y))
                        sel_button = 1;
                    if (new Rectangle(514, 420, 122, 44).Contains(e.X, e.Y))
                        sel_button = 2;

                    if (sel_button > 0)
                    {
                        if (sel_button != last_button)
                        {
                            _Main.Help_B(Layer, sel_button);
                            last_button = sel_button;
                            should_redraw = 1;
                        }
                    }
                    else if (last_button > 0)
                    {
                        _Main.Help_B(Layer, 0);
                        last_button = 0;
                        should_redraw = 1;
                    }

                    break;
            }

            // At most one redraw per move event.
            if (should_redraw == 1)
            {
                DrawScreen();
            }
        }

        /// <summary>
        /// Acts on the sel_tab/sel_button pair set by MouseDown and MouseMove. A button only fires if the finger
        /// is released while it is still the one recorded in sel_button.
        /// </summary>
        private void Main_MouseUp(object sender, MouseEventArgs e)
        {
            // sel_tab is the tab chosen on press, or the open tab when one of its buttons was
            // pressed. A 0 means the tap closed a tab or hit nothing, and then no case runs.
            switch (sel_tab)
            {
                case 1: // Exit

                    // The black panel is stretched over the form before the orientation resets, so
                    // the rotating screen shows black.
                    panel1.BringToFront();
                    panel1.Size = new Size(this.Width, this.Width);
                    panel1.Location = new Point(0, 0);
                    panel1.Visible = true;

                    PreLoader.exit();

                    // Set before disposal so the redraw at the end of this method is skipped once
                    // the buffers are gone.
                    exit_c = true;

                    // The handler is removed first; otherwise resetting the orientation to Angle0
                    // would raise Resize, and Main_Resize would queue a rotation back to 270
                    // degrees.
                    this.Resize -= new EventHandler(this.Main_Resize);
                    SystemSettings.ScreenOrientation = ScreenOrientation.Angle0;

                    Dispose_t();
                    Application.Exit();

                    // After the exit method has been called, it keeps going back over the return argument code and creates lag
                    break;
                
                case 2: // About - Only Click on a option, hide the item otherwise

                    // The first release on the About tab only opens the panel. Later releases
                    // handle Back (1), which closes it and shows a NameChooser given false, or
                    // button 2, which only closes it.
                    if (about_open)
                    {
                        if (sel_button == 1)
                        {
                            about_open = false;
                            sel_tab = 0;
                            previous_sel = 0;

                            Layer.Clear(this.BackColor);
                            DrawScreen();

                            NameChooser display = new NameChooser(false); // It can exit out through here as well
                            display.Show();
                        }

                        if (sel_button == 2)
                        {
                            about_open = false;
                            sel_tab = 0;
                            previous_sel = 0;

                            Layer.Clear(this.BackColor);
                            DrawScreen();
                        }
                    }
                    else
                        about_open = true;

                    break;

                case 3: // File

                    {
                        // Load opens SaveLoad in load mode only when a users file exists. New
                        // always opens a NameChooser for a new game, and Save opens SaveLoad in
                        // save mode only when a profile exists.
                        switch (sel_button)
                        {
                            case 1: // Load

                                if (FileExists)
                                {
                                    SaveLoad display = new SaveLoad();

                                    display.ForLoad(true);

                                    display.Show();
                                }

                                break;

                            case 2: // New

                                NameChooser display_n = new NameChooser(true); // New Game

                                display_n.Show();


                                break;

                            case 3: // Save

                                if (ProfileExists)
                                {
                                    SaveLoad display_s = new SaveLoad();

                                    display_s.ForLoad(false);

                                    display_s.Show();
                                }

                                break;
                        }
                        // Redraws the File panel with no button highlighted, ready for the
                        // DrawScreen at the end.
                        _Main.File_B(Layer, 0, FileExists, ProfileExists);
                        break;
                    }
                    
                case 4: // Shop

                    {
                        // Only Exchange opens a form; buttons 2 and 3 go straight to the panel
                        // reset.
                        switch (sel_button)
                        {
                            case 1: // Exchange

                                Shop display = new Shop();

                                display.Show();

                                break;

                            case 2: // You Have
                                break;
                            case 3: // Buy
                                break;
                        }

                        _Main.Shop_B(Layer, 0);
                        break;
                    }
                    
                case 5: // View

                    {
                        // Only button 1 opens a form, the card viewer.
                        switch (sel_button)
                        {
                            case 1: // View Cards

                                ViewCards display = new ViewCards();

                                display.Show();

                                break;

                            case 2: // You Have
                                break;
                            case 3: // Advanced Display
                                break;
                        }

                        _Main.View_B(Layer, 0);
                        break;
                    }
                    
                case 6: // Duel
                          
                    switch(sel_button)
                    {
                        case 1: // Rule Selection

                            // Already 1 when the WagerSelection form is built.
                            Skill_Type = 1;

                            WagerSelection display_r = new WagerSelection();

                            display_r.Show();

                            break;
                        case 4:
                            // Continue is only there while a suspended duel waits in the queue
                            if (Queue.Count == 0 || Queue[0].Log.Count == 0) break;

                            Duel display_d = new Duel();

                            display_d.Show();
                            
                            break;
                    }

                    _Main.Duel_B(Layer, 0);
                    break;
                    
                case 7: // Options

                    // Button 1 has no action; button 2 opens the Options form.
                    switch (sel_button)
                    {
                        case 1: // Restore Option
                            break;
                        case 2: // Options
                            Options display_o = new Options();

                            display_o.Show();

                            break;
                    }

                    _Main.Options_B(Layer, 0);
                    break;
                    
                case 8: // Help
                    // Both help buttons open a Help form; Type is given 1 for the tutorial or 2
                    // for the FAQ before the form is shown.
                    if (sel_button == 1) // Tutorial
                    {
                        Help display_t = new Help();
                        display_t.Type(1);

                        display_t.Show();
                    }
                    if (sel_button == 2) // F.A.Q
                    {
                        Help display_f = new Help();
                        display_f.Type(2);

                        display_f.Show();
                    }

                    _Main.Help_B(Layer, 0);
                    break;
            }

            // A released tab from 2 to 8 becomes the open tab for the next tap; Exit (1) and 0
            // leave previous_sel unchanged.
            if (sel_tab > 1 && sel_tab < 9)
                previous_sel = sel_tab;

            // When a form opened here takes focus, the menu is treated as having no open tab, so
            // the next tap starts fresh.
            if (!this.Focused)
                previous_sel = 0;

            // After Exit the buffers are disposed, so no redraw may follow.
            if(!exit_c)
                DrawScreen();
        }

        #endregion
    }
}
