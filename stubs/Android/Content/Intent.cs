// Stand-in for Android's Android.Content.Intent: what an activity asks the device to open. Its
// text (action, data, extras) is the line that StartActivity prints.
using System.Collections.Generic;

namespace Android.Content
{
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        private readonly string _action;
        private readonly Android.Net.Uri _data;
        private readonly List<KeyValuePair<string, string>> _extras = new List<KeyValuePair<string, string>>();

        public Intent(string action, Android.Net.Uri uri)
        {
            _action = action;
            _data = uri;
        }

        public Intent PutExtra(string name, string value)
        {
            // A name put again replaces its value in place.
            int index = _extras.FindIndex(extra => extra.Key == name);
            var extra = new KeyValuePair<string, string>(name, value);
            if (index >= 0)
            {
                _extras[index] = extra;
            }
            else
            {
                _extras.Add(extra);
            }
            return this;
        }

        public override string ToString()
        {
            var extras = new List<string>();
            foreach (KeyValuePair<string, string> extra in _extras)
            {
                extras.Add(extra.Key + "=" + OneLine(extra.Value));
            }
            string data = _data == null ? "null" : OneLine(_data.ToString());
            return "action=" + _action + " data=" + data + " extras={" + string.Join(", ", extras) + "}";
        }

        private static string OneLine(string text)
        {
            return text == null ? "null" : text.Replace("\r", "\\r").Replace("\n", "\\n");
        }
    }
}
