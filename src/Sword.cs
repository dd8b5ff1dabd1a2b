/*
 * Limits weapon hits by owner: a player-owned sword hits only skeleton enemies, a skeleton-owned
 * one only the player, and one with a falsy Owner hits nothing.
 */
using UnityEngine;

public class Sword : WeaponBase
{
    /// <summary>
    /// Takes the other object's type; every other pairing, such as player against player, returns
    /// false.
    /// </summary>
    public override bool CanCollisionWith(IObjectEW.OBJECT_TYPE_EW objType)
    {
        if (Owner)
        {
            if (Owner.ObjectType == IObjectEW.OBJECT_TYPE_EW.OBJ_PLAYER)
            {
                if (objType == IObjectEW.OBJECT_TYPE_EW.OBJ_ENEMY_SKELETON)
                {
                    
                    return true;
                }
            }
            else if (Owner.ObjectType == IObjectEW.OBJECT_TYPE_EW.OBJ_ENEMY_SKELETON)
            {
                if (objType == IObjectEW.OBJECT_TYPE_EW.OBJ_PLAYER)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
