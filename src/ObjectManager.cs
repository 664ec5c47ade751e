using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places copies of the placeable objects in the world and keeps them.
/// </summary>
public class ObjectManager : MonoBehaviour
{
    public static GameObject placingObject; // Object the player is placing, turns with the view
    public static List<GameObject> InGameObjects = new List<GameObject>();
    public CurvePath curvePath;
    public ObjectInfo[] placeableObjects; // Templates, linked by the scene

    private void Awake()
    {
        // A new game starts empty
        InGameObjects = new List<GameObject>();
        placingObject = null;
    }

    private void Start()
    {
        LoadAllAssets();
    }

    // Give every placeable object its palette button
    public static void LoadAllAssets()
    {
        foreach (ObjectInfo objectInfo in GameManager.Instance.objectManager.placeableObjects)
        {
            UI_Object_Controller.Instance.AddObjectToScrollview(objectInfo);
        }
    }

    // Place a copy at the view's focus
    public void OnObjectButtonClicked(ObjectInfo objectInfo)
    {
        Transform view = Camera.main.transform.parent;
        placingObject = PlaceObject(objectInfo, view.position, view.rotation);
    }

    public GameObject PlaceObject(ObjectInfo template, Vector3 position, Quaternion rotation)
    {
        GameObject go = Instantiate(template.gameObject);
        go.name = template.name;
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.SetActive(true);
        InGameObjects.Add(go);
        return go;
    }

    public ObjectInfo GetTemplate(string objectName)
    {
        foreach (ObjectInfo objectInfo in placeableObjects)
        {
            if (objectInfo.name == objectName)
            {
                return objectInfo;
            }
        }
        return null;
    }
}
