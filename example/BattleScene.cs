// The battle level as the engine would load it, built in code with blank art: the player (its
// style from the weapon and gun in hand), camera, pads, HUD, managers, two enemies, a music
// zone, and the prefabs the battle loads through Resources or holds in its fields.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the battle level in a fixed order: prefabs are registered before any scene object exists,
/// then the camera rig, the managers, the player (whose follow target needs the camera), the pad,
/// the HUD, the scene and control managers, two enemies and a boss music zone.
/// </summary>
public static class BattleScene
{
	public static void Build()
	{
		string weaponName, gunName;
		// Both calls fill the out names as well as returning a number. BuildPlayer reads style 1,
		// 2 or 3 as sword, long blade or two hands, and gunType 1 as a short gun.
		int style = ShopData.Instance.GetWeaponTypeInHand(out weaponName);
		int gunType = ShopData.Instance.GetGunTypeInHand(out gunName);
		// A "_left" weapon is registered only for style 3. A gun pair is registered only for a
		// short gun that ShopInit.IsDefaultGun rejects; otherwise null is passed and no Gun/
		// resources are added.
		RegisterPrefabs(weaponName, style == 3, gunType == 1 && !ShopInit.IsDefaultGun(gunName) ? gunName : null);

		// Three nested nodes: CameraPivot at the root, CameraOffset under it at (0, 10, -10), and
		// Camera under the offset at local zero.
		GameObject camera = Node("Camera", Node("CameraOffset", Node("CameraPivot", null), 0, 10, -10));
		// Tilts CameraOffset 45 degrees down. Sitting 10 up and 10 back, the camera then looks at
		// the pivot, since tan 45° = 10 / 10.
		camera.transform.parent.localRotation = Quaternion.Euler(45, 0, 0);
		// Unity's Camera.main looks up the camera by this tag.
		camera.tag = "MainCamera";
		Camera cam = camera.AddComponent<Camera>();
		Node("UIManager", null).AddComponent<UIManager>().uiCamera = cam;
		SoundManager sound = Node("SoundManager", null).AddComponent<SoundManager>();
		string[] music = { "BG1", "BG2", "BG3", "BG4", "Boss" };
		// Labels and clips are matched by index, so music[i] names clip i. All five clips are 120
		// seconds long.
		sound._backgroundMusicList = new BackgroundMusicList { BackgroundMusicLabel = music, BackgroundMusic = Clips(120f, music) };
		CameraManager fader = Node("CameraManager", null).AddComponent<CameraManager>();
		// The fade object sits 1 unit in front of the camera and, as its child, moves with it. It
		// starts inactive.
		fader._fadeTarget = Node("Fade", camera, 0, 0, 1).AddComponent<MeshRenderer>();
		fader._fadeTarget.gameObject.SetActive(false);

		PlayerLogicManager player = BuildPlayer(style, gunType, gunName);
		// Attaches FollowTransform to the pivot, the camera's grandparent, so the whole rig with
		// its fixed offset and tilt moves with the player.
		camera.transform.parent.parent.gameObject.AddComponent<FollowTransform>().target = player.transform;

		GameObject control = Node("Control", null);
		// leftPad sits at local (130, 130) and carries both a UIButton and the Joystick. Its child
		// "leftin" has its own UIButton.
		GameObject leftPad = Node("leftPad", control, 130, 130);
		leftPad.AddComponent<UIButton>();
		Node("leftin", leftPad).AddComponent<UIButton>();
		leftPad.AddComponent<Joystick>();

		GameObject hudObject = Node("NewHUD", null);
		HUD hud = hudObject.AddComponent<HUD>();
		// Level starts at "1"; HP, energy and exp start empty.
		hud.LevelText = Label("Level", hudObject, "1");
		hud.HpText = Label("HP", hudObject, "");
		hud.EnergyText = Label("Energy", hudObject, "");
		hud.ExpText = Label("Exp", hudObject, "");
		hud._hpBarUp = Node("HpBar", hudObject).AddComponent<SimpleSprite>();
		hud._energyBarUp = Node("EnergyBar", hudObject).AddComponent<SimpleSprite>();
		hud._expBarUp = Node("ExpBar", hudObject).AddComponent<SimpleSprite>();

		GameObject manager = Node("SceneManager", null);
		// The money label starts at "0".
		manager.AddComponent<SceneManager>().moneyValue = Label("Money", manager, "0");
		GameObject controlManager = Node("ControlManager", null);
		ControlManager cm = controlManager.AddComponent<ControlManager>();
		// ControlManager gets the Control root, which holds the pad.
		cm.control = control;
		cm.tipText = Label("Tip", controlManager, "");

		// The first weapon tag becomes the enemy's main weapon. Enemy1 at (0, 0, 3) gets a
		// 60-damage "blade" and a 40-damage "xuanyun". Enemy2 at (6, 0, 6) gets "EnemyBullt" and
		// "jiansu", both at 40.
		Enemy("Enemy1", 0, 3, "blade", "xuanyun");
		Enemy("Enemy2", 6, 6, "EnemyBullt", "jiansu");
		// The clip name "Boss" matches the last label registered with SoundManager above. The
		// trigger sphere has radius 2 and sits at z = -10.
		GameObject zone = Node("BossZone", null, 0, 0, -10);
		zone.AddComponent<SphereCollider>().isTrigger = true;
		zone.GetComponent<SphereCollider>().radius = 2;
		zone.AddComponent<SoundTrigger>()._clipName = "Boss";
	}

