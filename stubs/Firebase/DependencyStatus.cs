// Stand-in for the Firebase App plug-in: the outcome of the dependency check.
namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }
}
