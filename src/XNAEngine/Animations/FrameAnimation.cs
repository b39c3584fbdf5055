using System;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;

namespace CysaTix.XNAEngine.Animations
{
    /// <summary>
    /// Steps through the frames of a sprite sheet in FramesOrder, one every FrameInterval
    /// milliseconds. Frames are laid out FramesInRow to a row.
    /// </summary>
    public class FrameAnimation : AnimationBase
    {
        private int[] _order;
        private int _orderIndex;
        private double _elapsed;

        public FrameAnimation(XElement data)
        {
            FrameInterval = (int)data.Attribute("FrameInterval");
            Frames = (int)data.Attribute("Frames");
            FramesInRow = (int)data.Attribute("FramesInRow");
            IsLooping = (bool)data.Attribute("IsLooping");
            PlayOnClick = (bool)data.Attribute("PlayOnClick");
            // FramesOrder is a comma-separated list of frame indices, and a frame may appear more
            // than once; an empty or non-numeric entry throws here.
            _order = ((string)data.Attribute("FramesOrder")).Split(',').Select(int.Parse).ToArray();
            if ((bool)data.Attribute("AutoPlay"))
                PlayAnimation();
        }

        public int FrameInterval { get; private set; }
        public int Frames { get; private set; }
        public int FramesInRow { get; private set; }

        public int CurrentFrame
        {
            get { return _order[_orderIndex]; }
        }

        public override void Update(RenderContext renderContext)
        {
            if (IsPaused)
                return;
            _elapsed += renderContext.GameTime.ElapsedGameTime.TotalMilliseconds;
            // The loop catches up when one update spans several intervals: 250 ms with an interval
            // of 100 advances two entries and keeps 50. IsPlaying is checked again so that a stop
            // ends the catch-up.
            while (IsPlaying && _elapsed >= FrameInterval)
            {
                _elapsed -= FrameInterval;
                _orderIndex++;
                if (_orderIndex == _order.Length)
                {
                    if (IsLooping)
                        _orderIndex = 0;
                    else
                    {
                        // Steps back to the last entry so CurrentFrame stays on the final frame
                        // after the stop.
                        _orderIndex--;
                        StopAnimation();
                    }
                }
            }
        }

        /// <summary>
        /// The part of a texture of the given size that the current frame takes.
        /// </summary>
        public Rectangle GetSourceRectangle(int textureWidth, int textureHeight)
        {
            // Rows round up. 10 frames at 4 a row give 3 rows, so a 400x300 texture gives 100x100
            // cells, and frame 6 sits at (200, 100).
            int rows = (Frames + FramesInRow - 1) / FramesInRow;
            int width = textureWidth / FramesInRow;
            int height = textureHeight / rows;
            return new Rectangle(CurrentFrame % FramesInRow * width, CurrentFrame / FramesInRow * height, width, height);
        }
    }
}
