// Stand-in for Android's Android.OS.Bundle: the saved state given to OnCreate. The launcher gives
// none (null), as on a first start.
namespace Android.OS
{
    public class Bundle
    {
    }
}
