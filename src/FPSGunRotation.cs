/*
 * Tilts the gun about its local Y axis by the first touch's vertical drag, scaled by sensitivity
 * and held between minimumY and maximumY.
 */
using UnityEngine;

public class FPSGunRotation : MonoBehaviour {
	float sensitivity;
	public float sensitivityY = 0.3f;
	public float sniperViewSensitivityY = 0.08f;
	public float minimumY = -60F;
	public float maximumY = 60F;
	
	float rotationY = 0F;
		
	// Use this for initialization
	void Start () {
		sensitivity = sensitivityY;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.touchCount > 0) {
			// With sensitivity 0.3, a 100-pixel upward drag adds 30 degrees before the clamp.
			rotationY += Input.GetTouch(0).deltaPosition.y *sensitivity ;
			rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
			transform.localEulerAngles= new Vector3 (0, -rotationY, 0);		
		}
	}
}
