namespace CysaTix.XNAEngine
{
    /// <summary>
    /// A sprite that reads touches on itself.
    /// </summary>
    public class GameSpriteTouchable : GameSprite
    {
        public GameSpriteTouchable(string assetFile)
            : base(assetFile)
        {
            // Hit tests need the bounding rectangle, which is null unless it is required.
            IsBoundingRequired = true;
            Touch = new TouchInput(this);
        }

        public TouchInput Touch { get; private set; }

        public override void Update(RenderContext renderContext)
        {
            // Touches are read before the animations and children update.
            Touch.Update(renderContext);
            base.Update(renderContext);
        }
    }
}
