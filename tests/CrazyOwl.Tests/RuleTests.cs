/*
 * Checks the rules under the game's features directly, without playing a level. TouchInput is fed
 * single touches on a standalone sprite. An Obstacle subclass supplies an inline XML outline for
 * parsing and hit tests. Other checks cover Settings defaults, ReviewBugger's run counting, Back
 * with no scene to reach, PathAnimationPoint parsing under a comma-decimal culture, and
 * SceneLoader with an unknown scene type. Coordinates are written unscaled and multiplied by
 * DeviceScale, so the expected values hold at any screen size.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CysaTix.CrazyOwl;
using CysaTix.CrazyOwl.Models.Objects;
using CysaTix.XNAEngine;
using CysaTix.XNAEngine.Animations;
using CysaTix.XNAEngine.LocalStorage;
using CysaTix.XNAEngine.Sounds;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace CrazyOwl.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RuleTests : GameTestBase
    {
        public RuleTests(GameFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// The engine's device scale; test coordinates are multiplied by it to get screen pixels.
        /// </summary>
        private static float Scale => Context.DeviceScale;

        private static void Send(TouchInput input, TouchLocationState state, float x, float y)
        {
            // The touch goes straight to the one TouchInput, not through a scene or frame, and is
            // cleared afterwards.
            Context.TouchPanelState = new TouchCollection(new[] { new TouchLocation(1, state, new Vector2(x, y) * Scale) });
            input.Update(Context);
            Context.TouchPanelState = new TouchCollection();
        }

        private static GameSpriteTouchable Touchable()
        {
            // A loaded sprite moved to (100,100). The tests below expect (120,120) to fall inside
            // it and (300,120) outside.
            var sprite = new GameSpriteTouchable("Textures/award");
            sprite.LoadContent(Context.GlobalContentManager);
            sprite.Translate(100, 100);
            return sprite;
        }

        [Fact]
        public void TouchClicksInsideLeavesAcrossTheBorderAndIgnoresAHiddenParent()
        {
            var sprite = Touchable();
            var events = new List<string>();
            sprite.Touch.OnEnter += () => events.Add("enter");
            sprite.Touch.OnClick += () => events.Add("click");
            sprite.Touch.OnLeave += () => events.Add("leave");

            // Traced: press inside gives enter, release inside gives click, the second press gives
            // enter, and moving out gives leave. Releasing outside gives no click, and once the
            // sprite is hidden a press gives nothing and leaves IsPressed false.
            Send(sprite.Touch, TouchLocationState.Pressed, 120, 120);
            Send(sprite.Touch, TouchLocationState.Released, 120, 120);
            Send(sprite.Touch, TouchLocationState.Pressed, 120, 120);
            Send(sprite.Touch, TouchLocationState.Moved, 300, 120);
            Send(sprite.Touch, TouchLocationState.Released, 300, 120);
            sprite.CanDraw = false;
            Send(sprite.Touch, TouchLocationState.Pressed, 120, 120);

            Assert.Equal(new[] { "enter", "click", "enter", "leave" }, events);
            Assert.False(sprite.Touch.IsPressed);
        }

        [Fact]
        public void TouchDirectionIgnoresJitterAndCountsFifteenPixelsAStep()
        {
            var sprite = Touchable();
            // Without leave detection the drag keeps counting past the sprite's border.
            sprite.Touch.DetectLeaveBorder = false;
            Send(sprite.Touch, TouchLocationState.Pressed, 110, 150);
            // A 3-unit move counts as jitter and leaves Direction at zero.
            Send(sprite.Touch, TouchLocationState.Moved, 113, 150);
            Assert.Equal(Vector2.Zero, sprite.Touch.Direction);
            // Send multiplies by Scale, so this is a 30 and -45 pixel move, which at 15 pixels a
            // step gives (2, -3).
            Send(sprite.Touch, TouchLocationState.Moved, 110 + 30 / Scale, 150 - 45 / Scale);
            Assert.Equal(new Vector2(2, -3), sprite.Touch.Direction);
            Send(sprite.Touch, TouchLocationState.Released, 140, 105);
            Assert.Equal(Vector2.Zero, sprite.Touch.Direction);
        }

        private class Outline : Obstacle
        {
            public Outline(string points, bool isFlipped) : base("Textures/award")
            {
                // _data is set before LoadContent so the outline comes from this inline XML.
                _data = XDocument.Parse("<Obstacle><Bounding Points=\"" + points + "\"/></Obstacle>");
                if (isFlipped)
                    Effect = SpriteEffects.FlipVertically;
                // Every expected point below is offset by this (10, 20).
                Translate(10, 20);
                LoadContent(Context.GlobalContentManager);
            }
        }

        private static List<Vector2> Points(params float[] xy)
        {
            // Integer division drops an odd trailing value; each x,y pair becomes a scaled vector.
            return Enumerable.Range(0, xy.Length / 2).Select(i => new Vector2(xy[2 * i], xy[2 * i + 1]) * Scale).ToList();
        }

        [Fact]
        public void OutlineIsReadSkippingBadPairsNeedsThreePointsAndFollowsAFlip()
        {
            // "1,2,3" is not a pair and is skipped. The three remaining points, offset by (10,20),
            // give (10,20), (20,20) and (20,40).
            Assert.Equal(Points(10, 20, 20, 20, 20, 40), new Outline("0,0;10,0;1,2,3;10,20", false).Bounding);
            // Two points are too few, so the outline is empty.
            Assert.Empty(new Outline("0,0;10,0", false).Bounding);
            // Flipped vertically: y 0 becomes 84 and y 20 becomes 64.
            Assert.Equal(Points(10, 84, 20, 84, 20, 64), new Outline("0,0;10,0;10,20", true).Bounding);
        }

        [Fact]
        public void OutlineHitsWhenAPointOfEitherOutlineIsInsideTheOther()
        {
            // After the offset the square spans x 10–50 and y 20–60.
            var square = new Outline("0,0;40,0;40,40;0,40", false);
            Assert.True(square.HitTest(Points(30, 40)));
            // Neither (5,40) nor (30,70) is inside the square, and no square corner is inside the
            // two-point list, so there is no hit even though the line between them crosses.
            Assert.False(square.HitTest(Points(5, 40, 30, 70)));
            // The large square holds all four corners of the small one, which counts as a hit.
            Assert.True(square.HitTest(Points(0, 0, 500, 0, 500, 500, 0, 500)));
            // The polygon has a notch cut down from its top to (5,2); (1,5) lies in the filled
            // part and (5,5) lies in the notch.
            Assert.True(Helpers.IsPointInPolygon(Points(0, 0, 10, 0, 10, 10, 5, 2, 0, 10), new Vector2(1, 5) * Scale));
            Assert.False(Helpers.IsPointInPolygon(Points(0, 0, 10, 0, 10, 10, 5, 2, 0, 10), new Vector2(5, 5) * Scale));
        }

        [Fact]
        public void SettingsWriteTheirFirstRunDefaults()
        {
            // Empty stored values stand for first-run settings.
            foreach (var key in new[] { "IsSoundEnabled", "IsMusicEnabled", "Best", "NumOfRuns", "PlayerName", "IsMuted" })
                LocalSettings.SetValue(key, "");
            SoundsProvider.IsMuted = true;

            Assert.True(Settings.IsSoundEnabled);
            Assert.True(Settings.IsMusicEnabled);
            Assert.Equal(0, Settings.Best);
            Assert.Equal(0, Settings.NumOfRuns);
            Assert.Equal("", Settings.PlayerName);
            Assert.True(Settings.IsMuted);
            // Reading the settings writes their defaults back. IsMuted is expected to read true
            // while its stored value stays empty, after SoundsProvider.IsMuted was set true above.
            Assert.Equal(new[] { "True", "True", "0", "0", "" },
                new[] { "IsSoundEnabled", "IsMusicEnabled", "Best", "NumOfRuns", "IsMuted" }.Select(LocalSettings.GetValue));
            // Unmutes again so later tests start unmuted.
            Settings.IsMuted = false;
        }

        [Fact]
        public void ReviewIsDueAfterTenRunsAndNeverOnceDone()
        {
            Settings.NumOfRuns = 9;
            // Starting from 9, the first check is not yet due and the second is due. After
            // DidReview, a further check keeps the count at -1 and the prompt never becomes due.
            ReviewBugger.CheckNumOfRuns();
            Assert.False(ReviewBugger.IsTimeForReview());
            ReviewBugger.CheckNumOfRuns();
            Assert.True(ReviewBugger.IsTimeForReview());
            ReviewBugger.DidReview();
            ReviewBugger.CheckNumOfRuns();
            Assert.Equal(-1, Settings.NumOfRuns);
            Assert.False(ReviewBugger.IsTimeForReview());
        }

        [Fact]
        public void BackStopsWhenNoSceneIsLeftToGoTo()
        {
            var menu = SceneManager.ActiveScene;
            ToLevel();
            // With the menu blocked, Back has no scene to go to, so the level must stay active
            // with nothing pending.
            menu.CanNavigateTo = false;
            PressBack();
            menu.CanNavigateTo = true;
            Frames(2);
            Assert.Equal("GameLevel", Active.SceneName);
            Assert.Null(SceneManager.NewActiveScene);
            SceneManager.SetActiveScene("Menu", SceneTranslationModes.None);
            Frames(1);
            SceneManager.NavigateBack();
            SceneManager.NavigateBack();
        }

        [Fact]
        public void PathPointReadsInvariantDecimalsAndKnowsTwoEffects()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so "1.5" reading as 1.5 shows that parsing uses
            // the invariant culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var point = new PathAnimationPoint(XElement.Parse(
                "<Point X=\"3\" Y=\"4\" ScaleX=\"1.5\" ScaleY=\"0.25\" Rotation=\"0.5\" Speed=\"70\" Effect=\"FlipVertically\"/>"));
            Assert.Equal(new Vector2(1.5f, 0.25f), point.Scale);
            Assert.Equal(SpriteEffects.FlipVertically, point.Effect);
            // An effect name it does not know, such as Mirror, falls back to None.
            Assert.Equal(SpriteEffects.None, new PathAnimationPoint(XElement.Parse(
                "<Point X=\"3\" Y=\"4\" ScaleX=\"1\" ScaleY=\"1\" Rotation=\"0\" Speed=\"1\" Effect=\"Mirror\"/>")).Effect);
            CultureInfo.CurrentCulture = culture;
        }
    
        [Fact]
        public void SceneLoaderSkipsSceneTypesItDoesNotKnow()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Assets", "Data", "Scenes.xml");
            string scenes = File.ReadAllText(path);
            // Rewrites the scene file beside the program, so the finally block must restore it
            // even if LoadScenes throws.
            File.WriteAllText(path, "<Scenes><Scene Name=\"Credits\" Type=\"Credits\"/></Scenes>");
            try
            {
                SceneLoader.LoadScenes();
            }
            finally
            {
                File.WriteAllText(path, scenes);
            }
            SceneManager.SetActiveScene("Credits", SceneTranslationModes.None);
            // The unknown "Credits" type produced no scene, so asking for it leaves nothing
            // pending.
            Assert.Null(SceneManager.NewActiveScene);
        }
    }
}
