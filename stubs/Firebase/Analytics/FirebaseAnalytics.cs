// Stand-in for the Firebase Analytics plug-in: logged events are kept in a list, as "name" or "name param=value".
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";

        public static readonly List<string> Logged = new List<string>();

        public static void LogEvent(string name)
        {
            lock (Logged)
            {
                Logged.Add(name);
            }
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            lock (Logged)
            {
                Logged.Add(name + " " + parameterName + "=" + parameterValue);
            }
        }
    }
}
