/*
 * These tests drive the main menu through a host that runs text commands such as click, call and
 * frame, and they check results by reading objects found by path. Play.Start gives each test a
 * fresh data folder, turns the pro flag off and sets whether simulated purchases succeed, then
 * starts the host. The tests cover startup inventory, loading a new game, save slots, buying,
 * restoring, the external link and quitting. They assert on active objects, popup titles and
 * global flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the scenes through the example host's commands; the engine's state is static, so tests run one at a time
public static class Play
{
    public static void Start(bool game = false, bool paid = false)
    {
        // A new GUID folder for each start means saves written by earlier tests never show up, so
        // a free slot reads "Empty".
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "DominoTests", Guid.NewGuid().ToString());
        // The pro flag persists between tests, so it is cleared before the host starts.
        GlobalDataController.SetProVersion(false);
        // As these tests show, this flag decides whether a buy or restore succeeds.
        IAP.paid = paid;
        Host.Start();
        // Clicks New Game, then advances two frames so the game scene is running before the test
        // goes on.
        if (game) Run("click MainMenu/newGameButton", "frame 2");
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    /// <summary>
    /// Host output such as opened URLs goes to the console, so it is captured in a StringWriter
    /// while the commands run, and the original writer is put back afterwards.
    /// </summary>
    public static string Output(params string[] lines)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        Run(lines);
        Console.SetOut(console);
        return output.ToString();
    }

    public static string Text(string path) { return Host.Find(path).GetComponent<Text>().text; }
    public static bool Active(string path) { return Host.Find(path).activeInHierarchy; }
}

public class MainMenuTests
{
    [Fact]
    public void StartUpReadsInventoryAndShowsMainMenu()
    {
        Play.Start(paid: true);
        Assert.True(GlobalDataController.HasProVersion());
        Assert.True(Play.Active("MainMenu/mainMenuHolder"));
        Assert.False(Play.Active("MainMenu/savedGamesHolder") || Play.Active("MainMenu/loadingScreen"));

        // An inventory holding only a "coins" purchase turns pro off, and a failed query opens an
        // error popup.
        GoogleIABManager.queryInventorySucceededEvent(new List<GooglePurchase> { new GooglePurchase { productId = "coins" } }, new List<GoogleSkuInfo>());
        Assert.False(GlobalDataController.HasProVersion());
        GoogleIABManager.queryInventoryFailedEvent("offline");
        Assert.Equal("Error!", Play.Text("PopUp/titleText"));
    }

    [Fact]
    public void NewGameShowsLoadingThenGame()
    {
        Play.Start();
        Play.Run("click MainMenu/newGameButton");
        Assert.True(Play.Active("MainMenu/loadingScreen"));
        Assert.Equal("Loading 0%", Play.Text("MainMenu/loadingText"));
        Play.Run("frame");
        Assert.True(Play.Active("CameraRig"));
    }

    [Fact]
    public void LoadGameScreenLocksSlotsAndLoadsSave()
    {
        Play.Start(game: true);
        // Places the first domino from the scroll view, then saves it to slot 1 and confirms in
        // the popup.
        Play.Run("click Objects/scrollviewObjectHolder/0", "call SaveLoad Open", "click SaveLoad/slot1/saveButton", "click PopUp/yesButton");
        // Quits to the menu, confirms, waits two frames for the menu scene, then opens the load
        // screen.
        Play.Run("call Options QuitToMainMenu", "click PopUp/yesButton", "frame 2", "click MainMenu/loadGameButton");

        Assert.True(Play.Active("MainMenu/savedGamesHolder"));
        Assert.Equal(SaveDataController.GetSaveGame(SaveDataController.SaveGameType.Slot1).SaveDateTime.ToString("MM/dd/yy-HH:mm:ss"), Play.Text("MainMenu/slot1/infoText"));
        // Without pro, slot 2 shows a lock image and has no load button.
        Assert.True(Play.Active("MainMenu/slot2/lockImage") && !Play.Active("MainMenu/slot2/loadGame"));
        GlobalDataController.SetProVersion(true);
        // The slots only update when the load screen is opened again after pro changes.
        Play.Run("click MainMenu/loadGameButton");
        Assert.Equal("Empty", Play.Text("MainMenu/slot2/infoText"));
        Assert.False(Play.Active("MainMenu/slot2/lockImage") || Play.Active("MainMenu/slot2/loadGame"));

        Play.Run("click MainMenu/slot1/loadGame", "frame 2");
        // Loading slot 1 brings back only the one domino placed before the save.
        Assert.Equal("Domino", Assert.Single(ObjectManager.InGameObjects).name);
    }

    [Fact]
    public void BackShowsMainMenu()
    {
        Play.Start();
        Play.Run("click MainMenu/loadGameButton", "click MainMenu/toMainMenuButton");
        Assert.True(Play.Active("MainMenu/mainMenuHolder") && !Play.Active("MainMenu/savedGamesHolder"));
    }

    [Fact]
    public void GoProAsksThenBuysOnlyWhenPaid()
    {
        Play.Start();
        Play.Run("click MainMenu/buyButton", "click PopUp/noButton");
        Assert.False(Play.Active("PopUp/holder"));
        Play.Run("click MainMenu/buyButton", "click PopUp/yesButton");
        // Saying yes when the purchase fails turns the popup into a one-button error.
        Assert.Equal("Error purchasing!", Play.Text("PopUp/titleText"));
        Assert.True(Play.Active("PopUp/acceptButton") && !Play.Active("PopUp/yesButton"));
        Play.Run("click PopUp/acceptButton");
        Assert.False(Play.Active("PopUp/holder") || GlobalDataController.HasProVersion());

        IAP.paid = true;
        Play.Run("click MainMenu/buyButton", "click PopUp/yesButton");
        // A successful purchase also hides the buy button.
        Assert.True(GlobalDataController.HasProVersion() && !Play.Active("MainMenu/buyButton"));
    }

    [Fact]
    public void RestoreGivesProOnlyWhenPaid()
    {
        Play.Start();
        Play.Run("call MainMenu RestoreTransactions");
        // A restore with nothing bought changes nothing and opens no popup.
        Assert.False(GlobalDataController.HasProVersion() || Play.Active("PopUp/holder"));
        IAP.paid = true;
        Play.Run("call MainMenu RestoreTransactions");
        Assert.True(GlobalDataController.HasProVersion());
        Assert.Equal("Welcome back!", Play.Text("PopUp/titleText"));
    }

    [Fact]
    public void FacebookOpensPage()
    {
        Play.Start();
        Assert.Contains("OpenURL https://www.facebook.com/", Play.Output("click MainMenu/facebookButton"));
    }

    [Fact]
    public void QuitAsksFirst()
    {
        Play.Start();
        Play.Run("click MainMenu/quitButton", "click PopUp/noButton");
        Assert.False(Player.Quitting);
        Play.Run("click MainMenu/quitButton", "click PopUp/yesButton");
        Assert.True(Player.Quitting);
    }

    [Fact]
    public void LockedSlotOffersPro()
    {
        Play.Start(game: true, paid: true);
        // Pro is turned off after the paid start, so slot 2 is locked and the Go Pro purchase can
        // succeed.
        GlobalDataController.SetProVersion(false);
        Play.Run("call SaveLoad Open", "click SaveLoad/slot2/lockedButton");
        Assert.Equal("Go Pro!", Play.Text("PopUp/titleText"));
        Play.Run("click PopUp/yesButton");
        Assert.True(Play.Active("SaveLoad/slot2/saveButton") && !Play.Active("SaveLoad/slot2/lockImage"));
    }
}
