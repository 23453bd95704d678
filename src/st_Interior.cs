/// <summary>
/// One interior slot entry. A struct, so List.Find gives a default with a null Node when nothing
/// matches.
/// </summary>
public struct st_Interior
{
    public TableContext_Mission.Reward_Node Node;
    public bool have;
    public int SortID;
}
