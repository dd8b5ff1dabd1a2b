using UnityEngine;

/// <summary>
/// One shop model: the player with the hands that hold the weapon and gun models.
/// </summary>
public class ChangeWeapon : MonoBehaviour
{
    public GameObject Player;
    public GameObject PlayerHand;
    public GameObject PlayerLeftHand;
    public GameObject PlayerGunHand;
    public GameObject PlayerGunLeftHand;
    public GameObject DefaultGun;
    public GameObject Weapon;
    public GameObject Gun;
    /// <summary>
    /// The PlayerShow message that plays this style's show: Sword_Show, Blade_Show or Twohands_Show.
    /// </summary>
    public string ShowMessage = "Sword_Show";

    public void WeaponShow(bool show)
    {
        if (Weapon != null)
        {
            Weapon.SetActive(show);
        }
    }

    public void ShowPlayer()
    {
        WeaponShow(true);
        Player.animation.Stop();
        Player.SendMessage(ShowMessage);
    }

    /// <summary>
    /// Shows the model (the one of gunType: 1 handguns, 2 rifle, 3 special) with its gun; Gun is the one in hand.
    /// </summary>
    public void ShowGun(int gunType)
    {
        gameObject.SetActive(true);
        Gun = null;
        foreach (Transform t in PlayerGunHand.transform)
        {
            if (t.gameObject.activeSelf)
            {
                Gun = t.gameObject;
            }
        }
        Player.animation.Stop();
        Player.SendMessage(ShowMessage);
    }
}
