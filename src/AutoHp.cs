using UnityEngine;

/// <summary>
/// The boost effect: counts the number on the label Bar ("HP : 500") up by Max, a little each
/// frame, then goes away. More added to Max while it counts is counted too.
/// </summary>
public class AutoHp : MonoBehaviour
{
    public int Max;
    public SpriteText Bar;
    public int Step = 5;

    void Update()
    {
        if (Bar == null)
        {
            return;
        }
        int space = Bar.Text.LastIndexOf(' ') + 1;
        int add = Mathf.Min(Step, Max);
        Bar.Text = Bar.Text.Substring(0, space) + (int.Parse(Bar.Text.Substring(space)) + add);
        Max -= add;
        if (Max <= 0)
        {
            Destroy(gameObject);
        }
    }
}
