/*
 * Captures the system AudioManager when the activity is created and maps the hardware volume keys
 * to the music stream, showing the system volume UI, while every other key goes to default
 * handling.
 */
using Android.App;
using Android.Media;
using Android.OS;
using Android.Views;

namespace LogoQuiz3DAndroid
{
    public class SuperActivity : Activity
    {
        /// <summary>
        /// Set in OnCreate before base.OnCreate, so it is ready before any key event is handled.
        /// </summary>
        protected AudioManager _audio;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this._audio = (AudioManager)GetSystemService(Activity.AudioService);
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Returning true marks a volume key as consumed, so the default volume handling does not
        /// also run.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            switch (keyCode)
            {
                case Keycode.VolumeUp:
                    this._audio.AdjustStreamVolume(Stream.Music, Adjust.Raise, VolumeNotificationFlags.ShowUi);
                    return true;
                case Keycode.VolumeDown:
                    this._audio.AdjustStreamVolume(Stream.Music, Adjust.Lower, VolumeNotificationFlags.ShowUi);
                    return true;
                default:
                    return base.OnKeyDown(keyCode, e);
            }
        }
    }
}
