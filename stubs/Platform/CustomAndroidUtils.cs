// Stand-in for the game's native Android helper. There is no Android system here to query.
public class CustomAndroidUtils
{
    public static CustomAndroidUtils Instance { get; } = new CustomAndroidUtils();

    public void SendQueries() { ADebug.Log("Android utils: no system to query"); }
}
