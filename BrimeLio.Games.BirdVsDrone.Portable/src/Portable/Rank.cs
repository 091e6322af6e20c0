/*
 * Holds a table of ranks ordered by ascending XP threshold. It answers two questions: which rank a
 * given XP has earned, and which rank comes next. The table is built on first access and shared by
 * all callers.
 */
using System;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
    public class Rank
    {
        private static Rank[] _allRanks;
        public static Rank[] AllRanks
        {
            get
            {
                if (_allRanks == null)
                {
                    // The entries must stay in ascending XPRequired order, because both lookups
                    // depend on it. The last two entries have the same threshold and title, so a
                    // lookup finds the same rank at either index.
                    _allRanks = new Rank[] {
                         new Rank
                         { 
                             XPRequired = 0,
                             Title = "rookie"
                         },
                           new Rank
                         { 
                             XPRequired = 150,
                             Title = "flying officer"
                         },
                            new Rank
                         { 
                            XPRequired = 600,
                             Title = "lieutenant"
                         },
                              new Rank
                         { 
                                 XPRequired = 1000,
                                 Title = "squadron leader"
                         },
                               new Rank
                         { 
                                  XPRequired = 2000,
                                  Title = "wing commander"
                         },
                               new Rank
                         { 
                                  XPRequired = 3500,
                                  Title = "air commodore"
                         },
                               new Rank
                         { 
                                  XPRequired = 3500,
                                  Title = "air commodore"
                         }
                    };
                }
                return _allRanks;
            }
        }
        public int XPRequired { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Scans from the highest threshold down and returns the first one reached. For example, xp
        /// 700 skips 3500, 2000 and 1000, then stops at lieutenant (600).
        /// </summary>
        public static Rank GetRankForXP(int xp)
        {
            for (int x = AllRanks.Length - 1; x >= 0; x--)
            {
                if (xp >= AllRanks[x].XPRequired)
                {
                    return AllRanks[x];
                }
            }
            // This is reached only for negative xp, because the first rank requires 0.
            throw new ArgumentException();
        }
        /// <summary>
        /// Returns the first rank whose threshold is strictly above xp. For example, xp 700 gives
        /// squadron leader (1000), and xp 600 also gives squadron leader, because the rank at
        /// exactly 600 is already held.
        /// </summary>
        public static Rank NextRankForXP(int xp)
        {
            for (int x = 0; x < AllRanks.Length; x++)
            {
                if (xp < AllRanks[x].XPRequired)
                {
                    return AllRanks[x];
                }
            }
            // For xp of 3500 or more, no threshold is higher, so a fresh sentinel rank is returned
            // each call with an unreachable threshold.
            return new Rank { XPRequired = int.MaxValue, Title = "Maxed Out!" };
        }
    }
}
