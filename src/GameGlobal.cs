using UnityEngine;

/// <summary>
/// State shared between the scenes.
/// </summary>
public static class GameGlobal
{
    public static bool isLosing;
    public static bool isPlayerDied;
    public static string currentSceneName = string.Empty;

    /// <summary>
    /// True until the shop has been opened once (the "FirstOpen" key).
    /// </summary>
    public static bool IsFirstOpen()
    {
        return !PlayerPrefs.HasKey("FirstOpen");
    }
}
