// Stand-in for Android's Android.Content.Context: what a view is created in. Nothing more is used.
namespace Android.Content
{
    public class Context
    {
    }
}
