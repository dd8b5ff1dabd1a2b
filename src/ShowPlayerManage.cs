using UnityEngine;

/// <summary>
/// The shop's player models, one per weapon style (sword, long blade, two hands), of which
/// CurrentModel is the one shown.
/// </summary>
public class ShowPlayerManage : MonoBehaviour
{
    public ChangeWeapon[] Weapons;
    public ChangeWeapon CurrentModel;

    public void SetPlayerVisible(bool visible)
    {
        if (CurrentModel != null)
        {
            CurrentModel.gameObject.SetActive(visible);
        }
    }
}
