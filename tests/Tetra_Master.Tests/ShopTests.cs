/*
 * Exercises the shop by calling the Shop and Trade_buy forms' private mouse handlers through
 * reflection. Each test first installs a made-up player through Main.newData, then taps its way
 * through the dialogs. Afterwards it checks the money at profile index 2, the card dictionary and
 * the per-face counts in CardGrid. Main's static state is saved when the class is built and put
 * back in Dispose. The "Game" collection keeps these tests from running in parallel with the
 * others that share that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tetra_Master.Settings;
using Xunit;

namespace Tetra_Master.Tests
{
    [Collection("Game")]
    public class ShopTests : IDisposable
    {
        /// <summary>
        /// The static constructor runs before the instance field initializers below, so they read
        /// Main's state after PreLoader has been built.
        /// </summary>
        static ShopTests() { new PreLoader(); }

        /// <summary>
        /// These keep references to the state as it was before the test; Player hands newData new
        /// objects, so Dispose can reinstall these.
        /// </summary>
        readonly int[] profile = Main.UserProfile, grid = Main.CardGrid;
        readonly Dictionary<int, CardData> cards = Main.UserCards;
        readonly DrawWindow _Draw = new DrawWindow();

        public void Dispose()
        {
            Main.newData(grid, cards, profile);
        }

        /// <summary>
        /// Sends one left-button press and release at the same point to the handlers named name +
        /// "_MouseDown" and name + "_MouseUp", so no real mouse or message loop is needed.
        /// </summary>
        static void Tap(Form f, string name, int x, int y)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            foreach (string h in new[] { "_MouseDown", "_MouseUp" })
                f.GetType().GetMethod(name + h, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { f, e });
        }

        /// <summary>New player state: money, and copies of one face with the given stats.</summary>
        static void Player(int money, int face, int copies, int[] stats)
        {
            Dictionary<int, CardData> c = new Dictionary<int, CardData>();
            int[] g = new int[100];
            for (int a = 0; a < copies; a++)
                c.Add(a, new CardData(face, (int[])stats.Clone(), new int[8], 0, 0, 0));
            // Setting the face's count to the number of copies keeps CardGrid in step with the
            // dictionary, which AssertInStep requires.
            g[face] = copies;
            Main.newData(g, c, new int[] { 0, 1, money, 0, 0, 0, 0, 0 });
        }

        /// <summary>Row 1 (face first + 1), the info panel's Buy, then the dialog's option.</summary>
        static Shop OpenDialog(int option)
        {
            Shop shop = new Shop();
            shop.Show();
            Tap(shop, "Shop", 150, 150);
            Tap(shop, "Shop", 640, 250);
            // Option 0 taps (240,250), 1 taps (360,250), 2 taps (240,310) and 3 taps (360,310):
            // even options take the left column, options below 2 take the upper row.
            Tap(shop, "Shop", option % 2 == 0 ? 240 : 360, option < 2 ? 250 : 310);
            return shop;
        }

        /// <summary>
        /// Rebuilds the per-face counts from the cards and compares them with CardGrid, then
        /// requires the keys to be exactly 0..Count-1; for example, keys {0,2} fail.
        /// </summary>
        static void AssertInStep()
        {
            int[] count = new int[100];
            foreach (CardData c in Main.UserCards.Values) count[c.CardFace]++;
            Assert.Equal(count, Main.CardGrid);
            Assert.Equal(Enumerable.Range(0, Main.UserCards.Count), Main.UserCards.Keys.OrderBy(k => k));
        }

        [Fact]
        public void BuyTakesThePriceAndAddsOneCardOnlyWhenTheMoneyCovers()
        {
            Player(0, 50, 1, new int[4]);
            Shop shop = OpenDialog(0);
            // With no money, the first option changes neither the money nor the single card.
            Assert.Equal(0, Main.UserProfile[2]);
            Assert.Single(Main.UserCards);

            // The same dialog stays open, so the identical tap is repeated once the money covers
            // the price.
            Main.UserProfile[2] = 100000;
            Tap(shop, "Shop", 240, 250);
            Assert.Equal(2, Main.UserCards.Count);
            Assert.Equal(1, Main.UserCards[1].CardFace);
            // The amount taken must equal DrawWindow.Price of the card that was added.
            Assert.Equal(100000 - _Draw.Price(Main.UserCards[1]), Main.UserProfile[2]);
            AssertInStep();
            Tap(shop, "Shop", 560, 40);
            Assert.True(shop.IsDisposed);
        }

        [Fact]
        public void TradeSwapsTheOfferedCopiesForTheCardAndKeepsAllInStep()
        {
            Player(0, 99, 2, new int[] { 15, 3, 15, 15 });
            CardData kept = Main.UserCards[0];
            Shop shop = OpenDialog(1);
            // Option 1 opened the trade window; Last picks the newest one.
            Trade_buy trade = Application.OpenForms.OfType<Trade_buy>().Last();
            Tap(trade, "Trade_buy", 200, 170);   // an empty card row and an empty copy cell
            Tap(trade, "Trade_buy", 450, 400);
            Tap(trade, "Trade_buy", 200, 130);   // face 99 in the card list
            // Second copy in, first in, second out, first out (keyed past the count), second in.
            foreach (int y in new[] { 290, 180, 290, 180, 290 })
                Tap(trade, "Trade_buy", 450, y);
            Tap(trade, "Trade_buy", 450, 40);    // Buy, then confirm in the offer window
            Tap(trade, "Trade_buy", 420, 400);

            Assert.True(trade.IsDisposed);
            // Only the second face-99 copy is offered, so one face-99 card remains and the bought
            // face-1 card is added at key 1.
            Assert.Equal(new[] { 99, 1 }, Main.UserCards.Values.Select(c => c.CardFace));
            // Checks by reference that the first copy kept its object and key.
            Assert.Same(kept, Main.UserCards[0]);
            int offered = _Draw.Price(99, new int[] { 15, 3, 15, 15 });
            // Starting from no money, the result is the offered copy's value minus the bought
            // card's price.
            Assert.Equal(offered - _Draw.Price(Main.UserCards[1]), Main.UserProfile[2]);
            AssertInStep();
            shop.Close();
        }
    }
}
