// Stand-in for the Google Mobile Ads plug-in: what a watched rewarded video grants.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        internal Reward(string type, double amount)
        {
            Type = type;
            Amount = amount;
        }

        public string Type { get; private set; }

        public double Amount { get; private set; }
    }
}
