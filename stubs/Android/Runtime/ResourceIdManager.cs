// Stand-in for Android's Android.Runtime.ResourceIdManager, which Resource.Designer.cs calls to
// fix up resource ids. The desktop has no packed resources, so there is nothing to update.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
