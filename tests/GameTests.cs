/*
 * Each test builds one level with LevelScene.Build, drives it with text commands through
 * scene.Run, and checks transforms, PlayerPrefs, static counters and the console output gathered
 * in log. Parallel runs are turned off for the assembly because the tests share static state:
 * PlayerPrefs, Console.Out, GameController and UIInputs fields, and OpenIAB.payForTest. AimAt
 * turns a bearing into a horizontal drag. StrikeUntil repeats paced presses. KillAll combines the
 * two to clear every enemy before a goal is checked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using OnePF;
using TorlaRa;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test builds a level as the start does and plays it by the start's commands.
public class GameTests
{
	/// <summary>
	/// xUnit creates a new class instance per test, so each test gets an empty writer. Count and
	/// log.ToString() then see only that test's console output.
	/// </summary>
	readonly StringWriter log = new StringWriter ();

	public GameTests ()
	{
		// Clears the saved settings so that an unset sound, music or zoom preference reads as 0.
		// Values left by an earlier test cannot change this test's start.
		PlayerPrefs.DeleteAll ();
		Console.SetOut (log);
	}

	/// <summary>
	/// Counts the non-overlapping matches of the literal text, so two "Player plays click" lines
	/// give 2.
	/// </summary>
	int Count (string line)
	{
		// Escape keeps characters such as the parentheses in "Enemy(Clone)" from being read as
		// regex groups.
		return Regex.Matches (log.ToString (), Regex.Escape (line)).Count;
	}

	static EnemyHandler[] Enemies ()
	{
		// Tests index this array by spawn order. Index 2 is the middle enemy the start aims at,
		// and LevelStartPlacesPlayerAndEnemies checks that order.
		return UnityEngine.Object.FindObjectsOfType<EnemyHandler> ();
	}

	static bool Green (LevelScene scene)
	{
		// This is an exact colour match, so any colour other than Color.green counts as not over a
		// target.
		return scene.crossAir.renderer.material.color.Equals (Color.green);
	}

	static void Near (Vector3 expected, Vector3 actual)
	{
		// The tolerance is a distance of 0.01. The message prints both vectors when the assertion
		// fails.
		Assert.True (Vector3.Distance (expected, actual) < 0.01f, expected + " != " + actual);
	}

	/// <summary>
	/// Drags the view level toward a point.
	/// </summary>
	static void AimAt (LevelScene scene, Vector3 point)
	{
		// Only the x and z parts are used below, so the point's height does not matter.
		Vector3 way = point - scene.player.transform.position;
		// Maps the stored yaw from 0..360 to -180..180. For example, 350 gives (530 % 360) - 180 =
		// -10, so the turn below takes the short way.
		float yaw = (scene.player.transform.localEulerAngles.y + 180) % 360 - 180;
		// The bearing from +z toward +x minus the current yaw, scaled on the rule that a drag of
		// Screen.dpi pixels turns the view 75 degrees. A point at +x with yaw 0 needs 90 / 75 =
		// 1.2 dpi pixels.
		float pixels = (MathF.Atan2 (way.x, way.z) * Mathf.Rad2Deg - yaw) / 75 * Screen.dpi;
		// The invariant culture keeps a decimal point in the number whatever the machine's locale
		// is. A vertical drag of 0 leaves the pitch as it is.
		scene.Run ("look " + pixels.ToString (CultureInfo.InvariantCulture) + " 0");
	}

	static void StrikeUntil (LevelScene scene, Func<bool> done)
	{
		// At most six presses. Each one waits 0.35 s so the fire rate allows a shot, and six
		// presses are enough to get past a reload press that fires nothing. done is checked before
		// every press.
		for (int press = 0; press < 6 && !done (); press++) {
			scene.Run ("wait 0.35");
			scene.Run ("strike");
		}
	}

	static void KillAll (LevelScene scene)
	{
		// The enemy list is taken once, so enemies removed after dying do not disturb the loop.
		foreach (EnemyHandler enemy in Enemies ()) {
			AimAt (scene, enemy.transform.position);
			StrikeUntil (scene, () => enemy.enemyState == EnemyState.Death);
		}
		// The level target appears only once the kills are done.
		Assert.True (scene.levelTarget.activeSelf);
	}

	[Fact]
	public void LevelStartPlacesPlayerAndEnemies ()
	{
		PlayerPrefs.SetInt (Constants.PLAYER_PREF_MUSIC, 1);
		PlayerPrefs.SetInt ("Player Score", 7);
		LevelScene scene = LevelScene.Build (2);
		// With no saved score, zoom or music, the start sets ZoomView to 1, resets "Player Score"
		// from 7 to 0 and plays music because its preference is 1.
		Assert.Equal (LevelScene.LevelOrigin (2), scene.player.transform.position);
		EnemyHandler[] enemies = Enemies ();
		Assert.Equal (5, enemies.Length);
		for (int i = 0; i < 5; i++) {
			// Enemies spread along x and step back in z. i = 0 sits at (-20, 0, 25) and i = 4 at
			// (20, 0, 33), each facing yaw 170.
			Assert.Equal (LevelScene.LevelOrigin (2) + new Vector3 (-20 + 10 * i, 0, 25 + 2 * i), enemies [i].transform.position);
			Assert.Equal (170, enemies [i].transform.rotation.eulerAngles.y, 1);
		}
		Assert.Contains ("GameController plays music", log.ToString ());
		Assert.Equal (1, PlayerPrefs.GetInt ("ZoomView"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Player Score"));
	}

	[Fact]
	public void LevelStartKeepsMusicOffAndASavedZoomView ()
	{
		// A saved ZoomView of 0 survives the start. The music preference is unset, so it reads 0
		// and no music plays.
		PlayerPrefs.SetInt ("ZoomView", 0);
		LevelScene.Build (1);
		Assert.DoesNotContain ("GameController plays music", log.ToString ());
		Assert.Equal (0, PlayerPrefs.GetInt ("ZoomView"));
	}

	[Fact]
	public void ZoomEasesTheViewInAndOut ()
	{
		LevelScene scene = LevelScene.Build (1);
		scene.Run ("wait 1");
		scene.Run ("zoom");
		// Right after the command the field of view is between 40 and 49. One second later it has
		// settled at 10, and a second zoom brings it back to 50.
		Assert.InRange (Camera.main.fieldOfView, 40, 49);
		scene.Run ("wait 1");
		Assert.Equal (10, Camera.main.fieldOfView, 1);
		scene.Run ("zoom");
		scene.Run ("wait 1");
		Assert.Equal (50, Camera.main.fieldOfView, 1);
	}

	[Fact]
	public void DragTurnsViewAndGunWithinLimits ()
	{
		LevelScene scene = LevelScene.Build (1);
		// 80 pixels across turn the yaw 37.5 degrees. 32 pixels up tip the view 15 degrees (x =
		// 345) and turn the gun by 32 * 0.3 = 9.6 degrees.
		scene.Run ("look 80 32");
		Assert.Equal (37.5, scene.player.transform.localEulerAngles.y, 1);
		Assert.Equal (345, scene.player.transform.localEulerAngles.x, 1);
		Assert.Equal (360 - 32 * 0.3, scene.gun.transform.localEulerAngles.y, 1);
		// An oversized drag clamps yaw at 90, pitch at -60 (300) and the gun at -60 (300).
		scene.Run ("look 1000 1000");
		Assert.Equal (90, scene.player.transform.localEulerAngles.y, 1);
		Assert.Equal (300, scene.player.transform.localEulerAngles.x, 1);
		Assert.Equal (300, scene.gun.transform.localEulerAngles.y, 1);
	}

	[Fact]
	public void CrosshairIsGreenOverEnemyBodyOrHeadAndRedAtSky ()
	{
		LevelScene scene = LevelScene.Build (1);
		// A short wait lets a frame run so the crosshair's ray is cast. The start aims at the
		// middle enemy's body.
		scene.Run ("wait 0.1");
		Assert.Equal ("Enemy", scene.debugText.text);
		Assert.True (Green (scene));
		// Lifting the aim 6.737 pixels puts the crosshair on the same enemy's head. 60 pixels
		// leave only sky, which blanks the text.
		scene.Run ("look 0 6.737");
		Assert.Equal ("EnemyHead", scene.debugText.text);
		Assert.True (Green (scene));
		scene.Run ("look 0 60");
		Assert.Equal ("", scene.debugText.text);
		Assert.False (Green (scene));
	}

	[Fact]
	public void TowerIsATargetOnlyInLevelsOneToThree ()
	{
		foreach (int level in new[] { 3, 4 }) {
			LevelScene scene = LevelScene.Build (level);
			// The tower is added after the start, a radius-3 sphere 10 up and 20 ahead. A
			// 56.68-pixel upward drag aims at it.
			GameObject tower = new GameObject ("Tower") { tag = "Tower" };
			tower.transform.position = LevelScene.LevelOrigin (level) + new Vector3 (0, 10, 20);
			tower.AddComponent<SphereCollider> ().radius = 3;
			scene.Run ("look 0 56.68");
			Assert.Equal ("Tower", scene.debugText.text);
			Assert.Equal (level == 3, Green (scene));
		}
	}

	[Fact]
	public void StrikeFiresWithMuzzleFlashAndSound ()
	{
		PlayerPrefs.SetInt (Constants.PLAYER_PREF_SOUND, 1);
		LevelScene scene = LevelScene.Build (1);
		// Aiming at the sky means the shot hits nothing, so only the shot itself is logged.
		scene.Run ("look 0 100");
		scene.Run ("strike");
		Assert.Contains ("strike button clicked", log.ToString ());
		Assert.Contains ("Player animation Single_Shot", log.ToString ());
		Assert.Equal (1, Count ("Player plays click"));
		Assert.NotNull (GameObject.Find ("MuzzleFlash(Clone)"));
		scene.Run ("wait 1.1");
		Assert.Null (GameObject.Find ("MuzzleFlash(Clone)"));
	}

	[Fact]
	public void ShotsKeepTheFireRateAndEveryFourthPressReloads ()
	{
		PlayerPrefs.SetInt (Constants.PLAYER_PREF_SOUND, 1);
		LevelScene scene = LevelScene.Build (1);
		scene.Run ("look 0 100");
		// A second press right away is ignored by the fire rate. After that, presses 0.35 s apart
		// fire, except the one after three shots, which reloads.
		scene.Run ("strike");
		scene.Run ("strike");
		Assert.Equal (1, Count ("Player plays click"));
		int[] shots = { 2, 3, 3, 4 };
		foreach (int total in shots) {
			scene.Run ("wait 0.35");
			scene.Run ("strike");
			Assert.Equal (total, Count ("Player plays click"));
		}
	}

	[Fact]
	public void BodyShotKillsTheEnemyOnce ()
	{
		PlayerPrefs.SetInt (Constants.PLAYER_PREF_SOUND, 1);
		LevelScene scene = LevelScene.Build (1);
		scene.Run ("wait 0.1");
		EnemyHandler target = Enemies () [2];
		// The middle enemy is under the crosshair from the start. Its death and the kill are
		// counted once, even though the second strike follows.
		scene.Run ("strike");
		scene.Run ("wait 0.35");
		Assert.Equal (EnemyState.Death, target.enemyState);
		Assert.Matches ("Enemy\\(Clone\\) animation Daying_on_(back|belt)", log.ToString ());
		Assert.Contains ("Player plays death", log.ToString ());
		scene.Run ("strike");
		Assert.Equal (1, PlayerPrefs.GetInt (Constants.PLAYER_PREF_TOTAL_KILLS));
		Assert.Equal (1, GameController.deadEnemies);
		// Two seconds after death the body is removed, leaving four enemies.
		scene.Run ("wait 2");
		Assert.Equal (4, Enemies ().Length);
		Assert.DoesNotContain (target, Enemies ());
	}

	[Fact]
	public void HeadShotKillsOnlyThatEnemyInSlowMotion ()
	{
		LevelScene scene = LevelScene.Build (1);
		scene.Run ("look 0 6.737");
		EnemyHandler[] enemies = Enemies ();
		scene.Run ("strike");
		// Only the middle enemy dies, and only its head-shot camera turns on. Time slows to 0.5
		// until about two seconds have passed.
		Assert.Equal (new[] { 2 }, Enumerable.Range (0, 5).Where (i => enemies [i].enemyState == EnemyState.Death));
		Assert.Equal (new[] { 2 }, Enumerable.Range (0, 5).Where (i => enemies [i].headShotCamera.enabled));
		Assert.Equal (1, PlayerPrefs.GetInt (Constants.PLAYER_PREF_TOTAL_HEAD_SHOTS));
		Assert.Equal (1, GameController.headShots);
		Assert.Equal (1, GameController.deadEnemies);
		scene.Run ("wait 1.9");
		Assert.Equal (0.5f, Time.timeScale);
		scene.Run ("wait 0.2");
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void EnemiesInRangeFaceThePlayerAndFireAtTheirRate ()
	{
		PlayerPrefs.SetInt (Constants.PLAYER_PREF_SOUND, 1);
		LevelScene scene = LevelScene.Build (1);
		EnemyHandler left = Enemies () [0];
		left.gameObject.name = "Left";
		scene.Run ("wait 2");
		Assert.Contains ("Left animation Fire_standing", log.ToString ());
		Assert.Equal (3, Count ("Left plays gunshot"));
		// The left enemy at (-20, 0, 25) turns toward the player at the origin. atan2(20, -25) is
		// about 141.3 degrees. Two seconds of its fire rate give three gunshots.
		Assert.Equal (MathF.Atan2 (20, -25) * Mathf.Rad2Deg, left.transform.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void EnemiesOutOfRangeIdleAndDeadOnesStop ()
	{
		PlayerPrefs.SetInt (Constants.PLAYER_PREF_SOUND, 1);
		LevelScene scene = LevelScene.Build (1);
		Enemies () [2].gameObject.name = "Middle";
		scene.Run ("strike");
		int shots = Count ("Middle plays gunshot");
		// Walking backward for 3 seconds takes the player out of range, so the living enemies
		// idle. The dead middle enemy neither fires again nor idles.
		scene.Run ("walk -1 0 3");
		Assert.Contains ("Enemy(Clone) animation IDLE", log.ToString ());
		Assert.Equal (shots, Count ("Middle plays gunshot"));
		Assert.DoesNotContain ("Middle animation IDLE", log.ToString ());
	}

	[Fact]
	public void SoundOffPlaysNoShotDeathOrEnemyFire ()
	{
		LevelScene scene = LevelScene.Build (1);
		scene.Run ("wait 0.1");
		scene.Run ("strike");
		scene.Run ("wait 1");
		// With the sound preference unset, the kill still counts but neither the player nor any
		// enemy plays a sound.
		Assert.Equal (1, GameController.deadEnemies);
		Assert.DoesNotContain ("Player plays", log.ToString ());
		Assert.DoesNotContain ("plays gunshot", log.ToString ());
	}

	[Fact]
	public void LevelOneIsWonNearItsTargetAfterFiveKills ()
	{
		LevelScene scene = LevelScene.Build (1);
		scene.Run ("wait 0.1");
		KillAll (scene);
		Assert.False (UIInputs.playerWin);
		AimAt (scene, scene.levelTarget.transform.position);
		// 4.2 seconds of walking cover 42 units toward the target and win level 1. Killing alone
		// does not win.
		scene.Run ("walk 1 0 4.2");
		Assert.Equal ("Success", scene.debugText.text);
		Assert.True (UIInputs.playerWin);
		Assert.True (scene.levelComplete.activeSelf);
	}

	[Fact]
	public void LevelTwoIsWonByTheTowerAndLevelFourNearer ()
	{
		LevelScene scene = LevelScene.Build (2);
		// Level 2 has more than five enemies: the goal still counts after the sixth dies.
		Transform spot = new GameObject ("Spot").transform;
		spot.position = LevelScene.LevelOrigin (2) + new Vector3 (5, 0, 40);
		// The extra enemy at (5, 0, 40) makes six kills needed. Level 2 is won by striking toward
		// (-40, 0, 40), and level 4 needs 5 more units of walking than level 1.
		scene.enemy.GetComponent<EnemyHandler> ().createEnemy (spot);
		scene.Run ("wait 0.1");
		KillAll (scene);
		Assert.Equal (6, GameController.deadEnemies);
		AimAt (scene, LevelScene.LevelOrigin (2) + new Vector3 (-40, 0, 40));
		StrikeUntil (scene, () => UIInputs.playerWin);
		Assert.True (scene.levelComplete.activeSelf);

		scene = LevelScene.Build (4);
		scene.Run ("wait 0.1");
		KillAll (scene);
		AimAt (scene, scene.levelTarget.transform.position);
		scene.Run ("walk 1 0 4.2");
		Assert.False (UIInputs.playerWin);
		scene.Run ("walk 1 0 0.5");
		Assert.True (UIInputs.playerWin);
	}

	[Fact]
	public void WalkingMovesTenUnitsASecondWhereThePlayerFaces ()
	{
		LevelScene scene = LevelScene.Build (1);
		// Walking runs at ten units a second: 2 s forward reach z = 20 and 1 s sideways adds 10 on
		// x. A 192-pixel drag is a quarter turn, so forward then moves along +x.
		scene.Run ("walk 1 0 2");
		Near (new Vector3 (0, 0, 20), scene.player.transform.position);
		scene.Run ("walk 0 1 1");
		Near (new Vector3 (10, 0, 20), scene.player.transform.position);
		scene.Run ("look 192 0");
		scene.Run ("walk 1 0 1");
		Near (new Vector3 (20, 0, 20), scene.player.transform.position);
	}

	[Fact]
	public void ClickFiresABulletAlongTheGunForThreeSeconds ()
	{
		LevelScene scene = LevelScene.Build (1);
		scene.Run ("click");
		GameObject bullet = GameObject.Find ("Bullet(Clone)");
		// The bullet flies at 50 units a second along +z and ignores the player's collider. It
		// rolls 5 degrees on z and is gone after about 3 seconds.
		Near (new Vector3 (0, 0, 50), bullet.rigidbody.velocity);
		Assert.True (Physics.GetIgnoreCollision (bullet.collider, scene.player.collider));
		Vector3 from = bullet.transform.position;
		scene.Run ("wait 1");
		Near (from + new Vector3 (0, 0, 50), bullet.transform.position);
		Assert.Equal (5, bullet.transform.localEulerAngles.z, 1);
		scene.Run ("wait 2.1");
		Assert.Null (GameObject.Find ("Bullet(Clone)"));
	}

	[Fact]
	public void WandererEasesToANewPointNearTheOriginEveryFiveSeconds ()
	{
		LevelScene scene = LevelScene.Build (1);
		scene.Run ("wait 1.1");
		Transform bird = GameObject.Find ("Bird").transform;
		Quaternion heading = bird.rotation;
		scene.Run ("wait 4.8");
		// The bird stays level within 5 units of the origin. It keeps its heading until the
		// five-second mark and turns after it.
		Assert.Equal (0, bird.position.y, 2);
		Assert.InRange (new Vector3 (bird.position.x, 0, bird.position.z).magnitude, 0, 5.01);
		Assert.Equal (heading, bird.rotation);
		scene.Run ("wait 0.2");
		Assert.NotEqual (heading, bird.rotation);
	}

	[Fact]
	public void ExitMenuShowsOnItsButtonAndLogsTheAnswer ()
	{
		LevelScene scene = LevelScene.Build (1);
		Assert.False (scene.exitMenu.activeSelf);
		scene.Run ("menu");
		Assert.True (scene.exitMenu.activeSelf);
		// Each answer button logs its own line.
		scene.Run ("yes");
		scene.Run ("no");
		Assert.Contains ("Yes" + Environment.NewLine, log.ToString ());
		Assert.Contains ("No" + Environment.NewLine, log.ToString ());
	}

	[Fact]
	public void HudTextIsBlankOnceTheLevelStarts ()
	{
		LevelScene.Build (1);
		Assert.Equal ("", GameObject.Find ("Score Text").GetComponent<Text> ().text);
	}

	class Buyer : MonoBehaviour, IinAppPurchaseEvents
	{
		/// <summary>
		/// Holds every SKU the purchase code reports as successful, in order.
		/// </summary>
		public List<string> bought = new List<string> ();

		public void PurchaseSuccessful (string sku)
		{
			bought.Add (sku);
		}
	}

	[Fact]
	public void PurchaseAnswersUnpaidUnlessATestPays ()
	{
		LevelScene scene = LevelScene.Build (1);
		scene.Run ("buy bullets_100");
		// Without payment the purchase only logs a failure and reports nothing to the buyer.
		Assert.Contains ("purchaseFailedEvent Failed. With Error::the billing stand-in takes no payment", log.ToString ());
		Buyer buyer = new GameObject ("Buyer").AddComponent<Buyer> ();
		AndroidInAppPurchases.PurchaseItem ("bullets_100", buyer);
		Assert.Empty (buyer.bought);
		// The flag is static, so the finally block resets it even if the purchase throws. Later
		// tests then run unpaid.
		OpenIAB.payForTest = true;
		try {
			AndroidInAppPurchases.PurchaseItem ("bullets_100", buyer);
		} finally {
			OpenIAB.payForTest = false;
		}
		Assert.Equal (new[] { "bullets_100" }, buyer.bought);
		Assert.Contains ("InAppPurchases::consumeProduct", log.ToString ());
	}

	[Fact]
	public void PublicCallsThatNoScriptMakes ()
	{
		LevelScene scene = LevelScene.Build (1);
		Transform spot = new GameObject ("Spot").transform;
		spot.position = new Vector3 (5, 0, 40);
		scene.enemy.GetComponent<EnemyHandler> ().createEnemy (spot);
		EnemyHandler made = Enemies ().Last ();
		Assert.Equal (6, Enemies ().Length);
		Assert.Equal (spot.position, made.transform.position);
		Assert.Equal (170, made.transform.rotation.eulerAngles.y, 1);
		// A zero-length wait runs one frame. The new enemy's head-shot camera starts off and is
		// its own, not the template's.
		scene.Run ("wait 0");
		Assert.False (made.headShotCamera.enabled);
		Assert.NotSame (scene.enemy.GetComponent<EnemyHandler> ().headShotCamera, made.headShotCamera);

		GameObject control = GameObject.Find ("GameController");
		EnemyHidePositionsHandler hides = control.GetComponent<EnemyHidePositionsHandler> ();
		Assert.Equal (LevelScene.LevelOrigin (2) + new Vector3 (-10, 0, 47), hides.EnemyHidePosition (2, 1).position);
		// An unknown level, 6, yields the handler's own transform for the hide position and the
		// enemy position, and an enemy count of 0.
		Assert.Same (hides.transform, hides.EnemyHidePosition (6, 0));
		EnemyPositionHandler positions = control.GetComponent<EnemyPositionHandler> ();
		Assert.Equal (0, positions.EnemyCount (6));
		Assert.Same (positions.transform, positions.EnemyPosition (6, 0));
	}
}
