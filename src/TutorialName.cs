/// <summary>
/// Tutorials shown once; ShopData.IsFirstOpen stores one key per name.
/// </summary>
public enum TutorialName
{
    FirstShop,
    FirstSkill,
    FirstGun,
    FirstAccessory,
    FirstPowerUp,
}
