/*
 * Shows the leaderboard. When it opens, it submits the stored player name and completed-title
 * count through OnlineStats. The change button saves an edited name to Config and submits again.
 * While a submission is in progress, the columns show a loading text and the change button stays
 * disabled. The button comes back on only if the submission throws, or when UpdateUI fills in the
 * results.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ExtensionMethods;
using static Android.Views.View;

namespace LogoQuiz3DAndroid
{
    [Activity(Label = "Leaderboards")]
    public class Leaderboards : SuperActivity
    {
        private TextView _col1;
        private TextView _col2;
        private TextView _col3;

        private EditText _playerName;
        private TextView _playerPositionText;
        private Button _changeButton;

        /// <summary>
        /// The method is async void, so everything before the first await runs during creation. The
        /// submission then finishes after OnCreate has returned.
        /// </summary>
        protected async override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);

            if (!this.IsXLargeScreen())
            {
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
                
                SetContentView(Resource.Layout.leaderboardsPhone);
            }
            else
            {
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;

                SetContentView(Resource.Layout.leaderboardsTablet);
            }

            _col1 = FindViewById<TextView>(Resource.Id.col1Text);
            _col2 = FindViewById<TextView>(Resource.Id.col2Text);
            _col3 = FindViewById<TextView>(Resource.Id.col3Text);

            _playerName = FindViewById<EditText>(Resource.Id.title);
            _playerPositionText = FindViewById<TextView>(Resource.Id.playerPosText);
            _changeButton = FindViewById<Button>(Resource.Id.changeButton);

            _playerName.Text = Config.PlayerName;

            _changeButton.Click += async (sender, args) =>
            {
                try
                {
                    _col1.Text = "";
                    _col2.Text = GetString(Resource.String.Loading);
                    _col3.Text = "";

                    _changeButton.Enabled = false;

                    // The name is saved to Config before submitting, so it is kept even if the
                    // submission fails.
                    string newName = _playerName.Text;
                    Config.PlayerName = newName;

                    await OnlineStats.SubmitHighscore(newName, LevelHandler.TotalCompleted, this);

                    InputMethodManager inputManager = (InputMethodManager)GetSystemService(Activity.InputMethodService);
                    // Uses the currently focused view's token to close the keyboard, and runs only
                    // after a successful submission.
                    inputManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
                catch (Exception)
                {
                    _changeButton.Enabled = true;
                }
            };

            try
            {
                _changeButton.Enabled = false;

                // Keeps the keyboard hidden when the screen opens, even though the name field can
                // take focus.
                Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
                await OnlineStats.SubmitHighscore(Config.PlayerName, LevelHandler.TotalCompleted, this);
            }
            catch (Exception)
            {
                _changeButton.Enabled = true;
            }
        }

        /// <summary>
        /// Writes the three column texts and the player's position, then turns the change button
        /// back on. A successful submission leaves the button disabled, so this is the only place
        /// that re-enables it on the success path.
        /// </summary>
        public void UpdateUI(string col1, string col2, string col3, int playerPos)
        {
            _col1.Text = col1;
            _col2.Text = col2;
            _col3.Text = col3;
            _playerPositionText.Text = GetString(Resource.String.PlayerPos) + " " + playerPos;

            _changeButton.Enabled = true;
        }
    }
}
