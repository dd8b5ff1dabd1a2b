using UnityEngine;

public class WaitForTime : MonoBehaviour {
    public float stayTime = 0.2f;
    public MoveThis mt;
	// Update is called once per frame
	void Update () {
        stayTime -= Time.deltaTime;
        if (stayTime < 0f)
        {
            mt.enabled = true;
            // The large value keeps this from firing again for 10000 seconds.
            stayTime = 10000;
        }
	}
}
