using System;
using Android.App;
using Android.Views;

namespace ExtensionMethods
{
    static class ActivityExtensions
    {
        /// <summary>
        /// True when the screen's diagonal is at least 6.5 inches, so tablets take the tablet
        /// branch and phones the phone branch.
        /// </summary>
        public static bool IsXLargeScreen(this Activity activity)
        {
            // CurrentWindowMetrics needs a recent API level; on older devices the call throws and
            // the catch keeps the result false.
            try
            {
                var width = activity.WindowManager.CurrentWindowMetrics.Bounds.Width();
                var height = activity.WindowManager.CurrentWindowMetrics.Bounds.Height();
                var dm = activity.Resources.DisplayMetrics;
                var x = dm.WidthPixels / dm.Xdpi;
                var y = dm.HeightPixels / dm.Ydpi;
                var diagonalInches = Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));
                return diagonalInches >= 6.5;
            }
            catch (Exception)
            {
                //swallow this exception in case the method is unavailable
            }

            return false;
        }
    }
}
