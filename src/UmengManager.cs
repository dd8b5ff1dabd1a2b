/*
 * Keeps one object alive across scene loads and reports session resume, pause and quit to Umeng
 * analytics.
 */
using UnityEngine;

public class UmengManager : MonoBehaviour {
    bool isPause = true;
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
    }
    void OnApplicationPause()
    {
        // Alternates on each pause callback without reading its argument: the first call pauses,
        // the next resumes, and so on.
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
        }
        isPause = !isPause;
    }
    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();

    }
	
}
