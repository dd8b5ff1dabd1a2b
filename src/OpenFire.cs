/*
 * Spawns and recycles bullets for a gun. Start caches the base damage and the Player transform,
 * and sets spawn time, bullet speed and knockback from the gun object's name. Fire then emits one
 * bullet per muzzle, aimed along the player's rotation. Bullets are pooled per muzzle in six slot
 * levels (bullet through bullet5, each with a matching bulletFlight array). Fire walks these
 * levels in order and uses the first entry that is empty, by instantiating and configuring it, or
 * inactive, by reactivating and moving it. Fire reads playerTrans, so Start must have found a
 * Player-tagged object before Fire is called.
 */
using UnityEngine;

public class OpenFire : MonoBehaviour
{
        /// <summary>
        /// Each entry gets one bullet per Fire call, spawned at its position, and its index also
        /// selects the pool column, so reordering muzzles reassigns their pooled bullets.
        /// </summary>
        public GameObject[] Muzzle;
    public GameObject BulletObject;
    
    /// <summary>
    /// The spray pair is optional, while fireParticle and fireTrans are used without a check on the
    /// first muzzle, so they must be set whenever Muzzle is non-empty.
    /// </summary>
    public ParticleSystem sprayParticle;
    public Transform sprayTrans;
    public ParticleSystem fireParticle;
    public Transform fireTrans;
    /// <summary>
    /// The slots are indexed by muzzle, so Muzzle may hold at most 7 entries. The bulletFlight
    /// arrays run parallel, with bulletFlight[k] being the Bullt on bullet[k] at the same level.
    /// </summary>
    GameObject[] bullet = new GameObject[7];
    /// <summary>
    /// A muzzle uses slot levels 1 to 5 only while every lower level holds an active bullet.
    /// </summary>
    GameObject[] bullet1 = new GameObject[7];
    GameObject[] bullet2 = new GameObject[7];
    GameObject[] bullet3 = new GameObject[7];
    GameObject[] bullet4 = new GameObject[7];
    GameObject[] bullet5 = new GameObject[7];
    /// <summary>
    /// Each bulletFlight entry caches the Bullt fetched when its bullet was instantiated, so reuse
    /// needs no GetComponent call.
    /// </summary>
    Bullt[] bulletFlight = new Bullt[7];
    Bullt[] bulletFlight1 = new Bullt[7];
    Bullt[] bulletFlight2 = new Bullt[7];
    Bullt[] bulletFlight3 = new Bullt[7];
    Bullt[] bulletFlight4 = new Bullt[7];
    Bullt[] bulletFlight5 = new Bullt[7];

    /// <summary>
    /// Inspector defaults; Start overwrites speed, spawn time and backValue for GUN_2 through
    /// GUN_10 and leaves them as set for any other name.
    /// </summary>
    public float bulltSpeed = 20;
    public float bulltSpawnTime = 1;

    /// <summary>
    /// Read once in Start, so every bullet created later gets this cached value, and reused bullets
    /// keep whatever damage they were given at creation.
    /// </summary>
    private int bulletDamage;
    private Attacker.EffectType _bulletEffect;
    private int shotCount;
    /// <summary>
    /// Found by tag in Start; every spawned bullet and both effects take its rotation.
    /// </summary>
    private Transform playerTrans;
    public float backValue = 2.5f;
    // Use this for initialization
    void Start()
    {
        // Component.name is the GameObject's name, so this renames the object itself, e.g.
        // "GUN_7_left(Clone)" becomes "GUN_7" and the switch below can match clones and left-hand
        // copies.
        this.name = this.name.Replace("(Clone)", string.Empty).Replace("_left", string.Empty);
        bulletDamage = ShopData.Instance.GetGunBaseDamage();

        var trans = GameObject.FindWithTag("Player");
        if (trans != null)
        {
            playerTrans = trans.transform;
        }

        // Every bullet from this gun gets this effect type plus the KNOCKBACK hurt type.
        _bulletEffect = Attacker.EffectType.FireRayBULLET_ATTACK;

        // These GUN_7 values are replaced by its switch case below, so it ends with spawn time
        // 0.2, speed 25 and backValue 1.
        if (this.gameObject.name == "GUN_7")
        {
            bulltSpawnTime = 0.4f;
            backValue = 1f;
        }

        // Unlisted names such as GUN_1 keep the inspector values, 20, 1 and 2.5 by default.
        switch (this.gameObject.name)
        {

            case "GUN_2":
                bulltSpawnTime = 0.8f;
                bulltSpeed = 20;
                backValue = 2.5f;
                break;
            case "GUN_3":
                bulltSpawnTime = 0.8f;
                bulltSpeed = 22;
                backValue = 3f;
                break;
            case "GUN_4":
                bulltSpawnTime = 0.8f;
                bulltSpeed = 20;
                backValue = 2.3f;
                break;
            case "GUN_5":
                bulltSpawnTime = 0.8f;
                bulltSpeed = 22;
                backValue = 2.8f;
                break;
            case "GUN_6":
                bulltSpawnTime = 0.8f;
                bulltSpeed = 18;
                backValue = 2.0f;
                break;
            case "GUN_7":
                bulltSpawnTime = 0.2f;
                bulltSpeed = 25;
                backValue = 1f;
                break;
            case "GUN_8":
                bulltSpawnTime = 0.8f;
                bulltSpeed = 20;
                backValue = 2.2f;
                break;
            case "GUN_9":
                bulltSpawnTime = 0.6f;
                bulltSpeed = 25;
                backValue = 3f;
                break;
            case "GUN_10":
                bulltSpawnTime = 0.8f;
                bulltSpeed = 20;
                backValue = 1.2f;
                break;

        }
    }

