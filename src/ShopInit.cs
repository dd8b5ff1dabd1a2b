/*
 * Runs the shop screen on top of the ShopData store, mirroring balances into the money bar and
 * showing the equipped or previewed gear on the player models. Start resets the time scale, reads
 * the level and furthest gate, applies the worn skin and opens or hides the new-player and
 * discount offers from PlayerPrefs flags and the gate count. Purchases call ShopData, then refresh
 * the UI or the 3D preview. Weapon and gun changes go through ReSetPlayerModel or
 * ReSetPlayerGunModel: hide every model, then enable or load the chosen one by child name. A
 * failed coin or gem payment remembers the item in TryItem so TryOn and HideTryTip can preview it
 * and undo the preview.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopInit : MonoBehaviour
{
    public MoneyBar Money;
    public SpriteText Level;
    /// <summary>
    /// Cached scene instance behind Instance and GameCenter; OnDestroy clears it so the next access
    /// finds the object again.
    /// </summary>
    private static ShopInit shop;

    public ShowPlayerManage PlayerManager;
    public Material Skin;

    public AudioSource SoundWeapnOn;
    public AudioSource SoundGunOn;
    public AudioSource SoundAccessoryOn;
    public AudioSource SoundBank;
    public AudioSource SoundBuy;
    public AudioSource SoundTap;
    public AudioSource SoundShopTap;
    public AudioSource SoundBoost;
    public AudioSource SoundCrystalOn;
    
    /// <summary>
    /// Zero means "not loaded yet": the property getters query ShopData while the cached value is
    /// zero, so a stored value of 0 is re-read on every access.
    /// </summary>
    private int _userLevel = 0;
    private int _maxGate = 0;

    private int _beforeWeaponType;
    private string _handW;
    private string _leftHandW;

    private string _handG;
    private string _leftHandG;

    private int _beforeGunType;

    public GameObject UpBoost;

    private static Dictionary<string, int> bt;

    /// <summary>
    /// Lazily resolves the shop by searching the scene on first use, so callers need the object
    /// named "ShopUI" to exist when they access it.
    /// </summary>
    public static ShopInit Instance
    {
        get
        {
            GetShopObject();

            return shop;
        }
    }

    /// <summary>
    /// The StartupGameCenter component must sit on the same game object as this shop.
    /// </summary>
    public static StartupGameCenter GameCenter
    {
        get
        {
            GetShopObject();

            return shop.GetComponent<StartupGameCenter>();
        }
    }
    /// <summary>
    /// The inner null check means only the first caller that finds the field empty performs the
    /// scene search.
    /// </summary>
    private static void GetShopObject()
    {
        if (shop == null)
        {
            lock (typeof(ShopInit))
            {
                if (shop == null)
                {
                    shop = GetShopUI();
                }

            }
        }
    }

    /// <summary>
    /// Start assigns this directly from ShopData, so the lazy path only matters when something
    /// reads it before Start runs.
    /// </summary>
    public int UserLevel
    {
        get
        {
            if (_userLevel == 0)
            {
                _userLevel = ShopData.Instance.GetLevel();
            }
            return _userLevel;
        }
        set
        {
            _userLevel = value;
        }
    }

    /// <summary>
    /// Same zero-means-unloaded caching as UserLevel; the gate count drives which offer panels
    /// Start opens.
    /// </summary>
    public int MaxGate
    {
        get
        {
            if (_maxGate == 0)
            {
                _maxGate = ShopData.Instance.GetMaxGate();
            }

            return _maxGate;
        }
        set
        {
            _maxGate = value;

        }
    }
    /// <summary>
    /// Clearing the static reference lets a reloaded scene register its own shop; unloading unused
    /// assets frees the textures and prefabs loaded through Resources by this screen.
    /// </summary>
    void OnDestroy()
    {
        shop = null;
        Resources.UnloadUnusedAssets();
    }
    void Start()
    {
        // Restores normal time in case the previous screen paused the game by setting the scale to
        // zero.
        if (Time.timeScale == 0f)
        {
            Time.timeScale = 1f;
        }

        // Explicit reads here refresh both caches even if they were filled earlier.
        MaxGate = ShopData.Instance.GetMaxGate();

        UserLevel = ShopData.Instance.GetLevel();
        // Pads the level to three digits: 7 becomes "007", 42 becomes "042", and 150 or more is
        // shown unchanged.
        if (UserLevel < 10)
        {
            Level.Text = "00" + UserLevel;
        }
        else if (UserLevel < 100)
        {
            Level.Text = "0" + UserLevel;
        }
        else
        {
            Level.Text = UserLevel.ToString();
        }


        DefaultSuit();

        // A stored key marks the bag as already bought, so its buttons and panel are hidden; the
        // checks below then skip reopening it.
        if (PlayerPrefs.HasKey("NewPlayerBag"))
        {
            ClickOnMe.Instance.btnShopNewPlayer.SetActive(false);
            ClickOnMe.Instance.newPlayerPanel.SetActive(false);
        }

        if (PlayerPrefs.HasKey("DiscountBag"))
        {
            ClickOnMe.Instance.btnDiscount.SetActive(false);
            ClickOnMe.Instance.btnShopDiscount.SetActive(false);
            ClickOnMe.Instance.discountPanel.SetActive(false);
        }

        // The offers open only at exactly gate 3 (new-player bag) or gate 5 (discount bag), so
        // players past those gates are not prompted by these two checks.
        if (MaxGate == 3 && !PlayerPrefs.HasKey("NewPlayerBag"))
        {
            ClickOnMe.Instance.newPlayerPanel.SetActive(true);
        }

        if (MaxGate == 5 && !PlayerPrefs.HasKey("DiscountBag"))
        {
            ClickOnMe.Instance.discountPanel.SetActive(true);
        }

        // After a lost game the discount panel also opens for any player whose furthest gate is
        // below 10, as long as the bag was not bought.
        if (GameGlobal.isLosing && MaxGate < 10 && !PlayerPrefs.HasKey("DiscountBag"))
        {
            ClickOnMe.Instance.discountPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Reloads the texture of the skin ShopData reports as worn; SuitOff uses it to drop a
    /// previewed skin.
    /// </summary>
    private void DefaultSuit()
    {
        Skin.mainTexture = Resources.Load("Skin/" + GetSkinOnBody()) as Texture;
    }
    
    /// <summary>
    /// 获取升级界面
    /// </summary>
    /// <returns>升级界面</returns>
    public static ShopInit GetShopUI()
    {
        return GameObject.Find("ShopUI").GetComponent<ShopInit>();
    }

    /// <summary>
    /// Set by TryOn when a skin is previewed, so SuitOff restores the worn texture only after a
    /// preview.
    /// </summary>
    private bool IsTrySuit;
    public void SuitOff()
    {
        if (IsTrySuit)
        {
            DefaultSuit();
            IsTrySuit = false;
        }
    }

    /// <summary>
    /// Item whose payment last failed; TryOn and HideTryTip act on it. Nothing in this class clears
    /// it, so it remains until the next failed purchase with an item replaces it.
    /// </summary>
    private BuyItemEvent TryItem;

    /// <summary>
    /// Returns true and updates the gem display when ShopData accepts the charge. On failure it
    /// shows the top-up tip with the price minus the value returned in newproperty, e.g. price 30
    /// and returned 12 gives 18.
    /// </summary>
    public bool ConsumeStone(int unitprice, BuyItemEvent bie = null)
    {
        int newproperty;
        bool isFromShop = false;
        if (ShopData.Instance.ConsumeStone(unitprice, out newproperty))
        {
            Money.SetStoneNum(newproperty.ToString());
            return true;
        }
        else
        {
            // Only purchases that pass an item are flagged as coming from the shop and remembered
            // for a later try-on.
            if (bie != null)
            {
                TryItem = bie;
                isFromShop = true;
            }
            ClickOnMe.Instance.TipShow("GEM", unitprice - newproperty, isFromShop);
        }
        return false;
    }

    /// <summary>
    /// Coin counterpart of ConsumeStone with the same failure handling, reporting under "COIN"
    /// instead of "GEM".
    /// </summary>
    public bool ConsumeCoin(int unitprice, BuyItemEvent bie = null)
    {
        int newproperty;
        bool isFromShop = false;
        if (ShopData.Instance.ConsumeCoin(unitprice, out newproperty))
        {
            Money.SetCoinNum(newproperty.ToString());
            return true;
        }
        else
        {
            if (bie != null)
            {
                TryItem = bie;
                isFromShop = true;
            }
            ClickOnMe.Instance.TipShow("COIN", unitprice - newproperty, isFromShop);
        }
        return false;
    }

    /// <summary>
    /// Adds currency through ShopData and shows the new total it returns.
    /// </summary>
    public void BuyStone(int unitprice)
    {

        Money.SetStoneNum(ShopData.Instance.BuyStone(unitprice).ToString());
    }

    public void BuyCoin(int unitprice)
    {
        Money.SetCoinNum(ShopData.Instance.BuyCoin(unitprice).ToString());
    }

    /// <summary>
    /// Each gear purchase also asks ShopData to update the matching achievement; skins have no
    /// achievement call.
    /// </summary>
    internal void BuyCrystal(string wid)
    {
        ShopData.Instance.BuyCrystal(wid);

        ShopData.Instance.AchievementAccesorryExpert();
    }

    internal void BuySkin(string wid)
    {
        ShopData.Instance.BuySkin(wid);
    }

    internal void BuyGun(string wid)
    {
        ShopData.Instance.BuyGun(wid);
        ShopData.Instance.AchievementGunExpert();
    }

    internal void BuyWeapon(string wid)
    {
        ShopData.Instance.BuyWeapon(wid);
        ShopData.Instance.AchievementWeaponExpert();
    }

    /// <summary>
    /// Reads the equipped weapon's type and name from ShopData and rebuilds the preview; used by
    /// HideTryTip to undo a weapon preview.
    /// </summary>
    public void ShowWeaponInHand()
    {
        string handWeapon = string.Empty;

        int type = ShopData.Instance.GetWeaponTypeInHand(out handWeapon);

        ReSetPlayerModel(type, handWeapon);
    }

    public void ShowGunInHand()
    {
        string handGun = string.Empty;

        int type = ShopData.Instance.GetGunTypeInHand(out handGun);

        ReSetPlayerGunModel(type, handGun);
    }

    /// <summary>
    /// Applies the equipped gun to every model without hiding models or moving any forward.
    /// </summary>
    public void SetMyGunOnShoulder()
    {
        string handGun = string.Empty;

        int type = ShopData.Instance.GetGunTypeInHand(out handGun);

        SetAllGuns(type, handGun);
    }
    
    public int GetWeaponInHand()
    {
        return ShopData.Instance.GetWeaponInHand();
    }

    public int GetGunInHand()
    {
        return ShopData.Instance.GetGunInHand();
    }

    public int GetSkinOnBody()
    {
        return ShopData.Instance.GetSkinOnBody();
    }

    public void SetWeaponInHand(string wid)
    {
        ShopData.Instance.SetWeaponInHand(wid);
    }

    /// <summary>
    /// Hiding everything first leaves only the newly chosen model visible; SetNewWeaponInHand then
    /// moves it forward.
    /// </summary>
    public void ReSetPlayerModel(int weaponType, string weaponName)
    {
        HideAllWeapons();

        HideGunInHand();

        SetNewWeaponInHand(weaponType, weaponName);
    }

    public void ReSetPlayerGunModel(int gunType, string gunName)
    {
        HideAllWeapons();

        HideGunInHand();

        SetNewGunInHand(gunType, gunName);
    }

    /// <summary>
    /// The type is 1-based: gun type 2 selects Weapons[1], so a type of 0 or beyond the array
    /// length fails on the index.
    /// </summary>
    private void SetNewGunInHand(int gunType, string gunName)
    {
        var playerModel = PlayerManager.Weapons[gunType - 1];

        // CurrentModel is assigned before the null check, so an empty slot leaves CurrentModel
        // null.
        PlayerManager.CurrentModel = playerModel;

        if (playerModel == null)
        {
            return;
        }


        // The gun is applied to all models, not only the one shown, so any model made visible
        // later carries the same gun.
        SetAllGuns(gunType, gunName);

        // Z of -520 brings the chosen model forward; HideGunInHand and HideWeaponInHand set -1520
        // on every model.
        playerModel.transform.localPosition = new Vector3(playerModel.transform.localPosition.x, playerModel.transform.localPosition.y, -520f);
        playerModel.ShowGun(gunType);

        

        _handG = gunName;
        // Remembers the gun name and type of the current preview.
        _beforeGunType = gunType;   
    }

    private void SetAllGuns(int gunType, string gunName)
    {
        for (var i = 0; i < PlayerManager.Weapons.Length; i++)
        {
            SetGun(gunType, gunName, PlayerManager.Weapons[i]);
        }
    }

    /// <summary>
    /// Clears weapon meshes on both hands of every model, including children added at runtime by
    /// GetWeaponInResource.
    /// </summary>
    public void HideAllWeapons()
    {
        for (int i = 0; i < PlayerManager.Weapons.Length; i++)
        {
            PlayerManager.Weapons[i].WeaponShow(false);

            if (PlayerManager.Weapons[i].PlayerHand != null)
            {
                for (int j = 0; j < PlayerManager.Weapons[i].PlayerHand.transform.childCount; j++)
                {
                    PlayerManager.Weapons[i].PlayerHand.transform.GetChild(j).gameObject.SetActive(false);
                }
            }

            if (PlayerManager.Weapons[i].PlayerLeftHand != null)
            {
                for (int j = 0; j < PlayerManager.Weapons[i].PlayerLeftHand.transform.childCount; j++)
                {
                    PlayerManager.Weapons[i].PlayerLeftHand.transform.GetChild(j).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Deactivates all gun children on the model, then enables the default gun, an existing child
    /// whose name matches, or a copy loaded from Resources.
    /// </summary>
    private void SetGun(int gunType, string gunName, ChangeWeapon playerModel)
    {
        for (var i = 0; i < playerModel.PlayerGunHand.transform.childCount; i++)
        {
            ResetModel(gunType, playerModel.PlayerGunHand.transform.GetChild(i).gameObject);
            playerModel.PlayerGunHand.transform.GetChild(i).gameObject.SetActive(false);
        }

        // The default gun is a separate object on the model rather than a child found by name.
        if (IsDefaultGun(gunName))
        {
            playerModel.DefaultGun.SetActive(true);
        }
        else
        {
            // Matching is by child name, which is why loaded copies are renamed to the gun name so
            // later calls find them instead of loading again.
            var hand = playerModel.PlayerGunHand.transform.FindChild(gunName);
            if (hand != null)
            {
                hand.gameObject.SetActive(true);

                // Handguns also enable the same-named copy under the left hand, when the model has
                // one.
                if (gunType == (int)GunType.Handgun && playerModel.PlayerGunLeftHand != null)
                {
                    playerModel.PlayerGunLeftHand.transform.FindChild(gunName).gameObject.SetActive(true);
                }
            }
            else
            {
                // No child with this name yet, so the prefab is loaded once and attached.
                GetGunInResource(gunType, gunName, playerModel);
            }
        }
    }

    /// <summary>
    /// Pushes every model back to z -1520 and turns off the default gun and all right- and
    /// left-hand gun children.
    /// </summary>
    public void HideGunInHand()
    {
        for (int i = 0; i < PlayerManager.Weapons.Length; i++)
        {
            var playerModel = PlayerManager.Weapons[i];

            playerModel.transform.localPosition = new Vector3(playerModel.transform.localPosition.x, playerModel.transform.localPosition.y, -1520f);

            playerModel.DefaultGun.SetActive(false);
            for (int j = 0; j < playerModel.PlayerGunHand.transform.childCount; j++)
            {
                playerModel.PlayerGunHand.transform.GetChild(j).gameObject.SetActive(false);
            }

            if (playerModel.PlayerGunLeftHand != null && playerModel.PlayerGunLeftHand.transform.childCount > 0)
            {
                for (int j = 0; j < playerModel.PlayerGunLeftHand.transform.childCount; j++)
                {
                    var hand = playerModel.PlayerGunLeftHand.transform.GetChild(j);
                    if (hand != null)
                    {
                        hand.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same 1-based indexing as SetNewGunInHand: weapon type 1 uses Weapons[0].
    /// </summary>
    private void SetNewWeaponInHand(int weaponType, string weaponName)
    {
        var playerModel = PlayerManager.Weapons[weaponType - 1];

        PlayerManager.CurrentModel = playerModel;

        if (playerModel == null)
        {
            return;
        }

        playerModel.gameObject.SetActive(true);
        var hand = playerModel.PlayerHand.transform.FindChild(weaponName);
        if (hand != null)
        {
            hand.gameObject.SetActive(true);

            // Gloves are paired, so the same-named object under the left hand is enabled too.
            if (weaponType == (int)WeaponType.Glove && playerModel.PlayerLeftHand != null)
            {
                playerModel.PlayerLeftHand.transform.FindChild(weaponName).gameObject.SetActive(true);
            }

            // The model keeps a reference to the visible weapon object.
            playerModel.Weapon = hand.gameObject;
        }
        else
        {
            GetWeaponInResource(weaponName, playerModel);
        }

        playerModel.transform.localPosition = new Vector3(playerModel.transform.localPosition.x, playerModel.transform.localPosition.y, -520f);
        playerModel.ShowPlayer();


        _handW = weaponName;
        _beforeWeaponType = weaponType;
   }

    /// <summary>
    /// Loads the prefab from "Weapon/" plus the name, parents it to the right hand with zeroed
    /// local position and rotation and unit scale, and, when the model has a left hand, also loads
    /// a "_left" variant.
    /// </summary>
    private void GetWeaponInResource(string weaponName, ChangeWeapon playerModel)
    {
        var model = Instantiate(Resources.Load("Weapon/" + weaponName)) as GameObject;
        if (model != null)
        {
            playerModel.WeaponShow(false);

            model.transform.parent = playerModel.PlayerHand.transform;
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.identity;
            model.transform.localScale = new Vector3(1f, 1f, 1f);

            // Renaming removes Unity's "(Clone)" suffix so the name lookup in SetNewWeaponInHand
            // finds this object next time.
            model.name = weaponName;

            playerModel.Weapon = model;
            if (playerModel.PlayerLeftHand != null)
            {
                var leftmodel = Instantiate(Resources.Load("Weapon/" + weaponName + "_left")) as GameObject;
                if (leftmodel != null)
                {
                    leftmodel.transform.parent = playerModel.PlayerLeftHand.transform;
                    leftmodel.transform.localPosition = Vector3.zero;
                    leftmodel.transform.localRotation = Quaternion.identity;
                    leftmodel.transform.localScale = new Vector3(1f, 1f, 1f);
                    leftmodel.name = weaponName;

                    // Records the left-hand model under the name with a "Left " prefix.
                    _leftHandW = "Left " + weaponName;
                }
            }
        }
    }

    /// <summary>
    /// Gun counterpart of GetWeaponInResource: turns off the default gun, attaches the loaded
    /// "Gun/" prefab to the gun hand and, for handguns, adds the "_left" variant to the left hand.
    /// </summary>
    private void GetGunInResource(int gunType, string gunName, ChangeWeapon playerModel)
    {
        var model = Instantiate(Resources.Load("Gun/" + gunName)) as GameObject;
        if (model != null)
        {
            playerModel.DefaultGun.SetActive(false);

            model.transform.parent = playerModel.PlayerGunHand.transform;
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.identity;
            model.transform.localScale = new Vector3(1f, 1f, 1f);

            ResetModel(gunType, model);

            // Renamed so SetGun's name lookup reuses this copy.
            model.name = gunName;

            if (gunType == (int)GunType.Handgun && playerModel.PlayerGunLeftHand != null)
            {
                var leftmodel = Instantiate(Resources.Load("Gun/" + gunName + "_left")) as GameObject;
                if (leftmodel != null)
                {
                    leftmodel.transform.parent = playerModel.PlayerGunLeftHand.transform;
                    leftmodel.transform.localPosition = Vector3.zero;
                    leftmodel.transform.localRotation = Quaternion.identity;
                    leftmodel.transform.localScale = new Vector3(1f, 1f, 1f);
                    leftmodel.name = gunName;
                }
            }
        }
    }

    private static void ResetModel(int gunType, GameObject wmodel)
    {
    }

    /// <summary>
    /// Like HideGunInHand but for melee weapons; it also stops the player animation and deactivates
    /// each model entirely.
    /// </summary>
    private void HideWeaponInHand()
    {

        for (int i = 0; i < PlayerManager.Weapons.Length; i++)
        {
            var playerModel = PlayerManager.Weapons[i];

            playerModel.transform.localPosition = new Vector3(playerModel.transform.localPosition.x, playerModel.transform.localPosition.y, -1520f);
            playerModel.WeaponShow(false);
            for (int j = 0; j < playerModel.PlayerHand.transform.childCount; j++)
            {
                playerModel.PlayerHand.transform.GetChild(j).gameObject.SetActive(false);
            }

            if (playerModel.PlayerLeftHand != null)
            {
                for (int j = 0; j < playerModel.PlayerLeftHand.transform.childCount; j++)
                {
                    playerModel.PlayerLeftHand.transform.GetChild(j).gameObject.SetActive(false);
                }
            }
            playerModel.Player.animation.Stop();
            playerModel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Exact, case-sensitive name comparisons; any other name is treated as a non-default item.
    /// </summary>
    public static bool IsDefaultWeapon(string wname)
    {
        return wname == "WEAPON_1" || wname == "WEAPON_2" || wname == "WEAPON_3";
    }

    public static bool IsDefaultGun(string wname)
    {
        return wname == "GUN_1";
    }

    /// <summary>
    /// Saves the choice in ShopData first, then rebuilds the preview from the passed type and name
    /// rather than re-reading the store.
    /// </summary>
    public void SetWeaponInHand(string weaponId, string weaponName, int weaponType)
    {
        ShopData.Instance.SetWeaponInHand(weaponId);

        ReSetPlayerModel(weaponType, weaponName);
    }

    public void SetGunInHand(string gunid, string gunName, int gunType)
    {
        ShopData.Instance.SetGunInHand(gunid);

        ReSetPlayerGunModel(gunType, gunName);
    }

    public void SetCrystalInHand(string w)
    {
        ShopData.Instance.SetCrystalInHand(w);
    }

    public void BuyOnceHealthBar()
    {
        ShopData.Instance.AddOnceHealthBar(1);
    }

    public int GetHealthBarNum()
    {
        return ShopData.Instance.GetHealthBarNum();
    }

    public bool BuyPowerup(string pw)
    {
        return ShopData.Instance.BuyPowerup(pw);
    }

    /// <summary>
    /// Plays the boost sound and records the upgrade, then for "4", "5" and "6" grows a bar object;
    /// other ids change only the stored data.
    /// </summary>
    public void UpPower(string pw)
    {
        SoundBoost.Play();

        ShopData.Instance.UpPower(pw);

        PlayerInfo playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();

        switch (pw)
        {
            case "4":
                // Found by name, so repeated upgrades reuse one object and its Max accumulates:
                // two upgrades of "4" add 100 in total.
                GameObject plusObject = GameObject.Find("PlusHP");
                if (!plusObject)
                {
                    plusObject = Instantiate(UpBoost, new Vector3(-416, -119, 0), Quaternion.identity) as GameObject;
                    // The name must match the lookup above, otherwise each upgrade would create
                    // another object.
                    plusObject.name = "PlusHP";
                }

                AutoHp boost = plusObject.GetComponent<AutoHp>();
                boost.Max += 50;
                boost.Bar = playerInfo.Hp;
                break;
            case "6":
                plusObject = GameObject.Find("PlusSP");
                if (!plusObject)
                {
                    plusObject = Instantiate(UpBoost, new Vector3(-416, -119, 0), Quaternion.identity) as GameObject;
                    plusObject.name = "PlusSP";
                }

                boost = plusObject.GetComponent<AutoHp>();
                boost.Max += 20;
                boost.Bar = playerInfo.Sp;
                break;
            case "5":
                plusObject = GameObject.Find("PlusDP");
                if (!plusObject)
                {
                    plusObject = Instantiate(UpBoost, new Vector3(-416, -119, 0), Quaternion.identity) as GameObject;
                    plusObject.name = "PlusDP";
                }
                boost = plusObject.GetComponent<AutoHp>();
                boost.Max += 50;
                boost.Bar = playerInfo.Damage;
                break;
        }
    }

    public void BuySkill(string sk)
    {
        ShopData.Instance.BuySkill(sk);
    }

    /// <summary>
    /// Returns ShopData's result for the upgrade after also updating the skill achievement.
    /// </summary>
    public int UpgradeSkill(string sk)
    {
        var upgradeSkill = ShopData.Instance.UpgradeSkill(sk);

        ShopData.Instance.AchievementSkillExpert();

        return upgradeSkill;
    }


    internal int BuyOnceAccessorySlot()
    {
        return ShopData.Instance.BuyOnceAccessorySlot();
    }

    /// <summary>
    /// Saves the skin and applies its texture at once, loading it from "Skin/" plus the id.
    /// </summary>
    internal void SetSkin(string chgid)
    {
        ShopData.Instance.SetSkin(chgid);

        Skin.mainTexture = Resources.Load("Skin/" + chgid) as Texture;
    }

    /// <summary>
    /// Undoes a preview by redrawing the equipped weapon or gun for the tab saved in PlayerPrefs,
    /// then restores the worn skin if one was being tried.
    /// </summary>
    public void HideTryTip()
    {
        if (TryItem != null)
        {
            switch (PlayerPrefs.GetInt("SelectedTab"))
            {
                case (int)ShopItem.Weapons:
                    ShowWeaponInHand();
                    break;
                case (int)ShopItem.Guns:
                    ShowGunInHand();
                    break;
                default:
                    break;
            }

            SuitOff();
        }
    }

    /// <summary>
    /// Previews the remembered item for the tab saved in PlayerPrefs; the item's button data gives
    /// the model type and IndexName gives the child or prefab name.
    /// </summary>
    public void TryOn()
    {
        if (TryItem != null)
        {
            switch (PlayerPrefs.GetInt("SelectedTab"))
            {
                case (int)ShopItem.Weapons:
                    TryItem.Switch(0);
                    ShopInit.Instance.SoundWeapnOn.Play();
                    ReSetPlayerModel((int)TryItem.btnBuy.data, TryItem.IndexName);
                    break;
                case (int)ShopItem.Guns:
                    TryItem.Switch(0);
                    ShopInit.Instance.SoundGunOn.Play();
                    ReSetPlayerGunModel((int)TryItem.btnBuy.data, TryItem.IndexName);
                    break;
                case (int)ShopItem.PowerUps:
                    // In the power-ups tab, only items whose name parses to a number above 12 are
                    // previewed, as a skin texture loaded by that name; a non-numeric name makes
                    // int.Parse throw.
                    if (int.Parse(TryItem.name) > 12)
                    {
                        TryItem.Switch(0);
                        Skin.mainTexture = Resources.Load("Skin/" + TryItem.name) as Texture;
                        IsTrySuit = true;
                    }
                    break;
                default:
                    break;
            }

        }
    }
}
