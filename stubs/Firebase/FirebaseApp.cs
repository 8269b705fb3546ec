// Stand-in for the Firebase App plug-in: every dependency is available; the app only keeps its database URL.
using System.Threading.Tasks;

namespace Firebase
{
    public sealed class FirebaseApp
    {
        private static readonly FirebaseApp m_DefaultInstance = new FirebaseApp();

        private FirebaseApp()
        {
        }

        public static FirebaseApp DefaultInstance
        {
            get { return m_DefaultInstance; }
        }

        internal string DatabaseUrl { get; set; }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
