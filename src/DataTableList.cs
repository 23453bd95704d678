/// <summary>
/// One member per data table; a member's name is its assetname in the asset list.
/// </summary>
public enum DataTableList
{
    DT_Achievement_xlsx,
    DT_Ads_Alarm_xlsx,
    DT_Ads_Drone_xlsx,
    DT_Ads_Reward_xlsx,
    DT_Ads_Spot_xlsx,
    DT_Caption_xlsx,
    DT_City_Category_xlsx,
    DT_City_xlsx,
    DT_Cloth_xlsx,
    DT_Games_xlsx,
    DT_Item_xlsx,
    DT_Mission_xlsx,
    DT_NB_Datas_xlsx,
    DT_Position_xlsx,
    DT_Shop_xlsx,
    DT_Sound_xlsx,
    DT_Timing_xlsx,
}
