/*
 * Treats two ERosterPositionType values as equal when they are the same value, and hashes each by
 * its integer value; Instance is one shared comparer.
 */
using System.Collections.Generic;

public class ERosterPositionTypeComparer: IEqualityComparer<ERosterPositionType>
{
	#region IEqualityComparer<ERosterPositionType> Members

	public bool Equals(ERosterPositionType x, ERosterPositionType y)
	{
		return x == y;
	}

	public int GetHashCode(ERosterPositionType obj)
	{
		return (int) obj;
	}

	#endregion

	public static readonly ERosterPositionTypeComparer Instance = new ERosterPositionTypeComparer();
}
