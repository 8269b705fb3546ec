// Stand-in for the Google Mobile Ads plug-in: the rewarded video loads at once; showing it opens, starts, rewards and closes it.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd m_Instance = new RewardBasedVideoAd();

        private string m_AdUnitId;
        private bool m_Loaded;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return m_Instance; }
        }

        public static int ShownCount { get; private set; }

        public event EventHandler<EventArgs> OnAdLoaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs> OnAdOpening;

        public event EventHandler<EventArgs> OnAdStarted;

        public event EventHandler<Reward> OnAdRewarded;

        public event EventHandler<EventArgs> OnAdClosed;

        public event EventHandler<EventArgs> OnAdLeavingApplication
        {
            add { }
            remove { }
        }

        internal static void Restart()
        {
            m_Instance = new RewardBasedVideoAd();
            ShownCount = 0;
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_AdUnitId = adUnitId;
            m_Loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            if (!m_Loaded)
            {
                return;
            }
            m_Loaded = false;
            ShownCount++;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // The reward type is the ad unit ID and the amount is 1 here, whereas the plug-in
            // gives the values set up for the ad unit.
            OnAdRewarded?.Invoke(this, new Reward(m_AdUnitId, 1));
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
