/*
 * Handles the in-flight touch buttons and the pause menu for the player's warplane. Update does
 * nothing until Initialize binds a WarplaneControler. A press on a speed button sets a flag that
 * Update applies every frame until release, and a press on fire fires once. Buttons sit at 0.7
 * alpha when idle and go to full alpha while pressed. Menu buttons act only when released on the
 * object they were pressed on, and choosing gravity or touch control swaps which sprite set the
 * button fields point to.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayingButtonTouch : MonoBehaviour
{
    [HideInInspector] public WarplaneControler warplaneControler;

    /// <summary>
    /// Points at the gravity sprite or the touch sprite, whichever set is active, so the alpha
    /// changes in Update reach the visible buttons.
    /// </summary>
    public exSprite speedUpButton;

    public exSprite speedDownButton;

    public exSprite fireButton;

    public WarplaneTouchControler warplaneTouchControler;

    public UIManager uiManager;

    public Camera cam;

    public GameObject gravityControlUI;

    public exSprite speedUpButton_Gravity;

    public exSprite speedDownButton_Gravity;

    public exSprite fireButton_Gravity;

    public GameObject touchControlUI;

    public exSprite speedUpButton_Touch;

    public exSprite speedDownButton_Touch;

    public exSprite fireButton_Touch;

    public ButtonUIState gravityButton;

    public ButtonUIState touchButton;

    public Transform playerHpAndMissileInfo;

    private Ray ray;

    private RaycastHit hit;

    /// <summary>
    /// Set to 0x100 in the constructor, a single-bit mask, so raycasts only hit that one layer.
    /// </summary>
    private LayerMask layer;

    /// <summary>
    /// Held-button flags. They are set on press, cleared on release and read every frame in Update.
    /// </summary>
    private bool isSpeedUp;

    private bool isSpeedDown;

    /// <summary>
    /// Object pressed by the latest touch that hit a button. It is shared by all touches.
    /// </summary>
    private GameObject touchingButton;

    private ButtonUIState touchingButtonUIState;

    public PlayingButtonTouch()
    {
        layer = 0x100;
    }

    /// <summary>
    /// Must run before Update does anything. It starts with the gravity sprite set and dims its
    /// three buttons to 0.7 alpha.
    /// </summary>
    public virtual void Initialize(WarplaneControler controler)
    {
        warplaneControler = controler;
        warplaneTouchControler.warplaneControler = controler;
        speedUpButton = speedUpButton_Gravity;
        speedDownButton = speedDownButton_Gravity;
        fireButton = fireButton_Gravity;
        Color fireColor;
        fireColor = fireButton.color;
        fireColor.a = 0.7f;
        fireButton.color = fireColor;
        Color speedUpColor;
        speedUpColor = speedUpButton.color;
        speedUpColor.a = 0.7f;
        speedUpButton.color = speedUpColor;
        Color speedDownColor;
        speedDownColor = speedDownButton.color;
        speedDownColor.a = 0.7f;
        speedDownButton.color = speedDownColor;
    }

    /// <summary>
    /// Stops touch steering, shows the gravity UI and points the button fields at the gravity
    /// sprites. It then sets both toggles, saves the choice and moves the HP and missile info to x
    /// -4.73.
    /// </summary>
    public virtual void ChooseGravityControler()
    {
        warplaneTouchControler.StopTouchControler();
        warplaneControler.isTouchControl = false;
        touchControlUI.SetActive(false);
        gravityControlUI.SetActive(true);
        speedUpButton = speedUpButton_Gravity;
        speedDownButton = speedDownButton_Gravity;
        fireButton = fireButton_Gravity;
        gravityButton.ClickTrueFalse(true);
        touchButton.ClickTrueFalse(false);
        PlayerInformation.SetControler(false);
        playerHpAndMissileInfo.localPosition = new Vector3(-4.73f, -11.39f, 0f);
    }

    /// <summary>
    /// Mirrors ChooseGravityControler. It starts the touch controller as a coroutine and moves the
    /// HP and missile info to x -7.64.
    /// </summary>
    public virtual void ChooseTouchControler()
    {
        StartCoroutine(warplaneTouchControler.ActiveTouchControler());
        warplaneControler.isTouchControl = true;
        gravityControlUI.SetActive(false);
        touchControlUI.SetActive(true);
        speedUpButton = speedUpButton_Touch;
        speedDownButton = speedDownButton_Touch;
        fireButton = fireButton_Touch;
        gravityButton.ClickTrueFalse(false);
        touchButton.ClickTrueFalse(true);
        PlayerInformation.SetControler(true);
        playerHpAndMissileInfo.localPosition = new Vector3(-7.64f, -11.39f, 0f);
    }

    public virtual void Update()
    {
        if (warplaneControler)
        {
            // Speed follows the held flags. Both may be set at once, and NormalSpeed runs only
            // when neither is.
            if (isSpeedUp) warplaneControler.SpeedUp();
            if (isSpeedDown) warplaneControler.SpeedDown();
            if (!isSpeedUp && !isSpeedDown) warplaneControler.NormalSpeed();
            int i;
            for (i = 0; i < Input.touchCount; i++)
            {
                if (Input.touches[i].phase == TouchPhase.Began)
                {
                    ray = cam.ScreenPointToRay(Input.touches[i].position);
                    bool anyHit;
                    anyHit = Physics.Raycast(ray, out hit, 100f, layer);
                    if (anyHit)
                    {
                        touchingButton = hit.collider.gameObject;
                        touchingButtonUIState = touchingButton.GetComponent(typeof(ButtonUIState)) as ButtonUIState;
                        if (touchingButtonUIState && !touchingButtonUIState.isTureFalseButton) touchingButtonUIState.ClickOn();

                        if (hit.collider.name == "SpeedUpButton")
                        {
                            isSpeedUp = true;
                            Color speedUpColor;
                            speedUpColor = speedUpButton.color;
                            speedUpColor.a = 1f;
                            speedUpButton.color = speedUpColor;
                        }

                        if (hit.collider.name == "SpeedDownButton")
                        {
                            isSpeedDown = true;
                            Color speedDownColor;
                            speedDownColor = speedDownButton.color;
                            speedDownColor.a = 1f;
                            speedDownButton.color = speedDownColor;
                        }

                        if (hit.collider.name == "FireButton")
                        {
                            // Firing happens on the press, not on release, and once per touch.
                            warplaneControler.OpenFire();
                            Color fireColor;
                            fireColor = fireButton.color;
                            fireColor.a = 1f;
                            fireButton.color = fireColor;
                        }
                    }
                }

                if (Input.touches[i].phase == TouchPhase.Ended)
                {
                    ray = cam.ScreenPointToRay(Input.touches[i].position);
                    bool anyHit;
                    anyHit = Physics.Raycast(ray, out hit, 100f, layer);
                    if (anyHit)
                    {
                        // Releasing on fire only restores its alpha. A release on any other button
                        // clears both speed flags, so lifting a finger from a menu button also
                        // ends a held speed.
                        if (hit.collider.name == "FireButton")
                        {
                            Color fireColor;
                            fireColor = fireButton.color;
                            fireColor.a = 0.7f;
                            fireButton.color = fireColor;
                        }
                        else
                        {
                            isSpeedUp = false;
                            isSpeedDown = false;
                            Color speedUpColor;
                            speedUpColor = speedUpButton.color;
                            speedUpColor.a = 0.7f;
                            speedUpButton.color = speedUpColor;
                            Color speedDownColor;
                            speedDownColor = speedDownButton.color;
                            speedDownColor.a = 0.7f;
                            speedDownButton.color = speedDownColor;
                            warplaneControler.NormalSpeed();
                            // Menu actions run only when the release hits the object that was
                            // pressed.
                            if (hit.collider.gameObject == touchingButton)
                            {
                                if (hit.collider.name == "OptionsButton")
                                {
                                    warplaneControler.audio.enabled = false;
                                    // Pausing sets timeScale to 0. Update keeps running because it
                                    // doesn't depend on timeScale, so the pause buttons still
                                    // respond.
                                    Time.timeScale = 0f;
                                    uiManager.playingUIs.SetActive(false);
                                    uiManager.optionsUIs.SetActive(true);
                                }
                                else if (hit.collider.name == "ResumeButton")
                                {
                                    // Engine sound comes back only when the effect-sound setting
                                    // is 0, and touch steering restarts if it is the chosen mode.
                                    if (PlayerInformation.effectSound == 0)
                                        warplaneControler.audio.enabled = true;
                                    Time.timeScale = 1f;
                                    uiManager.playingUIs.SetActive(true);
                                    uiManager.optionsUIs.SetActive(false);
                                    if (warplaneControler.isTouchControl)
                                        StartCoroutine(warplaneTouchControler.ActiveTouchControler());
                                }
                                else if (hit.collider.name == "RestartButton")
                                {
                                    // timeScale is set back to 1 after the load call because a
                                    // level load doesn't reset it, and the pause may have left it
                                    // at 0.
                                    Application.LoadLevel(Application.loadedLevelName);
                                    Time.timeScale = 1f;
                                }
                                else if (hit.collider.name == "MainMenuButton")
                                {
                                    Application.LoadLevel("MainMenu");
                                    Time.timeScale = 1f;
                                }
                                else if (hit.collider.name == "CalibrationButton")
                                    warplaneControler.SetCorrectionY();
                                else if (hit.collider.name == "GravityButton")
                                    ChooseGravityControler();
                                else if (hit.collider.name == "TouchButton")
                                    ChooseTouchControler();
                            }
                            else
                            {
                                if (touchingButtonUIState && !touchingButtonUIState.isTureFalseButton)
                                    touchingButtonUIState.ClickOut();
                                touchingButton = null;
                                touchingButtonUIState = null;
                            }
                        }
                    }
                    else if (Input.touchCount <= 1)
                    {
                        // Reached when the release hit no button and it is the only touch, since
                        // touchCount still counts a touch in its Ended phase. This way a second
                        // finger lifting elsewhere doesn't end a held speed.
                        isSpeedUp = false;
                        isSpeedDown = false;
                        Color speedUpColor;
                        speedUpColor = speedUpButton.color;
                        speedUpColor.a = 0.7f;
                        speedUpButton.color = speedUpColor;
                        Color speedDownColor;
                        speedDownColor = speedDownButton.color;
                        speedDownColor.a = 0.7f;
                        speedDownButton.color = speedDownColor;
                        warplaneControler.NormalSpeed();
                    }

                    // Every release clears the shared press state, even when the branch above has
                    // already cleared it.
                    if (touchingButtonUIState && !touchingButtonUIState.isTureFalseButton)
                        touchingButtonUIState.ClickOut();
                    touchingButton = null;
                    touchingButtonUIState = null;
                }
            }
        }
    }
}
