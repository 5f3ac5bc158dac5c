/*
 * Starts the game the way PreLoader does, by calling its private Activated handler and then taking
 * the newest Main form. It then taps menu entries of Main at the centre of rectangles returned by
 * PreLoader.Key. The checks are that New opens a NameChooser and that View then Cards opens
 * ViewCards once the player owns a card.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tetra_Master.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        static Main OpenMain()
        {
            PreLoader p = new PreLoader();
            typeof(PreLoader).GetMethod("PreLoader_Activated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p, new object[] { p, EventArgs.Empty });
            Main m = Application.OpenForms.OfType<Main>().Last();
            // Pumps pending messages so the newly shown Main finishes handling them before it is
            // tapped.
            Application.DoEvents();
            return m;
        }

        static void Tap(Form f, string prefix, int[] key)
        {
            // Key returns x, y, width and height, and the tap lands at the centre, x + width/2 and
            // y + height/2.
            int[] k = PreLoader.Key(0, key);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, k[0] + k[2] / 2, k[1] + k[3] / 2, 0);
            // Waits up to 50 rounds of 10 ms for the form to take focus, pumping messages each
            // round; after the last round it taps anyway.
            for (int i = 0; i < 50 && !f.Focused; i++)
            {
                f.Focus();
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            foreach (string step in new[] { "_MouseDown", "_MouseUp" })
                f.GetType().GetMethod(prefix + step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { f, e });
        }

        [Fact]
        public void PreLoaderOpensMainAndMenuOpensScreens()
        {
            Main m = OpenMain();
            Assert.True(m.Visible);

            Tap(m, "Main", new[] { 0, 2 });      // File
            Tap(m, "Main", new[] { 1, 1, 1 });   // New
            NameChooser n = Application.OpenForms.OfType<NameChooser>().LastOrDefault();
            Assert.NotNull(n);
            n.Close();

            // View opens only with a card to show
            Main.UserCards = new System.Collections.Generic.Dictionary<int, Settings.CardData> { { 0, new Settings.CardData(3, new int[4], new int[8], 0, 0, 0) } };
            Main.CardGrid = new int[100];
            Main.CardGrid[3] = 1;
            Tap(m, "Main", new[] { 0, 4 });      // View
            Tap(m, "Main", new[] { 1, 3, 0 });   // Cards
            ViewCards v = Application.OpenForms.OfType<ViewCards>().LastOrDefault();
            Assert.NotNull(v);
            v.Close();
            m.Close();
        }
    }
}
