using UnityEngine;

/// <summary>
/// Base component of everything that fights: its side (ObjectType, set on the prefab) and a cached
/// transform.
/// </summary>
public class IObjectEW : MonoBehaviour
{
    public enum OBJECT_TYPE_EW
    {
        OBJ_PLAYER,
        OBJ_ENEMY_SKELETON,
        OBJ_WEAPON_SWORD,
    }

    public OBJECT_TYPE_EW ObjectType;

    private Transform _thisTransform;

    public Transform ThisTransform
    {
        get
        {
            if (_thisTransform == null)
            {
                _thisTransform = transform;
            }
            return _thisTransform;
        }
    }
}
