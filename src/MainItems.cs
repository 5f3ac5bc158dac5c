/*
 * Draws the main menu screen and its submenu button rows onto a Graphics the caller supplies,
 * passing shapes and text to one shared DrawWindow and taking each element's placement from
 * PreLoader.Key. Basebackground paints the base screen and its top-level buttons, and each *_B
 * method adds the buttons of one submenu, marking the button whose 1-based index equals selected.
 * Load must run before About_B so that the color key used to draw the logo is in place. Dispose
 * releases the drawing helper and the image attributes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;


namespace Tetra_Master
{
    public class MainItems
    {
        private int bid;
        private DrawWindow _Draw = new DrawWindow();
        /// <summary>
        /// Scratch array reused by About_B to hold the placement values returned by PreLoader.Key
        /// between calls.
        /// </summary>
        private int[] t_buff;


        /// <summary>
        /// Image attributes applied only to the About logo, so that white pixels are skipped once
        /// Load has set the key.
        /// </summary>
        ImageAttributes ia = new ImageAttributes();

        public void Load()
        {
           // Low and high keys are both pure white, so only exactly (255,255,255) becomes
           // transparent; a pixel at (254,255,255) is still drawn.
           ia.SetColorKey(Color.FromArgb(255, 255, 255), Color.FromArgb(255, 255, 255));
        }
        public void Dispose()
        {
           _Draw.Dispose();
           ia.Dispose();
           GC.Collect();
        }
        public void Basebackground(Graphics g, bool file_loaded, bool has_cards)
        {
           // The fixed 800x480 area is filled with near-black first, so nothing from the previous
           // frame shows around the background.
           using (SolidBrush b = new SolidBrush(Color.FromArgb(8, 8, 8)))
              g.FillRectangle(b, 0, 0, 800, 480);
           _Draw.Background(g, 0);

           _Draw.TButton(g, "Exit", 2, 1, PreLoader.Key(0, new int[]{0, 0}), false);
           _Draw.TButton(g, "About", 2, 1, PreLoader.Key(0, new int[]{0, 1}), false);
           _Draw.TButton(g, "File", 2, 1, PreLoader.Key(0, new int[]{0, 2}), false);
           // The last flag is set for View when no file is loaded and for Duel when there are no
           // cards; the other top-level buttons always pass false.
           _Draw.TButton(g, "View", 2, 1, PreLoader.Key(0, new int[]{0, 4}), !file_loaded);
           _Draw.TButton(g, "Shop", 2, 1, PreLoader.Key(0, new int[]{0, 3}), false);
           _Draw.TButton(g, "Duel", 2, 1, PreLoader.Key(0, new int[]{0, 5}), !has_cards);

           _Draw.TButton(g, "Options", 2, 1, PreLoader.Key(0, new int[]{0, 6}), false);
           _Draw.TButton(g, "Help", 2, 1, PreLoader.Key(0, new int[]{0, 7}), false);
        }

        public void File_B(Graphics g, int selected, bool Load_Option, bool Save_Option)
        {
           // selected is 1-based, so 0 or any value past the last button marks none of them.
           _Draw.SButton(g, "Load", PreLoader.Key(0, new int[] { 1, 1, 0 }), selected == 1);
           _Draw.SButton(g, "New", PreLoader.Key(0, new int[] { 1, 1, 1 }), selected == 2);
           _Draw.SButton(g, "Save", PreLoader.Key(0, new int[] { 1, 1, 2 }), selected == 3);
        }
        public void View_B(Graphics g, int selected)
        {
           _Draw.SButton(g, "Cards", PreLoader.Key(0, new int[] { 1, 3, 0 }), selected == 1);
           _Draw.SButton(g, "Stats", PreLoader.Key(0, new int[] { 1, 3, 1 }), selected == 2);
           _Draw.SButton(g, "Awards", PreLoader.Key(0, new int[] { 1, 3, 2 }), selected == 3);
        }
        public void Shop_B(Graphics g, int selected)
        {
           _Draw.SButton(g, "Buy", PreLoader.Key(0, new int[] { 1, 2, 0 }), selected == 1);
           _Draw.SButton(g, "Upgrade", PreLoader.Key(0, new int[] { 1, 2, 1 }), selected == 2);
           _Draw.SButton(g, "Sell", PreLoader.Key(0, new int[] { 1, 2, 2 }), selected == 3);
        }
        public void Duel_B(Graphics g, int selected)
        {
           _Draw.SButton(g, "Local", PreLoader.Key(0, new int[] { 1, 4, 0 }), selected == 1);
           _Draw.SButton(g, "Search", PreLoader.Key(0, new int[] { 1, 4, 1 }), selected == 2);
           _Draw.SButton(g, "Friend", PreLoader.Key(0, new int[] { 1, 4, 2 }), selected == 3);
            // The outer check keeps Queue[0] from being read on an empty queue, and Continue
            // appears only when that first entry has logged something.
            if(Main.Queue.Count > 0)
                if(Main.Queue[0].Log.Count > 0)
                    _Draw.TButton(g, "Continue", 1, 1, PreLoader.Key(0, new int[] { 1, 4, 3 }), selected == 4);
        }
        public void Options_B(Graphics g, int selected)
        {
           _Draw.SButton(g, "Game", PreLoader.Key(0, new int[] { 1, 5, 0 }), selected == 1);
           _Draw.SButton(g, "Roster", PreLoader.Key(0, new int[] { 1, 5, 1 }), selected == 2);
        }
        public void Help_B(Graphics g, int selected)
        {
           _Draw.SButton(g, "Basics", PreLoader.Key(0, new int[] { 1, 6, 0 }), selected == 1);
           _Draw.SButton(g, "Dueling", PreLoader.Key(0, new int[] { 1, 6, 1 }), selected == 2);
        }
        public void About_B(Graphics g, String Version)
        {
           t_buff = PreLoader.Key(0, new int[] { 1, 0, 0 });
           _Draw.Window(g, 2, t_buff, true);

           // Logo
           Tetra_Master.Resources.RImage logo = PreLoader.GetAnimationItem(Tetra_Master.Resources.Constants.AnimationItems.C6);
           t_buff = PreLoader.Key(0, new int[] { 1, 0, 1 });
           // The source rectangle starts at 0,0 and takes its width and height from t_buff[2] and
           // t_buff[3], and ia makes the logo's white pixels transparent.
           g.DrawImage(logo.ImageData, PreLoader.Key(0, 0, new int[] { 1, 0, 1 }), 0, 0, t_buff[2], t_buff[3], System.Drawing.GraphicsUnit.Pixel, ia);

           // Info
           _Draw.Text(g, "Mobile Tetra Master", PreLoader.Key(0, new int[] { 1, 0, 2 }));
           _Draw.Text(g, "by: Allara55", PreLoader.Key(0, new int[] { 1, 0, 3 }));
           t_buff = PreLoader.Key(0, new int[] { 1, 0, 4 });
           // Centers the version text on t_buff[0]; for a text 40 wide and t_buff[0] = 400,
           // drawing starts at x = 380.
           _Draw.Text(g, "V " + Version, t_buff[0] - _Draw.TextSize("V " + Version, 1) / 2, t_buff[1], 1, false);
           _Draw.Text(g, "Based on the Tetra Master mini-game", PreLoader.Key(0, new int[] { 1, 0, 5 }));
           _Draw.Text(g, "from Final Fantasy 9 by SquareSoft.", PreLoader.Key(0, new int[] { 1, 0, 6 }));
        }
    }
}
