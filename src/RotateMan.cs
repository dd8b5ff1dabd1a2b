/*
 * Spins this object around its local Y axis while the screen is touched or the mouse is held
 * inside the rectangle x 101–360, y 103–555, doing nothing once z drops below -530.
 */
using UnityEngine;

public class RotateMan : MonoBehaviour
{
	public float speed = 1;
	
	Transform mTrans;
	
	int touchDir=0;
	public bool IsTouch=false;
	void Start ()
	{
		mTrans = transform;
		//这里根据设备判断，是否是移动设备
		IsTouch = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}
  
	void Update ()
	{
		if (transform.position.z < -530.0f)
		{
			return;
		}

		if (IsTouch) {
			if (Input.touchCount == 0) {
				return;
			}
			Vector2 touchPos = Input.GetTouch (0).position;
			// Touches outside the rectangle clear touchDir each frame, which stops rotation.
			if (touchPos.x < 101 || touchPos.x > 360) {
				touchDir = 0;
				return;
			}
			if (touchPos.y > 555 || touchPos.y < 103) {
				touchDir = 0;
				return;
			}
		} else if (Input.GetMouseButtonDown (0)) {
			// The mouse is checked only on the press frame, so a press that starts inside keeps
			// rotating while held even after the cursor leaves.
			if (Input.mousePosition.x < 101 || Input.mousePosition.x > 360) {
				touchDir = 0;
				return;
			}
			if (Input.mousePosition.y > 555 || Input.mousePosition.y < 103) {
				touchDir = 0;
				return;
			}
		}

        float x;
		if (IsTouch) {
			if (Input.touchCount > 0) {
				touchDir = 1;
			}
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Stationary)
                {
                    touchDir = 0;
                }
            }
			 // touchCount is nonzero here because of the early return above. A 5 px drag with
			 // speed 60 turns by -0.01 × 5 × 60 = -3° that frame.
			 x = Input.GetTouch (0).deltaPosition.x;
			speed = 60;
		} else {
			if (Input.GetMouseButtonDown (0)) {
				touchDir = 1;
			} else if (Input.GetMouseButtonUp (0)) {
				touchDir = 0;
			}
			 x = Input.mousePosition.x;
			
			// The mouse gives a fixed direction: right of x 210 turns by -2° per frame at the
			// default speed 1, left of it by +2°.
			if (x < 210) {
				x = -200;
			} else {
				x = 200;
			}
		}
		
		
		if (touchDir != 0) {
			mTrans.localRotation = Quaternion.Euler (0, -0.01f * x * speed, 0) * mTrans.localRotation;
		}	
	}
}
