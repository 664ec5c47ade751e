using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The game scene's UI: its event system.
/// </summary>
public class UIManager : MonoBehaviour
{
    private static UIManager instance;
    public EventSystem inGameventSystem;

    public static UIManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }
}
