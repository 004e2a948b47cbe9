/*
 * Hides the exit menu on start, shows it through EnableMenu, and logs Yes or No depending on a
 * clicked button's tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasHandler : MonoBehaviour {

    public GameObject exitMenu;

    // Use this for initialization
    void Start()
    {
        exitMenu.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void EnableMenu()
    {
        exitMenu.SetActive(true);
    }

    public void CanvasActionHandler(Button button)
    {
        // int.Parse throws on a tag that is not a number, and any other number does nothing.
        switch(int.Parse(button.tag))
        {
            case 1:
            Debug.Log("Yes");
            break;

            case 2:
            Debug.Log("No");
            break;
        }
    }
}
