// Stand-in for MonoGame-for-Android's Microsoft.Xna.Framework.GamerServices.Guide message box. The
// dialog is the console: the title, the text and the numbered buttons are printed, the chosen
// number is read from standard input on a background task, then the callback is called. End of
// input, or no valid number, reads as the dialog dismissed (null).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            List<string> labels = buttons.ToList();
            Console.WriteLine("MessageBox: " + title);
            Console.WriteLine(text);
            for (int i = 0; i < labels.Count; i++)
            {
                Console.WriteLine(i + ": " + labels[i]);
            }

            // The task is the IAsyncResult, with the caller's state as its AsyncState.
            Task<int?> choice = Task.Factory.StartNew(_ => ReadChoice(labels.Count), state,
                CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            if (callback != null)
            {
                // Called once the task has completed, so EndShowMessageBox does not wait.
                choice.ContinueWith(done => callback(done), TaskScheduler.Default);
            }
            return choice;
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return ((Task<int?>)result).Result;
        }

        private static int? ReadChoice(int buttonCount)
        {
            string line = Console.In.ReadLine();
            int number;
            if (line != null
                && int.TryParse(line.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                && number >= 0 && number < buttonCount)
            {
                return number;
            }
            return null;
        }
    }
}
