/*
 * Runs the shop scene's menu. It picks the opening panel from the "GoShop" preference, keeps the
 * music and sound toggles and the three bar counters in step with ShopData, grants the daily
 * sign-in reward and fills the scroll lists of shop items. Tab and button handlers go through
 * GoPanel, which records the shown panel in SelectedTab, and through SetItemList, which builds a
 * list once per item type and marks it in LoadedCart so later visits reuse it. SetItemList hands
 * power-ups and accessories to SetPowerupList and SetAccessoryList, and every builder lays out two
 * items per container. Purchases with real money go through ShopData.MoneyPurchase, with a product
 * ID chosen by the tip, the bank list or the bag buttons.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ClickOnMe : MonoBehaviour
{
    public GameObject FloorList;
    public GameObject Panel1;
    public UIScrollList Buylist;
    public GameObject BuyWeaponItemPrefab;
    public GameObject BuyItemPrefab;
    public GameObject BuyConsumableItemPrefab;
    public GameObject BuyOnceConsumableItemPrefab;
    public GameObject MoenyItemBuyClickPrefab;
    public GameObject BuyCrystalItemPrefab;
    public GameObject LanguageList;
    /// <summary>
    /// Scroll lists indexed by ShopItem value, with ShopTabButtons as the matching tab buttons in
    /// the same order. SetItemList points Buylist at one of these lists.
    /// </summary>
    public UIScrollList[] Tab;
    public UIPanelTab[] ShopTabButtons;
    public SpriteText LblMusic;
    public SpriteText LblSound;
    public GameObject BackMusic;
    public GameObject BackSound;
    public SpriteText LblHealthBar;
    public SpriteText LblPowerBar;
    public SpriteText LblEnergyBar;
    public UIPanelManager UIPanelManager;
    /// <summary>
    /// One flag per ShopItem value. A 1 means that type's list has already been built into its tab,
    /// so SetItemList only shows it again. The bar purchases reset the PowerUps entry to 0, so the
    /// owned counts are rebuilt on the next visit.
    /// </summary>
    public int[] LoadedCart = new int[5];
    /// <summary>
    /// Indexed by ShopItem value. The entries at index 3 and 4 are 1, and they send SetItemList to
    /// the bank or consumable prefab instead of the weapon or plain item prefab.
    /// </summary>
    public int[] IsConsumableItem = { 0, 0, 0, 1, 1 };
    public UIButton Tip;
    public GameObject healthboost;
    public GameObject energyboost;
    public GameObject powerboost;
    public GameObject Controller;
    public GameObject newPlayerPanel;
    public GameObject discountPanel;
    public GameObject btnDiscount;
    public GameObject btnShopNewPlayer;
    public GameObject btnShopDiscount;
    public GameObject tipNotice;
    /// <summary>
    /// True when the scene was entered with "GoShop" set to 3. In that case Start keeps the shop
    /// tutorial marker hidden.
    /// </summary>
    private bool IsGameGateList;
    /// <summary>
    /// Row of the power-up with ID 12, kept so ShareCompleteHandler can tell it that a share
    /// finished. It is set only while SetPowerupList builds a list that holds that ID.
    /// </summary>
    private BuyItemEvent shareSuit12;

    public GameObject tryOnButton;
    /// <summary>
    /// Product ID picked by the last GenerateTipText call and bought by TipBuyYes. The tip must
    /// therefore be shown before its buy button is used.
    /// </summary>
    private string currentPurchaseItem;
    private static ClickOnMe clickevent;
    public GameObject FirstShop;
    public GameObject FirstSkill;
    public GameObject FirstGun;
    public GameObject FirstAccessory;
    public GameObject FirstPowerUp;
    /// <summary>
    /// Name of the tab last shown, such as "Tab2". GoPanel skips its work when asked for this same
    /// name, and Clicked overwrites it with the name of the focused button.
    /// </summary>
    private string SelectedTab;

    public GameObject Today;

    /// <summary>
    /// Looks up the component on the scene object named "ClickEvent" the first time it is read,
    /// then caches it. OnDestroy clears the cache, so a reloaded scene looks the object up again
    /// instead of returning the destroyed one.
    /// </summary>
    public static ClickOnMe Instance
    {
        get
        {
            if (clickevent == null)
            {
                lock (typeof(ClickOnMe))
                {
                    if (clickevent == null)
                    {
                        clickevent = GameObject.Find("ClickEvent").GetComponent<ClickOnMe>();
                    }
                }
            }
            return clickevent;
        }
    }

    void OnDestroy()
    {
        clickevent = null;
    }

    // Use this for initialization
    void Start()
    {
        GameGlobal.currentSceneName = "Shop";
        // Marks the first launch in the "FirstOpen" preference once GameGlobal reports it.
        if (GameGlobal.IsFirstOpen())
        {
            PlayerPrefs.SetInt("FirstOpen", 1);
        }

        // A "GoShop" value of 3 means the scene was opened to show the gate list. The same value
        // is read again below to open that list.
        if (PlayerPrefs.GetInt("GoShop") == 3)
        {
            IsGameGateList = true;
        }
        else
        {
            IsGameGateList = false;
        }
        Panel1 = GameObject.Find("Panel1");
        UIPanelManager = GameObject.Find("PanelList").GetComponent<UIPanelManager>();
        // The music and sound labels start from the saved setting. Whether BackMusic or BackSound
        // is active is what Music and Sound later read as the current state.
        if (!ShopData.Instance.IsMusicOn())
        {
            BackMusic.gameObject.SetActive(false);
            LblMusic.Text = Language.Get("SET_MUSIC_OFF");
			LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_OFF");
        }
        else
        {
            BackMusic.gameObject.SetActive(true);
            LblMusic.Text = Language.Get("SET_MUSIC_ON");
			LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_ON");
        }
        if (!ShopData.Instance.IsSoundOn())
        {
            BackSound.gameObject.SetActive(false);
            LblSound.Text = Language.Get("SET_SOUND_OFF");
			LblSound.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_SOUND_OFF");
        }
        else
        {
            BackSound.gameObject.SetActive(true);
            LblSound.Text = Language.Get("SET_SOUND_ON");
			LblSound.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_SOUND_ON");
        }
        // ReShowBar use to correct bars' count
        ReShowBar();

        // GoShop always runs first, so the weapons list is built and SelectedTab is "Tab2". The
        // branches below then switch away from it, which GoPanel allows because the names differ.
        GoShop();

        if (PlayerPrefs.HasKey("GoShop"))
        {
            // A value of 2 opens the skill panel and 3 opens the gate list. Any other stored value
            // stays on the weapons shop and may show its tutorial marker.
            if (PlayerPrefs.GetInt("GoShop") == 2)
            {
                GoSkill();
                if (SelectedTab == "Tab3" && ShopData.Instance.IsFirstOpen(TutorialName.FirstSkill))
                {
                    FirstSkill.gameObject.SetActive(true);
                }
            }
            else if (PlayerPrefs.GetInt("GoShop") == 3)
            {
                GoGate();
            }
            else
            {
                if (SelectedTab == "Tab2" && !IsGameGateList && ShopData.Instance.IsFirstOpen(TutorialName.FirstShop))
                {
                    FirstShop.gameObject.SetActive(true);
                }
            }

        }
        // Reset so the next entry into the scene starts on the shop, unless the value is set again
        // before then.
        PlayerPrefs.SetInt("GoShop", 0);

        // the day's first open counts one more day and shows its bonus
        if (PlayerPrefs.GetString("bonusday") != System.DateTime.Today.ToString("yyyy-MM-dd"))
        {
            // The date is stored as yyyy-MM-dd text, so a second entry on the same day finds it
            // equal and skips the bonus. The player model is hidden while the Today panel is up,
            // and HideToday shows it again.
            PlayerPrefs.SetString("bonusday", System.DateTime.Today.ToString("yyyy-MM-dd"));
            PlayerPrefs.SetInt("daycount", PlayerPrefs.GetInt("daycount") + 1);
            Today.SetActive(true);
            GameObject.FindWithTag("ShowPlayerMgr").GetComponent<ShowPlayerManage>().SetPlayerVisible(false);
        }

		// The discount hint shows on every entry for as long as the "DiscountBag" key is absent.
		if (!PlayerPrefs.HasKey("DiscountBag"))
		{
			// show new tip on discount bag
			tipNotice.SetActive(true);
		}
    }

    void GoGate()
    {
		// 如果玩家没有进去过gate，就默认将玩家跳转到第一个关卡
        if (!PlayerPrefs.HasKey("Scene"))
        {
            PlayerPrefs.SetInt("Scene", 1);
            PlayerPrefs.SetInt("Gate", 1);
        }
        // Switches to panel Tab5. ShowFloor then sets SelectedTab5 so that a later press on Tab1
        // is redirected by Clicked, and the challenge controller binds the floor view.
        GoPanel("Tab5");
        ShowFloor();
        ControllerChallege c=Controller.GetComponent<ControllerChallege>();
        c.FloorBind(true);
    }

    private void OpenNewPlayerBag()
    {
        newPlayerPanel.SetActive(true);
    }
    /// <summary>
    /// Passes a fixed product ID to ShopData.MoneyPurchase and leaves the panel open. The discount
    /// bag below works the same way with its own ID.
    /// </summary>
    private void PurchaseNewPlayerBag()
    {
        ShopData.Instance.MoneyPurchase("recommend_one");
    }
    private void CloseNewPlayerBag()
    {
        newPlayerPanel.SetActive(false);
    }
    private void OpenDiscountBag()
    {
        discountPanel.SetActive(true);
    }
    private void PurchaseDiscountBag()
    {
        ShopData.Instance.MoneyPurchase("recommend_two");
    }
    private void CloseDiscountBag()
    {
        discountPanel.SetActive(false);
    }
    /// <summary>
    /// Unlike CloseNewPlayerBag, this also hides the shop button that opens the bag.
    /// </summary>
    public void HideNewPlayerBag()
    {
        newPlayerPanel.SetActive(false);
        btnShopNewPlayer.SetActive(false);
    }

    /// <summary>
    /// Hides the discount panel and both buttons that open it.
    /// </summary>
    public void HideDiscountBag()
    {
        discountPanel.SetActive(false);
        btnDiscount.SetActive(false);
		btnShopDiscount.SetActive(false);
    }

    /// <summary>
    /// Copies the three bar counts from ShopData into their labels. It is called at start and after
    /// the daily bonus, which can add bars.
    /// </summary>
    void ReShowBar()
    {
        LblHealthBar.Text = ShopData.Instance.GetHealthBarNum().ToString();
        LblEnergyBar.Text = ShopData.Instance.GetEnergyBarNum().ToString();
        LblPowerBar.Text = ShopData.Instance.GetPowerBarNum().ToString();
    }

    /// <summary>
    /// Shows the top-up prompt for a shortfall of pricedif in the currency named by type. The
    /// try-on button is only turned on here; TipBuyYes and TipBuyNo turn it off.
    /// </summary>
    public void TipShow(string type, int pricedif, bool isShowTry)
    {
        Tip.gameObject.SetActive(true);

        if (isShowTry)
        {
            tryOnButton.SetActive(true);
        }

        SpriteText text= Tip.transform.Find("TipText").GetComponentInChildren<SpriteText>();
        text.Text = GenerateTipText(type, pricedif);
    }

    /// <summary>
    /// Picks the smallest pack whose amount is greater than the shortfall, stores its product ID in
    /// currentPurchaseItem and returns the prompt text with price and amount. Any type that is not
    /// exactly "COIN" is treated as gems.
    /// </summary>
    string GenerateTipText(string type, int pricedif)
    {
        string returnString = string.Empty;
        int price = 0;
        int coinAmount = 0;
        int gemAmount = 0;

        bool isCoin =string.Compare(type, "COIN")==0;
        if (isCoin)
        {
            // Example: a shortfall of 2500 coins fails the first test and passes pricedif < 4000,
            // giving the 4000-coin pack at price 3 with ID "packcoin_one". A shortfall of 100000
            // or more matches no branch, so price and amount stay 0 and currentPurchaseItem keeps
            // its earlier value.
            if (pricedif < 1000)
            {
                coinAmount = 1000;
                price = 1;
                currentPurchaseItem = "packcoin_zero";
            }
            else if (pricedif < 4000)
            {
                coinAmount = 4000;
                price = 3;
                currentPurchaseItem = "packcoin_one";
            }
            else if (pricedif < 8000)
            {
                coinAmount = 8000;
                price = 5;
                currentPurchaseItem = "packcoin_two";
            }
            else if (pricedif < 20000)
            {
                coinAmount = 20000;
                price = 10;
                currentPurchaseItem ="packcoin_three";
            }
            else if (pricedif < 50000)
            {
                coinAmount = 50000;
                price = 20;
                currentPurchaseItem="packcoin_four";
            }
            else if (pricedif < 100000)
            {
                coinAmount = 100000;
                price = 30;
                currentPurchaseItem = "packcoin_five";
            }
            returnString = string.Format("金币数量不足，花费 {0} 元购买 {1} 金币!", price, coinAmount);
        }
        else
        {
            // Gem tiers are one hundredth of the coin tiers. For example, a shortfall of 45 gems
            // gives the 80-gem pack at price 5, "packgem_two".
            if (pricedif < 10)
            {
                gemAmount = 10;
                price = 1;
                currentPurchaseItem = "packgem_zero";
            }
            else if (pricedif < 40)
            {
                gemAmount = 40;
                price = 3;
                currentPurchaseItem = "packgem_one";
            }
            else if (pricedif < 80)
            {
                gemAmount = 80;
                price = 5;
                currentPurchaseItem = "packgem_two";
            }
            else if (pricedif < 200)
            {
                gemAmount = 200;
                price = 10;
                currentPurchaseItem = "packgem_three";
            }
            else if (pricedif < 500)
            {
                gemAmount = 500;
                price = 20;
                currentPurchaseItem = "packgem_four";
            }
            else if (pricedif < 1000)
            {
                gemAmount = 1000;
                price = 30;
                currentPurchaseItem = "packgem_five";
            }
            returnString = string.Format("宝石数量不足，花费 {0} 元购买 {1} 宝石!", price, gemAmount);
        }
        return returnString;
    }

    /// <summary>
    /// Closes the prompt first, then buys whatever product ID the last GenerateTipText stored.
    /// </summary>
    public void TipBuyYes()
    {
        ShopInit.Instance.HideTryTip();
        tryOnButton.SetActive(false);
        Tip.gameObject.SetActive(false);

        Debug.Log("CurrentPurchaseItem: " + currentPurchaseItem);

        ShopData.Instance.MoneyPurchase(currentPurchaseItem);
    }

    public void TipBuyNo()
    {
        ShopInit.Instance.HideTryTip();
        tryOnButton.SetActive(false);
        Tip.gameObject.SetActive(false);
    }

    public void NewWeaponTip()
    {
        GoShop();
    }

    /// <summary>
    /// Shows panel Tab2, saves Weapons as the selected item type in the "SelectedTab" preference,
    /// and builds or re-shows the weapons list.
    /// </summary>
    public void GoShop()
    {
        GoPanel("Tab2");
        PlayerPrefs.SetInt("SelectedTab", (int)ShopItem.Weapons);
        SetItemList(ShopItem.Weapons);
    }

    public void GoSkill()
    {
        GoPanel("Tab3");
    }

    public void GoGame()
    {
        GoPanel("Tab1");
    }

    /// <summary>
    /// Only fills the bank list and does not switch panels, unlike ShowBank. Clicked calls it once
    /// Tab6 is already shown.
    /// </summary>
    public void GoBank()
    {
        SetItemList(ShopItem.Bank);
    }

    /// <summary>
    /// Does nothing when pname is already the recorded tab. Otherwise it dismisses the current
    /// panel, starts the named tab, sets it on and in state 0, and records it. Any change of panel
    /// made by other means must keep SelectedTab in step, or this early return skips a needed
    /// switch.
    /// </summary>
    void GoPanel(string pname)
    {

        if (SelectedTab == pname)
        {
            return;
        }

        UIPanelManager.Dismiss();
        UIPanelTab tab = GetTab(pname);
        tab.Start();
        tab.Value = true;
        tab.SetState(0);

        SetTab(pname);
    }
    /// <summary>
    /// Looks the tab up by child name under the "TabList" object on every call, rather than caching
    /// it. GetBuyTab does the same under "BuyTypeList".
    /// </summary>
    UIPanelTab GetTab(string pname)
    {
        return GameObject.Find("TabList").transform.FindChild(pname).GetComponent<UIPanelTab>();
    }

    UIPanelTab GetBuyTab(string pname)
    {
        return GameObject.Find("BuyTypeList").transform.FindChild(pname).GetComponent<UIPanelTab>();
    }

    /// <summary>
    /// Uses whether BackMusic is active as the current on/off state and flips it. It then tells
    /// ShopData and sets both the shown label text and the key held by the label's TextHandler.
    /// </summary>
    public void Music()
    {
        if (BackMusic.gameObject.activeSelf)
        {
            BackMusic.gameObject.SetActive(false);
            ShopData.Instance.CloseMusic();
            LblMusic.Text = Language.Get("SET_MUSIC_OFF");
			LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_OFF");
        }
        else
        {
            BackMusic.gameObject.SetActive(true);
            ShopData.Instance.OpenMusic();
            LblMusic.Text = Language.Get("SET_MUSIC_ON");
			LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_ON");
        }
    }

    /// <summary>
    /// The same toggle as Music, applied to sound. The tap sound is played only when sound is being
    /// turned on.
    /// </summary>
    public void Sound()
    {
        if (BackSound.gameObject.activeSelf)
        {
            BackSound.gameObject.SetActive(false);
            ShopData.Instance.CloseSound();
            LblSound.Text = Language.Get("SET_SOUND_OFF");
			LblSound.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_SOUND_OFF");
        }
        else
        {
            BackSound.gameObject.SetActive(true);
            ShopInit.Instance.SoundShopTap.Play();
            ShopData.Instance.OpenSound();
            LblSound.Text = Language.Get("SET_SOUND_ON");
			LblSound.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_SOUND_ON");
        }

    }

    public void SetLanguage()
    {
        LanguageList.SetActive(true);
    }


    /// <summary>
    /// Switches to panel Tab6 and fills it with the bank list.
    /// </summary>
    public void ShowBank()
    {
        GoPanel("Tab6");
        SetItemList(ShopItem.Bank);
    }

    /// <summary>
    /// Hides all five tutorial markers. The item-type handlers call it before showing their own
    /// marker.
    /// </summary>
    public void HideFirst()
    {
        FirstAccessory.SetActive(false);
        FirstGun.SetActive(false);
        FirstShop.SetActive(false);
        FirstSkill.SetActive(false);
        FirstPowerUp.SetActive(false);
    }

    /// <summary>
    /// Hides the tutorial markers and scrolls the current item list to position 0.8.
    /// </summary>
    public void ShareGame()
    {
        HideFirst();
        ClickOnMe.Instance.Buylist.ScrollPosition = 0.8f;
    }

    void SetTab(string pname)
    {
        SelectedTab = pname;
    }

    /// <summary>
    /// Handles a tab button press. The name of the focused UI object becomes SelectedTab, and then
    /// the matching tutorial marker or the bank list is shown.
    /// </summary>
    void Clicked()
    {
        HideFirst();
        ShopInit.Instance.HideTryTip();

        if (UIManager.instance.FocusGameObject != null)
        {
            SelectedTab = UIManager.instance.FocusGameObject.name;
            SetTab(SelectedTab);

            if (SelectedTab5 && SelectedTab == "Tab1")
            {
                // The floor view still shows, so GoPanel must not take Tab1 as the panel shown.
                SelectedTab = "Tab5";
                GoGame();
            }
            // The Tab1 redirect applies to one press only, because any press clears the floor
            // flag.
            SelectedTab5 = false;
        }

        // Tutorial markers show only while ShopData reports the matching tutorial as first-open.
        if (SelectedTab == "Tab3" && ShopData.Instance.IsFirstOpen(TutorialName.FirstSkill))
        {
            FirstSkill.gameObject.SetActive(true);
        }

        if (SelectedTab == "Tab2" && ShopData.Instance.IsFirstOpen(TutorialName.FirstShop))
        {
            FirstShop.gameObject.SetActive(true);
        }

        if (SelectedTab == "Tab6")
        {
            GoBank();
        }
    }

    /// <summary>
    /// Grants the reward for the stored day count. Days 1 to 7 each give a fixed reward; for
    /// example, day 4 adds 10 energy bars. Every day after the seventh gives 30 stones, and a count
    /// of 0 or below gives nothing.
    /// </summary>
    public void HideToday()
    {
        Today.SetActive(false);
        switch (PlayerPrefs.GetInt("daycount"))
        {
            case 1:
                ShopInit.Instance.BuyCoin(500);
                break;
            case 2:
                ShopData.Instance.AddOnceHealthBar(5);
                break;
            case 3:
                ShopInit.Instance.BuyCoin(1000);
                break;
            case 4:
                ShopData.Instance.AddOnceEnergyBar(10);
                break;
            case 5:
                ShopInit.Instance.BuyStone(20);
                break;
            case 6:
                ShopData.Instance.AddOncePowerBar(15);
                break;
            case 7:
                ShopInit.Instance.BuyCoin(5000);
                break;
        }

        if (PlayerPrefs.GetInt("daycount") > 7)
        {
            ShopInit.Instance.BuyStone(30);
        }
        // Refreshes the bar labels, since days 2, 4 and 6 add bars.
        ReShowBar();


        // Shows the player model again, after Start hid it when the Today panel opened.
        GameObject.FindWithTag("ShowPlayerMgr").GetComponent<ShowPlayerManage>().SetPlayerVisible(true);

        // 用户签到
        AnalyticsEventHandler.Instance.DailyBonus();
    }


    /// <summary>
    /// Set by ShowFloor while the floor view of Tab5 is up. Clicked reads it and clears it.
    /// </summary>
    bool SelectedTab5 = false;
    public void ShowFloor()
    {
        // Turns Tab5 on and puts Tab1 in state 0 directly, without GoPanel, so SelectedTab is not
        // changed here.
        GetTab("Tab5").Value = true;
        GetTab("Tab1").SetState(0);
        SelectedTab5 = true;
    }




    public int SelectW=0;






    /// <summary>
    /// Each item-type handler saves its ShopItem value in the "SelectedTab" preference before
    /// building the list. Guns, PowerUps and Crystal also show their tutorial marker while it is
    /// first-open.
    /// </summary>
    public void Weapons()
    {
        PlayerPrefs.SetInt("SelectedTab", (int)ShopItem.Weapons);
        SetItemList(ShopItem.Weapons);
    }

    
    public void Guns()
    {
        HideFirst();
        if (ShopData.Instance.IsFirstOpen(TutorialName.FirstGun))
        {
            FirstGun.gameObject.SetActive(true);
        }
        PlayerPrefs.SetInt("SelectedTab", (int)ShopItem.Guns);
        SetItemList(ShopItem.Guns);
    }
    public void PowerUps()
    {
        HideFirst();
        if (ShopData.Instance.IsFirstOpen(TutorialName.FirstPowerUp))
        {
            FirstPowerUp.gameObject.SetActive(true);
        }
        PlayerPrefs.SetInt("SelectedTab", (int)ShopItem.PowerUps);
        SetItemList(ShopItem.PowerUps);
    }
    public void Crystal()
    {
        HideFirst();
        if (ShopData.Instance.IsFirstOpen(TutorialName.FirstAccessory))
        {
            FirstAccessory.gameObject.SetActive(true);
        }
        PlayerPrefs.SetInt("SelectedTab", (int)ShopItem.Accessory);
        SetItemList(ShopItem.Accessory);
    }
    public void Bank()
    {
        HideFirst();
        PlayerPrefs.SetInt("SelectedTab", (int)ShopItem.Bank);
        SetItemList(ShopItem.Bank);
    }

    /// <summary>
    /// Buys one power bar for stones. The 99 cap is tested first, so no stones are charged at the
    /// cap, and the bar is added only when ConsumeStone returns true. The PowerUps list flag is
    /// then cleared so its owned counts are rebuilt.
    /// </summary>
    void BuyPowerBar()
    {
        if (ShopData.Instance.GetPowerBarNum()<99 && ShopInit.Instance.ConsumeStone(ShopData.Instance.GetPowerBarPrice(), null))
        {
            ShopData.Instance.AddOncePowerBar(1);
            LblPowerBar.Text = ShopData.Instance.GetPowerBarNum().ToString();

            LoadedCart[(int)ShopItem.PowerUps] = 0;
        }
    }

    void BuyEnergyBar()
    {
        if (ShopData.Instance.GetEnergyBarNum() < 99 && ShopInit.Instance.ConsumeStone(ShopData.Instance.GetEnergyBarPrice(), null))
        {
            ShopData.Instance.AddOnceEnergyBar(1);
            LblEnergyBar.Text = ShopData.Instance.GetEnergyBarNum().ToString();
            LoadedCart[(int)ShopItem.PowerUps] = 0;
        }
    }

    /// <summary>
    /// Health bars cost coins instead of stones, but otherwise follow the same steps as
    /// BuyPowerBar.
    /// </summary>
    void BuyHealthBar()
    {
        if (ShopData.Instance.GetHealthBarNum() < 99 && ShopInit.Instance.ConsumeCoin(ShopData.Instance.GetHealthBarPrice(), null))
        {
            ShopData.Instance.AddOnceHealthBar(1);
            LblHealthBar.Text = ShopData.Instance.GetHealthBarNum().ToString();
            LoadedCart[(int)ShopItem.PowerUps] = 0;
        }
    }

    /// <summary>
    /// Used when a built list is shown again. After the wait, it scrolls to the same 0.005 position
    /// that the builders set.
    /// </summary>
    IEnumerator WaitBuyList(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Buylist.ScrollListTo(0.005f);
    }

    //Set Item list
    void SetItemList(ShopItem itemtype)
    {
        // Points Buylist at the list for itemtype, then either shows a list built before or
        // fetches the item data and builds a new one.
        ShopInit.Instance.HideTryTip();

        // For types other than Bank, every tab except the last is hidden and every tab button is
        // put in state 1, then the chosen type's button goes to state 0. Tab and ShopTabButtons
        // must therefore be ordered by ShopItem value.
        if (itemtype != ShopItem.Bank)
        {
            for (int i = 0; i < Tab.Length - 1; i++)
            {
                Tab[i].gameObject.SetActive(false);
                ShopTabButtons[i].SetState(1);
            }
            ShopTabButtons[(int)itemtype].SetState(0);

            Buylist = Tab[(int)itemtype];
            Buylist.gameObject.SetActive(true);
        }
        else
        {
            Buylist = Tab[(int)itemtype];
        }

        // Every array starts empty, so a type that fills only some of them, like Bank, still has
        // Length 0 for the rest. The DescriptionList and PriceList checks below rely on this.
        string[] NameList = new string[0];
        string[] DescriptionList = new string[0];
        string[] PriceList = new string[0];
        string[] DiamondPriceList = new string[0];
        string[] DatabaseIDList = new string[0];
        string[] DamageList = new string[0];
        string[] UnlockGateList = new string[0];
        string[] UsedIDList = new string[0];
        string[] DollarPriceList = new string[0];

        string[] BuyDiamondBarList = new string[0];
        string[] BuyCoinBarList = new string[0];
        string EquipedID = string.Empty;
        ArrayList AllDatabaseIDList = new ArrayList();
        ArrayList BoughtIndex = new ArrayList();

        // A list that was built before is reused as it is. Only the held weapon or gun is shown
        // again, and the list is scrolled after 0.1 seconds.
        if (LoadedCart[(int)itemtype] == 1)
        {
            if (itemtype == ShopItem.Weapons)
            {
                ShopInit.Instance.ShowWeaponInHand();
            }

            if (itemtype == ShopItem.Guns)
            {
                ShopInit.Instance.ShowGunInHand();
            }

            StartCoroutine(WaitBuyList(0.1f));
            return;
        }

        // PowerUps and Accessory hand over to their own builders and return. Weapons, Guns and
        // Bank fill parallel arrays indexed by item position. EquipedID is set only for weapons
        // and guns and stays empty for other types.
        switch (itemtype)
        {
            case ShopItem.Weapons:
                NameList = ShopData.Instance.WeaponNameList(out DescriptionList, out PriceList, out DiamondPriceList, out DamageList, out UsedIDList, out DatabaseIDList, out UnlockGateList);
                ShopData.Instance.GetMyWeaponList(out AllDatabaseIDList, out BoughtIndex);
                EquipedID = ShopInit.Instance.GetWeaponInHand().ToString();
                break;
            case ShopItem.Guns:
                NameList = ShopData.Instance.GunNameList(out DescriptionList, out PriceList, out DiamondPriceList, out DamageList, out UsedIDList, out DatabaseIDList, out UnlockGateList);
                ShopData.Instance.GetMyGunList(out AllDatabaseIDList, out BoughtIndex);
                EquipedID = ShopInit.Instance.GetGunInHand().ToString();
                break;
            case ShopItem.PowerUps:
                SetPowerupList(Buylist, (int)itemtype);
                return;
            case ShopItem.Accessory:
                SetAccessoryList(Buylist, (int)itemtype);
                return;
            case ShopItem.Bank:
                NameList = ShopData.Instance.BankNameList(out DescriptionList, out BuyDiamondBarList, out DollarPriceList, out BuyCoinBarList);
                break;
            default:
                NameList = ShopData.Instance.WeaponNameList(out DescriptionList, out PriceList, out DiamondPriceList, out DamageList, out UsedIDList, out DatabaseIDList, out UnlockGateList);
                ShopData.Instance.GetMyWeaponList(out AllDatabaseIDList, out BoughtIndex);
                break;
        }

        // The type is marked as built before its rows are made.
        LoadedCart[(int)itemtype] = 1;

        Buylist.ClearList(true);

        float y = 107;
        int count = 0;
        bool isBought = false;

        // Rows are laid out two per container, the first at y 107 and the second at y -107, and
        // count walks the item arrays across containers. With 5 names, the containers hold items
        // 0–1, 2–3 and 4, and the outer loop stops once count reaches 5.
        for (int i = 0; i < NameList.Length; i++)
        {
            if (count == NameList.Length)
            {
                break;
            }
            GameObject btnContainer = new GameObject("BtnContainer");
            btnContainer.AddComponent("UIListItemContainer");

            for (int j = 0; j < 2; j++)
            {
                if (count == NameList.Length)
                {
                    break;
                }

                if (j == 1)
                {
                    y = -107f;
                }
                else
                {
                    y = 107f;
                }
                GameObject btnInstantiate;


                // Bank rows use the money prefab and other consumable types use the consumable
                // prefab. Weapons and guns use the weapon prefab, and anything else uses the plain
                // item prefab.
                if (IsConsumableItem[(int)itemtype] == 1)
                {
                    if (itemtype == ShopItem.Bank)
                    {
                        btnInstantiate = (GameObject)Instantiate(MoenyItemBuyClickPrefab, new Vector3(0, y, 0), Quaternion.identity);

                    }
                    else
                    {
                        btnInstantiate = (GameObject)Instantiate(BuyConsumableItemPrefab, new Vector3(0, y, 0), Quaternion.identity);
                    }
                }
                else
                {
                    if (itemtype == ShopItem.Weapons || itemtype == ShopItem.Guns)
                    {
                        btnInstantiate = (GameObject)Instantiate(BuyWeaponItemPrefab, new Vector3(0, y, 0), Quaternion.identity);
                    }
                    else
                    {
                        btnInstantiate = (GameObject)Instantiate(BuyItemPrefab, new Vector3(0, y, 0), Quaternion.identity);
                    }
                }
                btnInstantiate.transform.parent = btnContainer.transform;
                BuyItemEvent theEvent = btnInstantiate.GetComponent<BuyItemEvent>();
                if (itemtype != ShopItem.Bank)
                {
                    if (itemtype == ShopItem.Weapons)
                    {
                        // Images load from Resources by item name for weapons and guns, and by
                        // 1-based position for bank rows.
                        theEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Weapons/" + NameList[count]) as Texture;
                    }
                    else if (itemtype == ShopItem.Guns)
                    {
                        theEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Guns/" + NameList[count]) as Texture;
                    }
                    theEvent.Switch(0);
                }
                else
                {
                    theEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Bank/" + (count + 1)) as Texture;
                }
                // The name key is stored on the row and on its TextHandler, and shown through
                // Language.Get.
                theEvent.IndexName = NameList[count];
				theEvent.textHandler.SetOneTextIndex(theEvent.IndexName);
                theEvent.ItemName.Text = Language.Get(NameList[count]);
                if (DescriptionList.Length > 0)
                {
                    theEvent.ItemDes.Text = DescriptionList[count];
                }
                // A weapon or gun is locked when its unlock gate is above the highest gate
                // reached; otherwise it is marked new until owned. The buy button carries the used
                // ID as its data, and the row object is named by database ID so it can be matched
                // against EquipedID.
                if (itemtype == ShopItem.Weapons || itemtype == ShopItem.Guns)
                {
                    theEvent.LblMaxCount.Text = "1";
                    theEvent.unlockLevel = StringToInt(UnlockGateList[count]);
                    if (theEvent.unlockLevel > ShopInit.Instance.MaxGate)
                    {
                        theEvent.ImgLock.gameObject.SetActive(true);
                    }
                    else
                    {
                        theEvent.ImgLock.gameObject.SetActive(false);
                        if (!AllDatabaseIDList.Contains(DatabaseIDList[count]))
                        {
                            theEvent.ImgNew.gameObject.SetActive(true);
                        }
                        else
                        {
                            theEvent.ImgNew.gameObject.SetActive(false);
                        }
                    }
                    theEvent.btnBuy.Data = StringToInt(UsedIDList[count]);
                    btnInstantiate.name = DatabaseIDList[count];
                    isBought = false;

                    // An owned item switches to the equip button and hides its price through
                    // MaxHide. If it is the one held, the held model is shown as well.
                    if (AllDatabaseIDList.Contains(DatabaseIDList[count]))
                    {
                        isBought = true;
                        theEvent.eq.gameObject.SetActive(false);
                        theEvent.own.gameObject.SetActive(true);
                        theEvent.SetBtnText("BTN_EQUIP");
                        if (EquipedID == DatabaseIDList[count])
                        {
                            if (itemtype == ShopItem.Weapons)
                            {
                                ShopInit.Instance.ShowWeaponInHand();
                            }

                            if (itemtype == ShopItem.Guns)
                            {
                                ShopInit.Instance.ShowGunInHand();
                            }
                        }
                    }


                    theEvent.LblDamageNum.Text = DamageList[count];
                    if (theEvent.LblCount.text.Replace("Own:", string.Empty) == "1")
                    {
                        theEvent.LblCount.gameObject.SetActive(false);
                    }
                    else
                    {
                        theEvent.LblCount.gameObject.SetActive(true);
                    }
                    if (isBought)
                    {
                        theEvent.MaxHide();
                    }
                }
                if (itemtype == ShopItem.Bank)
                {
                    // Bank prices are stored in hundredths, so "600" shows as ￥6.00. int.Parse
                    // throws on text that is not numeric.
                    float DollarPrice = int.Parse(DollarPriceList[count]) * 0.01f;
                    theEvent.LblDamageNum.Text = "￥" + DollarPrice.ToString("f2");
                    theEvent.btnBuy.Data = BuyDiamondBarList[count];

                    // The button's data holds the product ID string, which BuyPriceUsingMoney
                    // casts back and buys on a tap.
                    theEvent.btnBuy.AddInputDelegate(BuyPriceUsingMoney);
                }
                else
                    if (theEvent.LblCount.text != "Max")
                {
                    // No coin price (empty array, empty text or "0") means the diamond price is
                    // shown and the coin icon hidden. With no diamond price either, both the price
                    // and the stone icon are hidden. The stone icon is not turned on for owned
                    // items.
                    if (PriceList.Length == 0 || PriceList[count] == string.Empty || PriceList[count] == "0")
                    {
                        theEvent.ItemPrice.Text = DiamondPriceList[count];
                        theEvent.ImgMoney.gameObject.SetActive(false);
                        if (DiamondPriceList[count] == string.Empty || DiamondPriceList[count] == "0")
                        {
                            theEvent.ItemPrice.gameObject.SetActive(false);
                            theEvent.ImgStone.gameObject.SetActive(false);

                        }
                        else
                        {
                            if (!isBought)
                            {
                                theEvent.ImgStone.gameObject.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        theEvent.ItemPrice.Text = PriceList[count];
                    }
                }
                else
                {
                    theEvent.MaxHide();
                }
                // For the held weapon or gun, the buy button is hidden, the equipped marker is
                // shown and the label gets upgrade text. Bank rows never match here, because
                // EquipedID is empty for them.
                if (EquipedID == btnInstantiate.name)
                {
                    theEvent.MaxHide();
                    theEvent.eq.gameObject.SetActive(true);
                    theEvent.own.gameObject.SetActive(false);
                    theEvent.btnBuy.gameObject.SetActive(false);
                    theEvent.LblBuy.Text = "Upgrade";
                    theEvent.LblBuy.textId = "BTN_UPGRADE";
                }

                if (theEvent.LblCount != null)
                {
                    // A count label that reads "Own:0" is hidden.
                    if (theEvent.LblCount.gameObject.activeSelf && theEvent.LblCount.text.Replace("Own:", string.Empty) == "0")
                    {
                        theEvent.LblCount.gameObject.SetActive(false);
                    }
                }
                count++;
            }
            Buylist.AddItem(btnContainer);
        }
    }

    /// <summary>
    /// Builds the power-up rows from ShopData's list with the same two-per-container layout, and
    /// marks the type as built before adding rows. Consumables, one-time boosts and suits each get
    /// their own prefab, and any other category falls back to the consumable prefab.
    /// </summary>
    void SetPowerupList(UIScrollList Buylist, int itemtype)
    {
        List<PowerupData> powerups = ShopData.Instance.PowerupList();
        LoadedCart[itemtype] = 1;

        Buylist.ClearList(true);

        float y = 107;
        int count = 0;

        // The skin on the body and the owned skin and boost records are read once here, then
        // checked for each suit and boost row.
        int skinIdx= ShopInit.Instance.GetSkinOnBody();

        List<SkinData> skins =ShopData.Instance.GetMySkinList();
        List<BoostData> boosts =ShopData.Instance.GetMyBoostList();

        for (int i = 0; i < powerups.Count; i++)
        {
            if (count == powerups.Count)
            {
                break;
            }
            GameObject btnContainer = new GameObject("BtnContainer");
            btnContainer.AddComponent("UIListItemContainer");

            for (int j = 0; j < 2; j++)
            {
                if (count == powerups.Count)
                {
                    break;
                }
                PowerupData powerUp = powerups[count];
                if (j == 1)
                {
                    y = -107f;
                }
                else
                {
                    y = 107f;
                }

                GameObject btnInstantiate;
                switch (powerUp.PowerupType) 
                {
                    case (int)PowerupCategory.CONSUMABLE:
                        btnInstantiate = (GameObject)Instantiate(BuyConsumableItemPrefab, new Vector3(0, y, 0), Quaternion.identity);
                        break;
                    case (int)PowerupCategory.BOOST:
                        btnInstantiate = (GameObject)Instantiate(BuyOnceConsumableItemPrefab, new Vector3(0, y, 0), Quaternion.identity);
                        break;
                    case (int)PowerupCategory.SUIT:
                        btnInstantiate = (GameObject)Instantiate(BuyItemPrefab, new Vector3(0, y, 0), Quaternion.identity);
                        break;
                    default:
                        btnInstantiate = (GameObject)Instantiate(BuyConsumableItemPrefab, new Vector3(0, y, 0), Quaternion.identity);
                        break;
                }
                
                btnInstantiate.name = powerups[count].ID.ToString();
                btnInstantiate.transform.parent = btnContainer.transform;
                BuyItemEvent theEvent = btnInstantiate.GetComponent<BuyItemEvent>();
                theEvent.powerupType = powerUp.PowerupType;
                theEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Powerups/" + powerUp.ID) as Texture;
                theEvent.Switch(0);
                theEvent.ItemName.Text = Language.Get(powerUp.Name);
				theEvent.textHandler.SetOneTextIndex(powerUp.Name);
                theEvent.btnBuy.Data = powerUp.PowerupType;
                // ID 12 is offered for sharing instead of buying, and its row is kept for
                // ShareCompleteHandler.
                if (powerUp.ID == 12)
                {
                    theEvent.SetBtnText("BTN_SHARE");
                    shareSuit12 = theEvent;
                }
                int ownedCount ;
                // Consumable IDs 1, 2 and 3 read the health, energy and power bar counts, and any
                // other ID shows Own:0. For example, with a BuyLimit of 99, owning 99 bars shows
                // "Own:99" and the sold-out text.
                if (powerUp.PowerupType == (int)PowerupCategory.CONSUMABLE)
                {
                    ownedCount=0;
                    switch (powerUp.ID)
                    {
                        case 1:
                            ownedCount = ShopInit.Instance.GetHealthBarNum();
                            break;
                        case 2:
                            ownedCount = ShopData.Instance.GetEnergyBarNum();
                            break;
                        case 3:
                            ownedCount = ShopData.Instance.GetPowerBarNum();
                            break;
                    }

                    theEvent.LblCount.Text = "Own:" + ownedCount;
                    if (ownedCount >= powerUp.BuyLimit)
                    {
                        theEvent.SetBtnText("BTN_SOLD_OUT");
                    }
                    theEvent.LblDamage.Text = powerUp.DesRow1;
                    theEvent.LblDamageNum.Text = powerUp.DesRow2;
                }
                else if (powerUp.PowerupType == (int)PowerupCategory.BOOST)
                {
                    BoostData boost = (from m in boosts where m.ID == powerUp.ID select m).FirstOrDefault();
                    // A boost whose "hasused" preference for its row name is "no" gets the use
                    // button and the owned marker.
                    if (PlayerPrefs.GetString("hasused" + btnInstantiate.name) == "no")
                    {
                        theEvent.SetBtnText("BTN_USE");
                        theEvent.own.gameObject.SetActive(true);
                    }
                    if (boost != null )
                    {
                        // A boost shows as sold out one purchase before its limit. With a BuyLimit
                        // of 3, a BuyCount of 2 already shows sold out.
                        if (boost.BuyCount >= (powerUp.BuyLimit - 1))
                        {
                            theEvent.SetBtnText("BTN_SOLD_OUT");
                        }
                    }
                    theEvent.LblDamage.Text = powerUp.DesRow1;
                    theEvent.LblDamageNum.Text = powerUp.DesRow2;
                }
                else if (powerUp.PowerupType == (int)PowerupCategory.SUIT)
                {
                    theEvent.LblDamage.Text = powerUp.DesRow1;
                    theEvent.LblDamageNum.Text = powerUp.DesRow2;

                    // if gate mission locked by level, unable to buy
                    theEvent.unlockLevel= powerUp.UnlockLevel;

                    // set this suit is on, no need to buy
                    if (skinIdx == powerUp.ID)
                    {
                        theEvent.btnBuy.gameObject.SetActive(false);
                        theEvent.eq.gameObject.SetActive(true);
                        theEvent.own.gameObject.SetActive(false);
                        theEvent.ItemPrice.gameObject.SetActive(false);
                        theEvent.ImgStone.gameObject.SetActive(false);
                        theEvent.ImgMoney.gameObject.SetActive(false);
                        // Zeroing StonePrice makes the price block below hide the price label when
                        // CoinPrice is 0.
                        powerUp.StonePrice = 0;
                    }
                    // when player has bought a suit, this suit need equip, no need to buy
                    else if (skins.Count(k => k.SkinID == powerUp.ID) == 1)
                    {
                        theEvent.SetBtnText("BTN_EQUIP");
                        theEvent.eq.gameObject.SetActive(false);
                        theEvent.own.gameObject.SetActive(true);
                        theEvent.ItemPrice.gameObject.SetActive(false);
                        theEvent.ImgStone.gameObject.SetActive(false);
                        theEvent.ImgMoney.gameObject.SetActive(false);
                        powerUp.StonePrice = 0;
                    }
                    // if player's level has not reached the requirement, show lock on the icon, then player can't purchase this
                    else if (theEvent.unlockLevel > ShopInit.Instance.MaxGate)
                    {
                        theEvent.ImgLock.gameObject.SetActive(true);
                        theEvent.ImgNew.gameObject.SetActive(false);
                    }
                    else
                    {
                        // has opened
                        theEvent.ImgLock.gameObject.SetActive(false);
                        theEvent.ImgNew.gameObject.SetActive(true);
                    }

                }


                // A coin price takes priority. Without one, the stone price shows with its icon,
                // or the label is hidden when the stone price is 0 as well.
                if (theEvent.LblCount.text != "Max")
                {
                    if (powerUp.CoinPrice == 0)
                    {
                        theEvent.ItemPrice.Text = powerUp.StonePrice.ToString();
                        theEvent.ImgMoney.gameObject.SetActive(false);
                        if (powerUp.StonePrice != 0)
                        {
                            theEvent.ImgStone.gameObject.SetActive(true);
                        }
                        else
                        {
                            theEvent.ItemPrice.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        theEvent.ItemPrice.Text = powerUp.CoinPrice.ToString();
                    }
                }
                else
                {
                    theEvent.MaxHide();
                }
                count++;
            }
            Buylist.AddItem(btnContainer);
        }

        // Scrolls the rebuilt list to position 0.005, the same spot WaitBuyList uses for a reused
        // list.
        Buylist.ScrollPosition = 0.005f;
    }

    /// <summary>
    /// Builds the accessory rows in the same layout, always with the crystal prefab, and names each
    /// row by accessory ID.
    /// </summary>
    void SetAccessoryList(UIScrollList Buylist, int itemtype)
    {
        List<AccessoryData> accessories = ShopData.Instance.AccessoryList();
        List<CrystalData> crystalList = ShopData.Instance.GetMyCrystalList();
        LoadedCart[itemtype] = 1;

        Buylist.ClearList(true);

        float y = 107;
        int count = 0;
        int skinOnIdx= ShopInit.Instance.GetSkinOnBody();

        for (int i = 0; i < accessories.Count; i++)
        {
            if (count == accessories.Count)
            {
                break;
            }
            GameObject btnContainer = new GameObject("BtnContainer");
            btnContainer.AddComponent("UIListItemContainer");

            for (int j = 0; j < 2; j++)
            {
                if (count == accessories.Count)
                {
                    break;
                }
                AccessoryData itemdata = accessories[count];
                if (j == 1)
                {
                    y = -107f;
                }
                else
                {
                    y = 107f;
                }

                //Instantating Items
                GameObject btnInstantiate;
                btnInstantiate = (GameObject)Instantiate(BuyCrystalItemPrefab, new Vector3(0, y, 0), Quaternion.identity);
                btnInstantiate.name = accessories[count].ID.ToString();
                btnInstantiate.transform.parent = btnContainer.transform;

                BuyItemEvent theEvent = btnInstantiate.GetComponent<BuyItemEvent>();
                // Slot accessories point the buy button's method name at "ClickConsumeBUY". Other
                // types keep the method the prefab already has.
                switch (itemdata.AccessoryType)
                {
                    case (int)AccessoryType.Slot:
                        theEvent.btnBuy.methodToInvoke = "ClickConsumeBUY";
                        break;
                }

                theEvent.accessoryType = itemdata.AccessoryType;

                theEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Accessory/" + itemdata.ID) as Texture;
                theEvent.Switch(0);
                theEvent.ItemName.Text = Language.Get(itemdata.Name);
				theEvent.textHandler.SetOneTextIndex(itemdata.Name);
                theEvent.ItemDes.Text = itemdata.Description;

                // set button
                if (itemdata.AccessoryType == (int)AccessoryType.Crystal)
                {
                    // An owned crystal shows as equipped with its buy button hidden (Equipped 1),
                    // or offers the equip button (Equipped 0). With no record, the row is left as
                    // instantiated.
                    CrystalData crystalData = crystalList.Where(c => c.CrystalID == itemdata.ID).FirstOrDefault();
                    if (crystalData != null)
                    {
                        //Equipped
                        theEvent.ImgNew.gameObject.SetActive(false);
                        if (crystalData.Equipped == 1)
                        {
                            theEvent.ImgNew.gameObject.SetActive(false);
                            theEvent.btnBuy.gameObject.SetActive(false);
                            theEvent.eq.gameObject.SetActive(true);
                            theEvent.own.gameObject.SetActive(false);
                        }
                        //Equip
                        else if (crystalData.Equipped == 0)
                        {
                            theEvent.eq.gameObject.SetActive(false);
                            theEvent.own.gameObject.SetActive(true);
                            theEvent.SetBtnText("BTN_EQUIP");
                            theEvent.ImgNew.gameObject.SetActive(false);
                        }
                    }
                }
                else if (itemdata.AccessoryType == (int)AccessoryType.Skin)
                {
                    // A skin shows as equipped when it is the one on the body.
                    if (skinOnIdx == itemdata.ID)
                    {
                        theEvent.btnBuy.gameObject.SetActive(false);
                        theEvent.eq.gameObject.SetActive(true);
                        theEvent.own.gameObject.SetActive(false);
                    }
                }

                // A coin price of 0 shows the stone price and the stone icon, even when the stone
                // price is 0 as well; the power-up list instead hides a zero price.
                if (theEvent.LblCount.text != "Max")
                {
                    if (itemdata.CoinPrice == 0)
                    {
                        theEvent.ItemPrice.Text = itemdata.StonePrice.ToString();
                        theEvent.ImgMoney.gameObject.SetActive(false);
                        theEvent.ImgStone.gameObject.SetActive(true);
                    }
                    else
                    {
                        theEvent.ItemPrice.Text = itemdata.CoinPrice.ToString();
                    }
                }
                else
                {
                    theEvent.MaxHide();
                }

                count++;
            }
            Buylist.AddItem(btnContainer);
        }

        Buylist.ScrollPosition = 0.005f;
    }





    /// <summary>
    /// Input delegate on bank buy buttons. Only a tap buys, using the product ID stored in the
    /// button's data.
    /// </summary>
    void BuyPriceUsingMoney(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            string productPriceID = (string)ptr.targetObj.Data;
            ShopData.Instance.MoneyPurchase(productPriceID);
        }
    }




    /// <summary>
    /// int.Parse throws FormatException on empty or non-numeric text, so the unlock and used-ID
    /// columns must hold integers.
    /// </summary>
    int StringToInt(string text)
    {
        return int.Parse(text);
    }


    /// <summary>
    /// Forwards a finished share only for item "12", to the row kept by SetPowerupList. That
    /// builder must already have built a list holding that ID.
    /// </summary>
    public void ShareCompleteHandler(string itemID)
    {
        if (itemID == "12")
        {
            shareSuit12.ShareCompleteHandler();
        }
    }
  
}
