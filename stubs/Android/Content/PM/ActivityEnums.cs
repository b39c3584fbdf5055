// Stand-in for Android's Android.Content.PM enums that ActivityAttribute takes: LaunchMode,
// ScreenOrientation and ConfigChanges, with the members used.
using System;

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        SingleInstance
    }

    public enum ScreenOrientation
    {
        SensorPortrait
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 1,
        KeyboardHidden = 2,
        Keyboard = 4
    }
}
