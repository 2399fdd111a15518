/*
 * Keeps one shared instance that turns each game event into one log line. Each public method
 * passes a fixed event name and its arguments to Track, which writes the name and then the
 * arguments joined by commas. GetIns creates the instance on first use, so callers never construct
 * it. The logged name is a separate string literal in each method, so renaming a method leaves its
 * logged name unchanged.
 */
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Analytics events. No analytics service is linked, so every event is written to the log.
    /// </summary>
    public class TrackingManager
    {
        /// <summary>
        /// Null until the first GetIns call, then shared by every caller.
        /// </summary>
        static TrackingManager g_tracking = null;

        /// <summary>
        /// Creates the instance on the first call only; later calls return the same object.
        /// </summary>
        public static TrackingManager GetIns()
        {
            if (g_tracking == null)
            {
                g_tracking = new TrackingManager();
            }
            return g_tracking;
        }

        /// <summary>
        /// Private, so events reach the log only through the named methods below. For example,
        /// GetGun("g1", 2, 0, "shop") logs "Tracking GetGun: g1, 2, 0, shop", and a null argument
        /// is written as an empty field.
        /// </summary>
        void Track(string evt, params object[] values)
        {
            Debug.Log("Tracking " + evt + ": " + string.Join(", ", values));
        }

        public void StartLevel(string level) { Track("StartLevel", level); }
        public void ClearLevel(string level) { Track("ClearLevel", level); }
        public void FaildLevel(string level) { Track("FaildLevel", level); }
        public void LevelScore(string level, int stars) { Track("LevelScore", level, stars); }
        public void ChallengeClearLevel(int level) { Track("ChallengeClearLevel", level); }
        public void TutorialStep(string phase, int step) { Track("TutorialStep", phase, step); }
        public void PlayerLevelUp(int level) { Track("PlayerLevelUp", level); }

        /// <summary>
        /// Currency events log the amount before its source or reason.
        /// </summary>
        public void GetGold(int num, string source) { Track("GetGold", num, source); }
        public void GetGem(int num, string source) { Track("GetGem", num, source); }
        public void UseGold(int num, string reason) { Track("UseGold", num, reason); }
        public void UseGem(int num, string reason) { Track("UseGem", num, reason); }

        public void BuyActor(string actorID) { Track("BuyActor", actorID); }
        public void ChooseActor(string actorID) { Track("ChooseActor", actorID); }
        public void TryActor(string actorID) { Track("TryActor", actorID); }

        /// <summary>
        /// Gun events log the id, then base and star level, then a fourth field: the source for
        /// GetGun, a gunLevel string for the others.
        /// </summary>
        public void GetGun(string gunID, int baseLevel, int starLevel, string source) { Track("GetGun", gunID, baseLevel, starLevel, source); }
        public void UpgradeGun(string gunID, int baseLevel, int starLevel, string gunLevel) { Track("UpgradeGun", gunID, baseLevel, starLevel, gunLevel); }
        public void EquepGun(string gunID, int baseLevel, int starLevel, string gunLevel) { Track("EquepGun", gunID, baseLevel, starLevel, gunLevel); }
        public void SellGun(string gunID, int baseLevel, int starLevel, string gunLevel) { Track("SellGun", gunID, baseLevel, starLevel, gunLevel); }
        public void SwapGun(string gunID, int baseLevel, int starLevel, string gunLevel) { Track("SwapGun", gunID, baseLevel, starLevel, gunLevel); }

        public void UpgradeTalent(string name, int level) { Track("UpgradeTalent", name, level); }
        public void Lottery(int matches, int lotteryLevel) { Track("Lottery", matches, lotteryLevel); }
        public void RefreshShop(string how) { Track("RefreshShop", how); }
        public void WatchVidio(string place, int state) { Track("WatchVidio", place, state); }
    }
}
