/*
 * Round-trips the player through IO's save file and drives the SaveLoad form by calling its
 * private mouse handlers and snap-timer tick through reflection. Every test begins and ends
 * without Users.txt, and Dispose restores Main's static fields and the culture captured in kept.
 * Player fills Main with a complete player, including a half-played queued duel. The Text
 * overloads flatten cards and queues into strings so a loaded copy can be compared field by field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tetra_Master.Settings;
using Xunit;

namespace Tetra_Master.Tests
{
    [Collection("Game")]
    public class SaveLoadTests : IDisposable
    {
        static SaveLoadTests()
        {
            new PreLoader();
        }

        // IO writes <program folder>\Settings\Users.txt; under Mono that is one file name beside the folder
        static readonly string dir = new FileInfo(typeof(IO).Assembly.GetModules()[0].FullyQualifiedName).Directory.FullName;
        static readonly string file = dir + "\\Settings\\Users.txt";

        /// <summary>
        /// Captured when xUnit creates the instance for a test, before the constructor deletes the
        /// file.
        /// </summary>
        readonly object[] kept = { Main.profile_id, Main.UserName, Main.GameSettings, Main.UserProfile, Main.UserCards, Main.CardGrid, Main.Queue, Main.Profiles, Main.FirstLoad, CultureInfo.CurrentCulture };

        public SaveLoadTests()
        {
            File.Delete(file);
        }

        public void Dispose()
        {
            File.Delete(file);
            // Directory.Delete without recursion fails on a folder that is not empty, so Users.txt
            // is removed first.
            if (Directory.Exists(dir + "\\Settings"))
                Directory.Delete(dir + "\\Settings");
            Main.profile_id = (int)kept[0];
            Main.UserName = (string)kept[1];
            Main.GameSettings = (int[])kept[2];
            Main.UserProfile = (int[])kept[3];
            Main.UserCards = (Dictionary<int, CardData>)kept[4];
            Main.CardGrid = (int[])kept[5];
            Main.Queue = (Dictionary<int, DuelChoices>)kept[6];
            Main.Profiles = (Dictionary<int, ProfileData>)kept[7];
            Main.FirstLoad = (bool)kept[8];
            CultureInfo.CurrentCulture = (CultureInfo)kept[9];
        }

        static DrawWindow d = new DrawWindow();

        static CardData Card(int face, int p, int ph, int m)
        {
            // Stats 0, 2 and 3 are the levels for the card's three XP values, and stat 1 is face %
            // 4, inside the 0 to 3 range Max_Stat gives; every card gets the same arrows.
            return new CardData(face, new[] { d.XP_to_RStat(p), face % 4, d.XP_to_RStat(ph), d.XP_to_RStat(m) }, new[] { 1, 0, 0, 1, 1, 0, 1, 0 }, p, ph, m);
        }

        static BattleCard Fighter(int face, int deck, int own, int place)
        {
            // Starts from the face's Max_Stat array, a fresh copy on each call, and overwrites
            // stats 0, 2 and 3 with the levels for 60, 7 and 600 XP.
            int[] s = d.Max_Stat(face);
            s[0] = d.XP_to_RStat(60); s[2] = d.XP_to_RStat(7); s[3] = d.XP_to_RStat(600);
            return new BattleCard(face, deck, new[] { 0, 1, 1, 0, 0, 1, 0, 1 }, s, new[] { 60, 7, 600 }, new[] { 3, 0, 2 }, own, 1, deck, place);
        }

        /// <summary>
        /// The current player as a duel leaves Main: cards, and the queued duel holding both hands,
        /// bricks, the board and two logged moves.
        /// </summary>
        static void Player(int slot, string name, int cards)
        {
            Main.profile_id = slot;
            Main.UserName = name;
            Main.GameSettings = new[] { 1, 0, 2, 0, 1 };
            // Entry 1 is 4 + slot, so profiles saved to different slots can be told apart.
            Main.UserProfile = new[] { 0, 4 + slot, 1250, 0, 0, 6, 2, 1 };
            Main.CardGrid = new int[100];
            Main.UserCards = new Dictionary<int, CardData>();
            for (int c = 0; c < cards; c++)
            {
                // Card c of slot s has face 10c + s, and CardGrid counts it: slot 1 with three
                // cards holds faces 1, 11 and 21.
                Main.UserCards.Add(c, Card(10 * c + slot, 40 * c, 500 + c, 2100));
                Main.CardGrid[10 * c + slot]++;
            }
            DuelChoices q = new DuelChoices();
            q.User_idS = "17";
            // A fractional skill makes the saved text depend on the decimal separator, which the
            // de-DE test exercises.
            q.skill = 3.5;
            q.wager_type = 1;
            q.wager_amount = 300;
            q.spool = new[] { 2, 4 };
            for (int c = 0; c < 5; c++)
            {
                // Enemy faces 50 to 54 with card 2 on cell 6, and your faces 0 to 4 with card 0 on
                // cell 9, matching grid_objects below.
                q.e_cards.Add(c, Fighter(50 + c, 0, 1, c == 2 ? 6 : -1));
                q.y_cards.Add(c, Fighter(c, 4 - c, 0, c == 0 ? 9 : -1));
            }
            // Only the first bricks row is in use, at cell 5; rows starting with -1 are empty, and
            // grid_objects marks cell 5 with g_3.
            q.bricks = new int[,] { { 5, 3 }, { -1, 0 }, { -1, 0 }, { -1, 0 }, { -1, 0 }, { -1, 0 } };
            q.grid_objects[5] = "g_3";
            q.grid_objects[6] = "e_2";
            q.grid_objects[9] = "y_0";
            // Log a places your card 0 on cell 9. Log b places enemy card 2 on cell 6, then
            // records an attack, a result, a combo and a flip, so every kind of log text gets
            // saved.
            DuelLog a = new DuelLog(), b = new DuelLog();
            a.Add_grid(0, 0, 0, 9);
            a.Duel_Result(0);
            b.Add_grid(1, 2, 52, 6);
            b.Attack(0, 0, 9);
            b.Duel_Result(1);
            b.Combo(new int[,] { { 9, 0, 0 }, { -1, 0, 0 }, { -1, 0, 0 }, { -1, 0, 0 }, { -1, 0, 0 }, { -1, 0, 0 }, { -1, 0, 0 } });
            b.Flip(new int[,] { { 9, 0, 0 }, { 10, 0, 3 }, { -1, 0, 0 }, { -1, 0, 0 }, { -1, 0, 0 }, { -1, 0, 0 }, { -1, 0, 0 }, { -1, 0, 0 } });
            q.Log.Add(0, a);
            q.Log.Add(1, b);
            Main.Queue = new Dictionary<int, DuelChoices>();
            Main.Queue.Add(0, q);
        }

        static string Text(BattleCard c)
        {
            return string.Join(",", c.CardFace, c.Main_DeckNumber, string.Concat(c.Arrows), string.Join(".", c.Stats), c.PowerXP, c.PhysXP, c.MagXP,
                c.PowerXP_p, c.PhysXP_p, c.MagXP_p, c.Ownership, c.BattleDeck, c.DeckNumber, c.GridPlace);
        }

        /// <summary>
        /// Every field of a queued duel, as plain text to compare.
        /// </summary>
        static string Text(Dictionary<int, DuelChoices> queue)
        {
            // The fields of one duel are joined with '|', its logs' X_ strings are appended, and
            // '#' ends each duel.
            string s = "";
            foreach (DuelChoices q in queue.Values)
            {
                s += q.User_id + "|" + q.skill + "|" + q.wager_type + "|" + q.wager_amount + "|" + string.Join(".", q.spool) + "|";
                s += string.Join(";", q.e_cards.Values.Select(Text)) + "|" + string.Join(";", q.y_cards.Values.Select(Text)) + "|";
                s += string.Join(".", q.bricks.Cast<int>()) + "|" + string.Join(".", q.grid_objects) + "|";
                foreach (DuelLog l in q.Log.Values)
                    s += l.X_BaseStats() + l.X_Attack() + l.X_Combo() + l.X_Flip();
                s += "#";
            }
            return s;
        }

        static string Text(Dictionary<int, CardData> cards)
        {
            return string.Join(";", cards.Values.Select(c => string.Join(",", c.CardFace, string.Join(".", c.Stats), string.Concat(c.Arrows), c.PowerXP, c.PhysXP, c.MagXP)));
        }

        static Dictionary<int, ProfileData> Load()
        {
            IO io = new IO();
            io.Load();
            return io.Profile_list();
        }

        [Fact]
        public void SavedPlayerLoadsBackWithCardsAndQueue()
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");   // a comma as decimal separator
            Player(0, "Ada", 3);
            // An empty Profiles leaves slot 0 as the only entry in the file.
            Main.Profiles = new Dictionary<int, ProfileData>();
            // The texts are taken before saving, so the comparison is against Main's values and
            // not against anything Load returns.
            string cards = Text(Main.UserCards), queue = Text(Main.Queue);
            new IO().Save();

            ProfileData p = Load()[0];
            Assert.Equal(0, p.ProfileNumber);
            Assert.Equal("Ada", p.Username);
            Assert.Equal(Main.GameSettings, p.GameSettings);
            Assert.Equal(Main.UserProfile, p.UserProfile);
            Assert.Equal(Main.CardGrid, p.CardGrid);
            Assert.Equal(cards, Text(p.UserCards));
            Assert.Equal(queue, Text(p.Queue));
            // The saved timestamp comes back with six parts.
            Assert.Equal(6, p.DateTime.Length);
        }

        static SaveLoad Open(bool loading)
        {
            // FirstLoad is set before each form is built; Show, Refresh and DoEvents let the first
            // paint finish before any tap.
            Main.FirstLoad = true;
            SaveLoad f = new SaveLoad();
            f.ForLoad(loading);
            f.Show();
            f.Refresh();
            Application.DoEvents();
            return f;
        }

        static void Mouse(SaveLoad f, string step, int x, int y)
        {
            // Calls SaveLoad_MouseDown, SaveLoad_MouseMove or SaveLoad_MouseUp directly, with the
            // form as sender.
            typeof(SaveLoad).GetMethod("SaveLoad_Mouse" + step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { f, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        static void Tap(SaveLoad f, int x, int y)
        {
            Mouse(f, "Down", x, y);
            Mouse(f, "Up", x, y);
        }

        /// <summary>
        /// Slides the block at y left past 300 px and lets the snap timer run out.
        /// </summary>
        static void Slide(SaveLoad f, int y)
        {
            // Press at x 600, move 40 px, then move to x 250 and release there: 350 px to the
            // left, past 300.
            Mouse(f, "Down", 600, y);
            Mouse(f, "Move", 560, y);
            Mouse(f, "Move", 250, y);
            Mouse(f, "Up", 250, y);
            Snap(f);
        }

        static void Snap(SaveLoad f)
        {
            FieldInfo snap = typeof(SaveLoad).GetField("SelectionSnap", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo tick = typeof(SaveLoad).GetMethod("SelectionSnap_Tick", BindingFlags.NonPublic | BindingFlags.Instance);
            // Ticks synchronously until the timer turns itself off, so the slide or scroll has
            // settled before the next step.
            while (((Timer)snap.GetValue(f)).Enabled)
                tick.Invoke(f, new object[] { f, EventArgs.Empty });
        }

        static void SaveAll(params string[] names)
        {
            Main.Profiles = new Dictionary<int, ProfileData>();
            for (int n = 0; n < names.Length; n++)
            {
                // Slot n gets 2 + n cards: Ada 2, Ben 3, Cy 4.
                Player(n, names[n], 2 + n);
                new IO().Save();
                Main.Profiles = Load();
            }
        }

        [Fact]
        public void DoubleTapSavesToAnEmptyBlockAndOverwritesAUsedOneOnYes()
        {
            Player(0, "Ada", 2);
            Main.Profiles = new Dictionary<int, ProfileData>();
            SaveLoad f = Open(false);
            // The strip is read before the repaint so its state can be checked afterwards;
            // System.Drawing throws ArgumentException when Width is read from a disposed Bitmap.
            Bitmap strip = (Bitmap)typeof(SaveLoad).GetField("Profiles_bitmap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
            f.Refresh();                        // a repaint releases the last paint's profile strip
            Assert.Throws<ArgumentException>(() => strip.Width);
            // Block 1 sits near y 140; with that slot empty, the second tap saves at once.
            Tap(f, 300, 140);
            Tap(f, 300, 140);
            Assert.Equal("Ada", Load()[0].Username);
            Tap(f, 380, 160);                   // Continue
            Assert.False(f.Visible);

            Main.UserName = "Cy";
            f = Open(false);
            // The same double tap on a used slot only asks, so the file keeps Ada until Yes.
            Tap(f, 300, 140);
            Tap(f, 300, 140);
            Assert.Equal("Ada", Load()[0].Username);
            Tap(f, 300, 300);                   // Yes
            Dictionary<int, ProfileData> p = Load();
            Assert.Single(p);
            Assert.Equal("Cy", p[0].Username);
            Tap(f, 380, 160);
        }

        [Fact]
        public void DoubleTapLoadsASavedBlockWithItsQueueAndKeepsTheOthers()
        {
            SaveAll("Ada", "Ben");
            string first = Text(Main.Profiles[0].UserCards) + Text(Main.Profiles[0].Queue);
            Main.UserName = "";
            Main.Queue = new Dictionary<int, DuelChoices>();
            SaveLoad f = Open(true);
            // The blocks lie about 130 px apart, at y 140, 270 and 400.
            Tap(f, 300, 400);                   // block 3 is empty: the message, then OK
            Tap(f, 300, 400);
            // The empty block loads nothing, so the cleared name stays empty.
            Assert.Equal("", Main.UserName);
            Tap(f, 380, 300);
            Tap(f, 300, 270);
            Tap(f, 300, 270);
            Tap(f, 380, 160);
            Assert.False(f.Visible);

            // Block 2 was saved from slot 1, so Ben comes back with his three cards and his queued
            // duel.
            Assert.Equal(1, Main.profile_id);
            Assert.Equal("Ben", Main.UserName);
            Assert.Equal(3, Main.UserCards.Count);
            Assert.Equal(2, Main.Queue[0].Log.Count);   // what Continue on the Duel menu needs
            // Saving after the load must leave Ada's slot exactly as it was written before.
            new IO().Save();
            ProfileData kept = Load().Values.First(p => p.ProfileNumber == 0);
            Assert.Equal("Ada", kept.Username);
            Assert.Equal(first, Text(kept.UserCards) + Text(kept.Queue));
        }

        [Fact]
        public void SlidingABlockLeftTwiceDeletesExactlyThatProfile()
        {
            SaveAll("Ada", "Ben", "Cy");
            SaveLoad f = Open(false);
            Tap(f, 714, 438);                   // down arrow: Ben's block on top
            Mouse(f, "Down", 600, 150);         // a drag down over it, drifting left, scrolls back to Ada
            Mouse(f, "Move", 599, 180);
            Mouse(f, "Move", 598, 250);
            Mouse(f, "Up", 598, 250);
            Snap(f);
            // After the scroll back, block 2 at y 270 is Ben.
            Slide(f, 270);
            Assert.Equal(3, Load().Count);      // the first slide only shows the prompt
            Slide(f, 270);
            Assert.Equal(new[] { "Ada", "Cy" }, Main.Profiles.Values.Select(p => p.Username));
            // Slots keep their numbers: Cy stays 2 and is not moved into the freed slot 1.
            Assert.Equal(new[] { 0, 2 }, Load().Values.Select(p => p.ProfileNumber));
            Tap(f, 650, 30);                    // Menu, then Home
            Tap(f, 450, 300);
            Assert.False(f.Visible);
        }
    }
}
