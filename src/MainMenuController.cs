using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Main menu controller.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// Static so the chosen slot survives loading the Game scene. Start resets it to None, so a
    /// plain new game loads no slot.
    /// </summary>
    public   static SaveGameToLoad SaveGameName; // Helper when loading game
    public   enum                  SaveGameToLoad { None, slot1, slot2, slot3 }
    public   GameObject            mainMenuHolder;
    public   GameObject            savedGamesHolder;
    public   GameObject            loadingScreen;
    public   Button                newGameButton;
    public   Button                loadGameButton;
    public   Button                facebookButton;
    public   Button                buyButton;
    public   Button                quitButton;
    public   Button                toMainMenuButton;
    public   UI_Save_Slot          slot1;
    public   UI_Save_Slot          slot2;
    public   UI_Save_Slot          slot3;
    public   Text                  loadingText;
    
    
    private  void Start()
    {
        // Setup IAP
        IAP.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // Inventory results arrive through these events. They are subscribed before queryInventory
        // is called.
        GoogleIABManager.queryInventorySucceededEvent
            += queryInventorySucceededEvent;
        
        GoogleIABManager.queryInventoryFailedEvent
            += queryInventoryFailedEvent;

        string[] skus =
        {
            "pro_version"
        };

        // The same id is listed as both consumable and sku.
        string[] consumables =
        {
            "pro_version"
        };
        
        // load inventory to see if user has pro version or not
        GoogleIAB.queryInventory(skus);

        // Get products data from Google (NOT CURRENTLY NEEDED, ONLY INSTALLED FOR FUTURE TEST PURPOSES)
        IAP.requestProductData(consumables, skus, productList => {
            Debug.Log("Product list received");
            Prime31.Utils.logObject(productList);
        });

        SaveGameName = SaveGameToLoad.None;
        
        // Attach listeners to buttons
        newGameButton.onClick.AddListener(OpenNewGame);
        loadGameButton.onClick.AddListener(OpenSavedGames);
        facebookButton.onClick.AddListener(OpenFacebookPage);
        buyButton.onClick.AddListener(BuyPro);
        toMainMenuButton.onClick.AddListener(OpenMainMenu);
        quitButton.onClick.AddListener(QuitGame);

        // Always open the main menu screen at start
        OpenMainMenu();
    }


    // When inventory from Google IAP is loaded
    private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Prime31.Utils.logObject(purchases);
        Prime31.Utils.logObject( skus );

        // Check Products from the Purchased list where ProductId == "pro_version" 
        foreach (GooglePurchase product in purchases)
        {
            // The first matching purchase sets pro and stops the loop. Each non-matching purchase
            // before it sets pro to false. An empty list leaves the stored flag untouched.
            if (product.productId == "pro_version")
            {
                GlobalDataController.SetProVersion(true);
                break;
            }
            else
            {
                GlobalDataController.SetProVersion(false);
            }
        }
    }


    // Display a popup about network error
    private void queryInventoryFailedEvent(string error)
    {
        // On failure the pro flag is left as it was.
        PopUp.OpenWarningAcceptBox("Error!", "Failed to get purchases from Google. Try again later");
        Debug.Log("queryInventoryFailedEvent: " + error);
    }

    // Display a pop-up for confirming quit
    public void QuitGame()
    {
        // The application quits only on Yes.
        PopUp.OpenYesNoBox("Wait!", "Are you sure you want to quit the game?", (() => { Application.Quit(); } ));
    }

    // Open Load Game menu
    public void OpenSavedGames()
    {
        InitializeLoadingMenu();
        mainMenuHolder.gameObject.SetActive(false);
        savedGamesHolder.gameObject.SetActive(true);
        loadingScreen.gameObject.SetActive(false);
    }

    // Open loading screen
    public void OpenLoadingScreen()
    {
        mainMenuHolder.gameObject.SetActive(false);
        savedGamesHolder.gameObject.SetActive(false);
        loadingScreen.gameObject.SetActive(true);
    }

    public void RestoreTransactions()
    {
        // Runs once per restored product. Only the pro id unlocks anything, and the others are
        // just logged.
        IAP.restoreCompletedTransactions((productId) =>
        {
            if (productId == "pro_version")
            {
                PopUp.OpenWarningAcceptBox("Welcome back!", "Successfully restored the pro version, enjoy!");
                GlobalDataController.SetProVersion(true);
            }
            Debug.Log("restored purchased product: " + productId);
        });
    }

    // Open the main menu
    public void OpenMainMenu()
    {
        mainMenuHolder.gameObject.SetActive(true);
        savedGamesHolder.gameObject.SetActive(false);
        loadingScreen.gameObject.SetActive(false);
    }
    
    
    public void BuyPro()
    {
        // Get confirmation
        PopUp.OpenYesNoBox("Go Pro!", "Remove Ads, get 3 save slots and Unlock More content!", LaunchIAP);
    }

    // Display the IAP screen -> Send request to buy pro version
    public void LaunchIAP()
    {
        string sku = "pro_version";

        // Success stores pro and hides the buy button. Failure shows the returned error text.
        IAP.purchaseConsumableProduct(sku, (didSucceed, error) =>
        {
            Debug.Log("purchasing product " + sku + " result: " + didSucceed);

            if (didSucceed)
            {
                GlobalDataController.SetProVersion(true);
                buyButton.gameObject.SetActive(false);
            }
            else
            {
                PopUp.OpenWarningAcceptBox("Error purchasing!", "Error: " + error);
            }
        });
    }

    // Send user to facebook
    public void OpenFacebookPage()
    {
        Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
    }


    // Open get new game screen
    public void OpenNewGame()
    {
        // The loading screen is shown first so the progress text is visible while loading.
        OpenLoadingScreen();
        StartCoroutine(LoadLevel("Game"));
    }

    // Load Game Scene via Coroutine
    private IEnumerator LoadLevel(string levelName)
    {
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        while (!async.isDone)
        {
            // Progress is 0..1, so 0.45 displays as "Loading 45%". The yield updates the text once
            // per frame.
            loadingText.text = "Loading " + (async.progress * 100f).ToString() + "%";
            Debug.Log("Loading " + (async.progress * 100f).ToString() + "%");
            yield return null;
        }
    }


    // Initialize loading saved game screen
    public void InitializeLoadingMenu()
    {
        // Set header texts
        slot1.headerText.text = "Slot 1";
        slot2.headerText.text = "Slot 2";
        slot3.headerText.text = "Slot 3";

        // Always unlock slot 1 
        slot1.Unlock(false);
        Debug.Log("Unlocked slot 1");
        
        // Unlock slot 2, 3 if user has pro version
        if (GlobalDataController.HasProVersion())
        {
            Debug.Log("Has pro version");
            slot2.Unlock(false);
            slot3.Unlock(false);
        }
        else
        {
            slot2.Lock();
            slot3.Lock();
        }

        // Add quick separate listener for loading individually
        slot1.loadGame.onClick.RemoveAllListeners();
        // Clearing listeners first means reopening this menu doesn't stack handlers, which would
        // start several loads per click.
        slot1.loadGame.onClick.AddListener(() =>
        {
            // Set before OpenNewGame so the Game scene can read the slot from the static field.
            SaveGameName = SaveGameToLoad.slot1;
            OpenNewGame();
        });
        slot2.loadGame.onClick.RemoveAllListeners();
        slot2.loadGame.onClick.AddListener(() =>
        {
            SaveGameName = SaveGameToLoad.slot2;
            OpenNewGame();
        });
        slot3.loadGame.onClick.RemoveAllListeners();
        slot3.loadGame.onClick.AddListener(() =>
        {
            SaveGameName = SaveGameToLoad.slot3;
            OpenNewGame();
        });

        // Initialize information
        ObjectInfoSaverContainer info = SaveDataController.GetSaveGame(SaveDataController.SaveGameType.Slot1);

        // Null means the slot is empty. The load button is hidden so an empty slot cannot be
        // loaded.
        if (info != null)
        {
            // Format: month/day/two-digit year, then 24-hour time.
            slot1.infoText.text = info.SaveDateTime.ToString("MM/dd/yy-HH:mm:ss");
            slot1.loadGame.gameObject.SetActive(true); // Set button to true to be able to load game
        }
        else
        {
            slot1.infoText.text = "Empty";
            slot1.loadGame.gameObject.SetActive(false); // Disable game loading because slot is empty
        }

        info = SaveDataController.GetSaveGame(SaveDataController.SaveGameType.Slot2);

        if (info != null)
        {
            slot2.infoText.text = info.SaveDateTime.ToString("MM/dd/yy-HH:mm:ss");
            slot2.loadGame.gameObject.SetActive(true); // Set button to true to be able to load game
        }
        else
        {
            slot2.infoText.text = "Empty";
            slot2.loadGame.gameObject.SetActive(false); // Disable game loading because slot is empty
        }
        
        info = SaveDataController.GetSaveGame(SaveDataController.SaveGameType.Slot3);

        if (info != null)
        {
            slot3.infoText.text = info.SaveDateTime.ToString("MM/dd/yy-HH:mm:ss");
            slot3.loadGame.gameObject.SetActive(true); // Set button to true to be able to load game
        }
        else
        {
            slot3.infoText.text = "Empty";
            slot3.loadGame.gameObject.SetActive(false); // Disable game loading because slot is empty
        }
    }
}
