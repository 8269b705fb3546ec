// Stand-in for the Google Mobile Ads plug-in: where a banner sits on the screen.
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top
    }
}
