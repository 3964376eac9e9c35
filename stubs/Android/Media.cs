// Stand-in for Mono.Android's Android.Graphics, Android.Graphics.Drawables and Android.Media: images are not decoded and sounds not played, only recorded.
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Java.IO;

namespace Android.Graphics
{
    public class Rect : Java.Lang.Object
    {
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public int Left, Top, Right, Bottom;
        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
    }

    public struct Color
    {
        public Color(int r, int g, int b, int a) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }
        public byte R, G, B, A;
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        internal string Source;
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InScaled { get; set; }
            public int InDensity { get; set; }
            public int InTargetDensity { get; set; }
        }

        /// <summary>
        /// Reads no pixels and ignores outPadding and opts; the bitmap only keeps the asset's name,
        /// or null when the stream is not an asset.
        /// </summary>
        public static Bitmap DecodeStream(System.IO.Stream @is, Rect outPadding, Options opts) =>
            new Bitmap { Source = (@is as AssetStream)?.Asset };
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal readonly string Name;
        internal Drawable(string name) { Name = name; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) : base($"#{color.A:x2}{color.R:x2}{color.G:x2}{color.B:x2}") { }
    }
}

namespace Android.Media
{
    public enum Stream { Music = 3 }
    public enum Adjust { Lower = -1, Raise = 1 }
    [Flags] public enum VolumeNotificationFlags { ShowUi = 1 }

    public class AudioManager : Java.Lang.Object
    {
        readonly Dictionary<Stream, int> volumes = new Dictionary<Stream, int>();
        internal AudioManager() { }
        public int GetStreamVolume(Stream streamType) => volumes.GetValueOrDefault(streamType, 8);
        public void AdjustStreamVolume(Stream streamType, Adjust direction, VolumeNotificationFlags flags) =>
            volumes[streamType] = Math.Clamp(GetStreamVolume(streamType) + (int)direction, 0, 15);
    }

    public class MediaPlayer : Java.Lang.Object
    {
        readonly StandIn.Phone phone = StandIn.Phone.Current;
        string source;
        bool prepared;

        public void SetDataSource(FileDescriptor fd, long offset, long length) => source = fd.Path;
        public void Prepare() => prepared = source != null ? true : throw new InvalidOperationException("prepare called in state Idle");

        public void Start()
        {
            // Plays nothing; a prepared player only appends its asset name to the phone's sound
            // list.
            if (prepared) (StandIn.Phone.Current ?? phone)?.SoundList.Add(source);
        }
    }
}
