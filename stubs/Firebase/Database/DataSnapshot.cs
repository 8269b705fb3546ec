// Stand-in for the Firebase Realtime Database plug-in: the value read at one path, or none.
namespace Firebase.Database
{
    public sealed class DataSnapshot
    {
        private readonly string m_RawJson;

        internal DataSnapshot(string rawJson)
        {
            m_RawJson = rawJson;
        }

        public bool Exists
        {
            get { return m_RawJson != null; }
        }

        public string GetRawJsonValue()
        {
            return m_RawJson;
        }
    }
}
