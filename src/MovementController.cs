using UnityEngine;

public class MovementController : MonoBehaviour {
	public float speed = 10.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float z = Input.GetAxis("Vertical") * speed;
		float x = Input.GetAxis("Horizontal") * speed;
		// Scaling by Time.deltaTime gives 10 units per second at any frame rate.
		z *= Time.deltaTime;
		x *= Time.deltaTime;
		transform.Translate(x, 0, z);
	}
}
