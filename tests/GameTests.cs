/*
 * Drives the game through xUnit tests: each test starts a fresh game with Play.Start, feeds it
 * scripted command strings (touches, frames, clicks, method calls, widget values, input axes)
 * through Play.Run or Play.Output, and then checks scene objects found by path, static state of
 * the game's classes and shown text. A touch's Began, Moved and Ended phases go in separate
 * frames, because the stub Input gives a Moved touch a delta measured from that finger's last
 * queued point. The gesture test feeds the stub Input directly, where AddTouch queues a touch and
 * NextFrame makes the queue current. One test relies on settings surviving a second Play.Start,
 * which the static in-memory PlayerPrefs store allows.
 */
using UnityEngine;
using UnitySampleAssets.ImageEffects;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Looked up on every access rather than cached, so it reads whatever object Host.Find returns
    /// at that moment.
    /// </summary>
    static Transform Rig { get { return Host.Find("CameraRig").transform; } }

    /// <summary>
    /// A single finger 0 path: the Moved touch gets delta (toX - x, toY - y), so Drag(400, 300,
    /// 402, 300) moves by (2, 0), and the trailing frames let the result settle before asserting.
    /// </summary>
    static void Drag(float x, float y, float toX, float toY)
    {
        Play.Run($"touch 0 Began {x} {y}", "frame", $"touch 0 Moved {toX} {toY}", "frame", $"touch 0 Ended {toX} {toY}", "frame 60");
    }

    // Two fingers from (300,300) and (500,300) to the given points
    static void TwoFingers(string first, string second)
    {
        // Moving from 200 apart to (200,300) and (600,300) spreads the fingers to 400 apart; "300
        // 200" and "500 400" keep 200 horizontally but tilt the line between them by 45 degrees.
        Play.Run("touch 0 Began 300 300", "touch 1 Began 500 300", "frame", "touch 0 Moved " + first, "touch 1 Moved " + second, "frame 60");
    }

    [Fact]
    public void CameraPansUnlessTouchBeganOnLayer12()
    {
        Play.Start(game: true);
        Drag(400, 300, 402, 300);
        var pad = new GameObject("DragPad", typeof(BoxCollider)) { layer = 12 };
        pad.transform.position = Rig.position;
        Drag(400, 300, 402, 300);
        // Checked after both drags: per the test's name, the second drag, which begins on the
        // layer-12 box placed at the rig, is expected to add nothing to the first drag's pan.
        Assert.Equal(-10f, Rig.position.x, 1);
    }

    [Fact]
    public void CameraZoomsWithinLimitsTurnsAndTurnsPlacedObject()
    {
        Play.Start(game: true);
        TwoFingers("200 300", "600 300");
        Assert.Equal(10f, Host.Find("CameraRig/Camera").transform.localPosition.y, 1);
        TwoFingers("350 300", "450 300");
        // The spread gives height 10 and the pinch to 100 apart gives 3, the two ends the test's
        // name calls limits.
        Assert.Equal(3f, Host.Find("CameraRig/Camera").transform.localPosition.y, 1);

        Play.Run("click Objects/scrollviewObjectHolder/0");
        TwoFingers("300 200", "500 400");
        Assert.Equal(-4.5f, Mathf.Atan2(Rig.forward.x, Rig.forward.z) * Mathf.Rad2Deg, 1);
        // The palette click leaves an object being placed, and the turn must rotate it to face the
        // same way as the rig.
        Assert.Equal(Rig.forward.x, ObjectManager.placingObject.transform.forward.x, 2);
    }

    [Fact]
    public void CameraTakesOverWithNoGroundAndMovesOnDrag()
    {
        Play.Start(game: true);
        Play.Run("call CameraRig SetDragValue 1", "call CameraRig OnDrag 100 0", "frame 60");
        Assert.Equal(2f, Rig.position.x, 1);
        // Per the test's name, a drag of 100000 is expected to push past the ground and trigger
        // the takeover message.
        Assert.Contains("Automatic takeover", Play.Output("call CameraRig OnDrag 100000 0", "frame 100"));
        // Rounded to whole units: after the oversized drag and its frames, the rig must be back
        // near the x of 2 from the first drag.
        Assert.Equal(2f, Rig.position.x, 0);
    }

    [Fact]
    public void GestureDeltasComeFromTwoTouches()
    {
        Play.Start(game: true);
        Input.AddTouch(0, TouchPhase.Began, new Vector2(0, 0));
        Input.AddTouch(1, TouchPhase.Began, new Vector2(10, 0));
        Input.NextFrame();
        Input.AddTouch(0, TouchPhase.Moved, new Vector2(0, 0));
        Input.AddTouch(1, TouchPhase.Moved, new Vector2(0, 20));
        Input.NextFrame();
        GestureController.Calculate();
        // Traced: the fingers start 10 apart at (0,0) and (10,0); finger 1 then moves to (0,20),
        // so the distance goes from 10 to 20 (delta 10) and the line between them turns from 0 to
        // 90 degrees.
        Assert.Equal(10f, GestureController.pinchDistanceDelta, 3);
        Assert.Equal(90f, GestureController.turnAngleDelta, 3);

        Input.AddTouch(0, TouchPhase.Moved, new Vector2(0, 10));
        Input.NextFrame();
        GestureController.Calculate();
        // With only finger 0 in this frame, there is no pair of fingers, and both deltas must be
        // zero.
        Assert.Equal(0f, GestureController.pinchDistanceDelta);
        Assert.Equal(0f, GestureController.turnAngleDelta);
    }

    [Fact]
    public void TutorialAsksDragZoomRotateInOrder()
    {
        Play.Start(game: true);
        TwoFingers("200 300", "600 300");
        // A pinch given first must not advance the tutorial past its Drag step.
        Assert.True(TutorialController.IsInCurrentStep(TutorialController.TutorialProgress.Drag));
        // A drag of just one pixel is enough to complete the Drag step.
        Drag(400, 300, 400, 301);
        Assert.Equal("Pinch with two fingers to zoom", Play.Text("Tutorial/tutorialText"));
        TwoFingers("200 300", "600 300");
        Assert.True(TutorialController.IsInCurrentStep(TutorialController.TutorialProgress.Rotate));
        TwoFingers("300 200", "500 400");
        // The turn finishes the last step, so the tutorial is no longer busy and its text is
        // hidden.
        Assert.False(TutorialController.IsTutorialBussy || Play.Active("Tutorial/tutorialText"));
    }

    [Fact]
    public void PaletteLocksProObjectsAndPlacesOthers()
    {
        Play.Start(game: true);
        ObjectInfo ramp = GameManager.Instance.objectManager.placeableObjects[2];
        // Palette entry 2 shows its locked sprite, and clicking it opens a "Wait!" pop-up instead
        // of placing anything.
        Assert.Same(ramp.lockedImage, Host.Find("Objects/scrollviewObjectHolder/2").GetComponent<UnityEngine.UI.Image>().sprite);
        Play.Run("click Objects/scrollviewObjectHolder/2");
        Assert.Equal("Wait!", Play.Text("PopUp/titleText"));
        Assert.Empty(ObjectManager.InGameObjects);

        Play.Run("call CameraRig OnDrag 100 0", "frame 60", "click Objects/scrollviewObjectHolder/0");
        // A palette click after panning places the object exactly at the rig's position.
        Assert.Equal(Rig.position, Assert.Single(ObjectManager.InGameObjects).transform.position);
    }

    [Fact]
    public void DominoPathLaysAmountAlongWaypoints()
    {
        Play.Start(game: true);
        for (int i = 0; i < 20; i++) Play.Run("click DominoPath/decreaseButton");
        // Twenty decreases stop at 1 rather than going lower.
        Assert.Equal("1", Host.Find("DominoPath/inputField").GetComponent<UnityEngine.UI.InputField>().text);
        for (int i = 0; i < 20; i++) Play.Run("click DominoPath/increaseButton");
        // Twenty increases from 1 are asserted to give 20, not 21, so the count is expected to
        // stop at 20.
        Assert.Equal(20, UI_DominoPath_Controller.Instance.currentAmountOfDomino);

        Play.Run("click DominoPath/addwaypointButton", "call CameraRig OnDrag 0 100", "frame 60", "click DominoPath/addwaypointButton");
        // Three waypoints: the start, one after a drag of 0 100 and one after a drag of 100 0, so
        // the path bends once.
        Play.Run("call CameraRig OnDrag 100 0", "frame 60", "click DominoPath/addwaypointButton", "frame");
        Assert.Equal(20, ObjectManager.InGameObjects.Count);
        Play.Run("click DominoPath/decreaseButton", "frame");
        // Lowering the amount relays the path with one domino fewer instead of leaving the old 20.
        Assert.Equal(19, ObjectManager.InGameObjects.Count);
        Vector3 middle = ObjectManager.InGameObjects[9].transform.position;
        // Of the 19 dominoes (indices 0 to 18), index 9 is the middle one, expected at the bend: z
        // 10, x 0. Index 10, on the second leg, must face along +x.
        Assert.Equal(10f, middle.z, 1);
        Assert.Equal(0f, middle.x, 1);
        Assert.Equal(1f, ObjectManager.InGameObjects[10].transform.forward.x, 2);
    }

    [Fact]
    public void RemoveSelectsInsideRectangleAndDeletes()
    {
        Play.Start(game: true);
        Play.Run("click Objects/scrollviewObjectHolder/0", "call CameraRig OnDrag 100 0", "frame 60", "click Objects/scrollviewObjectHolder/0");
        Play.Run("call RemoveObjects Open", "click RemoveObjects/startButton");
        // Starting removal locks the camera so the touches below draw a selection rectangle
        // instead of panning.
        Assert.False(Camera_Player_Controller.allowedToMoveCamera);

        Play.Run("touch 0 Began 350 250", "frame", "touch 0 Moved 450 350", "frame", "touch 0 Ended 450 350", "frame");
        GameObject kept = ObjectManager.InGameObjects[0];
        Assert.False(kept.GetComponent<ObjectInfo>().selectionMark.activeSelf);
        Play.Run("click RemoveObjects/deleteButton", "frame");
        // The rectangle from (350,250) to (450,350) must select only the other object; deleting it
        // leaves the unmarked object at index 0 as the only placed object, with one root named
        // Domino left in the scene.
        Assert.Same(kept, Assert.Single(ObjectManager.InGameObjects));
        Assert.Single(Player.Roots, r => r.name == "Domino");

        Play.Run("click RemoveObjects/doneButton");
        Assert.True(Camera_Player_Controller.allowedToMoveCamera);
        Assert.False(Play.Active("RemoveObjects/deleteButton"));
    }

    [Fact]
    public void SaveAndLoadInGameReplacePlacedObjects()
    {
        Play.Start(game: true);
        Play.Run("click Objects/scrollviewObjectHolder/1", "frame 30", "call SaveLoad Open", "click SaveLoad/slot1/saveButton", "click PopUp/yesButton");
        // Confirming the save closes the save/load holder.
        Assert.False(Play.Active("SaveLoad/holder"));
        Vector3 saved = ObjectManager.InGameObjects[0].transform.position;

        Play.Run("click Objects/scrollviewObjectHolder/0", "call SaveLoad Open", "click SaveLoad/slot1/loadGame", "click PopUp/yesButton", "frame");
        Assert.Equal("Ball", Assert.Single(ObjectManager.InGameObjects).name);
        // Loading replaces, rather than adds to, the object placed after the save, and restores
        // the Ball at its saved position.
        Assert.Equal(saved, ObjectManager.InGameObjects[0].transform.position);
    }

    [Fact]
    public void OptionsApplyAndKeepSettings()
    {
        Play.Start(game: true);
        Play.Run("call Options Open", "set Options/soundSlider 0.25", "set Options/dragSlider 0.002", "set Options/graphicsDropdown 1", "set Options/bloomToggle false");
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal(0.002f, Host.Find("CameraRig").GetComponent<Camera_Player_Controller>().dragSpeed);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        // Each setting takes effect as soon as its widget is set, before the menu is closed.
        Assert.False(Camera.main.GetComponent<Bloom>().enabled);
        Play.Run("call Options Close");
        Assert.False(Play.Active("Options/holder"));

        Play.Start(game: true);
        Play.Run("call Options Open");
        // Read after a second Play.Start, so the bloom choice must have been kept.
        Assert.False(Host.Find("Options/bloomToggle").GetComponent<UnityEngine.UI.Toggle>().isOn);
        Play.Run("call Options QuitToMainMenu", "click PopUp/yesButton", "frame");
        Assert.True(Play.Active("MainMenu"));
    }

    [Fact]
    public void BallRollsWithAxesRelativeToCameraAndJumps()
    {
        Play.Start(game: true);
        Play.Run("click Objects/scrollviewObjectHolder/1", "frame 10", "axis Horizontal 1", "frame 20", "axis Horizontal 0");
        Transform ball = Host.Find("Ball").transform;
        // Horizontal axis 1 must move the ball along +x with almost no z, so the move follows the
        // camera's right. The first 10 frames let it come to rest before pushing.
        Assert.True(ball.position.x > 0.2f && Mathf.Abs(ball.position.z) < 0.01f);

        Play.Run("axis Jump 1", "frame 3", "axis Jump 0");
        // The jump needs the ball near the ground: Ball.Move pushes it up only when the ray down
        // hits within half its height plus 0.1.
        Assert.True(ball.position.y > 0.6f);
    }
}
