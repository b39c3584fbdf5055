using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CysaTix.XNAEngine
{
    /// <summary>
    /// Draws a line of text in a font from FontsProvider, anchored at its position by Alignment.
    /// </summary>
    public class TextPrinter : GameObject2D
    {
        public TextPrinter(string fontName, string text, TextAlignment alignment)
        {
            FontName = fontName;
            Text = text;
            Alignment = alignment;
        }

        public string FontName { get; private set; }
        public string Text { get; set; }
        public TextAlignment Alignment { get; set; }

        public override void Draw(RenderContext renderContext)
        {
            if (!CanDraw)
                return;
            // GetFont throws for a name never registered and gives null for one not yet loaded.
            SpriteFont font = FontsProvider.GetFont(FontName);
            Vector2 scale = LocalScale * renderContext.DeviceScale;
            // The scale includes DeviceScale, so the size, and with it the anchor, is in device
            // pixels.
            Vector2 size = font.MeasureString(Text) * scale;
            Vector2 anchor = Vector2.Zero;
            // The anchor is the point of the text placed at WorldPosition. Text 200x40 in Middle
            // has its top-left corner 100 left of and 20 above the position. Any other alignment
            // leaves the top-left corner at the position.
            switch (Alignment)
            {
                case TextAlignment.Top: anchor = new Vector2(size.X / 2, 0); break;
                case TextAlignment.Left: anchor = new Vector2(0, size.Y / 2); break;
                case TextAlignment.Middle: anchor = size / 2; break;
                case TextAlignment.Right: anchor = new Vector2(size.X, size.Y / 2); break;
                case TextAlignment.Bottom: anchor = new Vector2(size.X / 2, size.Y); break;
                case TextAlignment.TopRight: anchor = new Vector2(size.X, 0); break;
                case TextAlignment.BottomLeft: anchor = new Vector2(0, size.Y); break;
                case TextAlignment.BottomRight: anchor = size; break;
            }
            // The anchor is subtracted from the position, not passed as the origin, so rotation
            // turns about the top-left corner rather than the anchor. The text is always white.
            renderContext.SpriteBatch.DrawString(font, Text, WorldPosition - anchor, Color.White, LocalRotation,
                Vector2.Zero, scale, SpriteEffects.None, 0f);
            base.Draw(renderContext);
        }
    }
}
