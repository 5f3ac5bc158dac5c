/*
 * Keeps the card fields it shares with BattleCard: face, stats, arrows and the three XP values. It
 * leaves out the _p values, ownership, deck and grid data. It is filled through the properties,
 * through SetData (which the six-argument constructor calls), or through Import from a BattleCard.
 */
namespace Tetra_Master.Settings
{
    public sealed class CardData
    {
        public CardData() { }

        private int cCardFace;
        private int[] cStats;
        private int[] cArrows;
        private int cPowerXP;
        private int cPhysXP;
        private int cMagXP;

        public int CardFace
        {
            get { return cCardFace; }
            set { cCardFace = value; }
        }

        public int[] Stats
        {
            get { return cStats; }
            set { cStats = value; }
        }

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

        public CardData(int dFace, int[] dStats, int[] dArrows, int dPower, int dPhys, int dMag) 
        {
            SetData(dFace,dStats,dArrows,dPower,dPhys,dMag);
        }

        /// <summary>
        /// Takes stats before arrows, the reverse of the order BattleCard.SetData uses.
        /// </summary>
        public void SetData(int dFace, int[] dStats, int[] dArrows, int dPower, int dPhys, int dMag)
        {
            cCardFace = dFace;
            cStats = dStats;
            cArrows = dArrows;
            cPowerXP = dPower;
            cPhysXP = dPhys;
            cMagXP = dMag;
        }

        /// <summary>
        /// Stats and Arrows are copied as references, so changing an element through either object
        /// changes it in both. A null card throws NullReferenceException.
        /// </summary>
        public void Import(BattleCard card)
        {
            cCardFace = card.CardFace;
            cStats = card.Stats;
            cArrows = card.Arrows;
            cPowerXP = card.PowerXP;
            cPhysXP = card.PhysXP;
            cMagXP = card.MagXP;
        }
    }
}
