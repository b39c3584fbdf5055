using System;
using Microsoft.Xna.Framework;

namespace CysaTix.XNAEngine.Animations
{
    /// <summary>
    /// Takes the opacity from one value to another in the given time, then raises Completed on
    /// the next update.
    /// </summary>
    public class OpacityAnimation : AnimationBase
    {
        private float _from;
        private float _to;
        private float _milliseconds;
        private float _elapsed;

        public OpacityAnimation(float from, float to, float milliseconds)
        {
            _from = from;
            _to = to;
            _milliseconds = milliseconds;
            Opacity = from;
        }

        public float Opacity { get; private set; }

        public event Action Completed;

        public override void Update(RenderContext renderContext)
        {
            if (IsPaused)
                return;
            // Completed comes one update after the target opacity is reached, so the final value
            // is drawn once first.
            if (_elapsed >= _milliseconds)
            {
                StopAnimation();
                if (Completed != null)
                    Completed();
                return;
            }
            _elapsed += (float)renderContext.GameTime.ElapsedGameTime.TotalMilliseconds;
            // Math.Min holds the factor at 1 when the last step overshoots: 0 to 1 over 300 ms
            // gives 1 at 320 ms, not more.
            Opacity = MathHelper.Lerp(_from, _to, Math.Min(1, _elapsed / _milliseconds));
        }
    }
}
