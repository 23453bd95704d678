/*
 * Shows the lobby room's furniture by switching scene objects on and off. Each InteriorType has a
 * list of variants, and most types also have a parallel list of effect objects. OnEnable calls
 * SetUI, which reads the saved choice for each type from DataManager and passes its number to
 * ChangeInterior; Select_InteriorSlot events pass a type and number the same way. ClearMission
 * applies the mission reward to saved data, shows it with its effect, stores it in
 * InteriorManager.newInterior and adds an InteriorEffect prefab. ChangeInterior hides every effect
 * object first, so at most one effect is showing after any call.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_LobbyUI : GameEventHandler
{
    public GameObject WindowObject;

    string str_Gold;
    string str_Silver;
    string str_Bronze;

    /// <summary>
    /// Variant lists are indexed by interior number minus one, so number 1 selects element 0. Each
    /// Fx_ list pairs by index with its variant list and must be at least as long wherever isFirst
    /// can be true.
    /// </summary>
    public List<GameObject> BackgroundList = new List<GameObject>();
    public List<GameObject> DeskList = new List<GameObject>();
    public List<GameObject> Fx_DeskList = new List<GameObject>();
    public List<GameObject> PcList = new List<GameObject>();
    public List<GameObject> Fx_PcList = new List<GameObject>();
    public List<GameObject> CupList = new List<GameObject>();
    public List<GameObject> Fx_CupList = new List<GameObject>();
    public List<GameObject> DeskObjectList = new List<GameObject>();
    public List<GameObject> Fx_DeskObjectList = new List<GameObject>();
    public List<GameObject> StandList = new List<GameObject>();
    public List<GameObject> Fx_StandList = new List<GameObject>();
    public List<GameObject> DrawerList = new List<GameObject>();
    public List<GameObject> Fx_DrawerList = new List<GameObject>();
    public List<GameObject> BookList = new List<GameObject>();
    public List<GameObject> Fx_BookList = new List<GameObject>();

    /// <summary>
    /// Holds the variant that ChangeInterior last showed; it is set to null when Cup, DeskObject,
    /// Stand, Drawer or Book has no saved entry, and left unchanged when the number is 0 or less.
    /// </summary>
    GameObject tmpObject;
    void Awake()
    {
        NJUtil.Resize4vs3(transform);

        // Registration here pairs with UnregisterGameEvent in OnDestroy.
        RegisterGameEvent(GameEventType.Close_UI);
        RegisterGameEvent(GameEventType.Select_InteriorSlot);
        RegisterGameEvent(GameEventType.ClearMission);

        str_Gold = "Bg_Stage_Lobby_Object_Gold";
        str_Silver = "Bg_Stage_Lobby_Object_Silver";
        str_Bronze = "Bg_Stage_Lobby_Object_Bronze";


        // All effect objects start hidden; in this class they are turned on only by a ClearMission
        // reward, through ChangeInterior with isFirst set.
        foreach ( GameObject obj in Fx_DeskList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in Fx_PcList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in Fx_CupList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in Fx_DeskObjectList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in Fx_StandList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in Fx_DrawerList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in Fx_BookList)
        {
            obj.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Re-reads saved interior data on every enable, not only on first load.
        SetUI();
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
            case GameEventType.Close_UI:
                break;

            case GameEventType.Select_InteriorSlot:
                {
                    // The type is read before the number, and this order must match the order in
                    // which the event's values were written.
                    InteriorType _type = ge.ReadEnum<InteriorType>();
                    int _type_no = ge.ReadInt();

                    ChangeInterior(_type, _type_no);
                }
                break;
            case GameEventType.ClearMission:
                {
                    // The reward's name field is passed on as the variant number, the same way
                    // SetUI uses the name of a saved entry.
                    TableContext_Mission.Reward_Node _reward = DataManager.GetData.commonInfo.missionRewardItem;
                    if (_reward != null)
                    {
                        // Saved data is updated before ChangeInterior runs, because for Cup,
                        // DeskObject, Stand, Drawer and Book its Get_InteriorInfo check hides the
                        // variant when no saved entry is found.
                        DataManager.GetData.commonInfo.UpdateInterior(_reward.type, _reward);
                        ChangeInterior(_reward.type, _reward.name, true);
                        // The menu and slot badges mark the reward; its picture flies off to land.
                        InteriorManager.newInterior = _reward;
                        // Instantiates the InteriorEffect prefab from Resources as a child of the
                        // lobby object, so it is destroyed along with the lobby.
                        NGUITools.AddChild(gameObject, Resources.Load("Prefabs/InteriorEffect") as GameObject);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Shows variant _data of _type and hides its siblings; _data is one-based, and 0 or less hides
    /// every variant of that type. For example, Desk with 3 hides every desk, shows DeskList[2]
    /// and, if isFirst is set, Fx_DeskList[2]. A number above the list length throws an
    /// out-of-range exception, and a type not handled below only hides the effects.
    /// </summary>
    void ChangeInterior(InteriorType _type, int _data, bool isFirst = false)
    {
        foreach (GameObject obj in Fx_DeskList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in Fx_PcList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in Fx_CupList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in Fx_DeskObjectList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in Fx_StandList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in Fx_DrawerList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in Fx_BookList)
        {
            obj.SetActive(false);
        }

        if (_type == InteriorType.Background)
        {
            for (int i = 0; i < BackgroundList.Count; i++)
            {
                BackgroundList[i].SetActive(false);
            }

            if (_data <= 0)
                return;

            // Background has no effect list, so isFirst changes nothing for it.
            BackgroundList[_data - 1].SetActive(true);
            tmpObject = BackgroundList[_data - 1];
        }
        else if (_type == InteriorType.Desk)
        {
            for (int i = 0; i < DeskList.Count; i++)
            {
                DeskList[i].SetActive(false);
            }

            if(_data <= 0)
                return;

            DeskList[_data - 1].SetActive(true);
            tmpObject = DeskList[_data - 1];

            if(isFirst)
                Fx_DeskList[_data - 1].SetActive(true);

        }
        else if(_type == InteriorType.Pc)
        {
            for (int i = 0; i < PcList.Count; i++)
            {
                PcList[i].SetActive(false);
            }

            if (_data <= 0)
                return;

            PcList[_data - 1].SetActive(true);
            tmpObject = PcList[_data - 1];

            if(isFirst)
                Fx_PcList[_data - 1].SetActive(true);

        }
        else if(_type == InteriorType.Cup)
        {
            for (int i = 0; i < CupList.Count; i++)
            {
                CupList[i].SetActive(false);
            }

            if (_data <= 0)
                return;

            // Unlike Background, Desk and Pc, this type is shown only when saved data has an entry
            // for it; otherwise the variant stays hidden and tmpObject is cleared.
            if (DataManager.GetData.commonInfo.Get_InteriorInfo(_type) == null)
            {
                CupList[_data - 1].SetActive(false);
                tmpObject = null;
                return;
            }
            CupList[_data - 1].SetActive(true);
            tmpObject = CupList[_data - 1];

            if(isFirst)
                Fx_CupList[_data - 1].SetActive(true);
        }
        else if(_type == InteriorType.DeskObject)
        {
            for (int i = 0; i < DeskObjectList.Count; i++)
            {
                DeskObjectList[i].SetActive(false);
            }

            if (_data <= 0)
                return;

            // Uses the same saved-entry check as Cup.
            if (DataManager.GetData.commonInfo.Get_InteriorInfo(_type) == null)
            {
                DeskObjectList[_data - 1].SetActive(false);
                tmpObject = null;
                return;
            }

            DeskObjectList[_data - 1].SetActive(true);
            tmpObject = DeskObjectList[_data - 1];

            if(isFirst)
                Fx_DeskObjectList[_data - 1].SetActive(true);
        }
        else if(_type == InteriorType.Stand)
        {
            for (int i = 0; i < StandList.Count; i++)
            {
                StandList[i].SetActive(false);
            }

            if (_data <= 0)
                return;

            // Uses the same saved-entry check as Cup; Stand shows only once it has been saved.
            if (DataManager.GetData.commonInfo.Get_InteriorInfo(_type) == null)
            {
                StandList[_data - 1].SetActive(false);
                tmpObject = null;
                return;
            }

            StandList[_data - 1].SetActive(true);
            tmpObject = StandList[_data - 1];

            if(isFirst)
                Fx_StandList[_data - 1].SetActive(true);
        }
        else if(_type == InteriorType.Drawer)
        {
            for (int i = 0; i < DrawerList.Count; i++)
            {
                DrawerList[i].SetActive(false);
            }
            if (_data <= 0)
                return;

            // Uses the same saved-entry check as Cup.
            if (DataManager.GetData.commonInfo.Get_InteriorInfo(_type) == null)
            {
                DrawerList[_data - 1].SetActive(false);
                tmpObject = null;
                return;
            }

            DrawerList[_data - 1].SetActive(true);
            tmpObject = DrawerList[_data - 1];

            if(isFirst)
                Fx_DrawerList[_data - 1].SetActive(true);
        }
        else if(_type == InteriorType.Book)
        {
            for (int i = 0; i < BookList.Count; i++)
            {
                BookList[i].SetActive(false);
            }

            if (_data <= 0)
                return;

            // Uses the same saved-entry check as Cup.
            if (DataManager.GetData.commonInfo.Get_InteriorInfo(_type) == null)
            {
                BookList[_data - 1].SetActive(false);
                tmpObject = null;
                return;
            }

            BookList[_data - 1].SetActive(true);
            tmpObject = BookList[_data - 1];

            if(isFirst)
                Fx_BookList[_data - 1].SetActive(true);
        }
    }

    /// <summary>
    /// Applies the saved choice for all eight types. When there is no saved entry, Background, Desk
    /// and Pc keep whatever is showing, while the other five are called with 0, which hides all of
    /// their variants. Because each ChangeInterior call hides every effect object, re-enabling the
    /// lobby turns off any reward effect that is still showing.
    /// </summary>
    void SetUI()
    {
        if(DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Background) != null) {
            ChangeInterior(InteriorType.Background, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Background).name);
        }

        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Desk) != null) {
            ChangeInterior(InteriorType.Desk, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Desk).name);
        }

        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Pc) != null) {
            ChangeInterior(InteriorType.Pc, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Pc).name);
        }

        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Cup) != null) {
            ChangeInterior(InteriorType.Cup, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Cup).name);
        }
        else
        {
            // Passing 0 returns right after the hiding loops, so no cup is shown and tmpObject
            // keeps its previous value.
            ChangeInterior(InteriorType.Cup, 0);
        }
        
        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.DeskObject) != null) {
            ChangeInterior(InteriorType.DeskObject, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.DeskObject).name);
        }
        else
        {
            ChangeInterior(InteriorType.DeskObject, 0);
        }

        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Stand) != null) {
            ChangeInterior(InteriorType.Stand, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Stand).name);
        }
        else
        {
            ChangeInterior(InteriorType.Stand, 0);
        }

        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Drawer) != null) {
            ChangeInterior(InteriorType.Drawer, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Drawer).name);
        }
        else
        {
            ChangeInterior(InteriorType.Drawer, 0);
        }

        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Book) != null) {
            ChangeInterior(InteriorType.Book, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Book).name);
        }
        else
        {
            ChangeInterior(InteriorType.Book, 0);
        }
    }
}
