using UnityEngine;

public class PlayerPositionsHandler : MonoBehaviour {
	public Transform[] playerPosArray;

	/// <summary>
	/// The index is the level number less one.
	/// </summary>
	public Transform getPlayerPosition(int index) {
		return playerPosArray[index];
	}
}
