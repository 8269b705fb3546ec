// Stand-in for the Google Mobile Ads mediation test suite: there is no suite to show.
namespace GoogleMobileAdsMediationTestSuite.Api
{
    public static class MediationTestSuite
    {
        public static void Show(string appId)
        {
        }
    }
}
