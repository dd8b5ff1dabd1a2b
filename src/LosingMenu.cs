using UnityEngine;

/// <summary>
/// The Losing screen shown when the player has died: Revive brings the player back in the style's
/// revive state (full stats, an area hit when the clip ends) and closes the screen; GiveUp goes
/// back to the shop, which then knows the battle was lost.
/// </summary>
public class LosingMenu : MonoBehaviour
{
    public void Revive()
    {
        PlayerLogicManager player = PlayerLogicManager.Instance();
        PlayerLogicManager.LState state = PlayerLogicManager.LState.STATE_REVIVE;
        if (player.HANDLONG)
        {
            state = PlayerLogicManager.LState.STATE_REVIVE_L;
        }
        else if (player.HANDDOUBLE)
        {
            state = PlayerLogicManager.LState.STATE_REVIVE_D;
        }
        player.ChangeState(state, PlayerLogicManager.LAction.ACTION_REVIVE);
        GameGlobal.isPlayerDied = false;
        Destroy(gameObject);
    }

    public void GiveUp()
    {
        GameGlobal.isLosing = true;
        Application.LoadLevel("Shop");
    }
}
