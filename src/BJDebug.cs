using UnityEngine;

/// <summary>
/// The game's log calls, written to the engine log. LogCG and LogCR are developer channels that
/// log like Log.
/// </summary>
public class BJDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogCG(object message)
    {
        Debug.Log(message);
    }

    public static void LogCR(object message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
