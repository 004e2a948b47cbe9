/*
 * Sets up a level scene. It plays or pauses music by the saved setting, makes sure a ZoomView
 * preference exists, moves the player to the level's start point and spawns one enemy per spawn
 * point. It also flips a zoom flag on each UIInputs.ZoomAction and eases the main camera's field
 * of view every frame. Its static fields are shared counters: EnemyHandler adds to deadEnemies and
 * headShots, and PlayerHandler compares deadEnemies with totalEnemies.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public GameObject player;
    public GameObject enemy;
    private bool zoomState;
    public static int totalEnemies=5;
    public static bool gameStarted=true;
    public static int deadEnemies;
    public static int headShots;
    public static int highScore;
    private int currentLevel;
	private PlayerPositionsHandler playerPosObj;
	private EnemyPositionHandler enemyPosObj;

    // Use this for initialization
    void Start( )
    {
        if (PlayerPrefs.GetInt( Constants.PLAYER_PREF_MUSIC ) == 1) {
            audio.Play( );
        } else {
            audio.Pause( );
        }

        if( !PlayerPrefs.HasKey( "ZoomView" ) )
        {
            PlayerPrefs.SetInt( "ZoomView", 1 );
            PlayerPrefs.Save( );
        }
        currentLevel = Constants.selectedLevel ;
        zoomState = false;

		playerPosObj = gameObject.GetComponent<PlayerPositionsHandler> ();
		// getPlayerPosition takes a zero-based index, while EnemyCount and EnemyPosition take the
		// level number itself.
		player.transform.position = playerPosObj.getPlayerPosition (currentLevel - 1).transform.position;

		enemyPosObj = gameObject.GetComponent<EnemyPositionHandler> ();
		int enemyCount = enemyPosObj.EnemyCount (currentLevel);
		for (int enemyId=0; enemyId < enemyCount; enemyId++) {
						Instantiate ( enemy.transform, enemyPosObj.EnemyPosition (currentLevel, enemyId).position, Quaternion.Euler (0, 170, 0));
				}
		UIInputs.ZoomAction += ZoomActionHandler;
        gameStarted = true;
    }
	void OnDisable() {
		UIInputs.ZoomAction -= ZoomActionHandler;
	}
		private void ZoomActionHandler()
		{
			zoomState = !zoomState;
		}
    // Update is called once per frame
    void Update( )
    {
        if( zoomState == false )
        {
            // Each frame the field of view closes a fraction deltaTime*10 of the gap, about a
            // sixth at 60 fps, easing toward 50 when not zoomed or 10 when zoomed.
            Camera.main.fieldOfView = Mathf.Lerp( Camera.main.fieldOfView, 50, Time.deltaTime * 10 );
        } else {
            Camera.main.fieldOfView = Mathf.Lerp( Camera.main.fieldOfView, 10, Time.deltaTime * 10 );
        }
    }
}
