/*
 * Drives the interior customisation panel through three game events. Choosing a menu category
 * rebuilds the slot grid for that category, and selecting a slot refreshes the bonus percentage
 * label. Loading the interior resets to a closed state and redraws. SetUI builds the grid from
 * SortInterior: the category's table entries, one per image, owned ones first by idx. Home and the
 * screen-close catcher reset the category to NONE and broadcast it, which closes the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InteriorManager : GameEventHandler
{

    private InteriorType m_MenuType;
    private bool isOpen;
    // Grid Obj
    public GameObject GridObject;
    // Control Scrollview Obj
    public GameObject ScrollObject;
    // Screen Click Obj
    public GameObject ClickObject;

    // Bonus
    public UILabel Label_Bonus;
    // Bonus Num
    public UILabel Label_Bonus_num;

    public static TableContext_Mission.Reward_Node newInterior;

    /// <summary>
    /// Mirrors the slot objects created under GridObject; cleared together with their destruction
    /// so the two stay in step.
    /// </summary>
    List<GameObject> InteriorList = new List<GameObject>();

    private List<st_Interior> SortList = new List<st_Interior>();

    void Awake()
    {
        RegisterGameEvent(GameEventType.Select_InteriorSlot);
        RegisterGameEvent(GameEventType.Select_InteriorMenu);
        RegisterGameEvent(GameEventType.Load_Interior);
        // Awake resets state so the panel starts with no category and the click catcher off.
        DataInit();
    }

    void OnEnable()
    {
       
    }

    // Home Button
    public void OnClickButton_Home()
    {
        m_MenuType = InteriorType.NONE;
        DataManager.GetData.commonInfo.m_InteriorType = InteriorType.NONE;
        // This class also receives the NONE broadcast, so HandleGameEvent runs SetUI and the grid
        // is closed.
        NJUtil.SendGameEvent(GameEventType.Select_InteriorMenu, null, InteriorType.NONE);
        NJUtil.SendGameEvent(GameEventType.Load_Lobby, null);
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "popup_open");

        if (TutorialManager2.Use() == true)
        {
            TutorialManager2.Instance.FOCUS_LOBBY();
        }
    }

    // Share Button
    public void OnClickButton_Share()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "popup_open");
        NJUtil.SendGameEvent(GameEventType.Screen_Interior, null);
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        GameEventType type = ge.event_type;

        switch (type)
        {
            case GameEventType.Select_InteriorSlot:
                // Only the label is refreshed here; the grid is not rebuilt.
                Label_Bonus_num.text = string.Format("{0:0.0}%", DataManager.GetData.commonInfo.GetInteriorBonus());
                break;
            case GameEventType.Load_Interior:
                DataInit();
                SetUI();
                break;
            case GameEventType.Select_InteriorMenu:
                InteriorType type_ = ge.ReadEnum<InteriorType>();
                m_MenuType = type_;
                // The scroll view is sprung back to a fixed position so each newly chosen category
                // starts at the top.
                ScrollObject.GetComponent<SpringPanel>().target = new Vector3(-2f, 50f, 0);
                ScrollObject.GetComponent<SpringPanel>().enabled = true;
                SetUI();
                break;
        }
       
    }

    private void DataInit()
    {
        isOpen = false;
        DataManager.GetData.commonInfo.m_InteriorType = InteriorType.NONE;
        m_MenuType = InteriorType.NONE;
        ClickObject.SetActive(false);
    }

    private void SetUI()
    {
        Label_Bonus.text = MonoSingleton<TableManager>.Instance.GetCaption("scorebonus_01");
        Label_Bonus_num.text = string.Format("{0:0.0}%", DataManager.GetData.commonInfo.GetInteriorBonus());
        // The catcher is switched on here and off again in the NONE branch below, so it is active
        // only while a category is open.
        ClickObject.SetActive(true);

        // Old slots are destroyed before new ones are added so repeated calls do not stack
        // duplicates.
        NGUITools.DestroyChildren(GridObject.transform);
        InteriorList.Clear();
        if (m_MenuType != InteriorType.NONE)
        {
            isOpen = true;
            SortInterior();
            for (int i = 0; i < SortList.Count; i++)
            {
                InteriorList.Add(NGUITools.AddChild(GridObject, Resources.Load("Prefabs/Button_Interior_Slot") as GameObject));
                InteriorList[InteriorList.Count - 1].GetComponent<Grid_InteriorSlot>().SettingData(SortList[i]);
            }
            GridObject.GetComponent<UIGrid>().Reposition();
        }
        else
        {
            isOpen = false;
            ClickObject.SetActive(false);
        }


        

        
    }

    private void SortInterior()
    {
        SortList.Clear();

        foreach (TableContext_Mission.Reward_Node node in MonoSingleton<TableManager>.Instance.mission_table.reward_list)
        {
            // Skips a row whose image already has an entry, so only the first matching row per
            // image is kept.
            if(SortList.Find(item=>item.Node.image == node.image).Node != null)
            {
                continue;
            }

            if (node.type == m_MenuType)
            {
                st_Interior tmp = new st_Interior();
                tmp.Node = node;
                if (DataManager.GetData.commonInfo.haveInteriorList.Find(item => item.image == node.image) != null)
                {
                    // Owned items sort by table idx; unowned get 10000 so they follow, e.g. owned
                    // idx 5 and 12 come first, then unowned.
                    tmp.SortID = node.idx;
                    tmp.have = true;
                }
                else
                {
                    tmp.SortID = 10000;
                    tmp.have = false;
                }

                SortList.Add(tmp);
            }
        }

        // List.Sort is not stable, so unowned items, which share SortID 10000, may not keep table
        // order.
        SortList.Sort((A, B) => {
            if (A.SortID > B.SortID) return 1;
            else if (A.SortID < B.SortID) return -1;
            return 0;
        });

    }

    public void OnTouchScreen_Close()
    {
        // Only acts while a category is open; taps when closed do nothing.
        if (isOpen == true)
        {
            ClickObject.SetActive(false);
            m_MenuType = InteriorType.NONE;
            DataManager.GetData.commonInfo.m_InteriorType = InteriorType.NONE;
            NJUtil.SendGameEvent(GameEventType.Select_InteriorMenu, null, InteriorType.NONE);
            SetUI();
        }
    }
}
