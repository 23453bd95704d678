/*
 * Queue of actions guarded by the queue's SyncRoot lock, so several threads can add while one side
 * runs them one at a time. ResultSequence_test has the same members but runs every action at once.
 * ManualResetValue hands a value from one thread to another: Set stores it and signals, and
 * WaitValue blocks until that signal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Neon
{
    //■逐次結果
    //同期はしていないが、別スレッドから呼び出しても排他を保証する
    public class ResultSequence
    {
        public Queue<Action> proc=new Queue<Action>();//処理キューのキュー
        public object lockhandle
        {
            get { return ((ICollection)proc).SyncRoot; }
        }
        /// <summary>
        /// Runs fn straight away, still inside the lock, when nothing is queued. Otherwise fn waits
        /// behind earlier actions, so order is kept.
        /// </summary>
        public void AddFirstExecute(Action fn)
        {
            lock (((ICollection)proc).SyncRoot)
            {
                if(proc.Count == 0)
                {
                    fn();
                }
                else    
                    proc.Enqueue(fn);
            }
        }
        public void Add(Action fn)
        {
            lock (((ICollection)proc).SyncRoot)
            {
                proc.Enqueue(fn);
            }
        }
        public void ExecuteOne()
        {
            // The action runs while the lock is held, so other threads that try to add wait until
            // it returns. Monitor locks are reentrant, so the action itself may add on the same
            // thread.
            lock (((ICollection)proc).SyncRoot)
            {
                if (proc.Count>0)
                {
                    Action f = proc.Dequeue();
                    f();
                }
            }
        }
    }
    //ループバック： デバッグテスト用
    public class ResultSequence_test
    {
        public object lockhandle = new object();

        public void AddFirstExecute(Action fn)
        {
            fn();
        }
        public void Add(Action fn)
        {
            fn();
        }
        public void ExecuteOne()
        {
        }
    }
    //■マニュアルリセット
    //同じくマルチスレッド安全。即時ループバックはしない
    //フレームワークで使用したい場合はフレームワーク用のクラスを
    //C#から使用したい場合はこのクラスを単純に使って一時停止する。
    public class ManualResetValue<T>
    {
        //スペスフレームでUIを初期化したいので
        //値はこのクラスに保持する
        public T value;
        /// <summary>
        /// Created unsignaled and never reset here, so after the first Set every WaitValue returns
        /// at once with the latest value.
        /// </summary>
        public ManualResetEvent mre = new ManualResetEvent(false);
        public void Set(T a)
        {
            value = a;
            mre.Set();
        }
        public T WaitValue()
        {
            mre.WaitOne();
            return value;
        }
    }
}
