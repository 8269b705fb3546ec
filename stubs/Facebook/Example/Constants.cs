// Stand-in for the Facebook SDK example's constants: this build is not a mobile one.
namespace Facebook.Unity.Example
{
    public static class Constants
    {
        public static bool IsMobile
        {
            get { return false; }
        }
    }
}
