// Stand-in for Android's Android.App.Activity: the screen the system creates and starts. Here the
// intents it would start are printed on standard output, one line each: that line is what the
// device would open.
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        public Context BaseContext
        {
            get { return this; }
        }

        public AssetManager Assets { get; } = new AssetManager();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public void SetContentView(View view)
        {
        }

        public void StartActivity(Intent intent)
        {
            Console.WriteLine("StartActivity: " + intent);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Console.WriteLine("StartActivityForResult: " + intent + " requestCode=" + requestCode);
        }

        public void MoveTaskToBack(bool nonRoot)
        {
            Console.WriteLine("MoveTaskToBack: the task went to the background");
        }
    }
}
