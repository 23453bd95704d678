using UnityEngine;

/// <summary>
/// City map state: whether a popup is open over the map and whether an ad alarm was offered. It sits
/// on the map, and each time the map opens its spots take the cities in table order.
/// </summary>
public class StageManager : MonoSingleton<StageManager>
{
    public bool isPopup;
    public bool isAlarm;

    void OnEnable()
    {
        Grid_Spot[] spots = GetComponentsInChildren<Grid_Spot>();
        for (int i = 0; i < spots.Length; i++)
        {
            spots[i].cityindex = MonoSingleton<TableManager>.Instance.city_table.city[i].city_index;
            spots[i].SetUI();
        }
        foreach (Grid_Stage stage in GetComponentsInChildren<Grid_Stage>())
            stage.SetUI();
        // The ad offer's timer and the welcome gold wait while the map is up; a move clears it.
        EventSingleton<GameManager>.Instance.isStage = true;
    }
}
