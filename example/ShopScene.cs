// The shop scene as the engine would load it, built in code with blank art: the shop's UI
// (ShopUI, ClickEvent, the panels, tabs and lists, the item prefabs), the player models, and the
// resources the shop loads by name.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build registers resources first, then wires ShopInit and ClickOnMe to the objects, panels, lists
/// and item prefabs they use. Most controls call methods on the one ClickOnMe.
/// </summary>
public static class ShopScene
{
	static ClickOnMe click;

	public static void Build()
	{
		// Runs before any shop object exists, so every name the shop loads is already registered.
		RegisterResources();

		// ShopUI: the shop's scripts, the models, the sounds.
		GameObject ui = Obj("ShopUI", null);
		ShopInit shop = ui.AddComponent<ShopInit>();
		ui.AddComponent<StartupGameCenter>();
		GameObject money = Obj("MoneyBar", ui);
		shop.Money = money.AddComponent<MoneyBar>();
		shop.Money.Coin = Label("Coin", money);
		shop.Money.Stone = Label("Stone", money);
		shop.Level = Label("Level", ui);
		// One material is shared as the skin of all three models.
		shop.Skin = new Material { name = "Skin" };
		GameObject mgr = Obj("ShowPlayerMgr", ui);
		mgr.tag = "ShowPlayerMgr";
		shop.PlayerManager = mgr.AddComponent<ShowPlayerManage>();
		// The order here is the order of the Weapons array. Only DoubleModel gets a left hand, and
		// only SwordModel gets a left gun hand.
		shop.PlayerManager.Weapons = new[] {
			Model(mgr, "SwordModel", "Sword_Show", "WEAPON_1", false, true, shop.Skin),
			Model(mgr, "BladeModel", "Blade_Show", "WEAPON_3", false, false, shop.Skin),
			Model(mgr, "DoubleModel", "Twohands_Show", "WEAPON_2", true, false, shop.Skin) };
		// UpBoost is turned into an asset with AutoHp, not left as a scene object.
		GameObject boost = new GameObject("UpBoost");
		boost.AddComponent<AutoHp>();
		EngineHost.MakeAsset(boost);
		shop.UpBoost = boost;

		// ClickEvent: the shop's buttons and lists.
		GameObject ce = Obj("ClickEvent", null);
		click = ce.AddComponent<ClickOnMe>();
		GameObject music = Obj("BackMusic", ce);
		AudioSource track = music.AddComponent<AudioSource>();
		track.clip = new AudioClip("shop_music", 60f);
		track.loop = true;
		click.BackMusic = music;
		// The shop's sounds sit under BackSound: sound off is BackSound off.
		GameObject sounds = click.BackSound = Obj("BackSound", ce);
		shop.SoundWeapnOn = Sound("SoundWeapnOn", sounds);
		shop.SoundGunOn = Sound("SoundGunOn", sounds);
		shop.SoundAccessoryOn = Sound("SoundAccessoryOn", sounds);
		shop.SoundBank = Sound("SoundBank", sounds);
		shop.SoundBuy = Sound("SoundBuy", sounds);
		shop.SoundTap = Sound("SoundTap", sounds);
		shop.SoundShopTap = Sound("SoundShopTap", sounds);
		shop.SoundBoost = Sound("SoundBoost", sounds);
		shop.SoundCrystalOn = Sound("SoundCrystalOn", sounds);

		GameObject panel1 = Obj("Panel1", null);
		Button("BtnShop", panel1, "GoShop");
		Button("BtnSkill", panel1, "GoSkill");
		Button("BtnGame", panel1, "GoGame");
		Button("BtnBank", panel1, "ShowBank");
		// Each label is a child of its button, and the label carries the TextHandler.
		click.LblMusic = Label("LblMusic", Button("BtnMusic", panel1, "Music").gameObject);
		click.LblMusic.gameObject.AddComponent<TextHandler>();
		click.LblSound = Label("LblSound", Button("BtnSound", panel1, "Sound").gameObject);
		click.LblSound.gameObject.AddComponent<TextHandler>();
		Button("BtnLanguage", panel1, "SetLanguage");
		click.LblHealthBar = Label("LblHealthBar", Button("BtnHealthBar", panel1, "BuyHealthBar").gameObject);
		click.LblEnergyBar = Label("LblEnergyBar", Button("BtnEnergyBar", panel1, "BuyEnergyBar").gameObject);
		click.LblPowerBar = Label("LblPowerBar", Button("BtnPowerBar", panel1, "BuyPowerBar").gameObject);
		// The boost objects are the buttons themselves, reached as the parents of their labels.
		click.healthboost = click.LblHealthBar.transform.parent.gameObject;
		click.energyboost = click.LblEnergyBar.transform.parent.gameObject;
		click.powerboost = click.LblPowerBar.transform.parent.gameObject;
		click.btnShopNewPlayer = Button("btnShopNewPlayer", panel1, "OpenNewPlayerBag").gameObject;
		click.btnShopDiscount = Button("btnShopDiscount", panel1, "OpenDiscountBag").gameObject;
		// btnShopDiscount and btnDiscount invoke the same method.
		click.btnDiscount = Button("btnDiscount", panel1, "OpenDiscountBag").gameObject;
		// The "New!" notice sits inactive under btnShopDiscount.
		click.tipNotice = Obj("tipNotice", click.btnShopDiscount, false);
		Label("Text", click.tipNotice, "New!");

		// The main panels, one shown at a time, and their tabs.
		GameObject panels = Obj("PanelList", null);
		panels.AddComponent<UIPanelManager>();
		GameObject tabs = Obj("TabList", null);
		var panel = new Dictionary<string, GameObject>();
		// Five tabs with no Tab4. Each panel starts inactive, and its tab invokes Clicked and
		// holds the panel it shows.
		foreach (string t in new[] { "Tab1", "Tab2", "Tab3", "Tab5", "Tab6" })
		{
			panel[t] = Obj(t + "Panel", panels, false);
			UIPanelTab tab = Control<UIPanelTab>(t, tabs, click, "Clicked");
			tab.panel = panel[t];
		}
		Label("Title", panel["Tab1"], "Game");
		Button("BtnGates", panel["Tab1"], "GoGate");
		Label("Title", panel["Tab3"], "Skills");

		// Tab2: the shop with its four lists; Tab6: the bank list.
		GameObject types = Obj("BuyTypeList", panel["Tab2"]);
		string[] lists = { "WeaponList", "GunList", "CrystalList", "PowerUpList" };
		string[] methods = { "Weapons", "Guns", "Crystal", "PowerUps" };
		click.Tab = new UIScrollList[5];
		click.ShopTabButtons = new UIPanelTab[4];
		// Tab buttons and lists match by index: the "Weapons" button goes with WeaponList, "Guns"
		// with GunList, and so on. The lists start inactive.
		for (int i = 0; i < 4; i++)
		{
			click.ShopTabButtons[i] = Control<UIPanelTab>(methods[i], types, click, methods[i]);
			click.Tab[i] = Obj(lists[i], panel["Tab2"], false).AddComponent<UIScrollList>();
		}
		// BankList is active itself but sits under the inactive Tab6 panel, so it stays hidden
		// until that panel is shown.
		click.Tab[4] = Obj("BankList", panel["Tab6"]).AddComponent<UIScrollList>();
		// The buy list starts as the weapon list.
		click.Buylist = click.Tab[0];

		// Tab5: the gate list.
		click.FloorList = Obj("FloorList", panel["Tab5"]);
		// Ten gate buttons have no script or method; each carries a label, for example "Gate 3".
		for (int i = 1; i <= 10; i++)
			Label("Label", Control<UIButton>("Gate" + i, click.FloorList, null, "").gameObject, "Gate " + i);
		click.Controller = Obj("Controller", panel["Tab5"]);
		click.Controller.AddComponent<ControllerChallege>().FloorList = click.FloorList;

		// The tip offering a pack when short of money, with its buttons.
		click.Tip = Control<UIButton>("Tip", null, null, "");
		click.Tip.gameObject.SetActive(false);
		Label("TipText", click.Tip.gameObject);
		Button("TipBuyYes", click.Tip.gameObject, "TipBuyYes");
		Button("TipBuyNo", click.Tip.gameObject, "TipBuyNo");
		click.tryOnButton = Control<UIButton>("TryOn", click.Tip.gameObject, shop, "TryOn").gameObject;
		click.tryOnButton.SetActive(false);

		// The bags, the daily bonus, the language list, the first-time tips.
		click.newPlayerPanel = Panel("newPlayerPanel", "New player bag: 5000 coins and 50 gems", "PurchaseNewPlayerBag", "CloseNewPlayerBag");
		click.discountPanel = Panel("discountPanel", "Discount bag: 20000 coins and 100 gems", "PurchaseDiscountBag", "CloseDiscountBag");
		click.Today = Panel("Today", "Daily bonus", "HideToday", null);
		click.LanguageList = Obj("LanguageList", null, false);
		Control<UIButton>("English", click.LanguageList, null, "");
		Control<UIButton>("Chinese", click.LanguageList, null, "");
		click.FirstShop = Panel("FirstShop", "Buy weapons here", "HideFirst", null);
		click.FirstSkill = Panel("FirstSkill", "Learn skills here", "HideFirst", null);
		click.FirstGun = Panel("FirstGun", "Guns shoot from afar", "HideFirst", null);
		click.FirstAccessory = Panel("FirstAccessory", "Crystals give powers", "HideFirst", null);
		click.FirstPowerUp = Panel("FirstPowerUp", "Bars and boosts", "HideFirst", null);

		// The item prefabs.
		click.BuyWeaponItemPrefab = Item("BuyWeaponItem", "ClickBUY");
		click.BuyItemPrefab = Item("BuyItem", "ClickBUY");
		click.BuyConsumableItemPrefab = Item("BuyConsumableItem", "ClickBUY");
		click.BuyOnceConsumableItemPrefab = Item("BuyOnceConsumableItem", "ClickBUY");
		click.MoenyItemBuyClickPrefab = Item("MoneyItem", "");
		// The money item has no buy method. It shows "Buy" and "Price" and hides its price label
		// and coin mark.
		BuyItemEvent pack = click.MoenyItemBuyClickPrefab.GetComponent<BuyItemEvent>();
		pack.LblBuy.Text = "Buy";
		pack.LblDamage.Text = "Price";
		pack.ItemPrice.gameObject.SetActive(false);
		pack.ImgMoney.SetActive(false);
		click.BuyCrystalItemPrefab = Item("BuyCrystalItem", "ClickBUY");
		click.BuyCrystalItemPrefab.GetComponent<BuyItemEvent>().LblDamage.Text = "";

		// The player's stats.
		GameObject info = Obj("PlayerInfo", null);
		PlayerInfo pi = info.AddComponent<PlayerInfo>();
		pi.Exp = Label("Exp", info);
		pi.Hp = Label("Hp", info);
		pi.Damage = Label("Damage", info);
		pi.Sp = Label("Sp", info);
	}

