// Stand-in for MonoGame-for-Android's Microsoft.Xna.Framework.GamerServices.MessageBoxIcon: the
// icon a message box shows. The console dialog shows none.
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }
}