    /// <summary>
    /// For each muzzle, picks the first slot level among bullet, bullet1 … bullet5 whose entry is
    /// null or inactive, and fires from it.
    /// </summary>
    public void Fire ()
    {
        // i is bumped before the slot code, so inside the loop i - 1 is the current muzzle's index
        // and the i == 0 test marks the first muzzle.
        int i = 0;
        //播放火焰和烟特效
               if (sprayParticle != null && sprayTrans != null)
               {
                   sprayTrans.rotation = playerTrans.rotation;
                   sprayParticle.Play();

               }


        foreach (GameObject obj in Muzzle)
        {
            //特效对应位置播放
            if (i == 0)
            {
                // The fire effect plays once per call, on the first muzzle only, however many
                // muzzles there are.
                fireTrans.rotation = playerTrans.rotation;
                fireParticle.Play();
            }
            i++;
            #region

            // A missing bullet is created here; an existing one passes to the next level only
            // while still active, otherwise it is reactivated in the matching else branch.
            if (bullet[i - 1] == null)
            {
                // New bullets start at the muzzle facing the player's rotation; the prefab must
                // carry Bullt on its root and Sword on itself or a child, since both are used
                // without a null check.
                bullet[i - 1] = Instantiate(BulletObject, obj.transform.position, playerTrans.rotation) as GameObject;
                bulletFlight[i - 1] = bullet[i - 1].GetComponent<Bullt>();
                bulletFlight[i - 1].BULLTSPEED=bulltSpeed;

                bulletFlight[i - 1].spawnTime =bulltSpawnTime;
                var sword = bullet[i - 1].transform.GetComponentInChildren<Sword>();
                sword.Damage = bulletDamage;
                sword._effectType = _bulletEffect;
				sword._hurtType = Attacker.HurtType.KNOCKBACK;
				// The cached gun stats are written into a bullet only here, at creation.
				sword._backXISHU=backValue;
				
            }
            else
            {
                // Each deeper level repeats this pattern, e.g. with bullet[0], bullet1[0] and
                // bullet2[0] all still active and bullet3[0] null, the first muzzle's next bullet
                // is created in bullet3[0].
                if (bullet[i - 1].transform.gameObject.activeSelf)
                {
                    if (bullet1[i - 1] == null)
                    {
                        bullet1[i - 1] = Instantiate(BulletObject, obj.transform.position, playerTrans.rotation) as GameObject;
                        bulletFlight1[i - 1] = bullet1[i - 1].GetComponent<Bullt>();
                        bulletFlight1[i - 1].BULLTSPEED = bulltSpeed;
                     
                       
                        bulletFlight1[i - 1].spawnTime =bulltSpawnTime;
                        var sword = bullet1[i - 1].transform.GetComponentInChildren<Sword>();
                        sword.Damage = bulletDamage;
                        sword._effectType = _bulletEffect;
						sword._hurtType = Attacker.HurtType.KNOCKBACK;
						sword._backXISHU=backValue;
                    }
                    else
                    {
                        if (bullet1[i - 1].transform.gameObject.activeSelf)
                        {
                            if (bullet2[i - 1] == null)
                            {
                                bullet2[i - 1] = Instantiate(BulletObject, obj.transform.position, playerTrans.rotation) as GameObject;
                                bulletFlight2[i - 1] = bullet2[i - 1].GetComponent<Bullt>();
                                bulletFlight2[i - 1].BULLTSPEED = bulltSpeed;
                               
                                
                                bulletFlight2[i - 1].spawnTime = bulltSpawnTime;
                                var sword = bullet2[i - 1].transform.GetComponentInChildren<Sword>();
                                sword.Damage = bulletDamage;
                                sword._effectType = _bulletEffect;
								sword._hurtType = Attacker.HurtType.KNOCKBACK;
								sword._backXISHU=backValue;
                            }
                            else
                            {
                                if (bullet2[i - 1].transform.gameObject.activeSelf)
                                {
                                    if (bullet3[i - 1] == null)
                                    {

                                        bullet3[i - 1] = Instantiate(BulletObject, obj.transform.position, playerTrans.rotation) as GameObject;
                                        bulletFlight3[i - 1] = bullet3[i - 1].GetComponent<Bullt>();
                                        bulletFlight3[i - 1].BULLTSPEED = bulltSpeed;
                                       
                                       
                                        bulletFlight3[i - 1].spawnTime = bulltSpawnTime;
                                        var sword = bullet3[i - 1].transform.GetComponentInChildren<Sword>();
                                        sword.Damage = bulletDamage;
                                        sword._effectType = _bulletEffect;
										sword._hurtType = Attacker.HurtType.KNOCKBACK;
										sword._backXISHU=backValue;
                                    }
                                    else
                                    {
                                        if (bullet3[i - 1].transform.gameObject.activeSelf)
                                        {
                                            if (bullet4[i - 1] == null)
                                            {

                                                bullet4[i - 1] = Instantiate(BulletObject, obj.transform.position, playerTrans.rotation) as GameObject;
                                                bulletFlight4[i - 1] = bullet4[i - 1].GetComponent<Bullt>();
                                                bulletFlight4[i - 1].BULLTSPEED=bulltSpeed;
                                                
                                                
                                                bulletFlight4[i - 1].spawnTime = bulltSpawnTime;
                                                var sword = bullet4[i - 1].transform.GetComponentInChildren<Sword>();
                                                sword.Damage = bulletDamage;
                                                sword._effectType = _bulletEffect;
												sword._hurtType = Attacker.HurtType.KNOCKBACK;
												sword._backXISHU=backValue;
                                            }
                                            else
                                            {
                                                if (bullet4[i - 1].transform.gameObject.activeSelf)
                                                {
                                                    if (bullet5[i - 1] == null)
                                                    {

                                                        bullet5[i - 1] = Instantiate(BulletObject, obj.transform.position, playerTrans.rotation) as GameObject;
                                                        bulletFlight5[i - 1] = bullet5[i - 1].GetComponent<Bullt>();
                                                        bulletFlight5[i - 1].BULLTSPEED = bulltSpeed;
                                                      
                                                      
                                                        bulletFlight5[i - 1].spawnTime = bulltSpawnTime;
                                                        var sword = bullet5[i - 1].transform.GetComponentInChildren<Sword>();
                                                        sword.Damage = bulletDamage;
                                                        sword._effectType = _bulletEffect;
														sword._hurtType = Attacker.HurtType.KNOCKBACK;
														sword._backXISHU=backValue;
                                                    }
                                                    else
                                                    {
                                                        // With all five lower slots active, bullet5 is
                                                        // reused even if it is still active, so it is pulled
                                                        // back to the muzzle; a muzzle therefore never has
                                                        // more than six bullets at once.
                                                        bullet5[i - 1].transform.gameObject.SetActive(true);
                                                        bullet5[i - 1].transform.position = obj.transform.position;
                                                        bullet5[i - 1].transform.rotation = playerTrans.rotation;
                                                        // Reuse resets only active state, position, rotation
                                                        // and spawnTime; speed and the Sword settings stay
                                                        // as they were at creation.
                                                        bulletFlight5[i - 1].spawnTime = bulltSpawnTime;
                                                    }
                                                }
                                                else
                                                {
                                                    bullet4[i - 1].gameObject.SetActive(true);
                                                    bullet4[i - 1].transform.position = obj.transform.position;
                                                    bullet4[i - 1].transform.rotation = playerTrans.rotation;
                                                    bulletFlight4[i - 1].spawnTime = bulltSpawnTime;
                                                }
                                            }

                                        }
                                        else
                                        {
                                            bullet3[i - 1].gameObject.SetActive(true);
                                            bullet3[i - 1].transform.position = obj.transform.position;
                                            bullet3[i - 1].transform.rotation = playerTrans.rotation;
                                            bulletFlight3[i - 1].spawnTime = bulltSpawnTime;
                                        }
                                    }

                                }
                                else
                                {
                                    bullet2[i - 1].gameObject.SetActive(true);
                                    bullet2[i - 1].transform.position = obj.transform.position;
                                    bullet2[i - 1].transform.rotation = playerTrans.rotation;
                                    bulletFlight2[i - 1].spawnTime = bulltSpawnTime;
                                }

                            }

                        }
                        else
                        {
                            bullet1[i - 1].gameObject.SetActive(true);
                            bullet1[i - 1].transform.position = obj.transform.position;
                            bullet1[i - 1].transform.rotation = playerTrans.rotation;
                            bulletFlight1[i - 1].spawnTime = bulltSpawnTime;
                        }
                    }

                }
                else
                {
                    // The inactive level-0 bullet is reactivated at the current muzzle, the same
                    // steps every deeper level's reuse branch takes.
                    bullet[i - 1].gameObject.SetActive(true);
                    bullet[i - 1].transform.position = obj.transform.position;
                    bullet[i - 1].transform.rotation = playerTrans.rotation;
                    bulletFlight[i - 1].spawnTime = bulltSpawnTime;
                }
                #endregion
            }
        }
            
	}


}
