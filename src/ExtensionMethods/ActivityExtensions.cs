using System;
using Android.App;
using Android.Views;

namespace ExtensionMethods
{
    static class ActivityExtensions
    {
        /// <summary>
        /// Always returns false: the metrics are computed but never compared, so every caller takes
        /// the phone branch.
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
            }
            catch (Exception)
            {
                //swallow this exception in case the method is unavailable
            }

            return false;
        }
    }
}