	/// <summary>
	/// The player prefab of the style in hand, with its fields as the inspector holds them.
	/// </summary>
	static PlayerLogicManager BuildPlayer(int style, int gunType, string gunName)
	{
		GameObject go = Node("Player", null);
		go.tag = "Player";
		// The player uses layer 8 and its blades use layer 12.
		go.layer = 8;
		Animation animation = go.AddComponent<Animation>();
		// Three prefixes times three clips gives nine looping states, for example "longblade_run"
		// or "twohands_skill_1_2m".
		foreach (string prefix in new[] { "", "longblade_", "twohands_" })
			foreach (string clip in new[] { "idle", "run", "skill_1_2m" })
				animation[prefix + clip].wrapMode = WrapMode.Loop;
		go.AddComponent<CharacterController>();
		go.AddComponent<AnimationController>().animationTarget = animation;
		SoundEffect sound = go.AddComponent<SoundEffect>();
		sound.isPlayer = true;
		// Every public field of type AudioClip gets a 1-second clip named after the field. Array
		// fields are not AudioClip, so playerVoice and GunShootSound are set separately below.
		foreach (FieldInfo f in typeof(SoundEffect).GetFields())
			if (f.FieldType == typeof(AudioClip))
				f.SetValue(sound, new AudioClip(f.Name, 1f));
		sound.playerVoice = Clips(1f, "voice1", "voice2", "voice3");
		sound.GunShootSound = Clips(0.3f, "gunshot0", "gunshot1", "gunshot2");

		PlayerLogicManager p = go.AddComponent<PlayerLogicManager>();
		p.ObjectType = IObjectEW.OBJECT_TYPE_EW.OBJ_PLAYER;
		// For styles 1–3 exactly one hand flag is true; any other style leaves all three false.
		// GUNISSHORT and GUNISLONG are always opposites.
		p.HANDSWORD = style == 1;
		p.HANDLONG = style == 2;
		p.HANDDOUBLE = style == 3;
		p.GUNISSHORT = gunType == 1;
		p.GUNISLONG = gunType != 1;
		Node("Dummy01", go);
		// The hands sit at x = ±0.5 and height 1.
		GameObject handR = Node("handR", go, 0.5f, 1, 0), handL = Node("handL", go, -0.5f, 1, 0);
		// RightHand and weaponParent are the same transform.
		p.RightHand = p.weaponParent = handR.transform;
		p._weaponNode = Node("weapon", handR).transform;
		// The player's blade has damage 0, no owner and the "Untagged" tag, unlike the enemy
		// weapons.
		p.blade = Weapon("blade", handR, "Untagged", 0, null).transform;
		p.blade.gameObject.layer = 12;
		if (style == 3) // only the gloves strike with the left hand too
		{
			p.blade2 = Weapon("blade2", handL, "Untagged", 0, null).transform;
			p.blade2.gameObject.layer = 12;
		}
		p.righthandGun = Node("gunR", handR).transform;
		p.lefthandGun = Node("gunL", handL).transform;
		GameObject gun = Node("gun", handR, 0, 0, 0.5f);
		p._gunNode = gun.transform;
		p.gl = Node("gl", gun, -0.2f, 0, 0.5f).transform;
		p.gr = Node("gr", gun, 0.2f, 0, 0.5f).transform;
		// Only a long gun (gunType other than 1) is built here and parented under "gun", and only
		// then is MyGun set. A short gun instead uses the Gun/ pair registered in RegisterPrefabs.
		if (gunType != 1)
		{
			GameObject rifle = Gun(gunName);
			rifle.transform.parent = gun.transform;
			p.MyGun = rifle.GetComponent<OpenFire>();
		}

		// Asset creates each prefab outside the scene, with the listed components already on it.
		p._hurtShield = Asset("Shield", typeof(SpriteText), typeof(AutoUp), typeof(AutoDestroy));
		p._hurtShield.GetComponent<AutoUp>().iscoloCurve = true;
		p._hurtShield.GetComponent<SpriteText>().Text = "Shield";
		p.xuanyun = Asset("xuanyun", typeof(ParticlMove));
		p.xuanyun.GetComponent<ParticlMove>().rotSpeed = new Vector3(0, 360, 0);
		p.jiansuEffect = Asset("jiansuEffect", typeof(ParticlMove));
		p._skill11Effect = Asset("skill11Effect", typeof(ParticlMove));
		p._skill15Effect = Asset("skill15Effect", typeof(ParticlMove));
		p._skill41Effect = Asset("skill41Effect", typeof(ParticlMove));
		p._skill41Effect.GetComponent<ParticlMove>().rotSpeed = new Vector3(0, 720, 0);
		p._levelUP = Asset("levelUP", typeof(ParticlMove), typeof(AutoDestroy));
		p._levelUP.GetComponent<ParticlMove>().moveSpeed = new Vector3(0, 1, 0);
		p._reviveEffect = Asset("reviveEffect", typeof(MeshRenderer), typeof(UVAni), typeof(AutoDestroy));
		p._skill53Effect = Asset("skill53Effect", typeof(MeshRenderer), typeof(UVAni));
		// One shared Material is assigned to both effects after both exist.
		p._reviveEffect.renderer.sharedMaterial = p._skill53Effect.renderer.sharedMaterial = new Material();
		// The laser bullet moves at speed 30 and has a spawnTime of 0.6.
		p._bullt = Bullet("laserBullet", 30, 0.6f);
		p._skill12Effect = Projectile("skill12Effect", typeof(MoveThis));
		p._skill13Effect = Projectile("skill13Effect", typeof(MoveThis), typeof(WaitForTime));
		// skill13's MoveThis starts disabled, and WaitForTime keeps a reference to it in mt.
		p._skill13Effect.GetComponent<MoveThis>().enabled = false;
		p._skill13Effect.GetComponent<WaitForTime>().mt = p._skill13Effect.GetComponent<MoveThis>();
		p._skill14Effect = Projectile("skill14Effect", typeof(MoveThisRepeat));
		p._skill16Effect = Projectile("skill16Effect", typeof(MoveThis));
		p._skill21Effect = Projectile("skill21Effect", typeof(MoveThis));
		// Runs last so it only fills gaps: each public GameObject field still null gets an asset
		// named after the field with leading and trailing underscores trimmed, so a field
		// "_xEffect" gets asset "xEffect". Fields assigned above are kept, and moveJoyLeft stays
		// null.
		foreach (FieldInfo f in typeof(PlayerLogicManager).GetFields())
			if (f.FieldType == typeof(GameObject) && f.GetValue(p) == null && f.Name != "moveJoyLeft")
				f.SetValue(p, Asset(f.Name.Trim('_')));
		return p;
	}

