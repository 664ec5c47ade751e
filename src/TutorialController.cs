/*
 * Tracks a three-step tutorial in statics that each Awake resets to Drag, the busy flag and the
 * first instruction. Each GoToNextStep shows the next instruction, until the call made at Rotate
 * hides the text and clears the busy flag. IsInCurrentStep and IsTutorialBussy expose that state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Walks the player through dragging, zooming and rotating the view at the start of a game.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public enum TutorialProgress { Drag, Zoom, Rotate }
    private static TutorialController instance;
    private static TutorialProgress currentStep;
    private static bool isTutorialBussy;
    public Text tutorialText;

    public static bool IsTutorialBussy
    {
        get { return isTutorialBussy; }
    }

    private void Awake()
    {
        instance = this;
        isTutorialBussy = true;
        currentStep = TutorialProgress.Drag;
        ShowStep();
    }

    public static bool IsInCurrentStep(TutorialProgress step)
    {
        return currentStep == step;
    }

    public static void GoToNextStep()
    {
        // Calls after the end stay here, hiding the text again.
        if (currentStep == TutorialProgress.Rotate)
        {
            // Tutorial done
            isTutorialBussy = false;
            instance.tutorialText.gameObject.SetActive(false);
            return;
        }

        currentStep++;
        instance.ShowStep();
    }

    private void ShowStep()
    {
        // Indexed by (int)currentStep, so this order must match the enum: Drag 0, Zoom 1, Rotate
        // 2.
        string[] instructions =
        {
            "Drag with one finger to move the view",
            "Pinch with two fingers to zoom",
            "Turn two fingers to rotate the view"
        };
        tutorialText.gameObject.SetActive(true);
        tutorialText.text = instructions[(int)currentStep];
    }
}
