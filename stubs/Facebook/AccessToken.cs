// Stand-in for the Facebook SDK for Unity (sign-in service and a server): the signed-in user's token with the
// permissions granted so far.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        internal AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            Permissions = new List<string>(permissions).AsReadOnly();
        }

        // Null while nobody is signed in.
        public static AccessToken CurrentAccessToken { get; internal set; }

        public IEnumerable<string> Permissions { get; private set; }

        public string UserId { get; private set; }
    }
}
