// Stand-in for Mono.Android's Java.* bindings and small Android namespaces (Runtime, OS, Net, Util, Text).
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose() { }
    }

    public class Runtime : Object
    {
        public static Runtime GetRuntime() => new Runtime();
        /// <summary>
        /// Fixed at 256 MiB whatever the host has; on Android this is the app's heap limit.
        /// </summary>
        public long MaxMemory() => 256L << 20;
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public static Locale Default => new Locale();
        /// <summary>
        /// Always "US"; Android gives the country of the device's locale.
        /// </summary>
        public string Country => "US";
    }

    public class UUID : Java.Lang.Object
    {
        readonly Guid id = Guid.NewGuid();
        public static UUID RandomUUID() => new UUID();
        public override string ToString() => id.ToString();
    }
}

namespace Java.IO
{
    public class FileDescriptor : Java.Lang.Object
    {
        internal string Path;
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.OS
{
    public static class Build
    {
        public static string Model => "Stand-in";
    }

    public class Bundle : Java.Lang.Object { }

    public interface IBinder { }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string s) { text = s; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg) => 0;
    }

    public interface IAttributeSet { }

    public enum DisplayMetricsDensity { Default = 160 }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; internal set; }
        public int HeightPixels { get; internal set; }
        public float Xdpi { get; internal set; }
        public float Ydpi { get; internal set; }
        public DisplayMetricsDensity DensityDpi { get; internal set; }
    }
}

namespace Android.Text
{
    enum TextDirection { }
}
