/*
 * Drives one enemy's life. Start resets its state, re-rolls a wander point every five seconds and
 * subscribes to PlayerHandler's head-shot event. Other components call Run, TargetInRange, Firing
 * and StopFiring to pick animations and aim, and Firing limits how often shots go off. A body hit
 * (EnemyHit) or a matching head shot both end in Dead, which raises EnemyKilled, sets the state to
 * Death, counts the kill in GameController and destroys the object. The Death check in both entry
 * points keeps a second hit from counting the same enemy twice.
 */
using UnityEngine;
using System.Collections;

public class EnemyHandler : MonoBehaviour
{
		/// <summary>
		/// Hidden in the inspector but public because EnemyNavMashHandler reads it each frame to
		/// stop firing once this enemy is dead.
		/// </summary>
		[HideInInspector]
		public
				EnemyState enemyState;

				private
						Vector3 randomPosition;
		private
				GameObject player;
		public
				GameObject enemyHead;
		public
				GameObject gunMuzzle;
		public
				GameObject gunPosition;
		public
				Camera headShotCamera;
		public
				AudioClip firingSFX;

		/// <summary>
		/// Game time before which Firing will not shoot again; it starts at 0, so the first call
		/// shoots at once.
		/// </summary>
		private float
				nextFire;
		public
				float fireRate = 0.75f;

		private
				bool firing;
		private
				bool targetInRange;

		public delegate void EnemyDelegate ();
		public static event EnemyDelegate UpdatePlayerHealth;
		public static event EnemyDelegate EnemyKilled;

		// Use this for initialization
		void Start ()
		{
				enemyState = EnemyState.Idel;
				randomPosition = transform.position;
				targetInRange = false;
				firing = false;
				headShotCamera.enabled = false;
				// The method is found by its name string, first after 1 second and then every 5
				// seconds, so a rename of GetPosition must change this string too.
				InvokeRepeating ("GetPosition", 1, 5);
				// Every enemy subscribes, so each one hears every head shot and HeadShoot must
				// filter by the head object it is passed.
				PlayerHandler.HeadShootDetected += HeadShoot;
		}

		void OnDisable ()
		{
				PlayerHandler.HeadShootDetected -= HeadShoot;
		}

		public void createEnemy (Transform transf)
		{
				// Clones this enemy at the given point facing yaw 170, the same rotation
				// GameController uses when it spawns enemies.
				Instantiate(this, transf.position, Quaternion.Euler (0, 170, 0));

		}

		public void EnemyHit ()
		{
				if (enemyState != EnemyState.Death) {
						PlayerPrefs.SetInt (Constants.PLAYER_PREF_TOTAL_KILLS, PlayerPrefs.GetInt (Constants.PLAYER_PREF_TOTAL_KILLS) + 1);
						PlayerPrefs.Save ();          
						Dead ();
				}
		}

		public void HeadShoot (GameObject head)
		{
				// Only the enemy whose own enemyHead was hit reacts; the state check stops a dead
				// enemy from counting a second head shot.
				if (head == enemyHead && enemyState != EnemyState.Death) {
						headShotCamera.enabled = true;
						// Halves game speed for slow motion; HeadShotDead sets it back to 1 after
						// one scaled second, which is about two real seconds at this scale.
						Time.timeScale = 0.5f;
						PlayerPrefs.SetInt (Constants.PLAYER_PREF_TOTAL_HEAD_SHOTS, PlayerPrefs.GetInt (Constants.PLAYER_PREF_TOTAL_HEAD_SHOTS) + 1);
						PlayerPrefs.Save ();
						StartCoroutine ("HeadShotDead");
				}
		}

		// Update is called once per frame
		void Update ()
		{
		}
		void GetPosition ()
		{
				randomPosition = (Random.insideUnitSphere) * 4;
		}

		public void Run (GameObject target)
		{
				gameObject.animation.Play ("Run");
		}
		
		public void TargetInRange (GameObject target)
		{
				player = target;
				gameObject.transform.LookAt (player.transform);
				targetInRange = true;
		}

		public void Firing (GameObject target)
		{
			
				gameObject.transform.LookAt (target.transform);
				gameObject.animation.Play ("Fire_standing");
				// Example with fireRate 0.75: a shot at time 3.0 sets nextFire to 3.75, so calls
				// before then only turn the enemy and play the animation.
				if (Time.time > nextFire) {
						if (PlayerPrefs.GetInt (Constants.PLAYER_PREF_SOUND) == 1) {
								audio.PlayOneShot (firingSFX);
						}
						GameObject muzzle = Instantiate (gunMuzzle, gunPosition.transform.position, gunPosition.transform.rotation) as GameObject;
						Destroy (muzzle, 0.05f);
						nextFire = Time.time + fireRate;
						// Raised once per actual shot, not once per frame of firing.
						UpdatePlayerHealth (); 
			}
		}

		public void StopFiring ()
		{
				gameObject.animation.Play ("IDLE");
		}


		IEnumerator HeadShotDead ()
		{
				Dead ();
				GameController.headShots = GameController.headShots + 1;
				yield return new WaitForSeconds (1);
				Time.timeScale = 1;
		}
		
		private void Dead ()
		{
				EnemyKilled ();
				enemyState = EnemyState.Death;
				// Random.Range with int bounds returns 1 to 999, so even or odd picks either death
				// animation about half the time.
				int i = Random.Range (1, 1000);
				string lastAnim;
				if (i % 2 == 0) {
						lastAnim = "Daying_on_back";
				} else {
						lastAnim = "Daying_on_belt";
				}
				animation.Play (lastAnim);
				GameController.deadEnemies = GameController.deadEnemies + 1;
				// The two-second delay lets the death animation play before the object is removed.
				Destroy (gameObject, 2);		
		}
}
