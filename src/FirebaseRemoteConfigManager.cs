/*
 * Wraps Firebase Remote Config: GetValues falls back to the defaults given to SetupDefaultConfigs,
 * and FetchData activates the fetched values, then runs callback inside the task continuation,
 * possibly off Unity's main thread.
 */
using System.Collections.Generic;
using Firebase.RemoteConfig;
using UnityEngine.Events;

public class FirebaseRemoteConfigManager
{
    public void SetupDefaultConfigs(Dictionary<string, object> defaults)
    {
        FirebaseRemoteConfig.SetDefaults(defaults);
    }

    public void FetchData(UnityAction callback)
    {
        FirebaseRemoteConfig.FetchAsync().ContinueWith(task =>
        {
            FirebaseRemoteConfig.ActivateFetched();
            callback();
        });
    }

    public ConfigValue GetValues(string key)
    {
        return FirebaseRemoteConfig.GetValue(key);
    }
}
