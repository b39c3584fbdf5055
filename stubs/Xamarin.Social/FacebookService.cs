// Stand-in for Xamarin.Social's Xamarin.Social.Services.FacebookService: the share UI for
// Facebook. Plain stand-in: the intent carries the item's text and links as extras, so
// StartActivityForResult prints them; nothing is posted and the completion handler is not called.
using System;
using Android.App;
using Android.Content;

namespace Xamarin.Social.Services
{
    public class FacebookService
    {
        public string ClientId { get; set; }

        public Intent GetShareUI(Activity activity, Item item, Action<ShareResult> completionHandler)
        {
            var intent = new Intent("facebook.share", null);
            intent.PutExtra("text", item.Text);
            intent.PutExtra("links", string.Join(" ", item.Links));
            return intent;
        }
    }
}
