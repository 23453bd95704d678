// Stand-in for NGUI's UICamera: mainCamera is the Camera of the first enabled UICamera, else Camera.main.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();

    public static Camera mainCamera
    {
        get
        {
            Camera cam = list.Count > 0 ? list[0].GetComponent<Camera>() : null;
            return cam != null ? cam : Camera.main;
        }
    }

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }
}
