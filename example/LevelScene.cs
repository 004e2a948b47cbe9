// The start: does the engine's part. It builds a level's scene from the game's own components, as the engine
// would load it, runs its frames and plays it by the commands a player types, one a line. The tests build and
// play the scene the same way. Art is blank: named placeholders and spheres for colliders.
using System;
using System.Globalization;
using System.Linq;
using TorlaRa;
using UnityEngine;
using UnityEngine.UI;

public class LevelScene
{
	/// <summary>
	/// Build sets these so Run and Status can reach the scene. Status reads player, crossAir,
	/// debugText, levelTarget, exitMenu and levelComplete, and Run drives hud, inputs, canvas, yes
	/// and no.
	/// </summary>
	public GameObject player, gun, enemy, crossAir, levelTarget, exitMenu, levelComplete;
	public TextMesh debugText;
	public HudHandler hud;
	public UIInputs inputs;
	public CanvasHandler canvas;
	public Button yes, no;

	/// <summary>
	/// The level comes from the first argument, or 1 when none is given (a non-number throws in
	/// int.Parse). Each non-blank input line is then played until input ends, and the status line
	/// that Run returns is printed.
	/// </summary>
	public static void Main (string[] args)
	{
		LevelScene scene = Build (args.Length > 0 ? int.Parse (args [0]) : 1);
		string line;
		while ((line = Console.ReadLine ()) != null)
			if (line.Trim () != "")
				Console.WriteLine (scene.Run (line));
	}

	/// <summary>
	/// Level L's player stands at (100 (L - 1), 0, 0), its five enemies 25 to 33 units ahead, its target 60 ahead.
	/// </summary>
	public static Vector3 LevelOrigin (int level)
	{
		// Level 3, for example, gives (200, 0, 0). Build lays out the enemy, hide, target and
		// player points from this origin.
		return new Vector3 (100 * (level - 1), 0, 0);
	}

