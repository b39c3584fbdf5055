// Stand-in for Android's Android.Views.View: a box on the screen. The desktop lays nothing out,
// so it only keeps its layout parameters.
namespace Android.Views
{
    public class View
    {
        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public void Layout(int left, int top, int right, int bottom)
        {
        }
    }
}
