/*
 * Fills a scroll view with one button per object entry, cloned from a template, and grows the
 * holder's height as each entry is added. Entries marked pro-only show a locked sprite. Clicking
 * one without the pro version opens a purchase prompt instead of creating the object. A successful
 * purchase stores the pro flag, opens the save panel, empties the list and then calls
 * ObjectManager.LoadAllAssets.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Object_Controller : MonoBehaviour {

    private static UI_Object_Controller instance;
    public RectTransform scrollviewObjectHolder;
    public RectTransform templateObject;
    public VerticalLayoutGroup verticalGroupHolder;

    public static UI_Object_Controller Instance
    {
        get { return instance; }
    }

    // Use this for initialization
    void Start () {
        instance = this;
    }

    public void AddObjectToScrollview(ObjectInfo objectInfo)
    {
        RectTransform newObject = Instantiate(templateObject);

        // The sprite is picked once, when the entry is made, so an entry keeps its locked image
        // until the list is rebuilt.
        if (objectInfo.isProOnly)
        {
            if (GlobalDataController.HasProVersion())
            {
                newObject.GetComponent<Image>().sprite = objectInfo.ui_Image;
            }
            else
            {
                newObject.GetComponent<Image>().sprite = objectInfo.lockedImage;
            }
        }
        else
        {
            newObject.GetComponent<Image>().sprite = objectInfo.ui_Image;
        }

        newObject.GetComponent<Button>().onClick.AddListener(() => OnObjectCreateClicked(objectInfo));
        newObject.gameObject.SetActive(true);
        newObject.parent = scrollviewObjectHolder;

        Vector2 size = scrollviewObjectHolder.sizeDelta;
        // Each entry adds the template height plus the layout's top and bottom padding; with a
        // height of 100 and padding of 10 and 10, three entries add 360.
        size.y += templateObject.sizeDelta.y + verticalGroupHolder.padding.top + verticalGroupHolder.padding.bottom;
        scrollviewObjectHolder.sizeDelta = size;
    }

    public void DeleteAllObjects()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed while this loop
        // runs and every child is reached.
        for (int i = 0; i < scrollviewObjectHolder.childCount; i++)
        {
            Destroy(scrollviewObjectHolder.GetChild(i).gameObject);
        }
        scrollviewObjectHolder.sizeDelta = new Vector2(scrollviewObjectHolder.sizeDelta.x, 0f);
    }

    public void OnObjectCreateClicked(ObjectInfo objectInfo)
    {
        // Pro status is checked again at click time rather than relying on the sprite chosen when
        // the entry was made.
        if (objectInfo.isProOnly)
        {
            if (GlobalDataController.HasProVersion())
            {
                GameManager.Instance.objectManager.OnObjectButtonClicked(objectInfo);
            }
            else
            {
                PopUp.OpenYesNoBox("Wait!", "This object is for pro users only, do you want to unlock this feature?", () => LaunchIAP());
            }
        }
        else
        {
            GameManager.Instance.objectManager.OnObjectButtonClicked(objectInfo);
        }
    }

    public void LaunchIAP()
    {
        string productId = "pro_version";

        Prime31.IAP.purchaseConsumableProduct(productId, (didSucceed, error) =>
        {
            Debug.Log("purchasing product " + productId + " result: " + didSucceed);

            if (didSucceed)
            {
                GlobalDataController.SetProVersion(true);

                UI_SaveLoad.RefreshSlots();
                DeleteAllObjects();

                ObjectManager.LoadAllAssets();
            }
            else
            {
                PopUp.OpenWarningAcceptBox("Error purchasing!", "Error: " + error);
            }
        });
    }
}
