/*
 * Shows the six level tiles of the currently selected package and opens the level screen for a
 * tapped tile once enough titles are completed. A tile's level index is its Tag number plus the
 * package number times six. A level unlocks when its Needed count is at most the package's
 * completed-title total, which is recomputed on every resume before the tiles are redrawn. On
 * screens that are not extra large, a horizontal pager and a radio group of tabs are kept in step
 * by two nested listeners that reach them through static fields.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ExtensionMethods;
using Android.Content;

namespace LogoQuiz3DAndroid
{
    [Activity(Label = "Level Select")]
    public class LevelSelect : SuperActivity
    {
        /// <summary>
        /// Static so the nested listener classes, which hold no reference to the activity, can
        /// reach the pager and tabs; they point at the most recently created activity's views
        /// until that activity is destroyed.
        /// </summary>
        private static HorizontalPager _mPager;
        private static RadioGroup _mRadioGroup;

        /// <summary>
        /// Tiles per package and the stride between packages in LevelHandler.Levels; package 2,
        /// tile 3 maps to level 3 + 2 * 6 = 15.
        /// </summary>
        private const int NumLevels = 6;

        protected override void OnCreate (Bundle bundle)
		{ 
			base.OnCreate (bundle);
            this.RequestWindowFeature(WindowFeatures.NoTitle);

            // Only the non-extra-large layout wires up the pager and tabs; the landscape branch
            // leaves the static fields as they are.
            if (!this.IsXLargeScreen())
            {
                SetContentView(Resource.Layout.LevelSelect);
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

                _mPager = (HorizontalPager)FindViewById(Resource.Id.horizontal_pager);
                var onTabSelectedListener = new OnCheckedChangedListener();
                var onScreenSwitchListener = new OnScreenSwitchListener();
                // A page swipe checks the matching tab, and a tab check moves the pager, so both
                // controls always show the same page.
                _mPager.setOnScreenSwitchListener(onScreenSwitchListener);

                _mRadioGroup = (RadioGroup)FindViewById(Resource.Id.tab_radiogroup);
                _mRadioGroup.SetOnCheckedChangeListener(onTabSelectedListener);
            }
            else
            {
                SetContentView(Resource.Layout.LevelSelectL);
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
            }

            ImageView level1 = FindViewById<ImageView>(Resource.Id.levelImage1);
            ImageView level2 = FindViewById<ImageView>(Resource.Id.levelImage2);
            ImageView level3 = FindViewById<ImageView>(Resource.Id.levelImage3);
            ImageView level4 = FindViewById<ImageView>(Resource.Id.levelImage4);
            ImageView level5 = FindViewById<ImageView>(Resource.Id.levelImage5);
            ImageView level6 = FindViewById<ImageView>(Resource.Id.levelImage6);

            ImageView[] levelImages = new[] { level1, level2, level3, level4, level5, level6 };

            // The same handler serves every tile; it tells them apart by each view's Tag, which
            // must hold the tile number 0 to 5 as text.
            for (int i = 0; i < NumLevels; i++)
		    {
                levelImages[i].Click += LevelSelect_Click;
		    }
		}

        void LevelSelect_Click(object sender, EventArgs e)
        {
            ImageView v = (ImageView)sender;
            // Convert.ToInt32 throws a FormatException if the Tag text is not a number.
            int currentLevel = Convert.ToInt32(v.Tag.ToString());
            int targetLevel = currentLevel + LevelHandler.SelectedPackage * NumLevels;
            
            // Uses the total stored by the last ComputeTotalCompletedTitles call in OnResume, so
            // the check matches what the tiles currently show.
            if (LevelHandler.Levels[targetLevel].Needed <= LevelHandler.GetTotalCompletedTitles(LevelHandler.SelectedPackage))
            {
                Intent intent = new Intent(this, typeof (LevelScreen));
                SoundHandler.Play(SoundHandler.Sounds.Click);

                // Resets the saved scroll offset, so a level opened from here starts at its
                // beginning instead of where a different level was left.
                Config.LevelScrollPositionX = 0;
                Config.LevelScrollPositionY = 0;
                
                intent.PutExtra("level", targetLevel);
                StartActivity(intent);
            }
            else
            {
                // A locked tile only plays the failure sound and stays on this screen.
                SoundHandler.Play(SoundHandler.Sounds.Failed);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Must come before the tile loop, since SetLevelText compares each level's Needed
            // count with these totals.
            LevelHandler.ComputeTotalCompletedTitles();


            TextView level1Text = FindViewById<TextView>(Resource.Id.LevelText1);
            TextView level2Text = FindViewById<TextView>(Resource.Id.LevelText2);
            TextView level3Text = FindViewById<TextView>(Resource.Id.LevelText3);
            TextView level4Text = FindViewById<TextView>(Resource.Id.LevelText4);
            TextView level5Text = FindViewById<TextView>(Resource.Id.LevelText5);
            TextView level6Text = FindViewById<TextView>(Resource.Id.LevelText6);

            ImageView level1 = FindViewById<ImageView>(Resource.Id.levelImage1);
            ImageView level2 = FindViewById<ImageView>(Resource.Id.levelImage2);
            ImageView level3 = FindViewById<ImageView>(Resource.Id.levelImage3);
            ImageView level4 = FindViewById<ImageView>(Resource.Id.levelImage4);
            ImageView level5 = FindViewById<ImageView>(Resource.Id.levelImage5);
            ImageView level6 = FindViewById<ImageView>(Resource.Id.levelImage6);

            TextView[] levelTexts = new[] { level1Text, level2Text, level3Text, level4Text, level5Text, level6Text };
            ImageView[] levelImages = new[] { level1, level2, level3, level4, level5, level6 };

            for (int i = 0; i < NumLevels; ++i)
            {
                // Maps tile i to its level in the selected package, the same formula the click
                // handler uses.
                int targetLevel = i + LevelHandler.SelectedPackage * NumLevels;
                SetLevelText(targetLevel, LevelHandler.Levels[targetLevel], levelTexts[i], levelImages[i]);
            }
        }

        /// <summary>
        /// Releases the static views so they don't keep this destroyed activity alive; a newer
        /// LevelSelect that already holds them keeps its own.
        /// </summary>
        protected override void OnDestroy()
        {
            // Clears the statics only when they still point at this activity's pager, so an
            // activity destroyed after a newer one was created leaves the newer views in place.
            if (_mPager == FindViewById(Resource.Id.horizontal_pager))
            {
                _mPager = null;
                _mRadioGroup = null;
            }
            base.OnDestroy();
        }

	    /// <summary>
	    /// Callers pass levelData as LevelHandler.Levels[level], so the lock check and the progress
	    /// text read the same entry.
	    /// </summary>
	    private void SetLevelText(int level, Level levelData, TextView text, ImageView image)
	    {
            if (LevelHandler.Levels[level].Needed > LevelHandler.GetTotalCompletedTitles(LevelHandler.SelectedPackage))
            {
                // Remaining titles to unlock, for example Needed 20 with 12 completed shows 8; the
                // tile image stays as the layout sets it.
                int titlesNeeded = LevelHandler.Levels[level].Needed - LevelHandler.GetTotalCompletedTitles(LevelHandler.SelectedPackage);
                text.Text = string.Format(GetString(Resource.String.level_locked), titlesNeeded);
                                
            }
            else
            {
                image.SetImageResource(Resource.Drawable.level_tile_animated);
                // Unlocked tiles switch to the animated drawable and show completed over total for
                // the level.
                text.Text = string.Format(GetString(Resource.String.level_text), levelData.NumCompleted, levelData.Total);
            }                     
	    }

        #region Eventhandlers

        class OnScreenSwitchListener : HorizontalPager.OnScreenSwitchListener
        {            
            public void onScreenSwitched(int screen)
            {
                // Screens 0 to 5 map to tab buttons 0 to 5; any other screen number leaves the
                // tabs unchanged.
                switch (screen)
                {
                    case 0:
                        _mRadioGroup.Check(Resource.Id.button0);
                        break;
                    case 1:
                        _mRadioGroup.Check(Resource.Id.button1);
                        break;
                    case 2:
                        _mRadioGroup.Check(Resource.Id.button2);
                        break;
                    case 3:
                        _mRadioGroup.Check(Resource.Id.button3);
                        break;
                    case 4:
                        _mRadioGroup.Check(Resource.Id.button4);
                        break;
                    case 5:
                        _mRadioGroup.Check(Resource.Id.button5);
                        break;
                }
            }          
        }

        /// <summary>
        /// Java.Lang.Object is the base required for a managed class to implement an Android Java
        /// listener interface such as IOnCheckedChangeListener.
        /// </summary>
        class OnCheckedChangedListener : Java.Lang.Object,
           RadioGroup.IOnCheckedChangeListener
        {
            public void OnCheckedChanged(RadioGroup group, int checkedId)
            {
                // The reverse of the screen mapping: tab button n moves the pager to screen n, and
                // unknown IDs are ignored.
                switch (checkedId)
                {
                    case Resource.Id.button0:
                        _mPager.setCurrentScreen(0, true);
                        break;
                    case Resource.Id.button1:
                        _mPager.setCurrentScreen(1, true);
                        break;
                    case Resource.Id.button2:
                        _mPager.setCurrentScreen(2, true);
                        break;
                    case Resource.Id.button3:
                        _mPager.setCurrentScreen(3, true);
                        break;
                    case Resource.Id.button4:
                        _mPager.setCurrentScreen(4, true);
                        break;
                     case Resource.Id.button5:
                        _mPager.setCurrentScreen(5, true);
                        break;
                }
            }
        }
        #endregion
    }
}
