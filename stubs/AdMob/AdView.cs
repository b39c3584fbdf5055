// Stand-in for AdMob's Com.Google.Ads.AdView, AdSize and AdRequest: the ad banner. Plain stand-in:
// no ad is fetched or drawn.
using Android.App;
using Android.Views;

namespace Com.Google.Ads
{
    public class AdView : View
    {
        public AdView(Activity activity, AdSize adSize, string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();

        private AdSize()
        {
        }
    }

    public class AdRequest
    {
    }
}
