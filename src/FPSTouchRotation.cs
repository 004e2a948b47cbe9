/*
 * Turns the view by touch drags. Each moving touch converts its drag to inches with Screen.dpi,
 * scales it by 75 degrees per inch, and adds it to yaw and pitch, which are clamped to ±90 and
 * ±60.
 */
using UnityEngine;

public class FPSTouchRotation : MonoBehaviour {
	float sensitivity;
	public float sensitivityX = 0.3f;
	public float sinperViewSensitivityX = 0.08f;
	public float minimumX = -90F;
	public float maximumX = 90F;
	public float minimumY = -60F;
	public float maximumY = 60F;
	float rotationY = 0F;
	float rotationX = 0F;
	Transform currentPosition;
		
	// Use this for initialization
	void Start () {
		sensitivity = sensitivityX;
		// Maps the starting yaw from 0..360 to -180..180 so the clamp works, so 350 becomes -10.
		rotationX = transform.localEulerAngles.y;
		if (rotationX > 180) rotationX -= 360;
		Input.multiTouchEnabled = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		int fingerCount = Input.touchCount;
		if (fingerCount > 0) {
			for(int i=0;i<fingerCount;i++){
				if(Input.GetTouch (i).phase == TouchPhase.Moved){
					// Example: at 160 dpi a 32-pixel drag is 0.2 inch, which times 75 gives 15
					// degrees.
					rotationX += Input.GetTouch(i).deltaPosition.x/Screen.dpi * 75 ;
					rotationX = Mathf.Clamp(rotationX, minimumX, maximumX);
					rotationY += Input.GetTouch(i).deltaPosition.y /Screen.dpi * 75;
					rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);			
					transform.localEulerAngles= new Vector3 (-rotationY, rotationX, 0);					
				}
			}
		}
	}
}
