/*
 * Moves the object each frame at the given per-second speeds along its local axes.
 */
using UnityEngine;

public class MoveThis : MonoBehaviour {
    public float translationSpeedX = 0f;
    public float translationSpeedY = 1f;
    public float translationSpeedZ = 0f;
	

	void Update () {	
        transform.Translate(new Vector3(translationSpeedX, translationSpeedY, translationSpeedZ) * Time.deltaTime);
	}
}
