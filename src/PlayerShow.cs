/*
 * Queues weapon display animations behind whatever is playing; the two-clip methods run their
 * second clip after the first.
 */
using UnityEngine;

public class PlayerShow : MonoBehaviour
{

	void Twohands_Show ()
	{
		animation.PlayQueued("twohands_show");
		animation.PlayQueued("twohands_idle_show");
	}
	
	void Sword_Show ()
	{
		animation.PlayQueued("sword_show");
	}
	
	void Blade_Show ()
	{
		animation.PlayQueued("longblade_show");
		animation.PlayQueued("blade_show");
	}
}
