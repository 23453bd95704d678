/*
 * Action queue struct that collects work, possibly from other threads, and runs it all when check
 * is called. The queue is created on the first add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Neon
{
    //処理キュー
    public struct ReturnProc
    {
        public Queue<Action> proc;
        /// <summary>
        /// Because ReturnProc is a struct, the result must be assigned back, as in rp += fn. Copies
        /// made before the first add do not share the queue created later.
        /// </summary>
        public static ReturnProc operator +(ReturnProc retp, Action proc)
        {
            retp.Add(proc);
            return retp;
        }
        public void Add(Action fn)
        {
            if (proc == null)
                proc = new Queue<Action>();
            lock (((ICollection)proc).SyncRoot)
            {
                proc.Enqueue(fn);
            }
        }
        public void AddOnce(Action fn)
        {
            if (proc == null)
                proc = new Queue<Action>();
            lock (((ICollection)proc).SyncRoot)
            {
                // Delegate equality compares target and method, so the same method on the same
                // object is queued at most once.
                if (!proc.Contains(fn))
                    proc.Enqueue(fn);
            }
        }
        public void Clear()
        {
            if (proc == null) return;
            lock (((ICollection)proc).SyncRoot)
            {
                proc.Clear();
            }
        }
        /// <summary>
        /// Each action is taken out under the lock but run outside it. Actions may therefore add
        /// more work, which this loop also runs before returning.
        /// </summary>
        public void check()
        {
            if (proc == null) return;
            while (true)
            {
                Action action = null;
                lock (((ICollection)proc).SyncRoot)
                {
                    if (proc.Count > 0)
                    {
                        action = proc.Dequeue();
                    }
                }

                if (action == null) return;
                action();
            }
        }
    }
}
