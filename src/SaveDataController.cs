/*
 * Saves the placed objects as XML, one file per slot under the persistent data path, and rebuilds
 * them on load. Each saved object is its name, position and rotation; loading looks the name up
 * among the object manager's templates and places a copy. Start loads the slot picked in the main
 * menu. Progress goes to one optional delegate on the instance set by Awake.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A saved game: when it was saved and the placed objects.
/// </summary>
public class ObjectInfoSaverContainer
{
    public DateTime SaveDateTime;
    public List<ObjectInfoSaver> Objects = new List<ObjectInfoSaver>();
}

// A placed object: which template, where and how it is turned
public class ObjectInfoSaver
{
    public string Name;
    public Vector3 Position;
    public Quaternion Rotation;
}

/// <summary>
/// Saves the placed objects to a slot's file and loads them back.
/// </summary>
public class SaveDataController : MonoBehaviour
{
    public enum SaveGameType { Slot1, Slot2, Slot3 }
    public delegate void OnLoadingOrSavingProgress(float progress);
    public static SaveDataController Instance;
    public OnLoadingOrSavingProgress onLoadingOrSavingProgress;
    /// <summary>
    /// XmlSerializer writes the public fields of public types, which is why the two saved classes
    /// keep public fields.
    /// </summary>
    private static readonly XmlSerializer serializer = new XmlSerializer(typeof(ObjectInfoSaverContainer));

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Load the game picked in the main menu
        if (MainMenuController.SaveGameName != MainMenuController.SaveGameToLoad.None)
        {
            // The menu's value less one is cast to a slot, so menu values one above Slot1, Slot2
            // and Slot3 (0, 1, 2) pick them; for example, a value of 2 loads Slot2.
            LoadGame((SaveGameType)(MainMenuController.SaveGameName - 1));
        }
    }

    private static string GetPath(SaveGameType slot)
    {
        // The file is named after the enum member, e.g. Slot2.xml.
        return Path.Combine(Application.persistentDataPath, slot + ".xml");
    }

    private static void ReportProgress(float progress)
    {
        if (Instance && Instance.onLoadingOrSavingProgress != null)
        {
            Instance.onLoadingOrSavingProgress(progress);
        }
    }

    public static void SaveGame(SaveGameType slot)
    {
        var container = new ObjectInfoSaverContainer { SaveDateTime = DateTime.Now };
        foreach (GameObject go in ObjectManager.InGameObjects)
        {
            container.Objects.Add(new ObjectInfoSaver { Name = go.name, Position = go.transform.position, Rotation = go.transform.rotation });
            // After the third of four objects this reports 0.75; inside the loop the count is at
            // least 1, and an empty list reports nothing.
            ReportProgress((float)container.Objects.Count / ObjectManager.InGameObjects.Count);
        }

        Directory.CreateDirectory(Application.persistentDataPath);
        // File.Create overwrites an earlier save in the slot.
        using (FileStream stream = File.Create(GetPath(slot)))
        {
            serializer.Serialize(stream, container);
        }
        Debug.Log("Saved " + container.Objects.Count + " objects to " + slot);
    }

    // Replaces the placed objects with the save's
    public static void LoadGame(SaveGameType slot)
    {
        ObjectInfoSaverContainer container = GetSaveGame(slot);
        // An empty slot leaves the current objects as they are.
        if (container == null)
        {
            return;
        }

        foreach (GameObject go in ObjectManager.InGameObjects)
        {
            // Destroy takes effect at the end of the frame, so the old objects linger until then,
            // though the list is cleared at once.
            Destroy(go);
        }
        ObjectManager.InGameObjects.Clear();

        ObjectManager manager = GameManager.Instance.objectManager;
        foreach (ObjectInfoSaver saved in container.Objects)
        {
            manager.PlaceObject(manager.GetTemplate(saved.Name), saved.Position, saved.Rotation);
            // PlaceObject has just added to InGameObjects, so its count is the number of objects
            // loaded so far.
            ReportProgress((float)ObjectManager.InGameObjects.Count / container.Objects.Count);
        }
        Debug.Log("Loaded " + container.Objects.Count + " objects from " + slot);
    }

    // The slot's save, or null while it is empty
    public static ObjectInfoSaverContainer GetSaveGame(SaveGameType slot)
    {
        string path = GetPath(slot);
        // A missing file is an empty slot; a file that is not a valid save throws from
        // Deserialize.
        if (!File.Exists(path))
        {
            return null;
        }

        using (FileStream stream = File.OpenRead(path))
        {
            return (ObjectInfoSaverContainer)serializer.Deserialize(stream);
        }
    }
}
