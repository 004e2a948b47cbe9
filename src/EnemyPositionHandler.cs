/*
 * Holds per-level enemy spawn points in five inspector arrays. GameController asks EnemyCount how
 * many enemies a level has, then asks EnemyPosition for each index from 0 up to that count, so
 * each array's length is that level's enemy count.
 */
using UnityEngine;

public class EnemyPositionHandler : MonoBehaviour {
	public Transform[] enemyPosL1Array;
	public Transform[] enemyPosL2Array;
	public Transform[] enemyPosL3Array;
	public Transform[] enemyPosL4Array;
	public Transform[] enemyPosL5Array;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// A level outside 1 to 5 gives 0, so no enemies are spawned for it.
	/// </summary>
	public int EnemyCount(int levelNo) {
				int enemyCount = 0;
				switch (levelNo) {
				case 1:						
						enemyCount = enemyPosL1Array.Length;
						break;
				case 2:
						enemyCount = enemyPosL2Array.Length;
						break;
				case 3:
						enemyCount = enemyPosL3Array.Length;
						break;
				case 4:
						enemyCount = enemyPosL4Array.Length;
						break;
				case 5:
						enemyCount = enemyPosL5Array.Length;
						break;
				}
		return enemyCount;
	}

	/// <summary>
	/// As with the count, a level outside 1 to 5 returns this component's own transform, and
	/// enemyId must be below the array's length.
	/// </summary>
	public Transform EnemyPosition(int levelNo, int enemyId) {
		Transform target = this.transform;
		switch (levelNo) {
                
            case 1:
                target = enemyPosL1Array[enemyId];
                break;
		case 2:
			target = enemyPosL2Array[enemyId];
			break;
		case 3:
			target =enemyPosL3Array[enemyId];
			break;
		case 4:
			target =enemyPosL4Array[enemyId];
			break;
		case 5:
			target =enemyPosL5Array[enemyId];
			break;
		}
		return target;
	}
}
