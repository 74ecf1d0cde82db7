using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Compares GameObjects by identity, so a destroyed object still finds its own dictionary entry.
/// </summary>
public class GameObjectComparer : IEqualityComparer<GameObject>
{
    public static readonly GameObjectComparer Default = new GameObjectComparer();

    public bool Equals(GameObject x, GameObject y)
    {
        return ReferenceEquals(x, y);
    }

    public int GetHashCode(GameObject obj)
    {
        return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
    }
}
