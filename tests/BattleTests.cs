/*
 * Drives the game's battle scene through the test host's text commands and checks what it prints
 * and what `inspect` reports. Each test starts with TestHost.Run and adds further commands with
 * TestHost.More. The commands load the scene, set prefs, press, release or tap pads, touch and
 * lift, step frames, send messages to objects and report hits between objects. Results come back
 * as printed lines (from `show`, `prefs` and the "[sound]" log), as fields parsed from `inspect`,
 * and as positions and counts of scene objects. The helpers at the top turn those outputs into
 * values the assertions can compare.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The battle through the example's battle scene, and the rules it rests on.</summary>
public class BattleTests
{
	/// <summary>The last value printed for a field by `inspect path`.</summary>
	static string Field(string path, string field)
	{
		// With Multiline, ^ and $ match at each line of the dump, so a line "name = value" yields
		// its value. The last match wins, and with no match m[m.Count - 1] throws
		// ArgumentOutOfRangeException.
		MatchCollection m = Regex.Matches(TestHost.More("inspect " + path), "^" + field + " = (.*)$", RegexOptions.Multiline);
		return m[m.Count - 1].Groups[1].Value;
	}

	/// <summary>
	/// Joins the player's state and action, as in "STATE_ATTACK ACTION_ATTACK_0", so one assertion
	/// checks both.
	/// </summary>
	static string State() { return Field("Player", "playerState") + " " + Field("Player", "playerAction"); }

	static Vector3 Pos(string path) { return GameObject.Find(path).transform.position; }

	/// <summary>
	/// Names must match exactly, and inactive objects are counted too: the rifle test counts two
	/// bullet clones while only one of them is active.
	/// </summary>
	static int Count(string name) { return EngineHost.SceneObjects.Count(o => o.name == name); }

	/// <summary>
	/// The part is escaped, so it is matched literally, and overlapping occurrences count once.
	/// </summary>
	static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

	/// <summary>A battle with the crystal bought and equipped (the save's lists).</summary>
	static void WithCrystal(string id)
	{
		// Run() with no commands starts the session, the crystal lists are written next, and only
		// then is the scene loaded, so the lists are in place when the battle starts.
		TestHost.Run();
		PlayerPrefs.SetString("MyCrystals", id);
		PlayerPrefs.SetString("CrystalsOn", id);
		TestHost.More("scene battle");
	}

	static string[] Repeat(string command, int times) { return Enumerable.Repeat(command, times).ToArray(); }

	[Fact]
	public void BattleStartsWithTheSwordPadsTheHudAndTheStats()
	{
		// With no weapon pref the battle opens at level 1 with 500 HP, 100 energy, no money and
		// the sword's pads (those ending in 1); the joystick pad stays hidden until a touch.
		string s = TestHost.Run("scene battle", "show");
		foreach (string line in new[] { "NewHUD/Level: 1", "NewHUD/HP: 500/500", "NewHUD/Energy: 100/100", "NewHUD/Exp: 0%",
			"SceneManager/Money: 0", "Control/rightPad11(Clone): NORMAL", "Control/skillpad11(Clone): NORMAL",
			"Control/skillpad31(Clone): NORMAL", "Control/skillpad41(Clone): NORMAL", "Control/skillpad51(Clone): NORMAL",
			"Control/leftPad: NORMAL hidden" })
			Assert.Contains(line, s);
		Assert.Equal("30", Field("Player", "_playerDamage"));
		Assert.Equal("WEAPON_1(Clone)", Field("Player", "_weaponNode"));
		Assert.Equal("STATE_IDLE ACTION_IDLE", State());
	}

	[Fact]
	public void TheLongBladeInHandGivesItsPadsAndStartsItsComboFromIdle()
	{
		// WeaponInHand 3 swaps in the pads ending in 2 for the right pad and skill pads 1, 2 and
		// 5, keeps skillpad31 and drops skillpad41.
		string s = TestHost.Run("pref WeaponInHand 3", "scene battle", "show");
		foreach (string pad in new[] { "rightPad12", "skillpad12", "skillpad22", "skillpad31", "skillpad52" })
			Assert.Contains("Control/" + pad + "(Clone): NORMAL", s);
		Assert.DoesNotContain("skillpad41", s);
		// One frame after the press the long blade's first combo step runs, under STATE_ATTACK_L
		// rather than the sword's STATE_ATTACK, and no second blade exists.
		TestHost.More("press rightPad12(Clone)", "frames 1");
		Assert.Equal("STATE_ATTACK_L ACTION_ATTACK_0", State());
		Assert.Equal("null", Field("Player", "blade2"));
	}

	[Fact]
	public void OnlyTheGlovesStrikeWithTheLeftHandToo()
	{
		TestHost.Run("pref WeaponInHand 2", "scene battle", "press rightPad13(Clone)", "frames 1", "send Player StartAttack aa",
			"hit Enemy1 Player/handR/blade", "hit Enemy1 Player/handL/blade2");
		// Enemy1 starts at 300, since one sword hit of 30 leaves it at 270 in the combo test. So
		// the two glove hits, right hand then left, took 56 together.
		Assert.Equal("244", Field("Enemy1", "HitPoint"));
	}

	[Fact]
	public void TheJoystickAppearsUnderTheFingerAndThePlayerRunsAndTurns()
	{
		// The touch at (200, 120) makes the joystick appear there, and moving the finger to (300,
		// 120) is a drag straight to the right.
		Assert.Contains("Control/leftPad: NORMAL\n", TestHost.Run("scene battle", "touch 200 120", "frames 1", "show"));
		TestHost.More("touch 300 120", "frames 30");
		Assert.Equal("STATE_RUN ACTION_RUN", State());
		// Running right changes only x, and a yaw of 90 degrees faces +x, because Quaternion.Euler
		// turns +z onto +x by rotating 90 degrees about y.
		Assert.InRange(Pos("Player").x, 4.5f, 5f);
		Assert.Equal(0f, Pos("Player").z, 3);
		Assert.Equal(90f, GameObject.Find("Player").transform.eulerAngles.y, 1);
		// Lifting the finger hides the joystick again, and the player is back to idle within two
		// frames.
		Assert.Contains("Control/leftPad: NORMAL hidden", TestHost.More("lift", "frames 2", "show"));
		Assert.Equal("STATE_IDLE ACTION_IDLE", State());
	}

	[Fact]
	public void TheAttackPadRunsTheComboAndTheBladeHitsOnlyInItsWindow()
	{
		TestHost.Run("scene battle", "press rightPad11(Clone)", "frames 1");
		// One frame after the press the first combo step runs; 31 more frames with the pad held
		// move it to the second step.
		Assert.Equal("STATE_ATTACK ACTION_ATTACK_0", State());
		TestHost.More("frames 31");
		Assert.Equal("STATE_ATTACK ACTION_ATTACK_1", State());
		// StartAttack opens the blade's hit window, so the hit costs Enemy1 the sword's 30 (300 to
		// 270), plays the damage sound and leaves one attack effect.
		string hit = TestHost.More("send Player StartAttack aa", "hit Enemy1 Player/handR/blade");
		Assert.Contains("[sound] play _damegeClip", hit);
		Assert.Equal("270", Field("Enemy1", "HitPoint"));
		Assert.Equal(5f, Pos("Enemy1").z, 3);
		Assert.Equal(1, Count("attack1_Effect(Clone)"));
		// After StopAttack the same hit changes nothing, and 70 frames after the release the
		// player is idle.
		TestHost.More("send Player StopAttack A", "hit Enemy1 Player/handR/blade", "release rightPad11(Clone)", "frames 70");
		Assert.Equal("270", Field("Enemy1", "HitPoint"));
		Assert.Equal("STATE_IDLE ACTION_IDLE", State());
	}

	[Fact]
	public void TheSwordComboHasSixStepsThenWraps()
	{
		TestHost.Run("scene battle", "press rightPad11(Clone)", "frames 1");
		string steps = Field("Player", "playerAction");
		// Samples the action each frame for 240 frames. An action is appended only when it differs
		// from the last one recorded and the state is still STATE_ATTACK, so each step shows once,
		// in order, until the combo wraps back to ACTION_ATTACK_0.
		for (int i = 0; i < 240; i++)
		{
			TestHost.More("frames 1");
			string action = Field("Player", "playerAction");
			if (!steps.EndsWith(action) && Field("Player", "playerState") == "STATE_ATTACK")
				steps += " " + action;
		}
		Assert.StartsWith("ACTION_ATTACK_0 ACTION_ATTACK_1 ACTION_ATTACK_2 ACTION_ATTACK_3 ACTION_ATTACK_4 ACTION_ATTACK_5 ACTION_ATTACK_0", steps);
	}

	[Fact]
	public void ASkillSpendsEnergyHitsAroundThePlayerAndCoolsDown()
	{
		string s = TestHost.Run("scene battle", "tap skillpad41(Clone)", "frames 1", "show");
		// Skill 4 costs 40 energy (100 to 60) and disables its pad.
		Assert.Contains("NewHUD/Energy: 60/100", s);
		Assert.Contains("Control/skillpad41(Clone): DISABLED", s);
		Assert.Equal("STATE_ATTACK_SKILL ACTION_SKILL_4", State());
		// StartSkill skill41 delivers the hit: Enemy1 drops 120 (300 to 180), while Enemy2 stays
		// at 300.
		TestHost.More("send Player StartSkill skill41");
		Assert.Equal("180", Field("Enemy1", "HitPoint"));
		Assert.Equal("300", Field("Enemy2", "HitPoint"));
		// 31 frames later the skill's second stage runs.
		TestHost.More("frames 31");
		Assert.Equal("STATE_ATTACK_SKILL ACTION_SKILL_42", State());
		// The pad is still disabled 232 frames after the tap (1 + 31 + 200) and is enabled again
		// by 272, so the cooldown ends between the two.
		Assert.Contains("Control/skillpad41(Clone): DISABLED", TestHost.More("frames 200", "show"));
		Assert.Contains("Control/skillpad41(Clone): NORMAL", TestHost.More("frames 40", "show"));
		// A sword hit afterwards takes the usual 30 (180 to 150).
		TestHost.More("send Player StartAttack aa", "hit Enemy1 Player/handR/blade");
		Assert.Equal("150", Field("Enemy1", "HitPoint"));
	}

	[Fact]
	public void TheChargeSkillFiresTheLevelReachedWhenLetGo()
	{
		TestHost.Run("scene battle", "press skillpad11(Clone)", "frames 35");
		// Holding the pad for 35 frames keeps the skill in its charge phase; letting go fires
		// charge level 1 and disables the pad.
		Assert.Equal("STATE_ATTACK_SKILL ACTION_SKILL_1M", State());
		Assert.Equal("True", Field("ControlManager", "isInCharge"));
		TestHost.More("release skillpad11(Clone)", "frames 1");
		Assert.Equal("STATE_ATTACK_SKILL ACTION_SKILL_1_1N1", State());
		Assert.Equal("False", Field("ControlManager", "isInCharge"));
		Assert.Contains("Control/skillpad11(Clone): DISABLED", TestHost.More("show"));
		// Held for 100 frames, the release fires level 2 instead.
		TestHost.Run("scene battle", "press skillpad11(Clone)", "frames 100", "release skillpad11(Clone)", "frames 1");
		Assert.Equal("STATE_ATTACK_SKILL ACTION_SKILL_1_2N", State());
		// A tap with no hold still fires level 1 once its 32 frames pass.
		TestHost.Run("scene battle", "tap skillpad11(Clone)", "frames 32");
		Assert.Equal("STATE_ATTACK_SKILL ACTION_SKILL_1_1N1", State());
	}

	[Fact]
	public void TheEnergyCrystalDiscountsSkillCostsAndLowEnergyShowsItsTip()
	{
		WithCrystal("3");
		// Crystal 3 cuts each cost by a fifth. Skill 4's 40 (100 to 60 in the skill test) becomes
		// 32, so skill 1 at 24 and skill 5 at 48 correspond to 30 and 60.
		Assert.Equal(new[] { "24", "32", "48" }, new[] { "SKILL1ENGRY", "SKILL4ENGRY", "SKILL5ENGRY" }.Select(f => Field("Player", f)));
		// 100 − 48 − 32 = 20 energy remains, which is low enough to show the tip.
		string s = TestHost.More("tap skillpad51(Clone)", "frames 130", "tap skillpad41(Clone)", "frames 1", "show");
		Assert.Contains("NewHUD/Energy: 20/100", s);
		Assert.Contains("ControlManager/Tip: Energy is low", s);
	}

	[Fact]
	public void HoldingTheGunButtonFiresTheLaserPistolsRightThenLeft()
	{
		string s = TestHost.Run("scene battle", "press skillpad31(Clone)", "frames 15");
		// After the pad is held 15 frames, one laser bullet exists at x 0.7, the right hand; 6
		// frames later there is a second.
		Assert.Equal(1, Count("Bullts"));
		Assert.Equal(0.7f, Pos("Bullts").x, 3);
		s += TestHost.More("frames 6");
		Assert.Equal(2, Count("Bullts"));
		// After 9 more frames, the release and 40 more frames, there are three bullets in all and
		// five gunshot sounds across the whole output, and the player is idle.
		s += TestHost.More("frames 9", "release skillpad31(Clone)", "frames 40");
		Assert.Equal(3, Count("Bullts"));
		Assert.Equal(5, Count(s, "[sound] play gunshot0"));
		Assert.Equal("STATE_IDLE ACTION_IDLE", State());
	}

	[Fact]
	public void RifleBulletsArePooledAndHitEnemies()
	{
		// With gun 3 owned and in hand, two fire events after 30 frames of holding leave two
		// bullet clones.
		TestHost.Run("pref MyGuns 1,3", "pref GunInHand 3", "scene battle", "press skillpad31(Clone)", "frames 30",
			"send Player StartSkill fire", "frames 3", "send Player StartSkill fire");
		Assert.Equal("STATE_SHOOT ACTION_SHOOT_START", State());
		Assert.Equal(2, Count("bullet(Clone)"));
		// A hit through the bullet's hit child costs Enemy2 20 (300 to 280) and plays the
		// gun-damage sound.
		Assert.Contains("[sound] play _gunDamageClip", TestHost.More("hit Enemy2 bullet(Clone)/hit"));
		Assert.Equal("280", Field("Enemy2", "HitPoint"));
		// A third shot adds no clone: two remain and only one is active, so the shot used one of
		// the existing clones.
		TestHost.More("frames 30", "send Player StartSkill fire");
		Assert.Equal(2, Count("bullet(Clone)"));
		Assert.Equal(1, EngineHost.SceneObjects.Count(o => o.name == "bullet(Clone)" && o.activeSelf));
	}

	[Fact]
	public void DualPistolsFireFromBothHands()
	{
		// Gun 2 fills both MyGun and MyLeftGun, and 30 frames of holding leave three bullet
		// clones.
		TestHost.Run("pref MyGuns 1,2", "pref GunInHand 2", "scene battle", "press skillpad31(Clone)", "frames 30");
		Assert.Equal("GUN_2", Field("Player", "MyGun"));
		Assert.Equal("GUN_2", Field("Player", "MyLeftGun"));
		Assert.Equal(3, Count("bullet(Clone)"));
	}

	[Fact]
	public void EnemyBladesHurtOnlyInASwingBulletsAlwaysAndAStunPasses()
	{
		// A blade hit outside a swing does nothing. After Attack, two blade hits cost 60 together,
		// and a bullet costs 40 more.
		Assert.Contains("NewHUD/HP: 500/500", TestHost.Run("scene battle", "hit Player Enemy1/blade", "show"));
		Assert.Contains("NewHUD/HP: 440/500", TestHost.More("send Enemy1 Attack", "hit Player Enemy1/blade", "hit Player Enemy1/blade", "show"));
		Assert.Contains("NewHUD/HP: 400/500", TestHost.More("hit Player Enemy2/EnemyBullt", "show"));
		// After 70 frames a stun hit stuns the player, who is idle again 31 frames later.
		TestHost.More("frames 70", "send Enemy1 Attack", "hit Player Enemy1/xuanyun");
		Assert.Equal("STATE_XUANYUN ACTION_XUANYUN", State());
		TestHost.More("frames 31");
		Assert.Equal("STATE_IDLE ACTION_IDLE", State());
	}

	[Fact]
	public void ASlowingHitHalvesTheSpeedForFiveSeconds()
	{
		// The slowing hit halves speed 5 to 2.5 and shows its effect; 155 more frames restore 5
		// and remove the effect.
		TestHost.Run("scene battle", "hit Player Enemy2/jiansu", "frames 1");
		Assert.Equal("2.5", Field("Player", "speed"));
		Assert.Equal(1, Count("jiansuEffect(Clone)"));
		TestHost.More("frames 155");
		Assert.Equal("5", Field("Player", "speed"));
		Assert.Equal(0, Count("jiansuEffect(Clone)"));
	}

	[Fact]
	public void ABombHurtsThePlayer()
	{
		// An 80-point bomb takes HP from 500 to 420.
		Assert.Contains("NewHUD/HP: 420/500", TestHost.Run("scene battle", "send Player RegDamage 80 bomb", "frames 1", "show"));
	}

	[Fact]
	public void TheShieldTakesHitsAndItsOverflowReachesHealth()
	{
		// With the gloves, tapping skill 13 and sending its dskill11 stage raises the shield.
		TestHost.Run("pref WeaponInHand 2", "scene battle", "tap skillpad13(Clone)", "frames 1", "send Player StartSkill dskill11");
		// Twelve bullets of 40 (480 in all) leave HP at 500. The thirteenth brings the total to
		// 520: the shield absorbs 500 in all, and the 20 beyond that reach health (480) and end
		// the shield.
		Assert.Contains("NewHUD/HP: 500/500", TestHost.More(Repeat("hit Player Enemy2/EnemyBullt", 12).Append("show").ToArray()));
		Assert.Contains("NewHUD/HP: 480/500", TestHost.More("hit Player Enemy2/EnemyBullt", "frames 1", "show"));
		Assert.Equal("null", Field("Player", "Shield"));
	}

	[Fact]
	public void LowHealthStartsTheDyingLoopAndTheTipAndRecoveryStopsIt()
	{
		WithCrystal("1");
		// Ten bullets of 40 take HP from 500 to 100, which plays the dying sound twice and shows
		// the low-health tip.
		string s = TestHost.More(Repeat("hit Player Enemy2/EnemyBullt", 10).Append("show").ToArray());
		Assert.Equal(2, Count(s, "[sound] play dieing"));
		Assert.Contains("ControlManager/Tip: Health is low", s);
		// Over 400 frames the life crystal restores 26 HP (100 to 126), and the dying loop stops.
		s = TestHost.More("frames 400", "show");
		Assert.Contains("[sound] stop dieing", s);
		Assert.Contains("NewHUD/HP: 126/500", s);
	}

	[Fact]
	public void TheLifeAndEnergyCrystalsTogetherBothRecover()
	{
		WithCrystal("1,2");
		// With crystals 1 and 2, a 100-point bomb and skill 4's 40 energy leave 400 HP and 60
		// energy; 65 frames later 4 HP and 10 energy have come back.
		Assert.Contains("NewHUD/HP: 400/500", TestHost.More("send Player RegDamage 100 bomb", "tap skillpad41(Clone)", "show"));
		string s = TestHost.More("frames 65", "show");
		Assert.Contains("NewHUD/HP: 404/500", s);
		Assert.Contains("NewHUD/Energy: 70/100", s);
	}

	[Fact]
	public void DeathShowsTheLosingScreenOnceAndReviveRestoresAndHitsAround()
	{
		// Skill 4 is tapped first, then 13 bullets of 40 (520) exceed the 500 HP.
		TestHost.Run(new[] { "scene battle", "tap skillpad41(Clone)" }.Concat(Repeat("hit Player Enemy2/EnemyBullt", 13)).Append("frames 1").ToArray());
		Assert.Equal("STATE_DIE ACTION_DIE", State());
		// Two hasdead events still give one losing screen and a death count of 1.
		TestHost.More("send Player StartSkill hasdead", "send Player StartSkill hasdead");
		Assert.Equal(1, Count("Losing(Clone)"));
		Assert.Equal("1", Field("Player", "deadCounter"));
		// Revive refills HP and energy and removes the losing screen. Within 30 frames its hit
		// takes Enemy1 from 300 to 270, and skill 4's pad, tapped before death, is enabled again.
		string s = TestHost.More("tap Losing(Clone)/Revive", "frames 1", "show");
		Assert.Contains("NewHUD/HP: 500/500", s);
		Assert.Contains("NewHUD/Energy: 100/100", s);
		Assert.DoesNotContain("Losing", s);
		TestHost.More("frames 30");
		Assert.Equal("270", Field("Enemy1", "HitPoint"));
		Assert.Equal("STATE_IDLE ACTION_IDLE", State());
		Assert.Contains("Control/skillpad41(Clone): NORMAL", TestHost.More("show"));
	}

	[Fact]
	public void DyingWithTheGunButtonHeldStillDies()
	{
		// 600 bomb damage exceeds 500 HP while the gun pad is held; releasing and pressing the gun
		// pad again leaves the player dead.
		TestHost.Run("scene battle", "press skillpad31(Clone)", "frames 20", "send Player RegDamage 600 bomb", "frames 2");
		Assert.Equal("STATE_DIE ACTION_DIE", State());
		TestHost.More("release skillpad31(Clone)", "press skillpad31(Clone)", "frames 1");
		Assert.Equal("STATE_DIE ACTION_DIE", State());
	}

	[Fact]
	public void PickUpsFillTheExpBarLevelUpAndBankCoins()
	{
		// 60 + 70 = 130 exp passes level 1's 100 and leaves 30, which the bar shows as 15% of
		// level 2's 200. The HP and energy maxima rise to 550 and 110. The 150 coins show as this
		// battle's money, while the saved Coin reaches 1150.
		string s = TestHost.Run("scene battle", "send Player UsePropertyExp 60", "send Player UsePropertyExp 70", "send Player UsePropertyMoney 150", "show", "prefs");
		foreach (string line in new[] { "[sound] play upgrade", "NewHUD/Level: 2", "NewHUD/HP: 550/550", "NewHUD/Energy: 110/110", "NewHUD/Exp: 15%",
			"level_Up(Clone): Level up!", "EXP(Clone): +70Exp", "EXP(Clone): +150", "SceneManager/Money: 150", "Level = 2", "Exp = 30", "Coin = 1150" })
			Assert.Contains(line, s);
	}

	[Fact]
	public void ExpPastTwoLevelsRisesOneLevelPerAddition()
	{
		// 350 exp raises only one level: 100 is spent, 250 stays and the bar shows full. The next
		// addition, even of 0, raises another level and spends 200, leaving 50.
		string full = TestHost.Run("scene battle", "send Player UsePropertyExp 350", "show");
		Assert.Contains("NewHUD/Level: 2", full);
		Assert.Contains("NewHUD/Exp: 100%", full);
		Assert.Equal("250", Field("Player", "_expPoint"));
		string s = TestHost.More("send Player UsePropertyExp 0", "show");
		Assert.Contains("NewHUD/Level: 3", s);
		Assert.Equal("50", Field("Player", "_expPoint"));
	}

	[Fact]
	public void TheLevelsMusicPlaysAndTheZoneSwitchesIt()
	{
		// Scene 2 plays BG2. A downward drag held for 90 frames reaches the zone that stops BG2
		// before Boss plays, and with Music 0 nothing plays at all.
		string s = TestHost.Run("pref Scene 2", "scene battle", "frames 30");
		Assert.Contains("[sound] play BG2", s);
		s = TestHost.More("touch 200 120", "frames 1", "touch 200 20", "frames 90");
		Assert.True(s.IndexOf("[sound] stop BG2") < s.IndexOf("[sound] play Boss"));
		Assert.DoesNotContain("[sound] play", TestHost.Run("pref Scene 2", "pref Music 0", "scene battle", "frames 30"));
	}

	[Fact]
	public void SoundEffectsPlayByNameThroughFourChannelsUnlessSoundIsOff()
	{
		// Four effects play without stopping anything, audioClip1 among them twice; a fifth stops
		// audioClip1. Sending skill1_03 a second time plays xunhuan once in that call's output,
		// and with Sound 0 no sound line appears.
		string s = TestHost.Run("scene battle", "send Player StartPlaySFX attack1", "send Player StartPlaySFX attack2",
			"send Player StartPlaySFX attack3", "send Player StartPlaySFX skill4");
		Assert.Equal(2, Count(s, "[sound] play audioClip1"));
		Assert.DoesNotContain("[sound] stop", s);
		Assert.Contains("[sound] stop audioClip1", TestHost.More("send Player StartPlaySFX skill5"));
		TestHost.More("send Player StartPlaySFX skill1_03");
		Assert.Equal(1, Count(TestHost.More("send Player StartPlaySFX skill1_03"), "[sound] play xunhuan"));
		TestHost.Run("pref Sound 0", "scene battle");
		Assert.DoesNotContain("[sound]", TestHost.More("send Player StartPlaySFX attack1"));
	}

	[Fact]
	public void EffectMoversMoveTheirEffects()
	{
		// 130 exp raises the level, so the level-up effects appear alongside the skill effects,
		// and all are checked 15 frames later.
		TestHost.Run("scene battle", "send Player UsePropertyExp 130", "send Player StartSkill skill12", "send Player StartSkill skill13",
			"send Player StartSkill skill14", "send Player StartSkill xuanyun", "send Player StartSkill lskill53", "frames 15");
		// Expected values are written as start plus frames times step: EXP(Clone) rises 1.8 a
		// frame from 60 for 15 frames (87), and level_Up(Clone) rises 2 a frame from 66 for 3
		// frames (72).
		Assert.Equal(60 + 15 * 1.8f, Pos("EXP(Clone)").y, 2);
		Assert.Equal(66 + 3 * 2f, Pos("level_Up(Clone)").y, 2);
		Assert.Equal(0.5f, Pos("levelUP(Clone)").y, 2);
		Assert.Equal(6f, Pos("skill12Effect(Clone)").z, 2);
		Assert.InRange(Pos("skill13Effect(Clone)").z, 3f, 3.7f);
		Assert.Equal(6f, Pos("skill14Effect(Clone)").z, 2);
		Assert.Equal(180f, GameObject.Find("xuanyun(Clone)").transform.eulerAngles.y, 1);
		Assert.Equal(new Vector2(1, 1), GameObject.Find("skill53Effect(Clone)").renderer.material.mainTextureOffset);
		TestHost.More("frames 10");
		// Ten frames later skill14Effect has moved from 6 to 1.6, and six frames after that
		// EXP(Clone) is gone.
		Assert.Equal(1.6f, Pos("skill14Effect(Clone)").z, 2);
		TestHost.More("frames 6");
		Assert.Equal(0, Count("EXP(Clone)"));
	}
}
