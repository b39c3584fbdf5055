// Stand-in for MonoGame-for-Android's Microsoft.Xna.Framework.AndroidGameActivity: the activity
// that hosts a game. Nothing beyond Activity is used.
using Android.App;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Activity
    {
    }
}
