using UnityEngine;

/// <summary>
/// A bullet: flies along its forward axis at BULLTSPEED units a second and deactivates itself when
/// spawnTime runs out, so OpenFire can reuse it.
/// </summary>
public class Bullt : MonoBehaviour
{
    public float BULLTSPEED = 20f;
    public float spawnTime = 1f;

    void Update()
    {
        transform.position += transform.forward * BULLTSPEED * Time.deltaTime;
        spawnTime -= Time.deltaTime;
        if (spawnTime <= 0f)
        {
            gameObject.SetActive(false);
        }
    }
}
