// Stand-in for Mono.Android's Android.Widget: headless views for the stand-in phone.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";
        internal string TopDrawable;

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Text
        {
            get => text;
            set { text = value ?? ""; TextSet(); }
        }

        internal virtual void TextSet() { }

        /// <summary>
        /// Only the top drawable's name is kept in this stub, and left, right and bottom are
        /// ignored. Android draws all four around the text.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) =>
            TopDrawable = top?.Name;
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        internal override bool Clickable => true;
    }

    public class RadioButton : Button
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool Checked { get; set; }

        public override bool PerformClick()
        {
            if (!Checked)
            {
                if (ParentGroup is RadioGroup g) g.Check(Id);
                else Checked = true;
            }
            return base.PerformClick();
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int SelectionStart { get; private set; }

        internal override void TextSet() => SelectionStart = 0;

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (Enabled && e.Action == MotionEventActions.Up) SelectionStart = Text.Length;
            base.OnTouchEvent(e);
            return true;
        }

        public void SetSelection(int index)
        {
            if (index < 0 || index > Text.Length) throw new ArgumentOutOfRangeException(nameof(index), "setSelection " + index + " out of range");
            SelectionStart = index;
        }

        internal void Type(string words)
        {
            var at = SelectionStart;
            Text = Text.Insert(at, words);
            SelectionStart = at + words.Length;
        }
    }

    public class ImageView : View
    {
        internal string Image;

        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetImageBitmap(Bitmap bm) => Image = bm?.Source;
        public void SetImageResource(int resId) => Image = "@drawable/" + Context.Phone.Name("Drawable", resId);
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected override void OnLayout(bool changed, int l, int t, int r, int b) => Fill();
    }

    public class ScrollView : ViewGroup
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected override void OnLayout(bool changed, int l, int t, int r, int b) => Fill();
        internal override bool Shows(View child) => true;
    }

    public class HorizontalScrollView : ViewGroup
    {
        float downX;

        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected override void OnLayout(bool changed, int l, int t, int r, int b) => Fill();
        internal override bool Shows(View child) => true;

        /// <summary>
        /// A swipe jumps half the phone width in this stub, while Android scrolls by the finger's
        /// travel and flings.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down) downX = e.GetX();
            else if (e.Action == MotionEventActions.Up && e.GetX() != downX)
                ScrollTo(Math.Max(0, ScrollX + Math.Sign(downX - e.GetX()) * Context.Phone.Width / 2), ScrollY);
            return true;
        }
    }

    public class RadioGroup : LinearLayout
    {
        public interface IOnCheckedChangeListener
        {
            void OnCheckedChanged(RadioGroup group, int checkedId);
        }

        int checkedId = -1;
        IOnCheckedChangeListener listener;

        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public override void AddView(View child)
        {
            base.AddView(child);
            if (child is RadioButton { Checked: true }) checkedId = child.Id;
        }

        public int CheckedRadioButtonId => checkedId;
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) { listener = l; }

        public void Check(int id)
        {
            if (id == checkedId) return;
            checkedId = id;
            for (var i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is RadioButton b) b.Checked = b.Id == id;
            listener?.OnCheckedChanged(this, id);
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        Context context;
        string text;
        /// <summary>
        /// The duration is ignored in this stub, and Show only records the text, while Android
        /// shows the toast on screen.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { context = context, text = text };
        public void Show() => context.Phone.ToastList.Add(text);
    }
}
