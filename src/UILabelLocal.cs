/*
 * Each time it is enabled, sets the first UILabel on this object or its children to TableManager's
 * caption for textID.
 */
using UnityEngine;

public class UILabelLocal : MonoBehaviour
{
    public string textID;

    void OnEnable()
    {
        UILabel lbl = GetComponentInChildren<UILabel>();
        lbl.text = MonoSingleton<TableManager>.Instance.GetCaption(textID);
    }
}
