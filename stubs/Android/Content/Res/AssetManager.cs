// Stand-in for Android's Android.Content.Res.AssetManager: the files packed in the app's Assets
// folder. Here they are the files in the Assets folder beside the program.
using System;
using System.IO;

namespace Android.Content.Res
{
    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }
}
