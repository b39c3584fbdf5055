using System;

namespace CysaTix.XNAEngine
{
    /// <summary>
    /// A touchable sprite that raises OnClick for the action named in the scene data.
    /// </summary>
    public class GameButton : GameSpriteTouchable
    {
        public GameButton(string assetFile, string action)
            : base(assetFile)
        {
            Action = action;
            Touch.OnClick += () =>
            {
                if (OnClick != null)
                    OnClick();
            };
        }

        public string Action { get; private set; }

        public event Action OnClick;
    }

    public class GameToggleButton : GameButton
    {
        public GameToggleButton(string assetFile, string action)
            : base(assetFile, action)
        {
        }
    }
}
