/*
 * Empties the linked UI Text's contents once, when Unity calls Start on this behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIControlsHandler : MonoBehaviour
{
    public Text text;

    private void Start()
    {
        text.text = string.Empty;
    }

    private void Update()
    {
        
    }
}
