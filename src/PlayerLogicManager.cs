/*
 * Runs the player character of a Unity scene. It reads the left joystick every frame, moves a
 * CharacterController, and drives an LState/LAction state machine that plays clips through
 * AnimationController for three melee families chosen by HANDSWORD, HANDLONG and HANDDOUBLE, plus
 * a gun mode the families share. Start must run before anything else: it pulls stats, skills,
 * weapon and gun from ShopData, builds the skill buttons and loads the weapon prefabs. Update then
 * advances timers and cooldowns, lets the Monitor methods turn input flags into ChangeState calls,
 * and steps the current state toward its next action once a clip stops. Animation events
 * (StartAttack, StartSkill, CanAttack, StopAttack) spawn effects and apply area damage, while
 * collisions and RegDamage lower hit points through the clamping HitPoint, EnergyPoint and
 * ExpPoint setters, which also refresh the HUD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Unity adds a CharacterController whenever this component is added, so the
/// GetComponent&lt;CharacterController&gt; call in Start always finds one and Update can call Move
/// on it.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class PlayerLogicManager : IObjectEW, IAnimationEventReceiver
{
    /// <summary>
    /// Compared with gunInHandName in Update and StartSkill; when they match, shots go through
    /// LaserCastLeftFire and LaserCastRightFire, which spawn _bullt prefabs, instead of through
    /// OpenFire.Fire on MyGun and MyLeftGun.
    /// </summary>
    private const string PHOTON_GUN = "GUN_1";
    private const string DEFAULT_WEAPON_SWORD = "WEAPON_1";
    private const string DEFAULT_WEAPON_LONG = "WEAPON_3";
    private const string DEFAULT_WEAPON_DOUBLE = "WEAPON_2";

    /// <summary>
    /// SetUpControlUI looks up Playerskills entries by these exact names. A name missing from the
    /// list leaves the matching SkillData null, and then no button is built for that slot. The
    /// sword family fills the Skill4 slots where the long and glove families fill Skill2.
    /// </summary>
    private const string SWORDSKILL1NAME = "SWORD_1";
    private const string SWORDSKILL12NAME = "SWORD_12";
    private const string SWORDSKILL4NAME = "SWORD_2";
    private const string SWORDSKILL42NAME = "SWORD_22";
    private const string SWORDSKILL43NAME = "SWORD_23";
    private const string SWORDSKILL5NAME = "SWORD_3";
    private const string LONGSKILL1NAME = "BLADE_1";
    private const string LONGSKILL12NAME = "BLADE_12";
    private const string LONGSKILL2NAME = "BLADE_2";
    private const string LONGSKILL22NAME = "BLADE_22";
    private const string LONGSKILL23NAME = "BLADE_23";
    private const string LONGSKILL5NAME = "BLADE_3";
    private const string DOUBLESKILL1NAME = "GLOVE_1";
    private const string DOUBLESKILL2NAME = "GLOVE_2";
    private const string DOUBLESKILL5NAME = "GLOVE_3";

    public Transform RightHand;
    public Joystick moveJoystick;
    public GameObject moveJoyLeft;
    public GameObject _hurt;
    public GameObject xuanyun;
    public GameObject zhaozehit;
    public GameObject _skill11Effect;
    public GameObject _skill12Effect;
    public GameObject _skill13Effect;
    public GameObject _skill14Effect;
    public GameObject _skill15Effect;
    public GameObject _skill16Effect;
    public GameObject _skill21Effect;
    public GameObject _skill22Effect;
    public GameObject _skill23Effect;
    public GameObject _skill3Effect;
    public GameObject _skill31Effect;
    public GameObject _skill32Effect;
    public GameObject _skill33Effect;
    public GameObject _skill34Effect;
    public GameObject _skill41Effect;
    public GameObject _skill42Effect;
    public GameObject _skill43Effect;
    public GameObject _skill51Effect;
    public GameObject _skill52Effect;
    public GameObject _skill53Effect;
    public GameObject _reviveEffect;
    public GameObject _levelUP;
    public GameObject attack1_Effect;
    public GameObject attack2_Effect;
    public GameObject attack3_Effect;
    public GameObject attack4_Effect;
    public GameObject attack5_Effect;
    public GameObject attack6_Effect;
    /// <summary>
    /// Parent for the melee prefab that LoadWeapon instantiates for the sword and blade types; the
    /// glove type parents its two prefabs under the parents of blade and blade2 instead.
    /// </summary>
    public Transform weaponParent;
    public Transform lefthandGun;
    public Transform righthandGun;
    /// <summary>
    /// Assigned by SetUpControlUI from Playerskills whenever a hand flag is set, so any value set
    /// in the inspector is replaced at Start. StartSkill multiplies PlayerDamage by these entries'
    /// SkillDamage.
    /// </summary>
    public SkillData Skill1;
    public SkillData Skill12;
    public SkillData Skill2;
    public SkillData Skill22;
    public SkillData Skill23;
    public SkillData Skill5;
    public SkillData Skill4;
    public SkillData Skill42;
    public SkillData Skill43;
    /// <summary>
    /// Left and right muzzle anchors; the laser shots spawn their flash and bullet at gl and gr.
    /// </summary>
    public Transform gl;
    public Transform gr;
    /// <summary>
    /// The visible melee weapon object. LoadWeapon replaces it with the loaded prefab, and
    /// WeaponSwitch hides or shows it when the player switches between shooting and melee.
    /// </summary>
    public Transform _weaponNode;
    public Transform _weaponNode2;
    public Transform _gunNode;
    /// <summary>
    /// Scratch result of GetTarget: the nearest living enemy found in the last search, or null.
    /// </summary>
    public Transform _minLenObject;
    /// <summary>
    /// Both values come from ShopData in LoadWeapon and are compared against the GunType and
    /// WeaponType enums cast to int.
    /// </summary>
    public int gunType;
    public int weaponType;
    public GameObject _bullt;
    public Transform _target;
    public GameObject _particleAddHpPrefab;
    public GameObject _revivePrefab;
    private SoundEffect soundEffect;
    public Transform cameraPivot;
    public Transform cameraTransform;
    /// <summary>
    /// Read every frame by the Monitor methods. While it is true and no melee attack or skill is
    /// running, the player turns to the target and requests STATE_SHOOT. Once it turns false,
    /// Update's STATE_SHOOT case hides the guns and moves to STATE_SHOOT_BACK. This class itself
    /// only clears it.
    /// </summary>
    public bool _canShoot;
    /// <summary>
    /// Update clears this once TimeCounter drops below zero.
    /// </summary>
    public bool InLongSkill4;
    /// <summary>
    /// Pick the weapon family. SetUpControlUI, Update, Revive's idle states and HandleDamage test
    /// them in the order sword, long, double, so the first flag that is set wins.
    /// </summary>
    public bool HANDSWORD;
    public bool HANDLONG;
    public bool HANDDOUBLE;
    public bool GUNISLONG;
    /// <summary>
    /// Only GUNISSHORT turns on the timed two-gun fire loop in Update; GUNISLONG is not read in
    /// this class.
    /// </summary>
    public bool GUNISSHORT;
    public float _hitPoint;
    public float _hitPointMax;
    public Transform blade;
    public Transform blade2;
    public GameObject jiansuEffect;
    /// <summary>
    /// Seconds left on each skill's cooldown. SetUpControlUI seeds them with the skill's CD, Update
    /// counts them down, and Revive sets them to zero so the skills are ready on the next frame.
    /// </summary>
    public float Skill1CDtime;
    public float Skill2CDtime;
    public float Skill4CDtime;
    public float Skill5CDtime;
    /// <summary>
    /// Incremented only by the "hasdead" event, and only while GameGlobal.isPlayerDied was still
    /// false.
    /// </summary>
    public int deadCounter;
    /// <summary>
    /// Counts every hit taken through RegDamage or HandleDamage, including hits the shield
    /// absorbed.
    /// </summary>
    public int beHitCounter;
    public GameObject _hurtShield;
    /// <summary>
    /// hasRecoveryEnergycrystal and hasRecoveryHealthcrystal are checked every frame in Update.
    /// hasLowerSPcrystal is read once in Start, before SetUpControlUI computes the skill costs, so
    /// changing it later does not change any cost.
    /// </summary>
    public bool hasRecoveryEnergycrystal;
    public bool hasRecoveryHealthcrystal;
    public bool hasLowerSPcrystal;
    public bool hasIncreaseDamagecrystal;
    public bool hasIncreaseHealthcrystal;
    /// <summary>
    /// Cached effect objects for StartAttack: the first event of each kind instantiates one, later
    /// events reactivate it, and HideEffect deactivates it after a fixed time.
    /// </summary>
    private GameObject attack1EffectInstance;
    private GameObject attack2EffectInstance;
    private GameObject attack3EffectInstance;
    private GameObject attack4EffectInstance;
    private GameObject attack5EffectInstance;
    private GameObject attack6EffectInstance;
    /// <summary>
    /// True from the moment a shoot starts until STATE_SHOOT_BACK or a death state. While it is
    /// set, Update lowers the walking speeds and runs the two-gun fire timers.
    /// </summary>
    private bool SHOOTING;
    private float fireTime;
    /// <summary>
    /// Integer energy costs, computed as SkillCost × LowerSPXishu and truncated. With the crystal's
    /// 0.8, a cost of 30 becomes 24 and a cost of 33 becomes 26 (26.4 truncated). Without the
    /// crystal the factor is 1 and the cost is unchanged.
    /// </summary>
    private int SKILL1ENGRY;
    private int SKILL2ENGRY;
    private int SKILL4ENGRY;
    private int SKILL5ENGRY;
    /// <summary>
    /// Charge effects created by the skill11/lskill11 and skill15/lskill15 events only while null,
    /// so one of each exists at a time. They are destroyed when the charge is released, when a
    /// charge stage ends, or on death.
    /// </summary>
    private GameObject skill1_1PEffect;
    private GameObject skill1_2PEffect;
    private GameObject input;
    private List<SkillData> Playerskills;
    /// <summary>
    /// Every object tagged "Enemy" as of the last GetTarget call, whatever its distance or hit
    /// points. FireCapsuleDamage calls that do not run GetTarget first reuse this array, so they
    /// depend on an earlier event having filled it.
    /// </summary>
    private GameObject[] _allEnemy;
    private GameObject bullt;
    /// <summary>
    /// Transform of the "Dummy01" child. During attacks and skills, Update turns the growth of its
    /// local z offset into forward movement of the character.
    /// </summary>
    private Transform _attackNodeTransform;
    private CharacterController character;
    private WeaponBase _weapon;
    private WeaponBase _weapon2;
    private AnimationController animationController;
    private Vector3 velocity;
    /// <summary>
    /// The last sampled |z| of _attackNodeTransform. ChangeState resamples it whenever a new attack
    /// or skill clip starts, so the first frame of the clip moves the character only by the node's
    /// own motion.
    /// </summary>
    private float attackOffset;
    private GameObject attackMoveNode;
    private HUD hud;
    private int _expPoint;
    private FollowTransform followTransform;
    private float _defensePoint;
    /// <summary>
    /// Set when hit points fall below a quarter of the maximum. While it is set, Update restarts
    /// the red camera fade every 30 frames.
    /// </summary>
    private bool FullScreenEffect;
    /// <summary>
    /// While true, Update holds both speeds at 2.5 until jiansutime runs out. OnHurt sets it when
    /// hit by a weapon tagged "jiansu".
    /// </summary>
    private bool canjiansu;
    private float TimeCounter;
    private int _playerDamage;
    private GameObject EXP;
    private GameObject Coin;
    private GameObject LevelUp;
    /// <summary>
    /// Damage given to laser bullets only; OpenFire guns carry their own settings.
    /// </summary>
    private int GunDamage;
    private GameObject jiansuEffects;
    /// <summary>
    /// Created in InitControlUI only when the matching SkillData was found. skill2Btn stays null
    /// for the sword family and skill4Btn for the long and glove families, which is why the code
    /// checks those two before using them.
    /// </summary>
    private UIButton skill1Btn;
    private UIButton skill2Btn;
    private UIButton skill4Btn;
    private UIButton skill5Btn;
    /// <summary>
    /// Set by the "dskill11" event. While it exists, RegDamage and HandleDamage take damage from
    /// ShieldBlood before touching hit points.
    /// </summary>
    private GameObject Shield;
    private float ShieldBlood;
    /// <summary>
    /// Reload interval in seconds for both guns, set by InitGunSpeed from the shop's shoot speed.
    /// </summary>
    private float RightGunSpeed;
    private float LeftGunSpeed;
    /// <summary>
    /// Player stats from ShopData, fetched in Start. The level-up in ExpPoint reads the next
    /// maximums from it.
    /// </summary>
    private PlayerData pd;
    public OpenFire MyGun;
    public OpenFire MyLeftGun;
    public GameObject quantao_fx1;
    public GameObject quantao_fx2;

    /// <summary>
    /// Start sets this through EnergyPoint to pd.SP, clamped by _energyPointMax, before the game
    /// loop reads it.
    /// </summary>
    public float _energyPoint = 10000f;
    public float _energyPointMax = 100f;
    public Color _hurtColor = new Color(255f, 0f, 0f);
    /// <summary>
    /// Seconds left on the speed penalty started by a "jiansu" hit. It is reset to 5 whenever the
    /// penalty starts, ends or the player revives.
    /// </summary>
    public float jiansutime = 5f;
    /// <summary>
    /// True means the skill is off cooldown. The EnergyPoint setter enables a button only while
    /// this is true; Update sets it back to true whenever the cooldown timer is not positive.
    /// </summary>
    public bool Skill1isCD = true;
    public bool Skill2isCD = true;
    public bool Skill4isCD = true;
    public bool Skill5isCD = true;
    /// <summary>
    /// Recomputed in Update from the joystick as a normalized world direction. The Monitor methods
    /// then scale it by speed, Update multiplies it by deltaTime, and attack states replace it with
    /// root motion before each character.Move.
    /// </summary>
    private Vector3 movement = Vector3.zero;
    /// <summary>
    /// Placeholder until Start copies pd.UpgradEXP, which must happen before ExpPoint is first set.
    /// </summary>
    private int _expPointMax = 100;
    private bool isDefaultGun = true;
    /// <summary>
    /// Countdowns in seconds until each gun's next shot. The left gun starts later than the right
    /// one, so their shots alternate.
    /// </summary>
    private float DouleGunRightFireInterval = 0.45f;
    private float DouleGunLeftFireInterval = 0.55f;
    /// <summary>
    /// Amounts added once per second by the recovery crystals in Update.
    /// </summary>
    private int RecoveryEnergyNum = 5;
    private int RecoveryHealthNum = 2;
    /// <summary>
    /// Cost multiplier for skills; Start sets it to 0.8 when hasLowerSPcrystal is on.
    /// </summary>
    private float LowerSPXishu = 1f;
    /// <summary>
    /// One-second tick timers for health and energy regeneration.
    /// </summary>
    private float timePoint = 1f;
    private float energyTimePoint = 1f;
    /// <summary>
    /// Local positions of the attack pad, the three skill buttons and the gun button under the
    /// "Control" object.
    /// </summary>
    private Vector3 rightPadPos = new Vector3(-100f, 100.5f, -1f);
    private Vector3 skill1Pos = new Vector3(-230f, 210f, -1f);
    private Vector3 skill2Pos = new Vector3(-101f, 275f, -1f);
    private Vector3 skill3Pos = new Vector3(-69f, 421f, -1f);
    private Vector3 gunPadPos = new Vector3(-280.5f, 70f, -1f);
    /// <summary>
    /// Filled by LoadWeapon through an out parameter and used as the resource path "Weapon/" +
    /// name.
    /// </summary>
    public string weaponInHandName = string.Empty;

    /// <summary>
    /// Cached by Instance() on first use and cleared in OnDestroy when it still points to this
    /// object.
    /// </summary>
    private static PlayerLogicManager _instance = null;

    /// <summary>
    /// Filled by LoadWeapon. It names the "Gun/" resources and is compared with PHOTON_GUN to
    /// choose the firing path.
    /// </summary>
    public string gunInHandName = string.Empty;

    public float EnergyPointMax
    {
        get
        {
            return _energyPointMax;
        }
    }

    public int PlayerDamage
    {
        get
        {
            return _playerDamage;
        }
        set
        {
            _playerDamage = value;
        }
    }

    /// <summary>
    /// Every write to energy goes through here: the value is clamped, skill buttons are refreshed,
    /// and the HUD bar is updated.
    /// </summary>
    public float EnergyPoint
    {
        get
        {
            return _energyPoint;
        }
        set
        {
            _energyPoint = value;
            // The branches form one else-if chain, so only values from a quarter of the maximum up
            // to the maximum refresh the skill buttons. With a maximum of 100: 120 is clamped to
            // 100 and 20 calls WhenFirstUseEnergyBar, and in both cases the buttons are left as
            // they were; 50 refreshes them. A negative value becomes 0 with no refresh.
            if (_energyPoint < 0)
            {
                _energyPoint = 0;
            }
            else if (_energyPoint < 0.25f * _energyPointMax)
            {
                ControlManager.Instance().WhenFirstUseEnergyBar();
            }
            else if (_energyPoint > _energyPointMax)
            {
                _energyPoint = _energyPointMax;
            }
            else
            {
                // A button is set to DISABLED when energy is below its cost. It is set back to
                // NORMAL only when the skill is affordable and off cooldown, so an affordable
                // button on cooldown keeps its current state.
                if (_energyPoint < SKILL1ENGRY)
                {
                    skill1Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
                }
                else if (_energyPoint >= SKILL1ENGRY && Skill1isCD)
                {
                    skill1Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                }
                if (skill2Btn != null)
                {
                    if (_energyPoint < SKILL2ENGRY)
                    {
                        skill2Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
                    }
                    else if (_energyPoint >= SKILL2ENGRY && Skill2isCD)
                    {
                        skill2Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                    }
                }
                if (skill4Btn != null)
                {
                    if (_energyPoint < SKILL4ENGRY)
                    {
                        skill4Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
                    }
                    else if (_energyPoint >= SKILL4ENGRY && Skill4isCD)
                    {
                        skill4Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                    }
                }
                if (_energyPoint < SKILL5ENGRY)
                {
                    skill5Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
                }
                else if (_energyPoint >= SKILL5ENGRY && Skill5isCD)
                {
                    skill5Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                }
            }
            if (hud != null)
            {
                // The HUD takes the fill as a fraction of the maximum; for example 30 of 120 gives
                // 0.25.
                hud.changeEnergyValue(_energyPoint / _energyPointMax);
            }
        }
    }

    public int ExpPoint
    {
        get
        {
            return _expPoint;
        }
        set
        {
            // Reaching the maximum levels up once per assignment. With a maximum of 100, setting
            // 130 raises the level by one, keeps 30 and loads the next maximum from pd. A leftover
            // at or above the new maximum is kept as it is until the next assignment.
            _expPoint = value;
            if (_expPoint <= 0)
            {
                _expPoint = 0;
            }
            else if (_expPoint >= _expPointMax)
            {
                if (FullScreenEffect)
                {
                    FullScreenEffect = false;
                }
                soundEffect.PlaySound("upgrade");
                // The current level is read back from the HUD label text, raised by one, then
                // written to the label and to ShopData.
                int level = int.Parse(hud.LevelText.Text);
                level++;
                hud.LevelText.Text = level.ToString();
                ShopData.Instance.SetLevel(level);
                hud._expBarUp.width = 0f;
                hud.setHpValue();
                hud.setEnergyValue();
                Instantiate(_levelUP, ThisTransform.position, Quaternion.identity);
                // Loaded from Resources on every level-up and placed at a fixed position, not at
                // the player.
                Instantiate(Resources.Load("Others/level_Up"), new Vector3(-50f, 66f, 70f), Quaternion.identity);
                _expPoint -= _expPointMax;
                _expPointMax = pd.UpgradEXP;
                // A level-up refills hit points and energy to the new maximums taken from pd. The
                // max field is assigned first so that the EnergyPoint setter clamps against the
                // new value.
                _hitPoint = _hitPointMax = pd.HP;
                EnergyPoint = _energyPointMax = pd.SP;
                ShopData.Instance.SetExp(_expPoint);
                // Runs only on the step to level 2.
                if (level == 2)
                {
                    ControlManager.Instance().WhenPlayerUpgrade2Level(level);
                }
            }
            if (hud != null)
            {
                // Multiplying by 1f makes the division floating point: 20 and 100 give 0.2 instead
                // of the integer result 0.
                hud.changeExpValue(1f * _expPoint / _expPointMax);
            }
        }
    }

    public float HitPoint
    {
        get
        {
            return _hitPoint;
        }
        set
        {
            // Four bands by fraction of the maximum: zero or less clamps to 0 and clears the
            // low-health flag; below a quarter turns the flag on once, plays Dieing and tells
            // ControlManager; from a quarter up to the maximum clears the flag with StopDieing; at
            // or above the maximum clamps. With a maximum of 200, 40 turns the effect on and 120
            // turns it off.
            _hitPoint = value;
            if (_hitPoint <= 0)
            {
                FullScreenEffect = false;
                _hitPoint = 0;
            }
            else if (_hitPoint > 0 && _hitPoint < 0.25f * _hitPointMax)
            {
                if (!FullScreenEffect)
                {
                    FullScreenEffect = true;
                    soundEffect.Dieing();
                    ControlManager.Instance().WhenFirstPlayerDieBefore();
                }
            }
            else if (_hitPoint >= 0.25f * _hitPointMax && _hitPoint < _hitPointMax)
            {
                if (FullScreenEffect)
                {
                    FullScreenEffect = false;
                    soundEffect.StopDieing();
                }
            }
            else if (_hitPoint >= _hitPointMax)
            {
                if (FullScreenEffect)
                {
                    FullScreenEffect = false;
                }
                _hitPoint = _hitPointMax;
            }
            if (hud != null)
            {
                hud.changeHpValue(_hitPoint / _hitPointMax);
            }
        }
    }

    public float DefensePoint
    {
        get
        {
            return _defensePoint;
        }
        set
        {
            _defensePoint = value;
        }
    }

    /// <summary>
    /// Finds the object tagged "Player" on first use and caches its component; OnDestroy clears the
    /// cache so the next lookup searches again.
    /// </summary>
    public static PlayerLogicManager Instance()
    {
        if (_instance == null)
        {
            GameObject player = GameObject.FindWithTag("Player");
            _instance = player.GetComponent<PlayerLogicManager>();
        }
        return _instance;
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// Refills energy to the maximum through the setter, which clamps the value, refreshes the
    /// buttons and updates the HUD fraction.
    /// </summary>
    public void RestEngery()
    {
        hud.setEnergyValue();
        EnergyPoint = Instance()._energyPointMax;
    }

    public void Start()
    {
        // Start's order matters: pd must be loaded first; LowerSPXishu must be set before
        // SetUpControlUI computes costs; "Control" must be found before InitControlUI parents
        // buttons under it; the HUD must be found before the stats are pushed to it; and
        // _expPointMax must be set before ExpPoint.
        pd = ShopData.Instance.GetPlayerInfo();
        EXP = Resources.Load("Others/EXP") as GameObject;
        Coin = Resources.Load("Others/Coin") as GameObject;
        LevelUp = Resources.Load("Others/LevelUp") as GameObject;
        if (hasLowerSPcrystal)
        {
            LowerSPXishu = 0.8f;
        }
        PlayerDamage = pd.Damage;
        GunDamage = ShopData.Instance.GetGunBaseDamage();
        Playerskills = ShopData.Instance.GetSkillListInHand();
        character = GetComponent<CharacterController>();
        animationController = GetComponent<AnimationController>();
        GameObject pivot = GameObject.Find("CameraPivot");
        followTransform = pivot.GetComponent<FollowTransform>();
        cameraPivot = pivot.transform;
        // The camera transform is what turns joystick input into a world direction, both in Update
        // and in ChangeState.
        cameraTransform = pivot.transform.FindChild("CameraOffset/Camera");
        input = GameObject.Find("Control");
        moveJoyLeft = input.transform.FindChild("leftPad").gameObject;
        moveJoystick = moveJoyLeft.GetComponent<Joystick>();
        SetUpControlUI();
        LoadWeapon();
        ControlManager.Instance().ShowPad();
        // GetNode searches active children by name and returns the first match, or null.
        attackMoveNode = GetNode("Dummy01");
        // Only the two-weapon setup has blade2. The combat weapon components come from blade and
        // blade2, not from the prefabs LoadWeapon instantiates.
        if (blade2)
        {
            WeaponBase secondWeapon = blade2.gameObject.GetComponent<WeaponBase>();
            secondWeapon.Owner = this;
            _weapon2 = secondWeapon;
            _weapon2.Damage = PlayerDamage;
        }
        WeaponBase firstWeapon = blade.gameObject.GetComponent<WeaponBase>();
        firstWeapon.Owner = this;
        _weapon = firstWeapon;
        _weapon.Damage = PlayerDamage;
        _attackNodeTransform = attackMoveNode.transform;
        soundEffect = GetComponent<SoundEffect>();
        GameObject hudObject = GameObject.Find("NewHUD");
        if (hudObject != null)
        {
            hud = hudObject.GetComponent<HUD>();
        }
        // Written to the field directly, not through HitPoint, so no low-health check or HUD
        // fraction runs for this first value.
        _hitPoint = pd.HP;
        _hitPointMax = _hitPoint;
        hud.setHpValue();
        // The chained assignment sets _energyPointMax first, so the setter clamps against pd.SP.
        // The setter also needs skill1Btn and skill5Btn, which SetUpControlUI has already created.
        EnergyPoint = _energyPointMax = pd.SP;
        if (hud != null)
        {
            hud.setEnergyValue();
        }
        _expPointMax = pd.UpgradEXP;
        // Goes through the setter, so a saved EXP at or above UpgradEXP levels up right away
        // during Start.
        ExpPoint = pd.EXP;
    }

    private void SetUpControlUI()
    {
        // Fills the skill slots for the active family, derives costs and starting cooldowns, then
        // builds that family's buttons. List.Find returns null for any name not in Playerskills.
        if (HANDSWORD)
        {
            Skill1 = Playerskills.Find(s => s.Name == SWORDSKILL1NAME);
            Skill12 = Playerskills.Find(s => s.Name == SWORDSKILL12NAME);
            Skill4 = Playerskills.Find(s => s.Name == SWORDSKILL4NAME);
            Skill42 = Playerskills.Find(s => s.Name == SWORDSKILL42NAME);
            Skill43 = Playerskills.Find(s => s.Name == SWORDSKILL43NAME);
            Skill5 = Playerskills.Find(s => s.Name == SWORDSKILL5NAME);
            // Truncated to int: a SkillCost of 25 with the crystal gives 20, and without the
            // crystal it stays 25.
            SKILL1ENGRY = (int)(Skill1.SkillCost * LowerSPXishu);
            SKILL4ENGRY = (int)(Skill4.SkillCost * LowerSPXishu);
            SKILL5ENGRY = (int)(Skill5.SkillCost * LowerSPXishu);
            // Cooldown timers start at the skill's full CD value. Update counts them down, and it
            // re-evaluates a button only after its timer has reached zero.
            Skill1CDtime = Skill1.CD;
            Skill4CDtime = Skill4.CD;
            Skill5CDtime = Skill5.CD;
            InitControlUI("sword");
        }
        else if (HANDLONG)
        {
            Skill1 = Playerskills.Find(s => s.Name == LONGSKILL1NAME);
            Skill12 = Playerskills.Find(s => s.Name == LONGSKILL12NAME);
            Skill2 = Playerskills.Find(s => s.Name == LONGSKILL2NAME);
            Skill22 = Playerskills.Find(s => s.Name == LONGSKILL22NAME);
            Skill23 = Playerskills.Find(s => s.Name == LONGSKILL23NAME);
            Skill5 = Playerskills.Find(s => s.Name == LONGSKILL5NAME);
            SKILL1ENGRY = (int)(Skill1.SkillCost * LowerSPXishu);
            SKILL2ENGRY = (int)(Skill2.SkillCost * LowerSPXishu);
            SKILL5ENGRY = (int)(Skill5.SkillCost * LowerSPXishu);
            Skill1CDtime = Skill1.CD;
            Skill2CDtime = Skill2.CD;
            Skill5CDtime = Skill5.CD;
            InitControlUI("long");
        }
        else if (HANDDOUBLE)
        {
            Skill1 = Playerskills.Find(s => s.Name == DOUBLESKILL1NAME);
            Skill2 = Playerskills.Find(s => s.Name == DOUBLESKILL2NAME);
            Skill5 = Playerskills.Find(s => s.Name == DOUBLESKILL5NAME);
            SKILL1ENGRY = (int)(Skill1.SkillCost * LowerSPXishu);
            SKILL2ENGRY = (int)(Skill2.SkillCost * LowerSPXishu);
            SKILL5ENGRY = (int)(Skill5.SkillCost * LowerSPXishu);
            Skill1CDtime = Skill1.CD;
            Skill2CDtime = Skill2.CD;
            Skill5CDtime = Skill5.CD;
            InitControlUI("double");
        }
    }

    /**
    * @brief bomb attack
    */
    public void RegDamage( int bombdamage , string skillname)
    {
        // Applies bomb damage while alive and hurtable. A live shield takes it first: with
        // ShieldBlood 500, a 300 bomb leaves 200 and hit points untouched, while a 620 bomb drives
        // it to -120, destroys the shield and removes 120 hit points. A null skillname also spawns
        // the hurt effect for half a second.
        if ( _hitPoint > 0 && _canHurt )
        {
            // 检查护盾.
            if (Shield)
            {
                ShieldBlood -= bombdamage;

                if ( ShieldBlood < 0 )
                {
                    Destroy(Shield);  // 护盾消失处理.
                    // ShieldBlood is negative here, so adding it passes only the overflow on to
                    // hit points.
                    HitPoint += ShieldBlood;
                }
                // Spawned at a fixed position for every shield hit, including the one that breaks
                // the shield.
                Instantiate(_hurtShield, new Vector3(-50, 36, 70), Quaternion.identity);
            }
            else
            {
                HitPoint -= bombdamage;
            }
            beHitCounter++;

            if (skillname == null)
            {
                var gm = Instantiate( _hurt, ThisTransform.position + ThisTransform.up  , Quaternion.identity ) as GameObject;
                Object.Destroy( gm , 0.5f );
            }

            // 增加受击变色效果.
            animationController.SetFlash(_hurtColor, 0.2f);
        }
    }

    void FaceMovementDirection()
    {
        // Turns the player toward the CharacterController's actual velocity. The y component is
        // dropped so the player never tilts, and speeds under 0.1 are ignored so the facing does
        // not jump on tiny motions.
        if( !_canRotate ) { return; }

        Vector3 horizontalVelocity = character.velocity;
        horizontalVelocity.y = 0;

        if( horizontalVelocity.magnitude > 0.1f )
        {
            ThisTransform.forward = horizontalVelocity.normalized;
        }
    }

    void FaceMovementDirection( Vector3 horizontalVelocity )
    {
        // Used by ChangeState with the raw joystick direction, so a stick pushed less than 0.1
        // keeps the current facing.
        if( !_canRotate ) { return; }

        horizontalVelocity.y = 0;

        if( horizontalVelocity.magnitude > 0.1f )
        {
            ThisTransform.forward = horizontalVelocity.normalized;
        }
    }

    /// <summary>
    /// Working distance of GetTarget, reset to the requested search range on each call.
    /// </summary>
    public float _lenMin = 6.0f;

    /// <summary>
    /// Gates checked by input and Update. The IDLE states set them all back to true; skills, death
    /// and the XUANYUN state clear them.
    /// </summary>
    public bool _canMove = true;
    public bool _canAttack = true;
    public bool _canHurt = true;
    private bool _canRotate = true;

    /// <summary>
    /// Set by attack and skill events and by the gun fire loop, and cleared by CanAttack,
    /// StopAttack and the attack BACK states. Read by other code through IsInAttacking.
    /// </summary>
    public bool _isInAttacking = false;

    /// <summary>
    /// While set, the charge monitor starts skill 1 or releases it; it is cleared when the charge
    /// ends.
    /// </summary>
    public bool _swordSkill1ispress = false;
    public bool _longSkill1ispress = false;
    public bool _hasAttackBuff = false;

    /// <summary>
    /// False during skills, so HandleDamage neither plays a hurt clip nor enters STATE_XUANYUN. The
    /// IDLE states and Revive set it back to true.
    /// </summary>
    private bool _canBeBreak = true;

    /// <summary>
    /// Walking speed. Update sets it to 3 while shooting and to 5 otherwise, and holds it at 2.5
    /// during the speed penalty, so the initial 6 lasts at most one frame.
    /// </summary>
    public float speed = 6.0f;
    public float shootspeed = 4.0f;

    /// <summary>
    /// Update counts this down while _hasAttackBuff is set and clears the flag once it goes
    /// negative.
    /// </summary>
    public float increaseBuffTime = 10f;

    private void OnEndGame()
    {
    }

    public void ChangeState( LState state , LAction action )
    {
        // playerState and playerAction keep the previous values until the last two lines of this
        // method, so every comparison inside the switch is against the state being left. The
        // branches that return early leave both unchanged.
        switch (state)
        {
            // Sword combo. From IDLE or RUN it starts at ATTACK_0. From ATTACK_BACK it advances
            // right away. An ATTACK_NEXT request during a clip is dropped while the clip plays and
            // advances once it has stopped.
            case LState.STATE_ATTACK:
                _canMove = false;
                if (!_weaponNode.gameObject.activeSelf)
                {
                    WeaponSwitch(true);
                }
                // movement may already hold speed-scaled or root-motion values from Update, so the
                // raw joystick direction is read again for the facing.
                movement = cameraTransform.TransformDirection(new Vector3(moveJoystick.Position.x, 0, moveJoystick.Position.y));
                movement.y = 0;
                if (playerState == LState.STATE_IDLE)
                {
                    action = LAction.ACTION_ATTACK_0;
                    // _backXISHU and _hurtType are weapon fields used when the weapon hits. Each
                    // combo step sets them here, and they keep their values until another step
                    // changes them; IDLE resets only _hurtType.
                    _weapon._backXISHU = 2f;
                    animationController.SetAni(state, action);
                    FaceMovementDirection(movement);
                }
                else if (playerState == LState.STATE_RUN)
                {
                    action = LAction.ACTION_ATTACK_0;
                    _weapon._backXISHU = 2f;
                    animationController.SetAni(state, action);
                    FaceMovementDirection(movement);
                }
                else if (playerState == LState.STATE_ATTACK_BACK)
                {
                    // The sword runs six steps, 0 to 5, then wraps to 0. For example, coming back
                    // from ATTACK_2 plays ATTACK_3 and sets _backXISHU to 3.
                    switch (playerAction)
                    {
                        case LAction.ACTION_ATTACK_0:
                            action = LAction.ACTION_ATTACK_1;
                            break;
                        case LAction.ACTION_ATTACK_1:
                            action = LAction.ACTION_ATTACK_2;
                            break;
                        case LAction.ACTION_ATTACK_2:
                            action = LAction.ACTION_ATTACK_3;
                            _weapon._backXISHU = 3f;
                            break;
                        case LAction.ACTION_ATTACK_3:
                            action = LAction.ACTION_ATTACK_4;
                            break;
                        case LAction.ACTION_ATTACK_4:
                            action = LAction.ACTION_ATTACK_5;
                            _weapon._backXISHU = 2f;
                            break;
                        case LAction.ACTION_ATTACK_5:
                            action = LAction.ACTION_ATTACK_0;
                            break;
                        default:
                            action = LAction.ACTION_ATTACK_0;
                            break;
                    }
                    animationController.SetAni(state, action);
                    FaceMovementDirection(movement);
                }
                else if (action == LAction.ACTION_ATTACK_NEXT)
                {
                    // While the current clip is still playing, the request is dropped: action is
                    // set back to the current one, so the state stored at the end does not change.
                    if (animationController.AniIsPlaying(playerState, playerAction))
                    {
                        action = playerAction;
                        break;
                    }
                    FaceMovementDirection(movement);
                    switch (playerAction)
                    {
                        case LAction.ACTION_ATTACK_0:
                            action = LAction.ACTION_ATTACK_1;
                            break;
                        case LAction.ACTION_ATTACK_1:
                            action = LAction.ACTION_ATTACK_2;
                            break;
                        case LAction.ACTION_ATTACK_2:
                            action = LAction.ACTION_ATTACK_3;
                            break;
                        case LAction.ACTION_ATTACK_3:
                            action = LAction.ACTION_ATTACK_4;
                            break;
                        case LAction.ACTION_ATTACK_4:
                            action = LAction.ACTION_ATTACK_5;
                            // The fifth hit switches the hurt type to POBATI; it stays that way
                            // until an IDLE state sets KNOCKBACK again.
                            _weapon._hurtType = Attacker.HurtType.POBATI;
                            break;
                        case LAction.ACTION_ATTACK_5:
                            action = LAction.ACTION_ATTACK_0;
                            _weapon._backXISHU = 2f;
                            break;
                    }
                    // Resampled so that the root motion in Update starts from the node's position
                    // at the start of the new clip.
                    attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
                    animationController.SetAni(state, action);
                }
                break;
            // Long-blade combo. It works like the sword's but has five steps, 0 to 4, and sets
            // POBATI on the fourth step.
            case LState.STATE_ATTACK_L:
                _canMove = false;
                if (!_weaponNode.gameObject.activeSelf)
                {
                    WeaponSwitch(true);
                }
                movement = cameraTransform.TransformDirection(new Vector3(moveJoystick.Position.x, 0, moveJoystick.Position.y));
                movement.y = 0;
                if (playerState == LState.STATE_IDLE_L)
                {
                    action = LAction.ACTION_ATTACK_0;
                    _weapon._backXISHU = 2f;
                    animationController.SetAni(state, action);
                    FaceMovementDirection(movement);
                }
                else if (playerState == LState.STATE_RUN_L)
                {
                    action = LAction.ACTION_ATTACK_0;
                    _weapon._backXISHU = 2f;
                    animationController.SetAni(state, action);
                    FaceMovementDirection(movement);
                }
                else if (playerState == LState.STATE_ATTACK_L_BACK)
                {
                    switch (playerAction)
                    {
                        case LAction.ACTION_ATTACK_0:
                            action = LAction.ACTION_ATTACK_1;
                            break;
                        case LAction.ACTION_ATTACK_1:
                            action = LAction.ACTION_ATTACK_2;
                            break;
                        case LAction.ACTION_ATTACK_2:
                            action = LAction.ACTION_ATTACK_3;
                            break;
                        case LAction.ACTION_ATTACK_3:
                            action = LAction.ACTION_ATTACK_4;
                            break;
                        case LAction.ACTION_ATTACK_4:
                            action = LAction.ACTION_ATTACK_0;
                            break;
                        default:
                            action = LAction.ACTION_ATTACK_0;
                            break;
                    }
                    animationController.SetAni(state, action);
                    FaceMovementDirection(movement);
                }
                else if (action == LAction.ACTION_ATTACK_NEXT)
                {
                    if (animationController.AniIsPlaying(playerState, playerAction))
                    {
                        action = playerAction;
                        break;
                    }
                    FaceMovementDirection(movement);
                    switch (playerAction)
                    {
                        case LAction.ACTION_ATTACK_0:
                            action = LAction.ACTION_ATTACK_1;
                            break;
                        case LAction.ACTION_ATTACK_1:
                            action = LAction.ACTION_ATTACK_2;
                            break;
                        case LAction.ACTION_ATTACK_2:
                            action = LAction.ACTION_ATTACK_3;
                            break;
                        case LAction.ACTION_ATTACK_3:
                            action = LAction.ACTION_ATTACK_4;
                            _weapon._backXISHU = 1f;
                            _weapon._hurtType = Attacker.HurtType.POBATI;
                            break;
                        case LAction.ACTION_ATTACK_4:
                            action = LAction.ACTION_ATTACK_0;
                            _weapon._backXISHU = 2f;
                            break;
                    }
                    attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
                    animationController.SetAni(state, action);
                }
                break;
            // Two-weapon combo with five steps. Every setting is copied to _weapon2, which Start
            // fills only when blade2 is assigned.
            case LState.STATE_ATTACK_D:
                _canMove = false;
                if (!_weaponNode.gameObject.activeSelf)
                {
                    WeaponSwitch(true);
                }
                movement = cameraTransform.TransformDirection(new Vector3(moveJoystick.Position.x, 0, moveJoystick.Position.y));
                movement.y = 0;
                if (playerState == LState.STATE_IDLE_D)
                {
                    action = LAction.ACTION_ATTACK_0;
                    _weapon._backXISHU = 2f;
                    _weapon2._backXISHU = 2f;
                    animationController.SetAni(state, action);
                    FaceMovementDirection(movement);
                }
                else if (playerState == LState.STATE_RUN_D)
                {
                    action = LAction.ACTION_ATTACK_0;
                    _weapon._backXISHU = 2f;
                    _weapon2._backXISHU = 2f;
                    animationController.SetAni(state, action);
                    FaceMovementDirection(movement);
                }
                else if (playerState == LState.STATE_ATTACK_D_BACK)
                {
                    switch (playerAction)
                    {
                        case LAction.ACTION_ATTACK_0:
                            action = LAction.ACTION_ATTACK_1;
                            break;
                        case LAction.ACTION_ATTACK_1:
                            action = LAction.ACTION_ATTACK_2;
                            break;
                        case LAction.ACTION_ATTACK_2:
                            action = LAction.ACTION_ATTACK_3;
                            break;
                        case LAction.ACTION_ATTACK_3:
                            action = LAction.ACTION_ATTACK_4;
                            break;
                        case LAction.ACTION_ATTACK_4:
                            action = LAction.ACTION_ATTACK_0;
                            break;
                        default:
                            action = LAction.ACTION_ATTACK_0;
                            break;
                    }
                    animationController.SetAni(state, action);
                    FaceMovementDirection(movement);
                }
                else if (action == LAction.ACTION_ATTACK_NEXT)
                {
                    if (animationController.AniIsPlaying(playerState, playerAction))
                    {
                        action = playerAction;
                        break;
                    }
                    FaceMovementDirection(movement);
                    switch (playerAction)
                    {
                        case LAction.ACTION_ATTACK_0:
                            action = LAction.ACTION_ATTACK_1;
                            break;
                        case LAction.ACTION_ATTACK_1:
                            action = LAction.ACTION_ATTACK_2;
                            break;
                        case LAction.ACTION_ATTACK_2:
                            action = LAction.ACTION_ATTACK_3;
                            _weapon._backXISHU = 4f;
                            _weapon2._backXISHU = 4f;
                            break;
                        case LAction.ACTION_ATTACK_3:
                            action = LAction.ACTION_ATTACK_4;
                            _weapon._hurtType = Attacker.HurtType.POBATI;
                            _weapon2._hurtType = Attacker.HurtType.POBATI;
                            break;
                        case LAction.ACTION_ATTACK_4:
                            action = LAction.ACTION_ATTACK_0;
                            _weapon._backXISHU = 2f;
                            _weapon2._backXISHU = 2f;
                            break;
                    }
                    attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
                    animationController.SetAni(state, action);
                }
                break;
            // Shooting hides the melee weapon and locks movement. From any idle or run state it
            // plays SHOOT_PREPARE and shows the guns 0.2 s later through GunSwitch.
            case LState.STATE_SHOOT:
                _canMove = false;
                _canAttack = false;
                if (_weaponNode.gameObject.activeSelf)
                {
                    WeaponSwitch(false);
                }
                if (playerState == LState.STATE_IDLE || playerState == LState.STATE_IDLE_L || playerState == LState.STATE_IDLE_D)
                {
                    SHOOTING = true;
                    _canMove = false;
                    action = LAction.ACTION_SHOOT_PREPARE;
                    StartCoroutine(GunSwitch(true, 0.2f));
                    animationController.SetAni(state, action);
                }
                else if (playerState == LState.STATE_RUN || playerState == LState.STATE_RUN_L || playerState == LState.STATE_RUN_D)
                {
                    SHOOTING = true;
                    _canMove = false;
                    action = LAction.ACTION_SHOOT_PREPARE;
                    StartCoroutine(GunSwitch(true, 0.2f));
                    animationController.SetAni(state, action);
                }
                else if (action == LAction.ACTION_SHOOT_NEXT)
                {
                    // The Monitor methods write move-shoot actions into playerAction directly,
                    // without calling ChangeState. This branch picks those actions up and plays
                    // them, with movement allowed so the player can walk while firing. A
                    // SHOOT_START that is still playing returns early so the loop is not
                    // restarted.
                    if (animationController.AniIsPlaying(playerState, playerAction))
                    {
                        action = playerAction;
                        if (playerAction == LAction.ACTION_SHOOT_START)
                        {
                            SHOOTING = true;
                            StartCoroutine(GunSwitch(true, 0f));
                            return;
                        }
                    }
                    switch (playerAction)
                    {
                        case LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT:
                            SHOOTING = true;
                            _canMove = true;
                            action = playerAction;
                            StartCoroutine(GunSwitch(true, 0f));
                            break;
                        case LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT:
                            SHOOTING = true;
                            _canMove = true;
                            action = playerAction;
                            StartCoroutine(GunSwitch(true, 0f));
                            break;
                        case LAction.ACTION_MOVESHOOT_BACKMOVESHOOT:
                            SHOOTING = true;
                            _canMove = true;
                            action = playerAction;
                            StartCoroutine(GunSwitch(true, 0f));
                            break;
                        case LAction.ACTION_MOVESHOOT_FORWARDSHOOT:
                            SHOOTING = true;
                            _canMove = true;
                            action = playerAction;
                            StartCoroutine(GunSwitch(true, 0f));
                            break;
                    }
                    animationController.SetAni(state, action);
                }
                else
                {
                    animationController.SetAni(state, action);
                }
                break;
            case LState.STATE_ATTACK_BACK:
                _isInAttacking = false;
                animationController.SetAni(state, action);
                break;
            case LState.STATE_ATTACK_L_BACK:
                _isInAttacking = false;
                animationController.SetAni(state, action);
                break;
            case LState.STATE_ATTACK_D_BACK:
                _isInAttacking = false;
                animationController.SetAni(state, action);
                break;
            // Locks movement and rotation until Update sees this clip end and returns to the
            // family's idle state. ResetGunSpeed restores the staggered start for the next burst.
            case LState.STATE_SHOOT_BACK:
                _canMove = false;
                _canRotate = false;
                SHOOTING = false;
                ResetGunSpeed();
                animationController.SetAni(state, action);
                break;
            case LState.STATE_RUN:
                // StopAttack closes the weapon collision and resets its damage before running. A
                // run request during an attack changes nothing: both state and action are
                // restored. From ATTACK_BACK the state becomes RUN but no clip is played, so the
                // recovery clip keeps playing.
                StopAttack("A");
                {
                    FaceMovementDirection(movement);
                    if (!_weaponNode.gameObject.activeSelf)
                    {
                        WeaponSwitch(true);
                    }
                    if (playerState == LState.STATE_ATTACK)
                    {
                        action = playerAction;
                        state = playerState;
                    }
                    else if (playerState == LState.STATE_ATTACK_BACK)
                    {
                        action = playerAction;
                    }
                    else if (playerState == LState.STATE_RUN)
                    {
                        action = playerAction;
                        animationController.SetAni(state, action);
                    }
                    else if (playerState == LState.STATE_SHOOT_BACK)
                    {
                        // The nested call resets the flags and plays idle, but this outer call
                        // still records STATE_RUN and ACTION_RUN afterward.
                        ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
                    }
                    else
                    {
                        animationController.SetAni(state, action);
                    }
                }
                break;
            case LState.STATE_RUN_L:
                StopAttack("A");
                {
                    FaceMovementDirection(movement);
                    if (!_weaponNode.gameObject.activeSelf)
                    {
                        WeaponSwitch(true);
                    }
                    if (playerState == LState.STATE_ATTACK_L)
                    {
                        action = playerAction;
                        state = playerState;
                    }
                    else if (playerState == LState.STATE_ATTACK_L_BACK)
                    {
                        action = playerAction;
                    }
                    else if (playerState == LState.STATE_SHOOT_BACK)
                    {
                        ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
                    }
                    else
                    {
                        animationController.SetAni(state, action);
                    }
                }
                break;
            case LState.STATE_RUN_D:
                StopAttack("A");
                {
                    FaceMovementDirection(movement);
                    if (!_weaponNode.gameObject.activeSelf)
                    {
                        WeaponSwitch(true);
                    }
                    if (playerState == LState.STATE_ATTACK_D)
                    {
                        action = playerAction;
                        state = playerState;
                    }
                    else if (playerState == LState.STATE_ATTACK_D_BACK)
                    {
                        action = playerAction;
                    }
                    else if (playerState == LState.STATE_RUN_D)
                    {
                        action = playerAction;
                        animationController.SetAni(state, action);
                    }
                    else if (playerState == LState.STATE_SHOOT_BACK)
                    {
                        ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
                    }
                    else
                    {
                        animationController.SetAni(state, action);
                    }
                }
                break;
            case LState.STATE_IDLE:
                StopAttack("A");
                {
                    // IDLE is where every chain ends. It restores the weapon's effect and hurt
                    // type, drops the target, shows the weapon and re-enables every gate.
                    _weapon._effectType = Attacker.EffectType.SWORD_ATTACK;
                    _weapon._hurtType = Attacker.HurtType.KNOCKBACK;
                    _target = null;
                    if (!_weaponNode.gameObject.activeSelf)
                    {
                        WeaponSwitch(true);
                    }
                    _canAttack = true;
                    _canMove = true;
                    _canRotate = true;
                    _canHurt = true;
                    _canBeBreak = true;
                    animationController.SetAni(state, action);
                }
                break;
            case LState.STATE_IDLE_D:
                StopAttack("A");
                {
                    _weapon._effectType = Attacker.EffectType.DOUBLE_ATTACK;
                    _weapon._hurtType = Attacker.HurtType.KNOCKBACK;
                    _weapon2._effectType = Attacker.EffectType.DOUBLE_ATTACK;
                    _weapon2._hurtType = Attacker.HurtType.KNOCKBACK;
                    _target = null;
                    // Unlike the other idle states, this one shows both weapons without checking
                    // whether they are already visible.
                    WeaponSwitch(true);
                    _canAttack = true;
                    _canMove = true;
                    _canRotate = true;
                    _canHurt = true;
                    _canBeBreak = true;
                    animationController.SetAni(state, action);
                }
                break;
            case LState.STATE_IDLE_L:
                StopAttack("A");
                {
                    _weapon._effectType = Attacker.EffectType.LONG_ATTACK;
                    _weapon._hurtType = Attacker.HurtType.KNOCKBACK;
                    _target = null;
                    if (!_weaponNode.gameObject.activeSelf)
                    {
                        WeaponSwitch(true);
                    }
                    _canAttack = true;
                    _canMove = true;
                    _canRotate = true;
                    _canHurt = true;
                    _canBeBreak = true;
                    animationController.SetAni(state, action);
                }
                break;
            case LState.STATE_DIE:
                // Death stops the fire loop, ends any charge and removes its effects, freezes
                // input and starts a red fade. FadeOver then runs the fade-in and fade-out pair.
                SHOOTING = false;
                _canShoot = false; // so a held gun button does not take the dead player back to STATE_SHOOT
                ResetGunSpeed();
                ControlManager.Instance().isInCharge = false;
                if (skill1_1PEffect)
                {
                    Destroy(skill1_1PEffect);
                }
                if (skill1_2PEffect)
                {
                    Destroy(skill1_2PEffect);
                }
                animationController.SetAni(state, action);
                _canMove = false;
                _canRotate = false;
                _canAttack = false;
                _canHurt = false;
                moveJoystick.IsActiveMove = false;
                CameraManager.Instance().FadeIn(new Color(1f, 0f, 0f, 0f), 0.5f, 0.5f, 1.0f);
                CameraManager.Instance().CameraFadeOver = FadeOver;
                break;
            case LState.STATE_DIE_D:
                // The two-weapon death does not touch isInCharge or the charge effects;
                // MonitorHandDouble has no charge skill.
                SHOOTING = false;
                _canShoot = false; // so a held gun button does not take the dead player back to STATE_SHOOT
                ResetGunSpeed();
                animationController.SetAni(state, action);
                _canMove = false;
                _canRotate = false;
                _canAttack = false;
                _canHurt = false;
                moveJoystick.IsActiveMove = false;
                CameraManager.Instance().FadeIn(new Color(1f, 0f, 0f, 0f), 0.5f, 0.5f, 1.0f);
                CameraManager.Instance().CameraFadeOver = FadeOver;
                break;
            case LState.STATE_DIE_L:
                SHOOTING = false;
                _canShoot = false; // so a held gun button does not take the dead player back to STATE_SHOOT
                ResetGunSpeed();
                ControlManager.Instance().isInCharge = false;
                if (skill1_1PEffect)
                {
                    Destroy(skill1_1PEffect);
                }
                if (skill1_2PEffect)
                {
                    Destroy(skill1_2PEffect);
                }
                animationController.SetAni(state, action);
                _canMove = false;
                _canRotate = false;
                _canAttack = false;
                _canHurt = false;
                moveJoystick.IsActiveMove = false;
                CameraManager.Instance().FadeIn(new Color(1f, 0f, 0f, 0f), 0.5f, 0.5f, 1.0f);
                CameraManager.Instance().CameraFadeOver = FadeOver;
                break;
            case LState.STATE_ATTACK_SKILL:
                // A new skill starts only when the current skill clip has stopped. Base skills
                // check and pay their energy cost; if it cannot be paid, the method returns and
                // nothing is stored. Follow-up actions are free. Example: with 30 energy and a
                // cost of 24, the skill plays and 6 energy remains; the next press returns.
                _canBeBreak = false;
                attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
                if (!animationController.AniIsPlaying(LState.STATE_ATTACK_SKILL, playerAction))
                {
                    switch (action)
                    {
                        case LAction.ACTION_SKILL_1:
                            if (EnergyPoint >= SKILL1ENGRY)
                            {
                                animationController.SetAni(state, action);
                                // Paid through the setter, so the skill buttons and the HUD update
                                // right away.
                                EnergyPoint -= SKILL1ENGRY;
                            }
                            else
                            {
                                return;
                            }
                            break;
                        case LAction.ACTION_SKILL_2:
                            if (EnergyPoint >= SKILL2ENGRY)
                            {
                                animationController.SetAni(state, action);
                                EnergyPoint -= SKILL2ENGRY;
                            }
                            else
                            {
                                return;
                            }
                            break;
                        case LAction.ACTION_SKILL_2_OVER:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_3:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_4:
                            if (EnergyPoint >= SKILL4ENGRY)
                            {
                                animationController.SetAni(state, action);
                                EnergyPoint -= SKILL4ENGRY;
                            }
                            else
                            {
                                return;
                            }
                            break;
                        case LAction.ACTION_SKILL_42:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_43:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_4_BACK:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_5:
                            if (EnergyPoint >= SKILL5ENGRY)
                            {
                                // Skill 5 makes the player immune to damage until an IDLE state or
                                // Revive sets _canHurt back to true.
                                _canHurt = false;
                                animationController.SetAni(state, action);
                                EnergyPoint -= SKILL5ENGRY;
                            }
                            else
                            {
                                return;
                            }
                            break;
                        case LAction.ACTION_SKILL_5_N:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_5_S:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_5_B:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1_1B:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1M:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1_2M:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1_2P:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1_2B:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1_1N2:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1_1N3:
                            animationController.SetAni(state, action);
                            break;
                    }
                    // Gates are cleared after any start in this branch. Update's skill case keeps
                    // clearing them every frame until the chain reaches idle.
                    _canMove = false;
                    _canRotate = false;
                    _canAttack = false;
                }
                else
                {
                    // While a clip is still playing, only the two charge releases can cut in. Any
                    // other request plays nothing, yet it is still stored as playerAction at the
                    // end of the method.
                    switch (action)
                    {
                        case LAction.ACTION_SKILL_1_1N1:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1_2N:
                            animationController.SetAni(state, action);
                            break;
                    }
                }
                break;
            case LState.STATE_ATTACK_D_SKILL:
                // Same gating and costs as the sword skills, with a shorter chain table and no
                // charge release. A request made while a clip plays is stored without being
                // played.
                _canBeBreak = false;
                attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
                if (!animationController.AniIsPlaying(LState.STATE_ATTACK_D_SKILL, playerAction))
                {
                    switch (action)
                    {
                        case LAction.ACTION_SKILL_1:
                            if (EnergyPoint >= SKILL1ENGRY)
                            {
                                animationController.SetAni(state, action);
                                EnergyPoint -= SKILL1ENGRY;
                            }
                            else
                            {
                                return;
                            }
                            break;
                        case LAction.ACTION_SKILL_2:
                            if (EnergyPoint >= SKILL2ENGRY)
                            {
                                animationController.SetAni(state, action);
                                EnergyPoint -= SKILL2ENGRY;
                            }
                            else
                            {
                                return;
                            }
                            break;
                        case LAction.ACTION_SKILL_2_OVER:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_3:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_4:
                            if (EnergyPoint >= SKILL4ENGRY)
                            {
                                animationController.SetAni(state, action);
                                EnergyPoint -= SKILL4ENGRY;
                            }
                            else
                            {
                                return;
                            }
                            break;
                        case LAction.ACTION_SKILL_4_BACK:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_5:
                            if (EnergyPoint >= SKILL5ENGRY)
                            {
                                _canHurt = false;
                                animationController.SetAni(state, action);
                                EnergyPoint -= SKILL5ENGRY;
                            }
                            else
                            {
                                return;
                            }
                            break;
                        case LAction.ACTION_SKILL_5_B:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1_1B:
                            animationController.SetAni(state, action);
                            break;
                    }
                    _canMove = false;
                    _canRotate = false;
                    _canAttack = false;
                }
                break;
            case LState.STATE_ATTACK_L_SKILL:
                // The long-blade skills add the SKILL_2_NEXT chain. Their charge releases use
                // ACTION_SKILL_1_1N instead of the sword's three-stage 1_1N1.
                _canBeBreak = false;
                attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
                if (!animationController.AniIsPlaying(LState.STATE_ATTACK_L_SKILL, playerAction))
                {
                    switch (action)
                    {
                        case LAction.ACTION_SKILL_1:
                            if (EnergyPoint >= SKILL1ENGRY)
                            {
                                animationController.SetAni(state, action);
                                EnergyPoint -= SKILL1ENGRY;
                            }
                            else
                            {
                                return;
                            }
                            break;
                        case LAction.ACTION_SKILL_2:
                            if (EnergyPoint >= SKILL2ENGRY)
                            {
                                animationController.SetAni(state, action);
                                EnergyPoint -= SKILL2ENGRY;
                            }
                            else
                            {
                                return;
                            }
                            break;
                        case LAction.ACTION_SKILL_2_NEXT:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_2_NEXT_NEXT:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_2_OVER:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_3:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_4:
                            if (EnergyPoint >= SKILL4ENGRY)
                            {
                                animationController.SetAni(state, action);
                                EnergyPoint -= SKILL4ENGRY;
                            }
                            else
                            {
                                return;
                            }
                            break;
                        case LAction.ACTION_SKILL_4_BACK:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_5:
                            if (EnergyPoint >= SKILL5ENGRY)
                            {
                                _canHurt = false;
                                animationController.SetAni(state, action);
                                EnergyPoint -= SKILL5ENGRY;
                            }
                            else
                            {
                                return;
                            }
                            break;
                        case LAction.ACTION_SKILL_5_N:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_5_S:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_5_B:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1_1B:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1M:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1_2P:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1_2M:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1_2B:
                            animationController.SetAni(state, action);
                            break;
                    }
                    _canMove = false;
                    _canRotate = false;
                    _canAttack = false;
                }
                else
                {
                    switch (action)
                    {
                        case LAction.ACTION_SKILL_1_1N:
                            animationController.SetAni(state, action);
                            break;
                        case LAction.ACTION_SKILL_1_2N:
                            animationController.SetAni(state, action);
                            break;
                    }
                }
                break;
            case LState.STATE_XUANYUN:
                // Every gate is cleared, including _canShoot. Update returns to the family's idle
                // state when this clip ends.
                _canMove = false;
                _canAttack = false;
                _canRotate = false;
                _canShoot = false;
                animationController.SetAni(state, action);
                break;
            case LState.STATE_REVIVE:
                // Revive restores stats and flags before the clip plays. When the clip ends,
                // Update deals POBATI area damage around the player and then goes to idle.
                Revive();
                Instantiate(_reviveEffect, ThisTransform.position, Quaternion.identity);
                animationController.SetAni(state, action);
                break;
            case LState.STATE_REVIVE_L:
                Revive();
                Instantiate(_reviveEffect, ThisTransform.position, Quaternion.identity);
                animationController.SetAni(state, action);
                break;
            case LState.STATE_REVIVE_D:
                Revive();
                Instantiate(_reviveEffect, ThisTransform.position, Quaternion.identity);
                animationController.SetAni(state, action);
                break;
            default:
                animationController.SetAni(state, action);
                break;
        }
        // Stored last so that the switch above could compare against the state and action being
        // left.
        playerState = state;
        playerAction = action;
    }

    /// <summary>
    /// Also written directly by the Monitor methods, which swap playerAction between the move-shoot
    /// actions while shooting.
    /// </summary>
    private LState playerState;
    private LAction playerAction;

    private void Revive()
    {
        // Both values go through their setters, so hit points reach the top band, which clears the
        // low-health flag, and the buttons and HUD update.
        HitPoint = _hitPointMax;
        EnergyPoint = _energyPointMax;

        // 设置运行时对象ui.
        hud.setHpValue();
        hud.setEnergyValue();

        // Cooldown timers are zeroed so Update marks every skill ready on the next frame;
        // ControlManager resets its own cooldown display.
        ControlManager.Instance().ResetAllSkillCd();

        Skill1CDtime = 0;
        Skill2CDtime = 0;
        Skill4CDtime = 0;
        Skill5CDtime = 0;

        FullScreenEffect = false;

        _canMove = true;
        _canHurt = true;
        _canRotate = true;
        _canAttack = true;
        _canBeBreak = true;

        // Any active speed penalty ends right away, although its effect object is not removed
        // here.
        canjiansu = false;
        jiansutime = 5;

        moveJoyLeft.SetActive(true);
    }

    void Update()
    {
        // Update's order: speeds and timers first, then joystick direction, monitors, cooldowns,
        // controlled movement, state stepping, and finally a separate gravity move.
        if (SHOOTING)
        {
            // While shooting the speeds drop to 3 and 2.5; the speed penalty further down
            // overrides both with 2.5.
            if (speed != 3)
            {
                speed = 3;
                shootspeed = 2.5f;
            }
            if (GUNISSHORT)
            {
                // Both countdowns run from the ones set by InitGunSpeed or ResetGunSpeed, and each
                // gun reloads to RightGunSpeed when it fires. Each shot also marks the player as
                // attacking.
                DouleGunLeftFireInterval -= Time.deltaTime;
                DouleGunRightFireInterval -= Time.deltaTime;
                if (DouleGunLeftFireInterval < 0f)
                {
                    _isInAttacking = true;
                    DouleGunLeftFireInterval = RightGunSpeed;
                    if (gunInHandName == PHOTON_GUN)
                    {
                        LaserCastLeftFire();
                        soundEffect.PlaySound("shoot");
                    }
                    else
                    {
                        MyLeftGun.Fire();
                        soundEffect.PlaySound("shoot");
                    }
                }
                if (DouleGunRightFireInterval < 0f)
                {
                    _isInAttacking = true;
                    DouleGunRightFireInterval = RightGunSpeed;
                    if (gunInHandName == PHOTON_GUN)
                    {
                        LaserCastRightFire();
                        soundEffect.PlaySound("shoot");
                    }
                    else
                    {
                        MyGun.Fire();
                        soundEffect.PlaySound("shoot");
                    }
                }
            }
        }
        else
        {
            // Outside shooting and without the penalty, both speeds go back to 5.
            if (!canjiansu)
            {
                if (speed != 5 && shootspeed != 5)
                {
                    speed = 5;
                    shootspeed = 5;
                }
            }
        }
        //判断是否激活增加攻击力Buff
        if (_hasAttackBuff)
        {
            increaseBuffTime -= Time.deltaTime;
            if (increaseBuffTime < 0)
            {
                _hasAttackBuff = false;
            }
        }
        if (canjiansu == true)
        {
            // Forced every frame while the penalty lasts. When jiansutime runs out, the effect is
            // destroyed, both speeds return to 5 and the timer is reset to 5 for the next time.
            speed = 2.5f;
            shootspeed = 2.5f;
            if (jiansutime > 0)
            {
                jiansutime -= Time.deltaTime;
            }
            else
            {
                if (jiansuEffects)
                {
                    Destroy(jiansuEffects);
                }
                speed = 5;
                shootspeed = 5;
                jiansutime = 5;
                canjiansu = false;
            }
        }
        //如果装备了回血水晶
        if (hasRecoveryHealthcrystal && _hitPoint > 0)
        {
            // Health counts down timePoint and energy energyTimePoint, so with both crystals both
            // tick. Health regeneration pauses at 0 HP; energy does not.
            timePoint -= Time.deltaTime;
            if (timePoint < 0)
            {
                // Adds 2 hit points per tick through the setter, which clamps at the maximum and
                // updates the low-health state. The timer is set back to 1 rather than carrying
                // the overshoot forward.
                HitPoint += RecoveryHealthNum;
                timePoint = 1;
            }
        }
        //如果装备了回能量水晶
        if (hasRecoveryEnergycrystal)
        {
            energyTimePoint -= Time.deltaTime;
            if (energyTimePoint < 0)
            {
                // Adds 5 energy per tick through the setter, so it clamps at the maximum and may
                // re-enable skill buttons.
                EnergyPoint += RecoveryEnergyNum;
                energyTimePoint = 1;
            }
        }
        if (FullScreenEffect)
        {
            // Restarts the red fade on every 30th frame, which is about twice a second at 60
            // frames per second.
            if (Time.frameCount % 30 == 0)
            {
                CameraManager.Instance().FadeIn(new Color(1f, 0f, 0f, 0f), 0.5f, 0.2f, 1.0f);
                CameraManager.Instance().CameraFadeOver = FadeOver;
            }
        }
        if (InLongSkill4)
        {
            TimeCounter -= Time.deltaTime;
            if (TimeCounter < 0)
            {
                InLongSkill4 = false;
            }
        }
        // 计算当前朝向速度.
        if (cameraTransform != null && moveJoystick != null)
        {
            // Normalizing throws away how far the stick is pushed: any push gives full speed, and
            // a centered stick gives a zero vector.
            movement = cameraTransform.TransformDirection(new Vector3(moveJoystick.Position.x, 0, moveJoystick.Position.y));
            movement.y = 0;
            movement.Normalize();
        }

        if (HANDSWORD)
        {
            // The monitors may call ChangeState and scale movement by speed, so they must run
            // before the deltaTime scaling and the Move call below.
            MonitorHandSword();
            MonitorSwordChargeSkill();
        }
        else if (HANDLONG)
        {
            MonitorHandLong();
            MonitorLongChargeSkill();
        }
        else if (HANDDOUBLE)
        {
            MonitorHandDouble();
        }

        // 计算技能冷却时间.
        if (Skill1CDtime > 0)
        {
            Skill1CDtime -= Time.deltaTime;
        }
        else
        {
            // Once the timer is not positive, the skill is marked ready every frame. The button
            // state is compared first so SetControlState runs only when the state actually
            // changes.
            Skill1isCD = true;
            if (EnergyPoint >= SKILL1ENGRY)
            {
                if (skill1Btn.controlState != UIButton.CONTROL_STATE.NORMAL)
                    skill1Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
            else
            {
                if (skill1Btn.controlState != UIButton.CONTROL_STATE.DISABLED)
                    skill1Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
        }

        if (Skill2CDtime > 0)
        {
            Skill2CDtime -= Time.deltaTime;
        }
        else
        {
            Skill2isCD = true;
            if (skill2Btn != null)
            {
                if (EnergyPoint >= SKILL2ENGRY)
                {
                    if (skill2Btn.controlState != UIButton.CONTROL_STATE.NORMAL)
                        skill2Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                }
                else
                {
                    if (skill2Btn.controlState != UIButton.CONTROL_STATE.DISABLED)
                        skill2Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
                }
            }		}

        if (Skill4CDtime > 0)
        {
            Skill4CDtime -= Time.deltaTime;
        }
        else
        {
            Skill4isCD = true;
            if (skill4Btn != null)
            {
                if (EnergyPoint >= SKILL4ENGRY)
                {
                    if (skill4Btn.controlState != UIButton.CONTROL_STATE.NORMAL)
                        skill4Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                }
                else
                {
                    if (skill4Btn.controlState != UIButton.CONTROL_STATE.DISABLED)
                        skill4Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
                }
            }
        }

        if (Skill5CDtime > 0)
        {
            Skill5CDtime -= Time.deltaTime;
        }
        else
        {
            Skill5isCD = true;
            if (EnergyPoint >= SKILL5ENGRY)
            {
                if (skill5Btn.controlState != UIButton.CONTROL_STATE.NORMAL)
                    skill5Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
            else
            {
                if (skill5Btn.controlState != UIButton.CONTROL_STATE.DISABLED)
                    skill5Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
        }

        // Turns speed into a per-frame step: a speed of 5 at 60 frames per second moves about
        // 0.083 units.
        movement *= Time.deltaTime;

        if (HANDSWORD)
        {
            // Attack and skill states are skipped here because they move by root motion in the
            // switch below.
            if (playerState != LState.STATE_ATTACK && _canMove && playerState != LState.STATE_ATTACK_SKILL)
            {
                character.Move(movement);
            }
        }
        else if (HANDLONG)
        {
            if (playerState != LState.STATE_ATTACK_L && _canMove && playerState != LState.STATE_ATTACK_L_SKILL)
            {
                character.Move(movement);
            }
        }
        else if (HANDDOUBLE)
        {
            if (playerState != LState.STATE_ATTACK_D && _canMove && playerState != LState.STATE_ATTACK_D_SKILL)
            {
                character.Move(movement);
            }
        }
        // Steps the current state. Most cases wait for AniIsPlaying to turn false and then call
        // ChangeState with the next action in that state's chain.
        switch (playerState)
        {
            case LState.STATE_XUANYUN:
                if (!animationController.AniIsPlaying(playerState, playerAction))
                {
                    if (HANDSWORD)
                    {
                        ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
                    }
                    else if (HANDLONG)
                    {
                        ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
                    }
                    else if (HANDDOUBLE)
                    {
                        ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
                    }
                }
                break;
            case LState.STATE_RUN:
                {
                    // Both components are exactly zero only when the stick is centered, because
                    // normalizing a zero vector gives zero.
                    if (movement.x == movement.z && movement.x == 0)
                    {
                        ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
                    }
                }
                break;
            case LState.STATE_RUN_L:
                {
                    if (movement.x == movement.z && movement.x == 0)
                    {
                        ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
                    }
                }
                break;
            case LState.STATE_RUN_D:
                {
                    if (movement.x == movement.z && movement.x == 0)
                    {
                        ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
                    }
                }
                break;
            case LState.STATE_ATTACK:
                // Root motion: the growth of the dummy node's |z| since the last frame, clamped at
                // zero, times 0.05, along the player's forward. For example, z going from 2.0 to
                // 2.6 moves the player 0.03. A side collision puts position and rotation back so
                // the attack does not push into walls.
                if (!animationController.AniIsPlaying(playerState, playerAction))
                {
                    ChangeState(LState.STATE_ATTACK_BACK, playerAction);
                }
                else
                {
                    movement = this.ThisTransform.forward;
                    movement.y = 0;
                    movement.Normalize();
                    float offset = Mathf.Abs(_attackNodeTransform.localPosition.z) - attackOffset;
                    if( offset < 0 )
                        offset = 0;
                    movement *= offset * 0.05f;
                    attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
                    var pos = ThisTransform.position;
                    var rot = ThisTransform.rotation;
                    character.Move(movement);
                    if ((character.collisionFlags & CollisionFlags.Sides) != 0)
                    {
                        ThisTransform.position = pos;
                        ThisTransform.rotation = rot;
                    }
                }
                break;
            case LState.STATE_ATTACK_D:
                if (!animationController.AniIsPlaying(playerState, playerAction))
                {
                    ChangeState(LState.STATE_ATTACK_D_BACK, playerAction);
                }
                else
                {
                    movement = this.ThisTransform.forward;
                    movement.y = 0;
                    movement.Normalize();
                    float offset = Mathf.Abs(_attackNodeTransform.localPosition.z) - attackOffset;
                    if (offset < 0)
                        offset = 0;
                    movement *= offset * 0.05f;
                    attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
                    if (!character.isGrounded)
                    {
                        // In the air, the whole gravity value becomes one frame's vertical move,
                        // not scaled by deltaTime.
                        movement.y = Physics.gravity.y;
                    }
                    var pos = ThisTransform.position;
                    var rot = ThisTransform.rotation;

                    character.Move(movement);
                    if ((character.collisionFlags & CollisionFlags.Sides) != 0)
                    {
                        ThisTransform.position = pos;
                        ThisTransform.rotation = rot;
                    }
                }
                break;
            case LState.STATE_ATTACK_L:
                if (!animationController.AniIsPlaying(playerState, playerAction))
                {
                    ChangeState(LState.STATE_ATTACK_L_BACK, playerAction);
                }
                else
                {
                    movement = this.ThisTransform.forward;
                    movement.y = 0;
                    movement.Normalize();
                    float offset = Mathf.Abs(_attackNodeTransform.localPosition.z) - attackOffset;
                    if (offset < 0)
                        offset = 0;
                    movement *= offset * 0.05f;
                    attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
                    if (!character.isGrounded)
                    {
                        movement.y = Physics.gravity.y;
                    }
                    var pos = ThisTransform.position;
                    var rot = ThisTransform.rotation;

                    character.Move(movement);
                    if ((character.collisionFlags & CollisionFlags.Sides) != 0)
                    {
                        ThisTransform.position = pos;
                        ThisTransform.rotation = rot;
                    }
                }
                break;
            case LState.STATE_SHOOT:
                // When _canShoot turns off, the guns hide after 0.25 s, the state moves to
                // SHOOT_BACK, and the early return skips this frame's gravity move.
                if (!_canShoot)
                {
                    StartCoroutine(GunSwitch(false, 0.25f));
                    ChangeState(LState.STATE_SHOOT_BACK, LAction.ACTION_SHOOT_BACK);
                    return;
                }
                if (!animationController.AniIsPlaying(playerState, playerAction))
                {
                    // Any finished shoot clip, including SHOOT_PREPARE, restarts the SHOOT_START
                    // loop.
                    ChangeState(LState.STATE_SHOOT, LAction.ACTION_SHOOT_START);
                }
                else if (playerAction == LAction.ACTION_MOVESHOOT_FORWARDSHOOT || playerAction == LAction.ACTION_MOVESHOOT_BACKMOVESHOOT || playerAction == LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT || playerAction == LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT)
                {
                    Vector3 velocity = character.velocity;
                    Vector3 velocityXZ = velocity;
                    velocityXZ.y = 0;
                    float sqrmagnitudeXZ = velocityXZ.sqrMagnitude;

                    // A move-shoot action with no horizontal velocity falls back to standing
                    // SHOOT_START.
                    if (sqrmagnitudeXZ == 0 && _canShoot)
                    {
                        _canMove = false;
                        ChangeState(LState.STATE_SHOOT, LAction.ACTION_SHOOT_START);
                    }
                    else if (!_canShoot)
                    {
                        _canMove = false;
                        StartCoroutine(GunSwitch(false, 0.25f));
                        ChangeState(LState.STATE_SHOOT_BACK, LAction.ACTION_SHOOT_BACK);
                    }
                }
                break;
            case LState.STATE_ATTACK_SKILL:
                _canAttack = false;
                _canMove = false;
                _canRotate = false;
                // Chains when a clip ends: 2→2_OVER; 4→42→43→4_BACK; 5→5_S→5_N→5_B;
                // 1→1M→1_2P→1_2M; 1_1N1→1_1N2→1_1N3. Anything else, including the end of 1_2M when
                // the charge is not released, goes to idle.
                if (!animationController.AniIsPlaying(playerState, playerAction))
                {
                    if (playerAction == LAction.ACTION_SKILL_2)
                    {
                        ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_2_OVER);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_4)
                    {
                        ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_42);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_42)
                    {
                        ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_43);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_43)
                    {
                        ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_4_BACK);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_5)
                    {
                        ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_5_S);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_5_S)
                    {
                        ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_5_N);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_5_N)
                    {
                        ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_5_B);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_1)
                    {
                        ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1M);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_1M)
                    {
                        // The first charge stage ended without a release, so its effect is removed
                        // before the second stage begins.
                        Destroy(skill1_1PEffect);
                        ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1_2P);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_1_1N1)
                    {
                        ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1_1N2);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_1_1N2)
                    {
                        ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1_1N3);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_1_2P)
                    {
                        ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1_2M);
                    }
                    else
                    {
                        ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
                    }
                }
                else
                {
                    float offset = Mathf.Abs(_attackNodeTransform.localPosition.z) - attackOffset;
                    if (offset < 0)
                        offset = 0;
                    movement = this.ThisTransform.forward;
                    movement.y = 0;
                    movement.Normalize();
                    movement *= offset * 0.05f;
                    attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
                    if (!character.isGrounded)
                    {
                        movement.y = Physics.gravity.y;
                    }
                    character.Move(movement);
                    // Skill 1 aims itself: it searches within 1000 units until a target is found
                    // and turns toward it on the same plane. IDLE clears the target afterward.
                    if (playerAction == LAction.ACTION_SKILL_1 && _target == null)
                    {
                        GetTarget(1000);
                        if (_target)
                        {
                            ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
                        }
                    }
                }
                break;
            case LState.STATE_ATTACK_D_SKILL:
                _canAttack = false;
                _canMove = false;
                _canRotate = false;
                // Two-weapon chains: each base skill has a single follow-up action and then goes
                // to idle. The root motion here has no side-collision rollback.
                if (!animationController.AniIsPlaying(playerState, playerAction))
                {
                    if (playerAction == LAction.ACTION_SKILL_2)
                    {
                        ChangeState(LState.STATE_ATTACK_D_SKILL, LAction.ACTION_SKILL_2_OVER);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_4)
                    {
                        ChangeState(LState.STATE_ATTACK_D_SKILL, LAction.ACTION_SKILL_4_BACK);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_5)
                    {
                        ChangeState(LState.STATE_ATTACK_D_SKILL, LAction.ACTION_SKILL_5_B);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_1)
                    {
                        ChangeState(LState.STATE_ATTACK_D_SKILL, LAction.ACTION_SKILL_1_1B);
                    }
                    else
                    {
                        ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
                    }
                }
                else
                {
                    float offset = Mathf.Abs(_attackNodeTransform.localPosition.z) - attackOffset;
                    if (offset < 0)
                        offset = 0;
                    movement = this.ThisTransform.forward;
                    movement.y = 0;
                    movement.Normalize();
                    movement *= offset * 0.05f;
                    attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
                    if (!character.isGrounded)
                    {
                        movement.y = Physics.gravity.y;
                    }
                    character.Move(movement);
                }
                break;
            case LState.STATE_ATTACK_L_SKILL:
                _canAttack = false;
                _canMove = false;
                _canRotate = false;
                // Long-blade skills also clear _canShoot each frame, so a gun request cannot cut
                // in during the skill.
                _canShoot = false;
                if (!animationController.AniIsPlaying(LState.STATE_ATTACK_L_SKILL, playerAction))
                {
                    if (playerAction == LAction.ACTION_SKILL_2)
                    {
                        ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_2_NEXT);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_2_NEXT)
                    {
                        ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_2_NEXT_NEXT);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_2_NEXT_NEXT)
                    {
                        ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_2_OVER);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_4)
                    {
                        ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_4_BACK);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_5)
                    {
                        ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_5_S);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_5_S)
                    {
                        ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_5_N);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_5_N)
                    {
                        ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_5_B);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_1)
                    {
                        ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_1M);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_1M)
                    {
                        // Destroyed 0.1 s later, unlike the sword chain, which destroys the effect
                        // immediately.
                        Destroy(skill1_1PEffect, 0.1f);
                        ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_1_2P);
                    }
                    else if (playerAction == LAction.ACTION_SKILL_1_2P)
                    {
                        ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_1_2M);
                    }
                    else
                    {
                        ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
                    }
                }
                else
                {
                    float offset = Mathf.Abs(_attackNodeTransform.localPosition.z) - attackOffset;
                    if (offset < 0)
                        offset = 0;
                    movement = this.ThisTransform.forward;
                    movement.y = 0;
                    movement.Normalize();
                    movement *= offset * 0.05f;
                    attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
                    if (!character.isGrounded)
                    {
                        movement.y = Physics.gravity.y;
                    }
                    var pos = ThisTransform.position;
                    var rot = ThisTransform.rotation;

                    character.Move(movement);
                    if ((character.collisionFlags & CollisionFlags.Sides) != 0)
                    {
                        ThisTransform.position = pos;
                        ThisTransform.rotation = rot;
                    }
                    if (playerAction == LAction.ACTION_SKILL_1 && _target == null)
                    {
                        GetTarget(1000);
                        if (_target)
                        {
                            ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
                        }
                    }
                    // The second charge stage re-aims the same way as skill 1 when no target is
                    // held.
                    if (playerAction == LAction.ACTION_SKILL_1_2P && _target == null)
                    {
                        GetTarget(1000);
                        if (_target)
                        {
                            ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
                        }
                    }
                }
                break;
            case LState.STATE_ATTACK_BACK:
                if (!animationController.AniIsPlaying(playerState, playerAction))
                {
                    ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
                    // These gates are already true from the IDLE state; setting them again here
                    // has no further effect.
                    _canMove = true;
                    _canRotate = true;
                    _canAttack = true;
                }
                break;
            case LState.STATE_ATTACK_D_BACK:
                if (!animationController.AniIsPlaying(playerState, playerAction))
                {
                    ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
                    _canMove = true;
                    _canRotate = true;
                    _canAttack = true;
                }
                break;
            case LState.STATE_ATTACK_L_BACK:
                if (!animationController.AniIsPlaying(playerState, playerAction))
                {
                    ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
                    _canMove = true;
                    _canRotate = true;
                    _canAttack = true;
                }
                break;
            case LState.STATE_SHOOT_BACK:
                if (!animationController.AniIsPlaying(playerState, playerAction))
                {
                    if (HANDSWORD)
                    {
                        ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
                    }
                    else if (HANDLONG)
                    {
                        ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
                    }
                    else if (HANDDOUBLE)
                    {
                        ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
                    }
                    _canMove = true;
                    _canRotate = true;
                    _canAttack = true;
                }
                break;
            case LState.STATE_REVIVE:
                if (!animationController.AniIsPlaying(playerState, playerAction))
                {
                    // GetTarget fills _allEnemy with every enemy in the scene; the 6 only limits
                    // _target. The revive blast is then applied through that full array.
                    GetTarget(6);

                    _weapon._effectType = Attacker.EffectType.SWORD_ATTACK;
                    AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.POBATI, _allEnemy);

                    ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
                }
            break;
            case LState.STATE_REVIVE_L:
            if (!animationController.AniIsPlaying(playerState, playerAction))
            {
                GetTarget(6);

                _weapon._effectType = Attacker.EffectType.LONG_ATTACK;
                AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.POBATI, _allEnemy);

                ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
            }
            break;
            case LState.STATE_REVIVE_D:
            if (!animationController.AniIsPlaying(playerState, playerAction))
            {
                GetTarget(6);

                _weapon._effectType = Attacker.EffectType.DOUBLE_ATTACK;
                AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.POBATI, _allEnemy);

                ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
            }
            break;
        }
        if (!character.isGrounded)
        {

            // A fixed downward step of 9.8 units, not scaled by deltaTime, applied after all the
            // state logic whenever the controller is not grounded.
            movement = new Vector3( 0 , -9.8f   , 0 );
            character.Move( movement );
        }
    }

    private void GetTarget(float distance)
    {
        // Picks the nearest enemy that is alive and strictly closer than the given distance. With
        // a range of 6 and living enemies at 4 and 5, the one at 4 is chosen; if the only enemy is
        // at 7, _target becomes null. Every enemy needs an EnemyController component.
        _minLenObject = null;
        _lenMin = distance;
        _allEnemy = GameObject.FindGameObjectsWithTag("Enemy");
        foreach( var go in _allEnemy )
        {
            var ec = go.GetComponent<EnemyController>();
            if (ec.HitPoint > 0)
            {
                Vector3 len = ec.transform.position - ThisTransform.position;
                float f = len.magnitude;
                if (f < _lenMin )
                {
                    _lenMin = f ;
                    _minLenObject = ec.transform;
                }

            }
        }
        
        _target = _minLenObject;
    }

    public GameObject GetNode( string nodeName , GameObject rootNode )
    {
        if ( rootNode == null )
        {
            return null;
        }

        // Without includeInactive, GetComponentsInChildren skips inactive children. The root
        // itself is excluded, and the first match in hierarchy order is returned.
        Transform[] cps = rootNode.GetComponentsInChildren<Transform>();

        foreach ( Transform t in cps )
        {
            if ( t.gameObject != rootNode )
            {
                if ( t.gameObject.name == nodeName )
                {
                    return ( t.gameObject );
                }
            }
        }
        return ( null );
    }

    public GameObject GetNode( string nodeName )
    {
        return GetNode(nodeName, this.gameObject);
    }

    public void HitEnemy( bool isGunHit )
    {
        if (soundEffect != null)
        {
            // Forwards hit feedback to the sound component; whether the hit came from a gun is
            // passed on as is.
            soundEffect.OnDamage(isGunHit);
        }
    }
    public bool IsInAttacking
    {
        get
        {
            return _isInAttacking;
        }
    }

    public void StartAttack( string param )
    {
        //player 砍击
        _isInAttacking = true;
        // Animation event for melee hits: it opens the weapon collision, then shows the effect
        // named by the parameter. "aa" to "ee" are parented to the player so they follow it; "ff"
        // is left unparented, 3 units ahead and 1 up.
        StartAttackCollision();
       
        switch (param)
        {
            case "aa":
                if (attack1_Effect)
                {
                    if (attack1EffectInstance)
                    {
                        attack1EffectInstance.SetActive(true);
                        // Every call starts its own HideEffect, so when an effect is reused before
                        // its earlier timer ends, that earlier timer hides it early.
                        StartCoroutine(HideEffect(attack1EffectInstance, 0.9f));
                    }
                    else
                    {
                        attack1EffectInstance = Instantiate(attack1_Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                        attack1EffectInstance.transform.parent = ThisTransform;
                        StartCoroutine(HideEffect(attack1EffectInstance, 0.9f));
                    }
                }
                break;
            case "bb":
                if (attack2_Effect)
                {
                    if (attack2EffectInstance)
                    {
                        attack2EffectInstance.SetActive(true);
                        StartCoroutine(HideEffect(attack2EffectInstance, 1f));
                    }
                    else
                    {
                        attack2EffectInstance = Instantiate(attack2_Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                        attack2EffectInstance.transform.parent = ThisTransform;
                        StartCoroutine(HideEffect(attack2EffectInstance, 1f));
                    }
                }
                break;
            case "cc":
                if (attack3_Effect)
                {
                    if (attack3EffectInstance)
                    {
                        attack3EffectInstance.SetActive(true);
                        StartCoroutine(HideEffect(attack3EffectInstance, 1f));
                    }
                    else
                    {
                        attack3EffectInstance = Instantiate(attack3_Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                        attack3EffectInstance.transform.parent = ThisTransform;
                        StartCoroutine(HideEffect(attack3EffectInstance, 1f));
                    }
                }
                break;
            case "dd":
                if (attack4_Effect)
                {
                    if (attack4EffectInstance)
                    {
                        attack4EffectInstance.SetActive(true);
                        StartCoroutine(HideEffect(attack4EffectInstance, 1.5f));
                    }
                    else
                    {
                        attack4EffectInstance = Instantiate(attack4_Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                        attack4EffectInstance.transform.parent = ThisTransform;
                        StartCoroutine(HideEffect(attack4EffectInstance, 1.5f));
                    }
                }
                break;
            case "ee":
                if (attack5_Effect)
                {
                    if (attack5EffectInstance)
                    {
                        attack5EffectInstance.SetActive(true);
                        StartCoroutine(HideEffect(attack5EffectInstance, 2f));
                    }
                    else
                    {
                        attack5EffectInstance = Instantiate(attack5_Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                        attack5EffectInstance.transform.parent = ThisTransform;
                        StartCoroutine(HideEffect(attack5EffectInstance, 2f));
                    }
                }
                break;
            case "ff":
                if (attack6_Effect)
                {
                    if (attack6EffectInstance )
                    {
                        // The unparented "ff" effect would stay where it was last placed, so it is
                        // moved in front of the player before each reuse.
                        attack6EffectInstance.transform.position = new Vector3(0, 1, 0) + 3 * ThisTransform.forward + ThisTransform.position;
                        attack6EffectInstance.transform.rotation = ThisTransform.rotation;
                        attack6EffectInstance.SetActive(true);
                        StartCoroutine(HideEffect(attack6EffectInstance, 2f));
                    }
                    else
                    {
                        attack6EffectInstance = Instantiate(attack6_Effect, ThisTransform.position + new Vector3(0, 1, 0) + 3 * ThisTransform.forward, ThisTransform.rotation) as GameObject;
                        StartCoroutine(HideEffect(attack6EffectInstance, 2f));
                    }
                }
                break;
            default:
            break;
        }
    }

    public void StartSkill(string param)
    {
        _isInAttacking = true;
        // Animation event for skills and guns. The damage events set _weapon.Damage to
        // PlayerDamage × SkillDamage + SkillDamageAdd; for example 50 × 3 + 20 = 170. StopAttack
        // sets the value back to PlayerDamage.
        switch (param)
        {
            case "firel" :
                if (gunInHandName == PHOTON_GUN)
                {
                    LaserCastLeftFire();
                }
                else
                {
                    MyLeftGun.Fire();
                }
                break;
            case "firer" :
                if (gunInHandName == PHOTON_GUN)
                {
                    LaserCastRightFire();
                }
                else
                {
                    MyGun.Fire();
                }
                break;
            case "fire":
                if (gunInHandName == PHOTON_GUN)
                {
                    LaserCastRightFire();
                    LaserCastLeftFire();
                }
                else if (MyGun != null)
                {
                    MyGun.Fire();
                }
                break;
            case "xuanyun":
                var stunEffect = Instantiate(xuanyun, ThisTransform.position + 2 * ThisTransform.up, Quaternion.identity) as GameObject;
                Destroy(stunEffect, 1.1f);
                break;
            case "swordlastattack_01":
                StartAttackCollision();
                GetTarget(6);
                // The three swordlastattack events hit at 1.5, 3 and 4.5 units ahead. Only _01
                // refreshes _allEnemy; _02 and _03 reuse that list.
                AttackRegionSys.FireCapsuleDamage(1, ThisTransform.position + 1.5f * ThisTransform.forward, _weapon, Attacker.HurtType.POBATI, _allEnemy);
                break;
            case "swordlastattack_02":
                AttackRegionSys.FireCapsuleDamage(1, ThisTransform.position + 3f * ThisTransform.forward, _weapon, Attacker.HurtType.POBATI, _allEnemy);
                break;
            case "swordlastattack_03":
                AttackRegionSys.FireCapsuleDamage(1, ThisTransform.position + 4.5f * ThisTransform.forward, _weapon, Attacker.HurtType.POBATI, _allEnemy);
                break;
            case "skill11":
                // Created only while no charge effect exists, so repeated events keep a single
                // instance.
                if (_skill11Effect != null && skill1_1PEffect == null)
                {
                    skill1_1PEffect = Instantiate(_skill11Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                }
                break;
            case "skill12":
                if (_skill12Effect != null)
                {
                    // Each spawned object carries its own Sword component with Skill1-based
                    // damage, so it deals damage independently of _weapon.
                    var go1 = Instantiate(_skill12Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                    var wb1 = go1.transform.GetComponentInChildren<Sword>();
                    wb1._effectType = Attacker.EffectType.SWORD_ATTACK;
                    wb1._hurtType = Attacker.HurtType.KNOCKBACK;
                    wb1.Damage = PlayerDamage * Skill1.SkillDamage + Skill1.SkillDamageAdd;
                }
                break;
            case "skill13":
                if (_skill13Effect != null)
                {
                    var go2 = Instantiate(_skill13Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                    var wb2 = go2.transform.GetComponentInChildren<Sword>();
                    wb2._effectType = Attacker.EffectType.SWORD_ATTACK;
                    wb2._hurtType = Attacker.HurtType.KNOCKBACK;
                    wb2.Damage = PlayerDamage * Skill1.SkillDamage + Skill1.SkillDamageAdd;
                }
                break;
            case "skill14":
                if (_skill14Effect != null)
                {
                    var go3 = Instantiate(_skill14Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                    var wb3 = go3.transform.GetComponentInChildren<Sword>();
                    wb3._effectType = Attacker.EffectType.SWORD_ATTACK;
                    wb3._hurtType = Attacker.HurtType.KNOCKBACK;
                    wb3.Damage = PlayerDamage * Skill1.SkillDamage + Skill1.SkillDamageAdd;
                }
                break;
            case "skill15":
                if (_skill15Effect != null && skill1_2PEffect == null)
                {
                    skill1_2PEffect = Instantiate(_skill15Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                }
                break;
            case "skill16":
                if (_skill16Effect != null)
                {
                    // Uses the Skill12 numbers and refreshes _allEnemy before hitting around the
                    // player.
                    GetTarget(6);
                    _weapon._effectType = Attacker.EffectType.SWORD_ATTACK;
                    _weapon.Damage = PlayerDamage * Skill12.SkillDamage + Skill12.SkillDamageAdd;
                    AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.POBATI, _allEnemy);
                    var go4 = Instantiate(_skill16Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                    Object.Destroy(go4,1.6f);
                }
                break;
            case "skill41":
                if (_skill41Effect != null)
                {
                    // Skill 4 refreshes the enemy list with a range of 12; "skill42" and "skill43"
                    // then reuse that list for their hits.
                    GetTarget(12);
                    _weapon._effectType = Attacker.EffectType.SWORD_ATTACK;
                    _weapon.Damage = PlayerDamage * Skill4.SkillDamage + Skill4.SkillDamageAdd;
                    AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.KNOCKBACK, _allEnemy);
                    var go5 = Instantiate(_skill41Effect, ThisTransform.position, Quaternion.identity) as GameObject;
                    go5.transform.parent = ThisTransform;
                    Object.Destroy(go5, 2f);
                }
                break;
            case "skill42":
                if (_skill42Effect != null)
                {
                    _weapon._effectType = Attacker.EffectType.SWORD_ATTACK;
                    _weapon.Damage = PlayerDamage * Skill42.SkillDamage + Skill42.SkillDamageAdd;
                    AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.KNOCKBACK, _allEnemy);
                    var go42 = Instantiate(_skill42Effect, ThisTransform.position, Quaternion.identity) as GameObject;
                    go42.transform.parent = ThisTransform;
                    Object.Destroy(go42, 2f);
                }
                break;
            case "skill43":
                if (_skill43Effect != null)
                {
                    _weapon._effectType = Attacker.EffectType.SWORD_ATTACK;
                    _weapon.Damage = PlayerDamage * Skill43.SkillDamage + Skill43.SkillDamageAdd;
                    AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.KNOCKBACK, _allEnemy);
                    var go43 = Instantiate(_skill43Effect, ThisTransform.position, Quaternion.identity) as GameObject;
                    go43.transform.parent = ThisTransform;
                    Object.Destroy(go43, 2f);
                }
                break;
            case "skill51":
                if (_skill51Effect != null)
                {
                    GameObject go6 = Instantiate(_skill51Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                    Object.Destroy(go6, 2f);
                }
                break;
            case "skill52":
                if (_skill52Effect != null)
                {
                    GameObject go7 = Instantiate(_skill52Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                    Object.Destroy(go7, 1.8f);
                }
                break;
            case "lskill11":
                if (_skill11Effect != null && skill1_1PEffect == null)
                {
                    skill1_1PEffect = Instantiate(_skill11Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                }
                break;
            case "lskill12":
                if (_skill12Effect != null)
                {
                    GetTarget(6);
                    var go8 = Instantiate(_skill12Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                    Object.Destroy(go8, 1.8f);
                }
                break;
            case "lskill12second":
                // The hit centers on the point returned by the weapon's GetSkillPoint, using the
                // enemy list filled by "lskill12".
                Vector3 lskillpoint = _weapon.GetSkillPoint();
                _weapon._effectType = Attacker.EffectType.LONG_ATTACK;
                _weapon.Damage = PlayerDamage * Skill1.SkillDamage + Skill1.SkillDamageAdd;
                AttackRegionSys.FireCapsuleDamage(5, lskillpoint, _weapon, Attacker.HurtType.HURT, _allEnemy);
                break;
            case "lskill12third":
                Vector3 lskillpoint3 = _weapon.GetSkillPoint();
                _weapon._effectType = Attacker.EffectType.LONG_ATTACK;
                _weapon.Damage = PlayerDamage * Skill1.SkillDamage + Skill1.SkillDamageAdd;
                AttackRegionSys.FireCapsuleDamage(5, lskillpoint3, _weapon, Attacker.HurtType.KNOCKBACK, _allEnemy);
                break;
            case "lskill15":
                if (_skill15Effect != null && skill1_2PEffect == null)
                {
                    skill1_2PEffect = Instantiate(_skill15Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                }
                break;
            case "lskill16":
                if (_skill16Effect != null)
                {
                    var go9 = Instantiate(_skill16Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                    var wb4 = go9.transform.GetComponentInChildren<Sword>();
                    wb4._effectType = Attacker.EffectType.LONG_ATTACK;
                    wb4._hurtType = Attacker.HurtType.POBATI;
                    wb4.Damage = PlayerDamage * Skill12.SkillDamage + Skill12.SkillDamageAdd;
                    Object.Destroy(go9, 1.6f);
                }
                break;
             case "lskill21":
                // The layer is set to 12 here and to 8 by "lskill23"; if the sequence stops in
                // between, it stays 12.
                gameObject.layer = 12;
                if (_skill21Effect != null)
                {
                    _weapon._effectType = Attacker.EffectType.LONG_ATTACK;
                    _weapon._hurtType = Attacker.HurtType.POBATI;
                    // Each stage of this skill sets its own knock value and damage, and opens the
                    // collision again.
                    _weapon._backXISHU = 0.5f;
                    _weapon.Damage = PlayerDamage * Skill2.SkillDamage + Skill2.SkillDamageAdd;
                    StartAttackCollision();
                    GameObject go21 = Instantiate(_skill21Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                    go21.transform.parent = ThisTransform;
                    Object.Destroy(go21, 2f);
                }
                break;
            case "lskill22":
                if (_skill22Effect != null)
                {
                    _weapon._effectType = Attacker.EffectType.LONG_ATTACK;
                    _weapon._hurtType = Attacker.HurtType.POBATI;
                    _weapon._backXISHU = 0.5f;
                    _weapon.Damage = PlayerDamage * Skill22.SkillDamage + Skill22.SkillDamageAdd;
                    StartAttackCollision();
                    GameObject go22 = Instantiate(_skill22Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                    go22.transform.parent = ThisTransform;
                    Object.Destroy(go22, 2f);
                }
                break;
           case "lskill23":
                gameObject.layer = 8;
                if (_skill23Effect != null)
                {
                    _weapon._effectType = Attacker.EffectType.LONG_ATTACK;
                    _weapon._hurtType = Attacker.HurtType.POBATI;
                    _weapon._backXISHU = 1f;
                    _weapon.Damage = PlayerDamage * Skill23.SkillDamage + Skill23.SkillDamageAdd;
                    StartAttackCollision();
                    GameObject go23 = Instantiate(_skill23Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                    go23.transform.parent = ThisTransform;
                    Object.Destroy(go23, 2f);
                }
                break;
            case "lskill51":
                if (_skill51Effect != null)
                {
                    GameObject go51 = Instantiate(_skill51Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                    Object.Destroy(go51, 2f);
                }
                break;
            case "lskill52":
                if (_skill52Effect != null)
                {
                    GameObject go52 = Instantiate(_skill52Effect, ThisTransform.position + 3 * ThisTransform.up, ThisTransform.rotation) as GameObject;
                    Object.Destroy(go52, 1f);
                }
                break;
            case "lskill53":
                if (_skill53Effect != null)
                {
                    GetTarget(6);
                    _weapon._effectType = Attacker.EffectType.LONG_ATTACK;
                    _weapon.Damage = PlayerDamage * Skill5.SkillDamage + Skill5.SkillDamageAdd;
                    AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.HURT, _allEnemy);
                    var go54 = Instantiate(_skill53Effect, ThisTransform.position + 0.25f * ThisTransform.up, Quaternion.identity) as GameObject;
                    Object.Destroy(go54, 6f);
                }
                break;
            case "lskilltest":
                _weapon._effectType = Attacker.EffectType.LONG_ATTACK;
                _weapon.Damage = PlayerDamage * Skill5.SkillDamage + Skill5.SkillDamageAdd;
                AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.HURT, _allEnemy);
                break;
            case "lskilltestlast":
                _weapon._effectType = Attacker.EffectType.LONG_ATTACK;
                _weapon.Damage = PlayerDamage * Skill5.SkillDamage + Skill5.SkillDamageAdd;
                AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.POBATI, _allEnemy);
                break;
            case "dskill11":
                if (_skill11Effect != null)
                {
                    // A new shield with 500 points that is destroyed after 10 s. Casting again
                    // replaces the reference and resets ShieldBlood to 500.
                    Shield = Instantiate(_skill11Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
                    ShieldBlood = 500;
                    Object.Destroy(Shield, 10F);
                }
                break;
             case "dskill21":
                // Turns toward the nearest enemy within 12 on the same plane, then launches the
                // effect from the blade with its own Sword damage.
                GetTarget(12);
                if (_target)
                {
                    ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
                }
                if (_skill21Effect != null)
                {
                    var go10 = Instantiate(_skill21Effect, blade.position, ThisTransform.rotation) as GameObject;
                    var wb10 = go10.GetComponentInChildren<Sword>();
                    wb10._effectType = Attacker.EffectType.DOUBLE_ATTACK;
                    wb10._hurtType = Attacker.HurtType.KNOCKBACK;
                    wb10.Damage = PlayerDamage * Skill2.SkillDamage + Skill2.SkillDamageAdd;
                }
                break;
            case "dskill51":
                if (_skill51Effect != null)
                {
                    // Placed 4 units behind the player and removed after 6 s.
                    GameObject go11 = Instantiate(_skill51Effect, ThisTransform.position - 4 * ThisTransform.forward, ThisTransform.rotation) as GameObject;
                    Object.Destroy(go11, 6f);
                }
                break;
            case "hasdead":
                // The global flag makes sure the Losing screen is spawned and deadCounter raised
                // only once per death.
                if (!GameGlobal.isPlayerDied)
                {
                    GameGlobal.isPlayerDied = true;
                    GameObject g = Instantiate(Resources.Load("Others/Losing"), new Vector3(0, -50, 50), Quaternion.identity) as GameObject;
                    g.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
                    deadCounter++;
                }
                break;
        }
    }

    public void CanAttack( string param )
    {
        // allow player move
        _canMove = true;
        // Animation event that reopens input after an attack; the parameter is ignored.
        _canRotate = true;
        _canAttack = true;
        _isInAttacking = false;
    }

    public void StartAttackCollision()
    {
        _isInAttacking = true;
        // Sets WeaponLayer to 10 on both weapons, and StopAttack sets it back to 12. The second
        // weapon is checked because only the two-weapon setup has one.
        _weapon.WeaponLayer =  10;
        if (_weapon2)
        {
            _weapon2.WeaponLayer = 10;
        }
    }

    public void ResumeJoy()
    {
        // Centers the stick and shows the move pad again.
        moveJoystick.Position = Vector2.zero;
        moveJoyLeft.SetActive(true);
    }

    public void StopAttack( string param )
    {
        // Closes the attack: runs as an animation event and at the start of every RUN and IDLE
        // state.
        _isInAttacking = false;
        _weapon.Damage = PlayerDamage; // the combo strikes with the player's damage again, not the last skill's
        _weapon.WeaponLayer = 12;
        if (_weapon2)
        {
            _weapon2.WeaponLayer = 12;
        }
    }

    public void StartPlaySFX(string param)
    {
        if (soundEffect != null)
        {
            soundEffect.PlaySound(param);
        }
    }

    public void UsePropertyMoney(int money)
    {
        // Adds to the coin bank, then raises the on-screen amount by parsing the current label
        // text and adding. The coin icon shifts with the amount: 50 goes at x -20, 150 at x -10.
        ShopData.Instance.SyncCoinBank(money);
        SceneManager.Instance().moneyValue.Text = (money + int.Parse(SceneManager.Instance().moneyValue.text)).ToString();
        GameObject exp = Instantiate(EXP, new Vector3(-50, 100, 200), Quaternion.identity) as GameObject;
        exp.GetComponent<SpriteText>().Text = "+" + money.ToString();
        if (money < 100)
        {
            Instantiate(Coin, new Vector3(-20, 98, 200), Quaternion.identity);
        }
        else
        {
            Instantiate(Coin, new Vector3(-10, 98, 200), Quaternion.identity);
        }
    }
    
    public void UsePropertyExp(int exp)
    {
        // Goes through the setter, so a level-up happens first; the stored EXP is then the value
        // left after any rollover.
        ExpPoint += exp;
        ShopData.Instance.SetExp(ExpPoint);
        GameObject g = Instantiate(EXP, new Vector3(20, 60, 200), Quaternion.identity) as GameObject;
        g.GetComponent<SpriteText>().Text = "+" + exp.ToString() + "Exp";
    }

    #region COLLISION
    public virtual void OnCollisionEnter(Collision collision)
    {
        // Only entering contacts deal damage; the stay and exit handlers do nothing.
        ReceiveAttack(collision);
    }

    public virtual void OnCollisionStay(Collision collision)
    {
    }

    public virtual void OnCollisionExit(Collision collision)
    {
    }

    public virtual void ReceiveAttack(Collision collision)
    {
        Attacker attacker = collision.gameObject.GetComponent<Attacker>();
        // Only Attacker components that report they can collide with this object's type are passed
        // on.
        if (attacker != null && attacker.CanCollisionWith(ObjectType))
        {
            OnHurt(attacker, collision);
        }
    }

	
    protected virtual void OnHurt(Attacker attacker, Collision collision)
    {
        // Only sword-type attackers owned by a skeleton enemy, and only while the player can be
        // hurt. Damage applies if the enemy is mid-attack, if the weapon is tagged "EnemyBullt",
        // or if it is tagged "jiansu", which also starts the speed penalty.
        if (attacker.ObjectType == OBJECT_TYPE_EW.OBJ_WEAPON_SWORD)
        {
            Sword sword = attacker as Sword;
            if (sword.Owner != null && sword.Owner.ObjectType == OBJECT_TYPE_EW.OBJ_ENEMY_SKELETON)
            {
                EnemyController enemy = sword.Owner as EnemyController;
                if( _canHurt )
                {
                    if (enemy.IsInAttacking)
                    {
                        HandleDamage(attacker, collision);
                    }
                    if (sword.transform.tag == "EnemyBullt")
                    {
                        HandleDamage(attacker, collision);
                    }
                    if (sword.transform.tag == "jiansu")
                    {
                        if (!jiansuEffects)
                        {
                            // The effect is created once and parented to the player; further hits
                            // only restart the 5 s timer.
                            jiansuEffects = Instantiate(jiansuEffect, ThisTransform.position, Quaternion.identity) as GameObject;
                            jiansuEffects.transform.parent = ThisTransform;
                        }
                        speed = 2.5f;
                        shootspeed = 2.5f;
                        canjiansu = true;
                        jiansutime = 5;
                        HandleDamage(attacker, collision);
                    }
                }
            }
        }
    }

    protected virtual void HandleDamage(Attacker attacker, Collision collision)
    {
        // Applies sword damage: the shield absorbs it first as in RegDamage, then come the
        // counter, the hurt effect and 1 energy point. If the player can be interrupted, a
        // "xuanyun" weapon enters STATE_XUANYUN; any other weapon plays the family's hurt clip
        // directly on the Animation, which leaves playerState unchanged.
        if (_hitPoint > 0 && attacker.ObjectType == OBJECT_TYPE_EW.OBJ_WEAPON_SWORD)
        {
            Sword sword = attacker as Sword;
            if (sword.Owner != null && sword.Owner.ObjectType == OBJECT_TYPE_EW.OBJ_ENEMY_SKELETON)
            {
                EnemyController enemy = sword.Owner as EnemyController;

                // 检查护盾.
                if (Shield)
                {
                    ShieldBlood -= sword.Damage;

                    if ( ShieldBlood < 0 )
                    {
                        Destroy(Shield);  // 护盾消失处理.
                        HitPoint += ShieldBlood;
                    }
                    Instantiate(_hurtShield, new Vector3(-50, 36, 70), Quaternion.identity);
                }
                else
                {
                    HitPoint -= sword.Damage;
                }
                
                beHitCounter++;
                var gm = Instantiate(_hurt, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
                Object.Destroy(gm, 0.5f);
                // Each hit gains 1 energy through the setter, so the skill buttons can re-enable.
                EnergyPoint++;

                if (sword.transform.tag == "blade")
                {
                    // Tells the enemy it landed a hit, only for weapons tagged "blade".
                    enemy.HitTaget(this);
                }
                // 增加受击变色效果.
                animationController.SetFlash(_hurtColor, 0.2f);

                if (_canBeBreak)
                {
                    if (sword.transform.tag == "xuanyun")
                    {
                        ChangeState(LState.STATE_XUANYUN, LAction.ACTION_XUANYUN);
                    }
                    else
                    {
                        if (HANDSWORD)
                        {
                            animationController.animationTarget.Play("hurt");
                        }
                        else if (HANDLONG)
                        {
                            animationController.animationTarget.Play("longblade_hurt");
                        }
                        else
                        {
                            animationController.animationTarget.Play("twohands_hurt");
                        }
                    }
                }
            }
        }
    }

    public void FadeOver(CameraManager.EFadeFlag flag)
    {
        // Fade callback: when the fade-in finishes, a 5 s fade-out starts and the callback
        // registers itself again; when that fade-out finishes, the callback is removed and the
        // fade target hidden.
        if (flag == CameraManager.EFadeFlag.FADEIN)
        {
            CameraManager.Instance().FadeOut(new Color(1f, 0f, 0f, 0.6f), 5f, 5f);
            CameraManager.Instance().CameraFadeOver = FadeOver;
        }
        else
        {
            CameraManager.Instance().CameraFadeOver = null;
            CameraManager.Instance()._fadeTarget.gameObject.SetActive(false);
        }
    }
    #endregion

    #region weapon
    private void LaserCastLeftFire()
    {
        // A muzzle flash is parented to the player for 0.2 s, then a bullet is spawned at the left
        // anchor. Its Sword component carries GunDamage and knockback settings.
        GameObject flash = Instantiate(_skill3Effect, gl.position , ThisTransform.rotation) as GameObject;
        flash.transform.parent = ThisTransform;
        Destroy(flash, 0.2f);
        GameObject bullet = Instantiate(_bullt, gl.position, ThisTransform.rotation) as GameObject;
        bullet.name = "Bullts";
        Sword sword = bullet.transform.GetComponentInChildren<Sword>();

        sword.Damage = GunDamage;
        sword._effectType = Attacker.EffectType.LaserCastBULLET_ATTACK;
        sword._hurtType= Attacker.HurtType.KNOCKBACK;
        sword._backXISHU = 4f;
    }
    private void LaserCastRightFire()
    {
        GameObject flash = Instantiate(_skill3Effect, gr.position, ThisTransform.rotation) as GameObject;
        flash.transform.parent = ThisTransform;
        Destroy(flash, 0.2f);
        GameObject bullet = Instantiate(_bullt, gr.position, ThisTransform.rotation) as GameObject;
        bullet.name = "Bullts";
        Sword sword = bullet.transform.GetComponentInChildren<Sword>();
        sword.Damage = GunDamage;
        sword._effectType = Attacker.EffectType.LaserCastBULLET_ATTACK;
        sword._hurtType = Attacker.HurtType.KNOCKBACK;
        sword._backXISHU = 4f;
    }
    #endregion

    #region controlui
    public void InitControlUI( string style)
    {
        // Builds the family's pad under "Control". The main attack button calls the named
        // ControlManager method through EZ GUI's methodToInvoke. Skill buttons are built only when
        // their SkillData was found; the gun button is always built.
        switch (style )
        {
            case "sword" : 
                GameObject g11 = (GameObject)Instantiate(Resources.Load("Others/rightPad11"));
                g11.transform.parent = input.transform;
                g11.transform.localPosition = rightPadPos;
                g11.transform.localScale = Vector3.one;
                UIButton ub11 = g11.GetComponent<UIButton>();
                ub11.scriptWithMethodToInvoke = ControlManager.Instance();
                ub11.methodToInvoke = "SwordAttack";
                ub11.whenToInvoke = POINTER_INFO.INPUT_EVENT.NO_CHANGE;

                if (Skill1 != null)
                {
                    GameObject g12 = (GameObject)Instantiate(Resources.Load("Others/skillpad11"));
                    g12.transform.parent = input.transform;
                    g12.transform.localPosition = skill1Pos;
                    g12.transform.localScale = Vector3.one;
                    UIButton ub12 = g12.GetComponent<UIButton>();
                    ub12.AddInputDelegate(new EZInputDelegate(ControlManager.Instance().SwordSkill1Event));

                    skill1Btn = ub12;
                }

                GameObject g13 = (GameObject)Instantiate(Resources.Load("Others/skillpad31"));
                g13.transform.parent = input.transform;
                g13.transform.localPosition = gunPadPos;
                g13.transform.localScale = Vector3.one;
                UIButton ub13 = g13.GetComponent<UIButton>();
                ub13.AddInputDelegate(new EZInputDelegate(ControlManager.Instance().FireWithGunEvent));

                // The sword's second skill button uses skill slot 4 but sits at skill2Pos, and it
                // is stored in skill4Btn.
                if (Skill4 != null)
                {
                    GameObject g14 = (GameObject)Instantiate(Resources.Load("Others/skillpad41"));
                    g14.transform.parent = input.transform;
                    g14.transform.localPosition = skill2Pos;
                    g14.transform.localScale = Vector3.one;
                    UIButton ub14 = g14.GetComponent<UIButton>();
                    ub14.AddInputDelegate(new EZInputDelegate(ControlManager.Instance().SwordSkill2Event));

                    skill4Btn = ub14;
                }
                if (Skill5 != null)
                {
                    GameObject g15 = (GameObject)Instantiate(Resources.Load("Others/skillpad51"));
                    g15.transform.parent = input.transform;
                    g15.transform.localPosition = skill3Pos;
                    g15.transform.localScale = Vector3.one;
                    UIButton ub15 = g15.GetComponent<UIButton>();
                    ub15.AddInputDelegate(new EZInputDelegate(ControlManager.Instance().SwordSkill3Event));

                    skill5Btn = ub15;
                }
                break;
            case "long":

                    GameObject g21 = (GameObject)Instantiate(Resources.Load("Others/rightPad12"));
                    g21.transform.parent = input.transform;
                    g21.transform.localPosition = rightPadPos;
                    g21.transform.localScale = Vector3.one;
                    UIButton ub21 = g21.GetComponent<UIButton>();
                    ub21.scriptWithMethodToInvoke = ControlManager.Instance();
                    ub21.methodToInvoke = "LongAttack";
                    ub21.whenToInvoke = POINTER_INFO.INPUT_EVENT.NO_CHANGE;

                if (Skill1 != null)
                {
                    GameObject g22 = (GameObject)Instantiate(Resources.Load("Others/skillpad12"));
                    g22.transform.parent = input.transform;
                    g22.transform.localPosition = skill1Pos;
                    g22.transform.localScale = Vector3.one;
                    UIButton ub22 = g22.GetComponent<UIButton>();
                    ub22.AddInputDelegate(new EZInputDelegate(ControlManager.Instance().LongSkill1Event));

                    skill1Btn = ub22;
                }
                if (Skill2 != null)
                {
                    GameObject g23 = (GameObject)Instantiate(Resources.Load("Others/skillpad22"));
                    g23.transform.parent = input.transform;
                    g23.transform.localPosition = skill2Pos;
                    g23.transform.localScale = Vector3.one;
                    UIButton ub23 = g23.GetComponent<UIButton>();
                    ub23.AddInputDelegate(new EZInputDelegate(ControlManager.Instance().LongSkill2Event));

                    skill2Btn = ub23;
                }
                GameObject g24 = (GameObject)Instantiate(Resources.Load("Others/skillpad31"));
                g24.transform.parent = input.transform;
                g24.transform.localPosition = gunPadPos;
                g24.transform.localScale = Vector3.one;
                UIButton ub24 = g24.GetComponent<UIButton>();
                ub24.AddInputDelegate(new EZInputDelegate(ControlManager.Instance().FireWithGunEvent));

                if (Skill5 != null)
                {
                    GameObject g25 = (GameObject)Instantiate(Resources.Load("Others/skillpad52"));
                    g25.transform.parent = input.transform;
                    g25.transform.localPosition = skill3Pos;
                    g25.transform.localScale = Vector3.one;
                    UIButton ub25 = g25.GetComponent<UIButton>();
                    ub25.AddInputDelegate(new EZInputDelegate(ControlManager.Instance().LongSkill3Event));

                    skill5Btn = ub25;
                }
                break;
            case "double":
                 GameObject g31 = (GameObject)Instantiate(Resources.Load("Others/rightPad13"));
                    g31.transform.parent = input.transform;
                    g31.transform.localPosition = rightPadPos;
                    g31.transform.localScale = Vector3.one;
                    UIButton ub31 = g31.GetComponent<UIButton>();
                    ub31.scriptWithMethodToInvoke = ControlManager.Instance();
                    ub31.methodToInvoke = "DoubleAttack";
                    ub31.whenToInvoke = POINTER_INFO.INPUT_EVENT.NO_CHANGE;

                if (Skill1 != null)
                {
                    GameObject g32 = (GameObject)Instantiate(Resources.Load("Others/skillpad13"));
                    g32.transform.parent = input.transform;
                    g32.transform.localPosition = skill1Pos;
                    g32.transform.localScale = Vector3.one;
                    UIButton ub32 = g32.GetComponent<UIButton>();
                    ub32.AddInputDelegate(new EZInputDelegate(ControlManager.Instance().DoubleSkill1Event));

                    skill1Btn = ub32;
                }

                if (Skill2 != null)
                {
                    GameObject g33 = (GameObject)Instantiate(Resources.Load("Others/skillpad23"));
                    g33.transform.parent = input.transform;
                    g33.transform.localPosition = skill2Pos;
                    g33.transform.localScale = Vector3.one;
                    UIButton ub33 = g33.GetComponent<UIButton>();
                    ub33.AddInputDelegate(new EZInputDelegate(ControlManager.Instance().DoubleSkill2Event));

                    skill2Btn = ub33;
                }
                GameObject g34 = (GameObject)Instantiate(Resources.Load("Others/skillpad31"));
                g34.transform.parent = input.transform;
                g34.transform.localPosition = gunPadPos;
                g34.transform.localScale = Vector3.one;
                UIButton ub34 = g34.GetComponent<UIButton>();
                ub34.AddInputDelegate(new EZInputDelegate(ControlManager.Instance().FireWithGunEvent));


                if (Skill5 != null)
                {
                    GameObject g35 = (GameObject)Instantiate(Resources.Load("Others/skillpad53"));
                    g35.transform.parent = input.transform;
                    g35.transform.localPosition = skill3Pos;
                    g35.transform.localScale = Vector3.one;
                    UIButton ub35 = g35.GetComponent<UIButton>();
                    ub35.AddInputDelegate(new EZInputDelegate(ControlManager.Instance().DoubleSkill3Event));

                    skill5Btn = ub35;
                }
                break;
            default :
            break;
        }
    }
    #endregion

    #region monitor
    private void MonitorHandSword()
    {
        // Death is checked first on every frame. The state check keeps ChangeState from restarting
        // the death every frame.
        if ( HitPoint <= 0 && playerState != LState.STATE_DIE)
        {
            ChangeState(LState.STATE_DIE, LAction.ACTION_DIE);
        }
        // When walking while shooting, the strafe action is chosen by the angle between movement
        // and facing: under 45° forward, 135–180° back, 45–135° left or right by the sign of world
        // x. Facing +z and pushing +x gives 90° with x > 0, so the action is right. playerAction
        // is written directly, and ChangeState's SHOOT_NEXT branch plays it.
        if (movement.sqrMagnitude > 0 && _canShoot && playerState == LState.STATE_SHOOT)
        {
            _canMove = true;
            movement *= shootspeed;
            if (_target)
            {
                ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
            }
            if (Vector3.Angle(movement, ThisTransform.forward) >= 0 && Vector3.Angle(movement, ThisTransform.forward) < 45)
            {
                if (playerAction != LAction.ACTION_MOVESHOOT_FORWARDSHOOT)
                    playerAction = LAction.ACTION_MOVESHOOT_FORWARDSHOOT;
            }
            else if (Vector3.Angle(movement, ThisTransform.forward) >= 135 && Vector3.Angle(movement, ThisTransform.forward) <= 180)
            {
                if (playerAction != LAction.ACTION_MOVESHOOT_BACKMOVESHOOT)
                    playerAction = LAction.ACTION_MOVESHOOT_BACKMOVESHOOT;
            }
            else if (Vector3.Angle(movement, ThisTransform.forward) >= 45 && Vector3.Angle(movement, ThisTransform.forward) < 135)
            {
                if (movement.x < 0)
                {
                    if (playerAction != LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT)
                        playerAction = LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT;
                }
                else if (movement.x > 0)
                {
                    if (playerAction != LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT)
                        playerAction = LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT;
                }
            }
        }
        else if (movement.sqrMagnitude > 0 && _canMove && playerState != LState.STATE_SHOOT)
        {
            movement *= speed;
            // Called every frame while the stick is pushed; ChangeState keeps the run clip going
            // or ignores the request during an attack.
            ChangeState(LState.STATE_RUN, LAction.ACTION_RUN);
        }
        // While _canShoot is held, the player faces the target, or searches within 16 units so
        // there is a target next frame, and requests SHOOT_NEXT every frame.
        if (_canShoot && playerState != LState.STATE_ATTACK && playerState != LState.STATE_ATTACK_SKILL)
        {
            if (_target)
            {
                ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
            }
            else
            {
                GetTarget(16f);
            }
            ChangeState(LState.STATE_SHOOT, LAction.ACTION_SHOOT_NEXT);
        }
    }

    private void MonitorHandLong()
    {
        if (HitPoint <= 0 && playerState != LState.STATE_DIE_L)
        {
            ChangeState(LState.STATE_DIE_L, LAction.ACTION_DIE);
        }
        // Unlike the sword version, this test does not require STATE_SHOOT. The back range also
        // stops below 180°, so movement exactly opposite the facing matches no branch.
        if (movement.sqrMagnitude > 0 && _canShoot)
        {
            _canMove = true;
            movement *= shootspeed;
            if (_target)
            {
                ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
            }
            if (Vector3.Angle(movement, ThisTransform.forward) >= 0 && Vector3.Angle(movement, ThisTransform.forward) < 45)
            {
                if (playerAction != LAction.ACTION_MOVESHOOT_FORWARDSHOOT)
                    playerAction = LAction.ACTION_MOVESHOOT_FORWARDSHOOT;
            }
            else if (Vector3.Angle(movement, ThisTransform.forward) >= 135 && Vector3.Angle(movement, ThisTransform.forward) < 180)
            {
                if (playerAction != LAction.ACTION_MOVESHOOT_BACKMOVESHOOT)
                    playerAction = LAction.ACTION_MOVESHOOT_BACKMOVESHOOT;
            }
            else if (Vector3.Angle(movement, ThisTransform.forward) >= 45 && Vector3.Angle(movement, ThisTransform.forward) < 135)
            {
                if (movement.x < 0)
                {
                    if (playerAction != LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT)
                        playerAction = LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT;
                }
                else
                {
                    if (playerAction != LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT)
                        playerAction = LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT;
                }
            }
        }
        else if (movement.sqrMagnitude > 0 && _canMove && playerState != LState.STATE_SHOOT)
        {
            movement *= speed;
            ChangeState(LState.STATE_RUN_L, LAction.ACTION_RUN);
        }
        if (_canShoot && playerState != LState.STATE_ATTACK_L && playerState != LState.STATE_ATTACK_L_SKILL)
        {
            if (_target)
            {
                ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
            }
            else
            {
                GetTarget(16f);
            }
            ChangeState(LState.STATE_SHOOT, LAction.ACTION_SHOOT_NEXT);
        }
    }

    private void MonitorHandDouble()
    {
        if (HitPoint <= 0 && playerState != LState.STATE_DIE_D)
        {
            ChangeState(LState.STATE_DIE_D, LAction.ACTION_DIE);
        }
        // Same strafe choice as the sword; here the back range excludes exactly 180° and zero
        // world x counts as right.
        if (movement.sqrMagnitude > 0 && _canShoot && playerState == LState.STATE_SHOOT)
        {
            _canMove = true;
            movement *= shootspeed;
            if (_target)
            {
                ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
            }
            if (Vector3.Angle(movement, ThisTransform.forward) >= 0 && Vector3.Angle(movement, ThisTransform.forward) < 45)
            {
                if (playerAction != LAction.ACTION_MOVESHOOT_FORWARDSHOOT)
                    playerAction = LAction.ACTION_MOVESHOOT_FORWARDSHOOT;
            }
            else if (Vector3.Angle(movement, ThisTransform.forward) >= 135 && Vector3.Angle(movement, ThisTransform.forward) < 180)
            {
                if (playerAction != LAction.ACTION_MOVESHOOT_BACKMOVESHOOT)
                    playerAction = LAction.ACTION_MOVESHOOT_BACKMOVESHOOT;
            }
            else if (Vector3.Angle(movement, ThisTransform.forward) >= 45 && Vector3.Angle(movement, ThisTransform.forward) < 135)
            {
                if (movement.x < 0)
                {
                    if (playerAction != LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT)
                        playerAction = LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT;
                }
                else
                {
                    if (playerAction != LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT)
                        playerAction = LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT;
                }
            }
        }
        else if (movement.sqrMagnitude > 0 && _canMove && playerState != LState.STATE_SHOOT)
        {
            movement *= speed;
            ChangeState(LState.STATE_RUN_D, LAction.ACTION_RUN);
        }
        if (_canShoot && playerState != LState.STATE_ATTACK_D && playerState != LState.STATE_ATTACK_D_SKILL)
        {
            if (_target)
            {
                ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
            }
            else
            {
                GetTarget(16f);
            }
            ChangeState(LState.STATE_SHOOT, LAction.ACTION_SHOOT_NEXT);
        }
    }
    #endregion

    #region chargeskill
    private void MonitorSwordChargeSkill()
    {
        // While the press flag is set: when attacks are allowed, skill 1 starts and the charge
        // begins. If energy is short, ChangeState returns without clearing _canAttack, so this
        // retries every frame. Reaching 1M or 1_2M with the flag still set releases the charge
        // stage, removes its effect and clears the flag.
        if (_swordSkill1ispress)
        {
            if (_canAttack)
            {
                ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1);
                ControlManager.Instance().isInCharge = true;
            }
            else if (playerAction == LAction.ACTION_SKILL_1M)
            {
                Destroy(skill1_1PEffect);
                ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1_1N1);
                ControlManager.Instance().isInCharge = false;
                _swordSkill1ispress = false;
            }
            else if (playerAction == LAction.ACTION_SKILL_1_2M)
            {
                Destroy(skill1_2PEffect);
                ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1_2N);
                ControlManager.Instance().isInCharge = false;
                _swordSkill1ispress = false;
            }
        }
    }
    private void MonitorLongChargeSkill()
    {
        if (_longSkill1ispress)
        {
            if (_canAttack)
            {
                ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_1);
                ControlManager.Instance().isInCharge = true;
            }
            else if (playerAction == LAction.ACTION_SKILL_1M)
            {
                // Both release paths destroy the effect with a 0.1 s delay, where the sword
                // monitor destroys it immediately.
                Destroy(skill1_1PEffect,0.1f);
                ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_1_1N);
                ControlManager.Instance().isInCharge = false;
                _longSkill1ispress = false;
            }
            else if (playerAction == LAction.ACTION_SKILL_1_2M)
            {
                Destroy(skill1_2PEffect,0.1f);
                ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_1_2N);
                ControlManager.Instance().isInCharge = false;
                _longSkill1ispress = false;
            }
        }
    }
    #endregion

    #region initpara
    ///<summary>
    /// 初始化 Gun 射速属性
    /// </summary>
    private void InitGunSpeed()
    {
        // The shop speed is scaled by 0.01 into seconds between shots: 40 gives 0.4. The right gun
        // first fires at 0.45 s and the left at 0.45 + 0.2 = 0.65 s, then each every 0.4 s, so the
        // shots alternate 0.2 s apart.
        RightGunSpeed = ShopData.Instance.GetGunShootSpeed() * 0.01f;
        DouleGunRightFireInterval = 0.45f;
        DouleGunLeftFireInterval = 0.45f + RightGunSpeed * 0.5f;//边缘情况，当枪的射速修改为0.45*0.5时，左右两枪会一起射击，不影响整体功能。
    }

    private void ResetGunSpeed()
    {
        DouleGunRightFireInterval = 0.45f;//单一双枪是固定的
        // Puts back the same staggered start as InitGunSpeed, using the RightGunSpeed already
        // computed.
        DouleGunLeftFireInterval = 0.45f + RightGunSpeed * 0.5f;
    }
    #endregion

   #region loadweapon
    private void LoadWeapon()
    {
        // Reads the equipped types from ShopData; the out parameters give the resource names.
        weaponType = ShopData.Instance.GetWeaponTypeInHand(out weaponInHandName);
        gunType = ShopData.Instance.GetGunTypeInHand(out gunInHandName);
        // A non-default handgun replaces the built-in gun node with left and right prefabs
        // named name_left and name. GunSwitch then toggles the hand nodes instead of _gunNode.
        if (gunType == (int)GunType.Handgun)
        {
            // A non-default handgun replaces the built-in gun with a left and right pair parented
            // to the hand anchors, each turned by (0, 180, 180).
            if (!ShopInit.IsDefaultGun(gunInHandName))//specify non-default weapons
            {
                isDefaultGun = false;
                _gunNode.gameObject.SetActive(false);
                GameObject leftGun = Instantiate(Resources.Load("Gun/" + gunInHandName + "_left")) as GameObject;
                leftGun.transform.parent = lefthandGun;
                leftGun.transform.localScale = new Vector3(1, 1, 1);
                leftGun.transform.localPosition = Vector3.zero;
                leftGun.transform.localRotation = Quaternion.Euler(0, 180, 180);
                MyLeftGun = leftGun.GetComponent<OpenFire>();

                GameObject rightGun = Instantiate(Resources.Load("Gun/" + gunInHandName)) as GameObject;
                rightGun.transform.parent = righthandGun;
                rightGun.transform.localScale = new Vector3(1, 1, 1);
                rightGun.transform.localPosition = Vector3.zero;
                rightGun.transform.localRotation = Quaternion.Euler(0, 180, 180);
                MyGun = rightGun.GetComponent<OpenFire>();

            }
        }
        // With zero delay the coroutine never yields, so the guns are hidden before StartCoroutine
        // returns.
        StartCoroutine(GunSwitch(false, 0));

        InitGunSpeed();

        switch (weaponType)
        {
            case (int)WeaponType.Sword:
                    if (_weaponNode != null)
                    {
                        // The weapon object assigned in the inspector is hidden and replaced by
                        // the prefab from "Weapon/" plus the equipped name.
                        _weaponNode.gameObject.SetActive(false);
                    }
                var sword = Instantiate(Resources.Load("Weapon/" + weaponInHandName)) as GameObject;
                sword.transform.parent = weaponParent;
                sword.transform.localScale = new Vector3(1f, 1f, 1f);
                sword.transform.localPosition = Vector3.zero;
                sword.transform.localRotation = Quaternion.identity;
                _weaponNode = sword.transform;
                break;
            case (int)WeaponType.Blade:
                    if (_weaponNode != null)
                    {
                        _weaponNode.gameObject.SetActive(false);
                    }
                var longBlade = Instantiate(Resources.Load("Weapon/" + weaponInHandName)) as GameObject;
                longBlade.transform.parent = weaponParent;
                longBlade.transform.localScale = new Vector3(1f, 1f, 1f);
                longBlade.transform.localPosition = Vector3.zero;
                longBlade.transform.localRotation = Quaternion.identity;
                _weaponNode = longBlade.transform;
                break;
            case (int)WeaponType.Glove:
                    if (_weaponNode != null)
                    {
                        _weaponNode.gameObject.SetActive(false);
                    }
                // Gloves load two prefabs, name_left beside blade2 and name beside blade,
                // replacing both weapon nodes.
                var blade_1 = Instantiate(Resources.Load("Weapon/" + weaponInHandName + "_left")) as GameObject;
                blade_1.transform.parent = blade2.parent;
                blade_1.transform.localScale = new Vector3(1f, 1f, 1f);
                blade_1.transform.localPosition = Vector3.zero;
                blade_1.transform.localRotation = Quaternion.identity;
                _weaponNode = blade_1.transform;
                    if (_weaponNode2 != null)
                    {
                        _weaponNode2.gameObject.SetActive(false);
                    }
                var blade_2 = Instantiate(Resources.Load("Weapon/" + weaponInHandName)) as GameObject;
                blade_2.transform.parent = blade.parent;
                blade_2.transform.localScale = new Vector3(1f, 1f, 1f);
                blade_2.transform.localPosition = Vector3.zero;
                blade_2.transform.localRotation = Quaternion.identity;
                _weaponNode2 = blade_2.transform;
                _weaponNode2.gameObject.SetActive(true);
                break;
            default:
                break;
        }
        // Whatever the type, the final melee node is shown; for an unknown type this is the
        // inspector node, shown again.
        _weaponNode.gameObject.SetActive(true);
    }

    /// <summary>
    ///控制物体的隐藏与显示
    /// </summary>
    private void WeaponSwitch(bool show)
    {
        // Both nodes are null-checked because _weaponNode2 exists only for the glove type.
        if (_weaponNode != null)
        {
            _weaponNode.gameObject.SetActive(show);
        }
        if (_weaponNode2 != null)
        {
            _weaponNode2.gameObject.SetActive(show);
        }
    }

    private IEnumerator GunSwitch(bool show, float delay_time = 0.5f)
    {
        // A zero delay skips the wait. Non-default guns toggle both hand anchors; the default gun
        // toggles _gunNode.
        if (delay_time != 0)
        {
            yield return new WaitForSeconds(delay_time);
        }
        if (!isDefaultGun)
        {
            if (lefthandGun != null)
            {
                lefthandGun.gameObject.SetActive(show);
            }
            if (righthandGun != null)
            {
                righthandGun.gameObject.SetActive(show);
            }
        }
        else
        {
            _gunNode.gameObject.SetActive(show);
        }
    }
    #endregion
    private IEnumerator HideEffect(GameObject target, float existTime)
    {
        yield return new WaitForSeconds(existTime);
        // Unity's null check also catches an effect destroyed during the wait.
        if (target != null)
        {
            target.SetActive(false);
        }
    }

    /// <summary>
    /// ACTION_ATTACK_NEXT and ACTION_SHOOT_NEXT are requests, not clips: ChangeState replaces them
    /// with the next concrete action before storing it.
    /// </summary>
    public enum LAction
    {
        ACTION_IDLE,
        ACTION_XUANYUN,
        ACTION_RUN,
        ACTION_ATTACK_NEXT,
        ACTION_SHOOT_NEXT,
        ACTION_ATTACK_0,
        ACTION_ATTACK_1,
        ACTION_ATTACK_2,
        ACTION_ATTACK_3,
        ACTION_ATTACK_4,
        ACTION_ATTACK_5,
        ACTION_SHOOT_PREPARE,
        ACTION_SHOOT_START,
        ACTION_SHOOT_BACK,
        ACTION_MOVESHOOT_LEFTMOVESHOOT,
        ACTION_MOVESHOOT_RIGHTMOVESHOOT,
        ACTION_MOVESHOOT_BACKMOVESHOOT,
        ACTION_MOVESHOOT_FORWARDSHOOT,
        ACTION_SKILL_1,
        ACTION_SKILL_1M,
        ACTION_SKILL_1_2M,
        ACTION_SKILL_1_1N,
        ACTION_SKILL_1_1N1,
        ACTION_SKILL_1_1N2,
        ACTION_SKILL_1_1N3,
        ACTION_SKILL_1_1B,
        ACTION_SKILL_1_2P,
        ACTION_SKILL_1_2N,
        ACTION_SKILL_1_2B,
        ACTION_SKILL_2,
        ACTION_SKILL_2_NEXT,
        ACTION_SKILL_2_NEXT_NEXT,
        ACTION_SKILL_2_OVER,
        ACTION_SKILL_3,
        ACTION_SKILL_4,
        ACTION_SKILL_42,
        ACTION_SKILL_43,
        ACTION_SKILL_4_BACK,
        ACTION_SKILL_5,
        ACTION_SKILL_5_S,
        ACTION_SKILL_5_N,
        ACTION_SKILL_5_B,
        ACTION_DIE,
        ACTION_REVIVE,
    }

    /// <summary>
    /// States ending in _L belong to the long blade and those ending in _D to the two-weapon
    /// family; the unsuffixed melee states are the sword's. STATE_SHOOT, STATE_SHOOT_BACK and
    /// STATE_XUANYUN are shared by all three.
    /// </summary>
    public enum LState
    {
        STATE_IDLE,
        STATE_RUN,
        STATE_ATTACK,
        STATE_ATTACK_SKILL,
        STATE_ATTACK_BACK,
        STATE_DIE,
        STATE_REVIVE,
        STATE_IDLE_L,
        STATE_RUN_L,
        STATE_ATTACK_L,
        STATE_ATTACK_L_SKILL,
        STATE_ATTACK_L_BACK,
        STATE_DIE_L,
        STATE_REVIVE_L,
        STATE_IDLE_D,
        STATE_RUN_D,
        STATE_ATTACK_D,
        STATE_ATTACK_D_SKILL,
        STATE_ATTACK_D_BACK,
        STATE_DIE_D,
        STATE_REVIVE_D,
        STATE_SHOOT_BACK,
        STATE_SHOOT,
        STATE_MOVESHOOT,
        STATE_XUANYUN,
    }
}
