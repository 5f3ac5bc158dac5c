using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Tetra_Master.Settings;
using Xunit;

namespace Tetra_Master.Tests
{
    /// <summary>
    /// Whole duels played through Duel's own mouse handlers and timer ticks, the CPU's Random seeded.
    /// </summary>
    [Collection("Game")]
    public class DuelTests : IDisposable
    {
        const BindingFlags NP = BindingFlags.NonPublic | BindingFlags.Instance;

        readonly int[] profile = Main.UserProfile, grid = Main.CardGrid;
        readonly Dictionary<int, CardData> cards = Main.UserCards;
        readonly Dictionary<int, DuelChoices> queue = Main.Queue;

        public void Dispose()
        {
            Main.newData(grid, cards, profile);
            Main.Queue = queue;
        }

        static DuelTests()
        {
            SystemSettings.ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation.Angle270;
            new PreLoader();
        }

        static T F<T>(Duel d, string name) { return (T)typeof(Duel).GetField(name, NP).GetValue(d); }

        static void Call(Duel d, string name, params object[] args) { typeof(Duel).GetMethod(name, NP).Invoke(d, args); }

        static void Mouse(Duel d, string what, int x, int y)
        {
            Call(d, "Duel_Mouse" + what, d, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        static void Tap(Duel d, int x, int y) { Mouse(d, "Down", x, y); Mouse(d, "Up", x, y); }

        /// <summary>A desktop mouse moving with no button held, which the stylus never does.</summary>
        static void Hover(Duel d, int x, int y) { Call(d, "Duel_MouseMove", d, new MouseEventArgs(MouseButtons.None, 0, x, y, 0)); }

        /// <summary>Opens the duel as its first Paint does, with the CPU's Random seeded.</summary>
        static Duel Open(int seed)
        {
            Duel d = new Duel();
            typeof(Duel).GetField("rand", NP).SetValue(d, new Random(seed));
            Call(d, "Duel_Paint", d, null);
            return d;
        }

        /// <summary>Ticks the enabled timers, as the message loop would, until none runs or a duel target is awaited.</summary>
        static void Run(Duel d)
        {
            string[] timers = { "snap", "flash", "duel_actionT", "Turn_Timer" };
            string[] ticks = { "snap_Tick", "flash_Tick", "duel_actionT_Tick", "Turn_Timer_Tick" };
            for (bool ran = true; ran && !F<bool>(d, "Select_DuelCard"); )
            {
                ran = false;
                for (int t = 0; t < 4 && !ran; t++)
                    if (F<Timer>(d, timers[t]).Enabled)
                    {
                        Call(d, ticks[t], d, EventArgs.Empty);
                        ran = true;
                    }
            }
        }

        /// <summary>The player drags hand card i onto a cell.</summary>
        static void Drop(Duel d, int i, int cell)
        {
            int[] slot = PreLoader.Key(10, new int[] { -1, 3, 0, i });
            int x = F<int[]>(d, "grid_x")[cell % 4] + 5, y = F<int[]>(d, "grid_y")[cell / 4] + 5;
            Mouse(d, "Down", slot[0] + 5, slot[1] + 5);
            Mouse(d, "Move", x, y);
            Mouse(d, "Up", x, y);
        }

        /// <summary>The player drops hand card i onto a cell, then fights the first target offered.</summary>
        static void Move(Duel d, int i, int cell)
        {
            Drop(d, i, cell);
            Run(d);
            if (F<bool>(d, "Select_DuelCard"))
            {
                int[,] targets = F<int[,]>(d, "Select_DCards");
                for (int r = 0; r < 8; r++)
                    if (targets[r, 0] != -1)
                    {
                        Tap(d, F<int[]>(d, "grid_x")[targets[r, 0] % 4] + 5, F<int[]>(d, "grid_y")[targets[r, 0] / 4] + 5);
                        break;
                    }
                Run(d);
            }
        }

        /// <summary>Plays the player's cards in hand order onto the first free cells until the duel ends.</summary>
        static void PlayOut(Duel d, int moves)
        {
            Run(d);
            for (int i = 0; i < 5 && moves > 0; i++)
                if (F<Dictionary<int, BattleCard>>(d, "Y_Cards")[i].GridPlace == -1)
                {
                    Move(d, i, Array.IndexOf(F<string[]>(d, "grid_objects"), null));
                    moves--;
                }
        }

        [Fact]
        public void WonCardsDuelTakesTheCardAcceptedWithYes()
        {
            SetUp(1, 0);
            Duel d = Open(1);
            Hover(d, 30, 420); // the Menu button's hover frame
            PlayOut(d, 5);
            Assert.Equal(1, F<int>(d, "result_type"));
            Dictionary<int, DuelLog> log = F<Dictionary<int, DuelLog>>(d, "Log");
            // The CPU opens this duel: its move is step 0, then the sides alternate to the player's last move.
            for (int m = 0; m < log.Count; m++) Assert.Equal((m + 1) % 2, log[m].side);
            Assert.Equal(0, log[log.Count - 1].side);
            // Window 5: drag a captured enemy card right, "Accept?" No; a hover over it then picks
            // nothing; drag it again, Yes.
            int s = 0;
            while (F<Dictionary<int, BattleCard>>(d, "E_Cards")[s].Ownership != 0) s++;
            int y = 66 * (s + 1) + 5;
            Mouse(d, "Down", 90, y);
            Mouse(d, "Move", 151, y);
            Tap(d, 420, 370);
            Hover(d, 151, y);
            Assert.Equal(5, F<int>(d, "Window_Type"));
            Mouse(d, "Down", 90, y);
            Mouse(d, "Move", 151, y);
            Tap(d, 340, 370);
            Assert.Equal(6, Main.UserCards.Count);
            Assert.Equal(20 + s, Main.UserCards[5].CardFace);
            Assert.Equal(1, Main.CardGrid[20 + s]);
            Assert.Equal(new int[] { 0, 1, 1000, 1, 0, 1, 0, 0 }, Main.UserProfile);
            Tap(d, 450, 280); // Home
            Assert.True(d.IsDisposed);
        }

        [Fact]
        public void SuspendedMoneyDuelResumesAndMovesTheWager()
        {
            SetUp(2, 300);
            Duel d = Open(2);
            PlayOut(d, 1);
            Tap(d, 30, 420); // Menu
            Tap(d, 300, 330); // its last entry suspends
            Assert.True(d.IsDisposed);
            Assert.NotEmpty(Main.Queue[0].Log);
            Duel r = Open(3); // as Main's Continue opens it
            PlayOut(r, 4); // only the four cards left in hand
            Assert.Equal(1, F<int>(r, "result_type"));
            Assert.Equal(new int[] { 0, 1, 1300, 1, 0, 1, 0, 0 }, Main.UserProfile);
            Tap(r, 450, 280);
            Assert.True(r.IsDisposed);
            Assert.Empty(Main.Queue[0].Log); // no Continue for a finished duel
        }

        [Fact]
        public void ATapDuringAFlipKeepsTheCapture()
        {
            SetUp(1, 0);
            Duel d = Open(1);
            Run(d);
            // Hand card 0 beside the CPU's first card flips it: the CPU's cards point only up and down.
            string[] g = F<string[]>(d, "grid_objects");
            int e = Array.FindIndex(g, o => o != null && o[0] == 'e'), cell = e % 4 > 0 && g[e - 1] == null ? e - 1 : e + 1;
            Drop(d, 0, cell);
            while (F<Timer>(d, "snap").Enabled) Call(d, "snap_Tick", d, EventArgs.Empty);
            for (int k = 0; k < 9; k++) Call(d, "flash_Tick", d, EventArgs.Empty); // past frame 7, which turns it
            Tap(d, 400, 5);
            while (F<Timer>(d, "flash").Enabled) Call(d, "flash_Tick", d, EventArgs.Empty);
            Assert.Equal(0, F<Dictionary<int, BattleCard>>(d, "E_Cards")[g[e][2] - '0'].Ownership);
        }

        static BattleCard Card(int face, int own, int deck, int[] arrows, int[] stats)
        {
            return new BattleCard(face, deck, arrows, stats, new int[3], new int[3], own, 0, 0, -1);
        }

        /// <summary>A queued duel: the player's five strong cards (UserCards 0..4) against five weak ones.</summary>
        static void SetUp(int wager, int amount)
        {
            Main.newData(new int[100], new Dictionary<int, CardData>(), new int[] { 0, 1, 1000, 0, 0, 0, 0, 0 });
            DuelChoices q = new DuelChoices();
            q.wager_type = wager;
            q.wager_amount = amount;
            for (int i = 0; i < 5; i++)
            {
                q.y_cards[i] = Card(10 + i, 0, i, new int[] { 0, 1, 0, 1, 0, 1, 0, 1 }, new int[] { 200, 0, 200, 200 });
                Main.UserCards[i] = new CardData(10 + i, q.y_cards[i].Stats, q.y_cards[i].Arrows, 0, 0, 0);
                Main.CardGrid[10 + i]++;
                q.e_cards[i] = Card(20 + i, 1, 0, new int[] { 0, 1, 0, 0, 0, 1, 0, 0 }, new int[] { 10, 1, 10, 10 });
            }
            Main.Queue = new Dictionary<int, DuelChoices>();
            Main.Queue[0] = q;
        }
    }
}
