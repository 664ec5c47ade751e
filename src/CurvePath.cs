using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path of waypoints that lays the chosen amount of dominoes evenly along it.
/// </summary>
public class CurvePath : MonoBehaviour
{
    public string dominoName = "Domino"; // Placeable object laid along the path
    public List<Vector3> waypoints = new List<Vector3>();
    private List<GameObject> dominoes = new List<GameObject>();

    private void Start()
    {
        UI_DominoPath_Controller.Instance.onAmountOfDominoChanged += LayDominoes;
    }

    // Add a waypoint at the view's focus
    public void AddNewWaypoint()
    {
        waypoints.Add(Camera.main.transform.parent.position);
        LayDominoes(UI_DominoPath_Controller.Instance.currentAmountOfDomino);
    }

    // Replace the earlier dominoes by amount dominoes from the first waypoint to the last, each facing along the path
    public void LayDominoes(int amount)
    {
        foreach (GameObject domino in dominoes)
        {
            ObjectManager.InGameObjects.Remove(domino);
            Destroy(domino);
        }
        dominoes.Clear();

        if (waypoints.Count < 2)
        {
            return;
        }

        float length = 0f;
        for (int i = 1; i < waypoints.Count; i++)
        {
            length += (waypoints[i] - waypoints[i - 1]).magnitude;
        }

        ObjectManager manager = GameManager.Instance.objectManager;
        for (int i = 0; i < amount; i++)
        {
            float distance = amount > 1 ? length * i / (amount - 1) : 0f;
            int segment = 0;
            while (segment < waypoints.Count - 2 && distance > (waypoints[segment + 1] - waypoints[segment]).magnitude)
            {
                distance -= (waypoints[segment + 1] - waypoints[segment]).magnitude;
                segment++;
            }

            Vector3 direction = waypoints[segment + 1] - waypoints[segment];
            Vector3 position = waypoints[segment] + direction.normalized * distance;
            dominoes.Add(manager.PlaceObject(manager.GetTemplate(dominoName), position, Quaternion.LookRotation(direction)));
        }
    }
}
