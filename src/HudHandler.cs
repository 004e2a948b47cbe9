using UnityEngine;
using UnityEngine.UI;

public class HudHandler : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Public so a UI button can call it; it only logs the click.
    /// </summary>
    public void Strike( )
    {
        Debug.Log( "strike button clicked" );
    }
}
