/*
 * Plays audio and sets the enemy total from the level: 5, 10 or 15 for levels 1 to 3, with other
 * levels leaving it at 0. It also resets the "Player Score" preference and counts each EnemyKilled
 * event in deadEnemiesCount.
 */
using UnityEngine;

public class GamePlayHandler : MonoBehaviour
{
		int totalEnemiesCount;
		int deadEnemiesCount;
		int currentLevel;
		public delegate void GamePlayDelegate();
		public static event GamePlayDelegate GamePlayEvent;

		// Use this for initialization
		void Start ()
		{
				audio.Play ();
				currentLevel=Constants.selectedLevel;
				if (currentLevel == 1) 
				{
						totalEnemiesCount=5;
				}
		if (currentLevel == 2) 
		{
			totalEnemiesCount=10;
		}
		if (currentLevel == 3) 
		{
			totalEnemiesCount=15;
		}
						deadEnemiesCount = 0;
						EnemyHandler.EnemyKilled += GameStateCheck;
				PlayerPrefs.SetInt("Player Score",0);
		}
		void OnDisable ()
		{
				// Unsubscribing from the static event stops a disabled handler from still being
				// called.
				EnemyHandler.EnemyKilled -= GameStateCheck;
		}

		// Update is called once per frame
		void Update ()
		{

		}
		
		void GameStateCheck ()
		{
				deadEnemiesCount++; 
		}
		
}
