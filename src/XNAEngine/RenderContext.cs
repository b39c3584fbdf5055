using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace CysaTix.XNAEngine
{
    /// <summary>
    /// What objects need to update and draw themselves: the device, the batch, the time, the
    /// touches and the size of the virtual view.
    /// </summary>
    public class RenderContext
    {
        public GraphicsDevice GraphicsDevice { get; set; }
        public ContentManager GlobalContentManager { get; set; }
        public SpriteBatch SpriteBatch { get; set; }
        public GameTime GameTime { get; set; }
        public TouchCollection TouchPanelState { get; set; }
        public Vector2 ViewSize { get; set; }
        public bool IsDebug { get; set; }

        /// <summary>
        /// Device pixels per unit of the virtual view; 1 until the device and the view size are
        /// known.
        /// </summary>
        public float DeviceScale
        {
            get
            {
                if (GraphicsDevice == null || ViewSize.X == 0)
                    return 1f;
                return GraphicsDevice.Viewport.Width / ViewSize.X;
            }
        }
    }
}
