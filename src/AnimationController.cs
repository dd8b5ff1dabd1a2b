using UnityEngine;

/// <summary>
/// Maps each player state and action to a clip on animationTarget. Sword states use plain names,
/// long-blade (_L) states the "longblade_" prefix and double (_D) states "twohands_", as the hurt
/// clips "hurt", "longblade_hurt" and "twohands_hurt" do; shooting and stun are shared. The action
/// gives the rest of the name: STATE_ATTACK with ACTION_ATTACK_2 is "attack_2", its recovery
/// (STATE_ATTACK_BACK) "attack_2_back", STATE_ATTACK_L_SKILL with ACTION_SKILL_1M
/// "longblade_skill_1m"; idle, run, die and revive are named by the state.
/// </summary>
public class AnimationController : MonoBehaviour
{
    public Animation animationTarget;

    private Color _flashColor = Color.white;
    private float _flashTime;

    public static string ClipName(PlayerLogicManager.LState state, PlayerLogicManager.LAction action)
    {
        string stateName = state.ToString().Substring(6);
        string prefix = "";
        if (stateName.EndsWith("_L") || stateName.Contains("_L_"))
        {
            prefix = "longblade_";
        }
        else if (stateName.EndsWith("_D") || stateName.Contains("_D_"))
        {
            prefix = "twohands_";
        }
        string actionName = action.ToString().Substring(7).ToLower();
        switch (state)
        {
            case PlayerLogicManager.LState.STATE_IDLE:
            case PlayerLogicManager.LState.STATE_IDLE_L:
            case PlayerLogicManager.LState.STATE_IDLE_D:
                return prefix + "idle";
            case PlayerLogicManager.LState.STATE_RUN:
            case PlayerLogicManager.LState.STATE_RUN_L:
            case PlayerLogicManager.LState.STATE_RUN_D:
                return prefix + "run";
            case PlayerLogicManager.LState.STATE_DIE:
            case PlayerLogicManager.LState.STATE_DIE_L:
            case PlayerLogicManager.LState.STATE_DIE_D:
                return prefix + "die";
            case PlayerLogicManager.LState.STATE_REVIVE:
            case PlayerLogicManager.LState.STATE_REVIVE_L:
            case PlayerLogicManager.LState.STATE_REVIVE_D:
                return prefix + "revive";
            case PlayerLogicManager.LState.STATE_ATTACK_BACK:
            case PlayerLogicManager.LState.STATE_ATTACK_L_BACK:
            case PlayerLogicManager.LState.STATE_ATTACK_D_BACK:
                return prefix + actionName + "_back";
        }
        return prefix + actionName;
    }

    public void SetAni(PlayerLogicManager.LState state, PlayerLogicManager.LAction action)
    {
        animationTarget.Play(ClipName(state, action));
    }

    public bool AniIsPlaying(PlayerLogicManager.LState state, PlayerLogicManager.LAction action)
    {
        return animationTarget.IsPlaying(ClipName(state, action));
    }

    /// <summary>
    /// Tints every renderer of the model with color for time seconds (the hit flash).
    /// </summary>
    public void SetFlash(Color color, float time)
    {
        _flashColor = color;
        _flashTime = time;
        Tint(color);
    }

    void Update()
    {
        if (_flashTime > 0)
        {
            _flashTime -= Time.deltaTime;
            if (_flashTime <= 0)
            {
                Tint(Color.white);
            }
        }
    }

    private void Tint(Color color)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.material.color = color;
        }
    }
}
