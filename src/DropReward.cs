/// <summary>
/// One reward: an item and how many of it.
/// </summary>
public class DropReward
{
    public int ItemId;
    public int Count;

    public DropReward(int itemId, int count)
    {
        ItemId = itemId;
        Count = count;
    }
}
