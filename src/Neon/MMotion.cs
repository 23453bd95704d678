/*
 * Component that drives an action with progress from 0 to 1 over a duration, timed on PlayTime.
 * Starting calls the action with 0 at once. Each fixed step then passes elapsed time over Delay,
 * clamped to 1, and after the call with 1 the component destroys itself. A titled Begin returns an
 * enabled match instead of stacking another.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Neon
{
    public class MMotion : MonoBehaviour
    {
        public string title;
        public PlayTimer StartTime;
        public float Delay = 1;
        public Action<float> onAction;
        public bool mPause;

        static public MMotion Begin(GameObject obj, string title, float delay, Action<float> act)
        {
            MMotion[] ar = obj.GetComponents<MMotion>();
            // Only enabled matches count, which pairs with Remove disabling a component before
            // destroying it.
            foreach (MMotion md in ar) if (md.title == title && md.enabled)
                {
                    return md;
                }
            MMotion ret = Begin(obj, delay, act);
            ret.title = title;
            return ret;
        }

        static public MMotion Begin(GameObject obj, float delay, Action<float> act)
        {
            MMotion md = obj.AddComponent<MMotion>();
            md.OnStartAction(delay, act);
            return md;
        }
        static public void Remove(GameObject obj, string title)
        {
            MMotion[] ar = obj.GetComponents<MMotion>();
            foreach (MMotion md in ar) if (md.title == title)
                {
                    // Destroy waits for the end of the frame: disabled now, so a Begin right after adds a new one.
                    md.enabled = false;
                    GameObject.Destroy(md);
                }
        }
        public void OnStartAction(float delay, Action<float> act)
        {
            StartTime.SetNow(0);
            Delay = delay;
            onAction = act;
            enabled = true;
            // The immediate call with 0 applies the start state without waiting a step. Because of
            // this call, act must not be null.
            onAction.Invoke(0);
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
            float elasped = StartTime.GetElapsedTime() / Delay;
            // Clamping makes the last call receive exactly 1. For example, Delay 0.5 with 0.52 s
            // elapsed gives 1.04, which is passed as 1 and followed by destruction.
            if (elasped > 1) elasped = 1;
            if (onAction != null)
                onAction.Invoke(elasped);
            if (elasped == 1)
            {
                GameObject.Destroy(this);
            }
        }
    }
}
