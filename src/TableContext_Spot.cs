/// <summary>
/// The spot ad table; no column is read.
/// </summary>
[System.Serializable]
public class TableContext_Spot
{
}
