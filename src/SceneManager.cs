using UnityEngine;

/// <summary>
/// The battle scene's manager. On waking it starts a fresh battle: the player is not dead yet,
/// the money counter shows "0", the sound and music settings come from the shop's, and the
/// crystals equipped in the shop set the player's crystal flags (before the player's Start reads
/// them).
/// </summary>
public class SceneManager : MonoBehaviour
{
    public bool _enableSFX = true;
    public SpriteText moneyValue;

    private static SceneManager _instance;

    public static SceneManager Instance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
        GameGlobal.isPlayerDied = false;
        moneyValue.Text = "0";
        _enableSFX = ShopData.Instance.IsSoundOn();
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.EnableBGM = ShopData.Instance.IsMusicOn();
        }
        PlayerLogicManager player = PlayerLogicManager.Instance();
        foreach (CrystalData crystal in ShopData.Instance.GetMyCrystalList())
        {
            if (crystal.Equipped == 1)
            {
                player.hasRecoveryHealthcrystal |= crystal.CrystalID == 1;
                player.hasRecoveryEnergycrystal |= crystal.CrystalID == 2;
                player.hasLowerSPcrystal |= crystal.CrystalID == 3;
                player.hasIncreaseDamagecrystal |= crystal.CrystalID == 4;
                player.hasIncreaseHealthcrystal |= crystal.CrystalID == 5;
            }
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
