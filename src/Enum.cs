/// <summary>
/// Enumerations for shop categories, item kinds, gates and load state; GunType and WeaponType start
/// at 1, so their default value 0 matches no named member.
/// </summary>
public enum AccessoryType
{ 
    Crystal,
    Slot,
    Skin,
}

public enum GunType
{
    Handgun = 1,
    Rife,    
    Special,
}

public enum DataState
{ 
    Unloaded,    
    Loaded,
}

public enum PowerupType
{
    Bar,
    Boost,
    Skin,
}

public enum GateItem
{ 
    CrystalBase,
    L9Planet,
    BlamaFort, 
    AlienLair,
}

public enum WeaponType
{
    Sword = 1,
    Blade,
    Glove,
}

public enum ShopItem
{ 
    Weapons,
    Guns,
    Accessory,
    PowerUps,
    Bank,
}
