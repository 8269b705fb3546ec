/*
 * Starts Firebase for the game and exposes its database helper and remote config values. Start
 * first passes the default remote config values to the config manager. It then checks dependencies
 * asynchronously, and only when they report Available does it initialize the database and fetch
 * remote config. FetchData and GetConfigValue forward to the same config manager instance that
 * received those defaults.
 */
using Stores;
using System.Collections.Generic;
using UnityEngine;

using Firebase.Database;
using Firebase;
using UnityEngine.Events;
using Firebase.RemoteConfig;

public class FirebaseManager : MonoBehaviour
{
    public const string key_ads_min_time_config = "ads_min_time_config";
    public const string key_ads_min_level_config = "ads_min_level_config";
    private static FirebaseManager m_Instance = null;
    public static FirebaseManager Instance
    {
        get
        {
            // If Instance is read before any Awake has run, a bare GameObject with a new
            // FirebaseManager is created, and its Awake sets m_Instance. A later Awake from a
            // scene object replaces it.
            if (m_Instance == null)
            {
                m_Instance = new GameObject().AddComponent<FirebaseManager>();
            }
            return m_Instance;
        }
    }

    public FirebaseDB firebaseDB = new FirebaseDB();
    public FirebaseDB FirebaseDBManager { get { return firebaseDB; } }

    FirebaseRemoteConfigManager m_FirebaseRemoteConfigManager = new FirebaseRemoteConfigManager();

    /// <summary>
    /// Stays UnavailableOther until the dependency check finishes and overwrites it.
    /// </summary>
    Firebase.DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

    void Awake()
    {
        m_Instance = this;
    }

    private void Start()
    {
        //Defautl Value of RemoteConfig
        SetupDefaultConfigs();

        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
            {
                DebugLog.Log("Firebase App Init Succeed");
                firebaseDB.InitializeFirebase();
                FetchData(() =>
                {
                    DebugLog.Log("Remote Config Callback");
                });
            }
            else
            {
                DebugLog.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
                // Firebase Unity SDK is not safe to use here.
            }
        });
    }

    public void SetupDefaultConfigs()
    {
        Dictionary<string, object> defaultValues = new Dictionary<string, object>();
        defaultValues.Add(key_ads_min_time_config, 120);
        defaultValues.Add(key_ads_min_level_config, 3);
        m_FirebaseRemoteConfigManager.SetupDefaultConfigs(defaultValues);
    }

    public void FetchData(UnityAction successCallback)
    {
        m_FirebaseRemoteConfigManager.FetchData(successCallback);
    }

    public ConfigValue GetConfigValue(string key)
    {
        return m_FirebaseRemoteConfigManager.GetValues(key);
    }
}
