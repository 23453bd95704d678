// Stand-in for the Unity engine: Object (Unity's null), Component, Behaviour, MonoBehaviour, coroutines (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : _name; }
            set { if (this is Component c) c.gameObject.name = value; else _name = value; }
        }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object exists) => Alive(exists);
        // A destroyed object equals null, like Unity's overloaded operators.
        public static bool operator ==(Object x, Object y) => Alive(x) && Alive(y) ? ReferenceEquals(x, y) : !Alive(x) && !Alive(y);
        public static bool operator !=(Object x, Object y) => !(x == y);

        /// <summary>Destroyed at the end of the frame (OnDisable, OnDestroy).</summary>
        public static void Destroy(Object obj) { if (obj) Host.toDestroy.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.kept = true;
        }

        public static Object FindObjectOfType(Type type) => Host.Live().FirstOrDefault(type.IsInstanceOfType);
        public static T[] FindObjectsOfType<T>() where T : Object => Host.Live().OfType<T>().ToArray();

        /// <summary>A fresh live copy of a prefab that Resources.Load returned (its factory runs again inside Host.Build).</summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            var prefab = original as GameObject;
            // Unity can clone any Object, including a component or a plain GameObject, from its
            // current state; this stub accepts only a GameObject built by a registered resource
            // factory and throws otherwise, and the clone comes from a fresh factory run, so
            // changes made to the prefab after loading are not carried over.
            if (prefab?.factory == null) throw new NotSupportedException("Instantiate needs a prefab from Resources.Load (Host.RegisterResource): " + original?.name);
            return Host.Build(() =>
            {
                var go = (GameObject)prefab.factory();
                go.name = prefab.name + "(Clone)";
                if (parent) go.transform.SetParent(parent, false);
                return go;
            }) as T;
        }
    }

    public class Component : Object
    {
        internal bool held, awoken, on, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set { if (_enabled == value) return; _enabled = value; Host.Refresh(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield now; returns null (Unity logs an error) when the GameObject is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
            var co = new Coroutine { routine = routine, owner = this };
            Host.coroutines.Add(co);
            Host.Step(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var co = StartCoroutine((IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null));
            if (co != null) co.method = methodName;
            return co;
        }

        public void StopCoroutine(IEnumerator routine) => Host.Stop(c => c.owner == this && c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Host.Stop(c => c == routine);
        public void StopCoroutine(string methodName) => Host.Stop(c => c.owner == this && c.method == methodName);
        public void StopAllCoroutines() => Host.Stop(c => c.owner == this);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string method;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool endOfFrame, done;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal float time;
        public WaitForSecondsRealtime(float time) { this.time = time; }
    }

    public sealed class WaitForEndOfFrame { }

    public class AsyncOperation
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
