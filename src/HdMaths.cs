using System.Collections.Generic;

/// <summary>
/// Maths helpers of the Hd framework.
/// </summary>
public static class HdMaths
{
    /// <summary>
    /// How a left-hand value is compared with a right-hand one.
    /// </summary>
    public enum Comparison
    {
        Equal,
        NotEqual,
        Less,
        LessOrEqual,
        Greater,
        GreaterOrEqual,
    }

    /// <summary>
    /// True when lhs relates to rhs as the comparison says, by the type's default ordering.
    /// </summary>
    public static bool Compare<T>( T lhs, Comparison comparison, T rhs )
    {
        int order = Comparer<T>.Default.Compare( lhs, rhs );
        switch ( comparison )
        {
            case Comparison.Equal:
                return order == 0;
            case Comparison.NotEqual:
                return order != 0;
            case Comparison.Less:
                return order < 0;
            case Comparison.LessOrEqual:
                return order <= 0;
            case Comparison.Greater:
                return order > 0;
            case Comparison.GreaterOrEqual:
                return order >= 0;
            default:
                HdDebug.Assert( false, string.Format( "Comparison {0} is not supported.", comparison ) );
                return false;
        }
    }
}
