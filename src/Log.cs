/// <summary>
/// Thin static wrappers over Unity's Debug levels; report logs as an error only when
/// Platform.IsDebug is true and otherwise drops the message.
/// </summary>
public class Log
{
    public static void i(object message)
    {
        UnityEngine.Debug.Log(message);

    }

    public static void w(object message)
    {
        UnityEngine.Debug.LogWarning(message);

    }

    public static void e(object message)
    {
        UnityEngine.Debug.LogError(message);

    }

    public static void report(object message)
    {
        if (EVVANOR.Platform.IsDebug)
        {
            Log.e(message);
        }

    }


}
