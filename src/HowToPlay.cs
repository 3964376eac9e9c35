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
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);

            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            SetContentView(Resource.Layout.helpPhone);

            var helpImage = FindViewById<ImageView>(Resource.Id.helpImage);
            // The value 150 is assigned to the Alpha property.
            helpImage.Alpha = 150;
        }
    }
}
