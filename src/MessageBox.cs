/*
 * Builds and shows modal, title-less dialogs on an activity. Each one picks a tablet or phone
 * layout, makes the window background transparent and wires its OK button. The logo-completed
 * dialog shows the coin reward, and shows the new-level banner when LevelHandler reports one. Its
 * OK handler opens the all-completed dialog the first time every title is done; otherwise it
 * finishes the calling activity. The static flag shared across calls lets the all-completed dialog
 * appear at most once per process, while the plain and large-content dialogs only dismiss
 * themselves.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace LogoQuiz3DAndroid
{
    internal class MessageBox
    {
        /// <summary>
        /// Set the first time the all-completed dialog is opened. Being static, it stays set for
        /// the rest of the process, so later logo completions just finish the activity.
        /// </summary>
        private static bool _allClearedAlreadyShowed;

        public static void ShowLogoCompletedMessageBox(Activity context, bool isTablet)
        {
            var dialog = new Dialog(context);
            dialog.RequestWindowFeature((int) WindowFeatures.NoTitle);
            // Only the OK button closes the dialog; touching outside it does nothing.
            dialog.SetCanceledOnTouchOutside(false);

            if (isTablet)
            {
                dialog.SetContentView(Resource.Layout.messagebox_logocompleted_tablet);
            }
            else
            {
                dialog.SetContentView(Resource.Layout.messagebox_logocompleted);
            }

            var newLevelUnlocked = LevelHandler.HasNewLevelBeenUnlocked();

            var newLevelUnlockedLayout = dialog.FindViewById<LinearLayout>(Resource.Id.LayoutNewLevelUnlocked);

            // The banner is made visible only when a level was unlocked; otherwise it keeps
            // whatever visibility the layout gives it.
            if (newLevelUnlocked)
            {
                newLevelUnlockedLayout.Visibility = ViewStates.Visible;
            }

            // A color with alpha 0 is fully transparent, so only the layout's own drawing shows
            // instead of the default dialog frame.
            dialog.Window.SetBackgroundDrawable(new ColorDrawable(new Color(0, 0, 0, 0)));
            var coinsTextBox = dialog.FindViewById<TextView>(Resource.Id.CoinsAmountTextView);
            // The amount matches what PlayerHandler.InsertCorrectAnswer adds: 10 coins in the full
            // version, 5 otherwise. It is formatted into the resource string's first placeholder.
            if (Config.IsFullVersion)
            {
                coinsTextBox.Text = string.Format(context.GetString(Resource.String.CorrectAnswerAmount), "10");
            }
            else
            {
                coinsTextBox.Text = string.Format(context.GetString(Resource.String.CorrectAnswerAmount), "5");
            }

            var okButton = dialog.FindViewById<Button>(Resource.Id.buttonOk);

            okButton.Click += (o, eventArgs) =>
            {
                if (!_allClearedAlreadyShowed)
                {
                    // The completed totals are recomputed right before IsAllCompleted is asked.
                    LevelHandler.ComputeTotalCompletedTitles();

                    if (LevelHandler.IsAllCompleted())
                    {
                        // The flag is set before the dialog is shown. The activity is not finished
                        // in this branch; the all-completed dialog's OK button does that.
                        _allClearedAlreadyShowed = true;
                        SoundHandler.Play(SoundHandler.Sounds.AllCompleted);
                        ShowMessageBoxAllCompleted(context,isTablet);
                    }
                    else
                    {
                        context.Finish();
                    }
                }
                else
                {
                    context.Finish();
                }

                // Runs after whichever branch was taken, so this dialog is closed in every case,
                // including when a second dialog has just been shown.
                dialog.Dismiss();
            };

            dialog.Show();
        }

        public static void ShowMessageBox(Activity context, string title, string message, bool isTablet)
        {
            var dialog = new Dialog(context);
            dialog.RequestWindowFeature((int) WindowFeatures.NoTitle);
            dialog.SetCanceledOnTouchOutside(false);
            if (isTablet)
            {
                dialog.SetContentView(Resource.Layout.messagebox_tablet);
            }
            else
            {
                dialog.SetContentView(Resource.Layout.messagebox);
            }

            dialog.Window.SetBackgroundDrawable(new ColorDrawable(new Color(0, 0, 0, 0)));
            var okButton = dialog.FindViewById<Button>(Resource.Id.buttonOk);

            // OK only closes the dialog; the activity stays open.
            okButton.Click += (o, eventArgs) => { dialog.Dismiss(); };


            var titleView = dialog.FindViewById<TextView>(Resource.Id.TextViewTitle);
            // The message goes into the view whose id is TextViewTitles.
            var textView = dialog.FindViewById<TextView>(Resource.Id.TextViewTitles);
            titleView.Text = title;
            textView.Text = message;

            dialog.Show();
        }

        public static void ShowMessageBoxAllCompleted(Activity context, bool isTablet)
        {
            var dialog = new Dialog(context);
            dialog.RequestWindowFeature((int) WindowFeatures.NoTitle);
            dialog.SetCanceledOnTouchOutside(false);

            if (isTablet)
            {
                dialog.SetContentView(Resource.Layout.messagebox_allclear_tablet);
            }
            else
            {
                dialog.SetContentView(Resource.Layout.messagebox_allclear);
            }

            dialog.Window.SetBackgroundDrawable(new ColorDrawable(new Color(0, 0, 0, 0)));

            var okButton = dialog.FindViewById<Button>(Resource.Id.buttonOk);

            okButton.Click += (o, eventArgs) =>
            {
                // Dismissed first, then the activity that showed the dialog chain is finished.
                dialog.Dismiss();
                context.Finish();
            };

            dialog.Show();
        }

        /// <summary>
        /// Same flow as ShowMessageBox, but with its own layouts and a separate text view id meant
        /// for longer text.
        /// </summary>
        public static void ShowMessageBoxLargeContent(Activity context, string title, string text, bool isTablet)
        {
            var dialog = new Dialog(context);
            dialog.RequestWindowFeature((int) WindowFeatures.NoTitle);
            dialog.SetCanceledOnTouchOutside(false);

            if (isTablet)
            {
                dialog.SetContentView(Resource.Layout.messagebox_large_content_tablet);
            }
            else
            {
                dialog.SetContentView(Resource.Layout.messagebox_large_content);
            }

            dialog.Window.SetBackgroundDrawable(new ColorDrawable(new Color(0, 0, 0, 0)));
            var okButton = dialog.FindViewById<Button>(Resource.Id.buttonOk);

            okButton.Click += (o, eventArgs) => { dialog.Dismiss(); };


            var titleView = dialog.FindViewById<TextView>(Resource.Id.TextViewTitle);
            var textView = dialog.FindViewById<TextView>(Resource.Id.TextViewLargeContent);
            titleView.Text = title;
            textView.Text = text;

            dialog.Show();
        }
    }
}
