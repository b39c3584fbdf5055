/*
 * Simulates the player's owl: Restart parks it with a looping bob, Start gives it full speed,
 * VelocityUp makes it jump, and each Update applies gravity, moves it, checks the screen edges and
 * the scene's tubes, and counts points. _speed doubles as the run state. At zero the bird is idle,
 * above zero the physics run, and below zero the round ends through OnGameOver. Dying has two
 * stages: IsDead when anything is hit, and IsGameOver once the bird lies on the ground at Y 688.
 */
using CysaTix.CrazyOwl.Scenes;
using CysaTix.XNAEngine;
using CysaTix.XNAEngine.Animations;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CysaTix.XNAEngine.Sounds;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace CysaTix.CrazyOwl.Models.Objects
{
    public class Bird : Obstacle
    {
        public event Action OnGameOver;
        private GameLevelScene _parentScene;
        /// <summary>
        /// Horizontal speed and run state: Restart sets it to 0 and Start to 8, each point adds
        /// 0.02, and lying on the ground takes away 0.3 per Update.
        /// </summary>
        private float _speed;
        /// <summary>
        /// Vertical shift applied each Update; positive means down, since the floor check adds the
        /// height to Y and compares it with 688.
        /// </summary>
        private float _velocity;
        private bool _isDead;

        public Bird(GameLevelScene parentScene)
            : base("Animations/bird")
        {
            // Flapping loop built from inline XML: three frames shown in the order 0,1,2,1,0, 55
            // apart; Update pauses it while the bird falls.
            FrameAnimation = new FrameAnimation(XElement.Parse(@"<Animation
          Type=""FrameAnimation""
          FrameInterval=""55""
          Frames=""3""
          FramesOrder=""0,1,2,1,0""
          IsLooping=""true""
          FramesInRow=""3""
          AutoPlay=""true""
          PlayOnClick=""false""
          />"));
            IsBoundingRequired = true;
            FrameAnimation.PlayAnimation();
            _parentScene = parentScene;
            _data = XMLLoader.LoadDocument("Data/Bird/bird.xml");
        }

        public float BaseSpeed
        {
            get { return _speed; }
            set { _speed = value; }
        }

        private float UpForce
        {
            get { return IsDead ? 0f : -5.3f; }
        }

        private float DownForce
        {
            get { return IsDead ? 4f : 1.7f; }
        }

        public int Score { get; private set; }

        private const float FullSpeed = 8f;

        private float HorizontalForce
        {
            // While starting at full speed 8 the bird moves left by 6.4 per Update until it
            // reaches 15% of the view width; a dead bird drifts left by a tenth of the speed;
            // otherwise X holds.
            get { return IsStarting ? -_speed * 0.8f : IsDead ? -_speed * 0.1f : 0; }
        }

        public float GravityCoeff { get; set; }

        public bool IsDead
        {
            get { return _isDead; }
            private set
            {
                // Side effects happen only on a real change to true: sounds play once and flapping
                // stops, while setting false from Restart or Start is silent.
                if (_isDead != value)
                {
                    _isDead = value;
                    if (value)
                    {
                        IsStarting = false;
                        SoundsProvider.PlaySounds(new List<string>() { "hit", "die" });
                        FrameAnimation.StopAnimation();
                    }
                }
            }
        }

        /// <summary>
        /// Флаг обозначает что игрок был только что перезапущен и нужно перемещаться к x = 15% ширины экрана;
        /// </summary>
        public bool IsStarting { get; set; }

        public bool IsGameOver { get; private set; }
        public float Speed { get { return _speed; } }

        public override void LoadContent(ContentManager contentManager)
        {
            base.LoadContent(contentManager);

            // Copies the texture's colours into _pixelData, which IntersectPixels indexes row by
            // row using the bounding rectangle's width.
            _pixelData = new Color[(int)Width * (int)Height];
            _texture.GetData<Color>(_pixelData);
        }

        /// <summary>
        /// Returns to the idle state: speed 0 makes Update skip the physics, so only the path
        /// animation moves the bird; Score is reset here and not in Start.
        /// </summary>
        public void Restart()
        {
            _velocity = 0;
            Translate(StartPosition);
            BaseSpeed = 0;
            IsStarting = true;
            IsGameOver = false;
            IsDead = false;
            Score = 0;
            Rotate(0);


            // The idle bob goes from the start point down 50 pixels and back, closed and looping.
            var topPoint = new PathAnimationPoint(StartPosition, LocalScale, 0f, 0.07f * 1000);
            var bottomPoint = new PathAnimationPoint(StartPosition + new Vector2(0, 50), LocalScale, 0f, 0.07f * 1000);

            PathAnimation = new PathAnimation(new List<PathAnimationPoint>() { topPoint, bottomPoint, topPoint });
            PathAnimation.IsLooping = true;
            PathAnimation.IsClosed = true;
            PathAnimation.PlayAnimation();

            FrameAnimation.PlayAnimation();
        }

        /// <summary>
        /// Задает стартовые параметры для птицы, чтобы начать игру. 
        /// Птица начинает двигаться и может сразу начать подпрыгивать.
        /// </summary>
        public void Start()
        {
            Translate(StartPosition);
            BaseSpeed = FullSpeed;
            IsStarting = true;
            IsGameOver = false;
            IsDead = false;

            if (PathAnimation != null)
                if (PathAnimation.IsPlaying)
                {
                    PathAnimation.StopAnimation();
                    PathAnimation = null;
                }
        }

        public void VelocityUp()
        {
            if (IsDead) return;

            // A jump cancels any fall first, so falling at 3 becomes -5.3, while rising at -2
            // becomes -7.3.
            if (_velocity > 0)
                _velocity = 0;
            _velocity += UpForce;
        }

        private Vector2 StartPosition
        {
            get { return new Vector2(210, 300); }
        }

        public override void Update(RenderContext renderContext)
        {
            // Nothing moves while _speed is 0, but base.Update still runs below, so the idle bob
            // plays.
            if (_speed > 0)
            {
                _velocity += DownForce;
                // Wings beat only while rising: with gravity 1.7, a jump of -5.3 gives -3.6, -1.9,
                // -0.2 and then 1.5, so flapping stops on the fourth Update.
                if (_velocity > 0 && FrameAnimation.IsPlaying)
                    FrameAnimation.StopAnimation();
                else if (_velocity < 0 && !FrameAnimation.IsPlaying)
                    FrameAnimation.PlayAnimation();

                var position = LocalPosition;
                position += new Vector2(HorizontalForce, _velocity);

                // Clamping to 15% of the view width ends the leftward run, e.g. at X 120 on an
                // 800-wide view.
                if (IsStarting && position.X < renderContext.ViewSize.X * 0.15f)
                {
                    position.X = renderContext.ViewSize.X * 0.15f;
                    IsStarting = false;
                }

                // Touching the top kills the bird without ending the game, so it keeps falling
                // until the floor check sets IsGameOver.
                if (position.Y < 0)
                {
                    IsDead = true;
                }
                else if (position.Y + Height * LocalScale.Y > 688)
                {
                    IsDead = true;
                    IsGameOver = true;
                }
                else if (!IsDead)
                {
                    // Tubes are checked only while the bird is alive. A hit stops the loop.
                    // Otherwise each upright tube passed by more than 70 pixels scores once,
                    // marked by IsHit. Reflected tubes never score.
                    foreach (var tube in _parentScene.Tubes)
                    {
                        if (HitTest(tube))
                        {
                            IsDead = true;
                            break;
                        }
                        else if (!tube.IsHit)
                            if (!tube.IsReflected)
                                if (tube.LocalPosition.X < LocalPosition.X - 70)
                                {
                                    tube.IsHit = true;
                                    Score += 1;
                                    _speed += 0.02f;
                                    SoundsProvider.PlaySound("point");
                                }

                    }
                }
                // A falling dead bird tilts with its velocity. On the floor it is pinned to the
                // ground line and slows by 0.3 per Update, so from speed 8 it goes negative after
                // about 27 Updates.
                if (!IsGameOver)
                {
                    if (IsDead)
                        Rotate(_velocity * 1.5f);
                }
                else
                {
                    position.Y = 688 - Height * LocalScale.Y;
                    _speed -= 0.3f;
                }
                Translate(position);
            }
            else if (_speed < 0 && OnGameOver != null)
            {
                // Zeroing first makes the event fire once; with no handler, _speed stays negative
                // and nothing moves.
                _speed = 0;
                OnGameOver();
            }
            base.Update(renderContext);
        }

        /// <summary>
        /// Метод для проверки пересечения птицы и препятствия.
        /// Вращение стула и трубы никак не отражено.
        /// </summary>
        /// <param name="tube"></param>
        /// <returns></returns>
        public bool HitTest(Tube tube)
        {
            // Both tests must pass; the second runs only if the first does.
            return base.HitTest(tube) && HitTest(tube.Bounding);
        }

        private bool IntersectPixels(Tube tube)
        {

            // Find the bounds of the rectangle intersection
            int top = Math.Max(BoundingRect.Value.Top, tube.BoundingRect.Value.Top);
            // Clips both bounding rectangles to their overlap; without one, top ≥ bottom or left ≥
            // right, so the loops are skipped and the result is false.
            int bottom = Math.Min(BoundingRect.Value.Bottom, tube.BoundingRect.Value.Bottom);
            int left = Math.Max(BoundingRect.Value.Left, tube.BoundingRect.Value.Left);
            int right = Math.Min(BoundingRect.Value.Right, tube.BoundingRect.Value.Right);

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // Get the colour of both pixels at this point
                    Color colourA = _pixelData[(x - BoundingRect.Value.Left) + (y - BoundingRect.Value.Top) * BoundingRect.Value.Width];
                    // A reflected tube is drawn flipped vertically, so its row is counted up from
                    // the bottom edge instead of down from the top.
                    Color colourB = tube.IsReflected ?
                        tube.PixelData[(x - tube.BoundingRect.Value.Left) + (tube.BoundingRect.Value.Bottom - y) * tube.BoundingRect.Value.Width]
                        : tube.PixelData[(x - tube.BoundingRect.Value.Left) + (y - tube.BoundingRect.Value.Top) * tube.BoundingRect.Value.Width];

                    // If both pixels are fully opaque,
                    if (colourA.A == 255 && colourB.A == 255)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        private bool IntersectPixels(
        Matrix transformA, int widthA, int heightA, Color[] dataA,
        Matrix transformB, int widthB, int heightB, Color[] dataB)
        {
            // Maps A's pixel grid into B's local space, so each step in A is a fixed vector in B;
            // with pure translations, A at X 20 and B at X 10, A's pixel 0 lands on B's pixel 10.
            Matrix transformAToB = transformA * Matrix.Invert(transformB);
            Vector2 stepX = Vector2.TransformNormal(Vector2.UnitX, transformAToB);
            Vector2 stepY = Vector2.TransformNormal(Vector2.UnitY, transformAToB);
            Vector2 yPosInB = Vector2.Transform(Vector2.Zero, transformAToB);
            for (int yA = 0; yA < heightA; yA++)
            {
                Vector2 posInB = yPosInB;

                for (int xA = 0; xA < widthA; xA++)
                {
                    // Rounds to the nearest B pixel and skips points outside B; any nonzero alpha
                    // in both counts as a hit, unlike the other overload, which needs 255.
                    int xB = (int)Math.Round(posInB.X);
                    int yB = (int)Math.Round(posInB.Y);

                    if (0 <= xB && xB < widthB &&
                        0 <= yB && yB < heightB)
                    {
                        Color colorA = dataA[xA + yA * widthA];
                        Color colorB = dataB[xB + yB * widthB];

                        if (colorA.A != 0 && colorB.A != 0)
                        {
                            return true;
                        }
                    }
                    posInB += stepX;
                }
                yPosInB += stepY;
            }
            return false;
        }
    }
}
