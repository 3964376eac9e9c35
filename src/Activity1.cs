/*
 * Runs the app's start screen. On creation it loads two level data files from the assets, sets up
 * the level handler and then the configuration from the total title count, and registers itself
 * with WebUtilities so later link and review buttons can start intents. Unless the build is a dev
 * build, it reports to OnlineStats, passing 1 here and 0 on destroy. It then picks portrait or
 * landscape by screen size, starts App Center analytics and crash reporting, and builds the menu.
 * RefreshUI rewrites the package progress labels and the coin count at startup, on every resume
 * and after a data reset.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using ExtensionMethods;
using CalraTo.Web;
using System.IO;
using System.Collections.Generic;
using Xamarin.Essentials;


namespace LogoQuiz3DAndroid
{
    [Activity(Label = "3D Logo Quiz", MainLauncher = true, Icon = "@drawable/icon")]
    public class Activity1 : SuperActivity
    {
        /// <summary>
        /// Set once in OnCreate from the screen-size test. It chooses which click handlers
        /// Initialize wires and is passed to the message boxes so they use the tablet or phone
        /// form.
        /// </summary>
        private bool _isTablet;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Sound is set up first, so every click handler wired later in Initialize can play
            // sounds.
            SoundHandler.Initialize(this);

            var levelsFolder = GetString(Resource.String.LevelsFolder);
            // Android only accepts a window feature request before content is set, so this must
            // stay ahead of the SetContentView call inside Initialize.
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            var levelsData1 = Assets.Open(levelsFolder + "/Data.xml");
            var levelsData2 = Assets.Open(levelsFolder + "/Data2.xml");
            List<Stream> levelsStreams = new List<Stream>();
            levelsStreams.Add(levelsData1);
            levelsStreams.Add(levelsData2);

            // Both streams go in as one list, in order: Data.xml first and then Data2.xml.
            LevelHandler.Initialize(levelsStreams);
            // Depends on LevelHandler already being initialized, because it reads the total title
            // count from it.
            Config.Initialize(LevelHandler.GetTotalTitlesCount());
            // Must be set before any menu button can call OpenUrl or OpenMarketReview, because
            // those helpers start their intents through this activity.
            WebUtilities.Activity = this;

            if (!Config.IsDev)
                OnlineStats.InsertWebService(1);

            var runtime = Java.Lang.Runtime.GetRuntime();
            var memoryMax = runtime.MaxMemory();
            var activityManager = (ActivityManager)GetSystemService(ActivityService);
            var heapSize = activityManager.MemoryClass;

            //phone
            if (!this.IsXLargeScreen())
            {
                _isTablet = false;
                this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            }
            //tablet
            else
            {
                _isTablet = true;
                this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
            }
            Platform.Init(this, savedInstanceState);
            AppCenter.Start("APPCENTER_APP_SECRET_PLACEHOLDER", typeof(Analytics), typeof(Crashes));
            // Runs last, so the layouts and handlers are built only after levels, config, sound
            // and the orientation are ready.
            this.Initialize();
        }

        protected override void OnResume()
        {
            // Progress can change on other screens, so the labels are read again each time this
            // screen returns to the front. OnResume also follows OnCreate, which means RefreshUI
            // runs twice at startup.
            this.RefreshUI();
            base.OnResume();
        }

        protected override void OnDestroy()
        {
            // Sends 0 here, where OnCreate sent 1, and is skipped under the same dev-build check.
            if (!Config.IsDev)
                OnlineStats.InsertWebService(0);

            base.OnDestroy();
        }

        private void Initialize()
        {
            // The layout must be set before RefreshUI and the FindViewById calls below, because
            // they look up views inside it.
            if (!this.IsXLargeScreen())
                SetContentView(Resource.Layout.mainPhone);
            else
                SetContentView(Resource.Layout.mainTablet);

            this.RefreshUI();

            var button1 = FindViewById<Button>(Resource.Id.levelsButton1);
            var button2 = FindViewById<Button>(Resource.Id.levelsButton2);
            var imageButton1 = FindViewById<ImageView>(Resource.Id.levelsButton3);
            var imageButton2 = FindViewById<ImageView>(Resource.Id.levelsButton4);
            var help = FindViewById<Button>(Resource.Id.howToPlayButton);
            var howToBuy = FindViewById<Button>(Resource.Id.tournyButton);
            var prizes = FindViewById<Button>(Resource.Id.obtarioButton);
            var incentivizedFacebook = FindViewById<Button>(Resource.Id.incentivizedFacebookButton);
            var soundButton = FindViewById<Button>(Resource.Id.soundButton);
            var rate = FindViewById<Button>(Resource.Id.rateButton);
            var twitter = FindViewById<Button>(Resource.Id.twitterButton);
            var store = FindViewById<Button>(Resource.Id.productsButton);
            var resetData = FindViewById<Button>(Resource.Id.resetDataButton);
            var leaderboards = FindViewById<Button>(Resource.Id.leaderboardsButton);
            var fb = FindViewById<Button>(Resource.Id.facebookButton);

            // One intent is shared by all package buttons. The button that starts it sets
            // LevelHandler.SelectedPackage just before calling StartActivity.
            var intent = new Intent(this, typeof(LevelSelect));
            var intentHowToPlay = new Intent(this, typeof(HowToPlay));

            // Sets the starting label from the current sound setting. The toggle handler below
            // keeps it in step after that.
            soundButton.Text = SoundHandler.Enabled ? GetString(Resource.String.SoundOn) : GetString(Resource.String.SoundOff);

            leaderboards.Click += (sender, args) =>
            {
                SoundHandler.Play(SoundHandler.Sounds.Click);
                StartActivity(typeof(Leaderboards));
            };

            soundButton.Click += (b, e) =>
            {
                // The setting flips before any sound is requested. When sound is switched on, an
                // extra OK sound follows the click.
                SoundHandler.Enabled = !SoundHandler.Enabled;
                SoundHandler.Play(SoundHandler.Sounds.Click);

                if (SoundHandler.Enabled)
                {
                    soundButton.Text = GetString(Resource.String.SoundOn);
                    SoundHandler.Play(SoundHandler.Sounds.OK);
                }
                else
                    soundButton.Text = GetString(Resource.String.SoundOff);
            };

            button1.Click += (sender, args) =>
            {
                SoundHandler.Play(SoundHandler.Sounds.Click);
                // Package 0 is open to every player. Package 1 below is used only when
                // Config.IsFullVersion is true; otherwise the player gets an upgrade message.
                LevelHandler.SelectedPackage = 0;
                StartActivity(intent);
            };

            button2.Click += (sender, args) =>
            {
                SoundHandler.Play(SoundHandler.Sounds.Click);
                if (Config.IsFullVersion)
                {
                    LevelHandler.SelectedPackage = 1;
                    StartActivity(intent);
                }
                else
                    MessageBox.ShowMessageBox(this, GetString(Resource.String.TitleNotification), GetString(Resource.String.UpgradeVersionMessage), _isTablet);
            };

            // The help, image and buy buttons are wired only on tablets. On phones, only the buy
            // button is wired, and it opens the HowToPlay screen instead of a message box.
            if (_isTablet)
            {
                help.Click += (sender, args) =>
                {
                    SoundHandler.Play(SoundHandler.Sounds.Click);

                    // Builds the help text with markers. A "%" becomes one line break and an "@"
                    // becomes a blank line between paragraphs. For example, "A%B@C" becomes A, a
                    // new line with B, an empty line, then C. The "@ " before the fifth text also
                    // leaves a leading space on that paragraph.
                    string text = GetString(Resource.String.HowToPlayText1) + "%" +
                                    GetString(Resource.String.HowToPlayText2) + "@" + 
                                    GetString(Resource.String.HowToPlayText3) + "@ " +
                                    GetString(Resource.String.HowToPlayText5) + "@" +
                                    GetString(Resource.String.HowToPlayText4);

                    text = text.Replace("%", System.Environment.NewLine);
                    text = text.Replace("@", System.Environment.NewLine + System.Environment.NewLine);

                    MessageBox.ShowMessageBoxLargeContent(this, GetString(Resource.String.HelpTitle), text, _isTablet);
                };

                howToBuy.Click += (sender, args) =>
                {
                    SoundHandler.Play(SoundHandler.Sounds.Click);

                    // Joins the three texts using the same "@" marker as the help text, so each
                    // pair is separated by an empty line.
                    string text = GetString(Resource.String.HowToBuyText1) + "@" + 
                                    GetString(Resource.String.HowToBuyText3) + "@" +
                                    GetString(Resource.String.HowToBuyText2);

                    text = text.Replace("@", System.Environment.NewLine + System.Environment.NewLine);

                    MessageBox.ShowMessageBoxLargeContent(this, GetString(Resource.String.TitleHowToGetCoins), text, _isTablet);
                };

                imageButton1.Click += (sender, args) =>
                {
                    SoundHandler.Play(SoundHandler.Sounds.Click);
                    LevelHandler.SelectedPackage = 0;
                    StartActivity(intent);
                };

                imageButton2.Click += (sender, args) =>
                {
                    SoundHandler.Play(SoundHandler.Sounds.Click);
                    if (Config.IsFullVersion)
                    {
                        LevelHandler.SelectedPackage = 1;
                        StartActivity(intent);
                    }
                    else
                        MessageBox.ShowMessageBox(this, GetString(Resource.String.TitleNotification), GetString(Resource.String.UpgradeVersionMessage), _isTablet);
                };
            }
            else
            {
                howToBuy.Click += (sender, args) =>
                {
                    // Each tracked button sends an App Center event with category "App" and a
                    // single "Action" property that names the button.
                    string category = "App";
                    var properties = new Dictionary<string, string>
                    {
                        { "Action", "How to play clicked" }
                    };
                    Analytics.TrackEvent(category, properties);

                    SoundHandler.Play(SoundHandler.Sounds.Click);
                    StartActivity(intentHowToPlay);
                };
            }

            fb.Click += (sender, args) =>
            {
                string category = "App";
                var properties = new Dictionary<string, string>
                {
                    { "Action", "Normal FB clicked" }
                };
                Analytics.TrackEvent(category, properties);

                SoundHandler.Play(SoundHandler.Sounds.Click);
                WebUtilities.OpenUrl("https://www.facebook.com/3DLogoQuiz");
            };

            prizes.Click += (sender, args) =>
            {
                string category = "App";
                var properties = new Dictionary<string, string>
                {
                    { "Action", "Obtario Website clicked" }
                };
                Analytics.TrackEvent(category, properties);

                SoundHandler.Play(SoundHandler.Sounds.Click);
                WebUtilities.OpenUrl("http://www.obtario.example");
            };

            incentivizedFacebook.Click += (sender, args) =>
            {
                string category = "App";
                var properties = new Dictionary<string, string>
                {
                    { "Action", "Incentiviced FB clicked" }
                };
                Analytics.TrackEvent(category, properties);

                SoundHandler.Play(SoundHandler.Sounds.Click);
                // The like is recorded in Config as soon as the button is clicked, before the page
                // is opened and whatever happens next. The rate button below records its rating in
                // the same way.
                Config.PlayerFBLiked();
                WebUtilities.OpenUrl("https://www.facebook.com/3DLogoQuiz");
            };

            rate.Click += (sender, args) =>
            {
                string category = "App";
                var properties = new Dictionary<string, string>
                {
                    { "Action", "Incentiviced Rate clicked" }
                };
                Analytics.TrackEvent(category, properties);

                SoundHandler.Play(SoundHandler.Sounds.Click);
                Config.PlayerRated();
                // WebUtilities appends this name to its fixed store package prefix to build the
                // review address.
                WebUtilities.OpenMarketReview("logoquiz3d");
            };

            twitter.Click += (sender, args) =>
            {
                string category = "App";
                var properties = new Dictionary<string, string>
                {
                    { "Action", "Twitter clicked" }
                };
                Analytics.TrackEvent(category, properties);

                SoundHandler.Play(SoundHandler.Sounds.Click);
                WebUtilities.OpenUrl("https://twitter.com/obtario");
            };

            store.Click += (sender, args) =>
            {
                SoundHandler.Play(SoundHandler.Sounds.Click);
                StartActivity(typeof(StoreGoogle));
            };

            // This uses a named method rather than a lambda because it builds a two-step
            // confirmation dialog.
            resetData.Click += resetData_Click;
        }

        /// <summary>
        /// Fills each package button with its name and its progress. For example, 12 of 50 titles
        /// completed in package 0 gives the first line as the package name and the second as "(12
        /// &lt;Out text&gt; 50)". It only works after SetContentView, because it looks the views up
        /// each time it runs.
        /// </summary>
        private void RefreshUI()
        {
            var one = FindViewById<Button>(Resource.Id.levelsButton1);
            var two = FindViewById<Button>(Resource.Id.levelsButton2);
            var coinsText = FindViewById<TextView>(Resource.Id.coinsText);

            one.Text = GetString(Resource.String.FirstPackage) + " \n" + "(" + LevelHandler.GetTotalCompletedTitles(0) + " "
                                + GetString(Resource.String.Out) + " " + LevelHandler.GetTotalTitlesCount(0) + ")";

            two.Text = GetString(Resource.String.SecondPackage) + " \n" + "(" + LevelHandler.GetTotalCompletedTitles(1)
                        + " " + GetString(Resource.String.Out) + " " + LevelHandler.GetTotalTitlesCount(1) + ")";

            // The coin count is formatted with the invariant culture, so it reads the same
            // whatever the device locale.
            coinsText.Text = PlayerHandler.Instance.Coins.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private void resetData_Click(object sender, System.EventArgs e)
        {
            string category = "App";
            var properties = new Dictionary<string, string>
            {
                { "Action", "Reset data clicked" }
            };
            Analytics.TrackEvent(category, properties);

            SoundHandler.Play(SoundHandler.Sounds.Click);
            // Nothing is reset until the player confirms. The No button only closes the dialog.
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetMessage(GetString(Resource.String.ResetDataAlert));
            builder.SetPositiveButton(GetString(Resource.String.Yes), (b, v) =>
            {
                string resetCategory = "App";
                var resetProperties = new Dictionary<string, string>
                {
                    { "Action", "All data reseted" }
                };
                Analytics.TrackEvent(resetCategory, resetProperties);

                SoundHandler.Play(SoundHandler.Sounds.Click);
                // RefreshUI runs straight after the reset so the labels and coins show the reset
                // values before the confirmation message appears.
                Config.Reset();
                this.RefreshUI();

                var okBuilder = new AlertDialog.Builder(this);
                okBuilder.SetMessage(GetString(Resource.String.AllDataDeletedMessage));
                okBuilder.SetPositiveButton("OK", (s, t) => { });
                var ok = okBuilder.Create();
                ok.Show();
            });
            builder.SetNegativeButton(GetString(Resource.String.No), (b, v) => { });
            var alert = builder.Create();

            alert.Show();
        }
    }
}
