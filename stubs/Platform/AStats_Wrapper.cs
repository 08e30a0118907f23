// Stand-in for the platform SDK's statistics wrapper: events go to the log.
using System.Collections.Generic;

public class AStats_Wrapper
{
    public static AStats_Wrapper Instance { get; } = new AStats_Wrapper();

    public void LogEvent(string name, string st1, string st2, string st3, int level, int value, Dictionary<string, string> data)
    {
        ADebug.Log("Stats: " + name + " | " + st1 + " | " + st2 + " | " + st3 + " | " + level + " | " + value);
    }
}
