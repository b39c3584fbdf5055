// Stand-in for Android's Android.Views.ViewGroup: a view that holds views, and the size its
// children ask for.
namespace Android.Views
{
    public class ViewGroup : View
    {
        public class LayoutParams
        {
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
            }
        }
    }
}
