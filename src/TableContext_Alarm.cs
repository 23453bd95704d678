using System.Collections.Generic;

/// <summary>
/// The ad buffs offered on the city map, one row per buff.
/// </summary>
[System.Serializable]
public class TableContext_Alarm
{
    public class Alarm_Node
    {
        public AlarmAdsName alarm_name;
    }

    public List<Alarm_Node> alarm_list = new List<Alarm_Node>();
}
