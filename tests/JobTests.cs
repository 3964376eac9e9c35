/*
 * Each fact starts the game through Launch, or through a Phone after a Launch has reset the data,
 * and drives it with taps, typing, swipes and keys as a player would. The checks read the shown
 * text and views, the recorded sounds and sent intents, the game's static state in LevelHandler,
 * Config and PlayerHandler, and the registers kept by the shared stats server. Counts follow from
 * the reset state: a pack has 210 logos in six levels of 35, and the player starts with 50 coins.
 * Tests that switch a paid-purchase flag or STATS_SERVER put it back in a finally block, because
 * later tests share it.
 */
using System.Linq;
using Android.Views;
using Android.Widget;
using LogoQuiz3DAndroid;
using Xunit;
using static LogoQuiz3DAndroid.Tests.Game;

namespace LogoQuiz3DAndroid.Tests
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md, driven through the stand-in phone as a player would.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void MainMenuShowsBothPacksCoinsAndSoundLabel()
        {
            using (var phone = Launch())
            {
                // Builds the tail of the pack buttons' label from the Out string and the pack size
                // of 210, so after the reset each button reads its pack name, a newline and "(0
                // Out 210)".
                var outOf = " " + Text(phone, Resource.String.Out) + " 210)";
                Assert.Equal("Activity1", phone.Top.GetType().Name);
                Assert.Equal(Text(phone, Resource.String.FirstPackage) + " \n(0" + outOf, TextOf(phone, "levelsButton1"));
                Assert.Equal(Text(phone, Resource.String.SecondPackage) + " \n(0" + outOf, TextOf(phone, "levelsButton2"));
                // 50 is the coin count the reset leaves.
                Assert.Equal("50", TextOf(phone, "coinsText"));
                Assert.Equal(Text(phone, Resource.String.SoundOn), TextOf(phone, "soundButton"));
            }
        }

        [Fact]
        public void SoundButtonFlipsTheLabelAndSilencesTheGame()
        {
            using (var phone = Launch())
            {
                phone.Tap("soundButton");
                Assert.Equal(Text(phone, Resource.String.SoundOff), TextOf(phone, "soundButton"));
                // With sound off, opening pack 1 and going back must add nothing to the recorded
                // sounds.
                var played = phone.Sounds.Count;
                phone.Tap("levelsButton1");
                phone.Back();
                Assert.Equal(played, phone.Sounds.Count);

                phone.Tap("soundButton");
                Assert.Equal(Text(phone, Resource.String.SoundOn), TextOf(phone, "soundButton"));
                // Only the tap that turns sound back on adds sounds, click then ok, after the
                // muted round trip added none.
                Assert.Equal(new[] { "Sound/click.mp3", "Sound/ok.mp3" }, phone.Sounds.Skip(played));
            }
        }

        [Fact]
        public void FirstPackOpensItsLevelSelect()
        {
            using (var phone = Launch())
            {
                phone.Tap("levelsButton1");
                Assert.Equal("LevelSelect", phone.Top.GetType().Name);
                // Packs are counted from zero, so the first pack selects 0.
                Assert.Equal(0, LevelHandler.SelectedPackage);
                // level_text is formatted with 0 solved out of 35 logos in the first level.
                Assert.Equal(string.Format(Text(phone, Resource.String.level_text), 0, 35), TextOf(phone, "LevelText1"));
            }
        }

        [Fact]
        public void SecondPackWithoutFullVersionShowsTheUpgradeMessage()
        {
            // Both layouts are checked; on the tablet the second pack's button is levelsButton4.
            foreach (var tablet in new[] { false, true })
            {
                using (var phone = Launch(tablet))
                {
                    phone.Tap(tablet ? "levelsButton4" : "levelsButton2");
                    // The game stays on the main activity and shows the upgrade message as a
                    // dialog, which OK dismisses.
                    Assert.Equal("Activity1", phone.Top.GetType().Name);
                    Assert.Equal(Text(phone, Resource.String.UpgradeVersionMessage), TextOf(phone, "TextViewTitles"));
                    phone.Tap("buttonOk");
                    Assert.Null(phone.TopDialog);
                }
            }
        }

        [Fact]
        public void HowToPlayOpensTheHelpScreenOrTheTabletDialogs()
        {
            using (var phone = Launch())
            {
                // On the phone layout this button opens the HowToPlay activity; on the tablet it
                // shows the how-to-get-coins dialog, and the help text sits behind
                // howToPlayButton.
                phone.Tap("tournyButton");
                Assert.Equal("HowToPlay", phone.Top.GetType().Name);
            }
            using (var tablet = Launch(true))
            {
                tablet.Tap("howToPlayButton");
                Assert.Equal(Text(tablet, Resource.String.HelpTitle), TextOf(tablet, "TextViewTitle"));
                Assert.StartsWith(Text(tablet, Resource.String.HowToPlayText1) + System.Environment.NewLine, TextOf(tablet, "TextViewLargeContent"));
                tablet.Tap("buttonOk");
                tablet.Tap("tournyButton");
                Assert.Equal(Text(tablet, Resource.String.TitleHowToGetCoins), TextOf(tablet, "TextViewTitle"));
                Assert.Contains(Text(tablet, Resource.String.HowToBuyText2), TextOf(tablet, "TextViewLargeContent"));
            }
        }

        [Fact]
        public void LinksOpenTheBrowserOrMarketAndRecordLikeAndRating()
        {
            using (var phone = Launch())
            {
                phone.Describe();
                foreach (var id in new[] { "facebookButton", "obtarioButton", "twitterButton", "incentivizedFacebookButton", "rateButton" })
                    phone.Tap(id);
                // The last five sent intents follow the tap order; both Facebook buttons open the
                // same page, and the rate button opens the market page.
                Assert.Equal(new[]
                {
                    "https://www.facebook.com/3DLogoQuiz", "http://www.obtario.example", "https://twitter.com/obtario",
                    "https://www.facebook.com/3DLogoQuiz", "market://details?id=com.obtario.logoquiz3d"
                }, phone.SentIntents.Skip(phone.SentIntents.Count - 5).Select(i => i.Data.ToString()));
                // These flags are set by the taps above, not by the reset.
                Assert.True(Config.HasLikedFB);
                Assert.True(Config.HasRated);
            }
        }

        [Fact]
        public void ResetDataAsksFirstThenClearsProgressHintsAndCoins()
        {
            using (var phone = Launch())
            {
                // Solving logo 1 earns 5 coins and opening hint 1 of logo 2 costs 10, so the three
                // Backs reach the menu with 50 + 5 − 10 = 45 coins and one logo solved.
                OpenLogo(phone, 1, 1);
                Answer(phone, Title(0, 0));
                phone.Tap("buttonOk");
                phone.Tap("logo2");
                phone.Tap("hint1Button");
                phone.Tap("buttonOk");
                phone.Back();
                phone.Back();
                phone.Back();
                var progress = TextOf(phone, "levelsButton1");
                Assert.Contains("(1 ", progress);

                phone.Tap("resetDataButton");
                // Answering No must leave both the progress label and the 45 coins unchanged.
                phone.Tap(Text(phone, Resource.String.No));
                Assert.Equal(progress, TextOf(phone, "levelsButton1"));
                Assert.Equal("45", TextOf(phone, "coinsText"));

                phone.Tap("resetDataButton");
                // Yes clears everything: the progress is back to 0, the coins are back to 50, the
                // opened hint is closed and only levels 0 and 6, the first of each pack, stay
                // open.
                phone.Tap(Text(phone, Resource.String.Yes));
                Assert.Contains(Text(phone, Resource.String.AllDataDeletedMessage), phone.Describe());
                Assert.Contains("(0 ", TextOf(phone, "levelsButton1"));
                Assert.Equal("50", TextOf(phone, "coinsText"));
                Assert.False(LevelHandler.Levels[0].Logos[1].Hint1Open);
                Assert.Equal(new[] { 0, 6 }, LevelHandler.Levels.Where(l => l.Open).Select(l => l.NumLevel));
            }
        }

        [Fact]
        public void LevelSelectOpensOpenLevelsAndRefusesLockedOnes()
        {
            using (var phone = Launch(true))
            {
                phone.Tap("levelsButton1");
                // Level tile 2 is locked: its label is level_locked formatted with 10, and tapping
                // it plays failed.wav without leaving LevelSelect.
                Assert.Equal(string.Format(Text(phone, Resource.String.level_locked), 10), TextOf(phone, "LevelText2"));
                phone.Tap("levelImage2");
                Assert.Equal("Sound/failed.wav", phone.Sounds.Last());
                Assert.Equal("LevelSelect", phone.Top.GetType().Name);

                phone.Tap("levelImage1");
                Assert.Equal("LevelScreen", phone.Top.GetType().Name);
                // An open level opens LevelScreen with the localized word for level and the
                // one-based level number as its title.
                Assert.Equal(Text(phone, Resource.String.level) + " 1", phone.Top.Title);
            }
        }

        [Fact]
        public void PackPagesFollowTheTabsAndSwipes()
        {
            using (var phone = Launch())
            {
                phone.Tap("levelsButton1");
                var pager = phone.View<HorizontalPager>("horizontal_pager");
                // Tab button2 scrolls the pager to page index 2, so ScrollX is 2 × Width, and that
                // page shows levelImage3 but not levelImage1.
                phone.Tap("button2");
                Assert.Equal(2 * pager.Width, pager.ScrollX);
                Assert.Contains("levelImage3", phone.Describe());
                Assert.DoesNotContain("levelImage1", phone.Describe());

                // A left swipe moves one page on, to 3 × Width, and checks tab button3; a right
                // swipe goes back and checks button2 again.
                phone.Swipe("horizontal_pager", "left");
                Assert.Equal(3 * pager.Width, pager.ScrollX);
                Assert.Equal(Resource.Id.button3, phone.View<RadioGroup>("tab_radiogroup").CheckedRadioButtonId);
                phone.Swipe("horizontal_pager", "right");
                Assert.Equal(Resource.Id.button2, phone.View<RadioGroup>("tab_radiogroup").CheckedRadioButtonId);
            }
        }

        [Fact]
        public void LevelScreenShowsLogosMarksSolvedOnesAndKeepsTheScroll()
        {
            using (var phone = Launch())
            {
                OpenLogo(phone, 1, 2);
                Answer(phone, Title(0, 1));
                phone.Tap("buttonOk");
                Assert.Equal("LevelScreen", phone.Top.GetType().Name);
                var screen = phone.Describe();
                // Every one of the 35 logo views is drawn, with images taken from level 0's
                // folder.
                Assert.Equal(35, Enumerable.Range(1, 35).Count(n => screen.Contains("logo" + n + " ImageView")));
                Assert.Contains("Logos/levels/0/", screen);
                // Only the solved logo 2 shows its completed mark; the unsolved logo 1 keeps its
                // mark invisible.
                Assert.Equal(ViewStates.Visible, phone.View<ImageView>("logoCompleted2").Visibility);
                Assert.Equal(ViewStates.Invisible, phone.View<ImageView>("logoCompleted1").Visibility);

                phone.Swipe("horizontalScrollView1", "left");
                var scrolled = phone.View<HorizontalScrollView>("horizontalScrollView1").ScrollX;
                Assert.True(scrolled > 0);
                phone.Tap("logo30");
                // View logo30 opens Logos[29], since view numbers are one-based and the list is
                // zero-based.
                Assert.Same(LevelHandler.Levels[0].Logos[29], ((Question)phone.Top).Logo);
                phone.Back();
                // Coming back from the question must restore the scroll position of the logo strip
                // that was swiped earlier.
                Assert.Equal(scrolled, phone.View<HorizontalScrollView>("horizontalScrollView1").ScrollX);
            }
        }

        [Fact]
        public void AnswersAreJudgedRightNearlyOrWrong()
        {
            using (var phone = Launch())
            {
                OpenLogo(phone, 1, 4);
                Answer(phone, "zzzzzz");
                // A text unlike the title gives the bad-answer image.
                Assert.Contains("answerFeedback ImageView image=@drawable/badanswer", phone.Describe());
                phone.Back();

                phone.Tap("logo3");
                var title = Title(0, 2);
                // The title without its last character counts as nearly right.
                Answer(phone, title.Substring(0, title.Length - 1));
                Assert.Contains("answerFeedback ImageView image=@drawable/nearlyanswer", phone.Describe());
                phone.Text("editTextFill", title.Substring(title.Length - 1));
                // Enter on the field submits like the check button; a right answer pays 5 coins
                // (50 to 55) and unlocks no new level.
                phone.Key("editTextFill", "Enter");
                Assert.Equal(string.Format(Text(phone, Resource.String.CorrectAnswerAmount), "5"), TextOf(phone, "CoinsAmountTextView"));
                Assert.Equal(ViewStates.Gone, phone.View<LinearLayout>("LayoutNewLevelUnlocked").Visibility);
                Assert.Equal(55, PlayerHandler.Instance.Coins);
                phone.Tap("buttonOk");
                // Logo 3 is now marked solved, while logo 4, answered wrongly earlier, is not.
                Assert.Equal(ViewStates.Visible, phone.View<ImageView>("logoCompleted3").Visibility);
                Assert.Equal(ViewStates.Invisible, phone.View<ImageView>("logoCompleted4").Visibility);
            }
        }

        [Fact]
        public void SolvingTheLastLogoShowsAllCompleted()
        {
            using (var phone = Launch())
            {
                // Every logo except logo 0 of level 0 is marked solved directly, so answering that
                // one logo through the screens completes the game.
                foreach (var level in LevelHandler.Levels)
                    foreach (var logo in level.Logos.Where(l => level.NumLevel != 0 || l.ID != 0))
                        LevelHandler.MarkMovieResolved(level.NumLevel, logo.ID);
                OpenLogo(phone, 1, 1);
                Answer(phone, Title(0, 0));
                phone.Tap("buttonOk");
                // The all-completed sound plays and the question screen stays until a second OK
                // returns to LevelScreen.
                Assert.Equal("Sound/allcompleted.wav", phone.Sounds.Last());
                Assert.Equal("Question", phone.Top.GetType().Name);
                phone.Tap("buttonOk");
                Assert.Equal("LevelScreen", phone.Top.GetType().Name);
            }
        }

        [Fact]
        public void HintsCostCoinsInOrderAndOpenedOnesAreFree()
        {
            using (var phone = Launch())
            {
                OpenLogo(phone, 1, 4);
                var logo = LevelHandler.Levels[0].Logos[3];
                // Hint 2 is refused while hint 1 is closed, with the FreeHintFirst message and no
                // charge, so the coins stay at 50.
                phone.Tap("hint2Button");
                Assert.Equal(Text(phone, Resource.String.FreeHintFirst), TextOf(phone, "TextViewTitles"));
                phone.Tap("buttonOk");
                Assert.Equal("50", TextOf(phone, "coinsAvailable"));

                phone.Tap("hint1Button");
                Assert.Equal(logo.Hint1, TextOf(phone, "TextViewLargeContent"));
                phone.Tap("buttonOk");
                // Opening hint 1 again is free: after the first opening costs 10 and the second
                // costs nothing, 40 coins are left, and only hint1Button shows the active-hint
                // drawable.
                phone.Tap("hint1Button");
                phone.Tap("buttonOk");
                Assert.Equal("40", TextOf(phone, "coinsAvailable"));
                Assert.Contains("hint1Button Button", phone.Describe().Split('\n').Single(l => l.Contains("top=@drawable/hint_active")));

                // Hint 2 costs 20, so 40 drops to 20.
                phone.Tap("hint2Button");
                Assert.Equal(logo.Hint2, TextOf(phone, "TextViewTitles"));
                phone.Tap("buttonOk");
                Assert.Equal("20", TextOf(phone, "coinsAvailable"));

                // With 20 coins the resolve button is refused and points to the store.
                phone.Tap("resoveButton");
                Assert.Equal(Text(phone, Resource.String.go_to_store), TextOf(phone, "TextViewTitles"));
            }
            using (var phone = Launch())
            {
                OpenLogo(phone, 1, 5);
                // On a fresh game, resolving fills in the title and takes the 50 coins to 0; with
                // no coins, hint 1 points to the store, and checking the filled answer still pays
                // 5 coins.
                phone.Tap("resoveButton");
                Assert.Equal(Title(0, 4), TextOf(phone, "editTextFill"));
                Assert.Equal("0", TextOf(phone, "coinsAvailable"));
                phone.Tap("hint1Button");
                Assert.Equal(Text(phone, Resource.String.go_to_store), TextOf(phone, "TextViewLargeContent"));
                phone.Tap("buttonOk");
                phone.Tap("checkButton");
                Assert.Equal(5, PlayerHandler.Instance.Coins);
            }
        }

        [Fact]
        public void ShareSendsTheTextAndTheLogoImageAddress()
        {
            using (var phone = Launch())
            {
                OpenLogo(phone, 1, 3);
                phone.Describe();
                phone.Tap("shareButton");
                var screen = phone.Describe();
                // The shared text ends with the image address for level 0 and index 2, which is
                // logo view 3.
                Assert.Contains(Text(phone, Resource.String.share_text) + " http://www.quizmaker.example/Media/Default/LogoQuiz/Win8Share/0/0-2.png", screen);
                Assert.Contains("android.intent.action.CHOOSER", screen);
            }
        }

        [Fact]
        public void GoogleStoreShowsPricesAndCreditsOnlyPaidPurchases()
        {
            using (var phone = Launch())
            {
                OpenLogo(phone, 1, 1);
                phone.Tap("storeButtonBottom");
                Assert.Equal("StoreGoogle", phone.Top.GetType().Name);
                Assert.Equal(Text(phone, Resource.String.BuyCoins) + " ($0.99)", TextOf(phone, "Buy500"));
                // The first purchase is cancelled because paid answers are off, so the coins stay
                // at 50.
                phone.Tap("Buy500");
                Assert.Equal("50", TextOf(phone, "coinsAvailable"));
                try
                {
                    Plugin.InAppBilling.CrossInAppBilling.AnswerPaid = true;
                    // With paid answers on, Buy500 adds 500 to the 50 and the status line shows
                    // the coins bought; the 550 still shows after going back to the question.
                    phone.Tap("Buy500");
                    Assert.Equal("550", TextOf(phone, "coinsAvailable"));
                    Assert.Equal(string.Format(Text(phone, Resource.String.BoughtCoins), 500), TextOf(phone, "status"));
                    phone.Back();
                    Assert.Equal("550", TextOf(phone, "coinsAvailable"));
                }
                finally
                {
                    // Switching paid answers off again also drops whatever the billing plugin
                    // still holds as owned, so later tests see unpaid purchases.
                    Plugin.InAppBilling.CrossInAppBilling.AnswerPaid = false;
                }
            }
        }

        [Fact]
        public void AmazonStoreShowsPricesAndCreditsOnlyPaidPurchases()
        {
            // Launch resets the data; the game is then started straight into StoreAmazon on a new
            // phone with the reset state.
            Launch().Dispose();
            using (var phone = new StandIn.Phone(typeof(Activity1).Assembly))
            {
                phone.Start("StoreAmazon");
                Assert.Equal(Text(phone, Resource.String.BuyCoins) + " ($1.99)", TextOf(phone, "Buy1200"));
                phone.Tap("Buy1200");
                Assert.Equal("50", TextOf(phone, "coinsAvailable"));
                try
                {
                    com.amazon.device.iap.cpt.AmazonIapV2Impl.AnswerPaid = true;
                    phone.Tap("Buy1200");
                    // A paid purchase of 1200 coins added to the 50 gives 1250.
                    Assert.Equal("1250", TextOf(phone, "coinsAvailable"));
                }
                finally
                {
                    com.amazon.device.iap.cpt.AmazonIapV2Impl.AnswerPaid = false;
                }
            }
        }

        [Fact]
        public void LeaderboardShowsTheServiceListAndResubmitsUnderANewName()
        {
            using (var phone = Launch())
            {
                // Solving one logo and returning to the menu gives a score for the leaderboard;
                // Wait lets the request to the stats server finish before the lists are read.
                OpenLogo(phone, 1, 1);
                Answer(phone, Title(0, 0));
                phone.Tap("buttonOk");
                phone.Back();
                phone.Back();
                phone.Tap("leaderboardsButton");
                phone.Wait();
                Assert.Contains(Config.PlayerName, TextOf(phone, "col2Text"));
                Assert.Contains("1", TextOf(phone, "col3Text"));
                Assert.Equal(Text(phone, Resource.String.PlayerPos) + " 1", TextOf(phone, "playerPosText"));

                // Typing goes before the shown name; the service gets the first 11 characters.
                phone.Text("title", "Tester");
                phone.Tap("changeButton");
                phone.Wait();
                // The name becomes "TesterPlayer", the list shows its first 11 characters,
                // "TesterPlaye", and the button is enabled again after a successful resubmit.
                Assert.Equal("TesterPlayer", Config.PlayerName);
                Assert.Contains("TesterPlaye\n", TextOf(phone, "col2Text").Replace(System.Environment.NewLine, "\n"));
                Assert.True(phone.View<Button>("changeButton").Enabled);

                // With the service unreachable the button comes back for another try.
                try
                {
                    // A port that was free a moment ago has nothing listening, so the request
                    // fails; the finally block puts the real address back for later tests.
                    System.Environment.SetEnvironmentVariable("STATS_SERVER", "http://127.0.0.1:" + FreePort());
                    phone.Tap("changeButton");
                    phone.Wait();
                    Assert.True(phone.View<Button>("changeButton").Enabled);
                }
                finally
                {
                    System.Environment.SetEnvironmentVariable("STATS_SERVER", Stats.Address);
                }
            }
        }

        [Fact]
        public void StartAndStopAreRecordedByTheStatsService()
        {
            // Only the registers added by this launch are checked: a start ("1") and then a stop
            // ("0"), both with this device's ID as RowKey.
            var before = Stats.Registers.Count;
            Launch().Dispose();
            var records = Stats.Registers.Skip(before).ToList();
            Assert.Equal(new[] { "1", "0" }, records.Select(r => r.IsStart));
            Assert.All(records, r => Assert.Equal(OnlineStats.GetDeviceID(), (string)r.User.Element("RowKey")));
        }

        [Fact]
        public void TabletKeyboardTypesDeletesAndClears()
        {
            using (var phone = Launch(true))
            {
                OpenLogo(phone, 1, 1);
                // The tablet's keys type "Q", "A" for the Á key, and a space; delete removes the
                // last character, tapping the field and then One appends "1", and imageDelete
                // clears the field.
                phone.Tap("buttonQ");
                phone.Tap("buttonÁ");
                phone.Tap("buttonSpace");
                Assert.Equal("QA ", TextOf(phone, "editTextFill"));
                phone.Tap("deleteButton");
                Assert.Equal("QA", TextOf(phone, "editTextFill"));
                phone.Tap("editTextFill");
                phone.Tap("buttonOne");
                Assert.Equal("QA1", TextOf(phone, "editTextFill"));
                phone.Tap("imageDelete");
                Assert.Equal("", TextOf(phone, "editTextFill"));
            }
        }

        [Fact]
        public void VolumeKeysChangeTheMusicVolume()
        {
            using (var phone = Launch())
            {
                var volume = phone.MusicVolume;
                // Each volume key moves the music volume by one step.
                phone.Key("soundButton", "VolumeUp");
                Assert.Equal(volume + 1, phone.MusicVolume);
                phone.Key("soundButton", "VolumeDown");
                Assert.Equal(volume, phone.MusicVolume);
            }
        }

        [Fact]
        public void ProgressHintsAndCoinsSurviveARestart()
        {
            // After a reset, level 1 is unlocked directly; a new phone in the same process must
            // still find it open.
            Launch().Dispose();
            LevelHandler.UnlockLevel(1);
            using (var phone = new StandIn.Phone(typeof(Activity1).Assembly))
            {
                phone.Start();
                Assert.True(LevelHandler.Levels[1].Open);
            }
            // A private home folder lets two separate program runs share saved data without
            // touching this run's HOME.
            var home = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "logoquiz-restart-" + System.Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(home);
            try
            {
                // The first run solves logo 1 (+5) and opens hint 1 of logo 2 (−10); its start-up
                // menu still shows 50 because the menu is dumped before any command.
                var first = RunPhoneProgram(home, "tap levelsButton1\ntap levelImage1\ntap logo1\ntext editTextFill " + Title(0, 0) +
                    "\ntap checkButton\ntap buttonOk\ntap logo2\ntap hint1Button\n");
                Assert.Contains("coinsText TextView \"50\"", first);
                // The second run must start with 1 logo solved and 50 + 5 − 10 = 45 coins, and
                // reopening the saved hint leaves the question screen at 45.
                var second = RunPhoneProgram(home, "tap levelsButton1\ntap levelImage1\ntap logo2\ntap hint1Button\n");
                Assert.Contains("(1 out of 210)", second.Split('\n').First(l => l.Contains("levelsButton1")));
                Assert.Contains("coinsText TextView \"45\"", second);
                Assert.Contains("coinsAvailable TextView \"45\"", second.Substring(second.LastIndexOf("activity: Question")));
                Assert.Contains("logoCompleted1 ImageView", second);
            }
            finally
            {
                System.IO.Directory.Delete(home, true);
            }
        }
    }
}
