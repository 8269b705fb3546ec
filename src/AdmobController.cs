using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using Firebase.RemoteConfig;

public class AdmobController : MonoBehaviour {

	private BannerView bannerView, bigBannerView;
	public NativeAdTest nativeAd;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;
	private RewardVideoType currentRewardType;
	private GameObject cureentRewardObject;
	private bool canShowAdsFocus = false;

	private static AdmobController m_sInstnace = null;
	private float timeShowFocus = 7;

	DateTime lastTimeShow ;

	private bool showInterstitialAfterLoad = false;

	private bool cancelForceShow = false;

	public static AdmobController Instance 
	{
		get
		{
			return m_sInstnace;
		}
	}

	void Awake()
	{
		m_sInstnace = this;
		DontDestroyOnLoad (this);
		InitAds ();
		lastTimeShow = DateTime.Now;


	}

	void InitAds()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) 
		{
			MobileAds.Initialize (GlobalConfig.ADMOB_APP_ID);
			rewardBasedVideo = RewardBasedVideoAd.Instance;

			rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
			rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
			rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
			rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
			rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

			if(PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0) == 0)
			{

				RequestBanner ();
				RequestBigBanner ();
				RequestInterstitial ();
				Invoke("LoadNativeAd",3);
			}

			RequestRewardVideo ();
		} 
		else 
		{
			Debug.Log ("NO INTERNET!");
			Invoke ("InitAds",60);
		}
	}

	void LoadNativeAd()
	{
		if(nativeAd != null)
		{
			nativeAd.LoadAd ();
		}
	
	}

	void Start()
	{
		
	}
		

	void ShowTestSuite()
	{
		GoogleMobileAdsMediationTestSuite.Api.MediationTestSuite.Show (GlobalConfig.ADMOB_APP_ID);
	}

	// Update is called once per frame
	void Update () {
		timeShowFocus -= Time.deltaTime;
		if(timeShowFocus <= 0)
		{
			canShowAdsFocus = true;
			timeShowFocus = 7;
		}



	}

	private void RequestBanner()
	{
		#if UNITY_ANDROID
		string adUnitId = GlobalConfig.BANNER_ADS_ID;
		#elif UNITY_IPHONE
		string adUnitId = GlobalConfig.BANNER_ADS_ID;
		#else
		string adUnitId = GlobalConfig.BANNER_ADS_ID;
		#endif

		// Clean up banner ad before creating a new one.
		if (bannerView != null)
		{
			bannerView.Hide ();
			bannerView.Destroy();
			bannerView = null;
		}

		// Create a smart banner at the top of the screen.
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
		bannerView.OnAdFailedToLoad += HandleOnBannweAdFailedToLoad;
		bannerView.OnAdLeavingApplication += HandleOnAdLeavingApplication ;
		bannerView.OnAdLoaded += HandleOnBannweAdLoaded;
		float wHeight = Screen.height;
		float wWidth = Screen.width;
		float heightRatio = wHeight / wWidth;
		if(heightRatio > 2.1f)
		{
			bannerView.SetPosition ((int)(Screen.safeArea.max.x *0.5f),(int)(Screen.safeArea.max.y - bannerView.GetHeightInPixels()*0.5f));
		}



		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();

		// Load the banner with the request.
		bannerView.LoadAd(request);
	}

	private void RequestBigBanner()
	{
		#if UNITY_ANDROID
		string adUnitId = GlobalConfig.BANNER_MRECT_ADS_ID;
		#elif UNITY_IPHONE
		string adUnitId = GlobalConfig.BANNER_MRECT_ADS_ID;
		#else
		string adUnitId = GlobalConfig.BANNER_MRECT_ADS_ID;
		#endif

		// Clean up banner ad before creating a new one.
		if (bigBannerView != null)
		{
			bigBannerView.Hide ();
			bigBannerView.Destroy();
			bigBannerView = null;
		}

		// Create a medium rectangle banner at the top of the screen.
		bigBannerView = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.Top);
		bigBannerView.OnAdFailedToLoad += HandleOnBigBannweAdFailedToLoad;
		bigBannerView.OnAdLeavingApplication += HandleOnAdLeavingApplicationBig ;
		bigBannerView.OnAdLoaded += HandleOnBigBannweAdLoaded;


		float wHeight = Screen.height;
		float wWidth = Screen.width;
		float heightRatio = wHeight / wWidth;
		if(heightRatio > 2.1f)
		{
			bigBannerView.SetPosition ((int)(Screen.safeArea.max.x *0.5f),(int)(Screen.safeArea.max.y - bigBannerView.GetHeightInPixels()*0.5f));
		}
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();

		// Load the banner with the request.
		bigBannerView.LoadAd(request);
		bigBannerView.Hide ();
	}

	private void RequestInterstitial()
	{
		#if UNITY_ANDROID
		string adUnitId = GlobalConfig.INTERSTITIAL_ADS_ID;
		#elif UNITY_IPHONE
		string adUnitId = GlobalConfig.INTERSTITIAL_ADS_ID;
		#else
		string adUnitId = GlobalConfig.INTERSTITIAL_ADS_ID;
		#endif

		// Clean up interstitial ad before creating a new one.
		if (interstitial != null) 
		{
			interstitial.Destroy();
			interstitial = null;
		}
		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);
		interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		interstitial.OnAdClosed += HandleOnAdClosed;
		interstitial.OnAdLoaded += HandleOnAdLoaded;
		interstitial.OnAdOpening += HandleOnAdOpening;
		interstitial.OnAdLeavingApplication += HandleOnIntersAdLeavingApplication;

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}

	private void RequestRewardVideo()
	{
		#if UNITY_ANDROID
		string adUnitId = GlobalConfig.REWARD_ADS_ID;
		#elif UNITY_IPHONE
		string adUnitId = GlobalConfig.REWARD_ADS_ID;
		#else
		string adUnitId = GlobalConfig.REWARD_ADS_ID;
		#endif

		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request,adUnitId);
	}

	#region Bannwe callback handlers

	public void HandleOnBannweAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		StopCoroutine("ReloadBanner");
		StartCoroutine("ReloadBanner");
	}

	public void HandleOnBannweAdLoaded(object sender, EventArgs args)
	{
	}
	public void HandleOnAdLeavingApplication(object sender, EventArgs args)
	{
		NotGoodToShowFocus ();
	}
	#endregion

	#region Bigbannwe callback handlers

	public void HandleOnBigBannweAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		StopCoroutine("ReloadBigBanner");
		StartCoroutine("ReloadBigBanner");
	}

	public void HandleOnBigBannweAdLoaded(object sender, EventArgs args)
	{
	}
	public void HandleOnAdLeavingApplicationBig(object sender, EventArgs args)
	{
		NotGoodToShowFocus ();
	}
	#endregion

	#region Interstitial callback handlers

	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		if(showInterstitialAfterLoad)
		{
			UIManager.Instance.HidePopup (PopupName.PopupWaiting);
		}
		showInterstitialAfterLoad = false;
		StopCoroutine("ReloadIntertitial");
		StartCoroutine("ReloadIntertitial");
	}

	public void HandleOnAdClosed(object sender, EventArgs args)
	{
		RequestInterstitial();
		UIManager.Instance.HidePopup (PopupName.PopupWaiting);
	}
	public void HandleOnIntersAdLeavingApplication(object sender, EventArgs args)
	{
		NotGoodToShowFocus();
	}
	public void HandleOnAdLoaded(object sender, EventArgs args)
	{
		StartCoroutine (coShowAfterLoad());

	}

	public void HandleOnAdOpening(object sender, EventArgs args)
	{
		showInterstitialAfterLoad = false;


	}
	IEnumerator coShowAfterLoad()
	{
		if(showInterstitialAfterLoad && (cancelForceShow == false))
		{
			UIManager.Instance.ShowPopup (PopupName.PopupWaiting);
			showInterstitialAfterLoad = false;
			while(!interstitial.IsLoaded())
			{
				if(cancelForceShow)
				{
					StartCoroutine (coHideWaiting(0));
				}
				yield return 0;
			}
			if(interstitial.IsLoaded() && (cancelForceShow == false))
			{
				NotGoodToShowFocus();
				if(interstitial != null)
				{
					interstitial.Show();
				}
				StartCoroutine (coHideWaiting(3));
			}
		}
		else
		{
			StartCoroutine (coHideWaiting(0));
		}
	}

	#endregion

	#region Reward Video callback handlers

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		StopCoroutine("ReloadRewardVideo");
		StartCoroutine("ReloadRewardVideo");
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		RequestRewardVideo ();
		UIManager.Instance.HidePopup (PopupName.PopupWaiting);

	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		OnRewardVideoCompleted ();
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		NotGoodToShowFocus ();
	}
	#endregion

	IEnumerator ReloadBanner()
	{
		yield return new WaitForSeconds (15);
		if(bannerView != null)
		{
			AdRequest request = new AdRequest.Builder().Build();
		// Load the banner with the request.
			bannerView.LoadAd(request);
		}
		yield return null;
	}
	IEnumerator ReloadBigBanner()
	{
		yield return new WaitForSeconds (15);
		if(bigBannerView != null)
		{
			AdRequest request = new AdRequest.Builder().Build();
			bigBannerView.LoadAd(request);
		}

		yield return null;
	}

	IEnumerator ReloadIntertitial()
	{
		yield return new WaitForSeconds (15);
		if(interstitial.IsLoaded() == false)
		{
			RequestInterstitial ();
		}

		yield return null;
	}
	IEnumerator ReloadRewardVideo()
	{
		yield return new WaitForSeconds (15);

		if(rewardBasedVideo.IsLoaded() == false)
		{
			RequestRewardVideo ();
		}

		yield return null;
	}
	public void ShowInterstitial()
	{
		
		Invoke ("ShowInterstitialDelay",0.6f);

	}

	void ShowInterstitialDelay()
	{
		DateTime timeNow = DateTime.Now;

		ConfigValue value = FirebaseManager.Instance.GetConfigValue (FirebaseManager.key_ads_min_time_config);
		double limitTime = value.DoubleValue;
		TimeSpan timedCheck = timeNow - lastTimeShow;
		double total = timedCheck.TotalSeconds;
		if(PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0) == 0 && total >= limitTime && interstitial != null) 
		{
			
			if (interstitial.IsLoaded()) 
			{
				NotGoodToShowFocus();
				Firebase.Analytics.FirebaseAnalytics.LogEvent ("show_interstitial", "status", "fill");
				interstitial.Show ();
				lastTimeShow = DateTime.Now;
				UIManager.Instance.ShowPopup (PopupName.PopupWaiting);
				StartCoroutine (coHideWaiting(3));
			} 
			else 
			{

				Firebase.Analytics.FirebaseAnalytics.LogEvent ("show_interstitial", "status", "no_fill");
				if(nativeAd != null)
				{
					if(nativeAd.IsLoaded())
					{
						lastTimeShow = DateTime.Now;
						nativeAd.ShowAd(0);
					}
					else
					{
						nativeAd.LoadAd();
					}
				}

				RequestInterstitial ();
			}
		}
	}
	IEnumerator coHideWaiting(float time = 3)
	{
		yield return new WaitForSeconds (time);
		UIManager.Instance.HidePopup (PopupName.PopupWaiting);
		showInterstitialAfterLoad = false;
		cancelForceShow = false;
		if (interstitial != null && interstitial.IsLoaded () == false) 
		{
			RequestInterstitial ();
		}

	}

	public void ForceShowInterstitial()
	{
		if(PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0) == 0 && interstitial != null) 
		{
			if (interstitial.IsLoaded ()) 
			{
				NotGoodToShowFocus();
				interstitial.Show ();
				UIManager.Instance.ShowPopup (PopupName.PopupWaiting);
				StartCoroutine(coHideWaiting(3));
			}
			else
			{
				RequestInterstitial();
			}
		}
	}

	IEnumerator coCancelShowAfterLoad()
	{
		yield return new WaitForSeconds (7);
		cancelForceShow = true;
	}

	public void ShowAdBanner()
	{
		if(bannerView != null && PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0) == 0)
		{
			bannerView.Show();
		}
	}

	public void HideAdBanner()
	{
		if(bannerView != null)
		{
			bannerView.Hide();
		}
	}

	public void ShowAdBigBanner()
	{
		if(bannerView != null && PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0) == 0)
		{
			bigBannerView.Show();
		}
	}

	public void HideAdBigBanner()
	{
		if(bannerView != null)
		{
			bigBannerView.Hide();
		}
	}

	public bool IsRewardVideoLoaded()
	{
		if(rewardBasedVideo != null)
		{
			return rewardBasedVideo.IsLoaded();
		}
		return false;
	}

	public void RemoveAds()
	{
		PlayerPrefs.SetInt (KeyString.KEY_REMOVE_ADS, 1);
		if(bannerView != null)
		{
			bannerView.Hide ();
			bannerView.Destroy();
			bannerView = null;
		}

		if (bigBannerView != null)
		{
			bigBannerView.Hide ();
			bigBannerView.Destroy();
			bigBannerView = null;
		}
	}

	public void ShowRewardVideo(RewardVideoType type, GameObject objectReward)
	{
		if (rewardBasedVideo != null) 
		{
			if (IsRewardVideoLoaded()) 
			{
				NotGoodToShowFocus();
				currentRewardType = type;
				cureentRewardObject = objectReward;
				rewardBasedVideo.Show ();
				UIManager.Instance.ShowPopup (PopupName.PopupWaiting);
				StartCoroutine (coHideWaiting());
			}
		}
	}
	private void OnRewardVideoCompleted()
	{
		TimeSpan timeSpan = new TimeSpan (0, 0, 30);
		lastTimeShow = DateTime.Now - timeSpan;
		StartCoroutine (coReward());

	}

	IEnumerator coReward()
	{
		yield return null;
		yield return null;
		Reward ();
	}
	private void Reward()
	{
		switch (currentRewardType)
		{
		case RewardVideoType.GET_DIAMOND:
			{
				Firebase.Analytics.FirebaseAnalytics.LogEvent ("reward_video", "reward_type", "get_diamond");
				if(cureentRewardObject!=null)
				{
					GameObject go = SimplePool.Spawn ("EffectDiamondAdd",cureentRewardObject.transform.position,Quaternion.identity);
					go.transform.SetParent (PlayScene.Instance.gameObject.transform);
					go.transform.localScale = new Vector3 (1f, 1f, 1f);
					go.GetComponent<AddDiamondEffect> ().Setup (30);
				}
				GManager.Instance.AddDiamond (30);
				break;
			}
			
		case RewardVideoType.CONTINUE:
			{
				PlayScene.Instance.panelContinue.OnContinueAdComplete ();
				Firebase.Analytics.FirebaseAnalytics.LogEvent ("reward_video", "reward_type", "continue");
				break;
			}
			
		case RewardVideoType.UNLOCK_BALL:
			{
				if(cureentRewardObject != null)
				{
					cureentRewardObject.GetComponent<ShopBallItem>().OnWatchAdComplete();
				}
				break;
			}
		default:
			break;

		}
	}

	void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus)
		{


			if (lostFocus)
			{
				DateTime timeNow = DateTime.Now;
				TimeSpan timedCheck = timeNow - timeLostFocus;

				double total = timedCheck.TotalSeconds;

				if (canShowAdsFocus && total > 2)
				{
					ForceShowInterstitial();
				}
				else if (canShowAdsFocus && timedCheck.TotalMinutes > 5)
				{
					ForceShowInterstitial();
				}
			}


		} 
		else
		{
			lostFocus = true;
			timeLostFocus = DateTime.Now;
		}
	}
	public void NotGoodToShowFocus()
	{
		canShowAdsFocus = false;
		timeShowFocus = 7;
	}

	private bool lostFocus = false;
	private DateTime timeLostFocus;
}
