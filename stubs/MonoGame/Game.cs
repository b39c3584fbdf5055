// Stand-in for MonoGame-for-Android's Microsoft.Xna.Framework.Game, on DesktopGL's Game: it has the
// static Activity, and Run returns at once (on Android the loop starts after OnCreate returns).
// Run only records the game; the launcher then runs DesktopGL's loop.
extern alias MonoGame;

namespace Microsoft.Xna.Framework
{
    public class Game : MonoGame::Microsoft.Xna.Framework.Game
    {
        public static AndroidGameActivity Activity { get; set; }

        // The game whose Run was called last, which the launcher runs.
        public static Game Current { get; private set; }

        public new void Run()
        {
            Current = this;
        }
    }
}
