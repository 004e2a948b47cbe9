/*
 * On each left mouse press, spawns a copy of the bullet prefab at this object's position and
 * rotation, then launches it.
 */
using UnityEngine;

public class BulletHandler : MonoBehaviour {
    public GameObject bullet;
    public float speed;
    
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject tempBullet = Instantiate(bullet, transform.position, transform.rotation) as GameObject;
            // Speed along local z is turned into world space, so the shot follows this object's
            // facing.
            tempBullet.rigidbody.velocity = transform.TransformDirection(new Vector3(0, 0, speed));
            // The bullet skips collisions with its shooter's root and is removed three seconds
            // later.
            Physics.IgnoreCollision(tempBullet.collider, transform.root.collider);
            Destroy(tempBullet, 3.0f);
        }
	}
}
