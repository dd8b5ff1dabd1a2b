/*
 * A virtual touch joystick. Update claims a touch that begins in the left half and bottom 30% of
 * the screen, takes its start as the stick center, and follows only that finger, writing its
 * offset into Position until it ends or is canceled. LateUpdate then places the base at the center
 * and the knob at the finger, clamped to joyStickRadius, projecting both through the UI camera at
 * depth 100. IsActiveMove shows or hides both buttons.
 */
using UnityEngine;
using System;
public class Joystick : MonoBehaviour
{
	private bool _isActiceMove = false;
	/// <summary>
	/// LateUpdate compares this with a screen-pixel distance, so it is in pixels.
	/// </summary>
	public float joyStickRadius = 3f;
	private Vector2 _position = Vector2.zero;
	private Vector2 _guiCenter = Vector2.zero;
	private Transform _transform;
	private Camera _uiCamera;
	/// <summary>
	/// Holds -1 until a touch is claimed; after that, only touches with this id move the stick.
	/// </summary>
	private int _fingerId = -1;
	private Vector2 _centerBallPos = Vector2.zero;
	private UIButton sprite;
	private UIButton spritechild;
	private Transform centerBallTrans;
	private bool _isCenterBallMoving = false;
	private string xString;
	private string yString;
	
	public Vector2 Position {
		get { return _position;}
		set { this._position = value;}
	}
	
	public void Awake()
	{
		this._transform = transform;
        this._uiCamera = UIManager.mainCamera;
		this.sprite = GetComponent<UIButton>();
		// Awake needs a child named "leftin" that carries a UIButton.
		this.spritechild = transform.FindChild("leftin").GetComponent<UIButton>();
		centerBallTrans = spritechild.transform;
		this.IsActiveMove = false;
	}
	
	public bool IsActiveMove
	{
		get
		{
			return _isActiceMove;
		}
		set
		{
			this._isActiceMove = value;
			if(_isActiceMove)
			{
				this.sprite.Hide(false);
				this.spritechild.Hide(false);
			}
			else
			{
				this.sprite.Hide(true);
				this.spritechild.Hide(true);
			}
		}
	}
	
	private void validCenter()
	{
		// Keeps the center at least Screen.width/8 from the left and bottom edges; on a 1024-wide
		// screen, a touch at (40, 200) gives the center (128, 200).
		float r = Screen.width/8f;
		if(_guiCenter.x < r)
			_guiCenter.x = r;
		
		if(_guiCenter.y < r)
			_guiCenter.y = r;
	}
	
	public void Update()
	{
		int tc = Input.touchCount;
        if (tc == 0)
        {
			this.IsActiveMove = false;
			this._position = Vector2.zero;
		}
        for(int i=0; i<tc; i++)
        {
			Touch touch = Input.GetTouch(i);
			if (_isActiceMove){
				if(touch.fingerId == _fingerId)
				{
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						this.IsActiveMove = false;
						this._position = Vector2.zero;
						this._centerBallPos = Vector2.zero;
						this._isCenterBallMoving = false;
					}
					else
					{
						// Position is a raw pixel offset from the start point; with center
						// (128,200) and the touch at (178,160), it is (50,-40).
						this._position.x = touch.position.x - this._guiCenter.x;
						this._position.y = touch.position.y - this._guiCenter.y;
						this._centerBallPos.x = touch.position.x;
						this._centerBallPos.y = touch.position.y;
						this._isCenterBallMoving = true;
					}
				}
			}
			else if (touch.position.x < Screen.width * 0.5f && touch.position.y < Screen.height *0.3f)
			{
				this.IsActiveMove = true;
				this._fingerId = touch.fingerId;
				this._guiCenter.x = touch.position.x;
				this._guiCenter.y = touch.position.y;
				validCenter();
				this._position = Vector2.zero;
				// Only one touch can claim the stick per frame, so the rest are left unchecked.
				break;
			}
		}
	}
	
	void LateUpdate()
	{
		if(_uiCamera != null)
		{
			if(_isActiceMove)
			{
				this._transform.position = this._uiCamera.ScreenToWorldPoint(new Vector3(_guiCenter.x, _guiCenter.y, 100));
			}
			if(_isCenterBallMoving)
			{
				Vector2 curP = this._centerBallPos - this._guiCenter;
				// With offset (6,8), magnitude 10 exceeds 3, so the knob goes to center +
				// (0.6,0.8)·3 = center + (1.8,2.4).
				if(curP.magnitude <= joyStickRadius)
				{
					centerBallTrans.position = this._uiCamera.ScreenToWorldPoint(
						new Vector3(this._centerBallPos.x, this._centerBallPos.y, 100));
				}
				else
				{
					curP.Normalize();
					centerBallTrans.position = this._uiCamera.ScreenToWorldPoint(
						new Vector3((curP *joyStickRadius + this._guiCenter).x, (curP *joyStickRadius + this._guiCenter).y,100));
				}
			}
		}
	}
}
