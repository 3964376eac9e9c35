// Stand-in for Mono.Android's Android.Content (Context, Intent, assets, resources) and AndroidX.Core.Content.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views.InputMethods;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AudioService = "audio", ActivityService = "activity", InputMethodService = "input_method";
        internal StandIn.Phone Phone = StandIn.Phone.Current;

        public AssetManager Assets => new AssetManager();
        public Resources Resources => new Resources(Phone);
        public string GetString(int resId) => Phone.String(Phone.Name("String", resId));

        public Java.Lang.Object GetSystemService(string name) => name switch
        {
            AudioService => Phone.Audio,
            ActivityService => new ActivityManager(),
            InputMethodService => new InputMethodManager(),
            _ => null
        };

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public void StartActivity(Intent intent)
        {
            // An intent with no component is only recorded and never throws
            // ActivityNotFoundException; Android throws that exception when no app can handle it.
            if (intent.Component == null) Phone.IntentList.Add(intent);
            else Phone.Post(() => Phone.Launch(intent));
        }
    }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }

    public class ActivityNotFoundException : Exception { }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW", ActionSend = "android.intent.action.SEND",
            ActionChooser = "android.intent.action.CHOOSER", ExtraEmail = "android.intent.extra.EMAIL",
            ExtraSubject = "android.intent.extra.SUBJECT", ExtraText = "android.intent.extra.TEXT",
            ExtraTitle = "android.intent.extra.TITLE", ExtraIntent = "android.intent.extra.INTENT";
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        internal System.Type Component;

        public Intent(Context packageContext, System.Type type) { Component = type; }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, string[] value) => Put(name, value);
        Intent Put(string name, object value) { extras[name] = value; return this; }
        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        public string GetStringExtra(string name) => extras.GetValueOrDefault(name) as string;
        public Java.Lang.Object GetParcelableExtra(string name) => extras.GetValueOrDefault(name) as Java.Lang.Object;
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetType(string type) { Type = type; return this; }

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent(ActionChooser).Put(ExtraIntent, target).Put(ExtraTitle, title);
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        internal Resources(StandIn.Phone p)
        {
            DisplayMetrics = new DisplayMetrics
            {
                WidthPixels = p.Width, HeightPixels = p.Height, Xdpi = p.Dpi, Ydpi = p.Dpi, DensityDpi = (DisplayMetricsDensity)p.Dpi
            };
        }

        public DisplayMetrics DisplayMetrics { get; }
    }

    public class AssetManager : Java.Lang.Object
    {
        internal AssetManager() { }

        public Stream Open(string fileName)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Assets", fileName);
            if (!File.Exists(file)) throw new FileNotFoundException(fileName);
            return new AssetStream(file, fileName);
        }

        public AssetFileDescriptor OpenFd(string fileName)
        {
            long length;
            using (var s = Open(fileName)) length = s.Length;
            return new AssetFileDescriptor { FileDescriptor = new Java.IO.FileDescriptor { Path = fileName }, Length = length };
        }
    }

    sealed class AssetStream : FileStream
    {
        internal readonly string Asset;
        internal AssetStream(string file, string asset) : base(file, FileMode.Open, FileAccess.Read) { Asset = asset; }
    }

    public class AssetFileDescriptor : Java.Lang.Object
    {
        internal AssetFileDescriptor() { }
        public Java.IO.FileDescriptor FileDescriptor { get; internal set; }
        /// <summary>
        /// Always 0, since each asset is its own file here; on Android, assets sit inside the
        /// package and this offset points into it.
        /// </summary>
        public long StartOffset => 0;
        public long Length { get; internal set; }
        /// <summary>
        /// Does nothing; Android's close releases the file descriptor.
        /// </summary>
        public void Close() { }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Drawable GetDrawable(Android.Content.Context context, int id) =>
            new Drawable("@drawable/" + context.Phone.Name("Drawable", id));
    }
}
