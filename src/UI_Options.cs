/*
 * Backs an options panel. Open loads saved settings from GlobalDataController into the slider,
 * dropdown and toggle controls. Each Change method writes one control's value back to
 * GlobalDataController. It then applies that value at once to the quality level, the audio
 * listener, the camera controller or an image effect on the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Options : MonoBehaviour {
    public GameObject audioVideoHolder,inputHolder, holder;
    public Slider soundSlider,dragSlider;
    public Dropdown graphicsDropdown;
    public Toggle bloomToggle, colorCorrectionToggle, DOFToggle;

    void Start()
    {
    }

    public void Open()
    {
        // Controls are filled before the panel is shown, and the audio/video section is the one
        // made visible.
        RefreshSliderValues();
        holder.SetActive(true);
        audioVideoHolder.SetActive(true);
        inputHolder.SetActive(false);

    }

    public void QuitToMainMenu()
    {
        PopUp.OpenYesNoBox("Wait!", "Are you sure you want to leave this game?",
 () => { Application.LoadLevel("MainMenu"); });
    }

    public void Close()
    {
        holder.SetActive(false);
    }

    public void RefreshSliderValues()
    {
        soundSlider.minValue = 0;
        soundSlider.maxValue = 1;
        soundSlider.value = GlobalDataController.GetSoundValue();

        // The range is set before the value because a Slider clamps its value to its current min
        // and max.
        dragSlider.minValue = 0.001f;
        dragSlider.maxValue = 0.020f;
        dragSlider.value = GlobalDataController.GetDragValue();

        graphicsDropdown.value  = GlobalDataController.GetGraphicsLevel();

        bloomToggle.isOn = GlobalDataController.HasBloom();
        colorCorrectionToggle.isOn = GlobalDataController.HasColorCorrection();
        DOFToggle.isOn = GlobalDataController.HasDOF();
    }

    public void ChangeGraphics()
    {
        GlobalDataController.SetGraphicsLevel(graphicsDropdown.value);
        // The dropdown index is used directly as the quality level index, so the option order must
        // match the project's quality levels.
        QualitySettings.SetQualityLevel(graphicsDropdown.value);
    }

    public void ChangeSound()
    {
        GlobalDataController.SetSoundValue(soundSlider.value);
        AudioListener.volume = soundSlider.value;
    }

    public void ChangeDragSensitivty() 
    {
        GlobalDataController.SetDragValue(dragSlider.value);
        // The camera controller is looked up on the main camera or one of its parents.
        Camera.main.GetComponentInParent<Camera_Player_Controller>().SetDragValue(dragSlider.value);
    }

    public void ChangeBloom()
    {
        GlobalDataController.SetBloom(bloomToggle.isOn);
        Camera.main.GetComponent<UnitySampleAssets.ImageEffects.Bloom>().enabled = bloomToggle.isOn;
    }

    public void ChangeColorCorrection()
    {
        GlobalDataController.SetHasColorCorrection(colorCorrectionToggle.isOn);
        Camera.main.GetComponent<UnitySampleAssets.ImageEffects.ContrastStretchEffect>().enabled = colorCorrectionToggle.isOn;
    }

    public void ChangeMotionBlur()
    {
        GlobalDataController.SetDOF(DOFToggle.isOn);
        Camera.main.GetComponent<UnitySampleAssets.ImageEffects.DepthOfField34>().enabled = DOFToggle.isOn;
    }


}
