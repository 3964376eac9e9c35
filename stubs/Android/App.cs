// Stand-in for Mono.Android's Android.App: activities and dialogs on the stand-in phone.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class ActivityManager : Java.Lang.Object
    {
        internal ActivityManager() { }
        /// <summary>
        /// Fixed at 256 here; Android's ActivityManager reports the device's per-app memory class.
        /// </summary>
        public int MemoryClass => 256;
    }

    public class Activity : Context
    {
        internal View Root, Focus;
        internal readonly List<Dialog> Dialogs = new List<Dialog>();
        bool finishing;

        public Intent Intent { get; set; }
        public string Title { get; set; }
        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; } = Android.Content.PM.ScreenOrientation.Unspecified;
        public Window Window { get; } = new Window();
        public IWindowManager WindowManager => new WindowManagerImpl(Phone);
        public View CurrentFocus => Focus;

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnDestroy() { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back) return false;
            Finish();
            return true;
        }

        public bool RequestWindowFeature(WindowFeatures featureId) => Window.Request(Root);
        public void SetContentView(int layoutResID) => Root = Phone.Inflate(this, layoutResID);
        public View FindViewById(int id) => View.Find(Root, id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void RunOnUiThread(Action action)
        {
            if (StandIn.Phone.Current == Phone) action();
            else Phone.Post(action);
        }

        public virtual void Finish()
        {
            if (finishing) return;
            finishing = true;
            Phone.Post(() => Phone.Close(this));
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class Dialog : Java.Lang.Object
    {
        internal readonly Activity Owner;
        internal View Root;

        public Dialog(Context context) { Owner = (Activity)context; }

        public Window Window { get; } = new Window();
        public bool RequestWindowFeature(int featureId) => Window.Request(Root);
        /// <summary>
        /// Ignores its argument; on Android, true makes a touch outside the dialog cancel it.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public void SetContentView(int layoutResID) => Root = Owner.Phone.Inflate(Owner, layoutResID);
        public View FindViewById(int id) => View.Find(Root, id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        /// <summary>
        /// Only adds the dialog to its activity's list, once; Android's Dialog.show also runs the
        /// dialog's onCreate on first show, and onStart.
        /// </summary>
        public void Show()
        {
            if (!Owner.Dialogs.Contains(this)) Owner.Dialogs.Add(this);
        }

        public void Dismiss() => Owner.Dialogs.Remove(this);
        public void Cancel() => Dismiss();
    }

    public class AlertDialog : Dialog
    {
        AlertDialog(Context context) : base(context) { }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            string message;
            readonly List<(string Id, int Which, string Text, EventHandler<DialogClickEventArgs> Handler)> buttons =
                new List<(string, int, string, EventHandler<DialogClickEventArgs>)>();

            public Builder(Context context) { this.context = context; }

            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Add("button1", -1, text, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Add("button2", -2, text, handler);
            Builder Add(string id, int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.RemoveAll(b => b.Which == which);
                buttons.Add((id, which, text, handler));
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                var root = new LinearLayout(context);
                if (message != null) root.AddView(new TextView(context) { IdName = "message", Id = 0x0102000b, Text = message });
                foreach (var b in buttons.OrderBy(b => b.Id))
                {
                    var button = new Button(context) { IdName = b.Id, Id = 0x01020018 - b.Which, Text = b.Text };
                    button.Click += (s, e) =>
                    {
                        b.Handler?.Invoke(dialog, new DialogClickEventArgs(b.Which));
                        dialog.Dismiss();
                    };
                    root.AddView(button);
                }
                root.Layout(0, 0, context.Phone.Width, context.Phone.Height);
                dialog.Root = root;
                return dialog;
            }
        }
    }
}
