/*
 * On each Change_Player event, shows the second player object for a fixed set of closet icon names
 * and the first for any other name. It then forwards the name as a dress skin change from the
 * Icon_Shop_03 atlas. Registration is made in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class SpinePlayer : GameEventHandler
{
    public GameObject Player1;
    public GameObject Player2;

	void Awake ()
    {
        RegisterGameEvent(GameEventType.Change_Player);
    }

    void OnEnable()
    {
      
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
		if (ge.event_type == GameEventType.Change_Player)
		{
            string number = ge.ReadString();

            // Equals on strings is case-sensitive, so any name not exactly in this list, even one
            // differing only in case, falls to the first player.
            if (number.Equals("Icon_Shop_Closet_003") || number.Equals("Icon_Shop_Closet_005") || number.Equals("Icon_Shop_Closet_001") || number.Equals("Icon_Shop_Closet_004") || number.Equals("Icon_Shop_Closet_006"))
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
    }
}
