using System;

/// <summary>
/// Enum helpers for names that come from data files and editor lists.
/// </summary>
public static class EnumUtils
{
    /// <summary>
    /// Parses a member name (case-sensitive). On failure, including a null or empty name or a
    /// number, value is the enum's default and the result is false.
    /// </summary>
    public static bool stringToEnum<T>(string name, out T value) where T : struct, Enum
    {
        if (!string.IsNullOrEmpty(name) && Enum.IsDefined(typeof(T), name))
        {
            value = (T)Enum.Parse(typeof(T), name);
            return true;
        }
        value = default(T);
        return false;
    }

    /// <summary>
    /// The member names in declaration order.
    /// </summary>
    public static string[] Names<T>() where T : struct, Enum
    {
        return Enum.GetNames(typeof(T));
    }
}
