/*
 * Switches the background music once, with a 0.7 s fade, the first time a collider carrying
 * PlayerLogicManager enters this trigger.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour
{
	bool enable;
	public string _clipName;

	void Awake ()
	{
		enable = true;
	}

	public void OnTriggerEnter (Collider other)
	{
		if (!enable) {
			return;
		}

		PlayerLogicManager logic = other.gameObject.GetComponent <PlayerLogicManager> ();
		if (logic != null) {
			SoundManager.Instance.PlayBGM (_clipName, 0.7f);
		
			enable = false;
		}
	}
}
