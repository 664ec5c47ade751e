// Example host: does the Unity player's part. It builds the MainMenu and Game scenes in code, as their scene files
// would, runs frames and passes in what is typed on standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnitySampleAssets.ImageEffects;
using UnitySampleAssets.Vehicles.Ball;

public static partial class Host
{
    /// <summary>
    /// The current scene's roots in creation order, replaced by each scene builder; Open fills and
    /// wakes them in this order.
    /// </summary>
    static List<GameObject> roots;

    /// <summary>
    /// Reads commands until end of input or until the game quits; each line's exception is printed
    /// and the loop goes on, so one bad command does not end the session.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Player.Quitting && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        // Printed only when a quit ended the loop, not at a plain end of input.
        if (Player.Quitting) Console.WriteLine("Game quit");
    }

    // Loads the main menu and runs one frame
    public static void Start()
    {
        // Clears a quit left from an earlier run, then registers both builders by name, so loading
        // a scene now or later from the game can rebuild it.
        Player.Quitting = false;
        Player.Scenes["MainMenu"] = MainMenuScene;
        Player.Scenes["Game"] = GameScene;
        Player.LoadScene("MainMenu");
        // LoadScene has already run every Awake through Open; this first frame sends Start and the
        // first updates.
        Player.Frame();
    }

    static void MainMenuScene()
    {
        roots = new List<GameObject>();
        Root("MainMenu", typeof(MainMenuController));
        Root("PopUp", typeof(PopUp));
        Open(null);
    }

    static void GameScene()
    {
        roots = new List<GameObject>();
        // Roots are created, and later woken, in this order, so their Awake methods run from
        // CameraRig first to GameManager last.
        GameObject rig = Root("CameraRig", typeof(Camera_Player_Controller));
        Child(rig, "Camera", typeof(Camera), typeof(Bloom), typeof(ContrastStretchEffect), typeof(DepthOfField34));
        GameObject ground = Root("Ground", typeof(BoxCollider));
        // Centred at y -0.5 with a y scale of 1, a unit-size box would span y -1 to 0, leaving its
        // top at 0.
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.transform.localScale = new Vector3(100, 1, 100);
        Root("UIManager", typeof(UIManager));
        Root("SaveData", typeof(SaveDataController));
        var objects = Root("Objects", typeof(UI_Object_Controller)).GetComponent<UI_Object_Controller>();
        Root("SaveLoad", typeof(UI_SaveLoad));
        var options = Root("Options", typeof(UI_Options)).GetComponent<UI_Options>();
        Root("RemoveObjects", typeof(UI_RemoveObjects));
        Root("DominoPath", typeof(UI_DominoPath_Controller));
        Root("Tutorial", typeof(TutorialController));
        Root("PopUp", typeof(PopUp));
        var manager = Root("GameManager", typeof(GameManager)).GetComponent<GameManager>();

        // Placeable templates, kept inactive like prefabs
        var prefabs = new GameObject("Prefabs");
        // It is not in roots, so Open never activates it: the templates under it stay inactive and
        // never get Awake, and only their copies wake. Having no parent, it is still a root to
        // Find and to the next LoadScene.
        prefabs.SetActive(false);
        // This order is the palette order, because LoadAllAssets walks placeableObjects in order.
        ObjectInfo[] templates =
        {
            Template(prefabs, "Domino", false), Template(prefabs, "Ball", false, typeof(Ball), typeof(BallUserControl), typeof(Rigidbody)), Template(prefabs, "Ramp", true)
        };
        // Gives each template its selectionMark child before any copy is made, so every copy gets
        // its own mark from Instantiate.
        Fill(prefabs);

        // Runs after Fill and before any root wakes, so Awake and Start already see these links.
        Open(() =>
        {
            // Set by hand because Fill only makes single GameObjects and components, never arrays;
            // objectManager itself was made by Fill as a child of GameManager.
            manager.objectManager.placeableObjects = templates;
            objects.templateObject.gameObject.AddComponent<Image>();
            objects.templateObject.gameObject.AddComponent<Button>();
            objects.templateObject.gameObject.SetActive(false);
            // Each slider, dropdown and toggle calls its options method as an inspector-wired
            // event would; each lambda drops the new value.
            options.soundSlider.onValueChanged.AddListener(v => options.ChangeSound());
            options.dragSlider.onValueChanged.AddListener(v => options.ChangeDragSensitivty());
            options.graphicsDropdown.onValueChanged.AddListener(v => options.ChangeGraphics());
            options.bloomToggle.onValueChanged.AddListener(v => options.ChangeBloom());
            options.colorCorrectionToggle.onValueChanged.AddListener(v => options.ChangeColorCorrection());
            options.DOFToggle.onValueChanged.AddListener(v => options.ChangeMotionBlur());
        });
    }

    static GameObject Root(string name, params Type[] types)
    {
        var go = new GameObject(name);
        // Made inactive before its components are added, so none of them wakes until Open has
        // filled the fields.
        go.SetActive(false);
        foreach (Type t in types) go.AddComponent(t);
        roots.Add(go);
        return go;
    }

    static GameObject Child(GameObject parent, string name, params Type[] types)
    {
        // A Transform type must go to the constructor because the object's transform is chosen
        // there; the other components are added only after parenting, so under an inactive parent
        // they do not wake.
        var go = new GameObject(name, types.Where(t => typeof(Transform).IsAssignableFrom(t)).ToArray());
        go.transform.parent = parent.transform;
        foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) go.AddComponent(t);
        return go;
    }

    static ObjectInfo Template(GameObject prefabs, string name, bool isProOnly, params Type[] types)
    {
        // ObjectInfo goes first, so GetComponent<ObjectInfo> returns it.
        var info = Child(prefabs, name, new[] { typeof(ObjectInfo) }.Concat(types).ToArray()).GetComponent<ObjectInfo>();
        info.isProOnly = isProOnly;
        info.ui_Image = new Sprite();
        info.lockedImage = new Sprite();
        return info;
    }

    // Fills the scene's links, then wakes the roots in order
    static void Open(Action link)
    {
        // Fill, then link, then wake: any other order would run Awake on unset fields.
        foreach (GameObject root in roots) Fill(root);
        if (link != null) link();
        foreach (GameObject root in roots) root.SetActive(true);
    }

    // Every empty public field of a script that holds a GameObject or a component gets a child named after it
    static void Fill(GameObject go)
    {
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                bool isComponent = typeof(Component).IsAssignableFrom(f.FieldType);
                // Skips fields that are already set and fields of any other type, arrays included.
                if (f.GetValue(script) != null || !isComponent && f.FieldType != typeof(GameObject)) continue;
                // The child takes the field's name, so PopUp's titleText becomes a child
                // "titleText" with a Text; a GameObject field gets a bare child.
                GameObject child = Child(go, f.Name, isComponent ? new[] { f.FieldType } : new Type[0]);
                // For a Transform-typed field, the match that First finds is the child's own
                // transform.
                f.SetValue(script, isComponent ? child.GetComponents<Component>().First(f.FieldType.IsInstanceOfType) : child);
            }
        }
        // Recursing after the loop reaches the new children too, so their scripts' fields are
        // filled in the same pass.
        for (int i = 0; i < go.transform.childCount; i++) Fill(go.transform.GetChild(i).gameObject);
    }
}
