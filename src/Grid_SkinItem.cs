/*
 * Shows one costume or accessory in the skin list and equips or unequips it on tap. SetInfo stores
 * type, atlas, sprite and ownership and registers the sprite with SkinController; SetUI then draws
 * the matching part image plus new, in-use, dark and lock marks. Dresses are tracked in ApplyDress
 * while every other type shares the single ApplyEtc value. Tapping an unowned item shows a short
 * hint popup instead of equipping, while tapping an owned one toggles it; each registered item
 * redraws on Change_Skin.
 */
using UnityEngine;

public class Grid_SkinItem : GameEventHandler
{
    PlayerSkinType m_SkinType;
    SkinAtlasName m_AtlasName;
    /// <summary>
    /// False shows the dark and lock overlays and routes taps to the hint popup.
    /// </summary>
    bool isOwner;
    public string SpriteName;
    
    public GameObject newItem;
    public GameObject useItem;
    public GameObject norItem;
    public GameObject imgDark;
    public GameObject imgLock;

    public UISprite img_Hair;
    public UISprite img_Hat;
    public UISprite img_Mustache;
    public UISprite img_Glass;
    public UISprite img_Closet;
    public UISprite img_bg;

    void Awake()
    {
        RegisterGameEvent(GameEventType.Change_Skin);
    }

    public void Start()
    {
    }

