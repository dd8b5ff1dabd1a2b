/// <summary>
/// Kinds of power-up in the shop: consumable bars, boosts and suits.
/// </summary>
public enum PowerupCategory
{
    CONSUMABLE,
    BOOST,
    SUIT,
}
