/*
 * Drives the save/load panel with three slots. Start sets the static instance and subscribes a
 * progress logger to SaveDataController. It also wires each slot's save and load buttons to a
 * yes/no popup that saves or loads that slot and then closes the panel. Open always unlocks slot
 * 1, and unlocks slots 2 and 3 only with the pro version. It then shows each slot's save time and
 * load button, or "Empty" with no load button.
 */
using UnityEngine;

public class UI_SaveLoad : MonoBehaviour {

    public GameObject holder;
    public UI_Save_Slot slot1,slot2,slot3;

    public static UI_SaveLoad instance;

    void OnDisable () {
        SaveDataController.Instance.onLoadingOrSavingProgress -= HandleLevelSerializerProgress;
    }

    static void HandleLevelSerializerProgress(float complete)
    {
        Debug.Log("Progress on " + complete);
    }

    void Start () {
        instance = this;
        SaveDataController.Instance.onLoadingOrSavingProgress += HandleLevelSerializerProgress;

        slot1.headerText.text = "Slot 1";
        slot2.headerText.text = "Slot 2";
        slot3.headerText.text = "Slot 3";

        // Each save and load button goes through a confirmation popup; the save or load and the
        // Close run only when the user answers yes.
        slot1.saveButton.onClick.AddListener(() => PopUp.OpenYesNoBox("Watch out!", "Are you sure you want to save this game to slot 1?",
                    () => { SaveDataController.SaveGame(SaveDataController.SaveGameType.Slot1); Close(); }));

        slot2.saveButton.onClick.AddListener(() => PopUp.OpenYesNoBox("Watch out!", "Are you sure you want to save this game to slot 2?",
            () => { SaveDataController.SaveGame(SaveDataController.SaveGameType.Slot2); Close(); }));

        slot3.saveButton.onClick.AddListener(() => PopUp.OpenYesNoBox("Watch out!", "Are you sure you want to save this game to slot 3?",
            () => { SaveDataController.SaveGame(SaveDataController.SaveGameType.Slot3); Close(); }));


        slot1.loadGame.onClick.AddListener(() => PopUp.OpenYesNoBox("Watch out!", "Are you sure you want to loose your current progress?",
            () => { SaveDataController.LoadGame(SaveDataController.SaveGameType.Slot1); Close(); }));

        slot2.loadGame.onClick.AddListener(() => PopUp.OpenYesNoBox("Watch out!", "Are you sure you want to loose your current progress?",
            () => { SaveDataController.LoadGame(SaveDataController.SaveGameType.Slot2); Close(); }));

        slot3.loadGame.onClick.AddListener(() => PopUp.OpenYesNoBox("Watch out!", "Are you sure you want to loose your current progress?",
            () => { SaveDataController.LoadGame(SaveDataController.SaveGameType.Slot3); Close(); }));
    }

    public static void RefreshSlots()
    {
        // Needs Start to have set instance first; it opens the panel rather than only refreshing
        // slot state, so the panel becomes visible.
        instance.Open();
    }
    
    // Update is called once per frame
    void Update () {
	
	}

    public void Open()
    {
        holder.SetActive(true);

        // Slot 1 is always open to saving and loading; slots 2 and 3 follow the pro flag.
        slot1.Unlock(true);

        if (GlobalDataController.HasProVersion())
        {
            slot2.Unlock(true);
            slot3.Unlock(true);
        }
        else
        {
            slot2.Lock();
            slot3.Lock();
        }

        // Check if slots are empty

        ObjectInfoSaverContainer container = SaveDataController.GetSaveGame(SaveDataController.SaveGameType.Slot1);

        // GetSaveGame gives null for a slot with no save. This check runs after Unlock, which
        // always shows the load button, so an empty slot has it hidden again here.
        if (container != null)
        {
            // The save time is shown as two-digit month/day/year, a dash, then 24-hour
            // hours:minutes:seconds.
            slot1.infoText.text = container.SaveDateTime.ToString("MM/dd/yy-HH:mm:ss");
            slot1.loadGame.gameObject.SetActive(true);
        }
        else
        {
            slot1.infoText.text = "Empty";
            slot1.loadGame.gameObject.SetActive(false);
        }

        container = SaveDataController.GetSaveGame(SaveDataController.SaveGameType.Slot2);

        if (container != null)
        {
            slot2.infoText.text = container.SaveDateTime.ToString("MM/dd/yy-HH:mm:ss");
            slot2.loadGame.gameObject.SetActive(true);
        }
        else
        {
            slot2.infoText.text = "Empty";
            slot2.loadGame.gameObject.SetActive(false);
        }

        container = SaveDataController.GetSaveGame(SaveDataController.SaveGameType.Slot3);

        if (container != null)
        {
            slot3.infoText.text =container.SaveDateTime.ToString("MM/dd/yy-HH:mm:ss");
            slot3.loadGame.gameObject.SetActive(true);
        }
        else
        {
            slot3.infoText.text = "Empty";
            slot3.loadGame.gameObject.SetActive(false);
        }
    }

    public void Close()
    {
        holder.SetActive(false);

    }
  
}
