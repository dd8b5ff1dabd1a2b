using UnityEngine;

public class ParticlMove : MonoBehaviour {
    public Vector3 rotSpeed = new Vector3(0f,0f,0f);
    public Vector3 moveSpeed = new Vector3(0f, 0f, 0f);

	// Use this for initialization
	void Start () {
	    	
	}
	
	// Update is called once per frame
	void Update () {
        // Rotation runs first, so moveSpeed follows the newly turned local axes.
        transform.Rotate(rotSpeed * Time.deltaTime);
        transform.Translate(moveSpeed * Time.deltaTime);
	}
}
