/*
 * Attacker subclass exposing its own GameObject's layer, cached in Start so unusable before it,
 * and ThisTransform's position as the skill point.
 */
using UnityEngine;

public class WeaponBase : Attacker
{

    GameObject _blade;

    public int WeaponLayer
    {
        get { return _blade.layer; }
        set { _blade.layer = value; }
    }

    // Use this for initialization
    void Start()
    {
        this._blade = gameObject;
    }

    public Vector3 GetSkillPoint()
    {
        return this.ThisTransform.position;
    }
}
