using UnityEngine;

/// <summary>
/// A placeable object: its palette art, whether it is for pro users and its selection mark.
/// </summary>
public class ObjectInfo : MonoBehaviour
{
    public bool isProOnly;
    public Sprite ui_Image, lockedImage;
    public GameObject selectionMark;

    private void Awake()
    {
        DeslectObject();
    }

    public void SelectObject()
    {
        selectionMark.SetActive(true);
    }

    public void DeslectObject()
    {
        selectionMark.SetActive(false);
    }
}
