using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Tetra_Master.Settings;
using Xunit;

namespace Tetra_Master.Tests
{
    /// <summary>
    /// Duel setup as Main joins it: WagerSelection hands Main.Queue[0] on to CardSelection, which
    /// fills the player's five cards. Taps go through the forms' own mouse handlers.
    /// </summary>
    [Collection("Game")]
    public class WagerSelectionTests : IDisposable
    {
        static WagerSelectionTests()
        {
            new PreLoader();
        }

        public WagerSelectionTests()
        {
            Main.Queue.Clear();
            Main.UserProfile = new int[8];
            Main.UserProfile[1] = 2;
        }

        public void Dispose()
        {
            List<Form> open = new List<Form>();
            foreach (Form f in Application.OpenForms)
                if (f is WagerSelection || f is CardSelection || f is Duel)
                    open.Add(f);
            foreach (Form f in open)
                f.Close();
            Main.Queue.Clear();
            Main.Choices.Clear();
        }

        static void Mouse(Form f, string on, int x, int y)
        {
            typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(f, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        static void Tap(Form f, int x, int y)
        {
            Mouse(f, "OnMouseDown", x, y);
            Mouse(f, "OnMouseUp", x, y);
        }

        /// <summary>
        /// Money wager of 200, opponent panel 4 (middle), Yes.
        /// </summary>
        static WagerSelection MoneyDuel(int money)
        {
            Main.UserProfile[2] = money;
            WagerSelection w = new WagerSelection();
            w.Show();
            Tap(w, 350, 300); // Money
            Tap(w, 500, 240); // More: 200
            Tap(w, 330, 350); // OK
            Tap(w, 400, 290); // panel 4
            Tap(w, 320, 320); // Yes
            return w;
        }

        static T Open<T>() where T : Form
        {
            foreach (Form f in Application.OpenForms)
                if (f is T && !f.IsDisposed) return (T)f;
            return null;
        }

        [Fact]
        public void ConfirmedSetupHandsOnTheDuelAndOpensCardSelection()
        {
            MoneyDuel(200);

            Assert.Equal(new[] { 0 }, new List<int>(Main.Queue.Keys).ToArray());
            DuelChoices d = Main.Queue[0];
            Assert.Same(Main.Choices[4], d);
            Assert.Equal(2, d.wager_type);
            Assert.Equal(200, d.wager_amount);
            Assert.Empty(d.y_cards);
            Assert.InRange(d.skill, 0, 2); // panel 4: the row at the player's level, 2
            for (int k = 0; k < 5; k++)
            {
                BattleCard c = d.e_cards[k];
                Assert.Equal(8, c.Arrows.Length);
                Assert.Equal(4, c.Stats.Length);
                Assert.Equal(1, c.Ownership);
                Assert.Equal(-1, c.GridPlace);
                Assert.Equal(new DrawWindow().XP_to_RStat(c.PowerXP), c.Stats[0]);
            }
            Assert.NotNull(Open<CardSelection>());
            Assert.Null(Open<WagerSelection>());

            // A save after the duel writes this entry as IO reads it back.
            string block = (string)typeof(IO).GetMethod("BlockS", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new IO(), new object[] { true, -1 });
            Assert.Contains("<eid>" + d.User_idS + "</eid><sts>" + d.skill + ",2,200,0.0</sts>", block);
        }

        [Fact]
        public void MoneyWagerAboveThePlayersMoneyIsRefused()
        {
            WagerSelection w = MoneyDuel(150);
            Assert.Empty(Main.Queue);
            Assert.Null(Open<CardSelection>());

            Tap(w, 290, 240); // Less: 100
            Tap(w, 330, 350); // OK
            Tap(w, 400, 290);
            Tap(w, 320, 320);
            Assert.Equal(100, Main.Queue[0].wager_amount);
        }

        [Fact]
        public void MenuGoesBackFromCardSelectionToSetupAndThenToMain()
        {
            MoneyDuel(500);
            Tap(Open<CardSelection>(), 50, 30);
            Assert.Empty(Main.Queue);
            Assert.Null(Open<CardSelection>());

            WagerSelection w = Open<WagerSelection>();
            Tap(w, 700, 30);
            Assert.True(w.IsDisposed);
            Assert.Empty(Main.Queue);
        }

        static void Pump()
        {
            for (int i = 0; i < 15; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Shows the type on the grid, opens its list from the big card, then double-taps the
        /// list row; the snap timer runs between the taps as it does on the device.
        /// </summary>
        static void AddCard(CardSelection s, int face, int row)
        {
            int x = 87 + 30 * (face / 10), y = 146 + 30 * (face % 10);
            if (row == 0)
            {
                Tap(s, x, y);
                Tap(s, x, y + 24); // the gap under the cell picks no type
                Tap(s, 460, 350);
            }
            Tap(s, 460, 170 + 108 * row);
            Pump();
            Tap(s, 460, 170 + 108 * row);
            Pump();
        }

        [Fact]
        public void FiveCardsChosenFillTheHandFromUserCards()
        {
            Main.UserCards = new Dictionary<int, CardData>();
            Main.CardGrid = new int[100];
            int[] faces = { 12, 0, 7, 0, 33 };
            for (int k = 0; k < 5; k++)
            {
                Main.UserCards.Add(k, new CardData(faces[k], new int[4], new int[8], k, 0, 0));
                Main.CardGrid[faces[k]]++;
            }
            MoneyDuel(500);
            CardSelection s = Open<CardSelection>();

            AddCard(s, 0, 0);
            AddCard(s, 0, 1);
            AddCard(s, 7, 0);
            AddCard(s, 12, 0);
            AddCard(s, 33, 0);
            Tap(s, 440, 290); // No, then a double tap on hand slot 1 takes its card out
            Tap(s, 630, 100);
            Tap(s, 630, 100);
            AddCard(s, 0, 0); // back into slot 1: a card still in the hand would come out instead
            Tap(s, 340, 290); // Yes

            Dictionary<int, BattleCard> hand = Main.Queue[0].y_cards;
            Assert.Equal(new[] { 1, 3, 2, 0, 4 }, new[] { hand[0].Main_DeckNumber, hand[1].Main_DeckNumber,
                hand[2].Main_DeckNumber, hand[3].Main_DeckNumber, hand[4].Main_DeckNumber });
            for (int k = 0; k < 5; k++)
            {
                Assert.Equal(Main.UserCards[hand[k].Main_DeckNumber].CardFace, hand[k].CardFace);
                Assert.Equal(hand[k].Main_DeckNumber, hand[k].PowerXP);
                Assert.Equal(0, hand[k].Ownership);
            }
        }

        /// <summary>
        /// Drags the list of five copies up 70 pixels, then 30: the first slides on to the next
        /// row, the second slides back, and no frame is drawn past a full row.
        /// </summary>
        [Fact]
        public void DraggedListSnapsToARow()
        {
            Main.UserCards = new Dictionary<int, CardData>();
            Main.CardGrid = new int[100];
            for (int k = 0; k < 5; k++)
                Main.UserCards.Add(k, new CardData(0, new int[4], new int[8], k, 0, 0));
            Main.CardGrid[0] = 5;
            MoneyDuel(500);
            CardSelection s = Open<CardSelection>();
            Tap(s, 87, 146);
            Tap(s, 460, 350);

            const BindingFlags NP = BindingFlags.NonPublic | BindingFlags.Instance;
            FieldInfo offset = typeof(CardSelection).GetField("moved_ammount", NP);
            foreach (int y in new[] { 330, 370 })
            {
                Mouse(s, "OnMouseDown", 460, 400);
                Mouse(s, "OnMouseMove", 460, y);
                Mouse(s, "OnMouseUp", 460, y);
                while (((System.Windows.Forms.Timer)typeof(CardSelection).GetField("Selection_Snap", NP).GetValue(s)).Enabled)
                {
                    typeof(CardSelection).GetMethod("Selection_Snap_Tick", NP).Invoke(s, new object[] { s, EventArgs.Empty });
                    Assert.InRange((int)offset.GetValue(s), -108, 0);
                }
            }
            Assert.Equal(0, (int)offset.GetValue(s));
            Assert.Equal(1, (int)typeof(CardSelection).GetField("choiceint", NP).GetValue(s));
        }
    }
}
