using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the most recent log lines and writes each to the Unity log.
/// </summary>
public class DebugPanel : MonoBehaviour
{
    public static DebugPanel inst;

    const int MAX_LINES = 50;
    public List<string> lines = new List<string>();

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Works without a panel: then the line only goes to the Unity log.
    /// </summary>
    public static void Log(string fmt, params object[] args)
    {
        if (inst != null)
            inst.AddLog(fmt, args);
        else
            Debug.Log(Format(fmt, args));
    }

    public void AddLog(string fmt, params object[] args)
    {
        string line = Format(fmt, args);
        lines.Add(line);
        if (lines.Count > MAX_LINES)
            lines.RemoveAt(0);
        Debug.Log(line);
    }

    // Without values the text is taken as is (an exception's text may hold braces).
    static string Format(string fmt, object[] args)
    {
        return args.Length == 0 ? fmt : string.Format(fmt, args);
    }
}
