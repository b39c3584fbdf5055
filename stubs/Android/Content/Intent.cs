// Stand-in for Android's Android.Content.Intent: what an activity asks the device to open. Its
// text (action, data, extras) is the line that StartActivity prints.
using System.Collections.Generic;

namespace Android.Content
{
    /// <summary>
    /// Keeps the action, address and extras an activity asks to open; ToString prints them as
    /// "action=… data=… extras={…}" for the tests to search, unlike Android's Intent, whose text is
    /// a different summary.
    /// </summary>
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
            _extras.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        public override string ToString()
        {
            var extras = new List<string>();
            foreach (KeyValuePair<string, string> extra in _extras)
            {
                extras.Add(extra.Key + "=" + extra.Value);
            }
            string data = _data == null ? "null" : _data.ToString();
            return "action=" + _action + " data=" + data + " extras={" + string.Join(", ", extras) + "}";
        }
    }
}
