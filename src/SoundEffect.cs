/*
 * Maps string keys to clips set in the inspector and plays the chosen clip both as a one-shot at
 * the main camera and through a SoundManager channel, gated by SceneManager's _enableSFX. For the
 * player, Start swaps the shoot clip for the one whose index ShopData supplies. Damage and dying
 * sounds have their own entry points, and the dying voice loops until StopDieing stops its
 * channel.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour
{
	public AudioClip[] playerVoice;
	public AudioClip[] GunShootSound;
	public bool isPlayer;
	public AudioClip _damegeClip;
	public AudioClip _gunDamageClip;
	public AudioClip attack;
	public AudioClip birth;
	public AudioClip die;
	public AudioClip laugh;
	public AudioClip run;
	public AudioClip knock_back;
	public AudioClip audioClip1;
	public AudioClip audioClip2;
	public AudioClip audioClip3;
	public AudioClip audioClip4;
	public AudioClip audioClip5;
	public AudioClip audioClip6;
	//技能
	public AudioClip audioClipSkill1_01;//燕子归巢
	public AudioClip audioClipSkill1_02;//燕子亮剑
	public AudioClip audioClipSkill1_03;//燕子回翔
	public AudioClip audioClipSkill1_04;//燕子弹剑
	public AudioClip audioClipSkill2;
	public AudioClip audioClipSkill2_02;
	public AudioClip audioClipSkill3;
	public AudioClip audioClipSkill3_02;
	public AudioClip audioClipSkill4;
	public AudioClip audioClipSkill5;
	public AudioClip audioClipShootPrepare;//射击预备
	public AudioClip audioClipShoot;//射击开火

	public AudioClip xiangzi;
	public AudioClip dandan;

	public AudioClip dieing;//起身语音
	public AudioClip relive;//元神出壳
	public AudioClip upgrade;//升级

	// Use this for initialization
	void Start ()
	{
		if (isPlayer) {
			int gunSoundid = ShopData.Instance.GetGunShootSoundId ();
			// The ShopData id indexes GunShootSound directly, replacing any shoot clip set in the
			// inspector.
			audioClipShoot = GunShootSound [gunSoundid];

		}
	}

	public void PlaySound (string Name)
	{
		AudioClip clip = null;
		switch (Name) {
		case "shootprepare":
			clip = audioClipShootPrepare;
			break;
		case "shoot":
			clip = audioClipShoot;
			break;
		case "playerVoice":
			// Random.Range with ints excludes the max, so rand1 is 0–99 and 0–20 pass, a 21%
			// chance. The voice index is 0–2, so playerVoice needs at least three clips.
			int rand1 = Random.Range (0, 100);
			if (rand1 <= 20) {
				clip = playerVoice [Random.Range (0, 3)];
			}
		
			break;
		case "playerfinalVoice":
			// Same pick without the chance roll, so a voice always plays when the clips are set.
			clip = playerVoice [Random.Range (0, 3)];
			break;
		case "birth":
			clip = birth;
			break;
		// "bark" and "laugh" share one clip; likewise skill2, skill2_01 and hitground share
		// audioClipSkill2, and the _01 keys of skills 3–5 map to their base clips.
		case "bark":
			clip = laugh;
			break;
		case "relive":
			clip = relive;
			break;
		case "upgrade":
			clip = upgrade;
			break;
		case "laugh":
			clip = laugh;
			break;
		case "knock_back":
			clip = knock_back;
			break;
		case "run":
			clip = run;
			break;
		case "xiangzi":
			clip=xiangzi;
			break;
		case "dandan":
			clip=dandan;
			break;
		case "die":
			clip = die;
			break;
		case "attack":
			clip = attack;
			break;
		case "attack1":
			clip = audioClip1;
			break;
		case "attack2":
			clip = audioClip2;
			break;
		case "attack3":
			clip = audioClip3;
			break;
		case "attack4":
			clip = audioClip4;
			break;
		case "attack5":
			clip = audioClip5;
			break;
		case "attack6":
			clip = audioClip6;
			break;
		case "skill1_01":
			clip = audioClipSkill1_01;
			break;
		case "skill1_02":
			clip = audioClipSkill1_02;
			break;
		case "skill1_03":
			clip = audioClipSkill1_03;
			break;
		case "skill1_04":
			clip = audioClipSkill1_04;
			break;
		case "skill2":
			clip = audioClipSkill2;
			break;
		case "skill2_01":
			clip = audioClipSkill2;
			break;
		case "skill2_02":
			clip = audioClipSkill2_02;
			break;
		case "hitground":
			clip = audioClipSkill2;
			break;
		case "skill3":
			clip = audioClipSkill3;
			break;
		case "skill3_01":
			clip = audioClipSkill3;
			break;
		case "skill3_02":
			clip = audioClipSkill3_02;
			break;
		case "skill4":
			clip = audioClipSkill4;
			break;
		case "skill4_01":
			clip = audioClipSkill4;
			break;
		case "skill5":
			clip = audioClipSkill5;
			break;
		case "skill5_01":
			clip = audioClipSkill5;
			break;
		}	
		// An unknown key or an unset clip leaves clip null, so nothing plays.
		if (clip != null && SceneManager.Instance()._enableSFX) {
			AudioSource.PlayClipAtPoint (clip, Camera.main.transform.position);
			//给燕子回翔添加新的声音类型，使得声音播放形成轮回
			if (clip == audioClipSkill1_03) {

				// The clip loops and is renamed "xunhuan", so SoundManager leaves other looping
				// channels running when it starts, but any later effect without that name stops
				// this loop. The rename stays on the clip object.
				clip.name = "xunhuan";
				SoundManager.Instance.PlaySoundEffect (clip, true);
			} else {
				
				SoundManager.Instance.PlaySoundEffect (clip);
			}
				
		}

	}

	/// <summary>
	/// Chooses the gun or the melee damage clip; an unset clip plays nothing.
	/// </summary>
	public void OnDamage (bool isGunDamage)
	{
		if (SceneManager.Instance()._enableSFX)
		{
			if (isGunDamage)
			{
				if (_gunDamageClip != null)
				{ 
					AudioSource.PlayClipAtPoint(_gunDamageClip, Camera.main.transform.position);
					SoundManager.Instance.PlaySoundEffect(_gunDamageClip);
				}
					
			}
			else
			{
				if (_damegeClip != null)
				{ 
					AudioSource.PlayClipAtPoint(_damegeClip, Camera.main.transform.position);
					SoundManager.Instance.PlaySoundEffect(_damegeClip);
				}
			}
		}
	}

	public void Dieing()
	{
		if ((dieing!= null) && SceneManager.Instance()._enableSFX) {
			AudioSource.PlayClipAtPoint(dieing, Camera.main.transform.position);
			// Loops on a SoundManager channel until StopDieing, or until another effect arrives
			// and stops looping channels.
			SoundManager.Instance.PlaySoundEffect(dieing,true);
		}
	}

	public void StopDieing()
	{
		if ((dieing!= null) && SceneManager.Instance()._enableSFX)
		{ 
			// Stops only SoundManager channels holding the clip, not the camera one-shot, and is
			// skipped while SFX is disabled.
			SoundManager.Instance.StopSFX(dieing);
		}
	}



}
