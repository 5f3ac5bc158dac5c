/*
 * Holds one card's duel state: face, arrows, stats, three XP values with three matching _p values,
 * ownership, deck numbers and a grid position. Values are set one at a time through the
 * properties, or all at once through SetData, which the constructors with arguments call. The two
 * SetData overloads differ only in whether Main_DeckNumber is also written. Arrays are stored by
 * reference, so the caller and the card share the same array objects.
 */
namespace Tetra_Master.Settings
{
    public sealed class BattleCard
    {
        private int cCardFace;
        /// <summary>
        /// Main_DeckNumber reads this field and DeckNumber reads cDeckNumber, so they are separate
        /// values; only the ten-argument SetData writes this one.
        /// </summary>
        private int deck_number;
        private int cPowerXP;
        private int cPhysXP;
        private int cMagXP;
        private int cPowerXP_p;
        private int cPhysXP_p;
        private int cMagXP_p;
        private int cOwnership;
        private int cBattleDeck;
        private int cDeckNumber;
        private int cGridPlace;

        public int CardFace
        {
            get { return cCardFace; }
            set { cCardFace = value; }
        }

        public int Main_DeckNumber
        {
            get { return deck_number; }
            set { deck_number = value; }
        }

        private int[] cStats;
        public int[] Stats
        {
            get { return cStats; }
            set { cStats = value; }
        }

        private int[] cArrows;
        public int[] Arrows
        {
            get { return cArrows; }
            set { cArrows = value; }
        }

        public int PowerXP
        {
            get { return cPowerXP; }
            set { cPowerXP = value; }
        }

        public int PhysXP
        {
            get { return cPhysXP; }
            set { cPhysXP = value; }
        }

        public int MagXP
        {
            get { return cMagXP; }
            set { cMagXP = value; }
        }

        public int PowerXP_p
        {
            get { return cPowerXP_p; }
            set { cPowerXP_p = value; }
        }

        public int PhysXP_p
        {
            get { return cPhysXP_p; }
            set { cPhysXP_p = value; }
        }

        public int MagXP_p
        {
            get { return cMagXP_p; }
            set { cMagXP_p = value; }
        }

        public int Ownership
        {
            get { return cOwnership; }
            set { cOwnership = value; }
        }

        public int BattleDeck
        {
            get { return cBattleDeck; }
            set { cBattleDeck = value; }
        }

        public int DeckNumber
        {
            get { return cDeckNumber; }
            set { cDeckNumber = value; }
        }

        public int GridPlace
        {
            get { return cGridPlace; }
            set { cGridPlace = value; }
        }

        /// <summary>
        /// GridPlace starts at -1, not the int default of 0; the three _p assignments repeat the
        /// default 0, and Stats and Arrows stay null until set.
        /// </summary>
        public BattleCard() { cPowerXP_p = 0; cPhysXP_p = 0; cMagXP_p = 0; cGridPlace = -1;}

        /// <summary>
        /// Main_DeckNumber stays 0 here, and GridPlace takes GP instead of -1.
        /// </summary>
        public BattleCard(int dFace, int[] dArrows, int[] dStats, int[] dXP, int[] dXPp, int dOwn, int BDS, int BD_n, int GP) 
        {
            SetData(dFace, dArrows, dStats, dXP, dXPp, dOwn, BDS, BD_n, GP);
        }

        /// <summary>
        /// dXP and dXPp are each read at indices 0, 1 and 2 in Power, Phys, Mag order, so each
        /// needs at least three elements. If an array is shorter, IndexOutOfRangeException is
        /// thrown after face, arrows and stats are already assigned; a null array throws
        /// NullReferenceException.
        /// </summary>
        public void SetData(int dFace, int[] dArrows, int[] dStats, int[] dXP, int[] dXPp, int dOwn, int BDS, int BD_n, int GP)
        {
            cCardFace = dFace; cArrows = dArrows; cStats = dStats;
            cPowerXP = dXP[0]; 
            cPhysXP = dXP[1]; 
            cMagXP = dXP[2]; 
            cPowerXP_p = dXPp[0]; 
            cPhysXP_p = dXPp[1]; 
            cMagXP_p = dXPp[2]; 
            cOwnership = dOwn; 
            cBattleDeck = BDS; 
            cDeckNumber = BD_n; 
            cGridPlace = GP;
        }

        public BattleCard(int dFace, int deck_num, int[] dArrows, int[] dStats, int[] dXP, int[] dXPp, int dOwn, int BDS, int BD_n, int GP)
        {
            SetData(dFace, deck_num, dArrows, dStats, dXP, dXPp, dOwn, BDS, BD_n, GP);
        }

        /// <summary>
        /// Does the same as the nine-argument overload and also stores deck_num in Main_DeckNumber.
        /// </summary>
        public void SetData(int dFace, int deck_num, int[] dArrows, int[] dStats, int[] dXP, int[] dXPp, int dOwn, int BDS, int BD_n, int GP)
        {
            cCardFace = dFace; deck_number = deck_num; cArrows = dArrows; cStats = dStats;
            cPowerXP = dXP[0];
            cPhysXP = dXP[1];
            cMagXP = dXP[2];
            cPowerXP_p = dXPp[0];
            cPhysXP_p = dXPp[1];
            cMagXP_p = dXPp[2];
            cOwnership = dOwn;
            cBattleDeck = BDS;
            cDeckNumber = BD_n;
            cGridPlace = GP;
        }
    }
}