	/// <summary>
	/// Engine.Reset and the static fields below are cleared first because statics outlive a scene.
	/// Without this, a second Build in the same process would keep the last level's counts and win
	/// flag. Levels run 1 to 5, since level - 1 indexes five-point arrays.
	/// </summary>
	public static LevelScene Build (int level)
	{
		Engine.Reset ();
		Constants.selectedLevel = level;
		GameController.deadEnemies = 0;
		GameController.headShots = 0;
		UIInputs.playerWin = false;
		LevelScene scene = new LevelScene ();
		// A level's target sits 60 along z from its origin, so level 2's is at (100, 0, 60).
		Func<int, Vector3> target = l => LevelOrigin (l) + new Vector3 (0, 0, 60);

		GameObject player = scene.player = Make ("Player", null, new Vector3 ());
		Sphere (player, 0.5f);
		player.AddComponent<Animation> ();
		player.AddComponent<AudioSource> ().clip = Clip ("music");
		// It is tagged MainCamera so the engine's Camera.main finds it, and Status reads its field
		// of view.
		Make ("Main Camera", player.transform, new Vector3 (), "MainCamera").AddComponent<Camera> ();
		scene.gun = Make ("Gun", player.transform, new Vector3 (0.3f, -0.3f, 0.5f));
		scene.gun.AddComponent<FPSGunRotation> ();
		BulletHandler bullets = scene.gun.AddComponent<BulletHandler> ();
		bullets.speed = 50;
		// Prefab only sets a flag on the object, so the parts added after it still belong to the
		// template. Instantiate copies those parts, and they never run on the template itself.
		bullets.bullet = Prefab (Make ("Bullet", null, new Vector3 ()));
		bullets.bullet.AddComponent<FireBullet> ();
		bullets.bullet.AddComponent<Rigidbody> ();
		Sphere (bullets.bullet, 0.1f);
		player.AddComponent<FPSTouchRotation> ();
		player.AddComponent<MovementController> ();
		PlayerHandler handler = player.AddComponent<PlayerHandler> ();
		// These are two separate sets of five points at the same spots, and point n is at
		// target(n).
		handler.levelTargets = Points ("Level Target", target);
		handler.targetsPositions = Points ("Target Position", target);
		// Only this level's target is kept for Status, so level 1 takes Level Target 1 at index 0.
		scene.levelTarget = handler.levelTargets [level - 1].gameObject;
		handler.spotLight = Make ("Spot Light", null, new Vector3 ());
		scene.debugText = handler.debugModeTest = Make ("Debug Text", null, new Vector3 ()).AddComponent<TextMesh> ();
		handler.clickSFX = Clip ("click");
		handler.deathSFX = Clip ("death");
		handler.gunMuzzle = Prefab (Make ("MuzzleFlash", null, new Vector3 ()));
		handler.gunNozel = Make ("Nozzle", scene.gun.transform, new Vector3 (0, 0, 0.5f));
		scene.crossAir = Make ("CrossAir", null, new Vector3 ());
		scene.crossAir.AddComponent<Renderer> ();
		handler.crossAir = scene.crossAir;

		// The HUD camera sits 1000 below the level, which puts its Strike Button child at world
		// (0, -1000, 5).
		GameObject hudCamera = Make ("HUD Camera", null, new Vector3 (0, -1000, 0));
		handler.hudCamera = hudCamera.AddComponent<Camera> ();
		GameObject strike = Make ("Strike Button", hudCamera.transform, new Vector3 (0, 0, 5), "StrikeButton");
		Sphere (strike, 1);
		scene.hud = strike.AddComponent<HudHandler> ();

		// The enemy is a template. As a prefab it is never live, so it never updates and Status
		// never counts it.
		GameObject enemy = scene.enemy = Prefab (Make ("Enemy", null, new Vector3 (), "Enemy"));
		Sphere (enemy, 1);
		enemy.AddComponent<Animation> ();
		enemy.AddComponent<AudioSource> ();
		enemy.AddComponent<NavMeshAgent> ();
		EnemyHandler enemyHandler = enemy.AddComponent<EnemyHandler> ();
		enemy.AddComponent<EnemyNavMashHandler> ();
		// The head is 1.6 above the enemy's origin and is tagged EnemyHead, with its own 0.4
		// sphere apart from the body's sphere of radius 1.
		enemyHandler.enemyHead = Make ("Head", enemy.transform, new Vector3 (0, 1.6f, 0), "EnemyHead");
		Sphere (enemyHandler.enemyHead, 0.4f);
		enemyHandler.headShotCamera = Make ("Head Shot Camera", enemy.transform, new Vector3 (0, 1.6f, 2)).AddComponent<Camera> ();
		enemyHandler.gunPosition = Make ("Gun Position", enemy.transform, new Vector3 (0.3f, 1.2f, 0.5f));
		enemyHandler.gunMuzzle = Prefab (Make ("Enemy Muzzle Flash", null, new Vector3 ()));
		enemyHandler.firingSFX = Clip ("gunshot");

		GameObject control = Make ("GameController", null, new Vector3 ());
		control.AddComponent<AudioSource> ().clip = Clip ("music");
		GameController game = control.AddComponent<GameController> ();
		game.player = player;
		game.enemy = enemy;
		// Player Position n is LevelOrigin(n), so getPlayerPosition(level - 1) gives that level's
		// origin; index 1, for example, gives (100, 0, 0).
		control.AddComponent<PlayerPositionsHandler> ().playerPosArray = Points ("Player Position", LevelOrigin);
		EnemyPositionHandler positions = control.AddComponent<EnemyPositionHandler> ();
		EnemyHidePositionsHandler hides = control.AddComponent<EnemyHidePositionsHandler> ();
		// The arrays are set through reflection by field name, enemyPosL1Array to enemyPosL5Array
		// and the matching hide arrays. A name that doesn't match leaves GetField null, and
		// SetValue then throws.
		for (int l = 1; l <= 5; l++) {
			Vector3 origin = LevelOrigin (l);
			// Enemy i stands at x = -30 + 10 i and z = 23 + 2 i from its level's origin, so i = 1
			// gives (-20, 0, 25) and i = 5 gives (20, 0, 33). Each hide point is 20 further along
			// z.
			typeof(EnemyPositionHandler).GetField ("enemyPosL" + l + "Array").SetValue (positions, Points ("Enemy Position", i => origin + new Vector3 (-30 + 10 * i, 0, 23 + 2 * i)));
			typeof(EnemyHidePositionsHandler).GetField ("enemyHidePosL" + l + "Array").SetValue (hides, Points ("Enemy Hide Position", i => origin + new Vector3 (-30 + 10 * i, 0, 43 + 2 * i)));
		}
		GameObject gamePlay = Make ("GamePlay", null, new Vector3 ());
		gamePlay.AddComponent<AudioSource> ().clip = Clip ("ambience");
		gamePlay.AddComponent<GamePlayHandler> ();
		// Only levels 2 and 3 get a Tower, at (-40, 0, 40) from the origin; level 2's is at (60,
		// 0, 40).
		if (level == 2 || level == 3)
			Sphere (Make ("Tower", null, LevelOrigin (level) + new Vector3 (-40, 0, 40), "Tower"), 3);
		Make ("Bird", null, new Vector3 (3, 10, 3)).AddComponent<InsideSphere> ();

		GameObject ui = Make ("UI", null, new Vector3 ());
		scene.inputs = ui.AddComponent<UIInputs> ();
		// UIInputs.Start hides this panel and shows it again when PlayerHandler raises
		// TargetReached.
		scene.levelComplete = scene.inputs.levelCompletePanel = Make ("Level Complete", ui.transform, new Vector3 ());
		UIControlsHandler controls = ui.AddComponent<UIControlsHandler> ();
		controls.text = Make ("Score Text", ui.transform, new Vector3 ()).AddComponent<Text> ();
		controls.text.text = "Score";
		scene.canvas = Make ("Canvas", null, new Vector3 ()).AddComponent<CanvasHandler> ();
		scene.exitMenu = scene.canvas.exitMenu = Make ("Exit Menu", scene.canvas.transform, new Vector3 ());
		// The yes and no commands hand these two buttons, tagged 1 and 2, to CanvasActionHandler.
		scene.yes = Make ("Yes", scene.exitMenu.transform, new Vector3 (), "1").AddComponent<Button> ();
		scene.no = Make ("No", scene.exitMenu.transform, new Vector3 (), "2").AddComponent<Button> ();
		Make ("InAppPurchases", null, new Vector3 ()).AddComponent<AndroidInAppPurchases> ().SKUs = new string[] { "bullets_100", "all_levels" };
		// The level starts before the player can touch it: its first frame runs.
		scene.Run ("wait 0");
		return scene;
	}

