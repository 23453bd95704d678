/*
 * One menu button for a single interior type, redrawn whenever any interior menu or slot is
 * selected. A tap stores its type as the current interior type in CommonInfo and broadcasts
 * Select_InteriorMenu. Every such button, including this one, then redraws with either the
 * selected or the normal look. ResetUI first clears every label, icon and state, then fills them
 * from the equipped interior of this type.
 */
using UnityEngine;

public class Grid_InteriorMenu : GameEventHandler
{
    public InteriorType m_Type;
    public GameObject AddObject;
    public GameObject NorObject;
    public GameObject SelectObject;
    public UILabel Label_Num;

    public UISprite Sprite_Nor_Icon;
    public UISprite Sprite_Select_Icon;

    public GameObject newItem;

    /// <summary>
    /// Read from the Select_InteriorSlot event; ResetUI does not use it.
    /// </summary>
    private float m_bonus;

    void Awake()
    {
        RegisterGameEvent(GameEventType.Select_InteriorMenu);
        RegisterGameEvent(GameEventType.Select_InteriorSlot);
    }

    void OnEnable()
    {
        ResetUI();
    }

    public override void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.Select_InteriorSlot:
                m_bonus = ge.ReadFloat();
                ResetUI();
                break;
            case GameEventType.Select_InteriorMenu:
                ResetUI();
                break;
        }
    }

    public void OnClickButton_Menu()
    {
        DataManager.GetData.commonInfo.m_InteriorType = m_Type;
        NJUtil.SendGameEvent(GameEventType.Select_InteriorMenu, null, m_Type);
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");
    }

    void ResetUI()
    {
        // Everything is cleared first, so a type with no interior ends with an empty label and
        // icons and only the add marker shown.
        Label_Num.text = string.Empty;
        Sprite_Nor_Icon.spriteName = string.Empty;
        Sprite_Select_Icon.spriteName = string.Empty;

        AddObject.SetActive(false);
        NorObject.SetActive(false);
        SelectObject.SetActive(false);

        // The new marker shows only when InteriorManager holds a new interior of this same type.
        if (InteriorManager.newInterior != null && InteriorManager.newInterior.type == m_Type)
            newItem.SetActive(true);
        else
            newItem.SetActive(false);

        if (DataManager.GetData.commonInfo.Get_InteriorInfo(m_Type) != null)
        {
            float val = DataManager.GetData.commonInfo.Get_InteriorInfo(m_Type).bonus_score;
            // The 0.0 format gives one decimal place, so a bonus of 2.5 shows as 2.5% and 3 shows
            // as 3.0%.
            Label_Num.text = string.Format("{0:0.0}%", val);
            Sprite_Nor_Icon.spriteName = DataManager.GetData.commonInfo.GetInteriorImageName(DataManager.GetData.commonInfo.Get_InteriorInfo(m_Type));
            Sprite_Select_Icon.spriteName = DataManager.GetData.commonInfo.GetInteriorImageName(DataManager.GetData.commonInfo.Get_InteriorInfo(m_Type));

            if (DataManager.GetData.commonInfo.m_InteriorType == m_Type)
            {
                SelectObject.SetActive(true);
            }
            else
            {
                NorObject.SetActive(true);
            }

            // A zero bonus still counts as empty, so the add marker shows alongside the icon.
            if (val == 0)
            {
                AddObject.SetActive(true);
            }
            else
            {
                AddObject.SetActive(false);
            }
        }
        else
        {
            AddObject.SetActive(true);
        }
    }
}
