/*
 * Base UI panel that sets its UIPanel depth from the PrefabName member whose name equals the
 * runtime class name. On the 19.5:9 resolution it also adds each movePosition offset to the
 * targetTransform at the same index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIMaster : GameEventHandler
{
    public PrefabName UIType;

    [HideInInspector]
    public UIPanel mPanel;

    public List<Transform> targetTransform;
    public List<Vector3> movePosition;

    public virtual void Awake()
    {
        mPanel = this.gameObject.GetComponent<UIPanel>();
        if (mPanel != null)
        {
            string[] _names = Enum.GetNames(typeof(PrefabName));
            string _name = GetType().Name;

            // Depth stays 0 when no PrefabName name matches the subclass name, for example a class
            // named differently from every member.
            int depth = 0;
            for (int i = 0; i < _names.Length; i++)
            {
                if (_names[i].Equals(_name))
                {
                    PrefabName _type = (PrefabName)Enum.Parse(typeof(PrefabName), _names[i]);
                    depth = (int)_type;
                    break;
                }
            }

            mPanel.depth = depth;
        }

        if (EventSingleton<GameManager>.Instance.currentResolution == ResolutionType.resolution_19_5v9)
        {
            // The offsets apply only when both lists are non-empty and equal in length, so index i
            // of one always pairs with index i of the other.
            if(targetTransform != null && targetTransform.Count > 0 && targetTransform.Count == movePosition.Count)
            {
                ChangePosition();
            }
        }
    }

    void ChangePosition()
    {
        for(int i=0; i<targetTransform.Count; i++)
        {
            // The offset is added to the current local position rather than replacing it.
            Vector3 _newPos = targetTransform[i].localPosition + movePosition[i];
            targetTransform[i].localPosition = _newPos;
        }
    }

    public override void HandleGameEvent(GameEvent ge)
    {
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
