/*
 * Opens both help pages, forces their first paint with Show and Refresh, and reads each one's
 * private off-screen bitmap by reflection to check that the two bodies differ. It then taps Menu
 * on each through the protected mouse handlers and expects the form to be disposed, which Close
 * does for a form shown without ShowDialog.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tetra_Master.Tests
{
    [Collection("Game")]
    public class HelpTests
    {
        static HelpTests() { new PreLoader(); }

        static Bitmap Page(Help h)
        {
            return (Bitmap)typeof(Help).GetField("offScreenBitmap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(h);
        }

        [Fact]
        public void EachTypePaintsItsOwnPageAndMenuCloses()
        {
            Help[] pages = new Help[2];
            for (int t = 0; t < 2; t++)
            {
                pages[t] = new Help();
                pages[t].Type(t + 1);
                pages[t].Show();
                pages[t].Refresh();
            }
            Bitmap a = Page(pages[0]), b = Page(pages[1]);
            bool differ = false;
            // Scans only inside the body window, from (20, 100) to (779, 459), and stops at the
            // first differing pixel.
            for (int y = 100; y < 460 && !differ; y++)
                for (int x = 20; x < 780 && !differ; x++)
                    differ = a.GetPixel(x, y) != b.GetPixel(x, y);
            Assert.True(differ);

            foreach (Help h in pages)
            {
                // (700, 40) lies on the Menu button; a down and an up at the same point make a
                // full tap.
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 700, 40, 0);
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(h, new object[] { e });
                typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(h, new object[] { e });
                Assert.True(h.IsDisposed);
            }
        }
    }
}
