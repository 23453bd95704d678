/*
 * Scene controller that resets the NPC, equipped skin and costume on enable, and plays a
 * box-opening sound after 2.8 s of play time. GameEnd returns the animator to its idle state.
 * Change_Player picks one of two player objects by closet icon name and forwards a dress skin
 * change. Open_RewardBox stops the animator and hides the buy-skin button.
 */
using UnityEngine;
using Neon;

public class Toilet : GameEventHandler
{

    public Animator ToiletAni;
    public GameObject NPC;
    public GameObject Player1;
    public GameObject Player2;
    public GameObject Button_BuySkin;
    public GameObject CostumeObject;

    private int time;

    void Awake()
    {
        RegisterGameEvent(GameEventType.Change_Player);
        RegisterGameEvent(GameEventType.GameEnd);
        RegisterGameEvent(GameEventType.Open_RewardBox);
    }

    void OnEnable()
    {
        // With no CostumeObject assigned, none of the enable setup runs, including the NPC and the
        // sound.
        if(CostumeObject == null)
        {
            return;
        }

        NPC.SetActive(true);

        DataManager.GetData.commonInfo.ApplyEquipSkin();
        
        time = 0;

        // A costume count above zero shows the costume object; zero or less hides it.
        if (DataManager.GetData.commonInfo.Get_CityCostume() > 0)
        {
            CostumeObject.SetActive(true);
        }
        else
        {
            CostumeObject.SetActive(false);
        }

        // Untitled, so each enable schedules its own sound even while an earlier one is still
        // waiting.
        MDelay.Begin(this.gameObject, 2.8f, () =>
        {
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "Box_Open");
        });
    }

    void OnDisable()
    {

    }

    public override void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        if (ge.event_type == GameEventType.GameEnd)
        {
            // A zero transition time switches to idle at once instead of blending.
            ToiletAni.CrossFadeInFixedTime("ingame_toilet_idle", 0);
        }

        if(ge.event_type == GameEventType.Change_Player)
        {
            string number = ge.ReadString();

            // Same list as SpinePlayer's, plus one more name; any other name shows the first
            // player.
            if (number.Equals("Icon_Shop_Closet_003") || number.Equals("Icon_Shop_Closet_005") || number.Equals("Icon_Shop_Closet_001") || number.Equals("Icon_Shop_Closet_004") || number.Equals("Icon_Shop_Closet_006") || number.Equals("Icon_Shop_Closet_012"))
            {
                Player2.SetActive(true);
                Player1.SetActive(false);
            }
            else
            {
                Player2.SetActive(false);
                Player1.SetActive(true);
            }

            NJUtil.SendGameEvent(GameEventType.Change_Skin, null, PlayerSkinType.DRESS, SkinAtlasName.Icon_Shop_03, number);
        }

        if(ge.event_type == GameEventType.Open_RewardBox)
        {
           // Stops the toilet Animator from updating.
           ToiletAni.enabled = false;
           Button_BuySkin.SetActive(false);
        }

    }
}
