/*
 * Animates a floating element: each frame advances one clock, optionally sets uniform scale from
 * scaleCurve and alpha from alphaCurve, and lifts the object 1.8 units. Start caches only the
 * components the flags need, so the flags must be set before Start runs.
 */
using UnityEngine;

public class AutoUp : MonoBehaviour {
    public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
    public bool iscoloCurve = false;
    public bool isscalCurve = false;

    /// <summary>
    /// Presets the clock, so both curves begin part way through their range.
    /// </summary>
    public float TimeStart
    {
        set { timestart = value; }
    }
    private float timestart;

    Transform tran;
    SpriteText sprite;
    UIButton button;

    void Start ()
    {
        if (isscalCurve)
        {
            tran = transform;
        }
        if (iscoloCurve)
        {
            sprite = GetComponent<SpriteText>();
            // Alpha goes to the SpriteText if present, otherwise to a UIButton; with neither,
            // fading does nothing.
            if (sprite == null)
                button = GetComponent<UIButton>();
        }

    }

	void Update () {
        timestart += Time.deltaTime;
        
        if (isscalCurve)
        {
            tran.localScale = scaleCurve.Evaluate(timestart) * Vector3.one;
        }
        if (iscoloCurve)
        {
            if (sprite != null)
                sprite.color.a = alphaCurve.Evaluate(timestart);
            else if (button != null)
                button.color.a = alphaCurve.Evaluate(timestart);
        }

        // A fixed offset per frame, not scaled by deltaTime.
        transform.position += new Vector3(0, 1.8f, 0);
	}
}
