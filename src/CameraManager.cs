using UnityEngine;

/// <summary>
/// A full-screen colour fade on _fadeTarget (a quad before the camera). FadeIn raises the alpha
/// from color.a to alpha over time seconds, holds it hold seconds, then calls CameraFadeOver with
/// FADEIN; FadeOut holds color hold seconds, lowers the alpha to 0 over time seconds, then calls
/// CameraFadeOver with FADEOUT. A new fade replaces the one under way.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public enum EFadeFlag
    {
        FADEIN,
        FADEOUT,
    }

    public delegate void FadeOverHandler(EFadeFlag flag);

    public FadeOverHandler CameraFadeOver;
    public Renderer _fadeTarget;

    private static CameraManager _instance;
    private bool _fading;
    private EFadeFlag _flag;
    private Color _color;
    private float _fromAlpha;
    private float _toAlpha;
    private float _time;
    private float _holdBefore;
    private float _holdAfter;
    private float _elapsed;

    public static CameraManager Instance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void FadeIn(Color color, float time, float alpha, float hold)
    {
        StartFade(EFadeFlag.FADEIN, color, alpha, time, 0, hold);
    }

    public void FadeOut(Color color, float time, float hold)
    {
        StartFade(EFadeFlag.FADEOUT, color, 0, time, hold, 0);
    }

    private void StartFade(EFadeFlag flag, Color color, float toAlpha, float time, float holdBefore, float holdAfter)
    {
        _flag = flag;
        _color = color;
        _fromAlpha = color.a;
        _toAlpha = toAlpha;
        _time = time;
        _holdBefore = holdBefore;
        _holdAfter = holdAfter;
        _elapsed = 0;
        _fading = true;
        _fadeTarget.gameObject.SetActive(true);
        SetAlpha(_fromAlpha);
    }

    void Update()
    {
        if (!_fading)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        float t = _time > 0 ? Mathf.Clamp01((_elapsed - _holdBefore) / _time) : 1;
        SetAlpha(Mathf.Lerp(_fromAlpha, _toAlpha, t));
        if (_elapsed >= _holdBefore + _time + _holdAfter)
        {
            _fading = false;
            if (CameraFadeOver != null)
            {
                CameraFadeOver(_flag);
            }
        }
    }

    private void SetAlpha(float a)
    {
        _color.a = a;
        _fadeTarget.material.color = _color;
    }
}
