// Stand-in for the Google Mobile Ads plug-in: an interstitial loads at once; showing it opens and closes it and is counted.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private bool m_Loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public static int ShownCount { get; internal set; }

        public event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Handlers are dropped, so this event never fires here, unlike the plug-in, which raises
        /// it when a load fails.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs> OnAdOpening;

        public event EventHandler<EventArgs> OnAdClosed;

        public event EventHandler<EventArgs> OnAdLeavingApplication
        {
            add { }
            remove { }
        }

        public void LoadAd(AdRequest request)
        {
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
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            m_Loaded = false;
        }
    }
}
