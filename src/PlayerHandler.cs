/*
 * Runs the player's aiming, shooting and win check every frame. FireOneShot casts a ray from the
 * screen centre to see what the crosshair covers, turning it green on a valid target, then casts
 * each touch through the HUD camera to find a press on the strike button. DoFire acts on the flags
 * set by that frame's aim ray: a body hit goes to the enemy's EnemyHit, a head hit raises
 * HeadShootDetected, and a tower hit is destroyed. TargetFound then checks the selected level's
 * win condition once enough enemies are dead and raises TargetReached.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerHandler : MonoBehaviour
{
		/// <summary>
		/// Indexed by level minus one; Start hides every entry and TargetFound shows the selected
		/// one once enough enemies are dead.
		/// </summary>
		public Transform[] levelTargets;
		public Transform[] targetsPositions;
		GameObject levelTarget;
		
		public GameObject spotLight;	
		public TextMesh debugModeTest;
		public GameObject bullet;	
		public AudioClip clickSFX;		
		public AudioClip deathSFX;
		
		private float nextFire;
		public float fireRate = 0.3f;
		public float speed=5;
		public GameObject gunMuzzle;
		public GameObject gunNozel;
		bool targetTracked;
		bool enemyTracked;
		
		bool isGameStarted;
		bool isFiringStarted;
		bool headShoot;
		bool landroverMoved;
		bool targetDestroyed;
		int reloadCount;

		public delegate void PlayerDelegate (GameObject head=null);
		public static event PlayerDelegate HeadShootDetected;
		public delegate void PlayerDelegateForTarget ();
		public static event PlayerDelegateForTarget TargetReached;
		[HideInInspector]
		public GameObject head;
		Ray ray;
		RaycastHit hit;
		Ray touchRay;
		RaycastHit touchHit;
		public Camera hudCamera;
		public GameObject crossAir;
		GameObject landrover;

		// Use this for initialization
		void Start ()
		{
				reloadCount = 0;
				isFiringStarted = false;
				isGameStarted = false;
				landroverMoved = false;
				enemyTracked = false;
						targetTracked = false;
						targetDestroyed = false;
						landrover = GameObject.Find ("Landrover");
						if (PlayerPrefs.GetInt (Constants.PLAYER_PREF_MUSIC) == 1) {
								audio.Play ();
						}

						// Hides every level target and keeps the selected level's entry in the
						// field for TargetFound.
						for (int i=0; i < levelTargets.Length; i++) {
					
								GameObject levelTarget = levelTargets [i].gameObject;
								levelTarget.SetActive (false);
								if (i == Constants.selectedLevel - 1) {
										this.levelTarget = levelTarget;
								}
						}

						// Level 1 uses element 0, so targetsPositions needs at least selectedLevel
						// entries.
						spotLight.transform.position = targetsPositions [Constants.selectedLevel - 1].transform.position;
						EnemyHandler.UpdatePlayerHealth += UpdateHealth;
		}
		private void HandleGameStarted ()
		{
				isGameStarted = true;
		}
		void OnDisable ()
		{
				EnemyHandler.UpdatePlayerHealth -= UpdateHealth;
		}
		
		// Update is called once per frame
		void Update ()
		{
				FireOneShot ();
				TargetFound ();
		}
		
		void GunShootToggle ()
		{
				animation.Play ("Single_Shot");
		}

		public void FireOneShot ()
		{
		// The colour and all hit flags reset every frame, so they only reflect where the crosshair
		// points in this frame.
		crossAir.renderer.material.color=Color.red;
						debugModeTest.text = string.Empty;
						headShoot = false;
						enemyTracked = false;
						targetTracked = false;
		
						float x = Screen.width / 2;
						float y = Screen.height / 2;

						// The ray goes through the screen centre; on a 1280x720 screen that is
						// (640, 360).
						Ray ray = Camera.main.ScreenPointToRay (new Vector3 (x, y, 0));
						
						if (Physics.Raycast (ray, out hit)) {
								debugModeTest.text = hit.collider.transform.tag;
								// Any of these four tags counts as a body hit on an enemy.
								if (hit.collider.transform.tag == "Enemy" || hit.collider.transform.tag == "IDLE" || hit.collider.transform.tag == "Walking" || hit.collider.transform.tag == "Run") {
										enemyTracked = true;
						crossAir.renderer.material.color=Color.green;
								}
								if (hit.collider.transform.tag == "EnemyHead") {
										headShoot = true;
						crossAir.renderer.material.color=Color.green;
								}

				// The tower only counts as a target on levels 1 to 3.
				if (hit.collider.transform.tag == "Tower" && Constants.selectedLevel<4) {
					targetTracked = true;
					crossAir.renderer.material.color=Color.green;
				}
								
						}
		// Only a touch that begins on the StrikeButton fires, so holding a finger down does not
		// keep shooting.
		if(Input.touchCount>0 && Time.time > nextFire )
			{
			for(int i=0;i<Input.touchCount;i++)
			{
				touchRay = hudCamera.ScreenPointToRay(Input.GetTouch(i).position);
				if(Physics.Raycast(touchRay, out touchHit))
				{
					Touch touch = Input.GetTouch(i);
				if(touchHit.collider.transform.tag == "StrikeButton" && touch.phase == TouchPhase.Began)
				{
						DoFire();
				}
				}
				
			}
		
			}
		
		}
		void DoFire()
		{
			// Three shots raise the count to 3; the fourth press only resets it to 0 and does not
			// fire.
			if (reloadCount == 3) {
						reloadCount = 0;
						isGameStarted = false;
				} else {
						PlaySound ();
						reloadCount++;
						animation.Play ("Single_Shot");
						GameObject muzzle = Instantiate (gunMuzzle, gunNozel.transform.position, transform.rotation) as GameObject;
						Destroy (muzzle, 1);
						if (enemyTracked) {
								StartCoroutine (DeathSound ());
								// With RequireReceiver, Unity logs an error if nothing on the hit
								// object handles EnemyHit.
								hit.collider.SendMessage ("EnemyHit", SendMessageOptions.RequireReceiver);
						}
						if (headShoot) {
								StartCoroutine (DeathSound ());
								// Passes the hit head object so that each EnemyHandler can compare
								// it with its own enemyHead.
								HeadShootDetected (hit.collider.transform.gameObject);
						}
						if (targetTracked) {
								Destroy (hit.collider.transform.gameObject);
								// TargetFound uses this flag to decide a win on levels 2 and 3.
								targetDestroyed=true;
						}
				}
						// Set on both branches, so a reload press also starts the cooldown.
						nextFire = Time.time + fireRate;
		}

		void UpdateHealth ()
		{
		}
		
		void TargetFound ()
		{
			if (GameController.gameStarted) {
				// spotLight was placed at the level's target position in Start, so this is the
				// player's distance to the goal.
				float distance = Vector3.Distance (this.transform.position, spotLight.transform.position);
								int deadEnemies = GameController.deadEnemies;
								Debug.Log ("dist :" + distance);
						// The goal is checked once at least totalEnemies (five) are dead. Levels 1, 4
						// and 5 are won by getting within 20, 15 or 15 units, and levels 2 and 3
						// by destroying the tower.
						if (deadEnemies >= GameController.totalEnemies) {
					// Shows the level target once the kill count is reached; this runs every frame
					// from then on.
					levelTarget.SetActive (true);
							
					switch (Constants.selectedLevel) {
					case 1:
						if (distance < 20) {
							UIInputs.playerWin = true;
							debugModeTest.text = "Success";
							TargetReached ();
						}
						break;
											
					case 2:
						if (targetDestroyed) {
							// The flag is cleared so each tower destruction raises TargetReached
							// once; the distance cases have no such reset and raise it every frame
							// while the player stays in range.
							targetDestroyed=false;
							UIInputs.playerWin = true;
							debugModeTest.text = "Success";
							TargetReached ();
						}
										break;
					case 3:
						if (targetDestroyed) {
							targetDestroyed=false;
							UIInputs.playerWin = true;
							debugModeTest.text = "Success";
							TargetReached ();
						}
										break;
					case 4:
						if (distance < 15) {
							UIInputs.playerWin = true;
							debugModeTest.text = "Success";
							TargetReached ();
						}
										break;
					case 5:
						if (distance < 15) {
							UIInputs.playerWin = true;
							debugModeTest.text = "Success";
							TargetReached ();
						}
										break;
										
										default:
										break;
				
							
				}
						}
        }
    }

		void PlaySound ()
		{
				if (PlayerPrefs.GetInt (Constants.PLAYER_PREF_SOUND) == 1) {
						audio.PlayOneShot (clickSFX);
				}
		}

		IEnumerator DeathSound ()
		{
				if (PlayerPrefs.GetInt (Constants.PLAYER_PREF_SOUND) == 1) {
						// The short wait makes the death sound follow the shot click.
						yield return new WaitForSeconds (0.15f);
						audio.PlayOneShot (deathSFX);
				}
		}
}