	/// <summary>
	/// Parenting happens before SetActive. A child left active still does not show while its parent
	/// is inactive.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static SpriteText Label(string name, GameObject parent, string text = "")
	{
		SpriteText label = Obj(name, parent).AddComponent<SpriteText>();
		label.Text = text;
		return label;
	}

	/// <summary>A picture, shown as its word.</summary>
	static GameObject Mark(string name, GameObject parent, string word, bool active)
	{
		GameObject go = Label(name, parent, word).gameObject;
		// The word stands for the picture, and active sets whether it shows at first.
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The script may be null, as for the gates and the language list, leaving the control with
	/// nothing to invoke.
	/// </summary>
	static T Control<T>(string name, GameObject parent, MonoBehaviour script, string method) where T : UIInputControl
	{
		T control = Obj(name, parent).AddComponent<T>();
		control.scriptWithMethodToInvoke = script;
		control.methodToInvoke = method;
		return control;
	}

	static UIButton Button(string name, GameObject parent, string method)
	{
		return Control<UIButton>(name, parent, click, method);
	}

	static AudioSource Sound(string name, GameObject parent)
	{
		AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
		// Each sound is created silent and waits for the shop to play it.
		source.playOnAwake = false;
		return source;
	}

	/// <summary>A hidden panel with a text, a button calling yes and one calling no (when given).</summary>
	static GameObject Panel(string name, string text, string yes, string no)
	{
		GameObject go = Obj(name, null, false);
		Label("Text", go, text);
		Button("BtnYes", go, yes);
		if (no != null)
			Button("BtnNo", go, no);
		return go;
	}

	/// <summary>A shop model: the player (skin, show animations) with its hands and default arms.</summary>
	static ChangeWeapon Model(GameObject mgr, string name, string show, string weapon, bool twoHands, bool gunLeftHand, Material skin)
	{
		// RotateMan sits on the model root, and the show animation name goes to ShowMessage.
		GameObject go = Obj(name, mgr);
		go.AddComponent<RotateMan>();
		ChangeWeapon cw = go.AddComponent<ChangeWeapon>();
		cw.ShowMessage = show;
		cw.Player = Obj("Player", go);
		cw.Player.AddComponent<Animation>();
		cw.Player.AddComponent<PlayerShow>();
		cw.Player.AddComponent<MeshRenderer>().sharedMaterial = skin;
		cw.PlayerHand = Obj("PlayerHand", cw.Player);
		// Each hand holds an inactive child named after the weapon id, for example "WEAPON_3".
		// Only the two-handed model gets a second one.
		Obj(weapon, cw.PlayerHand, false);
		if (twoHands)
		{
			cw.PlayerLeftHand = Obj("PlayerLeftHand", cw.Player);
			Obj(weapon, cw.PlayerLeftHand, false);
		}
		cw.PlayerGunHand = Obj("PlayerGunHand", cw.Player);
		// The default gun GUN_1 is created inactive.
		cw.DefaultGun = Obj("GUN_1", cw.PlayerGunHand, false);
		if (gunLeftHand)
			cw.PlayerGunLeftHand = Obj("PlayerGunLeftHand", cw.Player);
		// Set aside (hidden from the camera) once its parts sit on it.
		go.transform.localPosition = new Vector3(0, 0, -1520f);
		return cw;
	}

	/// <summary>One shop item prefab: a BuyItemEvent with the parts it names.</summary>
	static GameObject Item(string name, string method)
	{
		GameObject go = new GameObject(name);
		BuyItemEvent item = go.AddComponent<BuyItemEvent>();
		// BtnBuy invokes the method on this item's own BuyItemEvent, not on ClickOnMe.
		item.btnBuy = Control<UIButton>("BtnBuy", go, item, method);
		item.LblBuy = Label("LblBuy", item.btnBuy.gameObject);
		item.ItemPic = Obj("ItemPic", go);
		item.ItemPic.AddComponent<MeshRenderer>();
		item.ItemName = Label("ItemName", go);
		item.textHandler = item.ItemName.gameObject.AddComponent<TextHandler>();
		item.ItemDes = Label("ItemDes", go);
		item.ItemPrice = Label("ItemPrice", go);
		item.LblMaxCount = Label("LblMaxCount", go);
		item.LblCount = Label("LblCount", go);
		item.LblDamage = Label("LblDamage", go, "ATK");
		item.LblDamageNum = Label("LblDamageNum", go);
		// Of the six marks, only the coin mark starts visible.
		item.ImgMoney = Mark("ImgMoney", go, "coins", true);
		item.ImgStone = Mark("ImgStone", go, "gems", false);
		item.ImgLock = Mark("ImgLock", go, "locked", false);
		item.ImgNew = Mark("ImgNew", go, "new", false);
		item.eq = Mark("Equipped", go, "equipped", false);
		item.own = Mark("Owned", go, "owned", false);
		// Made an asset only after all its parts are attached.
		EngineHost.MakeAsset(go);
		return go;
	}

	/// <summary>The models and pictures the shop loads by name: blank stand-ins.</summary>
	static void RegisterResources()
	{
		var names = new List<string>();
		// Ten weapons and ten guns give twenty names. "Weapon/WEAPON_3" registers "WEAPON_3",
		// "WEAPON_3_left" and the picture "Others/Texture/Weapons/WEAPON_3".
		for (int i = 1; i <= 10; i++)
		{
			names.Add("Weapon/WEAPON_" + i);
			names.Add("Gun/GUN_" + i);
		}
		foreach (string model in names)
		{
			EngineHost.RegisterResource(model, new GameObject(model.Substring(model.IndexOf('/') + 1)));
			EngineHost.RegisterResource(model + "_left", new GameObject(model.Substring(model.IndexOf('/') + 1) + "_left"));
			string pic = model.StartsWith("Weapon") ? "Others/Texture/Weapons/" : "Others/Texture/Guns/";
			Blank(pic + model.Substring(model.IndexOf('/') + 1));
		}
		// Skins 0 and 12–15.
		foreach (int id in new[] { 0, 12, 13, 14, 15 })
			Blank("Skin/" + id);
		// Fifteen pictures each for power-ups, accessories and the bank, 45 in all.
		for (int id = 1; id <= 15; id++)
		{
			Blank("Others/Texture/Powerups/" + id);
			Blank("Others/Texture/Accessory/" + id);
			Blank("Others/Texture/Bank/" + id);
		}
	}

	static void Blank(string path)
	{
		// A 1×1 texture named after the last path segment, so "Skin/12" is named "12".
		EngineHost.RegisterResource(path, new Texture2D(1, 1) { name = path.Substring(path.LastIndexOf('/') + 1) });
	}
}
