/// <summary>
/// One item of the power-ups list: a bar, a boost or a suit (see PowerupCategory).
/// </summary>
public class PowerupData
{
    public int ID;
    public string Name;
    public int PowerupType;
    public int CoinPrice;
    public int StonePrice;
    public int BuyLimit;
    public int UnlockLevel;
    public string DesRow1;
    public string DesRow2;
}
