/*
 * Component that calls a function every fixed step with the play time elapsed since it began,
 * until the function returns false. A titled Begin returns any existing match instead of adding
 * another, and Remove destroys every component with that title.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Neon
{
    public class MUpdate : MonoBehaviour
    {
        public string title;
        public PlayTimer StartTime;
        public Func< float,bool> onAction;
        public bool mPause;

        static public MUpdate Begin(GameObject obj, string title, Func< float,bool> act)
        {
            MUpdate[] ar = obj.GetComponents<MUpdate>();
            foreach (MUpdate md in ar) if (md.title == title)
                {
                    return md;
                }
            MUpdate ret = Begin(obj, act);
            ret.title = title;
            return ret;
        }

        /// <summary>
        /// Unlike the delay and motion components, the callback is not called at start; its first
        /// call comes in the first FixedUpdate.
        /// </summary>
        static public MUpdate Begin(GameObject obj,  Func<float,bool> act)
        {
            MUpdate md = obj.AddComponent<MUpdate>();
            md.StartTime.SetNow(0);
            md.onAction = act;
            return md;
        }
        static public void Remove(GameObject obj, string title)
        {
            MUpdate[] ar = obj.GetComponents<MUpdate>();
            foreach (MUpdate md in ar) if (md.title == title)
                {
                    GameObject.Destroy(md);
                }
        }
        // Use this for initialization
        void Start()
        {
        }
        void OnPauseEvent(bool pause)
        {
            mPause = pause;
        }

        void FixedUpdate()
        {
            if (mPause) return;
            float elasped = StartTime.GetElapsedTime();
            // A false return ends the run. A null callback also removes the component, so clearing
            // onAction stops it too.
            if (onAction!=null && !onAction.Invoke(elasped))
            {
                GameObject.Destroy(this);
            }
            if(onAction == null)
            {
                GameObject.Destroy(this);
            }
        }
    }
}
