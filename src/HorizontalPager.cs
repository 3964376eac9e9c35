using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace LogoQuiz3DAndroid
{
    /// <summary>
    /// Lays its pages side by side, one screen wide each, and shows one of them; a horizontal
    /// swipe moves one page to the left or right.
    /// </summary>
    public class HorizontalPager : ViewGroup
    {
        public interface OnScreenSwitchListener
        {
            void onScreenSwitched(int screen);
        }

        // A swipe must cover a fifth of the pager's width to change the page.
        private const int SwipeFraction = 5;

        private OnScreenSwitchListener _onScreenSwitchListener;
        private int _currentScreen;
        private float _downX;

        public HorizontalPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void setOnScreenSwitchListener(OnScreenSwitchListener onScreenSwitchListener)
        {
            _onScreenSwitchListener = onScreenSwitchListener;
        }

        /// <summary>
        /// Shows and scrolls to the given page; the listener hears of it when the page changes.
        /// </summary>
        public void setCurrentScreen(int screen, bool animate)
        {
            screen = Math.Max(0, Math.Min(screen, ChildCount - 1));
            var changed = screen != _currentScreen;
            _currentScreen = screen;
            ScrollTo(_currentScreen * Width, 0);

            if (changed && _onScreenSwitchListener != null)
                _onScreenSwitchListener.onScreenSwitched(_currentScreen);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            var width = r - l;
            for (var i = 0; i < ChildCount; i++)
            {
                GetChildAt(i).Layout(i * width, 0, (i + 1) * width, b - t);
            }
            ScrollTo(_currentScreen * width, 0);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    _downX = e.GetX();
                    break;
                case MotionEventActions.Up:
                    var distance = e.GetX() - _downX;
                    if (distance < -Width / SwipeFraction)
                        setCurrentScreen(_currentScreen + 1, true);
                    else if (distance > Width / SwipeFraction)
                        setCurrentScreen(_currentScreen - 1, true);
                    break;
            }
            return true;
        }
    }
}
