/*
 * Keeps the player's progress in PlayerPrefs and serves the shop catalogue from "|"-separated text
 * files. Getters read PlayerPrefs with a default, so an unset key acts as the new-game value
 * without being written, while setters and purchases write straight back. Data files are read once
 * into _tables; each row is a string array addressed by column number, and column 0 is the id that
 * Row matches. Paying (ConsumeCoin, ConsumeStone) and recording an item (Buy and Add methods) are
 * separate calls, so the caller chooses their order. GetPlayerInfo runs again after any change to
 * level, weapon or boosts, which keeps the one shared PlayerData current.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The saved game and the shop's catalogue. Everything the player has is kept in PlayerPrefs (a
/// fresh PlayerPrefs is a new game); the catalogue, level table and skills are read from the
/// "|"-separated data files under StreamingAssets.
/// </summary>
public class ShopData
{
    /// <summary>
    /// Cap on each kind of stored bar, applied by AddInt: 97 bars plus 5 are stored as 99.
    /// </summary>
    private const int MaxBars = 99;
    /// <summary>
    /// Ceiling for BuyOnceAccessorySlot; the slot count starts at 1.
    /// </summary>
    public const int MaxSlots = 3;
    private const int MaxSkillLevel = 5;
    private const int StartCoin = 1000;
    private const int StartStone = 20;
    /// <summary>
    /// Default owned lists as comma-separated ids, in effect whenever the MyWeapons or MyGuns key
    /// is unset.
    /// </summary>
    private const string StartWeapons = "1,2,3";
    private const string StartGuns = "1";

    /// <summary>
    /// Created on first use by Instance; as a plain class it outlives scene loads.
    /// </summary>
    private static ShopData _instance;
    /// <summary>
    /// The one object GetPlayerInfo hands out; refreshes rewrite its fields, so anyone holding it
    /// sees the new stats.
    /// </summary>
    private readonly PlayerData _player = new PlayerData();
    /// <summary>
    /// Parsed data files keyed by file name without extension, each row already split on "|".
    /// </summary>
    private readonly Dictionary<string, List<string[]>> _tables = new Dictionary<string, List<string[]>>();
    /// <summary>
    /// Folder the cached tables were read from; when it changes, the cache is emptied.
    /// </summary>
    private string _dataPath;

    public static ShopData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShopData();
            }
            return _instance;
        }
    }

    #region data files and prefs
    private List<string[]> Table(string name)
    {
        // Starts out null, so the first call always clears and sets the folder; later calls reload
        // only if the streaming assets folder has changed.
        if (_dataPath != Application.streamingAssetsPath)
        {
            _dataPath = Application.streamingAssetsPath;
            _tables.Clear();
        }
        List<string[]> rows;
        if (!_tables.TryGetValue(name, out rows))
        {
            // Blank lines and lines starting with "#" are dropped; fields are not trimmed, so
            // spaces around "|" stay part of the value.
            rows = File.ReadAllLines(Path.Combine(_dataPath, name + ".txt"))
                .Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split('|')).ToList();
            _tables[name] = rows;
        }
        return rows;
    }

    private string[] Row(string table, object id)
    {
        // Compares column 0 with the id's text, so 1 and "1" find the same row; gives null when
        // nothing matches.
        return Table(table).FirstOrDefault(r => r[0] == id.ToString());
    }

    private static string[] Column(List<string[]> rows, int i)
    {
        return rows.Select(r => r[i]).ToArray();
    }

    /// <summary>
    /// Throws on text that is not a plain integer, so every numeric column read through it must
    /// hold one.
    /// </summary>
    private static int Int(string s)
    {
        return int.Parse(s);
    }

    private static int GetInt(string key, int start)
    {
        // An unset key gives start without storing it, so new-game values stay implicit until
        // something is saved.
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : start;
    }

    private static List<string> GetList(string key, string start)
    {
        string s = PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : start;
        // Empty entries are dropped: an empty start gives an empty list and "1,,2" gives two ids.
        return s.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    private static void AddToList(string key, string start, string id)
    {
        List<string> list = GetList(key, start);
        // A duplicate writes nothing; the first real add also stores the defaults, so adding "4"
        // to an unset MyWeapons saves "1,2,3,4".
        if (!list.Contains(id))
        {
            list.Add(id);
            PlayerPrefs.SetString(key, string.Join(",", list.ToArray()));
        }
    }

    private static int AddInt(string key, int start, int add, int max)
    {
        // Adds, clips at max, always writes the result and returns it.
        int value = Mathf.Min(GetInt(key, start) + add, max);
        PlayerPrefs.SetInt(key, value);
        return value;
    }
    #endregion

    #region coins and gems
    public int GetCoin()
    {
        return GetInt("Coin", StartCoin);
    }

    public int GetStone()
    {
        return GetInt("Stone", StartStone);
    }

    /// <summary>
    /// Pays the price when the coins suffice; balance is the balance after, or as it is when short.
    /// </summary>
    public bool ConsumeCoin(int price, out int balance)
    {
        return Consume("Coin", StartCoin, price, out balance);
    }

    public bool ConsumeStone(int price, out int balance)
    {
        return Consume("Stone", StartStone, price, out balance);
    }

    private static bool Consume(string key, int start, int price, out int balance)
    {
        balance = GetInt(key, start);
        // When short nothing is written and balance keeps the current amount: 30 coins against a
        // price of 50 returns false with balance 30, while 80 coins store and report 30.
        if (balance < price)
        {
            return false;
        }
        balance -= price;
        PlayerPrefs.SetInt(key, balance);
        return true;
    }

    public int BuyCoin(int count)
    {
        // Returns the coin balance after the addition.
        return AddInt("Coin", StartCoin, count, int.MaxValue);
    }

    public int BuyStone(int count)
    {
        return AddInt("Stone", StartStone, count, int.MaxValue);
    }

    /// <summary>
    /// Banks the coins picked up in battle.
    /// </summary>
    public void SyncCoinBank(int money)
    {
        BuyCoin(money);
    }

    /// <summary>
    /// Asks the store for a real-money product (bank packs and the two bags) and credits it only
    /// when the store answers paid.
    /// </summary>
    public void MoneyPurchase(string productId)
    {
        // A null id, or one without a bank row, stops here before the store is asked. Bank
        // columns: 0 product id, 1 price in cents, 2 coins, 3 gems, 4 description.
        string[] row = productId == null ? null : Row("bank", productId);
        if (row == null || !AppStore.Purchase(productId))
        {
            return;
        }
        // Only amounts above zero are credited, through ShopInit rather than this class.
        if (Int(row[2]) > 0)
        {
            ShopInit.Instance.BuyCoin(Int(row[2]));
        }
        if (Int(row[3]) > 0)
        {
            ShopInit.Instance.BuyStone(Int(row[3]));
        }
        // The two bag products are recorded as bought and their buttons hidden.
        if (productId == "recommend_one")
        {
            PlayerPrefs.SetInt("NewPlayerBag", 1);
            ClickOnMe.Instance.HideNewPlayerBag();
        }
        else if (productId == "recommend_two")
        {
            PlayerPrefs.SetInt("DiscountBag", 1);
            ClickOnMe.Instance.HideDiscountBag();
        }
    }

    public string[] BankNameList(out string[] description, out string[] productIds, out string[] priceCents, out string[] coins)
    {
        // Only ids starting with "pack" are listed, which leaves the bag products out; the
        // returned array is column 0, the same as productIds.
        List<string[]> rows = Table("bank").Where(r => r[0].StartsWith("pack")).ToList();
        description = Column(rows, 4);
        productIds = Column(rows, 0);
        priceCents = Column(rows, 1);
        coins = Column(rows, 2);
        return Column(rows, 0);
    }
    #endregion

    #region level and stats
    public int GetLevel()
    {
        // Level 1 when nothing is saved.
        return GetInt("Level", 1);
    }

    public void SetLevel(int level)
    {
        PlayerPrefs.SetInt("Level", level);
        // Refreshes the shared stats so HP, SP, damage and the experience needed match the new
        // level.
        GetPlayerInfo();
    }

    public void SetExp(int exp)
    {
        PlayerPrefs.SetInt("Exp", exp);
        // Only EXP changes on the shared object; the other stats stay as last refreshed.
        _player.EXP = exp;
    }

    public int GetMaxGate()
    {
        return GetInt("MaxGate", 1);
    }

    /// <summary>
    /// The stats of the level (the last row past the table's end) with the boosts used and the
    /// damage of the weapon in hand. Always the same object, refreshed.
    /// </summary>
    public PlayerData GetPlayerInfo()
    {
        List<string[]> levels = Table("levels");
        // The level is clamped to the table: level 0 reads the first row, and level 12 with 10
        // rows reads index 9. Level columns: 1 experience to the next level, 2 HP, 3 SP, 4 damage.
        string[] row = levels[Mathf.Clamp(GetLevel(), 1, levels.Count) - 1];
        _player.EXP = GetInt("Exp", 0);
        _player.UpgradEXP = Int(row[1]);
        _player.HP = Int(row[2]) + GetInt("BoostHP", 0);
        _player.SP = Int(row[3]) + GetInt("BoostSP", 0);
        // Weapon damage is column 5 of the row for the weapon in hand, so that id must have a row
        // in weapons.txt.
        _player.Damage = Int(row[4]) + GetInt("BoostATK", 0) + Int(Row("weapons", GetWeaponInHand())[5]);
        return _player;
    }
    #endregion

    #region weapons and guns
    public string[] WeaponNameList(out string[] description, out string[] coins, out string[] gems, out string[] damage, out string[] type, out string[] ids, out string[] unlockGate)
    {
        return NameList(Table("weapons"), out description, out coins, out gems, out damage, out type, out ids, out unlockGate);
    }

    public string[] GunNameList(out string[] description, out string[] coins, out string[] gems, out string[] damage, out string[] type, out string[] ids, out string[] unlockGate)
    {
        return NameList(Table("guns"), out description, out coins, out gems, out damage, out type, out ids, out unlockGate);
    }

    private static string[] NameList(List<string[]> rows, out string[] description, out string[] coins, out string[] gems, out string[] damage, out string[] type, out string[] ids, out string[] unlockGate)
    {
        // The description is each row's last field, whatever the row's length; the other columns
        // are 0 id, 1 name, 2 type, 3 coin price, 4 gem price, 5 damage, 6 unlock gate.
        description = rows.Select(r => r[r.Length - 1]).ToArray();
        coins = Column(rows, 3);
        gems = Column(rows, 4);
        damage = Column(rows, 5);
        type = Column(rows, 2);
        ids = Column(rows, 0);
        unlockGate = Column(rows, 6);
        return Column(rows, 1);
    }

    /// <summary>
    /// ids: the ids owned; index: where they stand in the catalogue.
    /// </summary>
    public void GetMyWeaponList(out ArrayList ids, out ArrayList index)
    {
        MyList("weapons", GetList("MyWeapons", StartWeapons), out ids, out index);
    }

    public void GetMyGunList(out ArrayList ids, out ArrayList index)
    {
        MyList("guns", GetList("MyGuns", StartGuns), out ids, out index);
    }

    private void MyList(string table, List<string> owned, out ArrayList ids, out ArrayList index)
    {
        // Catalogue ids in file order; an owned id that is not in the catalogue gets index -1.
        List<string> all = Column(Table(table), 0).ToList();
        ids = new ArrayList(owned);
        // ids holds strings and index holds ints, both in the owned list's order.
        index = new ArrayList(owned.Select(id => all.IndexOf(id)).ToList());
    }

    public void BuyWeapon(string id)
    {
        AddToList("MyWeapons", StartWeapons, id);
    }

    public void BuyGun(string id)
    {
        AddToList("MyGuns", StartGuns, id);
    }

    /// <summary>
    /// Takes an owned weapon in hand (an id not owned is refused).
    /// </summary>
    public void SetWeaponInHand(string id)
    {
        // Ownership is checked on the text, so "01" is refused even when "1" is owned; the id is
        // then stored as an integer and the damage refreshed.
        if (GetList("MyWeapons", StartWeapons).Contains(id))
        {
            PlayerPrefs.SetInt("WeaponInHand", Int(id));
            GetPlayerInfo();
        }
    }

    public void SetGunInHand(string id)
    {
        if (GetList("MyGuns", StartGuns).Contains(id))
        {
            // No PlayerData stat depends on the gun, so nothing is refreshed here.
            PlayerPrefs.SetInt("GunInHand", Int(id));
        }
    }

    public int GetWeaponInHand()
    {
        return GetInt("WeaponInHand", 1);
    }

    public int GetGunInHand()
    {
        return GetInt("GunInHand", 1);
    }

    /// <summary>
    /// The style of the weapon in hand (1 sword, 2 long blade, 3 two hands) and its name.
    /// </summary>
    public int GetWeaponTypeInHand(out string name)
    {
        // Same row lookup as GetPlayerInfo: column 1 is the name, column 2 the style.
        string[] row = Row("weapons", GetWeaponInHand());
        name = row[1];
        return Int(row[2]);
    }

    /// <summary>
    /// The type of the gun in hand (1 handgun, 2 rifle, 3 special) and its name.
    /// </summary>
    public int GetGunTypeInHand(out string name)
    {
        string[] row = Row("guns", GetGunInHand());
        name = row[1];
        return Int(row[2]);
    }

    public int GetGunBaseDamage()
    {
        return Int(Row("guns", GetGunInHand())[5]);
    }

    /// <summary>
    /// Time between shots in hundredths of a second.
    /// </summary>
    public int GetGunShootSpeed()
    {
        // Gun rows carry two more columns: 7 the shot interval, 8 the sound id.
        return Int(Row("guns", GetGunInHand())[7]);
    }

    public int GetGunShootSoundId()
    {
        return Int(Row("guns", GetGunInHand())[8]);
    }
    #endregion

    #region crystals and slots
    public List<AccessoryData> AccessoryList()
    {
        // Accessory columns: 0 id, 1 name, 2 type, 3 coin price, 4 gem price, 5 description.
        return Table("accessories").Select(r => new AccessoryData
        {
            ID = Int(r[0]), Name = r[1], AccessoryType = Int(r[2]), CoinPrice = Int(r[3]), StonePrice = Int(r[4]), Description = r[5]
        }).ToList();
    }

    public List<CrystalData> GetMyCrystalList()
    {
        // A crystal counts as equipped when its id is also in CrystalsOn; both lists start empty.
        List<string> on = GetList("CrystalsOn", "");
        return GetList("MyCrystals", "").Select(id => new CrystalData { CrystalID = Int(id), Equipped = on.Contains(id) ? 1 : 0 }).ToList();
    }

    public void BuyCrystal(string id)
    {
        AddToList("MyCrystals", "", id);
    }

    /// <summary>
    /// Puts an owned crystal in a slot; when every slot is taken, the crystal put in first comes out.
    /// </summary>
    public void SetCrystalInHand(string id)
    {
        List<string> on = GetList("CrystalsOn", "");
        // Only an owned crystal that is not yet equipped goes in, so a repeat call changes
        // nothing.
        if (!GetList("MyCrystals", "").Contains(id) || on.Contains(id))
        {
            return;
        }
        on.Add(id);
        // Drops the oldest entries until the list fits: with 2 slots and "3,5" on, equipping "1"
        // gives "3,5,1" and then "5,1".
        while (on.Count > GetAccessorySlotCount())
        {
            on.RemoveAt(0);
        }
        PlayerPrefs.SetString("CrystalsOn", string.Join(",", on.ToArray()));
    }

    public int GetAccessorySlotCount()
    {
        return GetInt("Slots", 1);
    }

    public int BuyOnceAccessorySlot()
    {
        // Starts from 1 slot, adds one, stops at MaxSlots and returns the new count.
        return AddInt("Slots", 1, 1, MaxSlots);
    }
    #endregion

    #region power-ups: bars, boosts and suits
    public List<PowerupData> PowerupList()
    {
        // Power-up columns: 0 id, 1 name, 2 type, 3 coin price, 4 gem price, 5 buy limit, 6 unlock
        // level, 7 and 8 description lines.
        return Table("powerups").Select(r => new PowerupData
        {
            ID = Int(r[0]), Name = r[1], PowerupType = Int(r[2]), CoinPrice = Int(r[3]), StonePrice = Int(r[4]),
            BuyLimit = Int(r[5]), UnlockLevel = Int(r[6]), DesRow1 = r[7], DesRow2 = r[8]
        }).ToList();
    }

    public int GetHealthBarNum()
    {
        return GetInt("HealthBar", 0);
    }

    public int GetEnergyBarNum()
    {
        return GetInt("EnergyBar", 0);
    }

    public int GetPowerBarNum()
    {
        return GetInt("PowerBar", 0);
    }

    public void AddOnceHealthBar(int count)
    {
        AddInt("HealthBar", 0, count, MaxBars);
    }

    public void AddOnceEnergyBar(int count)
    {
        AddInt("EnergyBar", 0, count, MaxBars);
    }

    public void AddOncePowerBar(int count)
    {
        AddInt("PowerBar", 0, count, MaxBars);
    }

    public int GetHealthBarPrice()
    {
        // Health bars use the coin price of power-up 1; energy and power bars below use the gem
        // prices of power-ups 2 and 3.
        return Int(Row("powerups", 1)[3]);
    }

    public int GetEnergyBarPrice()
    {
        return Int(Row("powerups", 2)[4]);
    }

    public int GetPowerBarPrice()
    {
        return Int(Row("powerups", 3)[4]);
    }

    public List<BoostData> GetMyBoostList()
    {
        // Type "1" rows that have been bought (hasused set) or used (a Boost count); BuyCount is
        // the number of uses, 0 when only bought.
        return Table("powerups").Where(r => r[2] == "1" && (PlayerPrefs.HasKey("hasused" + r[0]) || PlayerPrefs.HasKey("Boost" + r[0])))
            .Select(r => new BoostData { ID = Int(r[0]), BuyCount = GetInt("Boost" + r[0], 0) }).ToList();
    }

    /// <summary>
    /// Buys one boost to use; refused while one bought waits to be used, or past the buy limit.
    /// </summary>
    public bool BuyPowerup(string id)
    {
        string[] row = Row("powerups", id);
        // Refused for an unknown id, a type other than boost, a purchase still waiting ("no"), or
        // a use count that has reached the limit column less one.
        if (row == null || row[2] != "1" || PlayerPrefs.GetString("hasused" + id) == "no" || GetInt("Boost" + id, 0) >= Int(row[5]) - 1)
        {
            return false;
        }
        // Marks the boost bought but unused for UpPower to apply; no payment is taken here.
        PlayerPrefs.SetString("hasused" + id, "no");
        return true;
    }

    /// <summary>
    /// Uses the boost bought: power-up 4 gives 50 HP, 5 gives 50 damage, 6 gives 20 SP, for good.
    /// </summary>
    public void UpPower(string id)
    {
        // Acts only on a waiting purchase, so a second call applies nothing.
        if (PlayerPrefs.GetString("hasused" + id) != "no")
        {
            return;
        }
        // Ids other than 4, 5 and 6 add no stat but are still marked used and counted.
        switch (id)
        {
            case "4":
                AddInt("BoostHP", 0, 50, int.MaxValue);
                break;
            case "5":
                AddInt("BoostATK", 0, 50, int.MaxValue);
                break;
            case "6":
                AddInt("BoostSP", 0, 20, int.MaxValue);
                break;
        }
        // Clears the waiting mark and counts one more use for GetMyBoostList and BuyPowerup's
        // limit; the refresh then shows the bonus.
        PlayerPrefs.SetString("hasused" + id, "yes");
        AddInt("Boost" + id, 0, 1, int.MaxValue);
        GetPlayerInfo();
    }

    public List<SkinData> GetMySkinList()
    {
        return GetList("MySkins", "").Select(id => new SkinData { SkinID = Int(id) }).ToList();
    }

    public void BuySkin(string id)
    {
        AddToList("MySkins", "", id);
    }

    public void SetSkin(string id)
    {
        if (GetList("MySkins", "").Contains(id))
        {
            PlayerPrefs.SetInt("SkinOnBody", Int(id));
        }
    }

    public int GetSkinOnBody()
    {
        return GetInt("SkinOnBody", 0);
    }
    #endregion

    #region skills
    /// <summary>
    /// Every skill of the style in hand at the player's level of it; a skill not learned (level 0)
    /// does no damage.
    /// </summary>
    public List<SkillData> GetSkillListInHand()
    {
        string name;
        // The weapon style as text, matched against column 1 of the skills table.
        string style = GetWeaponTypeInHand(out name).ToString();
        // Skill columns: 0 name, 1 style, 2 starting level, 3 cost, 4 cooldown, 5 damage
        // multiplier, 6 base bonus, 7 bonus per level.
        return Table("skills").Where(r => r[1] == style).Select(r =>
        {
            int level = GetSkillLevel(r[0]);
            // The cooldown is parsed with the invariant culture, so "1.5" reads the same in any
            // device locale. The bonus grows past level 1: base 10 with 5 per level gives 10 + 5 *
            // 2 = 20 at level 3.
            return new SkillData
            {
                Name = r[0], Level = level, SkillCost = Int(r[3]), CD = float.Parse(r[4], System.Globalization.CultureInfo.InvariantCulture),
                SkillDamage = level > 0 ? Int(r[5]) : 0, SkillDamageAdd = level > 0 ? Int(r[6]) + Int(r[7]) * (level - 1) : 0
            };
        }).ToList();
    }

    private int GetSkillLevel(string skill)
    {
        string[] row = Row("skills", skill);
        // An unknown skill is level 0; a known skill with no saved level takes its starting level
        // from column 2.
        return row == null ? 0 : GetInt("Skill" + skill, Int(row[2]));
    }

    /// <summary>
    /// Learns a skill not learned yet (to level 1).
    /// </summary>
    public void BuySkill(string skill)
    {
        // A skill whose starting level is above 0 counts as learned already and cannot be bought.
        if (Row("skills", skill) != null && GetSkillLevel(skill) == 0)
        {
            PlayerPrefs.SetInt("Skill" + skill, 1);
        }
    }

    /// <summary>
    /// Raises a learned skill one level, up to MaxSkillLevel; gives the level it has now.
    /// </summary>
    public int UpgradeSkill(string skill)
    {
        int level = GetSkillLevel(skill);
        // An unlearned skill or one at level 5 is returned unchanged, and nothing is written.
        if (level > 0 && level < MaxSkillLevel)
        {
            PlayerPrefs.SetInt("Skill" + skill, ++level);
        }
        return level;
    }
    #endregion

    #region settings, tutorials, achievements
    public bool IsMusicOn()
    {
        // Music and sound stay on unless switched off (stored 0).
        return GetInt("Music", 1) == 1;
    }

    public bool IsSoundOn()
    {
        return GetInt("Sound", 1) == 1;
    }

    public void OpenMusic()
    {
        PlayerPrefs.SetInt("Music", 1);
    }

    public void CloseMusic()
    {
        PlayerPrefs.SetInt("Music", 0);
    }

    public void OpenSound()
    {
        PlayerPrefs.SetInt("Sound", 1);
    }

    public void CloseSound()
    {
        PlayerPrefs.SetInt("Sound", 0);
    }

    /// <summary>
    /// True the first time a tutorial is asked for, which marks it seen.
    /// </summary>
    public bool IsFirstOpen(TutorialName tutorial)
    {
        // The key reads like "TutorialFirstShop"; asking marks it, so a second call returns false
        // even if the tutorial was never shown.
        string key = "Tutorial" + tutorial;
        if (PlayerPrefs.HasKey(key))
        {
            return false;
        }
        PlayerPrefs.SetInt(key, 1);
        return true;
    }

    public void AchievementWeaponExpert()
    {
        // Done when the owned list is as long as the catalogue; only the counts are compared, not
        // which ids are owned.
        Achieve("AchievementWeaponExpert", Table("weapons").Count == GetList("MyWeapons", StartWeapons).Count);
    }

    public void AchievementGunExpert()
    {
        Achieve("AchievementGunExpert", Table("guns").Count == GetList("MyGuns", StartGuns).Count);
    }

    public void AchievementAccesorryExpert()
    {
        // Compares the crystals owned with the number of accessories of type "0".
        Achieve("AchievementAccesorryExpert", Table("accessories").Count(r => r[2] == "0") == GetList("MyCrystals", "").Count);
    }

    public void AchievementSkillExpert()
    {
        // Every skill in the table, of every style, must be at level 5.
        Achieve("AchievementSkillExpert", Table("skills").All(r => GetSkillLevel(r[0]) == MaxSkillLevel));
    }

    private static void Achieve(string key, bool done)
    {
        // Recorded once; later calls with done true neither write again nor log.
        if (done && !PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, 1);
            Debug.Log("Achievement: " + key);
        }
    }
    #endregion
}
