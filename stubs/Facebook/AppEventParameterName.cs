// Stand-in for the Facebook SDK: names of app event parameters.
namespace Facebook.Unity
{
    public static class AppEventParameterName
    {
        public const string Description = "fb_description";
    }
}
