/// <summary>
/// One item of the crystal list: a crystal or a crystal slot (AccessoryType).
/// </summary>
public class AccessoryData
{
    public int ID;
    public string Name;
    public int AccessoryType;
    public int CoinPrice;
    public int StonePrice;
    public string Description;
}