    public override void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        if (ge.event_type == GameEventType.Change_Skin)
        {
            SetUI();
        }
    }

    public void SetInfo(PlayerSkinType _SkinType, SkinAtlasName _Atlas , string _Sprite, bool _owner)
    {
        m_SkinType = _SkinType;
        m_AtlasName = _Atlas;
        SpriteName = _Sprite;
        isOwner = _owner;

        // The sprite is registered with SkinController as soon as the info is set, before any
        // SetUI call.
        MonoSingleton<SkinController>.Instance.AddRewardSpine(m_SkinType, m_AtlasName, SpriteName);
    }

    public void SetUI()
    {
        // All part images start hidden; the switch below turns back on only the one for this type.
        img_Hair.gameObject.SetActive(false);
        img_Mustache.gameObject.SetActive(false);
        img_Glass.gameObject.SetActive(false);
        img_Closet.gameObject.SetActive(false);
        img_Hat.gameObject.SetActive(false);
        img_bg.gameObject.SetActive(false);

        var tCloth = DataManager.GetData.commonInfo.m_newCloth;
        var tSkin = DataManager.GetData.commonInfo.m_newSkin;

        // New when either the pending new cloth or the pending new skin has this atlas and icon
        // name.
        bool isNew = (tCloth != null && tCloth.atlas_name == m_AtlasName && tCloth.icon_name == SpriteName) ||
                     (tSkin != null && tSkin.atlas_name == m_AtlasName && tSkin.icon_name == SpriteName);

        // Dress items compare with ApplyDress, all other types with the one shared ApplyEtc
        // string.
        bool useItemTer = m_SkinType == PlayerSkinType.DRESS ? (DataManager.GetData.commonInfo.ApplyDress.Equals(SpriteName)) : (DataManager.GetData.commonInfo.ApplyEtc.Equals(SpriteName));

        norItem.SetActive(true);
        newItem.SetActive(isNew);
        useItem.SetActive(useItemTer);

        imgDark.SetActive(!isOwner);
        imgLock.SetActive(!isOwner);

        // The atlas is looked up by the enum value's name.
        UIAtlas atlas = MonoSingleton<SkinController>.Instance.LoadAtlas(m_AtlasName.ToString()) as UIAtlas;

        // DRESS draws only the closet image; the other four types also show the background. A type
        // not listed here shows no part image.
        switch (m_SkinType)
        {
            case PlayerSkinType.DRESS:
                {
                    img_Closet.gameObject.SetActive(true);
                    img_Closet.atlas = atlas;
                    img_Closet.spriteName = SpriteName;
                }
                break;
            case PlayerSkinType.GLASS:
                {
                    img_bg.gameObject.SetActive(true);
                    img_Glass.gameObject.SetActive(true);
                    img_Glass.atlas = atlas;
                    img_Glass.spriteName = SpriteName;
                }
                break;
            case PlayerSkinType.HAIR:
                {
                    img_bg.gameObject.SetActive(true);
                    img_Hair.gameObject.SetActive(true);
                    img_Hair.atlas = atlas;
                    img_Hair.spriteName = SpriteName;
                }
                break;
            case PlayerSkinType.HAT:
                {
                    img_bg.gameObject.SetActive(true);
                    img_Hat.gameObject.SetActive(true);
                    img_Hat.atlas = atlas;
                    img_Hat.spriteName = SpriteName;
                }
                break;
            case PlayerSkinType.MUSTACHE:
                {
                    img_bg.gameObject.SetActive(true);
                    img_Mustache.gameObject.SetActive(true);
                    img_Mustache.atlas = atlas;
                    img_Mustache.spriteName = SpriteName;
                }
                break;
        }
    }

    public void OnClick_Button()
    {
        var tCloth = DataManager.GetData.commonInfo.m_newCloth;
        var tSkin = DataManager.GetData.commonInfo.m_newSkin;

        bool isNew = (tCloth != null && tCloth.atlas_name == m_AtlasName && tCloth.icon_name == SpriteName) ||
                     (tSkin != null && tSkin.atlas_name == m_AtlasName && tSkin.icon_name == SpriteName);
        // Both pending markers are cleared even if only one matched, so no item keeps its new mark
        // after the next redraw.
        if(isNew)
        {
            newItem.SetActive(false);
            DataManager.GetData.commonInfo.m_newCloth = null;
            DataManager.GetData.commonInfo.m_newSkin = null;
        }

        // Unowned items only show the hint, the stage hint for dresses and the box hint otherwise,
        // placed at this item's position.
        if(!isOwner)
        {
            UI_Lobby.inst.uiSkinNeed.SetActive(true);
            UI_Lobby.inst.uiSkinStage.SetActive(m_SkinType == PlayerSkinType.DRESS);
            UI_Lobby.inst.uiSkinBox.SetActive(m_SkinType != PlayerSkinType.DRESS);
            UI_Lobby.inst.uiSkinNeed.transform.position = gameObject.transform.position;
            // Removing the named motion first restarts the 2 s timer when several locked items are
            // tapped in turn.
            Neon.MMotion.Remove (UI_Lobby.inst.gameObject, "NEED ICON");
            Neon.MMotion.Begin(UI_Lobby.inst.gameObject, "NEED ICON", 2.0f, (float rt) => {
                // The popup hides when the motion ends (rt reaches 1.0) or when its y differs from
                // this item's by more than 0.01, as when this item moves away from it.
                var dist = UI_Lobby.inst.uiSkinNeed.transform.position.y - this.gameObject.transform.position.y;
                if (rt == 1.0f || dist > 0.01 || dist < -0.01)
                {
                    UI_Lobby.inst.uiSkinNeed.SetActive (false);
                }
            });
            return;
        }

        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "set_cloth");

        // Dress taps toggle: tapping the worn dress clears ApplyDress and sends an empty name to
        // Change_Player.
        if(m_SkinType == PlayerSkinType.DRESS)
        {
            if(!DataManager.GetData.commonInfo.ApplyDress.Equals(SpriteName))
            {
                DataManager.GetData.commonInfo.ApplyDress = SpriteName;
                NJUtil.SendGameEvent(GameEventType.Change_Player, null, SpriteName);
            }
            else
            {
                DataManager.GetData.commonInfo.ApplyDress = string.Empty;
                NJUtil.SendGameEvent(GameEventType.Change_Player, null, string.Empty);
            }
        }
        else
        {
            // Other types toggle ApplyEtc the same way, but Change_Skin always carries this item's
            // sprite, even when it was just removed.
            if (!DataManager.GetData.commonInfo.ApplyEtc.Equals(SpriteName))
            {
                DataManager.GetData.commonInfo.ApplyEtc = SpriteName;
            }
            else
            {
                DataManager.GetData.commonInfo.ApplyEtc = string.Empty;
            }

            NJUtil.SendGameEvent(GameEventType.Change_Skin, null, m_SkinType, m_AtlasName, SpriteName);
        }

        // This item redraws directly; on the dress path no Change_Skin goes out, so this call is
        // what updates its own use mark.
        SetUI();
    }
}
