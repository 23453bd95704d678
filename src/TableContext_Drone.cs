/// <summary>
/// The drone ad table; no column is read.
/// </summary>
[System.Serializable]
public class TableContext_Drone
{
}
