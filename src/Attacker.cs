using UnityEngine;

/// <summary>
/// What hits: its damage, the effect and hurt type it deals, the knockback factor and the fighter
/// it belongs to.
/// </summary>
public class Attacker : IObjectEW
{
    public enum EffectType
    {
        SWORD_ATTACK,
        LONG_ATTACK,
        DOUBLE_ATTACK,
        FireRayBULLET_ATTACK,
        LaserCastBULLET_ATTACK,
    }

    public enum HurtType
    {
        HURT,
        KNOCKBACK,
        POBATI,
    }

    public int Damage;
    public EffectType _effectType = EffectType.SWORD_ATTACK;
    public HurtType _hurtType = HurtType.KNOCKBACK;
    public float _backXISHU = 2f;
    public IObjectEW Owner;

    /// <summary>
    /// A weapon with no owner set on it (bullets and skill effects spawned at run time) belongs to
    /// the player; an enemy that spawns one sets Owner after Instantiate.
    /// </summary>
    protected virtual void Awake()
    {
        GameObject player = GameObject.FindWithTag("Player");
        if (!Owner && player)
        {
            Owner = player.GetComponent<IObjectEW>();
        }
    }

    public virtual bool CanCollisionWith(OBJECT_TYPE_EW objType)
    {
        return Owner && Owner.ObjectType != objType;
    }
}
