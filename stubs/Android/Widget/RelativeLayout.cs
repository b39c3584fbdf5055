// Stand-in for Android's Android.Widget.RelativeLayout: the layout holding the game's view and the
// ad. On Android the game's window is a view; here it is its own SDL window, so adding it does
// nothing.
using Android.Content;
using Android.Views;
using Microsoft.Xna.Framework;

namespace Android.Widget
{
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context)
        {
        }

        public void AddView(GameWindow gameWindow)
        {
        }

        public void AddView(View child, ViewGroup.LayoutParams layoutParams)
        {
            child.LayoutParameters = layoutParams;
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public void AddRule(LayoutRules verb)
            {
            }

            public void SetMargins(int left, int top, int right, int bottom)
            {
            }
        }
    }
}
