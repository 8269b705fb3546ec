// Stand-in for the Google Mobile Ads plug-in: each start of the SDK begins a fresh ads session (banners, counts, rewarded video).
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            BannerView.Live.Clear();
            InterstitialAd.ShownCount = 0;
            RewardBasedVideoAd.Restart();
        }
    }
}
