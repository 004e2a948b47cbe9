/*
 * Wanders about. Every five seconds it picks a random point within 5 units of the world origin and
 * faces it, and each frame it moves a fraction 2*deltaTime of the way toward that point at height
 * 0.
 */
using UnityEngine;

public class InsideSphere : MonoBehaviour
{
	Vector3 randomPosition;

	// Use this for initialization
	void Start ()
	{
		randomPosition = transform.position;
		InvokeRepeating ("GetPosition", 1, 5);
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 start = transform.position;
		Vector3 end = new Vector3 (randomPosition.x, 0, randomPosition.z);
		transform.position = Vector3.Lerp (start, end, 2 * Time.deltaTime);
	}
	void GetPosition ()
	{
		randomPosition = (Random.insideUnitSphere) * 5;
		transform.LookAt (randomPosition);
	}
}
