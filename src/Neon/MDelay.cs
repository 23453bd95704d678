/*
 * Component that runs an action once after a delay, timed on PlayTime. Static helpers attach it to
 * a GameObject, optionally under a title. A second Begin with the same title returns the running
 * delay instead of starting another. Finish runs the action early or drops it, and Remove and
 * Check work by title. The component destroys itself once its action has run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Neon
{
    public class MDelay : MonoBehaviour
    {   
        public string title;
        public PlayTimer StartTime;
        public float Delay = 1;
        public Action onAction;
        public bool mPause;

        static public MDelay Begin(GameObject obj,string title,float delay,Action act)
        {
            // A title match returns the existing delay untouched: its old delay and action stay,
            // and the new ones are ignored.
            MDelay[] ar = obj.GetComponents<MDelay>();
            foreach (MDelay md in ar) if(md.title == title)
            {
                return md;              
            }
            MDelay ret = Begin(obj,delay,act);
            ret.title = title;
            return ret;
        }

        static public MDelay Begin(GameObject obj,float delay, Action act)
        {
            MDelay md = obj.AddComponent<MDelay>();
            md.OnStartAction(delay, act);
            return md;
        }
       /// <summary>
       /// Acts only on the first MDelay the GameObject returns, whatever its title. exec chooses
       /// whether that delay's action runs before the component is removed.
       /// </summary>
       static public void Finish(GameObject obj,bool exec)
        {
            MDelay mdpr = obj.GetComponent<MDelay>();
            if(mdpr)
            {
                if(exec && mdpr.onAction != null)
                {
                    mdpr.onAction();
                }
                GameObject.Destroy(mdpr);
            }       
        }
        static public void Remove(GameObject obj,string title)
        {
            MDelay[] ar = obj.GetComponents<MDelay>();
            foreach (MDelay md in ar) if (md.title == title)
            {
              GameObject.Destroy(md);
            }
        }
        static public bool Check(GameObject obj, string title)
        {
            foreach (MDelay md in obj.GetComponents<MDelay>()) if (md.title == title)
            {
              return true;
            }
            return false;
        }
        public void OnStartAction(float delay, Action act)
        {
            // The start is stamped on PlayTime, so elapsed time follows play speed and play pause
            // rather than real time.
            StartTime.SetNow(0);
            Delay = delay;
            onAction = act;
            enabled = true;
        }

        // Use this for initialization
        void Start()
        {
        }
        /// <summary>
        /// A message handler. While mPause is set, FixedUpdate returns at once, but the timer
        /// itself is not stopped, so play time passing meanwhile still counts toward the delay.
        /// </summary>
        void OnPauseEvent(bool pause)
        {
            mPause = pause;
        }

        void FixedUpdate()
        {
            if (mPause) return;
            // Elapsed play time divided by Delay gives progress; at 1 or more the action runs and
            // the component removes itself. For example, with Delay 2 the action fires at the
            // first fixed step after 2 seconds of play time.
            float elasped = StartTime.GetElapsedTime() / Delay;
            if (elasped >= 1)
            {
                if(onAction != null) 
                onAction.Invoke();
                GameObject.Destroy(this);
            }            
        }
    }
}
