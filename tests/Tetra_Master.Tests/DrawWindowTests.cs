/*
 * Checks DrawWindow's experience-to-level conversions, stat letters, stat arrays, card re-keying,
 * names, prices and measured text width. The static constructor creates a PreLoader once before
 * any test in the class runs. The Game collection keeps these tests from running in parallel with
 * the other classes marked the same way.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Tetra_Master.Settings;
using Xunit;

namespace Tetra_Master.Tests
{
    [Collection("Game")]
    public class DrawWindowTests
    {
        static DrawWindowTests()
        {
            new PreLoader();
        }

        private DrawWindow d = new DrawWindow();

        [Fact]
        public void VisualLevelsStepAtTheXpCapBandsTheScreensShow()
        {
            // the shop's own xpCap gives each next threshold, up to its top of 99200
            MethodInfo xpCap = typeof(ShopItems).GetMethod("xpCap", BindingFlags.NonPublic | BindingFlags.Instance);
            ShopItems shop = new ShopItems();
            int xp = 0, level = 0;
            // Walks the level thresholds one by one: each call to the shop's private xpCap, given
            // the current threshold, returns the next, until it returns the top value 99200.
            while (xp < 99200)
            {
                int next = (int)xpCap.Invoke(shop, new object[] { xp });
                if (next == 99200)
                    break;
                // One XP below a threshold is still the old level, and the threshold itself is the
                // new one, for both the V and R conversions.
                Assert.Equal(level, d.XP_to_VStat(next - 1));
                Assert.Equal(++level, d.XP_to_VStat(next));
                Assert.Equal(level, d.XP_to_RStat(next));
                // Max_Xp of a level must still map to that level, so it names the highest XP
                // inside it and not the next threshold.
                Assert.Equal(level - 1, d.XP_to_VStat(d.Max_Xp(level - 1)));
                xp = next;
            }
            // Fifteen thresholds lie below 99200, and Max_Xp(15) is that top value.
            Assert.Equal(15, level);
            Assert.Equal(99200, d.Max_Xp(15));
        }

        [Fact]
        public void StatLettersAreTheHexDigitsICardSwitchesOn()
        {
            // Stats 0 to 15 become "0" to "9" and then "A" to "F".
            for (int s = 0; s < 16; s++)
                Assert.Equal(s.ToString("X"), d.StatNum_to_Letter(s));
        }

        [Fact]
        public void MaxStatIsANewArrayEachCall()
        {
            int[] a = d.Max_Stat(60);
            a[0] = 99;
            // Changing the returned array leaves the next call's result untouched, so each call
            // builds a new array; stat 1 stays within 0 to 3.
            Assert.NotEqual(99, d.Max_Stat(60)[0]);
            Assert.InRange(d.Max_Stat(60)[1], 0, 3);
        }

        [Fact]
        public void FixCardsReKeysInPlaceAfterARemoval()
        {
            Dictionary<int, CardData> cards = new Dictionary<int, CardData>();
            for (int i = 0; i < 4; i++)
                cards.Add(i, new CardData(i, new int[4], new int[8], 0, 0, 0));
            // Removing key 1 leaves keys 0, 2 and 3. FixCards renumbers that same dictionary to 0,
            // 1, 2 and keeps the cards in order, so the faces read 0, 2, 3.
            cards.Remove(1);
            Dictionary<int, CardData> fixedCards = d.FixCards(cards);
            Assert.Same(cards, fixedCards);
            Assert.Equal(new int[] { 0, 1, 2 }, new List<int>(cards.Keys).ToArray());
            Assert.Equal(new int[] { 0, 2, 3 }, new int[] { cards[0].CardFace, cards[1].CardFace, cards[2].CardFace });
        }

        [Fact]
        public void CardNamesSplitIntoWords()
        {
            Assert.Equal("Goblin", d.CardName(0));
            Assert.Equal("Grand Dragon", d.CardName(35));
            Assert.Equal("Save the Queen", d.CardName(77));
            Assert.Equal("Hilda Garde 3", d.CardName(81));
        }

        [Fact]
        public void APriceRisesWithTheCardsStats()
        {
            CardData card = new CardData(52, new int[] { 5, 1, 3, 4 }, new int[8], 0, 0, 0);
            // Pricing a card gives the same result as pricing its face with its stats, and
            // non-zero stats cost more than all-zero ones.
            Assert.Equal(d.Price(52, card.Stats), d.Price(card));
            Assert.True(d.Price(card) > d.Price(52, new int[4]));
        }

        [Fact]
        public void TextSizeIsTheWidthTextCovers()
        {
            string s = "Hi, you? (#1-2)";
            for (int font = 1; font <= 2; font++)
            {
                Bitmap b = new Bitmap(800, 40);
                Graphics g = Graphics.FromImage(b);
                g.Clear(Color.White);
                d.Text(g, s, 10, 5, font);
                // Draws the string at x 10 on white for fonts 1 and 2, then scans for the leftmost
                // and rightmost non-white columns.
                int left = 800, right = -1;
                for (int x = 0; x < 800; x++)
                    for (int y = 0; y < 40; y++)
                        if (b.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                        {
                            left = System.Math.Min(left, x);
                            right = x;
                        }
                Assert.Equal(10, left);
                // The inked span must start exactly at the drawing x and be exactly TextSize
                // pixels wide.
                Assert.Equal(d.TextSize(s, font), right - left + 1);
                g.Dispose();
                b.Dispose();
            }
        }
    }
}
