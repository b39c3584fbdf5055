// Stand-in for MonoGame-for-Android's Microsoft.Xna.Framework.ResumeManager and
// GameWindow.SetResumer: Android shows the resumer while the GL context, lost in the background,
// comes back. The desktop never loses it, so the window keeps the object and nothing more is done.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class ResumeManager
    {
        public ResumeManager(IServiceProvider services, SpriteBatch spriteBatch, string textureName,
            float scale, float rotateSpeed)
        {
        }
    }

    public static class GameWindowResumer
    {
        private static ResumeManager _resumer;

        public static void SetResumer(this GameWindow window, ResumeManager resumer)
        {
            _resumer = resumer;
        }
    }
}
