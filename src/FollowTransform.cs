using UnityEngine;

/// <summary>
/// Keeps this object (the camera pivot) on its target's position, after the target has moved.
/// </summary>
public class FollowTransform : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
    }
}
