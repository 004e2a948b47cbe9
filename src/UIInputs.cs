using UnityEngine;

/// <summary>
/// The HUD's inputs: its zoom button raises ZoomAction, and a won level shows the level-complete panel.
/// </summary>
public class UIInputs : MonoBehaviour
{
	public GameObject levelCompletePanel;
	public static bool playerWin;
	public delegate void UIInputsDelegate ();
	public static event UIInputsDelegate ZoomAction;

	void Start ()
	{
		levelCompletePanel.SetActive (false);
		PlayerHandler.TargetReached += LevelComplete;
	}

	void OnDisable ()
	{
		PlayerHandler.TargetReached -= LevelComplete;
	}

	/// <summary>
	/// Public so the zoom button can call it.
	/// </summary>
	public void Zoom ()
	{
		ZoomAction ();
	}

	void LevelComplete ()
	{
		levelCompletePanel.SetActive (true);
	}
}
