/*
 * Keeps the game's settings, purchase flags and play counters as static properties backed by
 * Storage text entries. Initialize reads each key, uses a default when the key is missing, and
 * then saves everything straight back. Save changes only Storage's in-memory values. Of these
 * methods only Reset, PlayerFBLiked and PlayerRated also call Storage.Flush to write the file.
 */
using System;
using System.Globalization;

namespace LogoQuiz3DAndroid
{
    /// <summary>
    /// Settings, purchases and play counters, kept in Storage. Initialize loads them, Save writes
    /// them back; callers flush Storage when they need them on disk.
    /// </summary>
    public static class Config
    {
        public static bool IsDev
        {
            get { return false; }
        }

        /// <summary>
        /// False until a purchase of the full version sets it.
        /// </summary>
        public static bool IsFullVersion { get; set; }
        /// <summary>
        /// Each property from here on is stored under a key equal to its own name, except the
        /// scroll positions and TotalTitlesCompleted.
        /// </summary>
        public static bool IsAdRemoved { get; set; }
        public static bool HasRated { get; set; }
        public static bool HasLikedFB { get; set; }
        public static string PlayerName { get; set; }
        public static string InstallDate { get; set; }

        /// <summary>
        /// Initialize and Save leave these two out, so they hold only what is set during the
        /// current run and start at 0.
        /// </summary>
        public static int LevelScrollPositionX { get; set; }
        public static int LevelScrollPositionY { get; set; }

        /// <summary>
        /// Read from LevelHandler on every access and never stored here.
        /// </summary>
        public static int TotalTitlesCompleted
        {
            get { return LevelHandler.TotalCompleted; }
        }

        public static int TotalPurchasedCoins { get; set; }
        public static int TotalInAppPurchase1 { get; set; }
        public static int TotalInAppPurchase2 { get; set; }
        public static int TotalInAppPurchase3 { get; set; }
        public static int TotalInAppPurchase4 { get; set; }
        public static int FalseTitlesEntered { get; set; }
        public static int AlmostTitlesEntered { get; set; }
        public static int TotalCoinsEarned { get; set; }
        public static int TotalCoinsSpent { get; set; }
        public static int TotalHintsUsed { get; set; }
        public static int InGameBannerClicked { get; set; }
        public static int MoreGamesBannerClicked { get; set; }
        public static int TotalGameTime { get; set; }

        /// <summary>
        /// Loads every value; a first run gets the defaults and today's date as InstallDate.
        /// </summary>
        public static void Initialize(int totalTitles)
        {
            IsFullVersion = LoadBool("IsFullVersion");
            IsAdRemoved = LoadBool("IsAdRemoved");
            HasRated = LoadBool("HasRated");
            HasLikedFB = LoadBool("HasLikedFB");
            // The default applies only to a missing key; a saved empty name stays empty.
            PlayerName = Storage.LoadInfo("PlayerName") ?? "Player";
            // Once this first-run date reaches the file it is loaded back and never recomputed.
            InstallDate = Storage.LoadInfo("InstallDate") ?? DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            TotalPurchasedCoins = LoadInt("TotalPurchasedCoins");
            TotalInAppPurchase1 = LoadInt("TotalInAppPurchase1");
            TotalInAppPurchase2 = LoadInt("TotalInAppPurchase2");
            TotalInAppPurchase3 = LoadInt("TotalInAppPurchase3");
            TotalInAppPurchase4 = LoadInt("TotalInAppPurchase4");
            FalseTitlesEntered = LoadInt("FalseTitlesEntered");
            AlmostTitlesEntered = LoadInt("AlmostTitlesEntered");
            TotalCoinsEarned = LoadInt("TotalCoinsEarned");
            TotalCoinsSpent = LoadInt("TotalCoinsSpent");
            TotalHintsUsed = LoadInt("TotalHintsUsed");
            InGameBannerClicked = LoadInt("InGameBannerClicked");
            MoreGamesBannerClicked = LoadInt("MoreGamesBannerClicked");
            TotalGameTime = LoadInt("TotalGameTime");
            // Saving right away puts the defaults above into Storage, so later reads in this run
            // see the same InstallDate.
            Save();
        }

        /// <summary>
        /// Bools are written as "True" or "False" and integers as invariant digits, the forms
        /// LoadBool and LoadInt parse back.
        /// </summary>
        public static void Save()
        {
            Storage.SaveInfo("IsFullVersion", IsFullVersion.ToString());
            Storage.SaveInfo("IsAdRemoved", IsAdRemoved.ToString());
            Storage.SaveInfo("HasRated", HasRated.ToString());
            Storage.SaveInfo("HasLikedFB", HasLikedFB.ToString());
            Storage.SaveInfo("PlayerName", PlayerName);
            Storage.SaveInfo("InstallDate", InstallDate);
            SaveInt("TotalPurchasedCoins", TotalPurchasedCoins);
            SaveInt("TotalInAppPurchase1", TotalInAppPurchase1);
            SaveInt("TotalInAppPurchase2", TotalInAppPurchase2);
            SaveInt("TotalInAppPurchase3", TotalInAppPurchase3);
            SaveInt("TotalInAppPurchase4", TotalInAppPurchase4);
            SaveInt("FalseTitlesEntered", FalseTitlesEntered);
            SaveInt("AlmostTitlesEntered", AlmostTitlesEntered);
            SaveInt("TotalCoinsEarned", TotalCoinsEarned);
            SaveInt("TotalCoinsSpent", TotalCoinsSpent);
            SaveInt("TotalHintsUsed", TotalHintsUsed);
            SaveInt("InGameBannerClicked", InGameBannerClicked);
            SaveInt("MoreGamesBannerClicked", MoreGamesBannerClicked);
            SaveInt("TotalGameTime", TotalGameTime);
        }

        /// <summary>
        /// Clears progress, hints, coins and the play counters; purchases, the full version, the
        /// install date and the player's name stay.
        /// </summary>
        public static void Reset()
        {
            // Flush follows Save so the cleared values reach the file at once and a restart does
            // not bring them back.
            LevelHandler.ResetStats();
            PlayerHandler.Instance.Reset();
            FalseTitlesEntered = 0;
            AlmostTitlesEntered = 0;
            TotalCoinsEarned = 0;
            TotalCoinsSpent = 0;
            TotalHintsUsed = 0;
            InGameBannerClicked = 0;
            MoreGamesBannerClicked = 0;
            TotalGameTime = 0;
            Save();
            Storage.Flush();
        }

        public static void PlayerFBLiked()
        {
            // Flushing at once puts the flag on disk even if no later save happens.
            HasLikedFB = true;
            Save();
            Storage.Flush();
        }

        public static void PlayerRated()
        {
            HasRated = true;
            Save();
            Storage.Flush();
        }

        private static bool LoadBool(string key)
        {
            // A missing key reads as false; stored text other than true or false in any case makes
            // Convert.ToBoolean throw FormatException.
            return Convert.ToBoolean(Storage.LoadInfo(key) ?? "False");
        }

        private static int LoadInt(string key)
        {
            // A missing key reads as 0; non-numeric text throws FormatException, and a value
            // beyond int range such as "3000000000" throws OverflowException.
            return Convert.ToInt32(Storage.LoadInfo(key) ?? "0", CultureInfo.InvariantCulture);
        }

        private static void SaveInt(string key, int value)
        {
            Storage.SaveInfo(key, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
