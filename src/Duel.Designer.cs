namespace Tetra_Master {
	public partial class Duel : System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.snap = new System.Windows.Forms.Timer();
            this.flash = new System.Windows.Forms.Timer();
            this.duel_actionT = new System.Windows.Forms.Timer();
            this.Turn_Timer = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // snap
            // 
            this.snap.Interval = 5;
            this.snap.Tick += new System.EventHandler(this.snap_Tick);
            // 
            // flash
            // 
            this.flash.Tick += new System.EventHandler(this.flash_Tick);
            // 
            // duel_actionT
            // 
            this.duel_actionT.Tick += new System.EventHandler(this.duel_actionT_Tick);
            // 
            // Turn_Timer
            // 
            this.Turn_Timer.Interval = 50;
            this.Turn_Timer.Tick += new System.EventHandler(this.Turn_Timer_Tick);
            // 
            // Duel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(8, 8, 8);
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "Duel";
            this.Text = "Dual";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Duel_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Duel_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Duel_MouseDown);
            this.Resize += new System.EventHandler(this.Duel_Resize);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Duel_MouseMove);
            this.ResumeLayout(false);
        }

        private int[] t_buffer = null;
        private System.Drawing.Rectangle r_buffer;
        private System.Drawing.Graphics Background;
        private System.Drawing.Bitmap BackgroundBitmap;
        private System.Drawing.Graphics offScreenGraphics = null;
        private System.Drawing.Graphics onScreenGraphics = null;
        private System.Drawing.Bitmap offScreenBitmap = null;
        private System.Drawing.Graphics mcard_graphics;
        private System.Drawing.Bitmap mcard_bitmap;
        private System.Drawing.Graphics card_layer;
        private System.Drawing.Bitmap card_bitmap;
        private System.Drawing.Graphics info_layer;
        private System.Drawing.Bitmap info_bitmap;

        //Card Snapping Variables
        private double c_x = 0, c_y = 0;
        private int u_x = 0, u_y = 0;
        private bool snapping = false;
        double[] snap_speed = new double[2];
        int s_card = -1;
        private int snap_x = 0;
        private int snap_y = 0;
        private bool on_card = false;
        private bool card_added = false;

        private int card_number = -1;
        private int[] grid_place = new int[2];

        private bool first_load = false;
        private int intro_fade = 0;

        private bool duel_starter = false;

        private int[,] int_cards = new int[5, 3];  //Current Detail Cards of Player and CPU
        int[,] bricks; //Map of Obstacles

        private int Window_Type = 0;
        private int[] grid_x;
        private int[] grid_y;

        private bool show_combo_logo = false;
        private int flash_stepper = 0;
        private System.Drawing.Bitmap AuxBitmap;
        private System.Drawing.Graphics Aux;

        //Duel Engine Variables

        //Other Storage Crap
        private int save_dh = -1;

        #region Bulk Storage
        private System.Collections.Generic.Dictionary<int, Settings.BattleCard> E_Cards = new System.Collections.Generic.Dictionary<int, Settings.BattleCard>();
        private System.Collections.Generic.Dictionary<int, Settings.BattleCard> Y_Cards = new System.Collections.Generic.Dictionary<int, Settings.BattleCard>();
        private System.Collections.Generic.Dictionary<int, Settings.BattleCard> Y_Cardsb = new System.Collections.Generic.Dictionary<int, Settings.BattleCard>();
        private System.Collections.Generic.Dictionary<int, Settings.DuelLog> Log = new System.Collections.Generic.Dictionary<int, Settings.DuelLog>();
        private string[] s_time = new string[5];
        #endregion


        //Flattening System
        private bool User_action = true;
        private string[] grid_objects = new string[16];

        private int duel_chosen = -1;
        private int[,] d_places; //row, dueling/idle, x/y
        private int[,] loser_targets;
        private int[,] winner_targets;
        private int dueling_card = -1;
        private System.Random rand = new System.Random();

        #region Flash System
        private bool shade_arrows = true; //true on the combo arrow blink frames that shade the arrows
        private int flash_type = -1; //1=Duel,2=Impossible,3=Surrender,4=Exchange,5=Acquisition,6=Nothing Exchanged,7=Combo
        private int[] flash_places = new int[8];
        private int[,] combo_cards = new int[7, 5];
        private int[,] flip_cards = new int[8, 4];
        #endregion

        private bool enemy_action = false; //DR-01, just in the PC's turn for this game.
        private bool enable_switchTurns = false;

        #region Battle System
        private System.Windows.Forms.Timer snap;
        private System.Windows.Forms.Timer flash;
        private System.Windows.Forms.Timer duel_actionT;
        private System.Windows.Forms.Timer Turn_Timer;
        private int battle_action = 0; //0 = Ready, 1 = Dueling, 2 = Victory/Defeat
        private bool Select_DuelCard = false; //Show which card are duelable w/ modified tornio
        private bool ShowSelect = false; //For duel select.
        private int duelable_cards = 0;
        private int[,] Select_DCards;
        private int[,,] duel_movement; //Contains difference of x and y for defender card(s) when attacker card max attack moves

        #region Battle Variables
        private bool Users_Turn = true;
        private Settings.BattleCard Attacker = new Settings.BattleCard();
        private Settings.BattleCard Defender = new Settings.BattleCard();
        private int Attacker_hp = 0;
        private int att_max = 0;
        private int att_roll = 0;
        private int Defender_hp = 0;
        private int def_max = 0;
        private int def_roll = 0;
        private int result_type = 0; //0=Air, 1=Earth, 2=Fire, 3=Water, 4=Earth/Fire, 5=Earth/Water, 6=Fire/Earth, 7=Fire/Water, 8=Water/Earth, 9=Water/Fire
        private int[,] hp_drop = new int[2, 10];
        private int[,] Battle_Results = new int[2, 3];
        #endregion
        #endregion

        #region Post Actions
        //type, lock, and loser
        int[] y_p = new int[5] { 1 * 66, 2 * 66, 3 * 66, 4 * 66, 5 * 66 };

        #region Milestone message
        int milestone_card = 0; //User card the milestone message is shown beside
        int milestone_kind = 0; //0 = Power, 1 = Type Upgrade, 2 = Type Downgrade, 3 = Phys Def, 4 = Mag Def
        #endregion
        int press_x = 0; //X where the press on an enemy hand card started, for its drag
        int button_sel = 0; //0 = Top Left, 1 = Top Right, 2 = Bottom Left, 3 = Bottom Right
        /// <summary>Button states for Card_opt, Draw_opt and After_opt; hides Form.Select.</summary>
        new static class Select { public const int Normal = 0, Yes = 1, No = 2; }
        /// <summary>BattleCard.Ownership of the player's side.</summary>
        static class Ownership { public const int Self = 0; }

        int wager_t = 0; //0 = Chip, 1 = Assets
        int wager_a = 0;

        /// <summary>
        /// 0.True/False Indication of Lock
        /// 1. Friendly, Hostile, Wild Card
        /// 2. Which Card/Detail Acquisition
        /// </summary>
        int[, ,,] post_actions = new int[2, 5, 2, 8];
        #endregion

        Settings.DuelLog now_step;
        int log_step = 0;
        int[] end_stat;
	}
}
