using UnityEngine;

/// <summary>
/// Maps each player state and action to a clip on animationTarget. Sword states use plain names,
/// long-blade (_L) states the "longblade_" prefix and double (_D) states "twohands_", as the hurt
/// clips "hurt", "longblade_hurt" and "twohands_hurt" do; shooting and stun are shared. The action
/// gives the rest of the name: STATE_ATTACK with ACTION_ATTACK_2 is "attack_2", its recovery
/// (STATE_ATTACK_BACK) "attack_2_back", STATE_ATTACK_L_SKILL with ACTION_SKILL_1M
/// "longblade_skill_1m", STATE_SHOOT with ACTION_SHOOT_PREPARE "shoot_prepare"; idle, run, die,
/// revive, stun and the gun's lowering are named by the state. ChangeState's NEXT actions and an
/// action of another state name no clip.
/// </summary>
public class AnimationController : MonoBehaviour
{
    public Animation animationTarget;

    private Color _flashColor = Color.white;
    private float _flashTime;

    public static string ClipName(PlayerLogicManager.LState state, PlayerLogicManager.LAction action)
    {
        // "Go on from the current step" (ChangeState's NEXT actions) names no clip.
        if (action == PlayerLogicManager.LAction.ACTION_ATTACK_NEXT || action == PlayerLogicManager.LAction.ACTION_SHOOT_NEXT)
        {
            return null;
        }
        string stateName = state.ToString().Substring(6);
        string prefix = stateName.Contains("_L") ? "longblade_" : stateName.Contains("_D") ? "twohands_" : "";
        string family = stateName.Replace("_L", "").Replace("_D", "").ToLower();
        string actionName = action.ToString().Substring(7).ToLower();
        switch (family)
        {
            case "idle":
            case "run":
            case "die":
            case "revive":
            case "xuanyun":
            case "shoot_back":
                return prefix + family;
            case "attack":
            case "attack_back":
                if (actionName.StartsWith("attack_"))
                {
                    return prefix + actionName + (family == "attack" ? "" : "_back");
                }
                break;
            case "attack_skill":
                if (actionName.StartsWith("skill_"))
                {
                    return prefix + actionName;
                }
                break;
            case "shoot":
                if (actionName.Contains("shoot_"))
                {
                    return prefix + actionName;
                }
                break;
        }
        // An action of another state (the idle a skill starts from) names no clip of this state.
        return null;
    }

    /// <summary>
    /// Plays the clip of the state and action; no clip plays nothing.
    /// </summary>
    public void SetAni(PlayerLogicManager.LState state, PlayerLogicManager.LAction action)
    {
        string clip = ClipName(state, action);
        if (clip != null)
        {
            animationTarget.Play(clip);
        }
    }

    public bool AniIsPlaying(PlayerLogicManager.LState state, PlayerLogicManager.LAction action)
    {
        string clip = ClipName(state, action);
        return clip != null && animationTarget.IsPlaying(clip);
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
