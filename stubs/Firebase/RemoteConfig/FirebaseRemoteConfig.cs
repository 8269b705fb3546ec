// Stand-in for the Firebase Remote Config plug-in: there is no server, so every value is the default the game set.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public static class FirebaseRemoteConfig
    {
        private static readonly Dictionary<string, object> m_Defaults = new Dictionary<string, object>();

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            lock (m_Defaults)
            {
                m_Defaults.Clear();
                foreach (KeyValuePair<string, object> pair in defaults)
                {
                    m_Defaults[pair.Key] = pair.Value;
                }
            }
        }

        public static Task FetchAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Always false here, whereas Firebase returns true when fetched values were activated.
        /// </summary>
        public static bool ActivateFetched()
        {
            return false;
        }

        public static ConfigValue GetValue(string key)
        {
            lock (m_Defaults)
            {
                object value;
                return m_Defaults.TryGetValue(key, out value) ? new ConfigValue(value) : new ConfigValue();
            }
        }
    }
}
