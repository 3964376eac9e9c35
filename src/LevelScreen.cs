/*
 * Shows the logos of one level as tappable images and opens the question screen for the tapped
 * logo. OnCreate reads the level index from the launching intent. LoadImages then decodes every
 * logo image of that level from the app assets, and Initialize binds those bitmaps by position to
 * 35 fixed image views and wires their clicks. Each resume re-reads the Completed flags so the
 * completion markers match progress made on the question screen. The horizontal scroll position is
 * written to Config when a logo is tapped and is restored from Config whenever window focus
 * changes, so returning from a question keeps the same place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Util;
using Android.Widget;
using ExtensionMethods;

namespace LogoQuiz3DAndroid
{
	[Activity (Label = "Level")]			
	public class LevelScreen : SuperActivity
	{
        /// <summary>
        /// Zero-based index into LevelHandler.Levels, taken from the "level" intent extra and
        /// passed on unchanged to the question screen.
        /// </summary>
        private int _level;
        /// <summary>
        /// Decoded bitmaps in the same order as _logos, so _images[n] is the picture of _logos[n];
        /// all of them stay in memory for the activity's lifetime.
        /// </summary>
        private List<Bitmap> _images;
        private List<Logo> _logos;
        /// <summary>
        /// Completion markers matched by position to _logos; they are shown or hidden in OnResume.
        /// </summary>
        private List<ImageView> _logoCompletedViews;
        private HorizontalScrollView _scrollView;

        protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate (bundle);	
            // Android only accepts window feature requests before content is set, so this must
            // stay ahead of both SetContentView calls below.
            this.RequestWindowFeature(WindowFeatures.NoTitle);

		    if (this.IsXLargeScreen())
		    {
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
                SetContentView (Resource.Layout.LevelActivityL);
		    }
            else
		    {
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
                SetContentView(Resource.Layout.LevelActivity);
            }
            // Falls back to level 0 when the extra is absent.
            _level = Intent.GetIntExtra("level", 0);
            // Must run before Initialize, which reads _images by index when it assigns bitmaps to
            // views.
            LoadImages();            
            Initialize();
		}

        protected override void OnPause()
        {
            // https://bugzilla.xamarin.com/show_bug.cgi?id=26196
            GC.Collect(2);
            // GC.Collect(2) collects all generations, so a full collection finishes before the
            // activity is paused.
            base.OnPause();
        }

	    protected override void OnResume()
	    {
            // OnResume runs after OnCreate and again on every return to this screen, so completion
            // made on the question screen shows here without recreating the activity.
            int count = 0;
            foreach (var logoCompleted in _logoCompletedViews)
            {
                // Marker n is matched to _logos[n] by position, the same pairing Initialize uses
                // for the images.
                bool completed = _logos[count].Completed;
                if (!completed)
                {
                    logoCompleted.Visibility = ViewStates.Invisible;
                }
                else
                {
                    logoCompleted.Visibility = ViewStates.Visible;                    
                }
                count++;
            }

            
	        base.OnResume();
	    }

        void LoadImages()
        {
            _images = new List<Bitmap>();

            // The Logo list is shared with LevelHandler rather than copied, so Completed values
            // read later in OnResume reflect changes made elsewhere to these same objects.
            _logos = LevelHandler.Levels[_level].Logos;
            
            for (int i = 0; i < _logos.Count; i++)
            {
                // Asset paths are built as Logos/levels/<level>/<image>; for level 2 and an image
                // named a.png this gives Logos/levels/2/a.png.
                var ass = Assets.Open("Logos/levels/" + _level + "/" + _logos[i].Image);
                var options = new BitmapFactory.Options();
                // With scaling on, the bitmap is resized by InTargetDensity / InDensity, treating
                // source files as 160 dpi; on a 320 dpi device a 100-pixel-wide file decodes 200
                // pixels wide.
                options.InScaled = true;
                options.InDensity = (int) DisplayMetricsDensity.Default;
                options.InTargetDensity = (int)Resources.DisplayMetrics.DensityDpi;
                // Passed as the out-padding argument of DecodeStream; its result is not read.
                var rect = new Rect();
                var image = BitmapFactory.DecodeStream(ass, rect, options);

                // The stream is closed only after the decode has consumed it.
                ass.Close();
                _images.Add(image);
            }
        }

	    private void Initialize()
	    {
            // The stored level is zero-based, so _level 0 is titled with 1; the invariant culture
            // keeps the number in plain digits on every locale.
            Title = GetString(Resource.String.level) + " " + (_level + 1).ToString(CultureInfo.InvariantCulture);

            List<ImageView> logos = new List<ImageView>();
            logos.Add(FindViewById<ImageView>(Resource.Id.logo1));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo2));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo3));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo4));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo5));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo6));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo7));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo8));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo9));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo10));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo11));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo12));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo13));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo14));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo15));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo16));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo17));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo18));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo19));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo20));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo21));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo22));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo23));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo24));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo25));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo26));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo27));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo28));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo29));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo30));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo31));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo32));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo33));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo34));
            logos.Add(FindViewById<ImageView>(Resource.Id.logo35));

            // Kept in a field, unlike the logo views, because OnResume updates these markers on
            // every resume.
            _logoCompletedViews = new List<ImageView>();
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted1));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted2));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted3));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted4));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted5));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted6));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted7));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted8));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted9));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted10));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted11));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted12));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted13));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted14));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted15));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted16));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted17));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted18));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted19));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted20));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted21));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted22));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted23));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted24));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted25));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted26));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted27));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted28));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted29));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted30));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted31));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted32));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted33));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted34));
            _logoCompletedViews.Add(FindViewById<ImageView>(Resource.Id.logoCompleted35));

            int i = 0;
            // Logo view n receives _images[n], so the view order above must match the order of
            // Logos in the level data.
            foreach (var logo in logos)
	        {
	            logo.SetImageBitmap(_images[i]);
	            // A fresh local on each pass, so each click handler captures its own index.
	            // Capturing i would give every handler the value i holds after the loop, 35.
	            int logoID = i;
                logo.Click += (sender, args) => NavigateToLogo(logoID);
	            i++;
	        }

            // Looked up last; OnWindowFocusChanged and NavigateToLogo both use it to read or
            // restore the scroll offset.
            _scrollView = FindViewById<HorizontalScrollView>(Resource.Id.horizontalScrollView1);
        }

        /// <summary>
        /// Runs on both gaining and losing focus, since hasFocus is not checked, and each time
        /// restores the offset last saved in Config.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            _scrollView.ScrollTo(Config.LevelScrollPositionX, Config.LevelScrollPositionY);
        }

        private void NavigateToLogo(int logoID)
        {
            // The question screen receives the level and the tapped logo's index, which also
            // indexes _logos.
            Intent intent = new Intent(this, typeof(Question));
            SoundHandler.Play(SoundHandler.Sounds.Click);

            // Saved before leaving so the offset can be restored when this screen regains focus.
            // LevelSelect resets these values to 0 when a level is opened from there.
            Config.LevelScrollPositionX = _scrollView.ScrollX;
            Config.LevelScrollPositionY = _scrollView.ScrollY;

            intent.PutExtra("level", _level);
            intent.PutExtra("logo", logoID);            
            this.StartActivity(intent);
        }
	}
}
