using UnityEngine;

/// <summary>
/// The battle bars and labels: health, energy and experience bars drawn at a fraction of their
/// full width, the health and energy values as "now/max", the experience as a percentage, and the level, which starts at the
/// saved level (PlayerLogicManager reads it back as a plain integer when levelling up).
/// </summary>
public class HUD : MonoBehaviour
{
    public SpriteText LevelText;
    public SpriteText HpText;
    public SpriteText EnergyText;
    public SpriteText ExpText;
    public SimpleSprite _hpBarUp;
    public SimpleSprite _energyBarUp;
    public SimpleSprite _expBarUp;
    public float barWidth = 200f;

    void Awake()
    {
        LevelText.Text = ShopData.Instance.GetLevel().ToString();
    }

    public void changeHpValue(float fraction)
    {
        _hpBarUp.width = fraction * barWidth;
        LateUpdate();
    }

    public void changeEnergyValue(float fraction)
    {
        _energyBarUp.width = fraction * barWidth;
        LateUpdate();
    }

    /// <summary>
    /// The player levels up once per addition, so the experience kept may pass the next level's
    /// need until the next pick-up: the bar then shows full.
    /// </summary>
    public void changeExpValue(float fraction)
    {
        fraction = Mathf.Clamp01(fraction);
        _expBarUp.width = fraction * barWidth;
        ExpText.Text = Mathf.FloorToInt(fraction * 100) + "%";
    }

    /// <summary>
    /// Draws the health bar full (the battle's start, a level-up and a revival refill health).
    /// </summary>
    public void setHpValue()
    {
        changeHpValue(1f);
    }

    public void setEnergyValue()
    {
        changeEnergyValue(1f);
    }

    /// <summary>
    /// The labels follow the player's values, maximums included, every frame.
    /// </summary>
    void LateUpdate()
    {
        PlayerLogicManager player = PlayerLogicManager.Instance();
        HpText.Text = Mathf.CeilToInt(player.HitPoint) + "/" + Mathf.CeilToInt(player._hitPointMax);
        EnergyText.Text = Mathf.FloorToInt(player.EnergyPoint) + "/" + Mathf.FloorToInt(player.EnergyPointMax);
    }
}
