/*
 * Runs a side-scrolling level in which a bird flies past pairs of tubes over a scrolling ground
 * and background. Each update moves three sprite layers leftwards at the bird's speed and hides
 * sprites that leave the screen. It refills the right side with hidden sprites taken from fixed
 * pools that GenerateObjects builds. Touch input starts a run and lifts the bird, and the bird's
 * game-over event shows the result panel and records a new best score. Panels and labels are found
 * by tag after base.Initialize, and Activated resets the level through Restart every time the
 * scene is shown.
 */
using System;
using CysaTix.CrazyOwl.Models.Objects;
using CysaTix.XNAEngine;
using CysaTix.XNAEngine.Animations;
using CysaTix.XNAEngine.Sounds;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace CysaTix.CrazyOwl.Scenes
{
    public class GameLevelScene : BaseScene
    {
        private TextPrinter _scoreText;
        private TextPrinter _currentText;
        private TextPrinter _bestText;
        private GameSprite _award;
        /// <summary>
        /// Tubes currently moving on screen; both halves of every spawned pair are added, the
        /// reflected half first.
        /// </summary>
        private List<Tube> _tubes = new List<Tube>();
        /// <summary>
        /// Pause state as it stood at the end of the last unpaused update; paused updates return
        /// early and leave it unchanged.
        /// </summary>
        private bool _isPausedPrevLoop;
        private GameSprite _pausePanel, _startPanel, _gameOverPanel;
        private List<GameSprite> _grounds = new List<GameSprite>();
        private List<GameSprite> _bgs = new List<GameSprite>();
        private GameSpriteTouchable _touchProvider;
        private GameButton _pauseButton;

        private bool _isPaused;

        /// <summary>
        /// Pools filled once in GenerateObjects; a pooled sprite counts as free whenever its
        /// CanDraw is false.
        /// </summary>
        private List<GameSprite> _groundsCache = new List<GameSprite>();
        private List<GameSprite> _bgsCache = new List<GameSprite>();
        private List<Tube> _tubesCache = new List<Tube>();
        private Random _rand = new Random();

        /// <summary>
        /// Number of consecutive updates with the screen held down during flight; it goes back to 0
        /// on any update without a press.
        /// </summary>
        private int _pressedCycle;

        private Bird _bird;

        public GameLevelScene(string sceneName)
            : base(sceneName)
        {
        }

        public List<Tube> Tubes
        {
            get { return _tubes; }
        }

        /// <summary>
        /// Shows exactly one of the SoundOff and SoundOn buttons: SoundOn while muted, SoundOff
        /// while not. It also stores the flag in Settings.
        /// </summary>
        public bool IsMuted
        {
            get { return Settings.IsMuted; }
            set
            {
                var muteButton = GetButton("SoundOff");
                var unmuteButton = GetButton("SoundOn");
                if (unmuteButton != null)
                    unmuteButton.CanDraw = value;
                if (muteButton != null)
                    muteButton.CanDraw = !value;

                Settings.IsMuted = value;
            }
        }

        public bool IsPaused
        {
            get { return _isPaused; }
            set
            {
                _isPaused = value;

                if (value)
                {
                    SoundsProvider.PauseSong();
                    _pausePanel.CanDraw = true;

                    _pauseButton.CanDraw = false;
                }
                else
                {
                    // Re-applies the stored mute flag so that the sound buttons match it again
                    // when the pause panel closes.
                    IsMuted = Settings.IsMuted;
                    SoundsProvider.ResumeSong();
                    _pausePanel.CanDraw = false;

                    _pauseButton.CanDraw = true;
                }
            }
        }

        public override void Initialize()
        {
            // The tubes, grounds, backgrounds and bird are added before base.Initialize. The
            // tagged panels, texts and the touch sprite are only looked up after it.
            GenerateObjects();
            _bird = new Bird(this);
            _bird.OnGameOver += _bird_OnGameOver;
            AddSceneObject(_bird);
            base.Initialize();
            _background.IsBoundingRequired = true;
            foreach (var button in Buttons)
                switch (button.Action)
                {
                    case "Pause":
                        _pauseButton = button;
                        // Pausing is accepted only while the pause button is visible, which is not
                        // the case after game over or while already paused.
                        button.OnClick += () =>
                        {
                            if (_pauseButton.CanDraw)
                                IsPaused = true;
                        };

                        break;
                    case "Resume":
                        button.OnClick += () =>
                        {
                            // A Resume click handled before the end of the update in which pausing
                            // took effect finds this flag still false and is ignored. This keeps
                            // one touch from pausing and resuming at once.
                            if (!_isPausedPrevLoop)
                                return;
                            IsPaused = false;
                        };

                        break;

                    // Back and Back2 both leave the scene, each only while its own panel is shown:
                    // the pause panel or the game-over panel.
                    case "Back":
                        button.OnClick += () =>
                        {
                            if (_pausePanel.CanDraw)
                                SceneManager.NavigateBack();
                        };
                        break;
                    case "Back2":
                        button.OnClick += () =>
                        {
                            if (_gameOverPanel.CanDraw)
                                SceneManager.NavigateBack();
                        };
                        break;
                    case "Share":
                        button.OnClick += () =>
                        {
                            // The best score is read when the button is clicked, not when the
                            // handler is attached.
                            if (_gameOverPanel.CanDraw)
                                NavTasks.ShareStatus(string.Format("My best score in Crazy Owl game is {0} http://crazyowl.example #crazyowl", Settings.Best));
                        };
                        break;

                    case "SoundOff":
                        button.OnClick += () => IsMuted = true;
                        // Initial visibility mirrors the IsMuted setter, so exactly one of the two
                        // sound buttons shows.
                        button.CanDraw = !IsMuted;
                        break;
                    case "SoundOn":
                        button.OnClick += () => IsMuted = false;
                        button.CanDraw = IsMuted;
                        break;
                }

            // All three panels start hidden; Restart, IsPaused and the game-over handler show them
            // later.
            _pausePanel = SceneObjects2D.FirstOrDefault(f => f.Tag == "PausePanel") as GameSprite;
            _pausePanel.CanDraw = false;

            _startPanel = SceneObjects2D.FirstOrDefault(f => f.Tag == "StartPanel") as GameSprite;
            _startPanel.CanDraw = false;
            _startPanel.ApplyColorToChildren = true;

            _gameOverPanel = SceneObjects2D.FirstOrDefault(f => f.Tag == "GameOverPanel") as GameSprite;
            _gameOverPanel.CanDraw = false;

            // The award sprite sits two levels down, inside the child tagged Panel of the
            // game-over panel.
            _award = _gameOverPanel.Children.FirstOrDefault(f => f.Tag == "Panel").Children.FirstOrDefault(f => f.Tag == "Award") as GameSprite;

            _scoreText = Texts.FirstOrDefault(f => f.Tag == "ScoreLabel");
            // A Z of 2000 is well above the 2 and 20 given to backgrounds, grounds and tubes.
            _scoreText.Z = 2000;

            _currentText = Texts.FirstOrDefault(f => f.Tag == "CurrentLabel");
            _bestText = Texts.FirstOrDefault(f => f.Tag == "BestLabel");

            // The first touchable child of the background is the input surface for starting and
            // lifting. The wing sound plays on each click while the bird is alive.
            _touchProvider = _background.Children.FirstOrDefault(f => f is GameSpriteTouchable) as GameSpriteTouchable;
            _touchProvider.Touch.OnClick += () =>
            {
                if (!_bird.IsDead)
                    SoundsProvider.PlaySound("wing");
            };
        }

        private void _bird_OnGameOver()
        {
            // Only a strictly higher score counts: equalling the best hides the award and leaves
            // the stored best and the tile text unchanged.
            if (_bird.Score > Settings.Best)
            {
                Settings.Best = _bird.Score;
                _award.CanDraw = true;
                TileUpdater.UpdateTile("Crazy Owl", "Best score: " + _bird.Score);
            }
            else
                _award.CanDraw = false;

            _gameOverPanel.CanDraw = true;
            _pauseButton.CanDraw = false;

            if (ReviewBugger.IsTimeForReview())
                ReviewBugger.PromptUser();
        }

        public override void Update(RenderContext renderContext)
        {
            // During a scene transition only the base update runs; no scrolling or input is
            // handled.
            if (Mode == GameSceneModes.InTranslation)
            {
                base.Update(renderContext);
                return;
            }

            // While paused only the pause panel is updated, so its buttons keep responding while
            // scrolling and base.Update are skipped.
            if (IsPaused)
            {
                _pausePanel.Update(renderContext);
                return;
            }

            UpdateBackgrounds(renderContext);
            UpdateGrounds(renderContext);
            UpdateTubes(renderContext);

            // A speed of 0 before game over means the run has not started yet; a touch anywhere
            // except on the pause button starts it.
            if (_bird.Speed == 0 && !_bird.IsGameOver)
                if (_touchProvider.Touch.IsPressed && !_pauseButton.Touch.IsPressed)
                    Start();

            if (_bird.Speed > 0 && !_bird.IsGameOver)
            {
                if (_touchProvider.Touch.IsPressed && !_pauseButton.Touch.IsPressed)
                {
                    // Lift is applied only on the first five updates of a hold. Holding for ten
                    // updates gives five calls to VelocityUp, and no more lift comes until the
                    // touch is released and the count returns to 0.
                    _pressedCycle++;
                    if (_pressedCycle < 6)
                        _bird.VelocityUp();
                }
                else
                    _pressedCycle = 0;

                _scoreText.Text = _bird.Score + "";
            }

            // Result labels are refreshed on every update while the game-over panel shows.
            if (_gameOverPanel.CanDraw)
            {
                _currentText.Text = _bird.Score + "";
                _bestText.Text = Settings.Best + "";
            }

            base.Update(renderContext);


            // Recorded after base.Update, so a pause set by a click in this update reaches the
            // Resume handler only from the next update on.
            _isPausedPrevLoop = IsPaused;
        }

        public void Restart()
        {
            _pauseButton.CanDraw = true;
            _bird.Restart();
            _startPanel.CanDraw = true;
            // Vector4.One is opaque white, which undoes the fade left by the previous Start.
            _startPanel.Color = Color.FromNonPremultiplied(Vector4.One);
            _scoreText.Text = "0";
            ClearScene();
            // This also resumes the song and hides the pause panel, clearing any pause left when
            // the scene was exited through Back.
            IsPaused = false;
        }

        /// <summary>
        /// Hides every active tube and empties the active list, so the tubes become free in the
        /// pool again.
        /// </summary>
        private void ClearScene()
        {
            foreach (var tube in Tubes)
                tube.CanDraw = false;
            _tubes.Clear();
        }

        public void Start()
        {
            SoundsProvider.PlaySound("scene");
            _bird.Start();
            // Fades the start panel from opacity 1 to 0 over 500 units of animation time. On
            // completion the panel is hidden and its colour reset, so the next Restart shows it
            // fully opaque.
            _startPanel.OpacityAnimation = new OpacityAnimation(1, 0, 500);
            _startPanel.OpacityAnimation.Completed += () =>
            {
                _startPanel.CanDraw = false;
                _startPanel.Color = Color.FromNonPremultiplied(Vector4.One);
            };
            _startPanel.OpacityAnimation.PlayAnimation();
        }

        public override void Activated()
        {
            base.Activated();
            IsMuted = Settings.IsMuted;
            // Every activation starts a fresh run: the bird is reset, the tubes are cleared and
            // the start panel is shown.
            Restart();
        }

        public override void Deactivated()
        {
            base.Deactivated();
            // Restart does not touch the game-over panel, so it is hidden here to keep it off the
            // next activation.
            if (_gameOverPanel.CanDraw)
                _gameOverPanel.CanDraw = false;
        }

        private void UpdateBackgrounds(RenderContext renderContext)
        {
            List<GameSprite> removed = new List<GameSprite>();
            // Starts at 0, so with no tiles left the next tile is placed at x = -1.
            float maxRightEdgeX = 0;
            foreach (var bg in _bgs)
            {
                Vector2 newPosition = bg.LocalPosition;
                // Backgrounds move at 5% of the bird's speed, slower than ground and tubes: at
                // speed 4 a tile moves 0.2 pixels per update.
                newPosition += new Vector2(-1, 0)*_bird.Speed*0.05f;

                bg.Translate(newPosition);
                float rightEdgeX = bg.LocalPosition.X + bg.Width*bg.LocalScale.X;
                // A tile is dropped once its right edge is left of -Speed; at speed 4 that means
                // below -4.
                if (rightEdgeX < -1*_bird.Speed)
                    removed.Add(bg);
                else if (maxRightEdgeX < rightEdgeX)
                    maxRightEdgeX = rightEdgeX;
            }

            foreach (var item in removed)
            {
                _bgs.Remove(item);
                item.CanDraw = false;
            }

            // At most one tile is added per update, and only while the rightmost edge is short of
            // the view width. Later updates keep adding tiles until the screen is covered.
            if (maxRightEdgeX >= renderContext.ViewSize.X) return;

            var inPool = _bgsCache.Where(f => !f.CanDraw).ToList();
            GameSprite newItem = inPool[_rand.Next(inPool.Count)];

            newItem.Z = 2;
            // Overlaps the previous tile by one pixel.
            newItem.Translate(maxRightEdgeX - 1, 0);

            var last = _bgs.LastOrDefault();
            // Flips the new sprite when the previous one is not flipped, and clears a flip left from
            // its last use otherwise, so that adjacent tiles mirror each other.
            if (last != null && last.Effect != SpriteEffects.FlipHorizontally)
                newItem.Effect = SpriteEffects.FlipHorizontally;
            else
                newItem.Effect = SpriteEffects.None;

            // The sprite is taken out of the scene's own objects and made a child of the
            // background before it joins the active list.
            RemoveSceneObject(newItem);
            _background.AddChild(newItem);
            _bgs.Add(newItem);
            newItem.CanDraw = true;
        }

        private void UpdateGrounds(RenderContext renderContext)
        {
            List<GameSprite> removed = new List<GameSprite>();
            float maxRightEdgeX = 0;
            foreach (var ground in _grounds)
            {
                Vector2 newPosition = ground.LocalPosition;
                newPosition += new Vector2(-1, 0)*_bird.Speed;

                ground.Translate(newPosition);
                float rightEdgeX = ground.LocalPosition.X + ground.Width*ground.LocalScale.X;
                if (rightEdgeX < -1*_bird.Speed)
                    removed.Add(ground);
                else if (maxRightEdgeX < rightEdgeX)
                    maxRightEdgeX = rightEdgeX;
            }

            foreach (var item in removed)
            {
                _grounds.Remove(item);
                item.CanDraw = false;
            }

            if (maxRightEdgeX >= renderContext.ViewSize.X) return;

            var inPool = _groundsCache.Where(f => !f.CanDraw).ToList();
            GameSprite newItem = inPool[_rand.Next(inPool.Count)];

            newItem.Z = 20;
            // Ground tiles sit edge to edge with no overlap, at a fixed y of 688.
            newItem.Translate(maxRightEdgeX, 668 + 20);
            _grounds.Add(newItem);


            newItem.CanDraw = true;
        }

        private void UpdateTubes(RenderContext renderContext)
        {
            List<Tube> removed = new List<Tube>();
            float maxRightEdgeX = 0;
            foreach (var tube in _tubes)
            {
                Vector2 newPosition = tube.LocalPosition;
                newPosition += new Vector2(-1, 0)*_bird.Speed;

                tube.Translate(newPosition);
                float rightEdgeX = tube.LocalPosition.X + tube.Width*tube.LocalScale.X;
                if (rightEdgeX < -1*_bird.Speed)
                    removed.Add(tube);
                else if (maxRightEdgeX < rightEdgeX)
                    maxRightEdgeX = rightEdgeX;
            }

            foreach (var item in removed)
            {
                _tubes.Remove(item);
                item.CanDraw = false;
            }

            // Adds 220 pixels of spacing. For example, an edge at 250 in a 480-wide view gives
            // 470, which is below 480, so a pair spawns. With no tubes the sum is 220.
            maxRightEdgeX = maxRightEdgeX + 220;


            // No tubes spawn while the bird is still starting.
            if (!_bird.IsStarting && maxRightEdgeX < renderContext.ViewSize.X)
            {
                var inPool = _tubesCache.Where(f => !f.CanDraw && !f.IsReflected).ToList();
                Tube newItem = inPool[_rand.Next(inPool.Count)];


                newItem.Z = 20;

                // The lower tube's top lies in the middle third of the view: for a height of 800,
                // min is 266 and max is 532, and Next returns 266 to 531.
                var min = (int) renderContext.ViewSize.Y/3;
                var max = min*2;
                newItem.CanDraw = true;
                var positionY = _rand.Next(min, max);
                newItem.Translate(renderContext.ViewSize.X, positionY);

                inPool = _tubesCache.Where(f => !f.CanDraw && f.IsReflected).ToList();
                Tube newItem2 = inPool[_rand.Next(inPool.Count)];

                newItem2.Z = 20;
                // Places the reflected tube's top at positionY minus 210 minus its height scaled
                // by the lower tube's Y scale. When both scales match, this leaves a 210-pixel gap
                // above the lower tube.
                newItem2.Translate(renderContext.ViewSize.X, positionY - 210 - newItem2.Height*newItem.LocalScale.Y);
                newItem2.CanDraw = true;
                newItem2.IsHit = false;

                _tubes.Add(newItem2);

                newItem.IsHit = false;
                _tubes.Add(newItem);
            }
        }

        private void GenerateObjects()
        {
            // Builds 12 tubes: two normal and two reflected for each of the three kinds, so each
            // pool query in UpdateTubes chooses among six tubes of one orientation.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    Tube reflectedTube = new Tube(i, true);
                    AddSceneObject(reflectedTube);
                    Tube tube = new Tube(i, false);
                    AddSceneObject(tube);

                    reflectedTube.CanDraw = false;
                    tube.CanDraw = false;

                    _tubesCache.Add(reflectedTube);
                    _tubesCache.Add(tube);
                }
            }

            // Three ground sprites and, below, three background sprites, all hidden until the
            // update methods take them.
            for (int i = 1; i < 4; i++)
            {
                GameSprite ground = new GameSprite("Textures/ground");
                AddSceneObject(ground);
                ground.CanDraw = false;


                _groundsCache.Add(ground);
            }

            for (int i = 1; i < 4; i++)
            {
                GameSprite bg = new GameSprite("Textures/bg");
                bg.Z = 2;
                AddSceneObject(bg);
                bg.CanDraw = false;


                _bgsCache.Add(bg);
            }
        }
    }
}
