// Stand-in for the cross-promotion content service (PlayHaven). There is no service here: a
// content request shows nothing and no content waits behind the badge.
namespace Zenmetor
{
    public static class PlayHavenInterface
    {
        public static void ContentRequest(string placement) { ADebug.Log("Content: no service for " + placement); }

        public static int GetBadgeNumber() { return 0; }
    }
}
