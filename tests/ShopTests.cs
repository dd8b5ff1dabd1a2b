/*
 * Exercises the shop scene end to end. Each test builds a new game, seeds saved prefs, opens the
 * shop and feeds tap, send, frame and mouse commands through the shared test host, then checks the
 * printed widget text, the dumped prefs and live scene objects. Each fact starts its own save
 * folder through Shop or TestHost.Run and continues it with TestHost.More, so later assertions see
 * the state that earlier commands left. Store purchases answer unpaid unless a test wraps its run
 * in Paid, which swaps the static AppStore.Pay delegate while the run lasts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop scene as the example builds it, driven by the host's commands.</summary>
public class ShopTests
{
	/// <summary>
	/// Path prefix of the weapon list's buttons; an item index and a child name follow, as in
	/// Weapon + "4/ItemName".
	/// </summary>
	const string Weapon = "WeaponList/BtnContainer/";

	/// <summary>A new game with the saved prefs given ("Key=1 Other=text"), then the shop opened and the commands run.</summary>
	static string Shop(string prefs, params string[] commands)
	{
		// Each Key=Value pair becomes a "pref Key Value" command that runs before the shop scene
		// opens, so the values are in place when the shop first reads them; "Coin=5000 Boost4=5"
		// gives "pref Coin 5000", "pref Boost4 5", "scene shop". Every '=' turns into a space, and
		// an empty string seeds nothing.
		return TestHost.Run(prefs.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(p => "pref " + p.Replace('=', ' '))
			.Concat(new[] { "scene shop" }).Concat(commands).ToArray());
	}

	/// <summary>Runs the commands with the store answering paid.</summary>
	static string Paid(Func<string> run)
	{
		// AppStore.Pay is static, so the old delegate is kept and put back in finally even when an
		// assertion throws; otherwise later tests would see paid purchases. Tests in the assembly
		// run one at a time, which keeps the swap from reaching other tests.
		Func<string, bool> unpaid = AppStore.Pay;
		AppStore.Pay = id => true;
		try { return run(); }
		finally { AppStore.Pay = unpaid; }
	}

	static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	[Fact]
	public void OpeningShowsLevelBalancesWeaponsSettingsBarsAndDiscountTip()
	{
		// A new game starts at level 1 with 1000 coins, 20 gems, music and sound on and empty
		// bars, and with no MaxGate pref neither bag panel appears.
		string shown = Shop("", "show");
		Assert.Contains("ShopUI/Level: 001", shown);
		Assert.Contains("MoneyBar/Coin: 1000", shown);
		Assert.Contains("MoneyBar/Stone: 20", shown);
		Assert.Contains(Weapon + "4/ItemName: Steel Sword", shown);
		Assert.Contains("LblMusic: Music: On", shown);
		Assert.Contains("LblSound: Sound: On", shown);
		Assert.Contains("LblHealthBar: 0", shown);
		Assert.Contains("LblPowerBar: 0", shown);
		Assert.Contains("tipNotice/Text: New!", shown);
		Assert.DoesNotContain("newPlayerPanel", shown);
		Assert.DoesNotContain("discountPanel", shown);
		// The level label pads to three digits, so 12 prints as 012.
		Assert.Contains("Level: 012", Shop("Level=12", "show"));
	}

	[Fact]
	public void BrowsingListsShowNamesPricesAndMarks()
	{
		string weapons = Shop("", "show");
		// Weapon 1 starts equipped and weapon 2 owned, weapon 5 is locked, and weapon 6 is priced
		// at 30 gems.
		Assert.Contains(Weapon + "1/Equipped: equipped", weapons);
		Assert.Contains(Weapon + "2/Owned: owned", weapons);
		Assert.Contains(Weapon + "4/ImgNew: new", weapons);
		Assert.Contains(Weapon + "5/ImgLock: locked", weapons);
		Assert.Contains(Weapon + "6/ItemPrice: 30", weapons);
		Assert.Contains(Weapon + "6/ImgStone: gems", weapons);
		// Switching to guns hides the weapon list, so no weapon path prints.
		string guns = TestHost.More("tap BuyTypeList/Guns", "show");
		Assert.Contains("GunList/BtnContainer/2/ItemName: Revolvers", guns);
		Assert.Contains("GunList/BtnContainer/2/ItemPrice: 1000", guns);
		Assert.Contains("FirstGun/Text", guns);
		Assert.DoesNotContain(Weapon, guns);
		Assert.Contains("CrystalList/BtnContainer/3/ItemName: Focus Crystal", TestHost.More("tap BuyTypeList/Crystal", "show"));
		string powerups = TestHost.More("tap BuyTypeList/PowerUps", "show");
		// On a new game bars show Own:0, item 12 is got through Share rather than bought, and item
		// 13 is locked.
		Assert.Contains("PowerUpList/BtnContainer/1/LblCount: Own:0", powerups);
		Assert.Contains("PowerUpList/BtnContainer/12/BtnBuy/LblBuy: Share", powerups);
		Assert.Contains("PowerUpList/BtnContainer/13/ImgLock: locked", powerups);
		string bank = TestHost.More("tap Panel1/BtnBank", "show");
		Assert.Contains("MoneyItem(Clone)/ItemName: 1000 Gems", bank);
		Assert.Contains("MoneyItem(Clone)/LblDamageNum: ￥30.00", bank);
		Assert.DoesNotContain("PowerUpList", bank);
		Assert.Contains("Tab3Panel/Title: Skills", TestHost.More("tap TabList/Tab3", "show"));
		Assert.Contains("Tab6Panel/BankList", TestHost.More("tap TabList/Tab6", "show"));
		// BtnSkill opens the same skills panel as Tab3, and BtnShop returns to the weapon list.
		Assert.Contains("Tab3Panel/Title: Skills", TestHost.More("tap Panel1/BtnSkill", "show"));
		Assert.Contains("Tab1Panel/Title: Game", TestHost.More("tap Panel1/BtnGame", "show"));
		Assert.Contains(Weapon + "4/ItemName", TestHost.More("tap Panel1/BtnShop", "show"));
	}

	[Fact]
	public void BuyingWithCoinsOwnsTheItemAndShortfallOffersTheRightPack()
	{
		// Steel Sword costs 800: coins drop from 1000 to 200, and its id joins MyWeapons after the
		// starting 1,2,3.
		string bought = Shop("", "tap " + Weapon + "4/BtnBuy", "show", "prefs");
		Assert.Contains("MoneyBar/Coin: 200", bought);
		Assert.Contains(Weapon + "4/BtnBuy/LblBuy: Equip", bought);
		Assert.Contains("MyWeapons = 1,2,3,4", bought);
		// Gun 2 costs 1000 coins, more than the 200 left, so the tap opens a tip that offers a
		// coin pack and a usable TryOn button.
		string tip = TestHost.More("tap BuyTypeList/Guns", "tap GunList/BtnContainer/2/BtnBuy", "show");
		Assert.Contains("Tip/TipText: 金币数量不足，花费 1 元购买 1000 金币!", tip);
		Assert.Contains("Tip/TryOn: NORMAL", tip);
		// TryOn puts GUN_2 on the model, and closing the tip with TipBuyNo removes it and restores
		// GUN_1.
		TestHost.More("tap Tip/TryOn");
		Assert.Equal("GUN_2", GameObject.Find("SwordModel").GetComponent<ChangeWeapon>().Gun.name);
		TestHost.More("tap Tip/TipBuyNo");
		Assert.Null(GameObject.Find("Tip"));
		Assert.Equal("GUN_1", GameObject.Find("SwordModel").GetComponent<ChangeWeapon>().Gun.name);
		// Accepting asks the store for packcoin_zero; the store answers unpaid, so no coins are
		// added.
		string yes = TestHost.More("tap GunList/BtnContainer/2/BtnBuy", "tap Tip/TipBuyYes", "show");
		Assert.Contains("[store] purchase packcoin_zero: unpaid", yes);
		Assert.Contains("MoneyBar/Coin: 200", yes);
	}

	[Fact]
	public void ShortOfGemsOffersTheGemPackThatCoversIt()
	{
		// Crystal 3 runs short of gems and is offered the 40-gem pack packgem_one, while crystal
		// 5's shortfall leads to packcoin_two instead.
		string tip = Shop("", "tap BuyTypeList/Crystal", "tap CrystalList/BtnContainer/3/BtnBuy", "show");
		Assert.Contains("宝石数量不足，花费 3 元购买 40 宝石!", tip);
		Assert.Contains("[store] purchase packgem_one: unpaid", TestHost.More("tap Tip/TipBuyYes"));
		Assert.Contains("packcoin_two", TestHost.More("tap CrystalList/BtnContainer/5/BtnBuy", "tap Tip/TipBuyYes"));
	}

	[Fact]
	public void LockedItemsAreRefused()
	{
		// Even with ample money, locked weapon 5 and locked suit 13 do not sell: balances keep
		// their seeded values and neither owned list is written.
		string shown = Shop("Coin=99999 Stone=999", "tap " + Weapon + "5/BtnBuy", "tap BuyTypeList/PowerUps", "tap PowerUpList/BtnContainer/13/BtnBuy", "show", "prefs");
		Assert.Contains("MoneyBar/Coin: 99999", shown);
		Assert.Contains("MoneyBar/Stone: 999", shown);
		Assert.DoesNotContain("MyWeapons", shown);
		Assert.DoesNotContain("MySkins", shown);
	}

	[Fact]
	public void EquippingAWeaponShowsItInHandAndIsSavedAndShownAgain()
	{
		// Weapon 3 is owned from the start, so its button equips it at once: the sound plays,
		// WeaponInHand saves 3, weapon 1 goes back to Equip and ATK reads 32.
		string equipped = Shop("", "tap " + Weapon + "3/BtnBuy", "show", "prefs");
		Assert.Contains("[sound] play SoundWeapnOn", equipped);
		Assert.Contains("WeaponInHand = 3", equipped);
		Assert.Contains(Weapon + "3/Equipped: equipped", equipped);
		Assert.Contains(Weapon + "1/BtnBuy/LblBuy: Equip", equipped);
		Assert.Contains("PlayerInfo/Damage: ATK : 32", equipped);
		// Reopening the shop reads WeaponInHand back, so ShowPlayerMgr picks BladeModel and that
		// model holds WEAPON_3.
		string again = TestHost.More("scene shop", "inspect ShowPlayerMgr", "inspect BladeModel", "show");
		Assert.Contains("CurrentModel = BladeModel", again);
		Assert.Contains("Weapon = WEAPON_3", again);
		Assert.Contains(Weapon + "3/Equipped: equipped", again);
	}

	[Fact]
	public void BoughtGunFromResourcesIsEquippedOnEveryModel()
	{
		// The first tap buys gun 2 for 1000 of the 5000 coins and the second tap equips it; the
		// gun object then sits in the hands of both SwordModel and DoubleModel.
		string shown = Shop("Coin=5000", "tap BuyTypeList/Guns", "tap GunList/BtnContainer/2/BtnBuy", "tap GunList/BtnContainer/2/BtnBuy", "show", "prefs");
		Assert.Contains("GunInHand = 2", shown);
		Assert.Contains("GunList/BtnContainer/2/Equipped: equipped", shown);
		Assert.Equal("GUN_2", GameObject.Find("SwordModel").GetComponent<ChangeWeapon>().Gun.name);
		Assert.NotNull(GameObject.Find("SwordModel/Player/PlayerGunLeftHand/GUN_2"));
		Assert.NotNull(GameObject.Find("DoubleModel/Player/PlayerGunHand/GUN_2"));
	}

	[Fact]
	public void CrystalsFillTheSlotsAndTheFirstInComesOutWhenFull()
	{
		// The player starts with one crystal slot, so buying and equipping crystal 1 and then
		// crystal 2 leaves only 2 on, and crystal 1 drops back to Equip.
		string one = Shop("Coin=10000", "tap BuyTypeList/Crystal", "tap CrystalList/BtnContainer/1/BtnBuy", "tap CrystalList/BtnContainer/1/BtnBuy",
			"tap CrystalList/BtnContainer/2/BtnBuy", "tap CrystalList/BtnContainer/2/BtnBuy", "show", "prefs");
		Assert.Contains("CrystalsOn = 2", one);
		Assert.Contains("CrystalList/BtnContainer/2/Equipped: equipped", one);
		Assert.Contains("CrystalList/BtnContainer/1/BtnBuy/LblBuy: Equip", one);
		// Item 6 buys a slot (Slots 2, Own:2), after which equipping crystal 1 adds it beside 2
		// instead of replacing it.
		string two = TestHost.More("tap CrystalList/BtnContainer/6/BtnBuy", "tap CrystalList/BtnContainer/1/BtnBuy", "show", "prefs");
		Assert.Contains("Slots = 2", two);
		Assert.Contains("CrystalsOn = 2,1", two);
		Assert.Contains("CrystalList/BtnContainer/6/LblCount: Own:2", two);
	}

	[Fact]
	public void TheSlotIsSoldOutOnceEverySlotIsBought()
	{
		// At Slots=3 the slot item is sold out: the label reads Max, no price prints, and the tap
		// leaves the 20 gems untouched.
		string shown = Shop("Slots=3", "tap BuyTypeList/Crystal", "tap CrystalList/BtnContainer/6/BtnBuy", "show");
		Assert.Contains("CrystalList/BtnContainer/6/BtnBuy/LblBuy: Sold out", shown);
		Assert.Contains("CrystalList/BtnContainer/6/LblCount: Max", shown);
		Assert.DoesNotContain("CrystalList/BtnContainer/6/ItemPrice", shown);
		Assert.Contains("MoneyBar/Stone: 20", shown);
	}

	[Fact]
	public void TryOnIsOfferedOnlyForWhatCanBeWorn()
	{
		// A crystal can't be worn, so its shortfall tip has no TryOn; neither does the power bar's
		// tip once gems are set to 0.
		string crystal = Shop("Coin=500", "tap BuyTypeList/Crystal", "tap CrystalList/BtnContainer/3/BtnBuy", "show");
		Assert.Contains("Tip/TipText", crystal);
		Assert.DoesNotContain("Tip/TryOn", crystal);
		string bar = TestHost.More("tap Tip/TipBuyNo", "tap BuyTypeList/Guns", "tap GunList/BtnContainer/2/BtnBuy", "tap Tip/TipBuyYes",
			"pref Stone 0", "tap Panel1/BtnPowerBar", "show");
		Assert.Contains("Tip/TipText", bar);
		Assert.DoesNotContain("Tip/TryOn", bar);
	}

	[Fact]
	public void ASuitBoughtAndEquippedDressesTheModel()
	{
		// MaxGate=2 unlocks suit 13. Buying it costs 50 gems (100 down to 50), the second tap
		// equips it, and the shop's Skin material takes texture 13.
		string shown = Shop("MaxGate=2 Stone=100", "tap BuyTypeList/PowerUps", "tap PowerUpList/BtnContainer/13/BtnBuy", "tap PowerUpList/BtnContainer/13/BtnBuy", "show", "prefs");
		Assert.Contains("SkinOnBody = 13", shown);
		Assert.Contains("MoneyBar/Stone: 50", shown);
		Assert.Contains("PowerUpList/BtnContainer/13/Equipped: equipped", shown);
		Assert.Equal("13", GameObject.Find("ShopUI").GetComponent<ShopInit>().Skin.mainTexture.name);
	}

	[Fact]
	public void SharingTheGameGivesTheShareSuit()
	{
		// Item 12 is got through its Share button without spending gems and can be equipped at
		// once.
		string shown = Shop("", "tap BuyTypeList/PowerUps", "tap PowerUpList/BtnContainer/12/BtnBuy", "show", "prefs");
		Assert.Contains("PowerUpList/BtnContainer/12/BtnBuy/LblBuy: Equip", shown);
		Assert.Contains("MySkins = 12", shown);
		Assert.Contains("MoneyBar/Stone: 20", shown);
	}

	[Fact]
	public void ASuitTriedOnIsTakenOffWhenTheTipCloses()
	{
		// Trying suit 13 on swaps the texture of the shop's Skin material, and TipBuyNo puts
		// texture 0 back on that same material.
		Shop("MaxGate=2", "tap BuyTypeList/PowerUps", "tap PowerUpList/BtnContainer/13/BtnBuy", "tap Tip/TryOn");
		Material skin = GameObject.Find("ShopUI").GetComponent<ShopInit>().Skin;
		Assert.Equal("13", skin.mainTexture.name);
		TestHost.More("tap Tip/TipBuyNo");
		Assert.Equal("0", skin.mainTexture.name);
	}

	[Fact]
	public void BarsAreBoughtUpTo99()
	{
		// One of each bar costs 200 coins and 5 gems in all, taken from 1000 coins and 100 gems.
		string one = Shop("Stone=100", "tap Panel1/BtnHealthBar", "tap Panel1/BtnEnergyBar", "tap Panel1/BtnPowerBar", "show");
		Assert.Contains("LblHealthBar: 1", one);
		Assert.Contains("LblEnergyBar: 1", one);
		Assert.Contains("LblPowerBar: 1", one);
		Assert.Contains("MoneyBar/Coin: 800", one);
		Assert.Contains("MoneyBar/Stone: 95", one);
		// At 99 the health bar refuses more: the label keeps 99, coins stay at 1000, and power-up
		// 1 shows Sold out.
		string full = Shop("HealthBar=99", "tap Panel1/BtnHealthBar", "tap BuyTypeList/PowerUps", "tap PowerUpList/BtnContainer/1/BtnBuy", "show");
		Assert.Contains("LblHealthBar: 99", full);
		Assert.Contains("MoneyBar/Coin: 1000", full);
		Assert.Contains("PowerUpList/BtnContainer/1/BtnBuy/LblBuy: Sold out", full);
	}

	[Fact]
	public void ABoostBoughtThenUsedRaisesTheStatsShown()
	{
		// Boost 4 costs 1000 coins, and once bought its button offers Use.
		string bought = Shop("Coin=5000", "tap BuyTypeList/PowerUps", "tap PowerUpList/BtnContainer/4/BtnBuy", "show");
		Assert.Contains("PowerUpList/BtnContainer/4/BtnBuy/LblBuy: Use", bought);
		Assert.Contains("MoneyBar/Coin: 4000", bought);
		// Using the boost plays its sound, saves BoostHP 50 and lifts HP to 550, which stays after
		// the shop reopens; after 20 frames the PlusHP object is gone and the button is back to
		// Buy.
		string used = TestHost.More("tap PowerUpList/BtnContainer/4/BtnBuy", "frames 20", "show", "prefs");
		Assert.Contains("[sound] play SoundBoost", used);
		Assert.Contains("PlayerInfo/Hp: HP : 550", used);
		Assert.Contains("BoostHP = 50", used);
		Assert.Contains("PowerUpList/BtnContainer/4/BtnBuy/LblBuy: Buy", used);
		Assert.Null(GameObject.Find("PlusHP"));
		Assert.Contains("PlayerInfo/Hp: HP : 550", TestHost.More("scene shop", "show"));
	}

	[Fact]
	public void BoostsStopSellingAtTheirLimit()
	{
		// With Boost4=5 saved, the boost is at its limit, so it shows Sold out and coins stay at
		// 5000.
		string shown = Shop("Coin=5000 Boost4=5", "tap BuyTypeList/PowerUps", "tap PowerUpList/BtnContainer/4/BtnBuy", "show");
		Assert.Contains("PowerUpList/BtnContainer/4/BtnBuy/LblBuy: Sold out", shown);
		Assert.Contains("MoneyBar/Coin: 5000", shown);
	}

	[Fact]
	public void BuyingAndUpgradingSkillsChangesTheSkillsTheBattleUses()
	{
		// Skills are changed by messages to ShopUI and read back from the battle's Player.
		// Upgraded SWORD_1 reaches level 2 and bought SWORD_12 level 1, while SWORD_22, upgraded
		// without being bought, stays at level 0 with zero stats.
		string sword = Shop("", "send ShopUI BuySkill SWORD_12", "send ShopUI UpgradeSkill SWORD_1", "send ShopUI UpgradeSkill SWORD_22", "scene battle", "inspect Player");
		Assert.Contains("Skill1 = SWORD_1 lv2 cost 30 cd 5 damage x2 +30", sword);
		Assert.Contains("Skill12 = SWORD_12 lv1 cost 0 cd 0 damage x3 +25", sword);
		Assert.Contains("Skill42 = SWORD_22 lv0 cost 0 cd 0 damage x0 +0", sword);
		// Equipping owned weapon 2 puts GLOVE_2 in skill slot 2, and the upgrade takes it to level
		// 2.
		string gloves = TestHost.More("scene shop", "tap " + Weapon + "2/BtnBuy", "send ShopUI UpgradeSkill GLOVE_2", "scene battle", "inspect Player");
		Assert.Contains("Skill2 = GLOVE_2 lv2 cost 35 cd 7 damage x3 +35", gloves);
	}

	[Fact]
	public void MusicAndSoundSwitchOffAndStayOff()
	{
		// With sound off the purchase still happens (coins 1000 to 200) but no purchase sound
		// plays. Both switches save 0 and still hold after the shop reopens, with no BackMusic
		// object.
		string off = Shop("", "tap Panel1/BtnMusic", "tap Panel1/BtnSound", "tap " + Weapon + "4/BtnBuy", "show", "prefs");
		Assert.Contains("[sound] stop shop_music", off);
		Assert.DoesNotContain("SoundBuy", off);
		Assert.Contains("MoneyBar/Coin: 200", off);
		Assert.Contains("LblMusic: Music: Off", off);
		Assert.Contains("LblSound: Sound: Off", off);
		Assert.Contains("Music = 0", off);
		Assert.Contains("Sound = 0", off);
		Assert.Null(GameObject.Find("BackMusic"));
		string again = TestHost.More("scene shop", "show");
		Assert.Contains("LblMusic: Music: Off", again);
		Assert.Null(GameObject.Find("BackMusic"));
		// Turning sound back on plays the tap sound straight away.
		Assert.Contains("[sound] play SoundShopTap", TestHost.More("tap Panel1/BtnSound"));
		Assert.Contains("LanguageList/English", TestHost.More("tap Panel1/BtnLanguage", "show"));
	}

	[Fact]
	public void DailyBonusShowsOnTheDaysFirstOpenAndGivesItsReward()
	{
		// On a new game the daily bonus panel shows, and SwordModel stays hidden until the bonus
		// is taken.
		Assert.Contains("Today/Text", Shop("", "show"));
		Assert.Null(GameObject.Find("SwordModel"));
		// Taking day 1's bonus adds 500 coins and reports a DailyBonus_1 event, and reopening the
		// shop the same day shows no panel.
		string taken = TestHost.More("tap Today/BtnYes", "show");
		Assert.Contains("[umeng] event DailyBonus_1", taken);
		Assert.Contains("MoneyBar/Coin: 1500", taken);
		Assert.NotNull(GameObject.Find("SwordModel"));
		Assert.DoesNotContain("Today/Text", TestHost.More("scene shop", "show"));
	}

	[Fact]
	public void EachDayHasItsOwnReward()
	{
		// A saved daycount with an earlier bonusday makes the panel show again: daycount 1 gives 5
		// health bars, and daycount 9 gives 30 gems (20 to 50).
		Assert.Contains("LblHealthBar: 5", Shop("daycount=1 bonusday=2000-01-01", "tap Today/BtnYes", "show"));
		Assert.Contains("MoneyBar/Stone: 50", Shop("daycount=9 bonusday=2000-01-01", "tap Today/BtnYes", "show"));
	}

	[Fact]
	public void BagsOpenByMaxGateCloseAndAskTheStore()
	{
		// MaxGate 3 opens the new-player bag and MaxGate 5 the discount bag. BtnNo closes the
		// panel, btnShopNewPlayer reopens it, and BtnYes asks the store for recommend_one or
		// recommend_two.
		Assert.Contains("newPlayerPanel/Text", Shop("MaxGate=3", "show"));
		Assert.DoesNotContain("newPlayerPanel/Text", TestHost.More("tap newPlayerPanel/BtnNo", "show"));
		// An unpaid answer leaves the panel up and writes no NewPlayerBag pref.
		string asked = TestHost.More("tap Panel1/btnShopNewPlayer", "tap newPlayerPanel/BtnYes", "show", "prefs");
		Assert.Contains("[store] purchase recommend_one: unpaid", asked);
		Assert.Contains("newPlayerPanel/Text", asked);
		Assert.DoesNotContain("NewPlayerBag", asked);
		Assert.Contains("discountPanel/Text", Shop("MaxGate=5", "show"));
		Assert.Contains("[store] purchase recommend_two: unpaid", TestHost.More("tap discountPanel/BtnYes"));
	}

	[Fact]
	public void APaidBagCreditsItAndHidesItsButtons()
	{
		// Once paid, the bag adds 5000 coins and 50 gems, saves NewPlayerBag 1 and hides its
		// button, which stays hidden after the shop reopens.
		string paid = Paid(() => Shop("MaxGate=3", "tap newPlayerPanel/BtnYes", "show", "prefs"));
		Assert.Contains("MoneyBar/Coin: 6000", paid);
		Assert.Contains("MoneyBar/Stone: 70", paid);
		Assert.Contains("NewPlayerBag = 1", paid);
		Assert.DoesNotContain("btnShopNewPlayer", paid);
		Assert.DoesNotContain("btnShopNewPlayer", TestHost.More("scene shop", "show"));
	}

	[Fact]
	public void BankPacksAskTheStoreAndCreditOnlyWhenPaid()
	{
		// The BtnBuy#8 tap asks for packgem_one, and since it is unpaid, coins stay at 1000; a
		// paid tap on the plain BtnBuy path adds 1000 coins.
		string unpaid = Shop("", "tap Panel1/BtnBank", "tap MoneyItem(Clone)/BtnBuy#8", "show");
		Assert.Contains("[store] purchase packgem_one: unpaid", unpaid);
		Assert.Contains("MoneyBar/Coin: 1000", unpaid);
		Assert.Contains("MoneyBar/Coin: 2000", Paid(() => TestHost.More("tap MoneyItem(Clone)/BtnBuy", "show")));
	}

	[Fact]
	public void ArrivingForTheGateListOpensTab5WithTheGatesReached()
	{
		// GoShop=3 opens the gate list instead of the weapon list, enabling gates up to MaxGate 3
		// and disabling gate 4; the visit saves Scene 1 and clears GoShop.
		string shown = Shop("GoShop=3 MaxGate=3", "show", "prefs");
		Assert.Contains("FloorList/Gate3: NORMAL", shown);
		Assert.Contains("FloorList/Gate4: DISABLED", shown);
		Assert.DoesNotContain(Weapon, shown);
		Assert.Contains("Scene = 1", shown);
		Assert.Contains("GoShop = 0", shown);
		// Tapping the disabled Gate4 does nothing, while Gate2 saves Gate 2 and requests the level
		// load.
		string play = TestHost.More("tap Gate4", "tap Gate2", "prefs");
		Assert.Contains("[level] Loading", play);
		Assert.Contains("Gate = 2", play);
	}

	[Fact]
	public void PlayerInfoShowsTheLevelsStats()
	{
		// At level 3 with 40 experience, the bar needs 300 and the stats read HP 600, ATK 36 and
		// SP 120.
		string shown = Shop("Level=3 Exp=40", "show");
		Assert.Contains("PlayerInfo/Exp: EXP : 40/300", shown);
		Assert.Contains("PlayerInfo/Hp: HP : 600", shown);
		Assert.Contains("PlayerInfo/Damage: ATK : 36", shown);
		Assert.Contains("PlayerInfo/Sp: SP : 120", shown);
	}

	[Fact]
	public void DraggingInsideTheModelAreaTurnsTheModel()
	{
		// Taking the bonus shows SwordModel, and a drag held at x 150 leaves the model turned to
		// 10 degrees.
		Shop("", "tap Today/BtnYes", "mouse 150 300 down", "frames 1", "mouse 150 300 hold", "frames 4", "mouse 150 300 up", "frames 3");
		Assert.Equal(10f, GameObject.Find("SwordModel").transform.localEulerAngles.y, 2);
		// A drag at x 300 ends with the angle at 4, and one at x 50, outside the model area,
		// leaves it there.
		TestHost.More("mouse 300 300 down", "frames 1", "mouse 300 300 hold", "frames 2", "mouse 300 300 up", "frames 1");
		Assert.Equal(4f, GameObject.Find("SwordModel").transform.localEulerAngles.y, 2);
		TestHost.More("mouse 50 300 down", "frames 1", "mouse 50 300 hold", "frames 4");
		Assert.Equal(4f, GameObject.Find("SwordModel").transform.localEulerAngles.y, 2);
	}
}
