using UnityEngine;

/// <summary>
/// A bomb lying in the level: once the player comes within radius its fuse burns, and when it
/// goes off the player, if still within radius, takes its damage through RegDamage (the shield
/// first). It goes off once.
/// </summary>
public class Bomb : MonoBehaviour
{
    public int damage = 80;
    public float radius = 3f;
    public float fuse = 1f;

    private bool _armed;

    void Update()
    {
        if (!_armed && PlayerInRange())
        {
            _armed = true;
        }
        if (_armed)
        {
            fuse -= Time.deltaTime;
            if (fuse <= 0)
            {
                Explode();
            }
        }
    }

    public void Explode()
    {
        if (PlayerInRange())
        {
            PlayerLogicManager.Instance().RegDamage(damage, null);
        }
        enabled = false;
        Destroy(gameObject);
    }

    private bool PlayerInRange()
    {
        GameObject player = GameObject.FindWithTag("Player");
        return player && Vector3.Distance(player.transform.position, transform.position) <= radius;
    }
}
