/*
 * Draws one interior reward as a slot and applies it on tap. SettingData stores the node and its
 * owned flag, and ResetUI draws the icon, bonus, new and selected marks, or a lock for unowned
 * items. A tap applies the node through UpdateInterior and broadcasts Select_InteriorSlot, which
 * makes every registered slot redraw its selection. About 0.1 s later the tapped slot shows how
 * far the total interior bonus moved.
 */
using UnityEngine;

public class Grid_InteriorSlot : GameEventHandler
{
    public UILabel Label_Num;
    public UISprite Sprite_Interior;
    public GameObject LockObject;
    public GameObject SelectObject;
    public GameObject NormalObject;
    public GameObject newItem;

    public GameObject upPoint;
    public GameObject dnPoint;
    public UILabel upPointTxt;
    public UILabel dnPointTxt;

    public Animator animator;

    /// <summary>
    /// Reward shown by this slot; ResetUI reads it without a null check, so SettingData has to run
    /// before any Select_InteriorSlot event reaches the slot.
    /// </summary>
    TableContext_Mission.Reward_Node m_NodeInfo;
    /// <summary>
    /// True when the reward is not owned; ResetUI then replaces icon, number and selection with the
    /// lock.
    /// </summary>
    bool m_noHave = false;

    void Awake()
    {
        // A tap on any slot broadcasts this event, and the handler below redraws this slot in
        // response, the tapped slot included.
        RegisterGameEvent(GameEventType.Select_InteriorSlot);
    }

    void OnEnable()
    {
    }
    public override void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        GameEventType type = ge.event_type;

        switch (type)
        {
            case GameEventType.Select_InteriorSlot:
                {
                    ResetUI();
                }
                break;
        }
    }

    public void OnClickButton_Slot()
    {
        float preScore = DataManager.GetData.commonInfo.GetInteriorBonus();

        // When the check rejects the node, nothing is applied, no event is sent and no sound
        // plays.
        if (!DataManager.GetData.commonInfo.CheckGetInterior(m_NodeInfo))
        {
            return;
        }

        // Tapping the slot with the new mark clears the shared newInterior reference, so no slot
        // shows that mark on its next redraw.
        if (newItem.activeSelf)
        {
            InteriorManager.newInterior = null;
            newItem.SetActive(false);
        }

        //선점 적용
        DataManager.GetData.commonInfo.UpdateInterior(m_NodeInfo.type, m_NodeInfo);

        // Type, name and bonus go out with the event for other listeners; slots themselves only
        // call ResetUI.
        NJUtil.SendGameEvent(GameEventType.Select_InteriorSlot, null, m_NodeInfo.type, m_NodeInfo.name, m_NodeInfo.bonus_score);

        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");
        
        //적용후 수치 확인
        Neon.MDelay.Begin(this.gameObject, 0.1f, () =>
        {
            // Reads the bonus again 0.1 s after applying; e.g. 10.0 before and 12.5 now gives a
            // gap of 2.5, shown as "+2.5%".
            float score = DataManager.GetData.commonInfo.GetInteriorBonus();
            float gap = score - preScore;

            upPointTxt.text = string.Format("+{0:0.0}%", gap);
            // The down text has no sign of its own because a negative gap already prints its
            // minus, e.g. "-1.5%"; a gap of exactly zero hides both markers.
            dnPointTxt.text = string.Format("{0:0.0}%", gap);
            upPoint.SetActive(gap > 0);
            dnPoint.SetActive(gap < 0);

            animator.CrossFadeInFixedTime("interior_slot_label_number_appear", 0.0f);
        });
    }

    public void SettingData(st_Interior _node)
    {
        m_NodeInfo = _node.Node;
        m_noHave = !_node.have;
        
        ResetUI();
    }

    void ResetUI()
    {
        Label_Num.text = string.Empty;
        LockObject.SetActive(false);
        Sprite_Interior.gameObject.SetActive(false);
        upPoint.SetActive(false);
        dnPoint.SetActive(false);

        // Only these three types load the Icon_Interior01 atlas; other types keep whatever atlas
        // the sprite already has.
        if (m_NodeInfo.type == InteriorType.Pc || m_NodeInfo.type == InteriorType.Cup || m_NodeInfo.type == InteriorType.DeskObject)
        {
            UIAtlas tAtlas = MonoSingleton<SkinController>.Instance.LoadAtlas ("Icon_Interior01") as UIAtlas;
            Sprite_Interior.atlas = tAtlas;
            Sprite_Interior.spriteName = DataManager.GetData.commonInfo.GetInteriorImageName (m_NodeInfo);
            Sprite_Interior.gameObject.SetActive (true);
        }
        else
        {
            Sprite_Interior.spriteName = DataManager.GetData.commonInfo.GetInteriorImageName (m_NodeInfo);
            Sprite_Interior.gameObject.SetActive (true);
        }

        bool tNew = InteriorManager.newInterior != null && (InteriorManager.newInterior.idx == m_NodeInfo.idx);
        newItem.SetActive(tNew);

        TableContext_Mission.Reward_Node tSelect = DataManager.GetData.commonInfo.Get_InteriorInfo(m_NodeInfo.type);
        // Selected when the interior currently applied for this type has the same image as this
        // node.
        SelectObject.SetActive(tSelect != null && tSelect.image == m_NodeInfo.image);

        // Bonus score as a percent, e.g. 5 becomes "5%".
        Label_Num.text = string.Format("{0}%", m_NodeInfo.bonus_score.ToString());

        //아직 습득하지 못한 인테리어 아이템
        if (m_noHave)
        {
            // Runs last so the lock overrides the icon, number and selection set above; the new
            // mark stays as computed.
            Label_Num.text = string.Empty;
            LockObject.SetActive(true);
            Sprite_Interior.gameObject.SetActive(false);
            SelectObject.SetActive(false);
        }
    }
}
