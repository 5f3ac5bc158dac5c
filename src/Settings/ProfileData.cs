/*
 * Holds one loaded player profile as plain data: profile number and requirement, date-time
 * strings, username, settings and profile integer arrays, a per-face card grid, owned cards keyed
 * by int and a queue of DuelChoices. The properties only read and write their backing fields, with
 * no checks. Arrays and dictionaries are handed over by reference, so a caller that changes a
 * returned array or dictionary changes the profile itself.
 */
using System.Collections.Generic;

namespace Tetra_Master.Settings
{
    public sealed class ProfileData
    {
        private int _ProfileNum;
        private int _ProfileReq;
        private string[] _DateaTime;
        private string _UserName;
        /// <summary>
        /// Starts as 100 zeroed entries, so CardGrid is not null on a new profile; the other arrays
        /// stay null until they are set.
        /// </summary>
        private int[] _CardGrid = new int[100];
        private int[] _GameSettings;
        private int[] _UserProfile;

        /// <summary>
        /// Starts empty rather than null, so UserCards can be read before any load.
        /// </summary>
        private Dictionary<int, CardData> _UserCards = new Dictionary<int, CardData>();

        /// <summary>
        /// A public field rather than a property, so callers can replace or change it directly.
        /// </summary>
        public Dictionary<int, DuelChoices> Queue = new Dictionary<int, DuelChoices>();

        //loaded Data
        public int ProfileNumber
        {
            get
            {
                return _ProfileNum;
            }
            set
            {
                _ProfileNum = value;
            }
        }
        public int ProfileReqirement
        {
            get
            {
                return _ProfileReq;
            }
            set
            {
                _ProfileReq = value;
            }
        }
        public string[] DateTime
        {
            get
            {
                return _DateaTime;
            }
            set
            {
                _DateaTime = value;
            }
        }
        public string Username
        {
            get
            {
                return _UserName;
            }
            set
            {
                _UserName = value;
            }
        }
        public int[] GameSettings
        {
            get
            {
                return _GameSettings;
            }
            set
            {
                _GameSettings = value;
            }
        }
        public int[] UserProfile
        {
            get
            {
                return _UserProfile;
            }
            set
            {
                _UserProfile = value;
            }
        }
        public int[] CardGrid
        {
            get
            {
                return _CardGrid;
            }
            set
            {
                _CardGrid = value;
            }
        }
        public Dictionary<int, CardData> UserCards
        {
            get
            {
                return _UserCards;
            }
            set
            {
                _UserCards = value;
            }
        }
    }
}
