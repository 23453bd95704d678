// Stand-in for NGUI's UIGrid: Reposition lays the active children out in a column of 200-unit cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    const float cellHeight = 200f;

    /// <summary>Child order, one cell down per active child; keeps each child's x and z.</summary>
    public virtual void Reposition()
    {
        int y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
                continue;
            t.localPosition = new Vector3(0f, -cellHeight * y++, t.localPosition.z);
        }
    }
}
