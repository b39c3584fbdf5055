// Stand-in for MonoGame-for-Android's Microsoft.Xna.Framework.Input.GamePad: on Android the Back
// key reads as the first game pad's Back button. Here Escape is Back: it reads pressed on the one
// call when Escape goes down, and no button is pressed otherwise.
namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        private static bool _escapeWasDown;

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            if (playerIndex != PlayerIndex.One)
            {
                return GamePadState.Default;
            }

            bool escapeIsDown = Keyboard.GetState().IsKeyDown(Keys.Escape);
            bool backPressed = escapeIsDown && !_escapeWasDown;
            _escapeWasDown = escapeIsDown;

            if (!backPressed)
            {
                return GamePadState.Default;
            }
            return new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(),
                new GamePadButtons(Buttons.Back), new GamePadDPad());
        }
    }
}
