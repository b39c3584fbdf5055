/*
 * Starts the game once for every test class in the Game collection and gives those classes helpers
 * to drive it. GameFixture points XDG_DATA_HOME at a new temporary folder, captures console
 * output, records each scene change, launches through Stubs.Launcher.Start, and steps frames until
 * the game reports it is loaded. GameTestBase is built for each test. It notes how much output
 * exists, returns the game to the menu, and offers steps for frames, touches, the Back key and
 * play. The game is shared, so settings and scene state left by one test carry into the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CysaTix.CrazyOwl;
using CysaTix.CrazyOwl.Models.Objects;
using CysaTix.CrazyOwl.Scenes;
using CysaTix.XNAEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace CrazyOwl.Tests
{
    /// <summary>
    /// xUnit creates one GameFixture for all classes marked [Collection("Game")] and does not run
    /// those classes in parallel with each other.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>
    /// Starts the program once, as the launcher does, with its settings in a new folder and its
    /// standard output captured; the loading is stepped frame by frame.
    /// </summary>
    public class GameFixture
    {
        public readonly StringWriter Output = new StringWriter();
        /// <summary>
        /// Each entry is "Old&gt;New"; the first change has no old scene, so it reads "&gt;Menu".
        /// </summary>
        public readonly List<string> SceneChanges = new List<string>();
        public readonly Game1 Game;
        public readonly bool WasLoadedAtStart;
        /// <summary>
        /// Counts the frames the loading loop ran, capped by the loop below.
        /// </summary>
        public readonly int LoadingFrames;
        public readonly int RunsAtStart;

        public GameFixture()
        {
            // Set before the launcher starts so the program's saved settings go to a fresh folder;
            // one test later expects exactly one file under it.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("crazyowl").FullName);
            // Wrapped as synchronized because the message box stub's continuation runs on a pool
            // thread and may write while the game thread does.
            Console.SetOut(TextWriter.Synchronized(Output));
            // Subscribed before Start so the very first switch into the menu is recorded.
            SceneManager.SceneChanged += (sender, e) => SceneChanges.Add(e.OldScene + ">" + e.NewScene);
            Stubs.Launcher.Start();
            Game = (Game1)Stubs.Launcher.Game;
            // The values below are read only after the game's first update has run.
            Game.RunOneFrame();
            RunsAtStart = Settings.NumOfRuns;
            WasLoadedAtStart = Game.IsLoaded;
            // Post-increment with short-circuit: if loading finishes after 3 frames, LoadingFrames
            // is 3; if it never finishes, 100 frames run and the count ends at 101.
            while (!Game.IsLoaded && LoadingFrames++ < 100)
                Game.RunOneFrame();
            Game.RunOneFrame();
        }
    }

    /// <summary>
    /// Every class here shares the single GameFixture, so the active scene and stored settings
    /// persist from one test to the next.
    /// </summary>
    [Collection("Game")]
    public abstract class GameTestBase
    {
        protected readonly GameFixture Fixture;
        /// <summary>
        /// Length of the captured output when this test began; Printed cuts everything before it.
        /// </summary>
        private readonly int _outputMark;

        protected GameTestBase(GameFixture fixture)
        {
            Fixture = fixture;
            // Taken before ToMenu, so anything printed while returning to the menu still counts as
            // this test's output.
            _outputMark = fixture.Output.ToString().Length;
            ToMenu();
        }

        protected static RenderContext Context => SceneManager.RenderContext;
        protected static GameScene Active => SceneManager.ActiveScene;
        /// <summary>
        /// The cast throws unless the active scene is a GameLevelScene.
        /// </summary>
        protected static GameLevelScene Level => (GameLevelScene)SceneManager.ActiveScene;
        /// <summary>
        /// Throws unless exactly one Bird sits among the level's top-level objects.
        /// </summary>
        protected static Bird Bird => Level.SceneObjects2D.OfType<Bird>().Single();

        /// <summary>
        /// What the program printed since the test began.
        /// </summary>
        protected string Printed => Fixture.Output.ToString().Substring(_outputMark);

        protected static GameObject2D Find(string tag)
        {
            return Find(Active.SceneObjects2D, tag);
        }

        /// <summary>
        /// Depth-first: an item's own tag is checked before its children, the first match in list
        /// order wins, and null means no match.
        /// </summary>
        private static GameObject2D Find(IEnumerable<GameObject2D> objects, string tag)
        {
            foreach (var item in objects)
            {
                var found = item.Tag == tag ? item : Find(item.Children, tag);
                if (found != null)
                    return found;
            }
            return null;
        }

        protected void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Fixture.Game.RunOneFrame();
        }

        protected void Until(Func<bool> condition, int maxFrames = 400)
        {
            // The condition is checked before each frame, so no frames run if it already holds; it
            // is checked once more for the assert.
            for (int i = 0; i < maxFrames && !condition(); i++)
                Fixture.Game.RunOneFrame();
            Assert.True(condition());
        }

        protected static void WaitFor(Func<bool> condition)
        {
            // Waits in wall-clock time, up to 100 × 50 ms, for work done off the game thread,
            // without stepping frames.
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        /// <summary>
        /// One scene update with a single touch at the point.
        /// </summary>
        protected static void Touch(Vector2 point, TouchLocationState state)
        {
            // Calls the active scene's Update directly rather than running a frame, then clears
            // the touches so the next frame sees none.
            Context.TouchPanelState = new TouchCollection(new[] { new TouchLocation(1, state, point) });
            Active.Update(Context);
            Context.TouchPanelState = new TouchCollection();
        }

        protected static Vector2 Center(GameObject2D target)
        {
            return target.BoundingRect.Value.Center.ToVector2();
        }

        protected static void Tap(GameObject2D target)
        {
            // A press followed by a release at the same centre forms the click.
            Touch(Center(target), TouchLocationState.Pressed);
            Touch(Center(target), TouchLocationState.Released);
        }

        protected static void Tap(string action)
        {
            Tap(Active.GetButton(action));
        }

        /// <summary>
        /// A press that the level sees in the next frame, where the mouse, which is up, ends it.
        /// </summary>
        protected void Flap()
        {
            Touch(new Vector2(300, 750), TouchLocationState.Pressed);
            Frames(1);
        }

        /// <summary>
        /// Escape, which stands for Android's Back key, held for one frame.
        /// </summary>
        protected void PressBack()
        {
            // Adds Escape to the first private static List<Keys> in Keyboard, so Keyboard.GetState
            // reports it down. The GamePad stub turns that rising edge into Back on the next
            // frame. Removing it and running one more frame clears the stub's remembered Escape,
            // so the next PressBack registers again.
            var keys = (List<Keys>)typeof(Keyboard).GetFields(BindingFlags.NonPublic | BindingFlags.Static)
                .First(f => f.FieldType == typeof(List<Keys>)).GetValue(null);
            keys.Add(Keys.Escape);
            Frames(1);
            keys.Remove(Keys.Escape);
            Frames(1);
        }

        protected void ToMenu()
        {
            // Waits until no scene switch is pending and the active scene is in Normal mode. One
            // NavigateBack is then expected to reach the menu, as it does from GameLevel.
            Until(() => SceneManager.NewActiveScene == null && Active.Mode == GameSceneModes.Normal);
            if (Active.SceneName != "Menu")
                SceneManager.NavigateBack();
            Until(() => Active.SceneName == "Menu" && Active.Mode == GameSceneModes.Normal);
        }

        protected void ToLevel()
        {
            // Assumes the menu is active, because Start is looked up there.
            Tap("Start");
            Until(() => Active.SceneName == "GameLevel" && Active.Mode == GameSceneModes.Normal);
        }

        /// <summary>
        /// Starts a run and keeps the bird at the height of the next gap until it has scored.
        /// </summary>
        protected void FlyUntilScore(int score)
        {
            // This first Flap starts the run; each pass below then advances exactly one frame,
            // either through Flap or through Frames(1).
            Flap();
            for (int i = 0; i < 600 && Bird.Score < score && !Bird.IsDead; i++)
            {
                // The nearest non-reflected tube whose right edge (X + Width) is still ahead of
                // the bird.
                var next = Level.Tubes.Where(f => !f.IsReflected && f.LocalPosition.X + f.Width > Bird.LocalPosition.X)
                    .OrderBy(f => f.LocalPosition.X).FirstOrDefault();
                // Screen Y grows downward. If that tube's Y is 600, top is 470: a bird at Y 500
                // flaps and a bird at Y 450 falls one frame. With no tube, top is 300.
                float top = next != null ? next.LocalPosition.Y - 130 : 300;
                if (Bird.LocalPosition.Y > top)
                    Flap();
                else
                    Frames(1);
            }
            Assert.False(Bird.IsDead);
            // Fails if the 600-pass cap ended the loop before the score was reached.
            Assert.Equal(score, Bird.Score);
        }

        protected void DieOnGround()
        {
            // A speed of 0 means no run has started yet, so one Flap starts it; without further
            // touches the bird then falls until the panel shows, within Until's 400 frames.
            if (Bird.Speed == 0)
                Flap();
            Until(() => Find("GameOverPanel").CanDraw);
        }
    }
}