	/// <summary>
	/// What the battle loads through Resources: the pads, the weapon in hand, a handgun's pair,
	/// the pick-up labels, the level-up marks and the Losing screen.
	/// </summary>
	static void RegisterPrefabs(string weaponName, bool pair, string handgun)
	{
		// Thirteen pad names, each registered as "Others/<name>" with a UIButton on it.
		foreach (string pad in new[] { "rightPad11", "rightPad12", "rightPad13", "skillpad11", "skillpad12", "skillpad13",
			"skillpad22", "skillpad23", "skillpad31", "skillpad41", "skillpad51", "skillpad52", "skillpad53" })
			EngineHost.RegisterResource("Others/" + pad, Asset(pad, typeof(UIButton)));
		// The in-hand weapon is registered under its own name. With pair set, a second model
		// "<name>_left" is registered too.
		EngineHost.RegisterResource("Weapon/" + weaponName, Asset(weaponName));
		if (pair)
			EngineHost.RegisterResource("Weapon/" + weaponName + "_left", Asset(weaponName + "_left"));
		if (handgun != null)
		{
			// A handgun is registered twice, once as its own name and once as "<name>_left", each
			// as a full gun from Gun.
			EngineHost.RegisterResource("Gun/" + handgun, Gun(handgun));
			EngineHost.RegisterResource("Gun/" + handgun + "_left", Gun(handgun + "_left"));
		}
		// EXP and Coin both destroy themselves after 1 second. EXP sets iscoloCurve and Coin sets
		// isscalCurve.
		GameObject exp = Asset("EXP", typeof(SpriteText), typeof(AutoUp), typeof(AutoDestroy));
		exp.GetComponent<AutoUp>().iscoloCurve = true;
		exp.GetComponent<AutoDestroy>().DestoryTime = 1f;
		EngineHost.RegisterResource("Others/EXP", exp);
		GameObject coin = Asset("Coin", typeof(UIButton), typeof(AutoUp), typeof(AutoDestroy));
		coin.GetComponent<AutoUp>().isscalCurve = true;
		coin.GetComponent<AutoDestroy>().DestoryTime = 1f;
		EngineHost.RegisterResource("Others/Coin", coin);
		// "LevelUp" and "level_Up" are separate resource keys; only the second has a text.
		EngineHost.RegisterResource("Others/LevelUp", Asset("LevelUp", typeof(LevelAutoUp), typeof(AutoDestroy)));
		GameObject levelUp = Asset("level_Up", typeof(SpriteText), typeof(LevelAutoUp), typeof(AutoDestroy));
		levelUp.GetComponent<SpriteText>().Text = "Level up!";
		EngineHost.RegisterResource("Others/level_Up", levelUp);
		GameObject losing = Asset("Losing", typeof(LosingMenu));
		Label("Title", losing, "You were defeated");
		// Each button is named after the LosingMenu method it invokes, so "Revive" calls Revive.
		foreach (string action in new[] { "Revive", "GiveUp" })
		{
			UIButton button = Node(action, losing).AddComponent<UIButton>();
			button.scriptWithMethodToInvoke = losing.GetComponent<LosingMenu>();
			button.methodToInvoke = action;
		}
		// Registered only after the title and both buttons are attached, so the prefab includes
		// them.
		EngineHost.RegisterResource("Others/Losing", losing);
	}

