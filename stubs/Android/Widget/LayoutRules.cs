// Stand-in for Android's Android.Widget.LayoutRules: where a RelativeLayout places a child.
namespace Android.Widget
{
    public enum LayoutRules
    {
        AlignParentBottom,
        AlignParentRight
    }
}
