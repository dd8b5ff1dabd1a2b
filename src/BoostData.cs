/// <summary>
/// A boost the player has bought, with how many times it has been used.
/// </summary>
public class BoostData
{
    public int ID;
    public int BuyCount;
}
