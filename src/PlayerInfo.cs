/*
 * Holds the player's progress in memory, persists it to PlayerPrefs and reconciles it with a cloud
 * copy through Firebase. Load reads the scalar fields and the per-level, per-booster, per-ball and
 * per-offer lists, then after a frame fetches the cloud record if the network is reachable.
 * UnityCallBack routes each fetch or registration result by request id back to the PlayerInfo held
 * by GManager. A failed fetch registers the local data as a new cloud user, and a fetched record
 * is merged by SyncData, where the higher current level wins. Save writes the scalars, while each
 * list has its own save method and single-entry setters write their key at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
    public int m_CurrentLevel;
    public int m_Star;
    public int m_Diamond;
    public int m_UsingBall;
    public int m_RewardProgress;
    public int m_DailyGiftDay;
    public int m_DailyGiftCount;
    public int m_UserRate;
    /// <summary>
    /// Star counts indexed by level minus one, so entry 0 is level 1; the list grows when
    /// SetStarLevel appends past its end.
    /// </summary>
    public List<int> m_LevelStars = new List<int> ();
    /// <summary>
    /// One amount per BOOST_TYPE, indexed by the enum's integer value; Load fills five entries.
    /// </summary>
    public List<int> m_BoostAmount = new List<int>();
    public List<int> m_BallUnlocked = new List<int>();
    /// <summary>
    /// Per-offer state: 0 while open, 1 once expired and 2 once purchased, as written by the
    /// setters below; entry i pairs with panelOffer.packs[i].
    /// </summary>
    public List<int> m_OffersState = new List<int>();

    public string GetUniqueID()
    {
        return GManager.Instance.uniqueId;
    }

    public string ToJsonString()
    {
        // JsonUtility serializes the public fields, so this string carries every m_ field and
        // list.
        return JsonUtility.ToJson(this);
    }

    public void GetCloudUser()
    {
        // When Firebase is not ready yet, the request is deferred to a coroutine that waits for it
        // rather than being dropped.
        if (FirebaseManager.Instance.FirebaseDBManager.IsInitializeFirebase)
        {
            UnityCallBack callback = new UnityCallBack(RequestID.RQ_GETUSER);
            FirebaseManager.Instance.firebaseDB.GetUserData(GetUniqueID(), callback);
        }
        else
        {
            StartCoroutine(OnWaitingSyncData());
        }
    }

    private IEnumerator OnWaitingSyncData()
    {
        // Polls every 0.02 s with no timeout, so the coroutine keeps waiting until initialization
        // completes.
        while (!FirebaseManager.Instance.FirebaseDBManager.IsInitializeFirebase)
        {
            yield return Yielders.Get(0.02f);
        }
        UnityCallBack callback = new UnityCallBack(RequestID.RQ_GETUSER);
        FirebaseManager.Instance.FirebaseDBManager.GetUserData(GetUniqueID(), callback);
    }

    public void OnGetCloudUserSuccess(string data)
    {
        // The merge runs through the main-thread dispatcher, so its PlayerPrefs writes and scene
        // changes happen on Unity's main thread whichever thread delivers the callback.
        UnityMainThreadDispatcher.Instance().Enqueue(coSyncData(data));
    }

    public void OnGetCloudUserFailed()
    {
        // A failed fetch is treated as a missing cloud record, so the local data is registered as
        // a new cloud user.
        RegisterNewCloudUser();
    }

    public void RegisterNewCloudUser()
    {
        FirebaseManager.Instance.firebaseDB.RegisterNewUser(this, new UnityCallBack(RequestID.RQ_CREATEUSER));
    }

    public void OnRegisterNewCloudUserSuccess(string data)
    {
        // Whether registration succeeds or fails, play continues on the local data already loaded.
        DebugLog.Log("Using Local Data");
    }

    public void OnRegisterNewCloudUserFailed()
    {
        DebugLog.Log("Using Local Data");
    }

    IEnumerator coSyncData(string data)
    {
        SyncData(data);
        yield return null;
    }

    private void SyncData(string data)
    {
        if (data == string.Empty)
            return;

        DebugLog.Log("Sync Data : " + data);

        // The record is parsed into UserData and its fields are copied one by one below.
        UserData playerInfo = JsonUtility.FromJson<UserData> (data);

        // Only a strictly higher cloud level replaces local data. E.g. local 3 and cloud 7 uses
        // the cloud copy, local 7 and cloud 3 pushes local to the cloud, and equal levels change
        // nothing in either place.
        if (playerInfo.m_CurrentLevel > this.m_CurrentLevel)
        {
            this.m_CurrentLevel = playerInfo.m_CurrentLevel;
            this.m_Star = playerInfo.m_Star;
            this.m_Diamond = playerInfo.m_Diamond;
            this.m_UsingBall = playerInfo.m_UsingBall;
            this.m_RewardProgress = playerInfo.m_RewardProgress;
            this.m_DailyGiftCount = playerInfo.m_DailyGiftCount;
            this.m_DailyGiftDay = playerInfo.m_DailyGiftDay;
            this.m_UserRate = playerInfo.m_UserRate;
            // The lists are replaced by the parsed object's list references as a whole, not merged
            // entry by entry.
            this.m_LevelStars = playerInfo.m_LevelStars;
            this.m_BoostAmount = playerInfo.m_BoostAmount;
            this.m_BallUnlocked = playerInfo.m_BallUnlocked;
            this.m_OffersState = playerInfo.m_OffersState;

            // Every PlayerPrefs group is rewritten so that the next Load reads the cloud values.
            // Afterwards first-open is marked, the main menu reloads and the offer button is
            // refreshed.
            Save();
            SaveStarLevelsToPrep();
            SaveBoostAmountToPrep();
            SaveBallUnlocked();
            SaveOfferState();

            PlayerPrefs.SetInt(KeyString.KEY_FIRST_OPEN, 1);
            PlayScene.Instance.panelMainMenu.Reload();
            if (IsOfferAvailable())
            {
                PlayScene.Instance.buttonOffer.SetActive(true);
            }
            else
            {
                PlayScene.Instance.buttonOffer.SetActive(false);
            }
            DebugLog.Log("Using Cloud Data");
        }
        else if (playerInfo.m_CurrentLevel == this.m_CurrentLevel)
        {
            DebugLog.Log("Same Level. Using Local Data");
        }
        else
        {
            DebugLog.Log("Using Local Data");

            // Local progress is ahead, so it is pushed up instead; SaveUserDataToCloud does
            // nothing while Firebase is uninitialized.
            SaveUserDataToCloud();
        }
    }

    /// <summary>
    /// Carries a request id so that one callback type can route both the user fetch and the user
    /// registration; finished and success record the outcome.
    /// </summary>
    public class UnityCallBack
    {
        public bool finished;
        public bool success;
        public int error = -1;
        public string profileString;
        RequestID m_RequestID;

        public UnityCallBack(RequestID id)
        {
            m_RequestID = id;
        }

        public void OnSuccess(string data)
        {
            // Results go to GManager.Instance.playerInfo, which need not be the instance that
            // created this callback.
            finished = true;
            success = true;
            switch (m_RequestID)
            {
                case RequestID.RQ_GETUSER:
                    DebugLog.Log("Get User Success");
                    GManager.Instance.playerInfo.OnGetCloudUserSuccess(data);
                    break;
                case RequestID.RQ_CREATEUSER:
                    DebugLog.Log("Create User Success");
                    GManager.Instance.playerInfo.OnRegisterNewCloudUserSuccess(data);
                    break;
            }
        }

        public void OnException()
        {
            finished = true;
            success = false;
            switch (m_RequestID)
            {
                case RequestID.RQ_GETUSER:
                    DebugLog.Log("Get User Fail");
                    GManager.Instance.playerInfo.OnGetCloudUserFailed();
                    break;
                case RequestID.RQ_CREATEUSER:
                    DebugLog.Log("Create User Fail");
                    GManager.Instance.playerInfo.OnRegisterNewCloudUserFailed();
                    break;
            }
        }
    }

    public void SaveUserDataToCloud()
    {
        if (FirebaseManager.Instance.FirebaseDBManager.IsInitializeFirebase)
        {
            FirebaseManager.Instance.firebaseDB.SaveUserDataToCloud(this);
        }
    }

    /// <summary>
    /// Writes only the scalar fields. The lists need SaveStarLevelsToPrep, SaveBoostAmountToPrep,
    /// SaveBallUnlocked and SaveOfferState, or the single-entry setters.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt (KeyString.KEY_CURRENT_LEVEL, m_CurrentLevel);
        PlayerPrefs.SetInt (KeyString.KEY_STAR, m_Star);
        PlayerPrefs.SetInt (KeyString.KEY_DIAMOND, m_Diamond);
        PlayerPrefs.SetInt (KeyString.KEY_USING_BALL, m_UsingBall);
        PlayerPrefs.SetInt (KeyString.KEY_REWARD_PROGRESS, m_RewardProgress);
        PlayerPrefs.SetInt (KeyString.KEY_DAILY_GIFT, m_DailyGiftDay);
        PlayerPrefs.SetInt (KeyString.KEY_DAILY_COUNT, m_DailyGiftCount);
        PlayerPrefs.SetInt (KeyString.KEY_RATE_US, m_UserRate);
    }

    public void Load()
    {
        // Without saved data, the current level defaults to 1 and every other scalar to 0.
        m_CurrentLevel = PlayerPrefs.GetInt (KeyString.KEY_CURRENT_LEVEL, 1);
        m_Star = PlayerPrefs.GetInt (KeyString.KEY_STAR, 0);
        m_Diamond = PlayerPrefs.GetInt (KeyString.KEY_DIAMOND, 0);
        m_UsingBall = PlayerPrefs.GetInt (KeyString.KEY_USING_BALL, 0);
        m_RewardProgress = PlayerPrefs.GetInt(KeyString.KEY_REWARD_PROGRESS, 0);
        m_DailyGiftDay = PlayerPrefs.GetInt(KeyString.KEY_DAILY_GIFT, 0);
        m_DailyGiftCount = PlayerPrefs.GetInt(KeyString.KEY_DAILY_COUNT, 0);
        m_UserRate = PlayerPrefs.GetInt(KeyString.KEY_RATE_US, 0);

        // The loops below append to the lists, so they expect those lists to start empty. This one
        // reads stars only for levels 1 to m_CurrentLevel - 1, e.g. current level 4 reads levels
        // 1, 2 and 3, and a missing key reads as 0.
        for(int i = 0; i < m_CurrentLevel-1; i++)
        {
            int levelId = i + 1;
            int starLevel = PlayerPrefs.GetInt(KeyString.KEY_STAR_LEVEL + levelId);
            m_LevelStars.Add(starLevel);
        }

        for (int i = 0; i < 5; i++)
        {
            BOOST_TYPE boostType = (BOOST_TYPE)i;
            // Concatenating the enum with a string appends the member's name. SetBoostAmount and
            // SaveBoostAmountToPrep build the same key.
            int amount = PlayerPrefs.GetInt(KeyString.KEY_BOOSTER + boostType);
            m_BoostAmount.Add(amount);
        }

        for(int i = 0; i < GlobalConfig.MAX_BALL_SKIN; i++)
        {
            int unlocked = PlayerPrefs.GetInt(KeyString.KEY_BALL_UNLOCKED + i);
            m_BallUnlocked.Add(unlocked);
        }

        for(int i = 0; i < GlobalConfig.MAX_OFFER_PACK; i++)
        {            
            int state = PlayerPrefs.GetInt(KeyString.KEY_OFFER_STATE + i);         
            m_OffersState.Add(state);
        }

        // Checking availability also marks any expired open offer and persists that change before
        // the button is set.
        if(IsOfferAvailable())
        {
            PlayScene.Instance.buttonOffer.SetActive(true);
        }
        else
        {
            PlayScene.Instance.buttonOffer.SetActive(false);
        }

        // The coroutine is started by its name string, so renaming coGetCloudUser is not caught by
        // the compiler.
        StartCoroutine("coGetCloudUser");
    }

    IEnumerator coGetCloudUser()
    {
        yield return new WaitForEndOfFrame();
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Online, a 2 s timer shows the game regardless of how long the cloud fetch takes;
            // offline, the game appears immediately.
            StartCoroutine("coGameAppearAnyway");
            GetCloudUser();
        }
        else
        {
            PlayScene.Instance.GameAppear();
        }
    }

    IEnumerator coGameAppearAnyway()
    {
        yield return new WaitForSeconds(2.0f);
        PlayScene.Instance.GameAppear();
    }

    public void SaveStarLevelsToPrep()
    {
        // Entry i is saved under level i + 1, mirroring the keys Load reads.
        for (int i = 0; i < m_LevelStars.Count; i++)
        {
            int levelId = i + 1;
            PlayerPrefs.SetInt(KeyString.KEY_STAR_LEVEL + levelId, m_LevelStars[i]);
        }
    }

    public void SaveBoostAmountToPrep()
    {
        for (int i = 0; i < m_BoostAmount.Count; i++)
        {
            BOOST_TYPE boostType = (BOOST_TYPE)i;
            PlayerPrefs.SetInt(KeyString.KEY_BOOSTER + boostType, m_BoostAmount[i]);
        }
    }

    public void SaveBallUnlocked()
    {
        for (int i = 0; i < m_BallUnlocked.Count; i++)
        {
            PlayerPrefs.SetInt(KeyString.KEY_BALL_UNLOCKED + i, m_BallUnlocked[i]);
        }
    }

    public void SaveOfferState()
    {
        for(int i = 0; i < m_OffersState.Count; i++)
        {
            PlayerPrefs.SetInt(KeyString.KEY_OFFER_STATE + i, m_OffersState[i]);
        }
    }

    public int GetBoostAmount(BOOST_TYPE boostType)
    {
        int index = (int)boostType;
        // Relies on Load having filled an entry for this boost's index.
        return m_BoostAmount[index];
    }

    public void SetBoostAmount(BOOST_TYPE boostType, int amount)
    {
        PlayerPrefs.SetInt(KeyString.KEY_BOOSTER + boostType, amount);

        int index = (int)boostType;
        m_BoostAmount[index] = amount;
    }

    public int GetStarLevel(int level)
    {
        // level is 1-based; e.g. with 3 entries, level 3 reads index 2, and level 4 returns 0
        // because it has no record yet.
        if (m_LevelStars.Count >= level)
        {
            return m_LevelStars[level - 1];
        }
        else
            return 0;
    }

    public void SetStarLevel(int level, int star)
    {
        PlayerPrefs.SetInt(KeyString.KEY_STAR_LEVEL + level, star);
        // Overwrites a recorded level, otherwise appends. Appending lands on the right level only
        // when level equals Count + 1, e.g. Count 3 and level 4.
        if (m_LevelStars.Count >= level)
        {
            m_LevelStars[level - 1] = star;
        }
        else
            m_LevelStars.Add(star);
    }

    public int GetBallUnlocked(int id)
    {
        return m_BallUnlocked[id];
    }

    public void SetBallUnlocked(int id)
    {
        // Writes the unlocked value 1 to both PlayerPrefs and memory; id must fall within the
        // MAX_BALL_SKIN entries that Load created.
        PlayerPrefs.SetInt(KeyString.KEY_BALL_UNLOCKED + id, 1);
        m_BallUnlocked[id] = 1;
    }

    public int GetOfferPurchased(int id)
    {
        return m_OffersState[id];
    }

    public void SetOfferPurchased(int id)
    {
        PlayerPrefs.SetInt(KeyString.KEY_OFFER_STATE + id, 2);
        m_OffersState[id] = 2;

        // The offer button is refreshed so it disappears once no open offer remains.
        if (IsOfferAvailable())
        {
            PlayScene.Instance.buttonOffer.SetActive(true);
        }
        else
        {
            PlayScene.Instance.buttonOffer.SetActive(false);
        }
    }

    public void SetOfferExpired(int id)
    {
        PlayerPrefs.SetInt(KeyString.KEY_OFFER_STATE + id, 1);
        m_OffersState[id] = 1;

        if(IsOfferAvailable())
        {
            PlayScene.Instance.buttonOffer.SetActive(true);
        }
        else
        {
            PlayScene.Instance.buttonOffer.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true when any offer is still in state 0 and its pack has not expired. As a side
    /// effect, each open offer whose pack reports expiry is set to state 1 and persisted.
    /// SetOfferExpired re-enters this method, but the inner scan no longer sees that offer as open,
    /// so the recursion stops.
    /// </summary>
    public bool IsOfferAvailable()
    {
        bool available = false;
        for(int i = 0; i < m_OffersState.Count; i++)
        {
            if (m_OffersState[i] == 0)
            {
                if(PlayScene.Instance.panelOffer.packs[i].IsExpired() == true)
                {
                    SetOfferExpired(i);
                }
                else
                {
                    available = true;
                }
            }
        }
        return available;
    }
}