	/// <summary>
	/// A gun model with its OpenFire: one muzzle, the muzzle flash and pooled bullets (registering
	/// it as a resource makes it a prefab).
	/// </summary>
	static GameObject Gun(string name)
	{
		GameObject go = new GameObject(name, typeof(OpenFire));
		OpenFire gun = go.GetComponent<OpenFire>();
		// The single muzzle and the flash both sit 0.6 in front of the gun's origin.
		gun.Muzzle = new[] { Node("muzzle", go, 0, 0, 0.6f) };
		GameObject flash = Node("fire", go, 0, 0, 0.6f);
		gun.fireParticle = flash.AddComponent<ParticleSystem>();
		gun.fireTrans = flash.transform;
		// The gun's bullet is built with speed 0 and a spawnTime of 1.
		gun.BulletObject = Bullet("bullet", 0, 1);
		return go;
	}

	/// <summary>
	/// Builds a projectile with a Bullt component and sets its BULLTSPEED and spawnTime.
	/// </summary>
	static GameObject Bullet(string name, float speed, float life)
	{
		GameObject go = Projectile(name, typeof(Bullt));
		go.GetComponent<Bullt>().BULLTSPEED = speed;
		go.GetComponent<Bullt>().spawnTime = life;
		return go;
	}

	/// <summary>
	/// An effect that flies and hits: its mover, and a child "hit" Sword the spawner arms.
	/// </summary>
	static GameObject Projectile(string name, params Type[] movers)
	{
		// Only the mover types passed in are present, so each null check below picks which
		// settings apply. Both movers travel at 12 along Z with no Y speed.
		GameObject go = Asset(name, movers);
		if (go.GetComponent<MoveThis>() != null)
		{
			go.GetComponent<MoveThis>().translationSpeedY = 0;
			go.GetComponent<MoveThis>().translationSpeedZ = 12;
		}
		if (go.GetComponent<MoveThisRepeat>() != null)
		{
			go.GetComponent<MoveThisRepeat>().translationSpeedY = 0;
			go.GetComponent<MoveThisRepeat>().translationSpeedZ = 12;
			// MoveThisRepeat also gets a duration of 0.5 and a stop of 0.2.
			go.GetComponent<MoveThisRepeat>().duration = 0.5f;
			go.GetComponent<MoveThisRepeat>().stop = 0.2f;
		}
		// The "hit" child is built with damage 0 and no owner.
		Weapon("hit", go, "Untagged", 0, null);
		EngineHost.MakeAsset(go);
		return go;
	}

