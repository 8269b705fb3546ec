// Stand-in for the Facebook SDK: no app is configured and nobody logs in; calls answer at once through their delegate.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    public static class FB
    {
        private static bool m_Initialized;

        public static string AppId
        {
            // Empty here, unlike the SDK, which returns the configured app ID.
            get { return string.Empty; }
        }

        public static void Init()
        {
            m_Initialized = true;
        }

        /// <summary>
        /// Does nothing in this stub, whereas the SDK records the event in the app's Facebook
        /// analytics.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback(AppLinkResult());
        }

        private static Result AppLinkResult()
        {
            if (!m_Initialized)
            {
                return NotInitialized();
            }
            Dictionary<string, string> link = new Dictionary<string, string> { { "url", string.Empty } };
            return new Result(JsonSerializer.Serialize(link), null);
        }

        private static Result NotInitialized()
        {
            return new Result(null, "FB.Init has not been called");
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                callback(m_Initialized ? new Result(null, "No access token to refresh: nobody is logged in") : NotInitialized());
            }

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                callback(AppLinkResult());
            }
        }
    }
}
