// Stand-in for the Google Mobile Ads plug-in: banner sizes in density-independent pixels.
namespace GoogleMobileAds.Api
{
    public sealed class AdSize
    {
        /// <summary>
        /// Only a height is kept here, whereas the plug-in's sizes also carry a width.
        /// </summary>
        public static readonly AdSize SmartBanner = new AdSize(0);
        public static readonly AdSize MediumRectangle = new AdSize(250);

        private readonly int m_Height;

        private AdSize(int height)
        {
            m_Height = height;
        }

        internal float HeightFor(float screenHeight)
        {
            if (m_Height > 0)
            {
                return m_Height;
            }
            return screenHeight <= 400 ? 32 : screenHeight <= 720 ? 50 : 90;
        }
    }
}
