/*
 * Loads quiz levels and their logos from XML streams into the static Levels list. It restores each
 * level's open state and each logo's hint and completion flags from Storage, and writes defaults
 * for keys not yet stored: "False", or "True" for opening levels 0 and 6. Initialize must run
 * before the other members, since most of them read Levels. Levels form packages of six
 * consecutive entries, so package p covers indexes p*6 to p*6+5. In-memory changes reach Storage
 * only through Save, which MarkMovieResolved, UnlockLevel and ResetStats call themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Util;
using Microsoft.AppCenter.Analytics;

namespace LogoQuiz3DAndroid
{
    public static class LevelHandler
    {
        /// <summary>
        /// Each file in Initialize replaces this document, so it ends up holding the last one
        /// loaded.
        /// </summary>
        private static XDocument _xml;

        private static int _totalCompleted;

        /// <summary>
        /// Package index read by HasNewLevelBeenUnlocked; package 1, for example, means levels 6 to
        /// 11.
        /// </summary>
        public static int SelectedPackage { get; set; }

        public static List<Level> Levels { get; set; }

        /// <summary>
        /// Every read recomputes the sum of the levels' NumCompleted, so it follows the counters
        /// last set by RecomputeFinishedLevels rather than the logos' flags directly.
        /// </summary>
        public static int TotalCompleted
        {
            get { ComputeTotalCompletedTitles();
        return _totalCompleted; }
            private set { _totalCompleted = value; }
        }

        /// <summary>
        /// Level numbers keep counting across files while logo IDs restart at 0 in each level, and
        /// both go into the Storage keys, so reordering files or levels changes which saved
        /// progress each level receives.
        /// </summary>
        public static void Initialize(List<Stream> files)
        {
            var levelNumber = 0;

            TotalCompleted = 0;
            Levels = new List<Level>();

            foreach(var file in files)
            {
                _xml = XDocument.Load(file);
                var levels =_xml.Descendants("level");

                foreach (var xLevel in levels)
                {
                    Level level = new Level();
                    level.Name = (string) xLevel.Attribute("name");

                    // A missing needed attribute casts to a null string, which Convert.ToInt32
                    // turns into 0.
                    level.Needed = Convert.ToInt32((string)xLevel.Attribute("needed"));
                    level.Logos = new List<Logo>();
                    level.NumLevel = levelNumber;

                    var keyLevelOpen = "LevelOpen" + levelNumber;

                    var levelOpen = Storage.LoadInfo(keyLevelOpen);

                    if (levelOpen == null)
                    {
                        // On a first run only levels 0 and 6, the first level of each of the first
                        // two packages, start open; the choice is saved at once so later runs read
                        // it back.
                        if (levelNumber == 0 || levelNumber == 6)
                        {
                            level.Open = true;
                            Storage.SaveInfo(keyLevelOpen, "True");
                        }
                        else
                        {
                            level.Open = false;
                            Storage.SaveInfo(keyLevelOpen, "False");
                        }
                    }
                    else
                    {
                        // Stored values are the "True"/"False" text this class writes;
                        // Convert.ToBoolean throws a FormatException on other text.
                        level.Open = Convert.ToBoolean(levelOpen);
                    }

                    var logos = xLevel.Descendants("logo");
                    var logoID = 0; 
                    foreach (var xLogo in logos)
                    {
                        Logo logo = new Logo();
                        logo.ID = logoID++;
                        logo.Image = xLogo.Element("image").Value;
                        logo.Hint1 = xLogo.Element("hint1").Value;
                        logo.Hint2 = xLogo.Element("hint2").Value;

                        // Each semicolon-separated part becomes one title, so "A;B" gives two
                        // titles and text without a semicolon gives a list of one.
                        var titles = xLogo.Element("title").Value.Split(';');
                        logo.Titles = new List<string>(titles);

                        //Check hints in storage
                        var keyHint1 = "Hint" + level.NumLevel + "-" + logo.ID + "-1";
                        // For level 2 and logo 5 these keys are "Hint2-5-1", "Hint2-5-2" and
                        // "HintResolve2-5"; Save builds the same strings, so both places must
                        // change together.
                        var keyHint2 = "Hint" + level.NumLevel + "-" + logo.ID + "-2";
                        var keyHintResolve = "HintResolve" + level.NumLevel + "-" + logo.ID;


                        var hint1 = Storage.LoadInfo(keyHint1);
                        var hint2 = Storage.LoadInfo(keyHint2);
                        var hintResolve = Storage.LoadInfo(keyHintResolve);

                        // All three hint flags follow one rule: an absent key is written as
                        // "False" and the flag starts closed, otherwise the stored value is
                        // parsed.
                        if (hintResolve == null)
                        {
                            Storage.SaveInfo(keyHintResolve, "False");
                            logo.HintResolveOpen = false;
                        }
                        else
                        {
                            logo.HintResolveOpen = Convert.ToBoolean(Storage.LoadInfo(keyHintResolve));
                        }

                        if (hint1 == null)
                        {
                            Storage.SaveInfo(keyHint1, "False");
                            logo.Hint1Open = false;
                        }
                        else
                        {
                            logo.Hint1Open = Convert.ToBoolean(Storage.LoadInfo(keyHint1));
                        }

                        if (hint2 == null)
                        {
                            Storage.SaveInfo(keyHint2, "False");
                            logo.Hint2Open = false;
                        }
                        else
                        {
                            logo.Hint2Open = Convert.ToBoolean(Storage.LoadInfo(keyHint2));
                        }

                        //Check if movie has been resolved
                        var keyMovie = "Movie" + level.NumLevel + "-" + logo.ID;
                        // This key, e.g. "Movie2-5", records whether the logo has been guessed and
                        // sets Completed.
                        var movie = Storage.LoadInfo(keyMovie);
                        if (movie == null)
                        {
                            Storage.SaveInfo(keyMovie, "False");
                            logo.Completed = false;
                        }
                        else
                        {
                            logo.Completed = Convert.ToBoolean(Storage.LoadInfo(keyMovie));
                        }

                        level.Logos.Add(logo);
                    }

                    Levels.Add(level);
                    levelNumber++;
                }

            }
            // Total and NumCompleted are filled here, once every level is built, from the
            // Completed flags just restored.
            foreach (var lev in Levels)
            {
                RecomputeFinishedLevels(lev);
            }
        }

        /// <summary>
        /// Takes a list index, which equals NumLevel because Initialize numbers levels in list
        /// order; the change is saved at once.
        /// </summary>
        public static void UnlockLevel(int level)
        {
            Levels[level].Open = true;
            Save();
        }

        public static bool HasNewLevelBeenUnlocked()
        {
            // Counts completed logos only in SelectedPackage but checks every level's Needed for
            // an exact match. If a level needs 10, completing the tenth title returns true; the
            // eleventh returns false unless another level needs 11. The level is not opened here,
            // and only the first match is reported to Analytics.
            var completed = GetTotalCompletedTitles(SelectedPackage);
            foreach(var level in Levels)
            {
                if (level.Needed == completed)
                {
                    Analytics.TrackEvent("App", new Dictionary<string, string> { { "Action", "Unlocked " + level.Name } });
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rewrites every level and logo key from memory using Initialize's key formats: one write
        /// per level plus four per logo.
        /// </summary>
        public static void Save()
        {
            foreach (var lvl in Levels)
            {
                Storage.SaveInfo("LevelOpen" + lvl.NumLevel, lvl.Open.ToString());
                foreach (var logo in lvl.Logos)
                {
                    var key = "Movie" + lvl.NumLevel + "-" + logo.ID;
                    Storage.SaveInfo(key, logo.Completed.ToString());

                    var key1 = "Hint" + lvl.NumLevel + "-" + logo.ID + "-1";
                    var key2 = "Hint" + lvl.NumLevel + "-" + logo.ID + "-2";
                    var keyHintResolve = "HintResolve" + lvl.NumLevel + "-" + logo.ID;

                    Storage.SaveInfo(key1, logo.Hint1Open.ToString());
                    Storage.SaveInfo(key2, logo.Hint2Open.ToString());
                    Storage.SaveInfo(keyHintResolve, logo.HintResolveOpen.ToString());


                }
            }
        }

        public static void MarkMovieResolved(int levelID, int movieID)
        {
            var levelSelection = Levels.Where(l => l.NumLevel == levelID);
            var level = levelSelection.FirstOrDefault();
            var logoSelection = level.Logos.Where(m => m.ID == movieID);
            var movie = logoSelection.FirstOrDefault();
            movie.Completed = true;
            // Refreshing the level's counters before saving keeps NumCompleted, and so
            // TotalCompleted and HasNewLevelBeenUnlocked, in step with the new flag.
            RecomputeFinishedLevels(level);
            Save();
        }

        /// <summary>
        /// Clears completion and every hint on every logo, leaves only the first level of each
        /// package (0 and 6) open, as on a first run, then writes that state through Save.
        /// </summary>
        public static void ResetStats()
        {
            foreach (var lvl in Levels)
            {
                if (lvl.NumLevel == 0 || lvl.NumLevel == 6)
                    lvl.Open = true;
                else
                    lvl.Open = false;
                foreach (var logo in lvl.Logos)
                {   
                    logo.Completed = false;
                    logo.Hint1Open = false;
                    logo.Hint2Open = false;
                    logo.HintResolveOpen = false;
                }
                lvl.NumCompleted = 0;
            }
            Save();
        }

        /// <summary>
        /// Sums each level's cached Total, which RecomputeFinishedLevels sets during Initialize.
        /// </summary>
        public static int GetTotalTitlesCount()
        {
            var count = 0;
            foreach (var level in Levels)
            {
                count += level.Total;
            }
            return count;
        }

        /// <summary>
        /// Reads the six levels starting at package*6; package 1 sums indexes 6 to 11, and a
        /// package with fewer than six loaded levels throws ArgumentOutOfRangeException.
        /// </summary>
        public static int GetTotalTitlesCount(int package)
        {
            var count = 0;
            for (var i = 0; i < 6; i++)
            {
                var level = i + (package*6);
                count += Levels[level].Total;
            }
            return count;
        }

        /// <summary>
        /// One character per logo in level then logo order; levels of three and two logos with only
        /// the first and last completed give "10001".
        /// </summary>
        public static string GetItemsCompletedString()
        {
            var str = new System.Text.StringBuilder();
            foreach (var lvl in Levels)
            {
                foreach (var logo in lvl.Logos)
                {   
                    if (logo.Completed)
                        str.Append("1");
                    else
                        str.Append("0");
                }
            }
            return str.ToString();
        }

        public static bool IsAllCompleted()
        {
            var count = 0;
            foreach (var level in Levels)
            {
                count += level.Total;
            }
            if (TotalCompleted == count)
                return true;
            return false;
        }

        /// <summary>
        /// Total is just the logo count, and NumCompleted counts logos whose Completed flag is set.
        /// </summary>
        private static void RecomputeFinishedLevels(Level level)
        {
            var completed = 0;
            var total = 0;
            foreach (var logo in level.Logos)
            {
                total++;
                if(logo.Completed) completed++;
            }
            level.NumCompleted = completed;
            level.Total = total;
        }

        public static void ComputeTotalCompletedTitles()
        { 
            var completed = 0;
            foreach (var level in Levels)
            {
                completed += level.NumCompleted;
            }
            TotalCompleted = completed;
        }

        /// <summary>
        /// Same six-level window as GetTotalTitlesCount(int), summing NumCompleted instead of
        /// Total.
        /// </summary>
        public static int GetTotalCompletedTitles(int package)
        {
            var completed = 0;

            for (var i = 0; i < 6; i++)
			{
				var level = i + (package*6);
                completed += Levels[level].NumCompleted;

			}
            return completed;
        }

        public static void PrintLogoNames()
        {
            foreach (var level in Levels)
            {
                foreach (var logo in level.Logos)
                {
                }
            }
        }

    }
}
