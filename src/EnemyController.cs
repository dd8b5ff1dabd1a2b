using UnityEngine;

/// <summary>
/// An enemy. It takes hits from the player's weapons by collision (a held weapon only inside its
/// hit window, layer 10; it rests on layer 12) and from AttackRegionSys: it loses HP, is pushed
/// away from the attacker by the weapon's _backXISHU (not by a plain HURT), and tells the player
/// HitEnemy. It swings at the player once within attackRange; its weapon is a Sword it owns.
/// </summary>
public class EnemyController : IObjectEW
{
    public float HitPoint = 300f;
    public Sword weapon;
    public Animation animationTarget;
    public float attackRange = 2.5f;
    public float attackTime = 1f;
    public float attackInterval = 2f;

    private bool _isInAttacking;
    private float _attackTimer;
    private float _coolDown;

    public bool IsInAttacking
    {
        get { return _isInAttacking; }
    }

    void Start()
    {
        if (weapon != null)
        {
            weapon.Owner = this;
        }
    }

    void Update()
    {
        if (HitPoint <= 0)
        {
            return;
        }
        if (_isInAttacking)
        {
            _attackTimer -= Time.deltaTime;
            if (_attackTimer <= 0)
            {
                _isInAttacking = false;
            }
            return;
        }
        _coolDown -= Time.deltaTime;
        GameObject player = GameObject.FindWithTag("Player");
        if (_coolDown <= 0 && player && Vector3.Distance(player.transform.position, ThisTransform.position) <= attackRange)
        {
            ThisTransform.LookAt(new Vector3(player.transform.position.x, ThisTransform.position.y, player.transform.position.z));
            Attack();
        }
    }

    /// <summary>
    /// One swing: the weapon counts as hitting for attackTime seconds.
    /// </summary>
    public void Attack()
    {
        _isInAttacking = true;
        _attackTimer = attackTime;
        _coolDown = attackInterval;
        PlayClip("attack");
    }

    /// <summary>
    /// The player reports that this swing connected: the swing ends, so it hits once.
    /// </summary>
    public void HitTaget(IObjectEW target)
    {
        _isInAttacking = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        Attacker attacker = collision.gameObject.GetComponent<Attacker>();
        if (attacker != null && attacker.gameObject.layer != 12 && attacker.CanCollisionWith(ObjectType))
        {
            TakeHit(attacker, attacker._hurtType);
        }
    }

    public void TakeHit(Attacker attacker, Attacker.HurtType hurtType)
    {
        if (HitPoint <= 0)
        {
            return;
        }
        HitPoint = Mathf.Max(0, HitPoint - attacker.Damage);
        if (hurtType != Attacker.HurtType.HURT && attacker.Owner)
        {
            Vector3 away = ThisTransform.position - attacker.Owner.ThisTransform.position;
            away.y = 0;
            ThisTransform.position += away.normalized * attacker._backXISHU;
        }
        _isInAttacking = false;
        PlayClip(HitPoint <= 0 ? "die" : (hurtType == Attacker.HurtType.POBATI ? "knockdown" : "hurt"));
        PlayerLogicManager player = attacker.Owner as PlayerLogicManager;
        if (player != null)
        {
            player.HitEnemy(attacker._effectType == Attacker.EffectType.FireRayBULLET_ATTACK || attacker._effectType == Attacker.EffectType.LaserCastBULLET_ATTACK);
        }
    }

    private void PlayClip(string clip)
    {
        if (animationTarget != null)
        {
            animationTarget.Play(clip);
        }
    }
}
