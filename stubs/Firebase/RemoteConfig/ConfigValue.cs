// Stand-in for the Firebase Remote Config plug-in: one value, converted on demand; a missing one reads as 0.
using System;
using System.Globalization;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        private readonly object m_Value;

        internal ConfigValue(object value)
        {
            m_Value = value;
        }

        public double DoubleValue
        {
            get { return m_Value == null ? 0 : Convert.ToDouble(m_Value, CultureInfo.InvariantCulture); }
        }

        public long LongValue
        {
            get { return m_Value == null ? 0 : Convert.ToInt64(m_Value, CultureInfo.InvariantCulture); }
        }
    }
}
