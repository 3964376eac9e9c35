/*
 * Shows the help screen in portrait with its help image drawn partly transparent.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using static Android.Views.View;

namespace LogoQuiz3DAndroid
{
    [Activity(Label = "How to play")]
    public class HowToPlay : SuperActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Requested before SetContentView, because Android rejects window features once
            // content is set.
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);

            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            SetContentView(Resource.Layout.helpPhone);

            var helpImage = FindViewById<ImageView>(Resource.Id.helpImage);
            // Alpha runs from 0 to 1, so 150 of 255 leaves the image partly transparent.
            helpImage.Alpha = 150 / 255f;
        }
    }
}
