// Stand-in for the game services plug-in's friends list. There is no service here.
namespace Zenmetor.Plugins.ASocial
{
    public static class PlayGameServices
    {
        public static void LoadFriends() { ADebug.Log("Game services: not signed in, no friends loaded"); }
    }
}
