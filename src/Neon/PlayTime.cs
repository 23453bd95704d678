/*
 * Game clock types. PlayTime maps Unity's Time.time to a play time that can be sped up, slowed or
 * frozen: play time is Time.time times speed plus basetime. basetime is moved whenever the speed
 * or the pause changes, so the value does not jump. PlayTimer stores one moment on that clock and
 * measures time since it. Updater is a throttle that fires once more than its delay has passed.
 */
using System;
using UnityEngine;

namespace Neon
{
    //■基準時間取得
    public struct NowTime
    {
        public static float time
        {
            get { return Time.time; }
        }
    }
    //■プレイ時間取得

    public struct PlayTime
    {
        public static float speed = 1f;
        static bool _pause=false;
        static float _pausetime=0;

        /// <summary>
        /// basetime is chosen so play time stays continuous. For example, at play time 10 with
        /// Time.time 10 and a new speed of 2, basetime becomes -10, so play time still reads 10 but
        /// then runs twice as fast. fixedDeltaTime becomes 1/playfps/speed, so 60 fps at speed 2
        /// gives about 0.0083 s.
        /// </summary>
        public static void SetTimeSpeed(float newspeed, int playfps)
        {
            float t = time;
            basetime = t - Time.time * newspeed;
            speed = newspeed;
            Time.fixedDeltaTime = 1.0f / playfps / speed;
        }
        /// <summary>
        /// Pausing freezes the current play time in _pausetime. Resuming moves basetime so play
        /// time restarts from that frozen value, and time spent paused never counts. Repeated calls
        /// with the same value do nothing.
        /// </summary>
        static public void SetPause(bool b)
        {
            if (_pause == b) return;
            _pause = b;
            if (_pause)
            {
                _pausetime = Time.time * speed + basetime;
            }
            else
            {
                basetime = _pausetime - Time.time * speed;
            }
        }
        public static bool pause
        {
            get { return _pause; }
        }
        public static float basetime;
        public static float time
        {
            get { return _pause ? _pausetime : Time.time * speed + basetime; }
        }
        public static float deltaTime
        {
            // Zero while paused, so per-frame movement driven by it stops.
            get { return _pause ? 0 : Time.deltaTime * speed; }
        }
        public static float fixedDeltaTime
        {
            get { return Time.fixedDeltaTime; }
        }
    }
    /// <summary>
    /// Holds one moment on the play clock. Converting to float gives that stored moment, not the
    /// elapsed time.
    /// </summary>
    public struct PlayTimer
    {
        float tm;
        public PlayTimer(float mt)
        {
            tm = PlayTime.time + mt;
        }
        public static implicit operator float(PlayTimer t)
        {
            return t.tm;
        }
        public void SetNow(float mt = 0)
        {
            tm = PlayTime.time + mt;
        }
        public void SetNowRandom(float r = 1)
        {
            tm = PlayTime.time + UnityEngine.Random.value * r;
        }
        public void AddDelay(float t)
        {
            tm += t;
        }
        public float GetElapsedTime()
        {
            return PlayTime.time - tm;
        }
        public float GetElapsedTimeTo(float t)
        {
            return t - tm;
        }
        /// <summary>
        /// Resets to now when due, so any time past t is dropped. CheckDelay instead advances by
        /// whole multiples of t: 2.5 s elapsed with t of 1 moves the start by 2 and keeps 0.5, so
        /// the period stays steady.
        /// </summary>
        public bool CheckElapsed(float t)
        {
            float e = GetElapsedTime();
            if (e >= t)
            {
                SetNow(0);
                return true;
            }
            return false;
        }
        public bool CheckDelay(float t)
        {
            float e = GetElapsedTime();
            if (e >= t)
            {
                tm += ((int)(e / t)) * t;
                return true;
            }
            return false;
        }
    }

    [Serializable]
    public struct Updater
    {
        public float tm;
        public float delay;
        public Updater(float dt = 2f)
        {
            delay = dt;
            tm = PlayTime.time;
        }
        /// <summary>
        /// Strictly more than delay must pass. tm then jumps to nowTime, so any overshoot is
        /// discarded.
        /// </summary>
        public bool Check(float nowTime)
        {
            if (nowTime - tm > delay)
            {
                tm = nowTime;
                return true;
            }
            return false;
        }
    }
}
