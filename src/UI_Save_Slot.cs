/*
 * Handles one save slot's widgets. Unlock and Lock swap the visible parts between the slot's
 * normal view and a lock image. A click on the locked button offers the pro purchase, which on
 * success stores the pro flag and reopens the save panel through UI_SaveLoad.RefreshSlots.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Save_Slot : MonoBehaviour {

    public Button saveButton, loadGame, lockedButton;

    public Text infoText,headerText;
    public Image saveImage,lockImage;
    public bool isLocked = false;

    void Start()
    {
        lockedButton.onClick.AddListener(OnLockedClicked);
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void Unlock(bool canSave)
    {
        isLocked = false;
        // The save button follows canSave, while the load button is always shown here;
        // UI_SaveLoad.Open hides it again for empty slots.
        saveButton.gameObject.SetActive(canSave);
        loadGame.gameObject.SetActive(true);

        lockImage.gameObject.SetActive(false);
        saveImage.gameObject.SetActive(true);
        infoText.gameObject.SetActive(true);
        headerText.gameObject.SetActive(true);
    }

    public void Lock()
    {
        isLocked = true;
        // A locked slot shows only the lock image; the header and info text are hidden too.
        saveButton.gameObject.SetActive(false);
        loadGame.gameObject.SetActive(false);

        lockImage.gameObject.SetActive(true);
        saveImage.gameObject.SetActive(false);
        infoText.gameObject.SetActive(false);
        headerText.gameObject.SetActive(false);
    }

    public void OnLockedClicked()
    {
        PopUp.OpenYesNoBox("Go Pro!", "Remove Ads, get 3 save slots and Unlock More content!", LaunchIAP);
    }

    public void LaunchIAP()
    {
        string productId = "pro_version";

        Prime31.IAP.purchaseConsumableProduct(productId, (didSucceed, error) =>
        {
            Debug.Log("purchasing product " + productId + " result: " + didSucceed);

            if(didSucceed)
            {
                GlobalDataController.SetProVersion(true);

                UI_SaveLoad.RefreshSlots();
            }
            else
            {
                PopUp.OpenWarningAcceptBox("Error purchasing!", "Error: " + error);
            }
        });
    }
}
