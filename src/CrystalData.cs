/// <summary>
/// A crystal the player owns; Equipped is 1 while it sits in a slot.
/// </summary>
public class CrystalData
{
    public int CrystalID;
    public int Equipped;
}
