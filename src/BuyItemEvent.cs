using UnityEngine;

/// <summary>
/// One item of a shop list. Its buy button buys, equips or uses the item, by the list shown
/// ("SelectedTab": 0 weapons, 1 guns, 2 crystals, 3 power-ups) and the button's text key, then
/// the list is made again from the saved game.
/// </summary>
public class BuyItemEvent : MonoBehaviour
{
    public UIButton btnBuy;
    public SpriteText LblBuy;
    public string IndexName;
    public GameObject ItemPic;
    public SpriteText ItemName;
    public SpriteText ItemDes;
    public SpriteText ItemPrice;
    public TextHandler textHandler;
    public SpriteText LblMaxCount;
    public SpriteText LblCount;
    public SpriteText LblDamage;
    public SpriteText LblDamageNum;
    public int unlockLevel;
    public GameObject ImgLock;
    public GameObject ImgNew;
    public GameObject ImgMoney;
    public GameObject ImgStone;
    public GameObject eq;
    public GameObject own;
    public int powerupType;
    public int accessoryType;

    private static readonly string[] ListMethods = { "Weapons", "Guns", "Crystal", "PowerUps" };
    private static readonly string[] BarMethods = { "BuyHealthBar", "BuyEnergyBar", "BuyPowerBar" };

    /// <summary>
    /// 0: the item for sale (Buy button, not owned or equipped); the crystal slot shows the slots
    /// owned, or "Max" (sold out) when every slot is bought.
    /// </summary>
    public void Switch(int state)
    {
        if (state == 0)
        {
            SetBtnText("BTN_BUY");
            btnBuy.gameObject.SetActive(true);
            eq.SetActive(false);
            own.SetActive(false);
            if (accessoryType == (int)AccessoryType.Slot)
            {
                int slots = ShopData.Instance.GetAccessorySlotCount();
                LblCount.Text = slots >= ShopData.MaxSlots ? "Max" : "Own:" + slots;
                if (slots >= ShopData.MaxSlots)
                {
                    SetBtnText("BTN_SOLD_OUT");
                }
            }
        }
    }

    public void SetBtnText(string key)
    {
        LblBuy.Text = Language.Get(key);
        LblBuy.textId = key;
    }

    /// <summary>
    /// Hides the price: nothing more to pay for.
    /// </summary>
    public void MaxHide()
    {
        ItemPrice.gameObject.SetActive(false);
        ImgMoney.SetActive(false);
        ImgStone.SetActive(false);
        LblMaxCount.gameObject.SetActive(false);
    }

    /// <summary>
    /// The game was shared: the suit it gives is the player's.
    /// </summary>
    public void ShareCompleteHandler()
    {
        ShopInit.Instance.BuySkin(name);
        Reload(3);
    }

    void ClickBUY()
    {
        ShopInit shop = ShopInit.Instance;
        int tab = PlayerPrefs.GetInt("SelectedTab");
        shop.SoundShopTap.Play();
        switch (LblBuy.textId)
        {
            case "BTN_SOLD_OUT":
                return;
            case "BTN_SHARE":
                ClickOnMe.Instance.ShareCompleteHandler(name);
                return;
            case "BTN_USE":
                shop.UpPower(name);
                Reload(tab);
                return;
            case "BTN_EQUIP":
                Equip(shop, tab);
                Reload(tab);
                return;
        }
        if (tab == 3 && powerupType == (int)PowerupCategory.CONSUMABLE)
        {
            ClickOnMe.Instance.gameObject.SendMessage(BarMethods[int.Parse(name) - 1]);
            Reload(tab);
            return;
        }
        if (unlockLevel > shop.MaxGate || !Pay(shop))
        {
            return;
        }
        shop.SoundBuy.Play();
        switch (tab)
        {
            case 0:
                shop.BuyWeapon(name);
                break;
            case 1:
                shop.BuyGun(name);
                break;
            case 2:
                shop.BuyCrystal(name);
                break;
            case 3:
                if (powerupType == (int)PowerupCategory.BOOST)
                {
                    shop.BuyPowerup(name);
                }
                else
                {
                    shop.BuySkin(name);
                }
                break;
        }
        Reload(tab);
    }

    /// <summary>
    /// The crystal slot: one more slot, up to ShopData.MaxSlots.
    /// </summary>
    void ClickConsumeBUY()
    {
        ShopInit shop = ShopInit.Instance;
        shop.SoundShopTap.Play();
        if (ShopData.Instance.GetAccessorySlotCount() < ShopData.MaxSlots && Pay(shop))
        {
            shop.SoundBuy.Play();
            shop.BuyOnceAccessorySlot();
            Reload(2);
        }
    }

    /// <summary>
    /// Pays the price shown, in gems when the gem mark shows, else in coins; a price hidden is free.
    /// Short of money, the tip offers to try the item on when it can be worn: a weapon, gun or suit.
    /// </summary>
    private bool Pay(ShopInit shop)
    {
        if (!ItemPrice.gameObject.activeSelf)
        {
            return true;
        }
        int price = int.Parse(ItemPrice.Text);
        int tab = PlayerPrefs.GetInt("SelectedTab");
        BuyItemEvent tryOn = tab < 2 || tab == 3 && powerupType == (int)PowerupCategory.SUIT ? this : null;
        return ImgStone.activeSelf ? shop.ConsumeStone(price, tryOn) : shop.ConsumeCoin(price, tryOn);
    }

    private void Equip(ShopInit shop, int tab)
    {
        switch (tab)
        {
            case 0:
                shop.SoundWeapnOn.Play();
                shop.SetWeaponInHand(name, IndexName, (int)btnBuy.data);
                break;
            case 1:
                shop.SoundGunOn.Play();
                shop.SetGunInHand(name, IndexName, (int)btnBuy.data);
                break;
            case 2:
                shop.SoundCrystalOn.Play();
                shop.SetCrystalInHand(name);
                break;
            case 3:
                shop.SoundAccessoryOn.Play();
                shop.SetSkin(name);
                break;
        }
        PlayerInfo.UpdatePlayerInfo();
    }

    /// <summary>
    /// Makes the list shown again from the saved game.
    /// </summary>
    private static void Reload(int tab)
    {
        ClickOnMe click = ClickOnMe.Instance;
        click.LoadedCart[tab] = 0;
        click.gameObject.SendMessage(ListMethods[tab]);
    }
}
