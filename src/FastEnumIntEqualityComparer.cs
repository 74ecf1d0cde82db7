using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Compares enum dictionary keys by their int values without boxing them. T must be an enum
/// whose underlying type is int.
/// </summary>
public class FastEnumIntEqualityComparer<T> : IEqualityComparer<T> where T : struct
{
    public bool Equals(T x, T y)
    {
        return Unsafe.As<T, int>(ref x) == Unsafe.As<T, int>(ref y);
    }

    public int GetHashCode(T obj)
    {
        return Unsafe.As<T, int>(ref obj);
    }
}
