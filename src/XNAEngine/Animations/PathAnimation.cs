using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CysaTix.XNAEngine.Animations
{
    /// <summary>
    /// Moves from point to point at the Speed of the point left, in pixels a second, taking the
    /// scale and rotation along and the effect of the point left. A closed path goes back to the
    /// first point at the end.
    /// </summary>
    public class PathAnimation : AnimationBase
    {
        private List<PathAnimationPoint> _points;
        private int _segment;
        private float _distance;

        public PathAnimation(List<PathAnimationPoint> points)
        {
            _points = points;
            Position = points[0].Position;
            Scale = points[0].Scale;
            Rotation = points[0].Rotation;
            Effect = points[0].Effect;
        }

        public bool IsClosed { get; set; }
        public Vector2 Position { get; private set; }
        public Vector2 Scale { get; private set; }
        public float Rotation { get; private set; }
        public SpriteEffects Effect { get; private set; }

        public override void Update(RenderContext renderContext)
        {
            if (IsPaused)
                return;
            int segments = IsClosed ? _points.Count : _points.Count - 1;
            PathAnimationPoint from = _points[_segment];
            PathAnimationPoint to = _points[(_segment + 1) % _points.Count];
            float length = Vector2.Distance(from.Position, to.Position);

            _distance += from.Speed * (float)renderContext.GameTime.ElapsedGameTime.TotalSeconds;
            float amount = length > 0 ? MathHelper.Min(1, _distance / length) : 1;
            Position = Vector2.Lerp(from.Position, to.Position, amount);
            Scale = Vector2.Lerp(from.Scale, to.Scale, amount);
            Rotation = MathHelper.Lerp(from.Rotation, to.Rotation, amount);
            Effect = from.Effect;

            if (amount == 1)
            {
                _distance = 0;
                _segment++;
                if (_segment == segments)
                {
                    _segment = 0;
                    if (!IsLooping)
                        StopAnimation();
                }
            }
        }
    }
}
