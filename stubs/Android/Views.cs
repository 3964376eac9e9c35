// Stand-in for Mono.Android's Android.Views: headless views, touch and key events for the stand-in phone.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum WindowFeatures { NoTitle = 1 }
    [Flags] public enum SoftInput { StateAlwaysHidden = 3, AdjustPan = 0x20 }
    public enum Keycode { Back = 4, VolumeUp = 24, VolumeDown = 25, Enter = 66 }
    public enum KeyEventActions { Down = 0, Up = 1 }
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2 }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        float x, y;
        public MotionEventActions Action { get; private set; }
        /// <summary>
        /// downTime, eventTime and metaState are dropped in this stub, while Android keeps them on
        /// the event.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) =>
            new MotionEvent { Action = action, x = x, y = y };
        public float GetX() => x;
        public float GetY() => y;
    }

    public class Window : Java.Lang.Object
    {
        internal bool Request(View content) =>
            content == null ? true : throw new InvalidOperationException("requestFeature() must be called before adding content");
        /// <summary>
        /// Both setters do nothing in this stub, while Android applies the soft input mode and the
        /// background to the window.
        /// </summary>
        public void SetSoftInputMode(SoftInput mode) { }
        public void SetBackgroundDrawable(Drawable drawable) { }
    }

    public interface IWindowManager
    {
        WindowMetrics CurrentWindowMetrics { get; }
    }

    public class WindowMetrics : Java.Lang.Object
    {
        internal WindowMetrics(Rect bounds) { Bounds = bounds; }
        public Rect Bounds { get; }
    }

    sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        readonly StandIn.Phone phone;
        internal WindowManagerImpl(StandIn.Phone p) { phone = p; }
        public WindowMetrics CurrentWindowMetrics => new WindowMetrics(new Rect(0, 0, phone.Width, phone.Height));
    }

    sealed class Token : Java.Lang.Object, IBinder { }

    public class View : Java.Lang.Object
    {
        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public interface IOnKeyListener
        {
            bool OnKey(View v, Keycode keyCode, KeyEvent e);
        }

        static readonly IBinder token = new Token();
        internal string IdName;
        internal ViewGroup ParentGroup;
        IOnTouchListener touchListener;
        IOnKeyListener keyListener;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public ViewStates Visibility { get; set; }
        public object Tag { get; set; }
        public float Alpha { get; set; } = 1;
        /// <summary>
        /// Every view shares one token in this stub, even when detached, while Android gives null
        /// for a view not attached to a window.
        /// </summary>
        public IBinder WindowToken => token;
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }

        public event EventHandler Click;

        public virtual void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }

        public void Layout(int l, int t, int r, int b)
        {
            var changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l; Top = t; Right = r; Bottom = b;
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

        public void SetOnTouchListener(IOnTouchListener l) { touchListener = l; }
        public void SetOnKeyListener(IOnKeyListener l) { keyListener = l; }

        internal virtual bool Clickable => Click != null;

        public virtual bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e) =>
            Enabled && touchListener != null && touchListener.OnTouch(this, e) || OnTouchEvent(e);

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (Enabled && Clickable && e.Action == MotionEventActions.Up) PerformClick();
            return Clickable;
        }

        internal bool DispatchKey(KeyEvent e) => Enabled && keyListener != null && keyListener.OnKey(this, e.KeyCode, e);

        internal bool Shown => Visibility == ViewStates.Visible && (ParentGroup == null || ParentGroup.Shown && ParentGroup.Shows(this));

        internal IEnumerable<View> Tree()
        {
            yield return this;
            if (this is ViewGroup g)
                for (var i = 0; i < g.ChildCount; i++)
                    foreach (var v in g.GetChildAt(i).Tree()) yield return v;
        }

        internal static View Find(View root, int id)
        {
            if (root != null && id != -1)
                foreach (var v in root.Tree())
                    if (v.Id == id) return v;
            return null;
        }
    }

    public abstract class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }
        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        /// <summary>
        /// A child that already has a parent is added again in this stub, while Android throws
        /// IllegalStateException.
        /// </summary>
        public virtual void AddView(View child)
        {
            child.ParentGroup = this;
            children.Add(child);
        }

        protected abstract override void OnLayout(bool changed, int l, int t, int r, int b);

        internal void Fill()
        {
            foreach (var c in children) c.Layout(0, 0, Width, Height);
        }

        internal virtual bool Shows(View child) => child.Left < ScrollX + Width && child.Right > ScrollX;
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { NotAlways = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager() { }
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;
    }
}
