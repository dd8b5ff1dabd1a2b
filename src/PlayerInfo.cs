/*
 * Shows the player's EXP against the next-level EXP, HP, ATK and SP from ShopData in four sprite
 * texts, filled at Start and whenever UpdateData is called.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
    public SpriteText Exp;
    public SpriteText Hp;
    public SpriteText Damage;
    public SpriteText Sp;

    void Start()
    {
        UpdateData();
    }

    public void UpdateData()
    {
        var playerInfo = ShopData.Instance.GetPlayerInfo();
        Exp.Text = "EXP : " + playerInfo.EXP + "/" + playerInfo.UpgradEXP;
        Hp.Text = "HP : " + playerInfo.HP;
        Damage.Text = "ATK : " + playerInfo.Damage;
        Sp.Text = "SP : " + playerInfo.SP;
    }

    public static void UpdatePlayerInfo()
    {
        // Static refresh for callers without a reference; needs an active object named PlayerInfo
        // carrying this component.
        GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>().UpdateData();
    }
}
