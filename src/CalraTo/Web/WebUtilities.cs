/*
 * Provides static helpers that open a web link, a store review page or an email composer through
 * Android intents. They all start these intents from the Activity property, which the start screen
 * sets during its creation. If no app can handle a link or review intent, the user sees a toast
 * instead of a crash.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Widget;

namespace CalraTo.Web
{
    internal class WebUtilities
    {
        /// <summary>
        /// Must be set before any helper is called. A null value makes the helpers throw a general
        /// exception, which the link and review helpers do not catch, so it reaches the caller.
        /// </summary>
        public static Activity Activity { get; set; }

        public static void OpenUrl(string url)
        {
            try
            {
                if (Activity == null)
                    throw new Exception("Activity not set in game entry point");

                var uri = Android.Net.Uri.Parse(url);
                var intent = new Intent(Intent.ActionView, uri);
                // NewTask lets the viewer open as its own task instead of inside this app's task.
                intent.AddFlags(ActivityFlags.NewTask);
                Activity.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                Toast.MakeText(Activity, "Webbrowser not found.", ToastLength.Short).Show();
            }
        }

        public static void OpenMarketReview(string gameName)
        {
            try
            {
                if (Activity == null)
                    throw new Exception("Activity not set in game entry point");

                // The given name is appended to a fixed package prefix and opened through the
                // market scheme, so a store app must be present to handle it.
                var uri = "market://details?id=com.obtario." + gameName;

                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri));
                Activity.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                Toast.MakeText(Activity, "Webbrowser not found.", ToastLength.Short).Show();
            }
        }

        public static void OpenEmail(string mail, string subject)
        {
            try
            {
                if (Activity == null)
                    throw new Exception("Activity not set in game entry point");

                var email = new Intent(Intent.ActionSend);
                // The rfc822 type, together with the chooser, limits the offered apps to ones that
                // handle email. Any failure, including a missing activity, ends in the toast
                // below.
                email.SetType("message/rfc822");
                email.PutExtra(Intent.ExtraEmail, new[] { mail });
                email.PutExtra(Intent.ExtraSubject, subject);

                Activity.StartActivity(Intent.CreateChooser(email, "Send mail..."));
            }
            catch (Exception)
            {
                Toast.MakeText(Activity, "There are no email clients installed.", ToastLength.Short).Show();
            }
        }
    }
}
