/*
 * Repeats a cycle: moves at the set speeds for duration seconds, rests for stop seconds, then
 * snaps back to the position saved in Start.
 */
using UnityEngine;

public class MoveThisRepeat : MonoBehaviour {
    public float translationSpeedX = 0f;
    public float translationSpeedY = 1f;
    public float translationSpeedZ = 0f;
    public float duration = 1f;
    public float stop = 0f;

    private Vector3 original;
    private float howlong = 0f;

	// Use this for initialization
	void Start () {
        original = transform.position;
	}
	

	void Update () {
        howlong += Time.deltaTime;
        // E.g. duration 1 and stop 0.5: it moves until 1s, waits until 1.5s, then resets and
        // starts over.
        if (howlong > duration + stop)
        {
            transform.position = original;
            howlong = 0f;
            return;
        }
        if (howlong <= duration && howlong > 0f)
            transform.Translate(new Vector3(translationSpeedX, translationSpeedY, translationSpeedZ) * Time.deltaTime);
	}
}
