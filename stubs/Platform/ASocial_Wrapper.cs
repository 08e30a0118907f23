// Stand-in for the platform SDK's social wrapper: the game services (sign-in, achievements), app
// invites and Facebook. None of these services is here: sign-in fails, so nothing is signed in,
// shown or sent.
public class ASocial_Wrapper
{
    public static ASocial_Wrapper Instance { get; } = new ASocial_Wrapper();

    public readonly GameServices AndroidGameServices = new GameServices();
    public readonly Invites AppInvites = new Invites();
    public readonly FacebookSession Facebook = new FacebookSession();

    public class GameServices
    {
        public bool IsSignedIn { get; private set; }

        public void SignIn() { ADebug.Log("Game services: no service, not signed in"); }

        public void ShowAchievements() { ADebug.Log("Game services: not signed in"); }

        /// <summary>achievement is the game's Achievement.</summary>
        public void UpdateAchievementIncremental(object achievement, int steps) { ADebug.Log("Game services: not signed in, " + achievement + " not sent"); }
    }

    public class Invites
    {
        public void ShowAppInviteDialog() { ADebug.Log("App invites: no service"); }
    }

    public class FacebookSession
    {
        public string UserId { get; private set; }

        public string UserName { get; private set; }

        public void SendAppRequest(string message) { ADebug.Log("Facebook: not logged in, request not sent: " + message); }

        public void Login(System.Action<bool> callback) { ADebug.Log("Facebook: no service, not logged in"); callback(false); }

        public void Logout() { ADebug.Log("Facebook: not logged in"); }

        /// <summary>Friends who play the game: none, as no one is logged in.</summary>
        public void GetInstalledFriends(System.Action<System.Collections.Generic.List<FacebookFriend>> callback) { callback(new System.Collections.Generic.List<FacebookFriend>()); }
    }

    /// <summary>A Facebook friend as the SDK lists them.</summary>
    public class FacebookFriend
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string PictureUrl { get; set; }
    }
}
