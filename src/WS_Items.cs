/*
 * Paints the info window screen, with placements read from PreLoader.Key under group 8. It draws
 * background variant 1, then a window frame, a horizontal bar, the window title and a Menu button,
 * in that order, so each item sits on top of the ones before it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Tetra_Master
{
   public class WS_Items : IDisposable
   {
      private DrawWindow _Draw = new DrawWindow();
      private Color kTransparentColor = Color.FromArgb(255, 255, 255);

      ImageAttributes ia = new ImageAttributes();

      public void Dispose()
      {
         _Draw.Dispose();
         ia.Dispose();
         GC.SuppressFinalize(this);
         GC.Collect();
      }

      public void PaintBackground(Graphics g)
      {
         _Draw.Background(g, 1);
         _Draw.Window(g, 1, PreLoader.Key(8, new int[] { -1, 2, 0 }), true);

         _Draw.HorizontalBar(g, PreLoader.Key(8, new int[] { -1, 2, 1 }));
         _Draw.WindowName(g, PreLoader.Key(8, new int[] { -1, 2, 2 }), Resources.Constants.WindowNames.info);

         _Draw.TButton(g, "Menu", PreLoader.Key(8, new int[] { -1, 4 }), false);
      }
   }
}
