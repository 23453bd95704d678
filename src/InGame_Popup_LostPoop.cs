using UnityEngine;

/// <summary>
/// The save offer after a failed round with 10 or more food: a watched rewarded video keeps the
/// food, giving up loses it. Either way the result follows.
/// </summary>
public class InGame_Popup_LostPoop : UIMaster
{
    public void OnClickButton_Save()
    {
        ADManager2.Instance.ViewVideo((bool isSuccess) =>
        {
            if (!isSuccess)
                DataManager.GetData.commonInfo.UpdateCityFood(0);
            ViewResult();
        });
    }

    public void OnClickButton_GiveUp()
    {
        DataManager.GetData.commonInfo.UpdateCityFood(0);
        ViewResult();
    }

    void ViewResult()
    {
        NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.InGame_Popup_LostPoop);
        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Result);
    }
}
