namespace CysaTix.XNAEngine
{
    /// <summary>
    /// Phases a scene passes through between entering and leaving the screen.
    /// </summary>
    public enum GameSceneModes
    {
        InAnimation,
        Normal,
        OutAnimation,
        OutTranslation,
        InTranslation,
        OffScreen,
    };

    /// <summary>
    /// How a scene leaves when switching; None means no transition effect.
    /// </summary>
    public enum SceneTranslationModes
    {
        None,
        SlideToLeft,
        FadeOut,
    };

    /// <summary>
    /// Anchor point used when placing text.
    /// </summary>
    public enum TextAlignment
    {
        Top,
        Left,
        Middle,
        Right,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    };
}
