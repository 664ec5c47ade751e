/*
 * Keeps a domino count for a path and shows it in an input field. After each plus or minus button
 * press it reports the count to onAmountOfDominoChanged. A third button adds a waypoint to the
 * curve path held by GameManager's object manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_DominoPath_Controller : MonoBehaviour {
    public delegate void OnAmountOfDominoChanged(int amount);
    private static UI_DominoPath_Controller instance;
    public OnAmountOfDominoChanged onAmountOfDominoChanged;
    public Button increaseButton, decreaseButton, addwaypointButton;
    public InputField inputField;
    public int maxAmountOfDomino = 20,minAmountOfdomino = 1;
    public int currentAmountOfDomino = 5;

    public static UI_DominoPath_Controller Instance
    {
        get { return instance; }
    }

    // Use this for initialization
    void Start () {
        // Instance stays null until this Start has run.
        instance = this;
        increaseButton.onClick.AddListener(IncreaseDominoValue);
        decreaseButton.onClick.AddListener(DecreaseDominoValue);
        addwaypointButton.onClick.AddListener(AddWaypoint);
        inputField.text = currentAmountOfDomino.ToString();
    }

    public void IncreaseDominoValue()
    {
        // The count stops at the top: with a max of 20 and a count of 20, the count stays 20, yet
        // the text is still rewritten and the delegate still fires.
        if (currentAmountOfDomino+1 <= maxAmountOfDomino)
        {
            currentAmountOfDomino++;
        }

        inputField.text = currentAmountOfDomino.ToString();
        onAmountOfDominoChanged(currentAmountOfDomino);
    }

    public void DecreaseDominoValue()
    {
        if (currentAmountOfDomino - 1 >= minAmountOfdomino)
        {
            currentAmountOfDomino--;
        }
        inputField.text = currentAmountOfDomino.ToString();
        onAmountOfDominoChanged(currentAmountOfDomino);
    }

    public void AddWaypoint()
    {
        GameManager.Instance.objectManager.curvePath.AddNewWaypoint();
    }
}
