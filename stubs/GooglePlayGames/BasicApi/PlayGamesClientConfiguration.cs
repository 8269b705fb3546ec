// Stand-in for the Google Play Games plug-in: the client configuration, which holds nothing here.
namespace GooglePlayGames.BasicApi
{
    public sealed class PlayGamesClientConfiguration
    {
        private PlayGamesClientConfiguration()
        {
        }

        public sealed class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
