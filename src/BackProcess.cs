using System;
using System.Collections.Generic;
using UnityEngine;
using Neon;

/// <summary>
/// Runs queued work on the main thread: AddProc may be called from any thread, and the work runs
/// on this object's next Update. Holds the notice and wait panels.
/// </summary>
public class BackProcess : MonoBehaviour
{
    public static BackProcess inst;

    public NoticePanel notice;
    public SystemWait syswait;

    // The queue exists from the start, so threads never race to create it.
    static ReturnProc procs = new ReturnProc { proc = new Queue<Action>() };

    void Awake()
    {
        inst = this;
    }

    public static void AddProc(Action proc)
    {
        procs.Add(proc);
    }

    void Update()
    {
        procs.check();
    }
}
