// Stand-in for Xamarin.Social's Xamarin.Social.Item and ShareResult: what is shared, and how the
// share ended.
using System;
using System.Collections.Generic;

namespace Xamarin.Social
{
    public class Item
    {
        public string Text { get; set; }

        public List<Uri> Links { get; } = new List<Uri>();
    }

    // No share UI runs here, so no result is ever reported.
    public enum ShareResult
    {
    }
}
