using UnityEngine;

/// <summary>
/// Added to the game module object once every manager has loaded; nothing in the client calls on it.
/// </summary>
public class BattleRefreshTimer : MonoBehaviour
{
}
