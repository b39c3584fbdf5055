using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;

namespace CysaTix.XNAEngine
{
    public class SceneChangedEventsArgs : EventArgs
    {
        public SceneChangedEventsArgs(string newScene, string oldScene)
        {
            NewScene = newScene;
            OldScene = oldScene;
        }

        public string NewScene { get; private set; }
        public string OldScene { get; private set; }
    }

    /// <summary>
    /// Holds the scenes, loads them one a step and switches between them. A switch asked for
    /// waits for the next Update; with FadeOut the old scene fades to black first, then the new
    /// one fades in.
    /// </summary>
    public static class SceneManager
    {
        private const float FadeMilliseconds = 300f;
        private static List<GameScene> _scenes = new List<GameScene>();
        private static Stack<GameScene> _history = new Stack<GameScene>();
        private static SceneTranslationModes _translationMode;
        private static float _fade;

        static SceneManager()
        {
            RenderContext = new RenderContext();
        }

        public static RenderContext RenderContext { get; private set; }
        public static GameScene ActiveScene { get; private set; }
        public static GameScene NewActiveScene { get; private set; }
        public static event EventHandler<SceneChangedEventsArgs> SceneChanged;

        public static bool IsLoaded
        {
            get { return _scenes.All(f => f.IsLoaded); }
        }

        public static void AddGameScene(GameScene scene)
        {
            _scenes.Add(scene);
        }

        /// <summary>
        /// The current scene is remembered for NavigateBack.
        /// </summary>
        public static void SetActiveScene(string sceneName, SceneTranslationModes translationMode)
        {
            var scene = _scenes.FirstOrDefault(f => f.SceneName == sceneName);
            if (scene == null)
                return;
            // Asking twice before the next Update pushes the active scene twice, and only the last
            // request is switched to.
            if (ActiveScene != null)
                _history.Push(ActiveScene);
            NewActiveScene = scene;
            _translationMode = translationMode;
        }

        /// <summary>
        /// The previous scene becomes the new one; with no previous scene no switch waits.
        /// </summary>
        public static void NavigateBack()
        {
            // Going back never fades.
            NewActiveScene = _history.Count > 0 ? _history.Pop() : null;
            _translationMode = SceneTranslationModes.None;
        }

        public static void Initialize()
        {
            foreach (var scene in _scenes)
                scene.Initialize();
        }

        public static void LoadStep(ContentManager contentManager)
        {
            var scene = _scenes.FirstOrDefault(f => !f.IsLoaded);
            if (scene != null)
                scene.LoadContent(contentManager);
        }

        public static void Update(GameTime gameTime)
        {
            RenderContext.GameTime = gameTime;
            RenderContext.TouchPanelState = TouchPanel.GetState();
            // At about 16.7 ms a frame, a 300 ms fade takes 18 frames each way.
            float fadeStep = (float)gameTime.ElapsedGameTime.TotalMilliseconds / FadeMilliseconds;

            if (NewActiveScene != null)
            {
                // During a fade-out the old scene stays shown in OutTranslation but is not
                // updated, until the fade reaches 1; only then comes the switch.
                if (_translationMode == SceneTranslationModes.FadeOut && ActiveScene != null && _fade < 1)
                {
                    ActiveScene.Mode = GameSceneModes.OutTranslation;
                    _fade = Math.Min(1, _fade + fadeStep);
                    return;
                }
                SwitchScene();
            }

            // A scene must be active by now; an Update before any switch throws here.
            if (ActiveScene.Mode == GameSceneModes.InTranslation)
            {
                _fade = Math.Max(0, _fade - fadeStep);
                // The exact comparison holds because Math.Max clamps the value at 0.
                if (_fade == 0)
                    ActiveScene.Mode = GameSceneModes.Normal;
            }
            ActiveScene.Update(RenderContext);
        }

        private static void SwitchScene()
        {
            var oldScene = ActiveScene;
            ActiveScene = NewActiveScene;
            NewActiveScene = null;
            if (oldScene != null)
                oldScene.Deactivated();
            // _fade stays above 0 only after a fade-out, so only then does the new scene fade in.
            ActiveScene.Mode = _fade > 0 ? GameSceneModes.InTranslation : GameSceneModes.Normal;
            ActiveScene.Activated();
            if (SceneChanged != null)
                SceneChanged(null, new SceneChangedEventsArgs(ActiveScene.SceneName, oldScene != null ? oldScene.SceneName : null));
        }

        public static void Draw()
        {
            RenderContext.SpriteBatch.Begin();
            if (ActiveScene != null)
                ActiveScene.Draw(RenderContext);
            // The black overlay is drawn after the scene in the same batch so that it covers the
            // scene; its alpha is _fade.
            if (_fade > 0)
                RenderContext.SpriteBatch.Draw(Extensions.Pixel, RenderContext.GraphicsDevice.Viewport.Bounds, Color.Black * _fade);
            RenderContext.SpriteBatch.End();
        }
    }
}
