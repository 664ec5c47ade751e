/*
 * Keeps the game's mode and its object manager, with one static instance set in Awake; switching
 * mode either way also clears ObjectManager's object being placed.
 */
using UnityEngine;

/// <summary>
/// The game's mode and its object manager.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum GameMode { Observing, Deleting }
    private static GameManager instance;
    public ObjectManager objectManager;
    public GameMode gameMode = GameMode.Observing;

    public static GameManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }

    public void SwitchToDeleteMode()
    {
        gameMode = GameMode.Deleting;
        ObjectManager.placingObject = null;
    }

    public void SwitchToObservingMode()
    {
        gameMode = GameMode.Observing;
        ObjectManager.placingObject = null;
    }
}
