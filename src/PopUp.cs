using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The pop-up box of a scene: a question with Yes and No, or a warning with Accept.
/// </summary>
public class PopUp : MonoBehaviour
{
    private static PopUp instance;
    public GameObject holder;
    public Text titleText, messageText;
    public Button yesButton, noButton, acceptButton;

    private void Awake()
    {
        instance = this;
        Close();
    }

    // Yes closes the box and runs onYes, No closes it
    public static void OpenYesNoBox(string title, string message, UnityAction onYes)
    {
        instance.Open(title, message, true);
        instance.yesButton.onClick.AddListener(onYes);
    }

    // Accept closes the box
    public static void OpenWarningAcceptBox(string title, string message)
    {
        instance.Open(title, message, false);
    }

    private void Open(string title, string message, bool isQuestion)
    {
        holder.SetActive(true);
        titleText.text = title;
        messageText.text = message;
        foreach (Button button in new[] { yesButton, noButton, acceptButton })
        {
            button.gameObject.SetActive(isQuestion != (button == acceptButton));
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(Close);
        }
    }

    public void Close()
    {
        holder.SetActive(false);
        yesButton.gameObject.SetActive(false);
        noButton.gameObject.SetActive(false);
        acceptButton.gameObject.SetActive(false);
    }
}
