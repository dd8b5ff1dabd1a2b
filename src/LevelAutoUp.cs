/*
 * After a 0.4 second delay, raises the object 2 units every frame.
 */
using UnityEngine;

public class LevelAutoUp : MonoBehaviour {

    private float waitTime = 0.4f;
    void Update()
    {
        waitTime -= Time.deltaTime;
        if (waitTime < 0f)
        {
            transform.position += new Vector3(0, 2f, 0);
        }
    }
	
}
