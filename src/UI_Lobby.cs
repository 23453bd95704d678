using UnityEngine;

/// <summary>
/// The lobby screen: the gold icon coins fly to, and the buttons the skin and food hints point at.
/// </summary>
public class UI_Lobby : UIMaster
{
    public static UI_Lobby inst;

    public Transform sprite_gold;
    public GameObject Button_Food;
    public GameObject uiSkinNeed, uiSkinStage, uiSkinBox;

    public override void Awake()
    {
        base.Awake();
        inst = this;

        RegisterGameEvent(GameEventType.Gold_Effect);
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
    }
}
