/// <summary>
/// One skill at the level the player has it: a hit does the player's damage times SkillDamage
/// plus SkillDamageAdd.
/// </summary>
public class SkillData
{
    public string Name;
    public int Level;
    public int SkillCost;
    public float CD;
    public int SkillDamage;
    public int SkillDamageAdd;

    public override string ToString()
    {
        return Name + " lv" + Level + " cost " + SkillCost + " cd " + CD + " damage x" + SkillDamage + " +" + SkillDamageAdd;
    }
}
