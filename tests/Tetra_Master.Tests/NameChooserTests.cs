/*
 * Drives NameChooser through its own mouse handlers and checks the player data it leaves in Main's
 * static fields. xUnit builds a new instance for each test, so the field initialisers capture
 * Main's values before the test and Dispose puts them back afterwards. Loaded gives each test a
 * known player: name Ann, 300 in profile entry 2, one card of face 42 and one queued duel. Tap
 * presses 4 px inside the top-left corner of a key's rectangle from PreLoader.Key.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Tetra_Master.Settings;
using Xunit;

namespace Tetra_Master.Tests
{
    [Collection("Game")]
    public class NameChooserTests : IDisposable
    {
        static NameChooserTests() { new PreLoader(); }

        string name = Main.UserName;
        int[] profile = Main.UserProfile, grid = Main.CardGrid, settings = Main.GameSettings;
        Dictionary<int, CardData> cards = Main.UserCards;
        Dictionary<int, DuelChoices> queue = Main.Queue;

        public void Dispose()
        {
            Main.UserName = name;
            Main.UserProfile = profile;
            Main.CardGrid = grid;
            Main.GameSettings = settings;
            Main.UserCards = cards;
            Main.Queue = queue;
        }

        /// <summary>
        /// Presses and releases the key of table 1 given by its args, through the form's own
        /// mouse handlers. Letter k of the grids is {1 + k/30, k%10, (k%30)/10}.
        /// </summary>
        internal static void Tap(Form f, params int[] args)
        {
            int[] r = PreLoader.Key(1, args);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, r[0] + 4, r[1] + 4, 0);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { e });
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { e });
        }

        static void Type(Form f, params int[] keys)
        {
            foreach (int k in keys)
                Tap(f, 1 + k / 30, k % 10, (k % 30) / 10);
        }

        /// <summary>
        /// Sets a loaded profile whose arrays stand for those shared with Main.Profiles.
        /// </summary>
        static void Loaded()
        {
            Main.UserName = "Ann";
            // Entries 5 to 7 are non-zero here so the new-game test can see them reset.
            Main.UserProfile = new int[] { 0, 4, 300, 9, 0, 5, 3, 1 };
            Main.CardGrid = new int[100];
            Main.CardGrid[42] = 1;
            Main.UserCards = new Dictionary<int, CardData>();
            Main.UserCards.Add(0, new CardData(42, new int[4], new int[8], 0, 0, 0));
            Main.Queue = new Dictionary<int, DuelChoices>();
            Main.Queue.Add(0, new DuelChoices());
        }

        [Fact]
        public void NewGameStartsUnderTheTypedName()
        {
            Loaded();
            // The old references are kept to show that the new game replaces Main's profile and
            // queue rather than clearing the shared objects in place.
            int[] old = Main.UserProfile;
            Dictionary<int, DuelChoices> oldQueue = Main.Queue;
            NameChooser f = new NameChooser(true);
            f.Show();
            // B o x, Del, b: the name is "Bob".
            Type(f, 1, 44, 53);
            Tap(f, 3, 0);
            Type(f, 31);
            // Tap(f, 3, 4) is OK; the form closes only when the name is accepted.
            Tap(f, 3, 4);

            Assert.True(f.IsDisposed);
            Assert.Equal("Bob", Main.UserName);
            // The old array still holds Ann's numbers, so the new profile is a separate array.
            Assert.Equal(new int[] { 0, 4, 300, 9, 0, 5, 3, 1 }, old);
            Assert.NotSame(old, Main.UserProfile);
            // A new game sets entries 5 to 7 to zero and starts with a positive entry 2.
            Assert.Equal(0, Main.UserProfile[5] + Main.UserProfile[6] + Main.UserProfile[7]);
            Assert.True(Main.UserProfile[2] > 0);
            Assert.Empty(Main.Queue);
            Assert.Single(oldQueue);
            // Five starting cards, each with eight arrows and four stats, and CardGrid holding how
            // many cards of each face the player owns.
            Assert.Equal(5, Main.UserCards.Count);
            int[] counted = new int[100];
            for (int i = 0; i < Main.UserCards.Count; i++)
            {
                Assert.Equal(8, Main.UserCards[i].Arrows.Length);
                Assert.Equal(4, Main.UserCards[i].Stats.Length);
                counted[Main.UserCards[i].CardFace]++;
            }
            Assert.Equal(counted, Main.CardGrid);
        }

        [Fact]
        public void BlankNameIsRefusedAndMenuLeavesAll()
        {
            Loaded();
            NameChooser f = new NameChooser(true);
            f.Show();
            // OK with nothing typed keeps the form open.
            Tap(f, 3, 4);
            Assert.False(f.IsDisposed);
            // Space, OK: a blank name is refused as well.
            Tap(f, 3, 2);
            Tap(f, 3, 4);
            Assert.False(f.IsDisposed);
            // With one key typed, Menu (Tap(f, 0)) still closes the form and leaves Ann's name,
            // cards and entry 2 untouched.
            Type(f, 0);
            Tap(f, 0);
            Assert.True(f.IsDisposed);
            Assert.Equal("Ann", Main.UserName);
            Assert.Single(Main.UserCards);
            Assert.Equal(300, Main.UserProfile[2]);
        }

        [Fact]
        public void AboutEntryHandsTheCodeToCheatAndKeepsTheProfile()
        {
            Loaded();
            Dictionary<int, CardData> before = Main.UserCards;
            // With false, the typed text is not taken as a new name.
            NameChooser f = new NameChooser(false);
            f.Show();
            // Keys 7, 5, 20, 58 and 11 are the code Main.Cheat checks.
            Type(f, 7, 5, 20, 58, 11);
            Tap(f, 3, 4);
            Assert.True(f.IsDisposed);
            // Entry 2 goes from 300 to 5300, while the name, the card dictionary and the queue
            // stay as they were.
            Assert.Equal(5300, Main.UserProfile[2]);
            Assert.Equal("Ann", Main.UserName);
            Assert.Same(before, Main.UserCards);
            Assert.Single(Main.Queue);
        }
    }
}
