using UnityEngine;

/// <summary>
/// Turns the battle pads into player state changes. The attack pad (held) continues the style's
/// combo. A skill button starts its skill on press and, when the skill did start, its cooldown:
/// the button is disabled and the player's timer set to the skill's CD (slot 2 is Skill4 for the
/// sword and Skill2 otherwise, slot 3 is Skill5). Skill 1 of the sword and the long blade is a
/// charge: the press starts it, and once it runs (isInCharge) the press flag is dropped while the
/// button is held; the release raises the flag again, so the player fires the level reached (a
/// release before the charge could start, a quick tap, leaves the flag up: the first level
/// fires). The gun button shoots while held. The When* hooks show their tip the first time only.
/// </summary>
public class ControlManager : MonoBehaviour
{
    public bool isInCharge;
    public GameObject control;
    public SpriteText tipText;
    public float tipTime = 3f;

    private static ControlManager _instance;
    private float _tipTimer;
    private bool _chargeHeld;
    private bool _chargeLong;
    private bool _chargeCd;
    private UIButton _chargeButton;

    public static ControlManager Instance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
        tipText.gameObject.SetActive(false);
    }

    /// <summary>
    /// The pads start from the player's idle state of its style.
    /// </summary>
    void Start()
    {
        PlayerLogicManager player = PlayerLogicManager.Instance();
        PlayerLogicManager.LState idle = PlayerLogicManager.LState.STATE_IDLE;
        if (player.HANDLONG)
        {
            idle = PlayerLogicManager.LState.STATE_IDLE_L;
        }
        else if (player.HANDDOUBLE)
        {
            idle = PlayerLogicManager.LState.STATE_IDLE_D;
        }
        player.ChangeState(idle, PlayerLogicManager.LAction.ACTION_IDLE);
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void Update()
    {
        if (isInCharge && !_chargeCd)
        {
            _chargeCd = true;
            StartCd(PlayerLogicManager.LAction.ACTION_SKILL_1, _chargeButton);
        }
        if (isInCharge && _chargeHeld)
        {
            SetChargePress(false);
        }
        if (_tipTimer > 0)
        {
            _tipTimer -= Time.deltaTime;
            if (_tipTimer <= 0)
            {
                tipText.gameObject.SetActive(false);
            }
        }
    }

    public void SwordAttack()
    {
        Attack(PlayerLogicManager.LState.STATE_ATTACK);
    }

    public void LongAttack()
    {
        Attack(PlayerLogicManager.LState.STATE_ATTACK_L);
    }

    public void DoubleAttack()
    {
        Attack(PlayerLogicManager.LState.STATE_ATTACK_D);
    }

    private void Attack(PlayerLogicManager.LState state)
    {
        PlayerLogicManager player = PlayerLogicManager.Instance();
        if (player._canAttack)
        {
            player.ChangeState(state, PlayerLogicManager.LAction.ACTION_ATTACK_NEXT);
        }
    }

    public void SwordSkill1Event(ref POINTER_INFO ptr)
    {
        Charge(ref ptr, false);
    }

    public void SwordSkill2Event(ref POINTER_INFO ptr)
    {
        Skill(ref ptr, PlayerLogicManager.LState.STATE_ATTACK_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_4);
    }

    public void SwordSkill3Event(ref POINTER_INFO ptr)
    {
        Skill(ref ptr, PlayerLogicManager.LState.STATE_ATTACK_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_5);
    }

    public void LongSkill1Event(ref POINTER_INFO ptr)
    {
        Charge(ref ptr, true);
    }

    public void LongSkill2Event(ref POINTER_INFO ptr)
    {
        Skill(ref ptr, PlayerLogicManager.LState.STATE_ATTACK_L_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_2);
    }

    public void LongSkill3Event(ref POINTER_INFO ptr)
    {
        Skill(ref ptr, PlayerLogicManager.LState.STATE_ATTACK_L_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_5);
    }

    public void DoubleSkill1Event(ref POINTER_INFO ptr)
    {
        Skill(ref ptr, PlayerLogicManager.LState.STATE_ATTACK_D_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_1);
    }

    public void DoubleSkill2Event(ref POINTER_INFO ptr)
    {
        Skill(ref ptr, PlayerLogicManager.LState.STATE_ATTACK_D_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_2);
    }

    public void DoubleSkill3Event(ref POINTER_INFO ptr)
    {
        Skill(ref ptr, PlayerLogicManager.LState.STATE_ATTACK_D_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_5);
    }

    public void FireWithGunEvent(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            // A dead player does not shoot (the death state drops the held button too).
            PlayerLogicManager.Instance()._canShoot = PlayerLogicManager.Instance().HitPoint > 0;
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            PlayerLogicManager.Instance()._canShoot = false;
        }
    }

    /// <summary>
    /// A skill starts only when the player may attack; ChangeState clears _canAttack when it
    /// started it (a shortfall of energy leaves it set), and only then the cooldown runs.
    /// </summary>
    private void Skill(ref POINTER_INFO ptr, PlayerLogicManager.LState state, PlayerLogicManager.LAction action)
    {
        PlayerLogicManager player = PlayerLogicManager.Instance();
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS || !player._canAttack)
        {
            return;
        }
        player.ChangeState(state, action);
        if (!player._canAttack)
        {
            StartCd(action, ptr.targetObj as UIButton);
        }
    }

    private void Charge(ref POINTER_INFO ptr, bool isLong)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            _chargeButton = ptr.targetObj as UIButton;
            _chargeLong = isLong;
            _chargeHeld = true;
            _chargeCd = isInCharge;
            SetChargePress(true);
        }
        else if (_chargeHeld && (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF))
        {
            _chargeHeld = false;
            SetChargePress(isInCharge || PlayerLogicManager.Instance()._canAttack);
        }
    }

    private void SetChargePress(bool press)
    {
        if (_chargeLong)
        {
            PlayerLogicManager.Instance()._longSkill1ispress = press;
        }
        else
        {
            PlayerLogicManager.Instance()._swordSkill1ispress = press;
        }
    }

    private void StartCd(PlayerLogicManager.LAction action, UIButton button)
    {
        PlayerLogicManager player = PlayerLogicManager.Instance();
        switch (action)
        {
            case PlayerLogicManager.LAction.ACTION_SKILL_1:
                player.Skill1isCD = false;
                player.Skill1CDtime = player.Skill1.CD;
                break;
            case PlayerLogicManager.LAction.ACTION_SKILL_2:
                player.Skill2isCD = false;
                player.Skill2CDtime = player.Skill2.CD;
                break;
            case PlayerLogicManager.LAction.ACTION_SKILL_4:
                player.Skill4isCD = false;
                player.Skill4CDtime = player.Skill4.CD;
                break;
            case PlayerLogicManager.LAction.ACTION_SKILL_5:
                player.Skill5isCD = false;
                player.Skill5CDtime = player.Skill5.CD;
                break;
        }
        if (button != null)
        {
            button.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }
    }

    /// <summary>
    /// Shows the battle pads under the Control object (the joystick shows itself under a finger).
    /// </summary>
    public void ShowPad()
    {
        for (int i = 0; i < control.transform.childCount; i++)
        {
            Transform pad = control.transform.GetChild(i);
            if (pad.GetComponent<Joystick>() == null)
            {
                pad.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// On revival: any charge is dropped and every skill counts as cooled down.
    /// </summary>
    public void ResetAllSkillCd()
    {
        PlayerLogicManager player = PlayerLogicManager.Instance();
        isInCharge = false;
        _chargeHeld = false;
        player._swordSkill1ispress = false;
        player._longSkill1ispress = false;
        player.Skill1isCD = true;
        player.Skill2isCD = true;
        player.Skill4isCD = true;
        player.Skill5isCD = true;
    }

    public void WhenFirstUseEnergyBar()
    {
        ShowTipOnce("TIP_ENERGY_LOW");
    }

    public void WhenFirstPlayerDieBefore()
    {
        ShowTipOnce("TIP_HEALTH_LOW");
    }

    public void WhenPlayerUpgrade2Level(int level)
    {
        ShowTipOnce("TIP_LEVEL_" + level);
    }

    /// <summary>
    /// Shows the tip's text (Language) unless it has been shown before in this save.
    /// </summary>
    private void ShowTipOnce(string key)
    {
        if (PlayerPrefs.GetInt(key) == 1)
        {
            return;
        }
        PlayerPrefs.SetInt(key, 1);
        tipText.Text = Language.Get(key);
        tipText.gameObject.SetActive(true);
        _tipTimer = tipTime;
    }
}
