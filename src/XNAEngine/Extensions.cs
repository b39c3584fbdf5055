using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CysaTix.XNAEngine
{
    public static class Extensions
    {
        /// <summary>
        /// One white pixel, stretched to draw lines and the scene fade.
        /// </summary>
        internal static Texture2D Pixel { get; private set; }

        /// <summary>
        /// Must run before anything is drawn with Pixel, since the polygon outline and the scene
        /// fade both use it.
        /// </summary>
        public static void LoadContent(ContentManager contentManager)
        {
            var graphics = (IGraphicsDeviceService)contentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            Pixel = new Texture2D(graphics.GraphicsDevice, 1, 1);
            Pixel.SetData(new[] { Color.White });
        }

        /// <summary>
        /// Draws the closed outline through the points.
        /// </summary>
        public static void DrawPolygon(this SpriteBatch spriteBatch, List<Vector2> points, Color color)
        {
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 start = points[i];
                Vector2 edge = points[(i + 1) % points.Count] - start;
                // Each edge is the pixel stretched to the edge's length and one pixel high, turned
                // by the edge's angle about its start. The modulo joins the last point back to the
                // first.
                spriteBatch.Draw(Pixel, start, null, color, (float)System.Math.Atan2(edge.Y, edge.X), Vector2.Zero,
                    new Vector2(edge.Length(), 1), SpriteEffects.None, 0f);
            }
        }
    }
}
