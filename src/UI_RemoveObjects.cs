/*
 * Runs a delete mode in which a one-finger drag draws a selection box, and every in-game object
 * whose screen position falls inside it is marked. StartDeleting and FinishDeleting switch the
 * buttons, the GameManager mode and camera movement. Update tracks the touch and sizes the box.
 * OnEndDrag turns the box into a screen rectangle and selects objects, and
 * DeleteAllSelectedObjects destroys them. objectsToDelete is shared by all of these, and each new
 * drag first deselects whatever it holds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_RemoveObjects : MonoBehaviour {
    public Canvas myCanvas;
    Vector2 startPos = Vector2.zero,endPos = Vector2.zero;

    public GameObject holder;
    public Button startButton, doneButton, deleteButton;
    public Texture selectTexture;
    public GUITexture selectImage;
    Vector2 startPosImage = Vector2.zero;
    Rect imageRect = new Rect();
    bool canDelete = false;
    bool allowedSellect = true;

    public List<GameObject> objectsToDelete = new List<GameObject>();

    public void Open()
    {
        holder.SetActive(true);
    }

    public void Close()
    {
        holder.SetActive(false);
    }

    public void StartDeleting()
    {
        canDelete = true;
        deleteButton.gameObject.SetActive(true);
        startButton.gameObject.SetActive(false);
        doneButton.gameObject.SetActive(true);
        GameManager.Instance.SwitchToDeleteMode();

        // Camera movement stays off for as long as delete mode lasts; FinishDeleting turns it back
        // on.
        Camera_Player_Controller.allowedToMoveCamera = false;
    }

    public void FinishDeleting()
    {
        canDelete = false;
        foreach (GameObject go in objectsToDelete)
        {
            go.GetComponent<ObjectInfo>().DeslectObject();
        }
        objectsToDelete = new List<GameObject>();

        deleteButton.gameObject.SetActive(false);
        startButton.gameObject.SetActive(true);
        doneButton.gameObject.SetActive(false);
        selectImage.gameObject.SetActive(false);

        // The call is skipped when GameManager.Instance is not set, so the call from Start does
        // not depend on it.
        if (GameManager.Instance)
        {
            GameManager.Instance.SwitchToObservingMode();
        }

        Camera_Player_Controller.allowedToMoveCamera = true;
    }

    void Start()
    {
        startButton.onClick.AddListener(StartDeleting);
        doneButton.onClick.AddListener(FinishDeleting);
        deleteButton.onClick.AddListener(DeleteAllSelectedObjects);

        // Calling FinishDeleting here puts the buttons, the box and camera movement into the
        // not-deleting state.
        FinishDeleting();
    }

    public void AllowToSelect(bool allow)
    {
        allowedSellect = allow;
    }

    public void Update()
    {
        // Only a single touch drives the box, and touches over UI elements are ignored.
        if (allowedSellect && canDelete && Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            if (!UIManager.Instance.inGameventSystem.IsPointerOverGameObject(touch.fingerId))
            {
                if (touch.phase == TouchPhase.Began)
                {
                    foreach (GameObject go in objectsToDelete)
                    {
                        go.GetComponent<ObjectInfo>().DeslectObject();
                    }
                    objectsToDelete = new List<GameObject>();

                    selectImage.gameObject.SetActive(true);
                    selectImage.transform.localScale = Vector3.zero;
                    startPos = touch.position;
                    startPosImage = touch.position;

                    imageRect.position = Camera.main.ScreenToViewportPoint(startPosImage);

                    selectImage.transform.position = imageRect.position;
                }

                if (touch.phase == TouchPhase.Moved)
                {
                    Vector2 distance = startPos - touch.position;

                    // The box spans the start point and the current touch. Its centre is the start
                    // point moved half the size toward the touch. From a start of (100,200) to a
                    // touch at (160,150), the size is (60,50) and the centre is (130,175).
                    imageRect.size = new Vector2(Mathf.Abs(distance.x),Mathf.Abs(distance.y));

                    Vector2 direction;

                    if (startPos.x < touch.position.x)
                    {
                        direction.x = startPosImage.x + imageRect.size.x / 2;
                    }
                    else
                    {
                        direction.x =  startPosImage.x - imageRect.size.x / 2;
                    }

                    if (startPos.y < touch.position.y)
                    {
                        direction.y = startPosImage.y + imageRect.size.y / 2;
                    }
                    else
                    {
                        direction.y = startPosImage.y -  imageRect.size.y / 2;
                    }

                    imageRect.position = direction;

                    selectImage.transform.position = Camera.main.ScreenToViewportPoint(imageRect.position);
                    // The box's centre and size are stored in viewport units in the image
                    // transform, which is where OnEndDrag reads them back.
                    selectImage.transform.localScale = Camera.main.ScreenToViewportPoint(imageRect.size);
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    endPos = touch.position;
                    OnEndDrag();
                }
            }
        }
    }

    public Vector2 GetScreenPos()
    {
        Vector2 movePos;

        // Converts the mouse position to a point local to the canvas rectangle, then back to world
        // space on the canvas; the z part is dropped on return.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out movePos);

        return myCanvas.transform.TransformPoint(movePos);
    }

    public void OnEndDrag()
    {
        Rect rect = new Rect();
        rect.position = Camera.main.ViewportToScreenPoint(selectImage.transform.position);
        rect.size = Camera.main.ViewportToScreenPoint(selectImage.transform.localScale);
        // The image holds the box centre, so half the size is subtracted to get the lower-left
        // corner a Rect expects; a centre of (130,175) with a size of (60,50) gives a corner at
        // (100,150).
        rect.position = new Vector2(rect.position.x - rect.width / 2, rect.position.y - rect.height / 2);
        Debug.Log(rect);

        foreach (GameObject go in objectsToDelete)
        {
            go.GetComponent<ObjectInfo>().DeslectObject();
        }
        objectsToDelete = new List<GameObject>();

        foreach (GameObject go in ObjectManager.InGameObjects)
        {
            if (!objectsToDelete.Contains(go))
            {
                // Only the x and y of each object's screen point are tested against the rectangle.
                if (rect.Contains(Camera.main.WorldToScreenPoint(go.transform.position)))
                {
                    objectsToDelete.Add(go);
                    go.GetComponent<ObjectInfo>().SelectObject();
                }
            }
        }
        selectImage.gameObject.SetActive(false);
    }

    public void DeleteAllSelectedObjects()
    {
        Debug.Log("Deleting " + objectsToDelete.Count + " objects");
        foreach (GameObject go in objectsToDelete)
        {
            // Each object is taken out of ObjectManager.InGameObjects before it is destroyed, and
            // the selection list is then replaced with an empty one.
            ObjectManager.InGameObjects.Remove(go);
            Destroy(go);
        }
        objectsToDelete = new List<GameObject>();
    }
}
