/*
 * Drives whole features of the shared running game the way a player would: taps, flaps, Back
 * presses and frame steps, always starting from the menu. The tests check what the screen shows,
 * what Settings and LocalSettings hold, and which lines the Android stubs print. Because state
 * carries between tests, each test first sets the settings it depends on, such as Best, NumOfRuns
 * or IsMuted. Printed limits the text searches to the current test's output.
 */
using System.IO;
using System.Linq;
using CysaTix.CrazyOwl;
using CysaTix.XNAEngine;
using CysaTix.XNAEngine.LocalStorage;
using Xunit;

namespace CrazyOwl.Tests
{
    /// <summary>
    /// One test a job of the game, driven as a player drives it.
    /// </summary>
    public class JobTests : GameTestBase
    {
        private const string StoreLink = "https://play.google.com/store/apps/details?id=com.cysatix.crazyowl";

        public JobTests(GameFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public void StartCountsTheRunAndShowsTheLoadingScreenThenTheMenu()
        {
            // These read values captured by the fixture. The game was not loaded after its first
            // frame, loading took more than one frame, the first scene change came from no scene
            // into the menu, and a fresh settings folder gave NumOfRuns 1.
            Assert.False(Fixture.WasLoadedAtStart);
            Assert.True(Fixture.LoadingFrames > 1);
            Assert.Equal(">Menu", Fixture.SceneChanges[0]);
            Assert.Equal(1, Fixture.RunsAtStart);
        }

        [Fact]
        public void MenuShowsTheSavedBest()
        {
            // Written straight to storage, so the menu label can only show 7 if the menu reads the
            // saved value after the trip through the level.
            LocalSettings.SetValue("Best", 7);
            ToLevel();
            PressBack();
            ToMenu();
            Assert.Equal("Best Score: 7", ((TextPrinter)Find("BestLabel")).Text);
        }

        [Fact]
        public void StartFadesIntoTheLevelWhereTheBirdHovers()
        {
            Tap("Start");
            // Two frames after the tap the menu is still fading out; the level then fades in
            // before it reaches Normal mode.
            Frames(2);
            Assert.Equal(GameSceneModes.OutTranslation, Active.Mode);
            Until(() => Active.SceneName == "GameLevel");
            Assert.Equal(GameSceneModes.InTranslation, Active.Mode);
            Until(() => Active.Mode == GameSceneModes.Normal);
            float y = Bird.LocalPosition.Y;
            Frames(5);
            // The bird's height changes while its Speed stays 0, so it hovers rather than falls
            // before the first touch.
            Assert.NotEqual(y, Bird.LocalPosition.Y);
            Assert.Equal(0, Bird.Speed);
            Assert.True(Find("StartPanel").CanDraw);
        }

        [Fact]
        public void TouchesStartTheRunLiftTheBirdAndPassingATubeScores()
        {
            ToLevel();
            Flap();
            Assert.True(Bird.Speed > 0);
            Frames(3);
            float y = Bird.LocalPosition.Y;
            Flap();
            // A later flap lifts the bird, so its Y shrinks.
            Assert.True(Bird.LocalPosition.Y < y);
            FlyUntilScore(1);
            // One more frame so the score label shows the new score.
            Frames(1);
            Assert.Equal("1", ((TextPrinter)Find("ScoreLabel")).Text);
            Assert.Equal(Level.Tubes.Count(f => f.IsReflected), Level.Tubes.Count(f => !f.IsReflected));
            Assert.All(Level.Tubes, f => Assert.True(f.Z > Bird.Z));
            Assert.False(Find("StartPanel").CanDraw);
        }

        [Fact]
        public void HittingATubeThenTheGroundEndsOnTheGameOverPanelWithANewBest()
        {
            // Reset so a score of 1 counts as a new best.
            Settings.Best = 0;
            ToLevel();
            FlyUntilScore(1);
            var tube = Level.Tubes.First(f => !f.IsReflected && f.LocalPosition.X > Bird.LocalPosition.X);
            // Moves the next unpassed tube onto the bird so the following frame registers a hit.
            tube.Translate(Bird.LocalPosition);
            Frames(1);
            Assert.True(Bird.IsDead);
            Until(() => Find("GameOverPanel").CanDraw);
            Frames(1);
            Assert.True(Bird.IsGameOver);
            Assert.True(Find("Award").CanDraw);
            Assert.False(Active.GetButton("Pause").CanDraw);
            Assert.Equal("1", ((TextPrinter)Find("CurrentLabel")).Text);
            Assert.Equal("1", ((TextPrinter)Find("BestLabel")).Text);
            Assert.Equal(1, Settings.Best);
            // Exactly one file exists in the fixture's settings folder, and it must hold Best as
            // 1.
            string saved = Directory.GetFiles(System.Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "*", SearchOption.AllDirectories).Single();
            Assert.Contains("Key=\"Best\">1<", File.ReadAllText(saved));
        }

        [Fact]
        public void PauseFreezesTheRunResumeGoesOnAndBackLeavesForTheMenu()
        {
            ToLevel();
            Flap();
            // Tap calls Update directly, so the pause takes effect without a frame.
            Tap("Pause");
            Assert.True(Level.IsPaused);
            Assert.True(Find("PausePanel").CanDraw);
            float y = Bird.LocalPosition.Y;
            Frames(3);
            // While paused, three frames leave the bird's height unchanged.
            Assert.Equal(y, Bird.LocalPosition.Y);
            Tap("Resume");
            Assert.False(Level.IsPaused);
            Frames(1);
            Assert.NotEqual(y, Bird.LocalPosition.Y);
            Tap("Pause");
            Tap("Back");
            Until(() => Active.SceneName == "Menu");
        }

        [Fact]
        public void SoundButtonsSwapAndTheMuteChoiceIsSaved()
        {
            // Starts unmuted, so the pause panel shows SoundOff and hides SoundOn.
            Settings.IsMuted = false;
            ToLevel();
            Tap("Pause");
            Assert.False(Active.GetButton("SoundOn").CanDraw);
            Tap("SoundOff");
            Assert.True(Active.GetButton("SoundOn").CanDraw);
            Assert.False(Active.GetButton("SoundOff").CanDraw);
            // Each swap is written to storage at once, as "True" or "False".
            Assert.Equal("True", LocalSettings.GetValue("IsMuted"));
            Tap("SoundOn");
            Assert.True(Active.GetButton("SoundOff").CanDraw);
            Assert.Equal("False", LocalSettings.GetValue("IsMuted"));
        }

        [Fact]
        public void Back2OnTheGameOverPanelReturnsToTheMenuWithTheBest()
        {
            Settings.Best = 3;
            ToLevel();
            // The run ends with score 0, so the lower score must not replace Best 3.
            DieOnGround();
            Tap("Back2");
            Until(() => Active.SceneName == "Menu");
            Assert.Equal("Best Score: 3", ((TextPrinter)Find("BestLabel")).Text);
        }

        [Fact]
        public void ShareFromTheMenuAndTheGameOverPanelSharesTheBest()
        {
            Settings.Best = 5;
            Tap("Share");
            ToLevel();
            DieOnGround();
            Tap("Share");
            // The FacebookService stub puts the text and links into intent extras, which appear on
            // StartActivityForResult lines; one line is expected per Share tap.
            var shares = Printed.Split('\n').Where(f => f.StartsWith("StartActivityForResult:")).ToList();
            Assert.Equal(2, shares.Count);
            Assert.All(shares, f => Assert.Contains("My best score in Crazy Owl game is 5!", f));
            Assert.All(shares, f => Assert.Contains(StoreLink, f));
        }

        [Fact]
        public void RateOpensTheStoreAndEndsTheReviewPromptsMoreSearchesThePublisher()
        {
            // Any count other than -1 shows that Rate itself sets -1.
            Settings.NumOfRuns = 4;
            Tap("Rate");
            Tap("More");
            Assert.Contains("action=android.intent.action.VIEW data=market://details?id=com.cysatix.crazyowl", Printed);
            Assert.Contains("action=android.intent.action.VIEW data=market://search?q=pub:CysaTix Inc.", Printed);
            Assert.Equal(-1, Settings.NumOfRuns);
        }

        [Fact]
        public void BackKeyLeavesTheLevelForTheMenuAndTheMenuForTheBackground()
        {
            ToLevel();
            PressBack();
            Until(() => Active.SceneName == "Menu");
            // Back in the level goes to the menu without sending the app to the background; only
            // Back on the menu does that.
            Assert.DoesNotContain("MoveTaskToBack", Printed);
            PressBack();
            Assert.Contains("MoveTaskToBack: the task went to the background", Printed);
            Assert.Equal("Menu", Active.SceneName);
        }

        [Fact]
        public void ReviewPromptAtGameOverTakesEachAnswer()
        {
            // Set above the point where ReviewBugger's prompt is due, so the game-over screen
            // shows it.
            Settings.NumOfRuns = 11;
            // The Guide stub reads button 0 from this input on a background task, so WaitFor polls
            // instead of stepping frames.
            System.Console.SetIn(new StringReader("0\n"));
            ToLevel();
            DieOnGround();
            WaitFor(() => Settings.NumOfRuns == -1);
            Assert.Contains("MessageBox: Do you like this app?", Printed);
            Assert.Contains("data=market://details?id=com.cysatix.crazyowl", Printed);

            Settings.NumOfRuns = 11;
            // Answer 1 is expected to reset the count to 0 rather than -1.
            System.Console.SetIn(new StringReader("1\n"));
            ReviewBugger.PromptUser();
            WaitFor(() => Settings.NumOfRuns == 0);

            Settings.NumOfRuns = 11;
            // Empty input makes ReadLine return null, which the stub treats as a dismissed dialog.
            // NumOfRuns must stay 11; with nothing to wait for, a fixed sleep gives the callback
            // time to run.
            System.Console.SetIn(new StringReader(""));
            ReviewBugger.PromptUser();
            System.Threading.Thread.Sleep(300);
            Assert.Equal(11, Settings.NumOfRuns);
        }

        [Fact]
        public void NavigateToOpensAViewIntentForTheAddress()
        {
            // NavigateTo must send a view intent through StartActivity, which prints its text.
            NavTasks.NavigateTo("https://example.org/owl");
            Assert.Contains("StartActivity: action=android.intent.action.VIEW data=https://example.org/owl", Printed);
        }
    }
}
