/*
 * Keeps the player's coin balance in a lazily created singleton. The balance is persisted through
 * Storage under the key totalCoins, and PropertyChanged is raised whenever Coins or SoundText are
 * set. Coins are earned per correct answer and spent in GetHint to open a logo's two hints or its
 * solution. Each purchase updates Config's spending counters and calls Save, which stores the
 * balance and then calls LevelHandler.Save. Reset restores the starting balance chosen in the
 * constructor.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using System.Text;
using Android.Graphics;
namespace LogoQuiz3DAndroid
{
    public class PlayerHandler : INotifyPropertyChanged
    {
        /// <summary>
        /// Added in the non-full version; the full version adds a literal 10 in InsertCorrectAnswer
        /// instead.
        /// </summary>
        public const int CoinsReceivedForCorrectAnswer = 5;
        /// <summary>
        /// Starting balance: 50, or 10000 when Config.IsDev. The constructor decides this before
        /// loading, and Reset reuses the result.
        /// </summary>
        int Initialcoins = 50;
        public event PropertyChangedEventHandler PropertyChanged;

        private int coins;
        private static PlayerHandler instance;
        private string soundText = string.Empty;

        public int Coins
        {
            get
            {
                return this.coins;
            }
            set
            {
                this.coins = value;
                this.OnPropertyChanged("Coins");
            }
        }

        /// <summary>
        /// Created on first access, and the constructor loads the balance from Storage at that
        /// point.
        /// </summary>
        public static PlayerHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayerHandler();
                }

                return instance;
            }
        }

        public string SoundText
        {
            get
            {
                return this.soundText;
            }
            set
            {
                this.soundText = value;
                this.OnPropertyChanged("SoundText");
            }
        }

        private PlayerHandler()
        {
            if (Config.IsDev)
            { 
                Initialcoins = 10000;
            }

            // Init coins
           var totalCoinsValue = Storage.LoadInfo("totalCoins");

            // A missing key means no balance has been stored yet. The starting balance is set and
            // saved at once, so later launches load it instead.
            if (totalCoinsValue == null)
            {
                this.Coins = Initialcoins;
                Storage.SaveInfo("totalCoins", this.Coins.ToString());
            }
            else
            {
                // Reads the key a second time. A stored value that isn't an integer makes
                // Convert.ToInt32 throw.
                this.Coins = Convert.ToInt32(Storage.LoadInfo("totalCoins"));
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void InsertCorrectAnswer()
        {
            if (Config.IsFullVersion)
            {
                this.Coins += 10;
            }
            else
            {
                this.Coins += CoinsReceivedForCorrectAnswer;
            }

           
            this.Save();
        }

        /// <summary>
        /// Returns the hint text, or the literal "noCoins" when the balance is too low. Asking for
        /// hint 2 before hint 1 returns a localized message, and any hintID other than 1 to 3
        /// returns "Unexpected error". Hints already opened come back at no cost, and movieID
        /// indexes the level's Logos array.
        /// </summary>
        public string GetHint(int levelID, int movieID, int hintID, Activity activity)
        {
            string returnHint = "Unexpected error";
            var logo = LevelHandler.Levels[levelID].Logos[movieID];

            
            switch (hintID)
            {
                case 1:
                    if (logo.Hint1Open)
                    {
                        return logo.Hint1;
                    }
                    else
                    {
                        // Example: with 15 coins, hint 1 leaves 5 and adds 10 to TotalCoinsSpent;
                        // with 9 coins, nothing changes and "noCoins" is returned.
                        if (this.Coins >= 10)
                        {
                            this.Coins -= 10;

                            // Increase values
                            Config.TotalCoinsSpent += 10;
                            Config.TotalHintsUsed++;

                            logo.Hint1Open = true;
                            this.Save();
                            // Save and Flush both run before the hint text is returned.
                            Storage.Flush();
                            return logo.Hint1;
                        }
                        else
                        {
                            return "noCoins";
                        }
                    }

                case 2:
                    if (logo.Hint2Open)
                    {
                        return logo.Hint2;
                    }
                    else
                    {
                        // Hint 2 is refused while hint 1 is closed, and no coins are taken.
                        if (!logo.Hint1Open)
                        {
                            return activity.GetString(Resource.String.FreeHintFirst);
                        }

                        if (this.Coins >= 20)
                        {
                            this.Coins -= 20;

                            // Increase values
                            Config.TotalCoinsSpent += 20;
                            Config.TotalHintsUsed++;

                            logo.Hint2Open = true;
                            this.Save();
                            Storage.Flush();
                            return logo.Hint2;
                        }
                        else
                        {
                            return "noCoins";
                        }
                    }

                case 3:

                    if (logo.HintResolveOpen)
                    {
                        // The resolve hint reveals the logo's first title.
                        return logo.Titles[0];
                    }
                    else
                    {
                        if (this.Coins >= 50)
                        {
                            this.Coins -= 50;

                            // Increase values
                            Config.TotalCoinsSpent += 50;
                            Config.TotalHintsUsed++;

                            logo.HintResolveOpen = true;
                            this.Save();
                            Storage.Flush();
                            return logo.Titles[0];
                        }
                        else
                        {
                            return "noCoins";
                        }
                    }
            }

            return returnHint;
        }

        /// <summary>
        /// Writes the coin balance first, then calls LevelHandler.Save.
        /// </summary>
        public void Save()
        {
            Storage.SaveInfo("totalCoins", this.Coins.ToString());

            LevelHandler.Save();
        }

        public void Reset()
        {
            // Goes through the Coins setter, so listeners are notified of the reset.
            this.Coins = Initialcoins;

            this.Save();
        }

    }
}
