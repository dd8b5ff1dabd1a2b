using UnityEngine;

/// <summary>
/// The shop's coin and gem labels; they show the saved balances when the shop opens.
/// </summary>
public class MoneyBar : MonoBehaviour
{
    public SpriteText Coin;
    public SpriteText Stone;

    void Start()
    {
        SetCoinNum(ShopData.Instance.GetCoin().ToString());
        SetStoneNum(ShopData.Instance.GetStone().ToString());
    }

    public void SetCoinNum(string num)
    {
        Coin.Text = num;
    }

    public void SetStoneNum(string num)
    {
        Stone.Text = num;
    }
}
