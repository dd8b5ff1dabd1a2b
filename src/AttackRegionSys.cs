using UnityEngine;

/// <summary>
/// Area hits: every living enemy of the list standing within radius of center (measured on the
/// ground plane, as an upright capsule) takes the weapon's damage with the given hurt type.
/// </summary>
public static class AttackRegionSys
{
    public static void FireCapsuleDamage(float radius, Vector3 center, Attacker weapon, Attacker.HurtType hurtType, GameObject[] enemies)
    {
        if (enemies == null)
        {
            return;
        }
        foreach (GameObject go in enemies)
        {
            EnemyController enemy = go ? go.GetComponent<EnemyController>() : null;
            if (enemy != null && enemy.HitPoint > 0)
            {
                Vector3 offset = go.transform.position - center;
                offset.y = 0;
                if (offset.magnitude <= radius)
                {
                    enemy.TakeHit(weapon, hurtType);
                }
            }
        }
    }
}
