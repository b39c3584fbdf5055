using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CysaTix.XNAEngine
{
    /// <summary>
    /// Loads the registered SpriteFonts, one a step, and finds them by name.
    /// </summary>
    public static class FontsProvider
    {
        private static Dictionary<string, SpriteFont> _fonts = new Dictionary<string, SpriteFont>();

        public static bool IsLoaded
        {
            // True when no font is registered.
            get { return _fonts.Values.All(f => f != null); }
        }

        public static void AddFont(string name)
        {
            // Registering a name again, even one already loaded, sets it back to null so it is
            // loaded anew.
            _fonts[name] = null;
        }

        public static void LoadStep(ContentManager contentManager)
        {
            // Each call loads at most one font, so loading is spread over frames.
            string name = _fonts.Keys.FirstOrDefault(f => _fonts[f] == null);
            if (name != null)
                _fonts[name] = contentManager.Load<SpriteFont>(name);
        }

        public static SpriteFont GetFont(string name)
        {
            return _fonts[name];
        }
    }
}
