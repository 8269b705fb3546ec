// Stand-in for the Google Mobile Ads plug-in: a banner loads at once; the live ones and whether each is showing can be read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public static readonly List<BannerView> Live = new List<BannerView>();

        private bool m_Loaded;
        private bool m_Visible = true;

        /// <summary>
        /// The ad unit ID and the position are ignored here, unlike in the plug-in.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            Size = adSize;
            Live.Add(this);
        }

        public event EventHandler<EventArgs> OnAdLoaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs> OnAdLeavingApplication
        {
            add { }
            remove { }
        }

        public AdSize Size { get; private set; }

        public bool IsShowing
        {
            get { return m_Loaded && m_Visible; }
        }

        /// <summary>
        /// Does nothing here, whereas the plug-in moves the banner to these coordinates.
        /// </summary>
        public void SetPosition(int x, int y)
        {
        }

        public float GetHeightInPixels()
        {
            float density = Screen.dpi > 0 ? Screen.dpi / 160f : 1f;
            return Size.HeightFor(Screen.height / density) * density;
        }

        public void LoadAd(AdRequest request)
        {
            m_Loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            m_Visible = true;
        }

        public void Hide()
        {
            m_Visible = false;
        }

        public void Destroy()
        {
            m_Loaded = false;
            Live.Remove(this);
        }
    }
}
