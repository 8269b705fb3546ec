// Stand-in for the Google Play Games plug-in: the local player, who signs in at once.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    internal sealed class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }

        internal void SignOut()
        {
            authenticated = false;
        }
    }
}
