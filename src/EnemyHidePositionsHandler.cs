/*
 * Maps a level number from 1 to 5 and an enemy index to a hide point stored in one of five
 * inspector-filled Transform arrays; a level outside 1 to 5 returns this component's own
 * transform.
 */
using UnityEngine;

public class EnemyHidePositionsHandler : MonoBehaviour
{
	public Transform[] enemyHidePosL1Array;
	public Transform[] enemyHidePosL2Array;
	public Transform[] enemyHidePosL3Array;
	public Transform[] enemyHidePosL4Array;
	public Transform[] enemyHidePosL5Array;
	

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// enemyId indexes the chosen array directly, so it must be below that array's length or the
	/// lookup throws.
	/// </summary>
	public Transform EnemyHidePosition(int levelNo, int enemyId) {
        Debug.Log("Inside EnemyHidePosition");
		Transform target = this.transform;
        switch (levelNo)
        {
                
            case 1:
                target = enemyHidePosL1Array[enemyId];
                break;
            case 2:
                target = enemyHidePosL2Array[enemyId];
                break;
            case 3:
                target =enemyHidePosL3Array[enemyId];
                break;
            case 4:
                target =enemyHidePosL4Array[enemyId];
                break;
            case 5:
                target =enemyHidePosL5Array[enemyId];
                break;
        }
		return target;
	}
}
