/*
 * Turns touches on the main menu into menu actions. Update casts a ray from each touch into one
 * layer when the touch starts and again when it ends. A press records the hit object and shows its
 * pressed look, dragging too far cancels the press, and a release acts only when it lands on that
 * same object, choosing the action by tag or collider name. Most screen changes are handed as
 * delegates to one of the two BlackWall objects, and those callbacks (ToMapMenu, ToHangarMenu,
 * ToReadyMenu, ToStoreMenu, ToOptionsMenu, ShowLoadingAndTips) switch the menu roots.
 * BarButtonControl disables the collider of the chosen bottom-bar button, and ResetMenuUI undoes
 * the layout shifts that ToReadyMenu makes.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MainMenuButtonTouch : MonoBehaviour
{
    /// <summary>
    /// Object hit by the press still in progress. It is shared by all touches, so a later press
    /// replaces it, and a release only acts when its ray hits this same object.
    /// </summary>
    public GameObject isTouchButton;

    /// <summary>
    /// Null when the pressed object has no ButtonUIState, which is why every use below checks it
    /// first.
    /// </summary>
    public ButtonUIState isTouchButtonUIState;

    /// <summary>
    /// Set while a non-boss scene's mission panel is open. When it is non-null, the next GameScene
    /// tap goes straight to the ready menu, and GameScene_Back can close the panel.
    /// </summary>
    public GameScene gameScene;

    public HangarMenu hangarMenu;

    public ReadyMenu readyMenu;

    public StoreMenu storeMenu;

    public LoadingMenu loadingMenu;

    public BlackWall blackWall_Far;

    public BlackWall blackWall_Near;

    public GameObject mapSlideTrigger;

    public GameObject hangarMenuRoot;

    public Transform hangarMenuUnlockRoot;

    public GameObject missionsMenuRoot;

    public GameObject readyMenuRoot;

    public GameObject storeMenuRoot;

    public GameObject optionMenuRoot;

    public Collider mapButtonTrigger;

    public Collider hangarButtonTrigger;

    public Collider storeButtonTrigger;

    public Collider optionsButtonTrigger;

    public ButtonUIState mapButtonUIState;

    public ButtonUIState hangarButtonUIState;

    public ButtonUIState storeButtonUIState;

    public ButtonUIState optionsButtonUIState;

    public GameObject menuBar;

    public Transform warplaneInfo;

    public GameObject moneyInfoRoot;

    public exSpriteFont moneyInfoUI;

    /// <summary>
    /// Screen positions for the drag check. oldTouchPosition stays fixed at the press, and
    /// newTouchPosition follows the finger.
    /// </summary>
    private Vector2 newTouchPosition;
    private Vector2 oldTouchPosition;

    public AudioSource bgm;

    /// <summary>
    /// Index 0–3 (map, hangar, store, options) of the bar button chosen last. It starts at 0, so
    /// the first BarButtonControl call re-enables and cancels the map button.
    /// </summary>
    private int barlastButtonIndex;

    public ButtonUIState bgmButton;

    public ButtonUIState sfcButton;

    public ButtonUIState bloomButton;

    /// <summary>
    /// A stored bgm value of 0 means music on. The same check runs again after the BGMButton toggle
    /// in Update.
    /// </summary>
    public virtual void Start()
    {
        if (PlayerInformation.bgm == 0) bgm.Play();
        else bgm.Stop();
    }

    public virtual void Update()
    {
        int i;
        for (i = 0; i < Input.touchCount; i++)
        {
            if (Input.touches[i].phase == TouchPhase.Began)
            {
                Ray ray;
                ray = Camera.main.ScreenPointToRay(Input.touches[i].position);
                RaycastHit hit;
                hit = new RaycastHit();
                LayerMask layer;
                // The mask 0x100 has a single bit set, so the ray only hits colliders on that one
                // layer. The release check below uses the same mask.
                layer = 0x100;
                bool isHit;
                isHit = Physics.Raycast(ray, out hit, 1000f, layer);
                if (isHit)
                {
                    isTouchButton = hit.collider.gameObject;
                    isTouchButtonUIState = isTouchButton.GetComponent(typeof(ButtonUIState)) as ButtonUIState;
                    // Toggle buttons (isTureFalseButton) get no pressed look here. They change
                    // their look only through ClickTrueFalse on release.
                    if (isTouchButtonUIState && !isTouchButtonUIState.isTureFalseButton) isTouchButtonUIState.ClickOn();
                    // Both positions start equal, so the drag distance is measured from the press
                    // point.
                    newTouchPosition = Input.touches[i].position;
                    oldTouchPosition = newTouchPosition;
                }
            }
            else if (Input.touches[i].phase == TouchPhase.Moved)
            {
                if (isTouchButton)
                {
                    newTouchPosition = Input.touches[i].position;
                    float distance;
                    // The distance is taken in world units after ScreenToWorldPoint and is
                    // squared. The press is cancelled once the finger has moved sqrt(10), about
                    // 3.16 world units, from where it went down.
                    distance = (
                        Camera.main.ScreenToWorldPoint(newTouchPosition) -
                            Camera.main.ScreenToWorldPoint(oldTouchPosition)
                        ).sqrMagnitude;
                    if (!(distance < 10))
                    {
                        isTouchButton = null;
                        if (isTouchButtonUIState)
                        {
                            if (!isTouchButtonUIState.isTureFalseButton) isTouchButtonUIState.ClickCancel();
                            isTouchButtonUIState = null;
                        }
                    }
                }
            }
            else if (Input.touches[i].phase == TouchPhase.Ended)
            {
                Ray ray2;
                ray2 = Camera.main.ScreenPointToRay(Input.touches[i].position);
                RaycastHit hit2;
                hit2 = new RaycastHit();
                LayerMask layer2;
                layer2 = 0x100;
                bool isHit2;
                isHit2 = Physics.Raycast(ray2, out hit2, 1000f, layer2);
                // A release counts only when its ray hits the very object that was pressed.
                // Sliding onto another button and lifting just resets the press further down.
                if (isHit2 && hit2.collider.gameObject == isTouchButton)
                {
                    if (hit2.collider.CompareTag("GameScene"))
                    {
                        // No mission panel is open yet. A normal scene opens its panel and hides
                        // the map slide trigger; a boss scene skips the panel and goes straight to
                        // the ready menu.
                        if (!gameScene)
                        {
                            gameScene = hit2.collider.GetComponent(typeof(GameScene)) as GameScene;
                            if (!gameScene.isBossScene)
                            {
                                gameScene.MissionsOpen();
                                mapSlideTrigger.SetActive(false);
                            }
                            else
                            {
                                // Copies the chosen scene's values into PlayerInformation, where
                                // ToReadyMenu and LoadScene read them later.
                                PlayerInformation.sceneNum = gameScene.sceneName;
                                PlayerInformation.sceneType = gameScene.sceneType;
                                PlayerInformation.sceneRouteNum = gameScene.sceneRouteNum;
                                PlayerInformation.missionName = gameScene.missionName;
                                PlayerInformation.sceneMissionNum = gameScene.sceneMissionNum;
                                PlayerInformation.sceneIndex = gameScene.sceneIndex;
                                PlayerInformation.missionNum = gameScene.missionNum;
                                // Cleared so that the next GameScene tap starts from the no-panel
                                // branch again.
                                gameScene = null;
                                blackWall_Near.ActiveBlackWall(new CompilerGenerated.di(ToReadyMenu));
                            }
                        }
                        else
                        {
                            // A panel is already open, so this tap picks a mission. Its data is
                            // copied the same way and the ready menu opens, while gameScene keeps
                            // its value.
                            GameScene scene;
                            scene = hit2.collider.GetComponent(typeof(GameScene)) as GameScene;
                            PlayerInformation.sceneNum = scene.sceneName;
                            PlayerInformation.sceneType = scene.sceneType;
                            PlayerInformation.sceneRouteNum = scene.sceneRouteNum;
                            PlayerInformation.missionName = scene.missionName;
                            PlayerInformation.sceneMissionNum = scene.sceneMissionNum;
                            PlayerInformation.sceneIndex = scene.sceneIndex;
                            PlayerInformation.missionNum = scene.missionNum;
                            blackWall_Near.ActiveBlackWall(new CompilerGenerated.di(ToReadyMenu));
                        }
                    }
                    else if (hit2.collider.name == "GameScene_Back")
                    {
                        // Closes the open panel and turns map sliding back on, undoing what the
                        // first GameScene tap did.
                        gameScene.MissionsClose();
                        gameScene = null;
                        mapSlideTrigger.SetActive(true);
                    }
                    else if (hit2.collider.name == "HangarPreviousButton")
                        hangarMenu.Previous();
                    else if (hit2.collider.name == "HangarNextButton")
                        hangarMenu.Next();
                    else if (hit2.collider.name == "MapButton")
                    {
                        // Each bar button gives its screen switch to the far black wall as a
                        // delegate, then marks itself as the selected bar button.
                        blackWall_Far.ActiveBlackWall(new CompilerGenerated.di(ToMapMenu));
                        BarButtonControl(0);
                    }
                    else if (hit2.collider.name == "HangarButton")
                    {
                        blackWall_Far.ActiveBlackWall(new CompilerGenerated.di(ToHangarMenu));
                        BarButtonControl(1);
                    }
                    else if (hit2.collider.name == "StoreButton")
                    {
                        blackWall_Far.ActiveBlackWall(new CompilerGenerated.di(ToStoreMenu));
                        BarButtonControl(2);
                    }
                    else if (hit2.collider.name == "OptionsButton")
                    {
                        blackWall_Far.ActiveBlackWall(new CompilerGenerated.di(ToOptionsMenu));
                        BarButtonControl(3);
                    }
                    else if (hit2.collider.name == "BackToMapMenuButton")
                        blackWall_Near.ActiveBlackWall(new CompilerGenerated.di(ToMapMenu));
                    else if (hit2.collider.name == "PlayButton")
                    {
                        // The chosen warplane is saved before the loading sequence is started.
                        PlayerInformation.SaveUsingWarplane();
                        blackWall_Near.ActiveBlackWall(new CompilerGenerated.di(ShowLoadingAndTips));
                    }
                    else if (hit2.collider.name == "BuyWarplaneButton")
                        hangarMenu.BuyWarplane(new CompilerGenerated.di(UpdateMoneyInfoUI));
                    else if (hit2.collider.name == "PayButton_0.99")
                        storeMenu.Pay(0);
                    else if (hit2.collider.name == "PayButton_1.99")
                        storeMenu.Pay(1);
                    else if (hit2.collider.name == "PayButton_3.99")
                        storeMenu.Pay(2);
                    else if (hit2.collider.name == "PayButton_5.99")
                        storeMenu.Pay(3);
                    else if (hit2.collider.name == "BGMButton")
                    {
                        // ClickTrueFalse flips the toggle, and its result is stored as the new
                        // setting. Music is then started or stopped from the stored value, as in
                        // Start.
                        PlayerInformation.SetBGM(hit2.collider.GetComponent<ButtonUIState>().ClickTrueFalse());
                        if (PlayerInformation.bgm == 0) bgm.Play();
                        else bgm.Stop();
                    }
                    else if (hit2.collider.name == "SFXButton")
                        PlayerInformation.SetEffectSound(hit2.collider.GetComponent<ButtonUIState>().ClickTrueFalse());
                    else if (hit2.collider.name == "BloomButton")
                        PlayerInformation.SetBloomEffect(hit2.collider.GetComponent<ButtonUIState>().ClickTrueFalse());
                    else if (hit2.collider.name == "MoreGamesButton")
                        Application.OpenURL("market://search?q=pub:Example Games");
                    else if (hit2.collider.name == "RateButton")
                        Application.OpenURL("market://details?id=com.example.flightgame");
                }
                // Every release clears the press state, whether or not it triggered an action, and
                // non-toggle buttons go back to their normal look.
                isTouchButton = null;
                if (isTouchButtonUIState)
                {
                    if (!isTouchButtonUIState.isTureFalseButton) isTouchButtonUIState.ClickOut();
                    isTouchButtonUIState = null;
                }
            }
        }
    }

    /// <summary>
    /// Disables the collider of the newly chosen bar button so it can't be tapped again. It also
    /// restores the previous one by re-enabling its collider and cancelling its pressed look.
    /// Example: going from map (0) to store (2) enables and cancels the map button, disables the
    /// store collider and stores 2. A value outside 0–3 matches neither switch but is still stored.
    /// </summary>
    public virtual void BarButtonControl(int newBarButtonIndex)
    {
        switch (barlastButtonIndex)
        {
            case 0:
                mapButtonTrigger.enabled = true;
                mapButtonUIState.ClickCancel();
                break;
            case 1:
                hangarButtonTrigger.enabled = true;
                hangarButtonUIState.ClickCancel();
                break;
            case 2:
                storeButtonTrigger.enabled = true;
                storeButtonUIState.ClickCancel();
                break;
            case 3:
                optionsButtonTrigger.enabled = true;
                optionsButtonUIState.ClickCancel();
                break;
        }

        switch (newBarButtonIndex)
        {
            case 0:
                mapButtonTrigger.enabled = false;
                break;
            case 1:
                hangarButtonTrigger.enabled = false;
                break;
            case 2:
                storeButtonTrigger.enabled = false;
                break;
            case 3:
                optionsButtonTrigger.enabled = false;
                break;
        }

        barlastButtonIndex = newBarButtonIndex;
    }

    public virtual void UpdateMoneyInfoUI()
    {
        // Builds the label from a dollar sign followed by the text FigureInsertComma returns for
        // the current money.
        moneyInfoUI.text = RuntimeServices.op_Addition("$", FigureToString.FigureInsertComma(PlayerInformation.GetMoney()));
    }

    /// <summary>
    /// Undoes ToReadyMenu. It shows the bar again, hides the ready panel, puts the unlock root and
    /// the warplane info back at y -88 and -30.45239, and returns the hangar to state 0.
    /// </summary>
    public virtual void ResetMenuUI()
    {
        menuBar.SetActive(true);
        readyMenuRoot.SetActive(false);
        Vector3 unlockRootPosition;
        unlockRootPosition = hangarMenuUnlockRoot.localPosition;
        unlockRootPosition.y = -88f;
        hangarMenuUnlockRoot.localPosition = unlockRootPosition;
        Vector3 warplaneInfoPosition;
        warplaneInfoPosition = warplaneInfo.localPosition;
        warplaneInfoPosition.y = -30.45239f;
        warplaneInfo.localPosition = warplaneInfoPosition;
        hangarMenu.state = 0;
    }

    /// <summary>
    /// Only the missions root stays visible, and the money panel is hidden.
    /// </summary>
    public virtual void ToMapMenu()
    {
        missionsMenuRoot.SetActive(true);
        hangarMenuRoot.SetActive(false);
        moneyInfoRoot.SetActive(false);
        storeMenuRoot.SetActive(false);
        optionMenuRoot.SetActive(false);
        // menuBar is only inactive after ToReadyMenu, so leaving the ready screen this way
        // restores the normal layout first.
        if (!menuBar.active) ResetMenuUI();
    }

    public virtual void ToHangarMenu()
    {
        hangarMenuRoot.SetActive(true);
        missionsMenuRoot.SetActive(false);
        moneyInfoRoot.SetActive(true);
        storeMenuRoot.SetActive(false);
        optionMenuRoot.SetActive(false);
        // Calls hangarMenu.Start directly, so its setup runs again on every visit, and then
        // rebuilds the money label.
        hangarMenu.Start();
        UpdateMoneyInfoUI();
    }

    /// <summary>
    /// Reuses the hangar view as the ready screen. The bar is hidden, the unlock root and warplane
    /// info move to y -100.7 and -43.48834, and the hangar is put in state 1; ResetMenuUI reverses
    /// each of these steps.
    /// </summary>
    public virtual void ToReadyMenu()
    {
        menuBar.SetActive(false);
        hangarMenuRoot.SetActive(true);
        missionsMenuRoot.SetActive(false);
        readyMenuRoot.SetActive(true);
        moneyInfoRoot.SetActive(true);
        Vector3 unlockRootPosition;
        unlockRootPosition = hangarMenuUnlockRoot.localPosition;
        unlockRootPosition.y = -100.7f;
        hangarMenuUnlockRoot.localPosition = unlockRootPosition;
        Vector3 warplaneInfoPosition;
        warplaneInfoPosition = warplaneInfo.localPosition;
        warplaneInfoPosition.y = -43.48834f;
        warplaneInfo.localPosition = warplaneInfoPosition;
        hangarMenu.state = 1;
        // Mission info is filled from the PlayerInformation values set by the GameScene tap,
        // before the hangar runs its setup again.
        readyMenu.UpdateMissionInfo();
        hangarMenu.Start();
        UpdateMoneyInfoUI();
    }

    /// <summary>
    /// Like ToMapMenu, this restores the normal layout when arriving from the ready screen, after
    /// the money label is shown.
    /// </summary>
    public virtual void ToStoreMenu()
    {
        storeMenuRoot.SetActive(true);
        missionsMenuRoot.SetActive(false);
        hangarMenuRoot.SetActive(false);
        optionMenuRoot.SetActive(false);
        moneyInfoRoot.SetActive(true);
        UpdateMoneyInfoUI();
        if (!menuBar.active) ResetMenuUI();
    }

    public virtual void ToOptionsMenu()
    {
        // A stored value of 1 switches the matching toggle to its false state, so the screen
        // matches the saved settings. A value of 0 leaves the toggle as it is.
        if (PlayerInformation.bgm == 1) bgmButton.ClickFalse();
        if (PlayerInformation.effectSound == 1) sfcButton.ClickFalse();
        if (PlayerInformation.bloomEffect == 1) bloomButton.ClickFalse();
        optionMenuRoot.SetActive(true);
        storeMenuRoot.SetActive(false);
        missionsMenuRoot.SetActive(false);
        hangarMenuRoot.SetActive(false);
        moneyInfoRoot.SetActive(false);
    }

    /// <summary>
    /// Runs the loading sequence as a coroutine and gives it the near wall's StopBlackWall and
    /// LoadScene as its two callbacks.
    /// </summary>
    public virtual void ShowLoadingAndTips()
    {
        StartCoroutine(loadingMenu.PlayLoadingMenu(
            new CompilerGenerated.di(blackWall_Near.StopBlackWall),
            new CompilerGenerated.di(LoadScene)));
    }

    public virtual void LoadScene()
    {
        // Loads by name the text of sceneIndex + 1, since adding an empty string turns the int
        // into a string. For example, sceneIndex 2 loads the level named "3".
        Application.LoadLevel(RuntimeServices.op_Addition(PlayerInformation.sceneIndex + 1, string.Empty));
    }
}
