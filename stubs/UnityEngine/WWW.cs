// Stand-in for the Unity engine's WWW (a web request, here for pictures): there is no network, so
// a request is done at once and its texture is blank.
namespace UnityEngine
{
    public sealed class WWW
    {
        public WWW(string url) { }

        /// <summary>The downloaded picture: a blank texture, nothing being downloaded.</summary>
        public Texture2D texture { get { return new Texture2D(); } }
    }
}
