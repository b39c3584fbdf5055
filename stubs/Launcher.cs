// Stand-in for the Android system's part in starting the app: it creates the launcher activity
// ([Activity(MainLauncher = true)]), calls its OnCreate as the system does, then runs the game loop
// that Game.Run asked for until the window closes, with the back buffer the screen's size as a
// phone's game fills its screen, and last calls the activity's OnDestroy. Start does all but the
// loop, for tests that step the game with RunOneFrame.
extern alias MonoGame;

using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Stubs
{
    public static class Launcher
    {
        // The activity Start created.
        public static Activity Activity { get; private set; }

        // The game that the activity's OnCreate ran.
        public static Game Game { get; private set; }

        public static void Main()
        {
            Start();
            using (Game)
            {
                ((MonoGame::Microsoft.Xna.Framework.Game)Game).Run();
            }
            // The app is closed: the system destroys its activity.
            typeof(Activity).GetMethod("OnDestroy", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Activity, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public static Activity Start()
        {
            Type[] launchers = typeof(Launcher).Assembly.GetTypes()
                .Where(type => typeof(Activity).IsAssignableFrom(type)
                    && type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                .ToArray();
            if (launchers.Length != 1)
            {
                throw new InvalidOperationException(
                    "Expected one activity with [Activity(MainLauncher = true)], found " + launchers.Length + ".");
            }

            var activity = (Activity)Activator.CreateInstance(launchers[0]);
            MethodInfo onCreate = typeof(Activity).GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic);
            onCreate.Invoke(activity, BindingFlags.DoNotWrapExceptions, null, new object[] { null }, null);

            Game game = Microsoft.Xna.Framework.Game.Current;
            if (game == null)
            {
                throw new InvalidOperationException("The launcher activity's OnCreate ran no game.");
            }
            FillScreen(game);

            Activity = activity;
            Game = game;
            return activity;
        }

        private static void FillScreen(Game game)
        {
            var graphics = game.Services.GetService(typeof(IGraphicsDeviceManager)) as GraphicsDeviceManager;
            if (graphics == null)
            {
                return;
            }
            DisplayMode screen = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
            graphics.PreferredBackBufferWidth = screen.Width;
            graphics.PreferredBackBufferHeight = screen.Height;
            // A borderless window of the screen's size: full screen needs a window manager to
            // take effect, and X servers without one (Xvfb) leave the window at its first size.
            graphics.IsFullScreen = false;
            game.Window.IsBorderless = true;
            // DesktopGL asks the display for 32 samples when the game prefers multisampling, and
            // the device fails where the display has fewer (Xvfb's Mesa has 4). As a phone gives
            // what its GPU has, ask for no more than 4, which OpenGL ES 3 guarantees.
            graphics.PreparingDeviceSettings += (sender, e) =>
            {
                PresentationParameters parameters = e.GraphicsDeviceInformation.PresentationParameters;
                parameters.MultiSampleCount = Math.Min(parameters.MultiSampleCount, 4);
            };
        }
    }
}
