/*
 * Drives the app through the test Game helpers to check the quiz rules behind answers, coins and
 * level unlocking. The first test launches, disposes the handle and then only reads
 * LevelHandler.Levels. The second test taps through the shop, a data reset and one logo answer.
 * Both tests touch static state (LevelHandler, Config, PlayerHandler and the billing stub's
 * AnswerPaid flag), so the second test restores the paid flag and the free version in a finally
 * block whatever fails.
 */
using Android.Views;
using Android.Widget;
using LogoQuiz3DAndroid;
using Xunit;
using static LogoQuiz3DAndroid.Tests.Game;

namespace LogoQuiz3DAndroid.Tests
{
    /// <summary>
    /// The rules the jobs rest on: answer matching, coins per answer, level unlocking per pack and
    /// what a reset keeps.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void AnswersMatchExactlyIgnoringCaseNearlyOrNotAtAll()
        {
            Launch().Dispose();
            var logo = LevelHandler.Levels[0].Logos[0];
            Assert.True(logo.Titles.Count > 1);
            var second = logo.Titles[1];
            Assert.Equal(Logo.CorrectEntered.Correct, logo.IsTitleCorrect(logo.Titles[0]));
            // Leading and trailing spaces and letter case are ignored, and any title in the list
            // is accepted, not just the first.
            Assert.Equal(Logo.CorrectEntered.Correct, logo.IsTitleCorrect("  " + second.ToUpperInvariant() + " "));
            // A title missing its first letter counts as Almost, while a title with extra letters
            // appended or an empty string counts as False.
            Assert.Equal(Logo.CorrectEntered.Almost, logo.IsTitleCorrect(second.Substring(1)));
            Assert.Equal(Logo.CorrectEntered.False, logo.IsTitleCorrect(second + "xyz"));
            Assert.Equal(Logo.CorrectEntered.False, logo.IsTitleCorrect(""));
        }

        [Fact]
        public void FullVersionOpensPackTwoPaysTenPerAnswerAndSurvivesReset()
        {
            using (var phone = Launch())
            {
                try
                {
                    phone.Tap("productsButton");
                    // The billing stub reports a purchase as paid only while this flag is set, so
                    // the flag is cleared again right after the buy.
                    Plugin.InAppBilling.CrossInAppBilling.AnswerPaid = true;
                    phone.Tap("BuyFullVersion");
                    Assert.True(Config.IsFullVersion);
                    // Buying credits coins, so the counter reads 300, and the unlock panel is
                    // hidden afterwards.
                    Assert.Equal("300", TextOf(phone, "coinsAvailable"));
                    Assert.Equal(ViewStates.Gone, phone.View<LinearLayout>("UnlockFullVersion").Visibility);
                    Plugin.InAppBilling.CrossInAppBilling.AnswerPaid = false;
                    phone.Back();

                    // The reset is confirmed with the localized Yes and then OK, after which the
                    // full version remains but the coins fall back to 50.
                    phone.Tap("resetDataButton");
                    phone.Tap(Text(phone, Resource.String.Yes));
                    phone.Tap("OK");
                    Assert.True(Config.IsFullVersion);
                    Assert.Equal("50", TextOf(phone, "coinsText"));

                    // Nine logos of pack 1 solved: the tenth opens level 2 of pack 1 only.
                    for (var logo = 1; logo < 10; logo++)
                        LevelHandler.MarkMovieResolved(0, logo);
                    // Solving the remaining first logo pays 10 coins, taking the balance from 50
                    // to 60, and shows the new-level panel.
                    OpenLogo(phone, 1, 1);
                    Answer(phone, Title(0, 0));
                    Assert.Equal(string.Format(Text(phone, Resource.String.CorrectAnswerAmount), "10"), TextOf(phone, "CoinsAmountTextView"));
                    Assert.Equal(60, PlayerHandler.Instance.Coins);
                    Assert.Equal(ViewStates.Visible, phone.View<LinearLayout>("LayoutNewLevelUnlocked").Visibility);
                    phone.Tap("buttonOk");
                    phone.Back();
                    Assert.Equal(string.Format(Text(phone, Resource.String.level_text), 0, 35), TextOf(phone, "LevelText2"));
                    phone.Back();

                    // With the full version owned, the second pack button opens level select for
                    // package 1, where level 2 still shows the locked text with 10.
                    phone.Tap("levelsButton2");
                    Assert.Equal("LevelSelect", phone.Top.GetType().Name);
                    Assert.Equal(1, LevelHandler.SelectedPackage);
                    Assert.Equal(string.Format(Text(phone, Resource.String.level_locked), 10), TextOf(phone, "LevelText2"));
                    phone.Tap("levelImage1");
                    Assert.Contains("Logos/levels/6/", phone.Describe());
                }
                finally
                {
                    // Restores the shared static state so later tests start on the free version
                    // with unpaid purchases, and Save and Flush write that state to storage.
                    Plugin.InAppBilling.CrossInAppBilling.AnswerPaid = false;
                    Config.IsFullVersion = false;
                    Config.Save();
                    Storage.Flush();
                }
            }
        }
    }
}