	/// <summary>
	/// The parent is set before localPosition, so at is relative to the parent, or is a world
	/// position when parent is null.
	/// </summary>
	static GameObject Make (string name, Transform parent, Vector3 at, string tag = "Untagged")
	{
		GameObject made = new GameObject (name);
		made.tag = tag;
		made.transform.parent = parent;
		made.transform.localPosition = at;
		return made;
	}

	/// <summary>
	/// It marks the object in place and returns it, so it can wrap Make.
	/// </summary>
	static GameObject Prefab (GameObject made)
	{
		made.prefab = true;
		return made;
	}

	static void Sphere (GameObject body, float radius)
	{
		body.AddComponent<SphereCollider> ().radius = radius;
	}

	static AudioClip Clip (string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// Five points, numbered 1 to 5.
	/// </summary>
	static Transform[] Points (string name, Func<int, Vector3> at)
	{
		// The points are named name 1 to name 5 and made without a parent.
		return Enumerable.Range (1, 5).Select (n => Make (name + " " + n, null, at (n)).transform).ToArray ();
	}

	/// <summary>
	/// Plays one command, runs its frames at 60 a second, and returns the status line.
	/// </summary>
	public string Run (string line)
	{
		// Empty entries are dropped, so extra spaces do no harm. A blank line has no word 0 and
		// throws, which is why Main skips blank lines.
		string[] word = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// Numbers are parsed in the invariant culture, so 0.5 reads the same in any locale. A
		// missing or non-numeric argument throws.
		Func<int, float> number = i => float.Parse (word [i], CultureInfo.InvariantCulture);
		float seconds = 0;
		switch (word [0]) {
		case "wait":
			seconds = number (1);
			break;
		case "look":
			// The drag is one Moved touch, and it is cleared after the first frame.
			Input.touches = new Touch[] { new Touch { deltaPosition = new Vector2 (number (1), number (2)), phase = TouchPhase.Moved } };
			break;
		case "strike":
			// This is a Began touch at the screen centre, which is (400, 240) on the 800 by 480
			// screen. Strike is called before any frame runs.
			Input.touches = new Touch[] { new Touch { position = new Vector2 (Screen.width / 2, Screen.height / 2), phase = TouchPhase.Began } };
			hud.Strike ();
			break;
		case "walk":
			// For example, walk 1 0 2 holds Vertical at 1 and Horizontal at 0 for 120 frames.
			Input.axes ["Vertical"] = number (1);
			Input.axes ["Horizontal"] = number (2);
			seconds = number (3);
			break;
		case "click":
			Input.mouseButtonDown = true;
			break;
		case "zoom":
			inputs.Zoom ();
			break;
		case "menu":
			canvas.EnableMenu ();
			break;
		case "yes":
			canvas.CanvasActionHandler (yes);
			break;
		case "no":
			canvas.CanvasActionHandler (no);
			break;
		case "buy":
			// The SKU is word 1, and null is passed as the second argument.
			AndroidInAppPurchases.PurchaseItem (word [1], null);
			break;
		default:
			// An unknown command returns without running a frame.
			return "unknown command: " + line;
		}
		// frame == 0 makes every command run at least one frame. So wait 0 and wait 0.001 (0.06
		// rounds to 0) run one frame, and wait 0.5 runs 30. Touches and the mouse flag last only
		// one frame.
		for (int frame = 0; frame == 0 || frame < Math.Round (seconds * 60); frame++) {
			Engine.Frame (1f / 60);
			Input.touches = new Touch[0];
			Input.mouseButtonDown = false;
		}
		// Axes hold through all of a walk's frames and are cleared here.
		Input.axes.Clear ();
		return Status ();
	}

	public string Status ()
	{
		// Only enemies on live objects are found, so the template is excluded. Any enemy not in
		// Death counts as alive.
		EnemyHandler[] alive = UnityEngine.Object.FindObjectsOfType<EnemyHandler> ().Where (e => e.enemyState != EnemyState.Death).ToArray ();
		// {13} follows the alive count with each alive enemy's position. shows lists those of the
		// three objects whose own active flag is set. The totals read PlayerPrefs, and a missing
		// key gives 0.
		return string.Format (CultureInfo.InvariantCulture, "time {0:0.00} | text '{1}' | crosshair {2} | fov {3:0.0} | enemies alive {4}{13}, dead {5}, head shots {6} | TotalKills {7}, TotalHeadShots {8} | playerWin {9} | position {10} view {11} | shows:{12}",
			Time.time, debugText.text, crossAir.renderer.material.color.Equals (Color.green) ? "green" : "red", Camera.main.fieldOfView,
			alive.Length, GameController.deadEnemies, GameController.headShots,
			PlayerPrefs.GetInt (Constants.PLAYER_PREF_TOTAL_KILLS), PlayerPrefs.GetInt (Constants.PLAYER_PREF_TOTAL_HEAD_SHOTS), UIInputs.playerWin,
			player.transform.position, player.transform.localEulerAngles,
			string.Concat (new[] { exitMenu, levelComplete, levelTarget }.Where (g => g.activeSelf).Select (g => " " + g.name)),
			string.Concat (alive.Select (e => " " + e.transform.position)));
	}
}
