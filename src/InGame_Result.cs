using UnityEngine;

/// <summary>
/// The result window a round opens; coins and happy points fly to its gold icon and level label.
/// It shows the level, the round's score and the best; its close button takes the player back to
/// the lobby.
/// </summary>
public class InGame_Result : UIMaster
{
    public static InGame_Result inst;

    public Transform sprite_gold;
    public UILabel Label_Lv;
    public UILabel Label_Score, Label_BestScore;

    public override void Awake()
    {
        base.Awake();
        inst = this;
    }

    void OnEnable()
    {
        // The level as the lobby shows it: the position index plus one.
        Label_Lv.text = (DataManager.GetData.commonInfo.CurPositionIndex + 1).ToString();
        Label_Score.text = DataManager.GetData.commonInfo.GetLastScore().ToString("#,0");
        Label_BestScore.text = DataManager.GetData.commonInfo.highScore.ToString("#,0");

        // A cleared round earned a happy point: it flies to the level label.
        if (DataManager.GetData.commonInfo.isVictory)
            NGUITools.AddChild(gameObject, Resources.Load("Prefabs/EffectHappyPoint") as GameObject);
    }

    public void OnClickButton_Close()
    {
        NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.InGame_Result);
    }
}
