namespace Zenmetor.Localization
{
    /// <summary>
    /// The game's texts by key. The key is the English text, which is the only language shipped,
    /// so it is also the text.
    /// </summary>
    public static class Strings
    {
        public static string GetString(string key)
        {
            return key;
        }
    }
}
