using UnityEngine;

/// <summary>
/// The level's music: BackgroundMusicLabel[i] names the clip BackgroundMusic[i].
/// </summary>
[System.Serializable]
public class BackgroundMusicList
{
    public string[] BackgroundMusicLabel = new string[0];
    public AudioClip[] BackgroundMusic = new AudioClip[0];
}
