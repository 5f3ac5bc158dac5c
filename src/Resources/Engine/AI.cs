/*
 * Tallies which side owns the cards placed on the board: background stores the grid and both card
 * dictionaries passed in, then counts placed cards from each dictionary into a two-slot score by
 * their Ownership value.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Tetra_Master.Settings;

namespace Tetra_Master.Resources.Engine
{
    public class AI
    {
        string[] Grid_Objects = new string[16];
        Dictionary<int, BattleCard> ECards = new Dictionary<int, BattleCard>();
        Dictionary<int, BattleCard> YCards = new Dictionary<int, BattleCard>();
        /// <summary>
        /// Index 0 counts placed cards with Ownership 0 and index 1 those with Ownership 1.
        /// </summary>
        int[] score = new int[2];
        public AI()
        {
        }

        /// <summary>
        /// Both dictionaries must hold keys 0 to 4, or the lookups throw KeyNotFoundException.
        /// </summary>
        public void background(string[] grid_objectsT, Dictionary<int, BattleCard> e_cards, Dictionary<int, BattleCard> y_cards)
        {
            Grid_Objects = grid_objectsT;
            ECards = e_cards;
            YCards = y_cards;
            for (int i = 0; i < 5; i++)
            {
                // A GridPlace of -1 leaves the card uncounted.
                if (ECards[i].GridPlace != -1)
                {
                    // Ownership values other than 0 or 1 add to neither score.
                    if (ECards[i].Ownership == 0)
                    {
                        score[0] += 1;
                    }
                    if (ECards[i].Ownership == 1)
                    {
                        score[1] += 1;
                    }
                }
                if (YCards[i].GridPlace != -1)
                {
                    if (YCards[i].Ownership == 0)
                    {
                        score[0] += 1;
                    }
                    if (YCards[i].Ownership == 1)
                    {
                        score[1] += 1;
                    }
                }
            }
        }
    }
}
