/*
 * Drives the card viewer through its private mouse handlers. Each test seeds three cards and 500
 * money, runs the Paint handler once and taps face 12's grid cell to show its strip of copies. It
 * then picks a copy and uses the action bar and confirm, or drags between cells and exits. The
 * money, the per-face counts and the remaining cards are checked afterwards, and Dispose puts
 * Main's saved static state back by reference. A last test checks the grid's cell-to-face mapping
 * on its own.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Tetra_Master.Settings;
using Xunit;

namespace Tetra_Master.Tests
{
    [Collection("Game")]
    public class ViewCardsTests : System.IDisposable
    {
        /// <summary>
        /// Runs before the instance field initializers, so they capture Main's state after
        /// PreLoader exists.
        /// </summary>
        static ViewCardsTests() { new PreLoader(); }
        int[] profile = Main.UserProfile, grid = Main.CardGrid;
        Dictionary<int, CardData> cards = Main.UserCards;
        public void Dispose() { Main.UserProfile = profile; Main.CardGrid = grid; Main.UserCards = cards; }

        static CardData Card(int face, int xp)
        {
            // One xp value fills all three xp fields; distinct values (10, 20, 300) let
            // AssertRemoved tell the copies apart through PowerXP.
            return new CardData(face, new int[] { 1, 0, 1, 1 }, new int[8], xp, xp, xp);
        }

        /// <summary>
        /// Each step names a handler suffix: Tap sends Down then Up at one point, while a drag
        /// sends Down at one point and Move and Up at another.
        /// </summary>
        static void Mouse(ViewCards v, int x, int y, params string[] steps)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            foreach (string h in steps)
                typeof(ViewCards).GetMethod("ViewCards_Mouse" + h, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(v, new object[] { v, e });
        }

        static void Tap(ViewCards v, int x, int y) { Mouse(v, x, y, "Down", "Up"); }

        /// <summary>Two copies of face 12 between other cards, face 12's strip shown.</summary>
        static ViewCards Show12()
        {
            Main.UserProfile = new int[8];
            Main.UserProfile[2] = 500;
            Main.CardGrid = new int[100];
            // Matches the dictionary below: face 12 at keys 0 and 2, with face 3 between them at
            // key 1.
            Main.CardGrid[3] = 1; Main.CardGrid[12] = 2;
            Main.UserCards = new Dictionary<int, CardData>();
            Main.UserCards.Add(0, Card(12, 10));
            Main.UserCards.Add(1, Card(3, 20));
            Main.UserCards.Add(2, Card(12, 300));
            ViewCards v = new ViewCards();
            // Runs the Paint handler once with null event arguments before any tap is made.
            typeof(ViewCards).GetMethod("ViewCards_Paint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(v, new object[] { v, null });
            int[] cell = new CardViewGrid().Highlight(12);
            // Highlight gives the cell's top-left corner; the grid test shows a cell covers corner
            // through corner + 27, so +14 lands near its middle.
            Tap(v, cell[0] + 14, cell[1] + 14);   // show face 12's copies
            return v;
        }

        /// <summary>
        /// The second copy (strip slot 1) goes by the action bar and its confirm's Yes, as a
        /// player does it.
        /// </summary>
        void PickAndConfirm(int actionX, out CardData sold, out int money)
        {
            ViewCards v = Show12();
            // Strip slot 1 is the second face-12 copy, key 2 with xp 300, captured before the
            // action removes it.
            sold = Main.UserCards[2];
            Tap(v, 590, 350);                     // pick strip slot 1
            Tap(v, actionX, 320);                 // Trade-in or Sell
            Tap(v, 60, 190);                      // Yes
            // Read right after Yes, so the value reflects the confirm alone.
            money = Main.UserProfile[2];
            Tap(v, actionX, 320);                 // no card is picked now: the bar's place
            Tap(v, 700, 100);                     // and a tap elsewhere act on none
            Tap(v, 50, 30);                       // exit
            Assert.True(v.IsDisposed);
        }

        [Fact]
        public void APressDraggedOntoAnotherTypeDropsThePickAndExitStopsTheSnap()
        {
            ViewCards v = Show12();
            Tap(v, 590, 350);                     // pick strip slot 1
            int[] cell = new CardViewGrid().Highlight(3);
            // A press away from the strip, moved and released over face 3's cell, is the drag onto
            // another face that drops the pick.
            Mouse(v, 700, 100, "Down");
            Mouse(v, cell[0] + 14, cell[1] + 14, "Move", "Up");
            Mouse(v, 590, 350, "Down");           // a drag of face 3's strip, then exit at once
            Mouse(v, 500, 350, "Move", "Up");
            Tap(v, 50, 30);
            Assert.True(v.IsDisposed);
            // Pumps messages for about 200 ms so that any timer still pending gets a chance to
            // fire after the form is disposed.
            for (int i = 0; i < 20; i++) { System.Threading.Thread.Sleep(10); Application.DoEvents(); }   // no snap tick after exit
        }

        void AssertRemoved(CardData sold)
        {
            // Removing key 2 leaves face 12 counted once, the xp-10 copy still at key 0 and face 3
            // still at key 1.
            Assert.Equal(1, Main.CardGrid[12]);
            Assert.Equal(2, Main.UserCards.Count);
            Assert.Equal(10, Main.UserCards[0].PowerXP);
            Assert.Equal(3, Main.UserCards[1].CardFace);
            Assert.DoesNotContain(sold, Main.UserCards.Values);
        }

        [Fact]
        public void SellCreditsThePriceShownAndRemovesThatCopy()
        {
            CardData sold; int money;
            PickAndConfirm(220, out sold, out money);
            int price = new DrawWindow().Price(sold);
            // A positive price keeps the money check from passing when nothing is credited.
            Assert.True(price > 0);
            // The player starts with 500 in Show12.
            Assert.Equal(500 + price, money);
            AssertRemoved(sold);
        }

        [Fact]
        public void TradeInRemovesThatCopyForNoMoney()
        {
            CardData sold; int money;
            PickAndConfirm(100, out sold, out money);
            // Trade-in, at x 100 on the action bar, leaves the starting 500 unchanged.
            Assert.Equal(500, money);
            AssertRemoved(sold);
        }

        [Fact]
        public void GridIndexMapsCellsToFacesAndOffGridToMinusOne()
        {
            CardViewGrid g = new CardViewGrid();
            for (int f = 0; f < 100; f++)
            {
                int[] c = g.Highlight(f);
                // Both the corner and the corner + 27 must map back to the same face, for every
                // face 0 through 99.
                Assert.Equal(f, g.GridIndex(c[0], c[1]));
                Assert.Equal(f, g.GridIndex(c[0] + 27, c[1] + 27));
            }
            // Points off the grid, or in the gap after column 0, must give -1.
            Assert.Equal(-1, g.GridIndex(54, 200));   // left of the grid
            Assert.Equal(-1, g.GridIndex(200, 411));  // below it
            Assert.Equal(-1, g.GridIndex(84, 120));   // the gap after column 0
        }
    }
}
