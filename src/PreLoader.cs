/*
 * Detects the screen size at start-up, checks the shared images, loads them, and then either opens
 * the Main form or shows an error code and message on a borderless, maximised form. The
 * constructor derives the static res and rot from the primary screen bounds and asks the shared
 * gameResources instance to check its images. It runs the loads in p_Load only when that check
 * returns 3 and res is 0. The first Activated event after a successful load creates and shows Main
 * and hides this form. The static Get wrappers forward to that one shared gameResources, and the
 * Key overloads return hard-coded layout numbers chosen by screen group and a path of selector
 * values, filled only for res 0 and rot 0.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tetra_Master.Resources;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;
using c = Tetra_Master.Resources.Constants;

namespace Tetra_Master {
    /// <summary>
    /// The form is both the start-up screen and a static hub. The instance part does detection and
    /// the hand-off to Main. The static part holds res, rot and the shared gameResources, which the
    /// Get wrappers and Key overloads read without needing an instance. Because these fields are
    /// static, their values stay set after the form is hidden.
    /// </summary>
    public class PreLoader : Form {
        /// <summary>
        /// Designer container that Dispose releases. The null check there covers the case where it
        /// was never created.
        /// </summary>
        private IContainer components;
        private PictureBox pictureBox1;
        private TextBox textBox1;
        private Button button1;
        /// <summary>
        /// Multiline read-only box that receives the failure message and version line built in the
        /// constructor. On success its designer text is left as it is.
        /// </summary>
        private TextBox e_box;

        /// <summary>
        /// Standard designer dispose pattern. components is released only on an explicit Dispose
        /// (disposing true), not from a finalizer. base.Dispose then disposes the controls that
        /// InitializeComponent added to Controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed 800x480 layout: a borderless, maximised form without a control box on a
        /// near-black background (RGB 8, 8, 8), with an Exit button at the top left and two
        /// read-only text boxes below it for the code and the message. SuspendLayout and
        /// ResumeLayout(false) batch the property changes so layout is not recalculated after each
        /// one. e_box is added first, so it sits at the front of the z-order, and pictureBox1,
        /// added last, sits at the back. AutoScaleMode.Dpi with 96x96 dimensions scales the layout
        /// from a 96 DPI design.
        /// </summary>
        private void InitializeComponent() {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.e_box = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(81, 261);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(640, 480);
            // 
            // textBox1
            // 
            this.textBox1.ForeColor = System.Drawing.Color.Red;
            this.textBox1.Location = new System.Drawing.Point(22, 99);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(135, 21);
            this.textBox1.TabIndex = 1;
            this.textBox1.TabStop = false;
            this.textBox1.Text = "Error code:";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(22, 17);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(96, 63);
            this.button1.TabIndex = 3;
            this.button1.Text = "Exit";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // e_box
            // 
            this.e_box.Location = new System.Drawing.Point(22, 117);
            this.e_box.Multiline = true;
            this.e_box.Name = "e_box";
            this.e_box.ReadOnly = true;
            this.e_box.Size = new System.Drawing.Size(135, 87);
            this.e_box.TabIndex = 5;
            this.e_box.TabStop = false;
            this.e_box.Text = "Results\r\n\r\n\r\nVersion: ##\r\n(date)";
            // 
            // PreLoader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(8)))), ((int)(((byte)(8)))), ((int)(((byte)(8)))));
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.e_box);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "PreLoader";
            this.Text = "PreLoader";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.PreLoader_Activated);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Guards the one-time hand-off in PreLoader_Activated. It is set to false there before
        /// Main is created, so later activations of this form do nothing.
        /// </summary>
        private bool initial = true;
        /// <summary>
        /// Primary screen, taken once when the type is initialised. The constructor reads its
        /// Bounds to pick res and rot.
        /// </summary>
        public static Screen Srn = Screen.PrimaryScreen;
        public static int[] sz = new int[2];
        /// <summary>
        /// Status code for this instance. It starts at -1, takes the value returned by CheckImages
        /// and may then be overwritten with 4 or 5 by the screen checks. Only 3 lets loading go
        /// ahead.
        /// </summary>
        private int result = -1;
        /// <summary>
        /// Besides the two values in the trailing note, the constructor sets 3 for 400x240 or
        /// 240x400 and 4 for 320x240 or 240x320. For bounds that match none of the listed sizes it
        /// leaves -1. Because the field is static, Key reads whatever the last constructor run
        /// stored.
        /// </summary>
        public static int res = -1; //800x480 = 0, 640x480 = 1
        /// <summary>
        /// Set alongside res from the same bounds string. The wider-than-tall form of each size
        /// gives 0 and the swapped form gives 1. Key fills coordinates only when this is 0.
        /// </summary>
        public static int rot = -1; //horizontal = 0, vertical = 1
        /// <summary>
        /// Becomes true only after p_Load has returned. PreLoader_Activated needs it, so a failed
        /// check or a rejected screen size never opens Main.
        /// </summary>
        private bool passed = false;
        /// <summary>
        /// The single gameResources instance used by the constructor, p_Load, every static Get
        /// wrapper and exit. It is created at type initialisation, before any PreLoader constructor
        /// body runs. The shown code never reassigns it, so after exit disposes it the wrappers
        /// still point at the disposed object.
        /// </summary>
        private static gameResources _resources = new gameResources();
        public static RImage buff;
        /// <summary>
        /// Screen orientation as SystemSettings reported it at the moment the form was built.
        /// </summary>
        private ScreenOrientation orientation_bak;

        /// <summary>
        /// Runs the whole start-up check in order: layout, orientation snapshot, screen size to res
        /// and rot, image check, then either loading or the error display. Example: on a 640x480
        /// screen res becomes 1 and CheckImages still runs, but result is replaced by 5 and the
        /// boxes show "Error code: 5" with the unsupported-size message. On 800x480 with
        /// CheckImages returning 3, the images load and passed becomes true.
        /// </summary>
        public PreLoader() {
            // Must run before anything else here, because the failure branch writes to textBox1
            // and e_box, which InitializeComponent creates.
            this.InitializeComponent();
            orientation_bak = SystemSettings.ScreenOrientation;
            //--------------------------------------------------------
            //checking screen size
            string LorP = Srn.Bounds.Width + "x" + Srn.Bounds.Height;
            // Matches the exact width-x-height text, for example "800x480" for bounds 800 wide and
            // 480 high. A size that is not listed has no case and there is no default, so res and
            // rot keep their previous static values, which are -1 on a first run.
            switch (LorP) {
                //widescreen(portrait)
                case "800x480":
                    // 800x480 gives res 0 and rot 0, the only pair for which Key returns filled
                    // coordinate arrays.
                    res = 0;
                    rot = 0;
                    break;
                // The same size turned. res 0 passes the size check below, but with rot 1 every
                // Key group breaks out without assigning and returns the empty array.
                case "480x800":
                    res = 0;
                    rot = 1;
                    break;
                //standard(portrait)
                case "640x480":
                    // 640x480 and its turned form give res 1, which the size check below turns
                    // into result 5 whatever CheckImages returned.
                    res = 1;
                    rot = 0;
                    break;
                case "480x640":
                    res = 1;
                    rot = 1;
                    break;
                //wqvga(portrait)
                case "400x240":
                    // The 3 here and the 4 below are values of res, not result codes. Both lead to
                    // result 5, not to result 3 or 4.
                    res = 3;
                    rot = 0;
                    break;
                case "240x400":
                    res = 3;
                    rot = 1;
                    break;
                //qvga(portrait)
                case "320x240":
                    res = 4;
                    rot = 0;
                    break;
                // Example: a 240x320 screen sets res 4 and rot 1. result then becomes 5, so the
                // text reads "Error code: 5" even though res holds 4.
                case "240x320":
                    res = 4;
                    rot = 1;
                    break;
            }
            // CheckImages runs before the screen checks and for every size, so it runs even when
            // the size is about to be rejected. Its return value only counts when res is 0.
            result = _resources.CheckImages();
            // The screen checks override the image check. No matched size gives 4, and any matched
            // size other than res 0 gives 5. With res 0 the CheckImages value stays, and only 3
            // passes.
            if (res == -1) result = 4;
            else if (res != 0) result = 5;
            // 3 is the single success code. Every other value, including the -1 start value,
            // reaches the else branch.
            if (result == 3) {
                // Loading happens inside the constructor, before the form is first shown or
                // activated. If a load throws, the exception leaves the constructor and passed is
                // never set.
                p_Load();
                // Set after loading, so PreLoader_Activated opens Main only once every call in
                // p_Load has returned.
                passed = true;
            }
            else {
                // Replaces the designer text "Error code:" with the code appended, for example
                // "Error code: 4".
                textBox1.Text = "Error code: " + result.ToString();
                string errormsg = "";
                // Codes that have no case here, such as 0 or 6, leave errormsg empty, so e_box
                // then holds only the version line.
                switch (result) {
                    case 1:
                        errormsg = "";
                        break;
                    case 2:
                        errormsg = "error when setting up the image checking";
                        break;
                    // Reachable only through res -1, that is, screen bounds that matched no case
                    // in the size switch.
                    case 4:
                        errormsg = "undetectable screen size";
                        break;
                    // Reached when the size was recognised but res is 1, 3 or 4.
                    case 5:
                        errormsg = "unsupported screen size";
                        break;
                }
                // Appended for every code, so the version shows whichever message was chosen. It
                // is separated from the message by "\r\n\n" and followed by Main.VERSION.
                errormsg += "\r\n\nVersion: " + Main.VERSION;
                // Replaces the designer placeholder text completely. passed stays false, so
                // PreLoader_Activated does not hand off and the form keeps showing the code and
                // message.
                e_box.Text = errormsg;
            }
        }

        /// <summary>
        /// The order of these loads is kept as shown. Each one fills a part of _resources that the
        /// matching Get method reads.
        /// </summary>
        private void p_Load() {
            // Called from the constructor only when result is 3, so none of these loads runs after
            // a failed image check or a rejected screen size.
            _resources.LoadCards();
            _resources.LoadWindows();
            _resources.LoadAnimationItems();
            _resources.LoadCardFeatures();
            _resources.LoadCardBacks();
            _resources.LoadDuelInfo();
            _resources.LoadSelectionItems();
            _resources.LoadGridItems();
            _resources.LoadScoreNumbers();
            _resources.LoadNumbersLetters();
            _resources.LoadGNumbersLetters();
            _resources.LoadMNumbersLetters();
            // Last load. The constructor sets passed only after this call returns.
            _resources.LoadWindowNames();
        }

        #region gameResources methods
        /// <summary>
        /// gameResources.GetCard(Constants.CardId)
        /// </summary>
        /// <param name="index">Constants.CardId</param>
        /// <returns></returns>
        public static RImage GetCard(int index) { return _resources.GetCard(index); }
        /// <summary>
        /// gameResources.GetWindow(Constants.WindowsId)
        /// </summary>
        /// <param name="index">Constants.WindowsId</param>
        /// <returns></returns>
        public static RImage GetWindow(Constants.WindowsId index) { return _resources.GetWindow(index); }
        /// <summary>
        /// gameResources.GetAnimationItem(Constants.AnimationItems)
        /// </summary>
        /// <param name="index">Constants.AnimationItems</param>
        /// <returns></returns>
        public static RImage GetAnimationItem(Constants.AnimationItems index) { return _resources.GetAnimationItem(index); }
        /// <summary>
        /// gameResources.GetAnimationItem(int)
        /// </summary>
        /// <param name="index">int</param>
        /// <returns></returns>
        public static RImage GetAnimationItem(int index) { return _resources.GetAnimationItem(index); }
        /// <summary>
        /// gameResources.Getfeature(Constants.CardStats)
        /// </summary>
        /// <param name="index">Constants.CardStats</param>
        /// <returns></returns>
        public static RImage Getfeature(Constants.CardStats index) { return _resources.Getfeature(index); }
        /// <summary>
        /// gameResources.Getfeature(int)
        /// </summary>
        /// <param name="index">int</param>
        /// <returns></returns>
        public static RImage Getfeature(int index) { return _resources.Getfeature(index); }
        /// <summary>
        /// gameResources.GetBack(Constants.CardBacks)
        /// </summary>
        /// <param name="index">Constants.CardBacks</param>
        /// <returns></returns>
        public static RImage GetBack(Constants.CardBacks index) { return _resources.GetBack(index); }
        /// <summary>
        /// gameResources.GetBack(int)
        /// </summary>
        /// <param name="index">int</param>
        /// <returns></returns>
        public static RImage GetBack(int index) { return _resources.GetBack(index); }
        /// <summary>
        /// gameResources.GetDuelInfo(Constants.DuelingInfo)
        /// </summary>
        /// <param name="index">Constants.DuelingInfo</param>
        /// <returns></returns>
        public static RImage GetDuelInfo(Constants.DuelingInfo index) { return _resources.GetDuelInfo(index); }
        /// <summary>
        /// gameResources.GetSelectionItem(Constants.CardSelectionItems)
        /// </summary>
        /// <param name="index">Constants.CardSelectionItems</param>
        /// <returns></returns>
        public static RImage GetSelectionItem(Constants.CardSelectionItems index) { return _resources.GetSelectionItem(index); }
        /// <summary>
        /// gameResources.GetGriditem(Constants.GridItems)
        /// </summary>
        /// <param name="index">Constants.GridItems</param>
        /// <returns></returns>
        public static RImage GetGriditem(Constants.GridItems index) { return _resources.GetGriditem(index); }
        /// <summary>
        /// gameResources.GetScoreNumber(Constants.ScoreNumbers)
        /// </summary>
        /// <param name="index">Constants.ScoreNumbers</param>
        /// <returns></returns>
        public static RImage GetScoreNumber(Constants.ScoreNumbers index) { return _resources.GetScoreNumber(index); }
        /// <summary>
        /// gameResources.GetNumLett(int)
        /// </summary>
        /// <param name="index">int</param>
        /// <returns></returns>
        public static RImage GetNumLett(int index) { return _resources.GetNumLett(index); }
        /// <summary>
        /// gameResources.GetNumLett(Constants.NumLetts)
        /// </summary>
        /// <param name="index">Constants.NumLetts</param>
        /// <returns></returns>
        public static RImage GetNumLett(Constants.NumLetts index) { return _resources.GetNumLett(index); }
        /// <summary>
        /// gameResources.GetGNumLett(int)
        /// </summary>
        /// <param name="index">int</param>
        /// <returns></returns>
        public static RImage GetGNumLett(int index) { return _resources.GetGNumLett(index); }
        /// <summary>
        /// gameResources.GetGNumLett(Constants.GNumLetts)
        /// </summary>
        /// <param name="index">Constants.GNumLetts</param>
        /// <returns></returns>
        public static RImage GetGNumLett(Constants.GNumLetts index) { return _resources.GetGNumLett(index); }
        /// <summary>
        /// gameResources.GetMNumLett(int)
        /// </summary>
        /// <param name="index">int</param>
        /// <returns></returns>
        public static RImage GetMNumLett(int index) { return _resources.GetMNumLett(index); }
        /// <summary>
        /// gameResources.GetMNumLett(Constants.Mini)
        /// </summary>
        /// <param name="index">Constants.Mini</param>
        /// <returns></returns>
        public static RImage GetMNumLett(Constants.Mini index) { return _resources.GetMNumLett(index); }
        /// <summary>
        /// gameResources.GetWindowName(Constants.WindowNames)
        /// </summary>
        /// <param name="index">Constants.WindowNames</param>
        /// <returns></returns>
        public static RImage GetWindowName(Constants.WindowNames index) { return _resources.GetWindowName(index); }
        #endregion

        #region key stuff
        /// <summary>
        /// return variable coordinates that are to be placed in a Rectangle
        /// </summary>
        /// <param name="form"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static int[] Key(int form, int[] args) {
            // Starts as an empty array, and that is what comes back for any path that assigns
            // nothing: a form value without a group, res other than 0, rot 1, or a selector value
            // without a case. The Rectangle-building overloads below read four elements and throw
            // IndexOutOfRangeException on such a result.
            int[] key = new int[] { };
            // Selects the screen group by form; the region names label the groups. Each group
            // checks res and rot before walking args one index per nesting level. args must hold
            // at least as many elements as the chosen path reads, for example four for a path that
            // switches on args[3]; fewer throws IndexOutOfRangeException. When res is not 0, args
            // is never read, so even a null args returns the empty array.
            switch (form) {
                #region - Loading Screen -
                // Loading Screen group. args[0] picks a set and args[1] an item, and in set 1
                // args[2] picks a member. Values are pixels of the 800x480 layout, with x, y,
                // width and height in the first four elements.
                case 0:
                    // Every group in this method opens with the same gate: res must be 0, then rot
                    // selects, and the rot 1 branch only breaks.
                    if (res == 0) {
                        switch (rot) {
                            case 1:
                                break;
                            case 0:
                                switch (args[0]) {
                                    case 0:
                                        // Set 0 holds eight 56-pixel-high rectangles in four rows
                                        // at y 8, 153, 272 and 414, two per row.
                                        switch (args[1]) {
                                            case 0:
                                                // Items 0 and 1 keep an 8-pixel margin from the
                                                // edges: 8 on the left here, and 672 + 120 = 792, 8
                                                // short of 800, on the right.
                                                key = new int[] { 8, 8, 86, 56 };
                                                break;
                                            case 1:
                                                key = new int[] { 672, 8, 120, 56 };
                                                break;
                                            case 2:
                                                key = new int[] { 161, 153, 80, 56 };
                                                break;
                                            case 3:
                                                key = new int[] { 550, 153, 102, 56 };
                                                break;
                                            case 4:
                                                key = new int[] { 153, 272, 96, 56 };
                                                break;
                                            case 5:
                                                key = new int[] { 555, 272, 92, 56 };
                                                break;
                                            case 6:
                                                // 414 + 56 = 470, leaving 10 pixels above the
                                                // 480-pixel bottom edge.
                                                key = new int[] { 247, 414, 134, 56 };
                                                break;
                                            case 7:
                                                key = new int[] { 420, 414, 90, 56 };
                                                break;
                                        }
                                        break;
                                    // Set 1 returns either a box or a member of one of six groups
                                    // chosen by args[1], with args[2] picking inside the group.
                                    // Members of groups 1 to 6 carry six elements, of which the
                                    // Rectangle overloads use the first four.
                                    case 1:
                                        switch (args[1]) {
                                            case 0:
                                                switch (args[2]) {
                                                    case 0:
                                                        // This box spans x 128 to 672 and y 142 to 338,
                                                        // centred on x 400 of the 800-pixel width. Set 2
                                                        // item 0 repeats it.
                                                        key = new int[] { 128, 142, 544, 196 };
                                                        break;
                                                    case 1:
                                                        // Lies inside the box of member 0, as do the
                                                        // positions that follow.
                                                        key = new int[] { 146, 160, 76, 70 };
                                                        break;
                                                    case 2:
                                                        // Members 2 to 6 have height 0, so the hit-test
                                                        // overload reports false for every point against
                                                        // them. Their values are still returned unchanged by
                                                        // this method.
                                                        key = new int[] { 265, 164, 1, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 300, 190, 1, 0 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 400, 222, 1, 0 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 150, 268, 1, 0 };
                                                        break;
                                                    case 6:
                                                        key = new int[] { 150, 294, 1, 0 };
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                switch (args[2]) {
                                                    case 0:
                                                        // The three members of group 1 are 44 pixels high,
                                                        // at y 105 and 159, and together reach from x 71 to
                                                        // 333.
                                                        key = new int[] { 71, 159, 86, 44, 1, 1 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 162, 105, 78, 44, 1, 1 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 245, 159, 88, 44, 1, 1 };
                                                        break;
                                                }
                                                break;
                                            case 2:
                                                switch (args[2]) {
                                                    case 0:
                                                        // The three members of group 2 span x 470 to 724 and
                                                        // y 105 to 203, which is exactly the rectangle set 2
                                                        // returns for args[1] 2.
                                                        key = new int[] { 470, 159, 76, 44, 1, 1 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 533, 105, 136, 44, 1, 1 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 656, 159, 68, 44, 1, 1 };
                                                        break;
                                                }
                                                break;
                                            case 3:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Group 3 spans x 49 to 377 and y 278 to 376. That
                                                        // matches set 2 item 3 {49, 278, 328, 98}: 49 + 328
                                                        // = 377 and 278 + 98 = 376.
                                                        key = new int[] { 49, 278, 100, 44, 1, 1 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 152, 332, 100, 44, 1, 1 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 253, 278, 124, 44, 1, 1 };
                                                        break;
                                                }
                                                break;
                                            case 4:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 445, 278, 106, 44, 1, 1 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 539, 332, 124, 44, 1, 1 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 651, 278, 106, 44, 1, 1 };
                                                        break;
                                                    case 3:
                                                        // Group 4 is the only group with a fourth member, on
                                                        // row 224. The top and right edge of set 2 item 4
                                                        // match this group: 224 here, and 651 + 106 = 757.
                                                        key = new int[] { 529, 224, 144, 44, 1, 1 };
                                                        break;
                                                }
                                                break;
                                            case 5:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Groups 5 and 6 each have two members, on rows 366
                                                        // and 420. Their bounds equal set 2 items 5 and 6;
                                                        // for example group 5 spans x 153 to 372 (256 + 116)
                                                        // and y 366 to 464 (420 + 44).
                                                        key = new int[] { 153, 420, 90, 44, 1, 1 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 256, 366, 116, 44, 1, 1 };
                                                        break;
                                                }
                                                break;
                                            case 6:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 410, 366, 110, 44, 1, 1 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 514, 420, 122, 44, 1, 1 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    // For each args[1], set 2 gives one rectangle around a whole
                                    // set 1 group. Item 0 repeats the set 1 box.
                                    case 2:
                                        switch (args[1]) {
                                            case 0:
                                                key = new int[] { 128, 142, 544, 196 };
                                                break;
                                            case 1:
                                                // Reaches from x 33 to 333 and y 105 to 251, wider
                                                // and taller than the group 1 members it encloses (x
                                                // 71 to 333, y 105 to 203).
                                                key = new int[] { 33, 105, 300, 146 };
                                                break;
                                            case 2:
                                                key = new int[] { 470, 105, 254, 98 };
                                                break;
                                            case 3:
                                                key = new int[] { 49, 278, 328, 98 };
                                                break;
                                            case 4:
                                                // Spans x 410 to 757 and y 224 to 376 around group
                                                // 4, with 35 pixels to spare left of its leftmost
                                                // member at 445.
                                                key = new int[] { 410, 224, 347, 152 };
                                                break;
                                            case 5:
                                                key = new int[] { 153, 366, 219, 98 };
                                                break;
                                            case 6:
                                                key = new int[] { 410, 366, 226, 98 };
                                                break;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                    break;
                #endregion
                #region - Menu -
                // Menu group. Two of its selections are computed from small tables, and a negative
                // args[1] chooses the whole-block rectangle instead of a single cell.
                case 1:
                    if (res == 0) {
                        switch (rot) {
                            case 1:
                                break;
                            case 0:
                                switch (args[0]) {
                                    case 0:
                                        // 650 + 134 = 784 keeps a 16-pixel right margin, matching
                                        // the top y of 16.
                                        key = new int[] { 650, 16, 134, 52 };
                                        break;
                                    case 1:
                                        // Any negative args[1] returns the whole block. Otherwise
                                        // args[1] and args[2] index w and must be 0 to 9 and 0 to
                                        // 2.
                                        if (args[1] < 0)
                                            key = new int[] { 231, 180, 392, 112 };
                                        else {
                                            // Ten columns of three cells: x rises by 40 per column
                                            // from 231, and y by 40 per row from 180. With
                                            // 32-pixel cells and 8-pixel gaps the block is 10 * 32
                                            // + 9 * 8 = 392 wide and 3 * 32 + 2 * 8 = 112 high,
                                            // which is the size of the negative-args[1] rectangle.
                                            int[,,] w = new int[,,] {
                                                {{231,180},{231,220},{231,260}},
                                                {{271,180},{271,220},{271,260}},
                                                {{311,180},{311,220},{311,260}},
                                                {{351,180},{351,220},{351,260}},
                                                {{391,180},{391,220},{391,260}},
                                                {{431,180},{431,220},{431,260}},
                                                {{471,180},{471,220},{471,260}},
                                                {{511,180},{511,220},{511,260}},
                                                {{551,180},{551,220},{551,260}},
                                                {{591,180},{591,220},{591,260}}
                                            };
                                            // Example: args {1, 2, 1} reads w[2, 1] = {311, 220}
                                            // and returns {311, 220, 32, 32}. An args[1] of 10 or
                                            // an args[2] of 3 throws IndexOutOfRangeException.
                                            key = new int[] { w[args[1], args[2], 0], w[args[1], args[2], 1], 32, 32 };
                                        }
                                        break;
                                    case 2:
                                        // Same grid as case 1, moved down 125 pixels, so the block
                                        // runs from y 305 to 417.
                                        if (args[1] < 0)
                                            key = new int[] { 231, 305, 392, 112 };
                                        else {
                                            // Same columns as w, with rows at 305, 345 and 385.
                                            // 385 + 32 = 417 is the bottom of the block.
                                            int[,,] d = new int[,,] {
                                                {{231,305},{231,345},{231,385}},
                                                {{271,305},{271,345},{271,385}},
                                                {{311,305},{311,345},{311,385}},
                                                {{351,305},{351,345},{351,385}},
                                                {{391,305},{391,345},{391,385}},
                                                {{431,305},{431,345},{431,385}},
                                                {{471,305},{471,345},{471,385}},
                                                {{511,305},{511,345},{511,385}},
                                                {{551,305},{551,345},{551,385}},
                                                {{591,305},{591,345},{591,385}}
                                            };
                                            // Example: args {2, 9, 0} gives {591, 305, 32, 32},
                                            // the top cell of the last column, ending at 623 = 231
                                            // + 392.
                                            key = new int[] { d[args[1], args[2], 0], d[args[1], args[2], 1], 32, 32 };
                                        }
                                        break;
                                    case 3:
                                        // A single column of five 32-pixel cells, 8 apart: 5 * 32
                                        // + 4 * 8 = 192, the block height used for a negative
                                        // args[1].
                                        if (args[1] < 0)
                                            key = new int[] { 89, 220, 96, 192 };
                                        else {
                                            int[] y = new int[] { 220, 260, 300, 340, 380 };
                                            // args[1] indexes y from 0 to 4. For example, 3 gives
                                            // {89, 340, 96, 32}, and 5 or more throws.
                                            key = new int[] { 89, y[args[1]], 96, 32 };
                                        }
                                        break;
                                    case 4:
                                        key = new int[] { 0, 0, 409, 24 };
                                        break;
                                    case 5:
                                        // Equals the whole-block rectangle of case 1.
                                        key = new int[] { 231, 180, 392, 112 };
                                        break;
                                    case 6:
                                        key = new int[] { 226, 132, 32, 20 };
                                        break;
                                }
                                break;
                        }
                    }
                    break;
                #endregion
                #region - Home -
                // Home group. Some of its sets hold values starting at 0, 0 next to absolute ones,
                // and several arrays have two, three, five or seven elements instead of four.
                case 2:
                    if (res == 0) {
                        switch (rot) {
                            case 1:
                                break;
                            case 0:
                                switch (args[0]) {
                                    case 0:
                                        switch (args[1]) {
                                            case 0:
                                                switch (args[2]) {
                                                    case -1:
                                                        // Height 0, so the hit-test overload never reports a
                                                        // point inside it.
                                                        key = new int[] { 295, 28, 1, 0 };
                                                        break;
                                                    case 0:
                                                        // Items 0 and 1 share x 89 and width 478. Item 1 is
                                                        // a 2-pixel strip 6 pixels above item 0's top at y
                                                        // 18. The same 18 and 12 pair appears in Duel Setup
                                                        // args[1] 2.
                                                        key = new int[] { 89, 18, 478, 40 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 89, 12, 478, 2 };
                                                        break;
                                                    case 2:
                                                        // Three elements only. IR and the Rectangle
                                                        // overloads read index 3, which does not exist here,
                                                        // so they throw on it.
                                                        key = new int[] { 281, 22, 32 };
                                                        break;
                                                    case 3:
                                                        // Two elements only, an x and y pair.
                                                        key = new int[] { 101, 8 };
                                                        break;
                                                    case 4:
                                                        // Six elements. Its right edge is 595 + 118 = 713.
                                                        key = new int[] { 595, 10, 118, 52, 2, 1 };
                                                        break;
                                                    case 5:
                                                        // Large area from x 59 to 741 and y 72 to 468,
                                                        // centred on x 400.
                                                        key = new int[] { 59, 72, 682, 396 };
                                                        break;
                                                    case 6:
                                                        // Five elements. Only the first four (x 73, y 75,
                                                        // width 82, height 2) count when it becomes a
                                                        // Rectangle. Item 7 has the same shape, with 697 and
                                                        // 699 as its first two values.
                                                        key = new int[] { 73, 75, 82, 2, 376 };
                                                        break;
                                                    case 7:
                                                        key = new int[] { 697, 699, 82, 2, 376 };
                                                        break;
                                                }
                                                break;
                                            case 2:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Item 0 is a 368-pixel-high area. Items 1 to 3
                                                        // split it into three 120-pixel rows 4 apart,
                                                        // starting at y 86, 210 and 334: 3 * 120 + 2 * 4 =
                                                        // 368.
                                                        key = new int[] { 77, 86, 620, 368 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 77, 86, 620, 120 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 77, 210, 620, 120 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 77, 334, 620, 120 };
                                                        break;
                                                }
                                                break;
                                            case 3:
                                                switch (args[2]) {
                                                    case -1:
                                                        // Seven elements, of which the Rectangle overloads
                                                        // take only the first four.
                                                        key = new int[] { 0, 28, 22, 292, 298, 270, 124 };
                                                        break;
                                                    case 0:
                                                        // A 34-wide column directly right of the args[1] 2
                                                        // area, whose right edge is 77 + 620 = 697, with the
                                                        // same y 86 and height 368. Items 1, 2 and 3 divide
                                                        // it top to bottom: 32 + 304 + 32 = 368, ending at
                                                        // 118, 422 and 454.
                                                        key = new int[] { 697, 86, 34, 368 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 697, 86, 34, 32 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 697, 118, 34, 304 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 697, 422, 34, 32, 326 };
                                                        break;
                                                    case 4:
                                                        // Sits inside that column, 6 pixels in from x 697
                                                        // and 10 from its top and bottom (96 to 444).
                                                        key = new int[] { 703, 96, 22, 348 };
                                                        break;
                                                    case 5:
                                                        // Two elements, equal to the width and height of
                                                        // item 4.
                                                        key = new int[] { 22, 348 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case 1:
                                        switch (args[1]) {
                                            case 0:
                                                // Box from x 207 to 567 and y 172 to 356. Items 3
                                                // and 5 are its two 44-high, six-element entries on
                                                // row 278.
                                                key = new int[] { 207, 172, 360, 184 };
                                                break;
                                            case 1:
                                                // Three elements; IR and the Rectangle overloads
                                                // need four.
                                                key = new int[] { 249, 210, 2 };
                                                break;
                                            case 2:
                                                key = new int[] { 277, 234, 2 };
                                                break;
                                            case 3:
                                                key = new int[] { 270, 278, 88, 44, 1, 1 };
                                                break;
                                            case 5:
                                                key = new int[] { 412, 278, 92, 44, 1, 1 };
                                                break;
                                        }
                                        break;
                                    case 2:
                                        switch (args[1]) {
                                            case 0:
                                                switch (args[2]) {
                                                    case 0:
                                                        // args[1] 0 and 1 are boxes that share y 184 and
                                                        // height 173. Item 3 of this box is centred under
                                                        // it: the box midline is 181 + 412 / 2 = 387, and
                                                        // the entry's is 354 + 66 / 2 = 387.
                                                        key = new int[] { 181, 184, 412, 173 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 221, 220, 0, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 228, 244, 0, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 354, 284, 66, 40 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 374, 296, 0, 0 };
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Wider box, x 147 to 627. Its 66-wide entries at
                                                        // 277 and 432 sit on either side of the same midline
                                                        // x 387.
                                                        key = new int[] { 147, 184, 480, 173 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 187, 220, 0, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 220, 244, 0, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 277, 284, 66, 40 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 291, 296, 0, 0 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 432, 284, 66, 40 };
                                                        break;
                                                    case 6:
                                                        key = new int[] { 452, 296, 0, 0 };
                                                        break;
                                                }
                                                break;
                                            
                                            case 2:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Values from 0, 0 with a 486 by 173 box, the same
                                                        // height as the two boxes above. Entries 1 to 7 lie
                                                        // on rows 28 apart (y 20, 48, 76, 104) in columns at
                                                        // x 40 and 248 or 212, all with height 0.
                                                        key = new int[] { 0, 0, 486, 173 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 40, 20, 1, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 248, 20, 1, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 40, 48, 1, 0 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 248, 48, 1, 0 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 40, 76, 1, 0 };
                                                        break;
                                                    case 6:
                                                        key = new int[] { 212, 76, 1, 0 };
                                                        break;
                                                    case 7:
                                                        key = new int[] { 40, 104, 1, 0 };
                                                        break;
                                                    case 8:
                                                        // Same position as item 9 but 274 wide and 22 high,
                                                        // so it ends at x 406.
                                                        key = new int[] { 132, 104, 274, 22 };
                                                        break;
                                                    case 9:
                                                        key = new int[] { 132, 104, 1, 0 };
                                                        break;
                                                    case 10:
                                                        // Width 100 with height 0.
                                                        key = new int[] { 48, 136, 100, 0 };
                                                        break;
                                                }
                                                break;
                                            case 3:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 160, 50, 66, 4 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 307, 184, 134, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 20, 20, 1, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 307, 136, 160, 50 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case 3:
                                        switch (args[1]) {
                                            case 0:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Five elements. Its first two values, 620 and 124,
                                                        // equal the width and height of item 4.
                                                        key = new int[] { 620, 124, 9, 4, 3 };
                                                        break;
                                                    case 1:
                                                        // A 620 by 120 band 4 pixels below the top of item
                                                        // 4, ending at 124, which is item 4's height. It
                                                        // equals the n = 0 result of the formula in args[1]
                                                        // 3 item 1.
                                                        key = new int[] { 0, 4, 620, 120 };
                                                        break;
                                                    case 2:
                                                        // args[3] chooses between two positions 64 apart on
                                                        // y 14. args[1] 3 items 7 and 8 repeat them shifted
                                                        // by 1248.
                                                        switch (args[3]) {
                                                            case 0:
                                                                key = new int[] { 12, 14 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 76, 14 };
                                                                break;
                                                        }
                                                        break;
                                                    case 3:
                                                        // Three elements. Its x of 34 reappears 1248 further
                                                        // right in args[1] 3 item 9.
                                                        key = new int[] { 34, 53, 1 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 0, 0, 620, 124 };
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Items 0 to 2 form one column at x 12, 28 apart in
                                                        // y.
                                                        key = new int[] { 12, 38, 1 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 12, 66, 1 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 12, 94, 1 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 310, 14 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 310, 36, 12 };
                                                        break;
                                                    case 5:
                                                        // For args[3] 0, items 5, 6 and 7 share x 446, with
                                                        // y 22, 51 and 80, 29 apart. args[3] 1 gives a
                                                        // nearby second position.
                                                        switch (args[3]) {
                                                            case 0:
                                                                key = new int[] { 446, 22 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 472, 21, 1 };
                                                                break;
                                                        }
                                                        break;
                                                    case 6:
                                                        switch (args[3]) {
                                                            case 0:
                                                                key = new int[] { 446, 51 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 472, 50, 1 };
                                                                break;
                                                        }
                                                        break;
                                                    case 7:
                                                        switch (args[3]) {
                                                            case 0:
                                                                // The args[3] 0 entry of item 7 is a full 175 by 44
                                                                // rectangle, unlike the bare x, y pairs of items 5
                                                                // and 6.
                                                                key = new int[] { 446, 80, 175, 44 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 460, 92, 1 };
                                                                break;
                                                        }
                                                        break;
                                                }
                                                break;
                                            case 2:
                                                // Only args[2] 0 assigns. This rectangle spans x 77
                                                // to 697 and y 82 to 458, 4 pixels beyond the set 0
                                                // args[1] 2 area (86 to 454) at top and bottom.
                                                if (args[2]==0)
                                                    key = new int[] { 77, 82, 620, 376 };
                                                break;
                                            case 3:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 0, 0, 620, 120 };
                                                        break;
                                                    case 1:
                                                        // Row n lands 4 * (n + 1) + 120 * n = 4 + 124 * n
                                                        // below the origin. For args[3] 0, 1 and 2 this
                                                        // gives y 4, 128 and 252: 120-high rows with 4-pixel
                                                        // gaps, matching args[1] 0 item 1 for n = 0.
                                                        key = new int[] { 0, 4*(args[3]+1) + 120*args[3], 620, 120 };
                                                        break;
                                                    case 2:
                                                        // Items 2 and 3 are equal and sit at x 624 = 620 +
                                                        // 4, the second of three 620-wide tiles 4 apart.
                                                        // Item 6 at 1248 = 2 * 624 is the third.
                                                        key = new int[] { 624, 0, 620, 120 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 624, 0, 620, 120 };
                                                        break;
                                                    case 4:
                                                        // 654 is 30 past the second tile's left edge at 624,
                                                        // and 980 in item 5 is 356 past it.
                                                        key = new int[] { 654, 20, 2 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 980, 80, 20 };
                                                        break;
                                                    case 6:
                                                        // Third tile, from x 1248 to 1868; items 7 to 9 are
                                                        // positions measured inside it.
                                                        key = new int[] { 1248, 0, 620, 120 };
                                                        break;
                                                    case 7:
                                                        // Items 7 and 8 are 12 and 76 past the third tile's
                                                        // edge at 1248, the same offsets as args[1] 0 item
                                                        // 2.
                                                        key = new int[] { 1260, 10 };
                                                        break;
                                                    case 8:
                                                        key = new int[] { 1324, 10 };
                                                        break;
                                                    case 9:
                                                        // 1282 - 1248 = 34, the same x as args[1] 0 item 3,
                                                        // with y 49 instead of 53.
                                                        key = new int[] { 1282, 49, 1 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                    break;
                #endregion
                #region - Library -
                // Library group, with args[0] from -1 to 6. Values are absolute positions in the
                // 800x480 layout.
                case 3:
                    if (res == 0) {
                        switch (rot) {
                            case 1:
                                break;
                            case 0:
                                switch (args[0]) {
                                    case -1:
                                        key = new int[] { 116, 26, 258, 20 };
                                        break;
                                    case 0:
                                        switch (args[1]) {
                                            case 0:
                                                // Two 74 by 46 rectangles on y 171, at x 36 to 110
                                                // and 298 to 372.
                                                key = new int[] { 36, 171, 74, 46 };
                                                break;
                                            case 1:
                                                key = new int[] { 298, 171, 74, 46 };
                                                break;
                                        }
                                        break;
                                    case 1:
                                        switch (args[1]) {
                                            case 0:
                                                // Repeated as args[0] 5 item 1.
                                                key = new int[] { 60, 303, 288, 46 };
                                                break;
                                            case 1:
                                                key = new int[] { 184, 189, 250, 255 };
                                                break;
                                            case 2:
                                                // Area x 26 to 382 and y 113 to 441. args[0] 4 item
                                                // 1 is the same area 30 pixels shorter.
                                                key = new int[] { 26, 113, 356, 328 };
                                                break;
                                        }
                                        break;
                                    case 2:
                                        switch (args[1]) {
                                            case -1:
                                                // Only x 110 is non-zero; width and height are both
                                                // 0.
                                                key = new int[] { 110, 0, 0, 0 };
                                                break;
                                            case 0:
                                                // A 356-wide strip from x 418 to 774. Items 1 to 3
                                                // are 84 by 102 slots at x 444, 554 and 664, 110
                                                // apart, leaving 26 pixels on each side (444 - 418
                                                // and 774 - 748).
                                                key = new int[] { 418, 303, 356, 102 };
                                                break;
                                            case 1:
                                                key = new int[] { 444, 303, 84, 102 };
                                                break;
                                            case 2:
                                                key = new int[] { 554, 303, 84, 102 };
                                                break;
                                            case 3:
                                                key = new int[] { 664, 303, 84, 102 };
                                                break;
                                            case 4:
                                                // Same strip as item 0, but 129 high instead of 102.
                                                key = new int[] { 418, 303, 356, 129 };
                                                break;
                                            case 5:
                                                // Covers exactly the three slots: 3 * 84 + 2 * 26 =
                                                // 304, from 444 to 748.
                                                key = new int[] { 444, 303, 304, 102 };
                                                break;
                                            case 6:
                                                // Same 84 by 102 size as the slots, placed at x 26,
                                                // y 84.
                                                key = new int[] { 26, 84, 84, 102 };
                                                break;
                                        }
                                        break;
                                    case 3:
                                        // 92 by 56 at 8, 8; the Loading Screen's first entry has
                                        // the same position at 86 wide.
                                        key = new int[] { 8, 8, 92, 56 };
                                        break;
                                    case 4:
                                        switch (args[1]) {
                                            case 0:
                                                // A 298 by 298 square starting at the area top, y
                                                // 113.
                                                key = new int[] { 55, 113, 298, 298 };
                                                break;
                                            case 1:
                                                key = new int[] { 26, 113, 356, 298 };
                                                break;
                                        }
                                        break;
                                    case 5:
                                        switch (args[1]) {
                                            case 0:
                                                key = new int[] { 26, 161, 356, 142 };
                                                break;
                                            case 1:
                                                key = new int[] { 60, 303, 288, 46 };
                                                break;
                                            case 2:
                                                // Inside the 26 to 382 area, from y 157 to 349.
                                                key = new int[] { 26, 157, 356, 192 };
                                                break;
                                        }
                                        break;
                                    case 6:
                                        switch (args[1]) {
                                            case 0:
                                                // Same left edge and width as the args[0] 2 strip,
                                                // from y 244 to 432. Item 1 is a 3-pixel line inside
                                                // it at y 415.
                                                key = new int[] { 418, 244, 356, 188 };
                                                break;
                                            case 1:
                                                key = new int[] { 434, 415, 312, 3 };
                                                break;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                    break;
                #endregion
                #region - Preferences -
                case 4:
                    if (res == 0) {
                        switch (rot) {
                            case 1:
                                break;
                            case 0:
                                switch (args[0]) {
                                    case 0:
                                        break;
                                }
                                break;
                        }
                    }
                    break;
                #endregion
                #region - About -
                case 5:
                    if (res == 0) {
                        switch (rot) {
                            case 1:
                                break;
                            case 0:
                                switch (args[0]) {
                                    case 0:
                                        break;
                                }
                                break;
                        }
                    }
                    break;
                #endregion
                #region - Dueling Screen Pt.2 -
                case 12:
                    if (res == 0) {
                        switch (rot) {
                            case 1:
                                break;
                            case 0:
                                switch (args[0]) {

                                }
                                break;
                        }
                    }
                    break;
                #endregion
                #region - Customise -
                // Customise group. Apart from args[0] 1 args[1] 2, where args[3] sets a y value,
                // every entry is a fixed rectangle.
                case 6:
                    if (res == 0) {
                        switch (rot) {
                            case 1:
                                break;
                            case 0:
                                switch (args[0]) {
                                    case 0:
                                        switch (args[1]) {
                                            case 0:
                                                // Area x 96 to 452 and y 102 to 310. args[0] 1 item
                                                // 0 surrounds it with a few pixels to spare (88 to
                                                // 470, 98 to 314).
                                                key = new int[] { 96, 102, 356, 208 };
                                                break;
                                            case 1:
                                                // Right-hand area from x 490 to 706. Item 5 is a 16
                                                // by 84 strip inside it at x 616, sharing its top at
                                                // 102.
                                                key = new int[] { 490, 102, 216, 206 };
                                                break;
                                            case 2:
                                                // Items 2 and 3 are zero-size rectangles that carry
                                                // only a position.
                                                key = new int[] { 493, 178, 0, 0 };
                                                break;
                                            case 3:
                                                key = new int[] { 239, 36, 0, 0 };
                                                break;
                                            case 4:
                                                // 616 wide, from x 91 to 707. args[0] 3 is the same
                                                // band inset by 8 on each side (99 to 699).
                                                key = new int[] { 91, 342, 616, 102 };
                                                break;
                                            case 5:
                                                key = new int[] { 616, 102, 16, 84 };
                                                break;
                                        }
                                        break;
                                    case 1:
                                        switch (args[1]) {
                                            case 0:
                                                key = new int[] { 88, 98, 382, 216 };
                                                break;
                                            case 1:
                                                key = new int[] { 88, 10, 364, 20 };
                                                break;
                                            case 2:
                                                // Items 0 to 3 outline a 28 by 28 square whose top
                                                // is args[3]: two 24 by 2 horizontals at args[3] and
                                                // args[3] + 26, and two 2 by 24 verticals at x 96
                                                // and 122 from args[3] + 2. With args[3] 50 they are
                                                // {98, 50, 24, 2}, {122, 52, 2, 24}, {98, 76, 24, 2}
                                                // and {96, 52, 2, 24}, together covering x 96 to 124
                                                // and y 50 to 78.
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 98, 0, 24, 2 };
                                                        // The array is created new on each call, so writing
                                                        // into key here changes nothing shared.
                                                        key[1] = args[3];
                                                        break;
                                                    case 1:
                                                        key = new int[] { 122, 0, 2, 24 };
                                                        key[1] = args[3] + 2;
                                                        break;
                                                    case 2:
                                                        key = new int[] { 98, 0, 24, 2 };
                                                        key[1] = args[3] + 26;
                                                        break;
                                                    case 3:
                                                        key = new int[] { 96, 0, 2, 24 };
                                                        key[1] = args[3] + 2;
                                                        break;
                                                    case 4:
                                                        // The 28-wide, 208-high column at the left of the
                                                        // args[0] 0 area (x 96, y 102), in which the square
                                                        // of items 0 to 3 moves.
                                                        key = new int[] { 96, 102, 28, 208 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case 2:
                                        switch (args[1]) {
                                            case 0:
                                                // Holds items 1 and 2 exactly: two 40-high bands at
                                                // y 184 and 234 with a 10-pixel gap, 40 + 10 + 40 =
                                                // 90. args[0] 6 repeats those two bands.
                                                key = new int[] { 588, 184, 118, 90 };
                                                break;
                                            case 1:
                                                key = new int[] { 588, 184, 118, 40 };
                                                break;
                                            case 2:
                                                key = new int[] { 588, 234, 118, 40 };
                                                break;
                                        }
                                        break;
                                    case 3:
                                        key = new int[] { 99, 342, 600, 102 };
                                        break;
                                    case 4:
                                        switch (args[1]) {
                                            case 0:
                                                // A 2 by 2 grid of 110 by 40 cells, with a 12-pixel
                                                // column gap (304 to 316) and an 18-pixel row gap
                                                // (274 to 292). args[0] 7 returns the same four
                                                // cells.
                                                key = new int[] { 194, 234, 110, 40 };
                                                break;
                                            case 1:
                                                key = new int[] { 316, 234, 110, 40 };
                                                break;
                                            case 2:
                                                key = new int[] { 194, 292, 110, 40 };
                                                break;
                                            case 3:
                                                key = new int[] { 316, 292, 110, 40 };
                                                break;
                                        }
                                        break;
                                    case 5:
                                        // Same 134 by 52 size as the Menu group's args[0] 0
                                        // rectangle.
                                        key = new int[] { 528, 18, 134, 52 };
                                        break;
                                    case 6:
                                        switch (args[1]) {
                                            case 0:
                                                key = new int[] { 588, 184, 118, 40 };
                                                break;
                                            case 1:
                                                key = new int[] { 588, 234, 118, 40 };
                                                break;
                                        }
                                        break;
                                    case 7:
                                        switch (args[1]) {
                                            case 0:
                                                key = new int[] { 194, 234, 110, 40 };
                                                break;
                                            case 1:
                                                key = new int[] { 316, 234, 110, 40 };
                                                break;
                                            case 2:
                                                key = new int[] { 194, 292, 110, 40 };
                                                break;
                                            case 3:
                                                key = new int[] { 316, 292, 110, 40 };
                                                break;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                    break;
                #endregion
                #region - Duel Setup -
                // Duel Setup group. Many of its rectangles are centred on x 400, half the
                // 800-pixel width, and its rows of entries are built from equal steps.
                case 8:
                    if (res == 0) {
                        switch (rot) {
                            case 1:
                                break;
                            case 0:
                                switch (args[0]) {
                                    case -1:
                                        switch (args[1]) {
                                            case -1:
                                                key = new int[] { 20, 16, 40, 32 };
                                                break;
                                            case 0:
                                                // 266 + 268 = 534, centred on x 400. The boxes of
                                                // args[1] 1 are centred the same way (199 to 601 and
                                                // 223 to 577).
                                                key = new int[] { 266, 170, 268, 20 };
                                                break;
                                            case 1:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 199, 142, 402, 260 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 223, 198, 354, 78 };
                                                        break;
                                                }
                                                break;
                                            case 2:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Item 1 is a 2-pixel strip 6 pixels above item 0's
                                                        // top. Item 4 is item 0 inset by 4 on every side: 66
                                                        // = 62 + 4, 22 = 18 + 4, 284 = 292 - 8, 36 = 44 - 8.
                                                        key = new int[] { 62, 18, 292, 44 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 62, 12, 292, 2 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 74, 8, 0, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 74, 32, 2, 0 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 66, 22, 284, 36 };
                                                        break;
                                                }
                                                break;
                                            case 3:
                                                // x 28 to 772 and y 119 to 470, centred on x 400.
                                                // args[1] 6 item 0 repeats it.
                                                key = new int[] { 28, 119, 744, 351 };
                                                break;
                                            case 4:
                                                // 658 + 126 = 784, the same right edge as the Menu
                                                // group's args[0] 0 rectangle.
                                                key = new int[] { 658, 8, 126, 52, 2, 1 };
                                                break;
                                            case 5:
                                                key = new int[] { 428, 16, 156, 52, 2, 1 };
                                                break;
                                            case 6:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 28, 119, 744, 351 };
                                                        break;
                                                    case 1:
                                                        // Items 1 and 2 have height 0 and share y 129 and
                                                        // width 331.
                                                        key = new int[] { 276, 129, 331, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 518, 129, 331, 0 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case 0:
                                        switch (args[1]) {
                                            case -1:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Box from x 209 to 580 and y 280 to 384. args[1] 0
                                                        // to 3 are the entries of its top row, and args[1] 4
                                                        // the one below.
                                                        key = new int[] { 209, 280, 371, 104 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 243, 231, 2, 0 };
                                                        break;
                                                }
                                                break;
                                            case 0:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Entries 0 to 3 are 90 wide at x 220, 310, 400 and
                                                        // 490, edge to edge, so the row runs from 220 to
                                                        // 580, the box's right edge. Entries 0, 1 and 4
                                                        // carry six elements, and entries 2 and 3 carry
                                                        // four.
                                                        key = new int[] { 220, 288, 90, 44, 1, 2 };
                                                        break;
                                                    case 1:
                                                        // For args[1] 0 to 4, items 1 to 3 are height-0
                                                        // entries on the same three rows, y 170, 213 and
                                                        // 244.
                                                        key = new int[] { 326, 170, 2, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 253, 213, 2, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 300, 244, 2, 0 };
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 310, 288, 90, 44, 1, 2 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 324, 170, 2, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 291, 213, 2, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 311, 244, 2, 0 };
                                                        break;
                                                }
                                                break;
                                            case 2:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 400, 288, 90, 44 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 275, 170, 2, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 247, 213, 2, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 342, 244, 2, 0 };
                                                        break;
                                                    case 4:
                                                        // Items 4 to 6 of args[1] 2 and 3 differ by exactly
                                                        // the 90-pixel step: 412 to 502, 438 to 528 and 460
                                                        // to 550, each 12, 38 and 60 past its entry's x.
                                                        key = new int[] { 412, 297 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 438, 300, 1, 0 };
                                                        break;
                                                    case 6:
                                                        key = new int[] { 460, 301 };
                                                        break;
                                                }
                                                break;
                                            case 3:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 490, 288, 90, 44 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 266, 170, 2, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 275, 213, 2, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 335, 244, 2, 0 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 502, 297 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 528, 300, 2, 0 };
                                                        break;
                                                    case 6:
                                                        key = new int[] { 550, 301 };
                                                        break;
                                                }
                                                break;
                                            case 4:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Runs from x 336 to 460, with its bottom at 384,
                                                        // the bottom of the args[1] -1 box.
                                                        key = new int[] { 336, 340, 124, 44, 1, 2 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 352, 170, 2, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 299, 213, 2, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 282, 244, 2, 0 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case 1:
                                        switch (args[1]) {
                                            case 0:
                                                switch (args[2]) {
                                                    case -2:
                                                        key = new int[] { 253, 211, 2, 0 };
                                                        break;
                                                    case -1:
                                                        key = new int[] { 300, 244, 2, 0 };
                                                        break;
                                                    case 0:
                                                        // Two 116-wide entries on y 312, placed
                                                        // symmetrically about x 400: 259 to 375 and 425 to
                                                        // 541, 50 apart.
                                                        key = new int[] { 259, 312, 116, 44, 1, 2 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 425, 312, 116, 44, 1, 2 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 273, 231, 2, 0 };
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                switch (args[2]) {
                                                    case -1:
                                                        switch (args[3]) {
                                                            case 0:
                                                                break;
                                                            case 1:
                                                                key = new int[] { 257, 229, 2, 0 };
                                                                break;
                                                        }
                                                        break;
                                                    case 0:
                                                        switch (args[3]) {
                                                            case 0:
                                                                // Three 108-wide entries on y 288 at x 224, 346 and
                                                                // 468, 122 apart with 14-pixel gaps, spanning 224 to
                                                                // 576 around x 400. args[2] 3 adds a fourth under
                                                                // the middle one at y 340.
                                                                key = new int[] { 224, 288, 108, 44, 1, 2 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 296, 213, 2, 0 };
                                                                break;
                                                            case 2:
                                                                key = new int[] { 283, 244, 2, 0 };
                                                                break;
                                                        }
                                                        break;
                                                    case 1:
                                                        switch (args[3]) {
                                                            case 0:
                                                                key = new int[] { 346, 288, 108, 44, 1, 2 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 270, 213, 2, 0 };
                                                                break;
                                                            case 2:
                                                                key = new int[] { 283, 244, 2, 0 };
                                                                break;
                                                        }
                                                        break;
                                                    case 2:
                                                        switch (args[3]) {
                                                            case 0:
                                                                key = new int[] { 468, 288, 108, 44, 1, 2 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 279, 213, 2, 0 };
                                                                break;
                                                            case 2:
                                                                key = new int[] { 300, 244, 2, 0 };
                                                                break;
                                                        }
                                                        break;
                                                    case 3:
                                                        switch (args[3]) {
                                                            case 0:
                                                                key = new int[] { 346, 340, 108, 44, 1, 2 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 273, 231, 2, 0 };
                                                                break;
                                                        }
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case 2:
                                        switch (args[1]) {
                                            case 0:
                                                // Area x 54 to 746, split two ways. args[1] 1 to 3
                                                // are 208-wide columns 34 apart (3 * 208 + 2 * 34 =
                                                // 692). args[1] 4 to 6 are 97-high rows 10 apart at
                                                // y 139, 246 and 353 (3 * 97 + 2 * 10 = 311).
                                                key = new int[] { 54, 139, 692, 311 };
                                                break;
                                            case 1:
                                                key = new int[] { 54, 139, 208, 311 };
                                                break;
                                            case 2:
                                                key = new int[] { 296, 139, 208, 311 };
                                                break;
                                            case 3:
                                                key = new int[] { 538, 139, 208, 311 };
                                                break;
                                            case 4:
                                                key = new int[] { 54, 139, 692, 97 };
                                                break;
                                            case 5:
                                                key = new int[] { 54, 246, 692, 97 };
                                                break;
                                            case 6:
                                                key = new int[] { 54, 353, 692, 97 };
                                                break;
                                        }
                                        break;
                                    case 3:
                                        switch (args[1]) {
                                            case -1:
                                                // Box from x 207 to 603 and y 196 to 404. Under
                                                // args[1] 0, args[2] picks one of three inner groups
                                                // and args[3] a part of it.
                                                key = new int[] { 207, 196, 396, 208 };
                                                break;
                                            case 0:
                                                switch (args[2]) {
                                                    case 0:
                                                        switch (args[3]) {
                                                            case 0:
                                                                // Within each inner group, args[3] 0 and 2 are sized
                                                                // rectangles and 1 and 3 are small or height-0
                                                                // positions.
                                                                key = new int[] { 345, 206, 116, 56 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 403, 236, 0, 0 };
                                                                break;
                                                            case 2:
                                                                key = new int[] { 324, 272, 158, 32 };
                                                                break;
                                                            case 3:
                                                                key = new int[] { 334, 280, 2, 0 };
                                                                break;
                                                        }
                                                        break;
                                                    case 1:
                                                        switch (args[3]) {
                                                            case 0:
                                                                key = new int[] { 238, 224, 106, 38 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 248, 235, 2, 0 };
                                                                break;
                                                            case 2:
                                                                key = new int[] { 318, 232, 0, 1 };
                                                                break;
                                                        }
                                                        break;
                                                    case 2:
                                                        switch (args[3]) {
                                                            case 0:
                                                                key = new int[] { 462, 224, 98, 38 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 492, 235, 2, 0 };
                                                                break;
                                                            case 2:
                                                                key = new int[] { 472, 231, 1, 1 };
                                                                break;
                                                        }
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                // 266 wide, from 267 to 533, centred on x 400.
                                                key = new int[] { 267, 226, 266, 40, 1, 1 };
                                                break;
                                            case 2:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Two 96 by 40 entries at x 291 and 413 on y 334,
                                                        // together spanning 291 to 509 around x 400. Their
                                                        // items 1 and 2 are height-0 positions on y 342
                                                        // inside them.
                                                        key = new int[] { 291, 334, 96, 40 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 310, 342, 1, 0 };
                                                        break;
                                                }
                                                break;
                                            case 3:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 413, 334, 96, 40 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 427, 342, 1, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 445, 342, 1, 0 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case 4:
                                        switch (args[1]) {
                                            case -1:
                                                // Box from x 198 to 602, centred on x 400, and y 217
                                                // to 371.
                                                key = new int[] { 198, 217, 404, 154 };
                                                break;
                                            case 0:
                                                key = new int[] { 273, 301, 96, 40, 1, 1 };
                                                break;
                                            case 1:
                                                key = new int[] { 421, 301, 96, 40, 1, 1 };
                                                break;
                                            case 2:
                                                key = new int[] { 223, 255, 2, 0 };
                                                break;
                                        }
                                        break;
                                    case 5:
                                        switch (args[1]) {
                                            case 0:
                                                switch (args[2]) {
                                                    case -1:
                                                        key = new int[] { 20, 16, 1, 0 };
                                                        break;
                                                    case 0:
                                                        // Items 0 to 3 start at 0, 0 and differ only in
                                                        // width (210, 222, 200, 246); all are 60 high.
                                                        key = new int[] { 0, 0, 210, 60 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 0, 0, 222, 60 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 0, 0, 200, 60 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 0, 0, 246, 60 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 106, 14, 0, 0 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 132, 17, 1, 0 };
                                                        break;
                                                    case 6:
                                                        key = new int[] { 154, 18, 0, 0 };
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                switch (args[2]) {
                                                    case -1:
                                                        // Two elements: item 0's width, 208, and its bottom,
                                                        // 10 + 97 = 107.
                                                        key = new int[] { 208, 107 };
                                                        break;
                                                    case 0:
                                                        key = new int[] { 0, 10, 208, 97 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 10, 12, 2, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 4, 31, 180, 1 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 10, 45, 2, 0 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 10, 69, 2, 0 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 104, 19, 3, 1 };
                                                        break;
                                                }
                                                break;
                                            case 2:
                                                switch (args[2]) {
                                                    case 0:
                                                        // The three 208-wide columns of args[0] 2, at the
                                                        // same x 54, 296 and 538, but 10 pixels longer at
                                                        // each end: y 129 to 460 instead of 139 to 450.
                                                        key = new int[] { 54, 129, 208, 331 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 296, 129, 208, 331 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 538, 129, 208, 331 };
                                                        break;
                                                }
                                                break;
                                            case 4:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Band from x 46 to 762. Item 1 runs from 364 to
                                                        // 716, and item 2's x of 380 is 16 past its left
                                                        // edge.
                                                        key = new int[] { 46, 75, 716, 44 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 364, 7, 352, 47 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 380, 24, 2 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case 6:
                                        switch (args[1]) {
                                            case 0:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Box from x 185 to 615, centred on x 400. Entries 4
                                                        // and 5 at 305 to 385 and 415 to 495 sit
                                                        // symmetrically about it with a 30-pixel gap.
                                                        key = new int[] { 185, 200, 430, 200 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 295, 240, 2 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 301, 268, 2 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 207, 294, 2 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 305, 330, 80, 40, 1, 1 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 415, 330, 80, 40, 1, 1 };
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Wider box, from 130 to 670. Items 4 and 5 share
                                                        // row 289, and item 6 spans 220 to 580 on row 345,
                                                        // centred on x 400.
                                                        key = new int[] { 130, 164, 540, 260 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 190, 202, 2 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 240, 226, 2 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 243, 261, 2 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 215, 289, 80, 40, 1, 1 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 355, 289, 230, 40, 1, 1 };
                                                        break;
                                                    case 6:
                                                        key = new int[] { 220, 345, 360, 40, 1, 1 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                    break;
                #endregion
                #region - Duel Screen Pt.1 -
                // Duel Screen Pt.1 group, the largest set. args[0] -1 holds areas, frames and
                // small offsets; args[0] 0 holds the column of slots and positions derived from
                // it; args[0] 1 to 3 hold further items. The pair 84 and 102 recurs as the width
                // and height of many rectangles here.
                case 9:
                    if (res == 0) {
                        switch (rot) {
                            case 1:
                                break;
                            case 0:
                                switch (args[0]) {
                                    case -1:
                                        switch (args[1]) {
                                            case -3:
                                                key = new int[] { 101, 13, 292, 3 };
                                                break;
                                            case -2:
                                                // 262 to 538, centred on x 400.
                                                key = new int[] { 262, 46, 276, 38 };
                                                break;
                                            case -1:
                                                key = new int[] { 16, 16, 32, 32 };
                                                break;
                                            case 0:
                                                // Zero-size entry whose position values are the
                                                // recurring 84 and 102.
                                                key = new int[] { 84, 102, 0, 0 };
                                                break;
                                            case 1:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Area from x 82 to 778 and y 52 to 444. Its right
                                                        // and bottom edges meet the slot column of args[0] 0
                                                        // at 694 + 84 and 342 + 102.
                                                        key = new int[] { 82, 52, 696, 392 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 417, 114, 117, 336 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 80, 132, 500, 312 };
                                                        break;
                                                    case 3:
                                                        switch (args[3]) {
                                                            case 0:
                                                                // args[3] 1 is args[3] 0 inset by 2 on every side:
                                                                // 32 - 4 = 28.
                                                                key = new int[] { 0, 0, 32, 32 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 2, 2, 28, 28 };
                                                                break;
                                                        }
                                                        break;
                                                    case 4:
                                                        // Six elements. The last two, 425 and 117, are
                                                        // returned alone as item 5 and are also the origin
                                                        // of args[1] 3 item 1.
                                                        key = new int[] { 84, 108, 330, 6, 425, 117 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 425, 117, 0, 0 };
                                                        break;
                                                }
                                                break;
                                            case 2:
                                                switch (args[2]) {
                                                    case 0:
                                                        // 8 + 100 = 108, so item 1 starts 2 pixels further
                                                        // right. args[0] 0 args[1] 2 item 0 repeats item 1
                                                        // with four elements.
                                                        key = new int[] { 8, 8, 100, 55, 2, 1 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 110, 8, 92, 55, 1, 0 };
                                                        break;
                                                }
                                                break;
                                            case 3:
                                                switch (args[2]) {
                                                    case 0:
                                                        // x 80 to 580 and y 117 to 445. Item 1 is an 84-wide
                                                        // column inside it with the same top and height.
                                                        key = new int[] { 80, 117, 500, 328 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 425, 117, 84, 328 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 417, 114, 117, 336 };
                                                        break;
                                                }
                                                break;
                                            case 4:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Box from 259 to 541, centred on x 400. Its two
                                                        // 76-wide entries at 307 and 417 are also placed
                                                        // about x 400 (307 + 493 = 800).
                                                        key = new int[] { 259, 209, 282, 122 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 279, 229, 1, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 307, 267, 76, 44, 1, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 417, 267, 76, 44, 1, 0 };
                                                        break;
                                                }
                                                break;
                                            case 5:
                                                // Three elements. Item 6 moves the position by 2 in
                                                // each direction to 82, 141, the same pair as
                                                // args[0] 3 args[1] 0 item 5.
                                                key = new int[] { 80, 139, 30 };
                                                break;
                                            case 6:
                                                key = new int[] { 82, 141, 30, 28 };
                                                break;

                                        }
                                        break;
                                    case 0:
                                        switch (args[1]) {
                                            case 0:
                                                switch (args[2]) {
                                                    case 0:
                                                        // A column from x 588 to 794 and y 52 to 444. Items
                                                        // 1 to 5 are 84 by 102 slots alternating between x
                                                        // 588 and 694, at y 52, 125, 197, 270 and 342; the
                                                        // last ends at 342 + 102 = 444, the column's bottom.
                                                        key = new int[] { 588, 52, 206, 392 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 588, 52, 84, 102 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 694, 125, 84, 102 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 588, 197, 84, 102 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 694, 270, 84, 102 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 588, 342, 84, 102 };
                                                        break;
                                                    case 6:
                                                        key = new int[] { 425, 303, 84, 102 };
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Each position is a slot from args[1] 0 minus 82,
                                                        // 52, the top-left of the args[0] -1 args[1] 1 area.
                                                        // For example, 588 - 82 = 506 and 52 - 52 = 0 for
                                                        // item 1, and 425 - 82 = 343 and 303 - 52 = 251 for
                                                        // item 0 (slot 6).
                                                        key = new int[] { 343, 251 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 506, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 612, 73 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 506, 145 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 612, 218 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 506, 290 };
                                                        break;
                                                }
                                                break;
                                            case 2:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 110, 8, 92, 55 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 0, 0, 0, 0 };
                                                        break;
                                                }
                                                break;
                                            case 4:
                                                switch (args[2]) {
                                                    case 0:
                                                        switch (args[3]) {
                                                            case 0:
                                                                // A 24 by 42 block from x 795. args[2] 1 args[3] 0
                                                                // ends exactly at its left edge, 619 + 176 = 795.
                                                                key = new int[] { 795, 5, 24, 42 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 784, 16, 1, 0 };
                                                                break;
                                                        }
                                                        break;
                                                    case 1:
                                                        switch (args[3]) {
                                                            case 0:
                                                                // Six elements. Items 1 to 4 are small positions at
                                                                // x 631, 717, 739 and 761 inside its span of 619 to
                                                                // 795.
                                                                key = new int[] { 619, 5, 176, 42, 16, 23 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 631, 16, 1, 0 };
                                                                break;
                                                            case 2:
                                                                key = new int[] { 717, 14, 1, 0 };
                                                                break;
                                                            case 3:
                                                                key = new int[] { 739, 19, 1, 0 };
                                                                break;
                                                            case 4:
                                                                key = new int[] { 761, 18, 8, 0 };
                                                                break;
                                                        }
                                                        break;
                                                }
                                                break;
                                            case 5:
                                                switch (args[2]) {
                                                    case 0:
                                                        // All three entries carry 456 as their last value.
                                                        key = new int[] { 82, 256, 456 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 170, 456 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 344, 456 };
                                                        break;
                                                }
                                                break;
                                            case 6:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Items 0 and 2 are 56 apart in x (232 and 288), the
                                                        // same 56 as item 1's y.
                                                        key = new int[] { 232, 60 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 0, 56, 1, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 288, 60 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case 1:
                                        switch (args[1]) {
                                            case 0:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Column from x 424 to 508 and y 123 to 439. Items 1
                                                        // to 3 are 84 by 102 slots at y 123, 230 and 337,
                                                        // 107 apart, the last ending at 439.
                                                        key = new int[] { 424, 123, 84, 316 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 425, 123, 84, 102 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 425, 230, 84, 102 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 425, 337, 84, 102 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 425, 123, 108, 84 };
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 79, 321, 23, 15 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 306, 56, 16, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 87, 23, 15, 321 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 8, 3, 84, 330 };
                                                        break;
                                                }
                                                break;
                                            case 2:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 0, 107, 214, 0 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 23, 15, 83, 317 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 294, 68, 16, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 23, 15, 83, 325 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 10, 9, 320, 80 };
                                                        break;
                                                    case 5:
                                                        // Items 5 to 7 take their y from args[3] plus 9, 37
                                                        // or 67. With args[3] 100 they return y 109, 137 and
                                                        // 167, each with width 1 and height 0.
                                                        key = new int[] { 11, args[3] + 9, 1, 0 };
                                                        break;
                                                    case 6:
                                                        key = new int[] { 11, args[3] + 37, 1, 0 };
                                                        break;
                                                    case 7:
                                                        key = new int[] { 11, args[3] + 67, 1, 0 };
                                                        break;
                                                }
                                                break;
                                            case 3:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 20, 127, 234, 0 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 23, 15, 29, 0 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 456, 477, 0, 0 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 471, 15, 14, 14 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 456, 486, 13 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 463, 7, 19 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case 2:
                                        switch (args[1]) {
                                            case 0://gauge decorations
                                                switch (args[2]) {
                                                    case 0:
                                                        // Column from y 152 to 410. Items 1 to 3 are 44 by
                                                        // 44 squares at y 152, 259 and 366, the same 107
                                                        // step as the slots in args[0] 1, with the last
                                                        // ending at 410.
                                                        key = new int[] { 536, 152, 44, 258 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 536, 152, 44, 44 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 536, 259, 44, 44 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 536, 366, 44, 44 };
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                switch (args[2]) {
                                                    case 0:
                                                        key = new int[] { 11, 118, 225, 0 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 331, 0, 28, 58 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case 3:
                                        switch (args[1]) {
                                            case 0:
                                                switch (args[2]) {
                                                    case 0:
                                                        // A 302 by 302 square at 80, 139. Items 1 to 4 form
                                                        // a 316 by 316 frame over x 73 to 389: 16-high
                                                        // strips at y 132 and 432, and 15-wide sides from
                                                        // 148 for 284 pixels (316 - 2 * 16 = 284).
                                                        key = new int[] { 80, 139, 302, 302 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 73, 132, 316, 16 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 73, 432, 316, 16 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 73, 148, 15, 284 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 375, 148, 15, 284 };
                                                        break;
                                                    case 5:
                                                        key = new int[] { 82, 141 };
                                                        break;
                                                    case 6:
                                                        key = new int[] { 4, 12, 2 };
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Four 23 by 15 pieces at the crossings of x 386 or
                                                        // 511 with y 132 or 211.
                                                        key = new int[] { 386, 132, 23, 15 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 511, 132, 23, 15 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 386, 211, 23, 15 };
                                                        break;
                                                    case 3:
                                                        key = new int[] { 511, 211, 23, 15 };
                                                        break;
                                                    case 4:
                                                        key = new int[] { 102, 64, 16, 0 };
                                                        break;
                                                    case 5:
                                                        // Six elements. 409 is 386 + 23, the right edge of
                                                        // item 0.
                                                        key = new int[] { 409, 132, 211, 519, 147, 15 };
                                                        break;
                                                    case 6:
                                                        key = new int[] { 389, 147, 130, 64 };
                                                        break;
                                                    case 7:
                                                        key = new int[] { 395, 141, 70, 76 };
                                                        break;
                                                    case 8:
                                                        key = new int[] { 525, 141, 20 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                    break;
                #endregion
                #region - Duel Screen Pt.2 -
                // Duel Screen Pt.2 group. It mostly holds x, y pairs and number sequences; only
                // args[0] 0 holds a six-element rectangle.
                case 10:
                    if (res == 0) {
                        switch (rot) {
                            case 1:
                                break;
                            case 0:
                                switch (args[0]) {
                                    case -1:
                                        switch (args[1]) {
                                            case 0:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Both pairs are reused: 342 and 414 reappear as the
                                                        // last two values of args[1] 4 item 2.
                                                        key = new int[] { 342, 414 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 208, 40 };
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                // The recurring 84 and 102 pair, here as a
                                                // two-element array.
                                                key = new int[] { 84, 102 };
                                                break;
                                            case 2:
                                                switch (args[2]) {
                                                    case 0:
                                                        // An 84 by 102 rectangle at 357, 205, which is also
                                                        // the first position of both sequences below.
                                                        key = new int[] { 357, 205, 84, 102 };
                                                        break;
                                                    case 1:
                                                        switch (args[3]) {
                                                            case 0:
                                                                // Six positions rising to the right: x steps of 46
                                                                // or 47 from 357 to 590, with y falling 27 per step
                                                                // from 205 to 70. Item 2 runs the same y values
                                                                // leftwards from 357 to 124.
                                                                key = new int[] { 357, 205 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 404, 178 };
                                                                break;
                                                            case 2:
                                                                key = new int[] { 451, 151 };
                                                                break;
                                                            case 3:
                                                                key = new int[] { 497, 124 };
                                                                break;
                                                            case 4:
                                                                key = new int[] { 544, 97 };
                                                                break;
                                                            case 5:
                                                                key = new int[] { 590, 70 };
                                                                break;
                                                        }
                                                        break;
                                                    case 2:
                                                        switch (args[3]) {
                                                            case 0:
                                                                key = new int[] { 357, 205 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 310, 178 };
                                                                break;
                                                            case 2:
                                                                key = new int[] { 264, 151 };
                                                                break;
                                                            case 3:
                                                                key = new int[] { 217, 124 };
                                                                break;
                                                            case 4:
                                                                key = new int[] { 171, 97 };
                                                                break;
                                                            case 5:
                                                                key = new int[] { 124, 70 };
                                                                break;
                                                        }
                                                        break;
                                                }
                                                break;
                                            case 3:
                                                switch (args[2]) {
                                                    case 0:
                                                        switch (args[3]) {
                                                            case 0:
                                                                // The five slot positions of Duel Screen Pt.1
                                                                // args[0] 0 args[1] 0, as bare x, y pairs.
                                                                key = new int[] { 588, 52 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 694, 125 };
                                                                break;
                                                            case 2:
                                                                key = new int[] { 588, 197 };
                                                                break;
                                                            case 3:
                                                                key = new int[] { 694, 270 };
                                                                break;
                                                            case 4:
                                                                key = new int[] { 588, 342 };
                                                                break;
                                                        }
                                                        break;
                                                    case 1:
                                                        switch (args[3]) {
                                                            case 0:
                                                                // Five positions with a fixed step of 22 in x and 30
                                                                // in y, from 29, 34 to 117, 154.
                                                                key = new int[] { 29, 34 };
                                                                break;
                                                            case 1:
                                                                key = new int[] { 51, 64 };
                                                                break;
                                                            case 2:
                                                                key = new int[] { 73, 94 };
                                                                break;
                                                            case 3:
                                                                key = new int[] { 95, 124 };
                                                                break;
                                                            case 4:
                                                                key = new int[] { 117, 154 };
                                                                break;
                                                        }
                                                        break;
                                                }
                                                break;
                                            case 4:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Four values 86 apart. Item 1 holds four values 104
                                                        // apart, from 33 to 345.
                                                        key = new int[] { 224, 310, 396, 482 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 33, 137, 241, 345 };
                                                        break;
                                                    case 2:
                                                        // Built from the values around it: 224 is the first
                                                        // value of item 0, 33 the first of item 1, and 342,
                                                        // 414 repeat args[1] 0 item 0.
                                                        key = new int[] { 224, 33, 342, 414 };
                                                        break;
                                                }
                                                break;
                                            case 5:
                                                switch (args[2]) {
                                                    case 0:
                                                        // Two 54 by 44 boxes. Item 2 spans both exactly: 105
                                                        // to 209 (155 + 54) and 314 to 432 (388 + 44).
                                                        key = new int[] { 105, 314, 54, 44 };
                                                        break;
                                                    case 1:
                                                        key = new int[] { 155, 388, 54, 44 };
                                                        break;
                                                    case 2:
                                                        key = new int[] { 105, 314, 104, 118 };
                                                        break;
                                                    case 3:
                                                        // 159 is item 0's right edge (105 + 54), and 155,
                                                        // 388 is item 1's origin.
                                                        key = new int[] { 159, 314, 155, 388 };
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case 0:
                                        switch (args[1]) {
                                            case 0:
                                                // Bottom-left rectangle, 20 from the left edge. 412
                                                // + 48 = 460 leaves 20 pixels above the 480-pixel
                                                // bottom.
                                                key = new int[] { 20, 412, 106, 48, 1, 1 };
                                                break;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                    break;
                #endregion
                #region - Save/Load Screen -
                case 11:
                    if (res == 0) {
                        switch (rot) {
                            case 1:
                                break;
                            case 0:
                                switch (args[0]) {
                                    case 0:
                                        break;
                                }
                                break;
                        }
                    }
                    break;
                // Any form value without a group, such as 7 or 13, lands here and returns the
                // empty array.
                default:
                    break;
                #endregion
            }
            // Each call allocates its own array, so a caller may change the result without
            // affecting later calls.
            return key;
        }
        /// <summary>
        /// is the specified point inside the form's object
        /// </summary>
        /// <param name="form"></param>
        /// <param name="e"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Key(int form, MouseEventArgs e, int[] args) {
            // Needs a key of at least four elements. Shorter ones, including the empty array from
            // an unmatched path, throw IndexOutOfRangeException.
            int[] argg = PreLoader.Key(form, args);
            Rectangle p = new Rectangle(argg[0], argg[1], argg[2], argg[3]);
            // Rectangle.Contains includes the left and top edges but not the right and bottom
            // ones, and a width or height of 0 contains nothing. Example: for {650, 16, 134, 52},
            // a point at 700, 40 is inside, while 784, 40 is not.
            return p.Contains(e.X, e.Y);
        }
        /// <summary>
        /// returns rectangle that is to be used by Rectangle.Intersect#.Rett
        /// RegionScan is a different rectangle used in my addition
        /// </summary>
        /// <param name="form"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static Rectangle Key(int form,int type, int[] args) {
            // Same lookup as the hit-test overload, but it returns the rectangle itself. Five-,
            // six- and seven-element keys lose their extra values.
            int[] a = PreLoader.Key(form, args);
            Rectangle RegionScan = new Rectangle(a[0], a[1], a[2], a[3]);
            return RegionScan;
        }
        /// <summary>
        /// Returns a simple rectangle
        /// </summary>
        /// <param name="I"></param>
        /// <returns></returns>
        public static Rectangle IR(int[] I) {
            // Turns any array of at least four ints into x, y, width and height. Extra elements
            // are ignored, and shorter arrays throw IndexOutOfRangeException.
            return new Rectangle(I[0], I[1], I[2], I[3]);
        }
        #endregion

        /// <summary>
        /// The shared resources are disposed for the whole program. Any later Get call goes through
        /// a disposed _resources.
        /// </summary>
        public static void exit() {
            // Touches no form. It disposes the static gameResources that the constructor checked
            // and p_Load filled.
            _resources.Dispose();
            // Forces an immediate collection after the dispose, instead of leaving it to the
            // runtime's own schedule.
            GC.Collect();
        }

        /// <summary>
        /// Activated fires on every activation, including the first display of the form. The
        /// hand-off runs on the first activation after a successful start.
        /// </summary>
        private void PreLoader_Activated(object sender, EventArgs e) {
            if (passed && initial) {
                // Cleared before Main is built, so any activation raised while Main is created or
                // shown does not start a second Main.
                initial = false;
                // Main is held only in this local. This form is hidden rather than closed, so it
                // stays alive after the hand-off.
                Main menu = new Main();
                menu.Show();
                this.Visible = false;
                this.Hide();
            }
        }

        private void button1_Click(object sender, EventArgs e) {
            // Application.Exit closes every open form and ends the application's message loops,
            // not only this form.
            Application.Exit();
        }

        public static void CheckOrientation() {
        }
    }
}
