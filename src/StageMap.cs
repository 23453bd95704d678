using UnityEngine;

/// <summary>
/// The city map window. Each time it opens, its spots take the cities in table order and are redrawn
/// with its stages, and the ad offer's timer and the welcome gold wait while it is up (a move clears
/// isStage).
/// </summary>
public class StageMap : UIMaster
{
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
        EventSingleton<GameManager>.Instance.isStage = true;
    }
}