	static void Enemy(string name, float x, float z, params string[] weaponTags)
	{
		GameObject go = Node(name, null, x, 0, z);
		go.tag = "Enemy";
		EnemyController enemy = go.AddComponent<EnemyController>();
		enemy.ObjectType = IObjectEW.OBJECT_TYPE_EW.OBJ_ENEMY_SKELETON;
		enemy.animationTarget = go.AddComponent<Animation>();
		foreach (string tag in weaponTags)
		{
			Sword sword = Weapon(tag, go, tag, tag == "blade" ? 60 : 40, enemy);
			// Only the first Sword is stored in enemy.weapon; later ones are just children. With
			// no tags, weapon stays null.
			if (enemy.weapon == null)
				enemy.weapon = sword;
		}
	}

	/// <summary>
	/// Puts a Sword on a new child node, with the tag, damage and owner given.
	/// </summary>
	static Sword Weapon(string name, GameObject parent, string tag, int damage, IObjectEW owner)
	{
		GameObject go = Node(name, parent);
		go.tag = tag;
		Sword sword = go.AddComponent<Sword>();
		sword.ObjectType = IObjectEW.OBJECT_TYPE_EW.OBJ_WEAPON_SWORD;
		sword.Damage = damage;
		sword.Owner = owner;
		return sword;
	}

	/// <summary>
	/// The position is set after parenting, so it is local to the parent; with no parent it is the
	/// world position.
	/// </summary>
	static GameObject Node(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static SpriteText Label(string name, GameObject parent, string text)
	{
		SpriteText label = Node(name, parent).AddComponent<SpriteText>();
		label.Text = text;
		return label;
	}

	/// <summary>
	/// A prefab asset (out of the scene) with the given components.
	/// </summary>
	static GameObject Asset(string name, params Type[] components)
	{
		// This GameObject constructor adds each listed component type in order.
		GameObject go = new GameObject(name, components);
		EngineHost.MakeAsset(go);
		return go;
	}

	static AudioClip[] Clips(float length, params string[] names)
	{
		// Returns one clip per name, in the same order, all of the same length.
		return Array.ConvertAll(names, n => new AudioClip(n, length));
	}
}
