using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using CysaTix.XNAEngine.Animations;

namespace CysaTix.XNAEngine
{
    /// <summary>
    /// An object drawn from a texture, with its frame, path and opacity animations advanced on
    /// each update. Width and Height are the whole texture's size in pixels.
    /// </summary>
    public class GameSprite : GameObject2D
    {
        private string _assetFile;
        private Color _color = Color.White;
        protected Texture2D _texture;

        public GameSprite(string assetFile)
        {
            _assetFile = assetFile;
        }

        public SpriteEffects Effect { get; set; }
        public bool ApplyColorToChildren { get; set; }
        public FrameAnimation FrameAnimation { get; set; }
        public PathAnimation PathAnimation { get; set; }
        public OpacityAnimation OpacityAnimation { get; set; }

        /// <summary>
        /// With ApplyColorToChildren, the sprite children take the same colour.
        /// </summary>
        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                // Only direct GameSprite children are set. Their own setters pass the colour
                // further down only when they also apply it to their children.
                if (ApplyColorToChildren)
                    foreach (var child in Children)
                        if (child is GameSprite)
                            ((GameSprite)child).Color = value;
            }
        }

        public override void LoadContent(ContentManager contentManager)
        {
            // Without an asset file, Width and Height keep their values, and only the children are
            // drawn.
            if (_assetFile != null)
            {
                _texture = contentManager.Load<Texture2D>(_assetFile);
                Width = _texture.Width;
                Height = _texture.Height;
            }
            base.LoadContent(contentManager);
        }

        public override void Update(RenderContext renderContext)
        {
            if (FrameAnimation != null && FrameAnimation.IsPlaying)
                FrameAnimation.Update(renderContext);

            if (PathAnimation != null && PathAnimation.IsPlaying)
            {
                PathAnimation.Update(renderContext);
                // While a path plays, it overrides position, scale, rotation and flip on every
                // update, so values set directly are lost.
                Translate(PathAnimation.Position);
                LocalScale = PathAnimation.Scale;
                Rotate(PathAnimation.Rotation);
                Effect = PathAnimation.Effect;
            }

            // Opacity scales white, so while it plays it replaces any tint set through Color.
            if (OpacityAnimation != null && OpacityAnimation.IsPlaying)
            {
                OpacityAnimation.Update(renderContext);
                // Once the animation has completed, its handler may have set the colour itself.
                if (OpacityAnimation.IsPlaying)
                    Color = Color.White * OpacityAnimation.Opacity;
            }
            base.Update(renderContext);
        }

        public override void Draw(RenderContext renderContext)
        {
            if (!CanDraw)
                return;
            if (_texture != null)
            {
                Rectangle? source = null;
                if (FrameAnimation != null)
                    source = FrameAnimation.GetSourceRectangle(_texture.Width, _texture.Height);
                // WorldPosition is already in device pixels, so only the scale takes DeviceScale.
                // The origin is the top-left corner, so rotation turns about it.
                renderContext.SpriteBatch.Draw(_texture, WorldPosition, source, Color, LocalRotation, Vector2.Zero,
                    LocalScale * renderContext.DeviceScale, Effect, 0f);
            }
            base.Draw(renderContext);
        }
    }
}
