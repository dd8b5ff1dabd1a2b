/// <summary>
/// The player's stats for the current level, with the boosts bought in the shop.
/// </summary>
public class PlayerData
{
    public int HP;
    public int SP;
    public int EXP;
    public int UpgradEXP;
    public int Damage;
}
