/*
 * Shows one city category's stage slot: a building sprite taken from the category table, plus a
 * closet button whose state follows the category's cloth reward. SetUI resets every indicator and
 * rebuilds it from table and save data, so CategoryIndex must be set before it runs. While the
 * slot is enabled it listens for Unlock_Category. A matching index hides the closet, starts the
 * fire effect and, half a second later, sends Unlock_City for the current city.
 */
using System.Collections;
using UnityEngine;

public class Grid_Stage : GameEventHandler
{
    public GameObject Button_Closet; //옷장
    public GameObject img_Lock;
    public GameObject img_New;

    public GameObject FX_Fire;
    public GameObject img_Building;

    public UISprite img_Dress;

    public UISprite img_button_Background;

    /// <summary>
    /// Category this slot shows. It is matched against the table row index and the Unlock_Category
    /// payload.
    /// </summary>
    public int CategoryIndex;
    public GameObject particle;
    /// <summary>
    /// Filled by SetUI and read by the click handler for the popup's icon name, so SetUI must run
    /// before a click.
    /// </summary>
    private TableContext_Cloth.Cloth_Node ClothData;

    private void OnEnable()
    {
        // Registering in OnEnable and unregistering in OnDisable means events arrive only while
        // the slot is active.
        RegisterGameEvent(GameEventType.Unlock_Category);
        RegisterGameEvent(GameEventType.ChangeCity);
    }

    private void OnDisable()
    {
        UnregisterGameEvent();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.Unlock_Category:
                {
                    int categoryIndex = ge.ReadInt();
                    // Every slot gets the event, and only the one whose index matches reacts.
                    if (categoryIndex == CategoryIndex)
                    {
                        Button_Closet.SetActive(false);
                        FX_Fire.SetActive(true);
                        StartCoroutine(Unlock_Stage());
                    }
                }
                break;

            case GameEventType.ChangeCity:

                break;
        }
    }

    public void SetUI()
    {
        // Every indicator is switched off first, so a repeated call keeps no state from an earlier
        // one.
        FX_Fire.SetActive(false);
        Button_Closet.SetActive(false);
        img_Lock.SetActive(false);
        img_New.SetActive(false);
        var city_cate = MonoSingleton<TableManager>.Instance.city_category_table;
        string path = city_cate.city_category.Find(
            delegate (TableContext_City_Category.City_Category_Node item)
            {
                return item.index == CategoryIndex;
            }
            ).atlas;
        string imagename = city_cate.city_category.Find(
            delegate (TableContext_City_Category.City_Category_Node item)
            {
                return item.index == CategoryIndex;
            }
            ).image;

        UIAtlas atlas = MonoSingleton<SkinController>.Instance.LoadAtlas(path);

        img_Building.GetComponent<UISprite>().atlas = atlas;
        img_Building.GetComponent<UISprite>().spriteName = imagename;

        ClothData = DataManager.GetData.commonInfo.GET_ClothData(CategoryIndex);
        // The cloth can be obtained now, so the button shows with the New marker.
        if (DataManager.GetData.commonInfo.CHECK_GET_Cloth(CategoryIndex))
        {
            img_Dress.spriteName = ClothData.icon_name;
            Button_Closet.SetActive(true);
            img_New.SetActive(true);
        }
        else
        {
            if (ClothData != null)
            {
                img_Dress.spriteName = ClothData.icon_name;
                Button_Closet.SetActive(true);
                //구매했으면
                if (DataManager.GetData.commonInfo.haveClothList.Find(item => item.skin_index == ClothData.skin_index) != null)
                {
                    Button_Closet.GetComponent<BoxCollider>().enabled = false;
                    img_button_Background.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    img_New.SetActive(false);
                }
                else
                {
                    // Not owned and not yet obtainable, so the lock is shown.
                    img_Lock.SetActive(true);
                }
            }
            else
            {
                // This category has no cloth, so there is no closet button.
                Button_Closet.SetActive(false);
            }
        }
    }

    public void OnClickButton_BuyCloth()
    {
        // Uses the same check as SetUI, so only a slot showing New opens the buy-dress popup.
        if (DataManager.GetData.commonInfo.CHECK_GET_Cloth(CategoryIndex))
        {
            InGame_Popup_ImportCall.UseOK = false;
            NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Popup_ImportCall);
            NJUtil.SendGameEvent(GameEventType.ChangePOPUP, null, ImportantCallType.BUY_DRESS, ClothData.icon_name);
        }
        else
        {
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "fail_001");
        }
    }

    private IEnumerator Unlock_Stage()
    {
        // Unlock_City goes out 0.5 seconds after the fire effect starts.
        yield return new WaitForSeconds(0.5f);
        NJUtil.SendGameEvent(GameEventType.Unlock_City, null, DataManager.GetData.commonInfo.curcityIndex);
    }

    public void EventFirework()
    {
        // Turns on the fire and the particle without touching the closet button or sending any
        // event.
        FX_Fire.SetActive(true);
        particle.SetActive(true);
    }
}
