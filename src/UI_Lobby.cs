using UnityEngine;

/// <summary>
/// The lobby screen: the gold icon coins fly to, the buttons the skin and food hints point at, and
/// the wardrobe list.
/// </summary>
public class UI_Lobby : UIMaster
{
    public static UI_Lobby inst;

    public Transform sprite_gold;
    public GameObject Button_Food;
    public GameObject uiSkinNeed, uiSkinStage, uiSkinBox;
    public GameObject uiSkinList;

    public override void Awake()
    {
        base.Awake();
        inst = this;

        RegisterGameEvent(GameEventType.Gold_Effect);
        RegisterGameEvent(GameEventType.Open_Skin);
        RegisterGameEvent(GameEventType.Close_Skin);
    }

    public override void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        if (ge.event_type == GameEventType.Gold_Effect)
        {
            // The coin flies to sprite_gold and credits the gold when it arrives.
            GameObject coin = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/EffectCoin") as GameObject);
            coin.GetComponent<EffectCoin>().setGold(ge.ReadInt());
        }
        else if (ge.event_type == GameEventType.Open_Skin)
        {
            uiSkinList.SetActive(true);
            SetSkinList();
        }
        else if (ge.event_type == GameEventType.Close_Skin)
        {
            uiSkinList.SetActive(false);
        }
    }

    // Wardrobe Button
    public void OnClickButton_Skin()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "popup_open");
        NJUtil.SendGameEvent(GameEventType.Open_Skin);
    }

    /// <summary>
    /// One entry per cloth row (a dress), then one per item row, each marked owned or not.
    /// </summary>
    void SetSkinList()
    {
        UserCommonInfo info = DataManager.GetData.commonInfo;
        NGUITools.DestroyChildren(uiSkinList.transform);
        foreach (TableContext_Cloth.Cloth_Node cloth in MonoSingleton<TableManager>.Instance.cloth_table.cloth_list)
            AddSkinItem(PlayerSkinType.DRESS, cloth.atlas_name, cloth.icon_name, info.haveClothList.Exists(c => c.skin_index == cloth.skin_index));
        foreach (TableContext_Item.Item_Node item in MonoSingleton<TableManager>.Instance.item_table.item_list)
            AddSkinItem((PlayerSkinType)item.type, item.atlas_name, item.icon_name, info.haveItemList.Exists(i => i.skin_index == item.skin_index));
        uiSkinList.GetComponent<UIGrid>().Reposition();
    }

    void AddSkinItem(PlayerSkinType type, SkinAtlasName atlas, string icon, bool owned)
    {
        Grid_SkinItem skin = NGUITools.AddChild(uiSkinList, Resources.Load("Prefabs/Button_SkinItem") as GameObject).GetComponent<Grid_SkinItem>();
        skin.SetInfo(type, atlas, icon, owned);
        skin.SetUI();
    }
}
