/*
 * Shows one accessory sprite over the player icon when a Change_Skin event arrives. The event
 * payload is read in a fixed order: PlayerSkinType, SkinAtlasName and then the sprite name. The
 * sprite name picks which slot is shown, and the atlas enum's name picks the atlas that is loaded.
 */
using UnityEngine;

public class Icon_Equip : GameEventHandler
{
    public UISprite img_Hair;
    public UISprite img_Hat;
    public UISprite img_Mustache;
    public UISprite img_Glass;

    void Awake()
    {
        RegisterGameEvent(GameEventType.Change_Skin);
    }

	// Use this for initialization
	void Start ()
    {

	}

    public override void OnDestroy()
    {
        // Unregisters before base cleanup, so no event reaches a destroyed icon.
        UnregisterGameEvent();

        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        GameEventType eventType = ge.event_type;
        switch(eventType)
        {
            case GameEventType.Change_Skin:
                {
                    PlayerSkinType type = ge.ReadEnum<PlayerSkinType>();

                    // For pt_normal nothing is read past the skin type and the slots keep their
                    // state.
                    if(type != PlayerSkinType.pt_normal)
                    {
                        img_Hair.gameObject.SetActive(false);
                        img_Hat.gameObject.SetActive(false);
                        img_Mustache.gameObject.SetActive(false);
                        img_Glass.gameObject.SetActive(false);

                        string path = "";

                        SkinAtlasName atlasName = ge.ReadEnum<SkinAtlasName>();
                        path = atlasName.ToString();

                        string name = ge.ReadString();

                        var atlas = MonoSingleton<SkinController>.Instance.LoadAtlas(path);

                        // The first match in the order Hair, Hat, Mustache, Glass wins; a name
                        // containing both "Hair" and "Hat" fills only the hair slot, and a name
                        // matching none leaves all four hidden.
                        if (name.Contains("Hair"))
                        {
                            img_Hair.gameObject.SetActive(true);
                            img_Hair.atlas = atlas;
                            img_Hair.spriteName = name;
                        }
                        else if(name.Contains("Hat"))
                        {
                            img_Hat.gameObject.SetActive(true);
                            img_Hat.atlas = atlas;
                            img_Hat.spriteName = name;
                        }
                        else if (name.Contains("Mustache"))
                        {
                            img_Mustache.gameObject.SetActive(true);
                            img_Mustache.atlas = atlas;
                            img_Mustache.spriteName = name;
                        }
                        else if (name.Contains("Glass"))
                        {
                            img_Glass.gameObject.SetActive(true);
                            img_Glass.atlas = atlas;
                            img_Glass.spriteName = name;
                        }

                        // An empty ApplyEtc hides every slot again, even the one just filled.
                        if(DataManager.GetData.commonInfo.ApplyEtc.Equals(string.Empty))
                        {
                            img_Hair.gameObject.SetActive(false);
                            img_Hat.gameObject.SetActive(false);
                            img_Mustache.gameObject.SetActive(false);
                            img_Glass.gameObject.SetActive(false);
                        }
                    }
                }
                break;
        }
    }
}
