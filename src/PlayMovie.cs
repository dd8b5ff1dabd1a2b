using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Intro screen that plays the logo sound, waits one second, then loads the "Loading" scene.
/// </summary>
public class PlayMovie : MonoBehaviour
{

	public AudioSource logo;
	// Use this for initialization

	void Start ()
	{

		if (GameGlobal.IsFirstOpen ()) {
		}
		// The string form lets StopCoroutine("PlayMovies") stop it.
		StartCoroutine ("PlayMovies");
	}

	IEnumerator PlayMovies ()
	{
		logo.Play ();
		yield return new WaitForSeconds (1f);
		// audio is the AudioSource on this GameObject, so one must be attached.
		audio.Play ();
		if (GameGlobal.IsFirstOpen ()) {
			Application.LoadLevel ("Loading");
		} else {
			Application.LoadLevel ("Loading");
		}

	}


	private IEnumerator Download (WWW www)
	{
        yield return www;  
	}


	/// <summary>
	/// Copies a file from streamingAssets to persistentDataPath only when it is not already there,
	/// once the download is done (run it as a coroutine). Write errors are swallowed.
	/// </summary>
	public IEnumerator CheckDocument (string fname)
	{
		string str = Application.persistentDataPath + "/" + fname;
		
		if (!File.Exists (str)) {
			byte[] result = null;
			string assetPath = Application.streamingAssetsPath + "/" + fname;
			WWW www = new WWW (assetPath);
			yield return StartCoroutine (Download (www));
			result = www.bytes;
			if (result != null) {
				try {
					using (FileStream fs = new FileStream (str, FileMode.Create, FileAccess.Write)) {
						fs.Write (result, 0, result.Length);
					}
				} catch (System.Exception) {
					
				}
			}
		}
	}
}
