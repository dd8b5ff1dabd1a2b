using UnityEngine;

public class AutoDestroy : MonoBehaviour {
    public float DestoryTime = 2f;

	// Use this for initialization
	void Start () {
        // Counted from Start; changing DestoryTime after Start has no effect.
        Destroy(gameObject, DestoryTime);
	}
}
