/*
 * Gathers one duel's settings and state in public fields, and keeps the user id in both int and
 * string form.
 */
using System.Collections.Generic;

namespace Tetra_Master.Settings
{
    public sealed class DuelChoices
    {
        public double skill;
        public string[] grid_objects = new string[16];
        public int[] spool = new int[2];
        public int wager_type;
        /// <summary>
        /// The 5 is only an initial capacity, not a limit on the number of entries.
        /// </summary>
        public Dictionary<int, BattleCard> e_cards = new Dictionary<int, BattleCard>(5);
        public Dictionary<int, BattleCard> y_cards = new Dictionary<int, BattleCard>(5);
        public int[,] bricks = new int[6, 2];
        public Dictionary<int, DuelLog> Log = new Dictionary<int, DuelLog>();
        public int wager_amount;
        private int user_id;
        public int User_id
        {
            get { return user_id; }
            set { user_id = value; user_ids = user_id.ToString(); }
        }
        
        private string user_ids;
        /// <summary>
        /// Each setter also updates the other backing field. Text that int.Parse rejects throws
        /// after user_ids is already assigned, so user_id keeps its old value.
        /// </summary>
        public string User_idS
        {
            get { return user_ids; }
            set { user_ids = value; user_id = int.Parse(user_ids); }
        }
        private int r_level;
        private int Remember_level
        {
            get { return r_level; }
            set { r_level = value; }
        }
    }
}
