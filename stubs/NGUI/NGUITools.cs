// Stand-in for NGUI's NGUITools: adding prefab copies under a parent and destroying objects.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A copy of prefab under parent, at its origin with scale one.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
        return go;
    }

    /// <summary>Children are detached at once (so a Reposition right after skips them) and destroyed at the end of the frame.</summary>
    public static void DestroyChildren(this Transform t)
    {
        while (t.childCount != 0)
        {
            Transform child = t.GetChild(0);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    public static void Destroy(Object obj)
    {
        if (obj is GameObject)
            ((GameObject)obj).transform.parent = null;
        Object.Destroy(obj);
    }
}
