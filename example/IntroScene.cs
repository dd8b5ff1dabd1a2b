using UnityEngine;

/// <summary>The intro scene: PlayMovie with the logo sound and its own sound, and UmengManager.</summary>
public static class IntroScene
{
	public static void Build()
	{
		GameObject intro = new GameObject("Intro");
		AudioSource own = intro.AddComponent<AudioSource>();
		own.clip = new AudioClip("intro", 2f);
		own.playOnAwake = false;
		GameObject logo = new GameObject("Logo");
		logo.transform.parent = intro.transform;
		AudioSource logoSound = logo.AddComponent<AudioSource>();
		logoSound.clip = new AudioClip("logo", 1f);
		logoSound.playOnAwake = false;
		intro.AddComponent<PlayMovie>().logo = logoSound;
		new GameObject("Umeng").AddComponent<UmengManager>();
	}
}
