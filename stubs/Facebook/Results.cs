// Stand-in for the Facebook SDK: the results its calls answer with.
namespace Facebook.Unity
{
    public interface IResult
    {
        string RawResult { get; }

        string Error { get; }

        bool Cancelled { get; }
    }

    public interface IAppLinkResult : IResult
    {
    }

    public interface IAccessTokenRefreshResult : IResult
    {
    }

    internal sealed class Result : IAppLinkResult, IAccessTokenRefreshResult
    {
        internal Result(string rawResult, string error)
        {
            RawResult = rawResult;
            Error = error;
        }

        public string RawResult { get; private set; }

        public string Error { get; private set; }

        /// <summary>
        /// Always false in this stub, whereas the SDK reports whether the user cancelled.
        /// </summary>
        public bool Cancelled
        {
            get { return false; }
        }
    }
}
