// Stand-in for the Google Mobile Ads plug-in: an ad request carries nothing.
namespace GoogleMobileAds.Api
{
    public sealed class AdRequest
    {
        private AdRequest()
        {
        }

        public sealed class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
