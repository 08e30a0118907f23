using System;

/// <summary>
/// String helpers of the Hd framework.
/// </summary>
public static class HdUtils
{
    /// <summary>
    /// Splits the text at any of the separators and trims each part; empty parts are dropped.
    /// </summary>
    public static string[] SplitAndTrim( string text, string[] separators )
    {
        string[] parts = text.Split( separators, StringSplitOptions.None );
        return Array.FindAll( Array.ConvertAll( parts, part => part.Trim() ), part => part.Length > 0 );
    }
}
