/*
 * Tests DuelItems' board rules on bare boards, without drawing. Each test gets a fresh grid of 16
 * name strings counted row by row, so cell = 4 × row + column, plus two five-card hands. Put keeps
 * the grid, the hand and the card's GridPlace in step, the way the rules read them. Flip_or_Duel
 * returns two arrays: r[0][0, 0] gives the outcome (0 nothing, 1 flips, 2 a battle), and r[1]
 * lists targets in rows of four, ended by a row that starts with -1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Tetra_Master.Settings;
using Xunit;

namespace Tetra_Master.Tests
{
    /// <summary>
    /// DuelItems' board rules, on boards laid out as Duel keeps them: grid strings "y_N", "e_N",
    /// "g_3" and the two hands Duel passes in.
    /// </summary>
    public class DuelRulesTests
    {
        DuelItems rules = new DuelItems();
        string[] grid = new string[16];
        Dictionary<int, BattleCard> y = new Dictionary<int, BattleCard>();
        Dictionary<int, BattleCard> e = new Dictionary<int, BattleCard>();

        public DuelRulesTests()
        {
            for (int i = 0; i < 5; i++)
            {
                y.Add(i, Card(0));
                e.Add(i, Card(1));
            }
        }

        static BattleCard Card(int owner, params int[] arrows)
        {
            int[] a = new int[8];
            // Each listed direction turns that arrow on; Card(0) has no arrows.
            foreach (int d in arrows) a[d] = 1;
            return new BattleCard(0, a, new int[4], new int[3], new int[3], owner, 0, 0, -1);
        }

        /// <summary>
        /// The hand index is the digit after the underscore, so only single digits 0 to 9 work. A
        /// name starting with 'y' goes to your hand and any other to the enemy's. The owner comes
        /// from Card, not from the name, which lets a test place a captured card under a 'y' name.
        /// </summary>
        void Put(string name, int cell, BattleCard card)
        {
            grid[cell] = name;
            card.GridPlace = cell;
            (name[0] == 'y' ? y : e)[name[2] - '0'] = card;
        }

        /// <summary>
        /// Copies row r of an n×4 result so it can be compared as a plain array.
        /// </summary>
        static int[] Row(int[,] list, int r)
        {
            return new int[] { list[r, 0], list[r, 1], list[r, 2], list[r, 3] };
        }

        [Fact]
        public void PlainFlip()
        {
            // Your card at cell 5 points right (3) at the enemy card in cell 6, which points only
            // up, so nothing points back.
            Put("y_0", 5, Card(0, 3));
            Put("e_2", 6, Card(1, 1));
            Assert.True(rules.Area_Action(5, grid));
            int[][,] r = rules.Flip_or_Duel(5, grid, y, e);
            Assert.Equal(1, r[0][0, 0]);
            // One flip, listed as cell 6, side 1, hand index 2 and arrow 7, the target's arrow
            // that faces the attacker.
            Assert.Equal(new int[] { 6, 1, 2, 7 }, Row(r[1], 0));
            Assert.Equal(-1, r[1][1, 0]);
        }

        [Fact]
        public void BattleWhenTheTargetPointsBackAndFlipsWait()
        {
            // The enemy card at 10 points up at y_1 in cell 6, which points down back at it, and
            // right at the arrowless y_3 in cell 11.
            Put("e_0", 10, Card(1, 1, 3));
            Put("y_1", 6, Card(0, 5));
            Put("y_3", 11, Card(0));
            int[][,] r = rules.Flip_or_Duel(10, grid, y, e);
            Assert.Equal(2, r[0][0, 0]);
            // Only the battle is listed and the flip of cell 11 is absent; r[1] still has room for
            // eight rows.
            Assert.Equal(8, r[1].Length / 4);
            Assert.Equal(new int[] { 6, 0, 1, 1 }, Row(r[1], 0));
            Assert.Equal(-1, r[1][1, 0]);
        }

        [Fact]
        public void NothingForOwnCardsBricksOrEmptyCells()
        {
            // y_2 was captured by the enemy, so the enemy's card does not take it again.
            Put("e_1", 5, Card(1, 1, 3, 5, 7));
            // The arrows up, right, down and left reach cells 1, 6, 9 and 4: an enemy-owned card,
            // another enemy card, a block and an empty cell.
            Put("y_2", 1, Card(1));
            Put("e_4", 6, Card(1));
            grid[9] = "g_3";
            int[][,] r = rules.Flip_or_Duel(5, grid, y, e);
            Assert.Equal(0, r[0][0, 0]);
            Assert.Equal(-1, r[1][0, 0]);

            // With only the block and the empty cell left around cell 5, Area_Action finds nothing
            // to act on.
            grid[1] = null;
            grid[6] = null;
            Assert.False(rules.Area_Action(5, grid));
        }

        [Fact]
        public void ArrowsOffTheBoardReachNothing()
        {
            // At the top-right corner cell 3, five of the eight arrows point off the board. Of the
            // three that stay, down reaches e_1 at 7, left reaches e_0 at 2, and down-left finds
            // the empty cell 6.
            Put("y_0", 3, Card(0, 0, 1, 2, 3, 4, 5, 6, 7));
            Put("e_0", 2, Card(1));
            Put("e_1", 7, Card(1));
            int[][,] r = rules.Flip_or_Duel(3, grid, y, e);
            Assert.Equal(1, r[0][0, 0]);
            // Rows come in arrow order, down (5) before left (7), each ending with the opposing
            // arrow, 1 or 3.
            Assert.Equal(new int[] { 7, 1, 1, 1 }, Row(r[1], 0));
            Assert.Equal(new int[] { 2, 1, 0, 3 }, Row(r[1], 1));
            Assert.Equal(-1, r[1][2, 0]);
        }

        [Fact]
        public void ArrowToSpaceAtACornerAndAnEdge()
        {
            // Arrows are numbered clockwise from up-left: 0 up-left, 1 up, 2 up-right, 3 right, 4
            // down-right, 5 down, 6 down-left, 7 left. Column 0 of the result is the cell each
            // arrow reaches, or -1 off the board. Column 1, as checked here, pairs right (3) with
            // left (7) and down (5) with up (1).
            BattleCard card = Card(0, 0, 1, 2, 3, 4, 5, 6, 7);
            card.GridPlace = 0;
            int[,] s = rules.Arrow_to_Space(card);
            int[] cells = new int[8];
            for (int a = 0; a < 8; a++) cells[a] = s[a, 0];
            Assert.Equal(new int[] { -1, -1, -1, 1, 5, 4, -1, -1 }, cells);
            Assert.Equal(7, s[3, 1]);

            card.GridPlace = 7;
            // With arrow 1 cleared, its entry becomes -1 even though cell 3 is on the board, so a
            // missing arrow and an edge read the same.
            card.Arrows[1] = 0;
            s = rules.Arrow_to_Space(card);
            for (int a = 0; a < 8; a++) cells[a] = s[a, 0];
            Assert.Equal(new int[] { 2, -1, -1, -1, -1, 11, 10, 6 }, cells);
            Assert.Equal(1, s[5, 1]);
        }
    }

    [Collection("Game")]
    public class DuelFlashTests
    {
        static DuelFlashTests() { new PreLoader(); }

        /// <summary>
        /// Calls flash with steps 0, 1, 2 and so on until it returns true, and returns that step;
        /// the cap of 50 ends the loop if it never does.
        /// </summary>
        static int LastFrame(Func<int, bool> flash)
        {
            int step = 0;
            while (!flash(step) && step < 50) step++;
            return step;
        }

        /// <summary>
        /// Duel turns the card on frame 7 (flip), 6 (duel loser) or 5 (combo) and waits for true,
        /// in the level-up flash with a blocking loop.
        /// </summary>
        [Fact]
        public void FlashesEndAfterTheFrameTheCardTurnsOn()
        {
            DuelItems d = new DuelItems();
            // Load comes before any Flash_Image call, and Dispose ends the test.
            d.Load();
            Bitmap card = new Bitmap(84, 102);
            Graphics g = Graphics.FromImage(card);
            // The level-up overload ends on step 11 when its flag is true and on step 10 when
            // false. The other overload, given 7 as its last argument, ends on step 9.
            Assert.Equal(11, LastFrame(s => d.Flash_Image(g, card, true, s)));
            Assert.Equal(10, LastFrame(s => d.Flash_Image(g, card, false, s)));
            Assert.Equal(9, LastFrame(s => d.Flash_Image(g, card, s, 7)));
            d.Dispose();
        }
    }
}
