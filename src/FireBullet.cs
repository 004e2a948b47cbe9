using UnityEngine;

public class FireBullet : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Five degrees per second around z, kept steady across frame rates by deltaTime.
	    transform.Rotate(0, 0, 5 * Time.deltaTime);
	}
}
