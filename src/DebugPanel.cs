using UnityEngine;

/// <summary>
/// Writes the game's debug lines to the Unity log.
/// </summary>
public class DebugPanel : MonoBehaviour
{
    public static DebugPanel inst;

    void Awake()
    {
        inst = this;
    }

    public static void Log(string fmt, params object[] args)
    {
        Debug.Log(Format(fmt, args));
    }

    public void AddLog(string fmt, params object[] args)
    {
        Debug.Log(Format(fmt, args));
    }

    // Without values the text is taken as is (an exception's text may hold braces).
    static string Format(string fmt, object[] args)
    {
        return args.Length == 0 ? fmt : string.Format(fmt, args);
    }
}
