/*
 * Draws and drives the in-game HUD with Unity's immediate-mode GUI: a bottom bar with menu, help
 * and blender buttons, a centred row of ability slots, a sliding help overlay and a full-screen
 * pause menu. Start picks the Danish or English textures and lays out every rect from the screen
 * size. Update polls the mouse and keyboard each frame, showing pressed textures on button-down
 * and firing actions on release, while OnGUI only draws whatever textures are current. Other code
 * fills slots through addAbilityToUI, hands over the creature through setBlendimal (which enables
 * ability input), and resets through clearAbilityGui or setWinState. Wait, Dig, Fly and Explosion
 * get ActivateOnce every frame while their slot is held and have SetHold cleared on release; Jump
 * and Charge only set the creature's next state.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserInterface : MonoBehaviour
{
    // Visual ability buttons
    public Texture blankAbilityTexture;
    public Texture JumpTexture;
    public Texture JumpTexturePressed;
    public Texture JumpTextureGrayed;
    public Texture WaitTexture;
    public Texture WaitTexturePressed;
    public Texture WaitTextureGrayed;

    public Texture DigTexture;
    public Texture DigTexturePressed;
    public Texture DigTextureGrayed;

    public Texture ChargeTexture;
    public Texture ChargeTexturePressed;
    public Texture ChargeTextureGrayed;

    public Texture ExplosionTexture;
    public Texture ExplosionTexturePressed;
    public Texture ExplosionTextureGrayed;
    public Texture FlyTexture;
    public Texture FlyTexturePressed;
    public Texture FlyTextureGrayed;

    // Static visuals
    public Texture guiContainerTexture;


    // Blender button textures
    public Texture ToBlenderTexture;
    public Texture ToBlenderTexturePressed;
    public Texture ToBlenderTextureRed;
    public Texture ToBlenderTextureRedPressed;
    public Texture ToGameTexture;
    public Texture ToGameTexturePressed;

    // Menu button textures
    public Texture ToMenuTexture;
    public Texture ToMenuTexturePressed;

    // Help button textures
    public Texture HelpTexture;
    public Texture HelpTexturePressed;

    // Overlays
    public Texture menuOverlay;
    public Texture mainMenuTex;
    public Texture mainMenuTexPressed;
    public Texture RestartTexDK;
    public Texture RestartTexPressedDK;
    public Texture RestartTexENG;
    public Texture RestartTexPressedENG;
    public Texture ReturnTexDK;
    public Texture ReturnTexPressedDK;
    public Texture ReturnTexENG;
    public Texture ReturnTexPressedENG;
    public Texture SoundOnTexDK;
    public Texture SoundOnTexPressedDK;
    public Texture SoundOnTexENG;
    public Texture SoundOnTexPressedENG;
    public Texture SoundOffTexDK;
    public Texture SoundOffTexPressedDK;
    public Texture SoundOffTexENG;
    public Texture SoundOffTexPressedENG;
    public Texture helpOverlayDK;
    public Texture helpOverlayENG;
    public Texture blinkingTexture;



    /// <summary>
    /// Blank marks an empty slot. NONE is what the ability hit tests return when no slot is under
    /// the pointer, and what convertAbilityNameToType returns for an unknown name.
    /// </summary>
    private enum possibleAbilityType { Jump, Dig, Wait, Charge, Blank, Explosion, Fly, NONE };
    private Blender blender;
    private CameraControl cam;
    private BlendimalStateMachine blendimal;
    private BackgroundFader darthFader;
    /// <summary>
    /// True from a mouse-down on any HUD or menu button until the button is released or the pointer
    /// leaves every button; while true, Update re-runs the hit tests every frame.
    /// </summary>
    private bool btnHeldDownByMouse = false;
    /// <summary>
    /// -1 when no number key is held; otherwise the slot index whose key is down, so
    /// updateBtnHeldDownByKeyboard can keep that slot's hold ability active each frame.
    /// </summary>
    private int btnHeldDownByKeyboard = -1;

    /// <summary>
    /// When true, createAbilityButtons adds one extra slot at the right end of the row and fills it
    /// with Wait.
    /// </summary>
    public bool levelHasWaitAbility = true;
    private float slideSpeed = 8f;
    private int containerHeight = 100;
    private int edgeSpacing = 15;
    private int btnSpacing = 5;
    /// <summary>
    /// Example: a left big button 76 px high gives a help button 76 * 0.55 = 41.8 px high.
    /// </summary>
    private float smallButtonHeight = 0.55f; // Percentage of container
    /// <summary>
    /// Nothing in this class assigns it, so it stays 0 and the bar spans the full screen width,
    /// flush with the bottom edge.
    /// </summary>
    private int screenEdgeSpacing;
    /// <summary>
    /// Set once in Start and then used as the gap between the bar's top and its buttons.
    /// </summary>
    private float topSpacing;

    //Static visuals
    private Texture lBigBtnTex;
    private Texture lSmallBtnTex;
    private Texture rBigBtnTex;
    private Rect guiContainer;
    private Rect lBigBtn;
    private Rect lSmallBtn;
    private Rect rBigBtn;
    private Rect blinkingRect;

    // Inside menu variables
    private Texture m1;
    private Texture m3;
    private Texture m2;
    private Texture m4;
    private Texture restartTex;
    private Texture restartTexPressed;
    private Texture returnTex;
    private Texture returnTexPressed;
    private Texture soundOnTex;
    private Texture soundOnTexPressed;
    private Texture soundOffTex;
    private Texture soundOffTexPressed;

    private Rect menuContainer;
    private Rect returnBtn;
    private Rect restartBtn;
    private Rect soundBtn;
    private Rect mainMenuBtn;
    /// <summary>
    /// The hidden help overlay is parked 5 px past the left edge of the screen, and drawHelp slides
    /// it between this x and 0.
    /// </summary>
    private float menuOutOfScreenOffset = -Screen.width - 5;

    /// <summary>
    /// Three parallel arrays with one entry per slot and length blenderSize, rebuilt by
    /// createAbilityButtons.
    /// </summary>
    private possibleAbilityType[] abilityTypes = null;
    private Rect[] abilityContainers = null;
    private Texture[] abilityTextures = null;
    private Texture helpOverlayTexture;
    private Rect helpOverLayContainer;

    private EnvironmentSoundManager sound;

    private int blenderSize;
    /// <summary>
    /// Index of the next slot addAbilityToUI fills. Slots are filled left to right starting at 0
    /// and reset to 0 by clearAbilityGui.
    /// </summary>
    private int numberOfAddedAbilityButtons;
    /// <summary>
    /// Ends the blinking coroutine's loop once the blender button has been used.
    /// </summary>
    private bool theBlenderButtonHasBeenPressedOnce = false;
    private bool blinkingLight = false;


    // Inside menu
    private bool slideHelp = false, showInGameMenu = false;
    private bool helpShouldSlideIn = false;
    private bool isWinState = false;

    // Abilities
    private Wait waitAbility;
    private Fly flyAbility;
    private Dig digAbility;
    private Explode explodeAbility;

    static Dictionary<string, int> am;

    void Start()
    {
        blender = GetComponentInChildren<Blender>();
        cam = Camera.mainCamera.GetComponent<CameraControl>();
        darthFader = GameObject.Find("BackgroundFade").GetComponent<BackgroundFader>();
        sound = GameObject.Find("EnvironmentSoundManager").GetComponent<EnvironmentSoundManager>();

        // topSpacing still holds its default 0 here, so this yields 15 + 100 * 0 = 15.
        topSpacing = edgeSpacing + containerHeight * topSpacing;

        // Every language other than Danish falls back to the English textures.
        if (Progress.Instance().SelectedLanguage() == Progress.Language.Danish)
        {
            helpOverlayTexture = helpOverlayDK;
            restartTex = RestartTexDK;
            restartTexPressed = RestartTexPressedDK;
            returnTex = ReturnTexDK;
            returnTexPressed = ReturnTexPressedDK;
            soundOnTex = SoundOnTexDK;
            soundOnTexPressed = SoundOnTexPressedDK;
            soundOffTex = SoundOffTexDK;
            soundOffTexPressed = SoundOffTexPressedDK;
        }
        else
        {
            helpOverlayTexture = helpOverlayENG;
            restartTex = RestartTexENG;
            restartTexPressed = RestartTexPressedENG;
            returnTex = ReturnTexENG;
            returnTexPressed = ReturnTexPressedENG;
            soundOnTex = SoundOnTexENG;
            soundOnTexPressed = SoundOnTexPressedENG;
            soundOffTex = SoundOffTexENG;
            soundOffTexPressed = SoundOffTexPressedENG;
        }

        // Menu buttons start unpressed; the sound button starts with the "on" texture whatever
        // AudioListener.volume is.
        m1 = returnTex;
        m2 = restartTex;
        m3 = soundOnTex;
        m4 = mainMenuTex;

        // The overlay is full screen but raised 50 px and starts off screen to the left.
        helpOverLayContainer = new Rect(menuOutOfScreenOffset, -50, Screen.width, Screen.height);

        // createStaticGUI must run before createAbilityButtons, because the ability rects are
        // placed from guiContainer.yMin.
        createInGameMenu();
        createStaticGUI();
        createAbilityButtons();

        // Blinks a light over the blender button until it is first pressed.
        StartCoroutine(blinking());

        // On the first level, the help overlay slides in by itself one second after start.
        if (Application.loadedLevelName == "Level1")
            StartCoroutine(showHelpDelayerUsedAtLevel1Start());
    }

    void Update()
    {
		// Held-button updates run before new input is read, so a held hold-ability gets its
		// ActivateOnce this frame even when the same frame also releases it.
		if( btnHeldDownByMouse )
			updateBtnHeldDownByMouse();

		if( btnHeldDownByKeyboard != -1 )
			updateBtnHeldDownByKeyboard();

        mouseEventHandler();
        keyboardEventHandler();
    }

    void OnGUI()
    {
        if (!showInGameMenu)
        {
            drawInGameButtons();
            drawHelp();
            if (blinkingLight)
                GUI.DrawTexture(blinkingRect, blinkingTexture);
        }
        else
        {
            drawInGameMenu();
        }
    }

    void createInGameMenu()
    {
        // The menu overlay covers the whole screen; the four button rects are fractions of the
        // screen size.
        menuContainer = new Rect(0, 0, (float)Screen.width, (float)Screen.height);

        // Return button
        float XPercentage = 0.31f;
        float YPercentage = 0.34f;
        float XSizePercent = 0.38f;
        float YSizePercent = 0.23f;
        // Example at 1024x768: the Return button sits at (317.4, 261.1) with size 389.1 x 176.6.
        returnBtn = new Rect(XPercentage * Screen.width, YPercentage * Screen.height, XSizePercent * Screen.width, YSizePercent * Screen.height);

        // Restart button
        XPercentage = 0.375f;
        YPercentage = 0.62f;
        XSizePercent = 0.23f;
        YSizePercent = 0.12f;
        restartBtn = new Rect(XPercentage * Screen.width, YPercentage * Screen.height, XSizePercent * Screen.width, YSizePercent * Screen.height);

        // Sound button
        XPercentage = 0.46f;
        YPercentage = 0.783f;
        XSizePercent = 0.15f;
        YSizePercent = 0.08f;
        soundBtn = new Rect(XPercentage * Screen.width, YPercentage * Screen.height, XSizePercent * Screen.width, YSizePercent * Screen.height);

        // Main menu button
        XPercentage = 0.38f;
        YPercentage = 0.895f;
        XSizePercent = 0.1f;
        YSizePercent = 0.07f;
        mainMenuBtn = new Rect(XPercentage * Screen.width, YPercentage * Screen.height, XSizePercent * Screen.width, YSizePercent * Screen.height);
    }

    void createStaticGUI()
    {
        // Example at 600 px screen height: the bar is at y 500, full width, 100 px high.
        guiContainer = new Rect(screenEdgeSpacing, Screen.height - screenEdgeSpacing - containerHeight, (Screen.width - screenEdgeSpacing * 2), containerHeight);

        lBigBtnTex = ToMenuTexture;
        lSmallBtnTex = HelpTexture;
        rBigBtnTex = ToBlenderTexture;

        // Buttons start topSpacing (15) below the bar's top and edgeSpacing (15) in from its left.
        // The usable height is 100 - 15 - 15 = 70, and widths follow each texture's aspect ratio.
        float y = guiContainer.yMin + topSpacing;
        float x = guiContainer.xMin + edgeSpacing;
        float width = (float)ToMenuTexture.width;
        float height = (float)ToMenuTexture.height;
        float guiHeigth = guiContainer.yMax - edgeSpacing - y;
        float guiWidth;
        // One percent of the screen height, for example 6 px at 600 px.
        float wpix = Screen.height * 0.01f;

        //Left big button
        guiHeigth += wpix;
        // The menu button grows by wpix in height and shifts down by wpix / 14 (about 0.43 px at
        // 600 px high), so it extends slightly below the other buttons.
        y += wpix/7/2;
        guiWidth = guiHeigth * (width / height);
        lBigBtn = new Rect(x, y, guiWidth, guiHeigth);

        // Left small button
        width = (float)HelpTexture.width;
        height = (float)HelpTexture.height;
        // The help button is a scaled copy of the grown menu height, bottom-aligned with the bar's
        // inner edge and placed btnSpacing to the right of the menu button.
        guiHeigth *= smallButtonHeight;
        guiWidth = guiHeigth * (width / height);
        y = guiContainer.yMax - edgeSpacing - guiHeigth;
        x = lBigBtn.xMax + btnSpacing;
        lSmallBtn = new Rect(x, y, guiWidth, guiHeigth); // Left small button

        // Right big button
        y = guiContainer.yMin + topSpacing;
        width = (float)ToBlenderTexture.width;
        height = (float)ToBlenderTexture.height;
        guiHeigth = guiContainer.yMax - edgeSpacing - y;
        guiWidth = guiHeigth * (width / height);
        x = guiContainer.xMax - edgeSpacing - guiWidth;
        rBigBtn = new Rect(x, y, guiWidth, guiHeigth);


        // Blinking
        Rect r = rBigBtn;
        float xScale = r.width / ToBlenderTexture.width;
        float yScale = r.height / ToBlenderTexture.height;
        guiWidth = blinkingTexture.width * xScale;
        guiHeigth = blinkingTexture.height * yScale;
        x = r.xMin + r.width / 2 - guiWidth / 2;
        y = r.yMin + r.height / 2 - guiHeigth / 2;
        x += 1;
        blinkingRect = new Rect(x, y, guiWidth, guiHeigth);
    }

    void createAbilityButtons()
    {
        // One slot per blender capacity, plus the Wait slot if the level has one.
        blenderSize = GetComponentInChildren<Blender>().BlenderSize;

        if (levelHasWaitAbility)
            blenderSize++;

        abilityContainers = new Rect[blenderSize];
        abilityTextures = new Texture[blenderSize];
        abilityTypes = new possibleAbilityType[blenderSize];

        // Slots sit 0.4% of the screen height lower than the big buttons, for example 2.4 px at
        // 600 px.
        float cutOffY = Screen.height * 0.004f;

        float height, width;
        // Square slots of 100 - 15 - 15 = 70 px.
        height = width = containerHeight - topSpacing - edgeSpacing;

        // Centres the row ignoring btnSpacing. Example: Screen.width 800 and 3 slots gives 400 -
        // 105 = 295, so slots start at x 295, 370 and 445.
        float startPoint = Screen.width / 2 - blenderSize * width / 2;

        for (int i = 1; i <= blenderSize; i++)
        {
            abilityContainers[i - 1] = new Rect(startPoint + (i - 1) * width + (i - 1) * btnSpacing, guiContainer.yMin + topSpacing + cutOffY, width, height);
            // The Wait slot is always the last one and starts grayed.
            if (levelHasWaitAbility && i == blenderSize)
            {
                abilityTextures[i - 1] = WaitTextureGrayed;
                abilityTypes[i - 1] = possibleAbilityType.Wait;
            }
            else
            {
                abilityTextures[i - 1] = blankAbilityTexture;
                abilityTypes[i - 1] = possibleAbilityType.Blank;
            }
        }
    }




    //------------------EVENT HANDLERS-----------------------------------------   

    void mouseEventHandler()
    {
		// Input.mousePosition counts y from the bottom while GUI rects count from the top, so y is
		// flipped.
		Vector2 mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);



		// Hit tests run in priority order: pause menu, then HUD buttons, then ability slots. Only
		// a miss on all of them lets the click reach the camera, and only outside the bar while
		// the blender is hidden.
		if( Input.GetMouseButtonDown(0) )
		{
			if (checkInGameMenuBtnDownAndChangeTexture(mousePosition))
				btnHeldDownByMouse = true;
			else if (checkStaticBtnDownAndChangeTexture(mousePosition))
				btnHeldDownByMouse = true;
			else
			{
				possibleAbilityType ab;
				
				if( checkAbilityBtnDownAndChangeTexture(mousePosition, out ab) )
				{
					btnHeldDownByMouse = true;
					setHoldAbilities(ab);
				}
				else
				{
					// Reached only when no button was hit, so any stale pressed texture is
					// cleared.
					resetBtnTextures();
					if (!guiContainer.Contains(mousePosition) && !blender.Shown)
					{
						cam.onMouseLeftDown();
					}
				}
			}
			

			
		}

        if (Input.GetMouseButtonUp(0))
        {
			// Releasing anywhere except over the help button closes an open help overlay;
			// releasing over it is handled by checkStaticBtnUp below.
			if(helpShouldSlideIn && !lSmallBtn.Contains(mousePosition))
				helpBtnActivated();
					
            // Actions fire only on release and only if the press started on a button, and
            // checkStaticBtnUp and checkAbilityBtnUp also require the pointer to still be over
            // that button.
            if(btnHeldDownByMouse)
            {
                if(!showInGameMenu)
                {
					checkStaticBtnUp(mousePosition);
					activateAbilityBtnBehaviour(checkAbilityBtnUp(mousePosition));
                }
                else
				checkInGameMenuBtnUp(mousePosition);
            }
            
            
            // Runs on every left-button release, so textures, the held flag and the camera drag
            // are cleared even when no button was involved.
            resetBtnTextures();
            btnHeldDownByMouse = false;
            cam.onMouseLeftRelease();
        }
    }

    void keyboardEventHandler()
    {
        // Escape toggles the pause menu in both directions.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (showInGameMenu)
                returnBtnActivated();
            else
                menuBtnActivated();
        }

        // After setWinState, Space and the number keys are ignored; only Escape still works.
        if (!isWinState)
        {

            if (Input.GetKeyDown(KeyCode.Space))
            {
                // Space closes an open help overlay and then also carries on with the menu or
                // blender action below.
                if (helpShouldSlideIn)
                    helpBtnActivated();

                // While paused, Space toggles sound.
                if (showInGameMenu)
                {
                    soundBtnActivated();
                }
                else
                {
                    // Outside the menu, Space first asks the blender to blend; only if that
                    // returns false is the blender opened or closed.
                    if (!blender.tryBlend())
                        blenderBtnActivated();
                }
            }

            if (blendimal && !showInGameMenu)
            {
                // Key "1" maps to slot 0, "2" to slot 1, and so on.
                for (int i = 0; i < abilityContainers.Length; ++i)
                {
                    if (Input.GetKeyDown((i + 1).ToString()))
                    {
                        btnHeldDownByKeyboard = i;
                        abilityTextures[i] = getPressedTexture(abilityTypes[i]);

                        // Hold abilities start on key-down through setHoldAbilities. Jump and
                        // Charge return false there, so they fire immediately on key-down instead.
                        if (!setHoldAbilities(abilityTypes[i]))
                            activateAbilityBtnBehaviour(abilityTypes[i]);
                        
                    }

                    if (Input.GetKeyUp((i + 1).ToString()))
                    {
                        btnHeldDownByKeyboard = -1;
                        abilityTextures[i] = getUnPressedTexture(abilityTypes[i]);

                        // On key-up a hold ability gets one more ActivateOnce, then
                        // activateAbilityBtnBehaviour clears its SetHold.
                        if (setHoldAbilities(abilityTypes[i]))
                            activateAbilityBtnBehaviour(abilityTypes[i]);
                    }


                }
            }
        }
    }

    void updateBtnHeldDownByMouse()
    {
        Vector2 mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		// Stays NONE when the HUD check succeeds first, because the && short-circuits and the
		// ability check never assigns it.
		possibleAbilityType ab = possibleAbilityType.NONE;

		// If the pointer has slid off every button, the press is cancelled: textures reset and any
		// hold ability is stopped without firing a release action.
		if( !checkStaticBtnDownAndChangeTexture(mousePosition) && !checkAbilityBtnDownAndChangeTexture(mousePosition, out ab) && !checkInGameMenuBtnDownAndChangeTexture(mousePosition) )
		{
			btnHeldDownByMouse = false;
			resetBtnTextures();
			resetHeldDownAbility();
		}
		else
			setHoldAbilities(ab);
	}

    bool updateBtnHeldDownByKeyboard()
    {
		// Re-applies the hold ability of the held slot each frame; the returned bool is not used
		// by Update.
		return setHoldAbilities(abilityTypes[btnHeldDownByKeyboard]);
    }

    /// <summary>
    /// Returns true and shows the pressed texture when the pause menu is open and the point is over
    /// one of its four buttons. The sound button's pressed look follows the current volume.
    /// </summary>
    bool checkInGameMenuBtnDownAndChangeTexture(Vector2 mp)
    {
        if (showInGameMenu)
        {
            if (returnBtn.Contains(mp))
                m1 = returnTexPressed;

            else if (restartBtn.Contains(mp))
                m2 = restartTexPressed;

            else if (soundBtn.Contains(mp))
            {
                if (AudioListener.volume > 0)
                    m3 = soundOnTexPressed;
                else
                    m3 = soundOffTexPressed;
            }

            else if (mainMenuBtn.Contains(mp))
                m4 = mainMenuTexPressed;
            else
                return false;
        }
        else
            return false;
        return true;
    }

    /// <summary>
    /// Menu is always pressable; help and blender only outside the win state. The blender button's
    /// pressed look has three states: blender open, creature present, or neither.
    /// </summary>
    private bool checkStaticBtnDownAndChangeTexture(Vector2 mp)
    {
        if (lBigBtn.Contains(mp))
            lBigBtnTex = ToMenuTexturePressed;
        else if (lSmallBtn.Contains(mp) && !isWinState)
            lSmallBtnTex = HelpTexturePressed;
        else if (rBigBtn.Contains(mp) && !isWinState)
        {
            if (blender.Shown)
                rBigBtnTex = ToGameTexturePressed;
            else if (blendimal)
                rBigBtnTex = ToBlenderTextureRedPressed;
            else
                rBigBtnTex = ToBlenderTexturePressed;
        }
        else
            return false;

        return true;
    }

    bool checkAbilityBtnDownAndChangeTexture(Vector2 mp)
    {
		possibleAbilityType ab;
		return checkAbilityBtnDownAndChangeTexture( mp, out ab );
    }

    /// <summary>
    /// Ability slots respond only once setBlendimal has supplied a creature. The first slot
    /// containing the point gets its pressed texture, and its type is returned through ab.
    /// </summary>
    bool checkAbilityBtnDownAndChangeTexture(Vector2 mp, out possibleAbilityType ab )
    {
        if (blendimal)
        {
            for (int i = 0; i < blenderSize; ++i)
            {
                if (abilityContainers[i].Contains(mp))
                {
					abilityTextures[i] = getPressedTexture(abilityTypes[i]);
					ab = abilityTypes[i];
					return true;
				}
            }
        }
        ab = possibleAbilityType.NONE;
        return false;
    }

    /// <summary>
    /// These actions do not check isWinState, so they rely on the down-handlers having refused
    /// those buttons.
    /// </summary>
    private void checkStaticBtnUp(Vector2 mp)
    {
        if (lBigBtn.Contains(mp))
            menuBtnActivated();
        else if (lSmallBtn.Contains(mp))
            helpBtnActivated();
        else if (rBigBtn.Contains(mp))
            blenderBtnActivated();
    }

    private void checkInGameMenuBtnUp(Vector2 mp)
    {
        if (returnBtn.Contains(mp))
            returnBtnActivated();
        else if (restartBtn.Contains(mp))
            restartBtnActivated();
        else if (soundBtn.Contains(mp))
            soundBtnActivated();
        else if (mainMenuBtn.Contains(mp))
            mainMenuBtnActivated();
    }

    /// <summary>
    /// Returns the type of the slot under the point, or NONE when there is no creature or no slot
    /// is hit.
    /// </summary>
    private possibleAbilityType checkAbilityBtnUp(Vector2 mp)
    {
        if (blendimal)
        {
            for (int i = 0; i < blenderSize; ++i)
            {
                if (abilityContainers[i].Contains(mp))
                    return abilityTypes[i];
            }
        }
        return possibleAbilityType.NONE;
    }

    /// <summary>
    /// Blank has no case and, like NONE, does nothing. For the hold abilities this call ends the
    /// hold rather than starting it.
    /// </summary>
    void activateAbilityBtnBehaviour(possibleAbilityType abilityType)
    {
        switch (abilityType)
        {
            case UserInterface.possibleAbilityType.Charge:
                chargeActivated();
                break;
            case UserInterface.possibleAbilityType.Dig:
                digActivated();
                break;
            case UserInterface.possibleAbilityType.Jump:
                jumpActivated();
                break;
            case UserInterface.possibleAbilityType.Explosion:
                explosionActivated();
                break;
            case UserInterface.possibleAbilityType.Fly:
                flyActivated();
                break;
            case UserInterface.possibleAbilityType.Wait:
                waitActivated();
                break;
            case UserInterface.possibleAbilityType.NONE:
                break;
        }
    }

    //------------------------DRAW IN GAME MENU--------------------


    void drawHelp()
    {
        // Each frame moves the overlay a fraction slideSpeed * deltaTime of the remaining
        // distance. Example: from -805 with deltaTime 0.02 it moves 16% of the way, about 128.8
        // px.
        if (slideHelp)
        {
            if (helpShouldSlideIn)
            {
                float goal = Mathf.Lerp(helpOverLayContainer.xMin, 0, slideSpeed * Time.deltaTime);
                float diff = goal - helpOverLayContainer.x;
                // Setting xMin keeps xMax fixed and shrinks the width by diff, so adding diff back
                // to the width moves the whole rect right by diff at an unchanged size.
                helpOverLayContainer.xMin += diff;
                helpOverLayContainer.width += diff;

                // An exponential approach never reaches 0 exactly, so sliding stops once within
                // 0.3 px.
                if (helpOverLayContainer.xMin > -0.3f)
                {
                    slideHelp = false;
                }
            }
            else
            {
                float goal = Mathf.Lerp(helpOverLayContainer.xMin, menuOutOfScreenOffset, slideSpeed * Time.deltaTime);
                float diff = goal - helpOverLayContainer.x;
                helpOverLayContainer.xMin += diff;
                helpOverLayContainer.width += diff;

                if (helpOverLayContainer.xMin < (menuOutOfScreenOffset + 0.5))
                {
                    slideHelp = false;
                }
            }
        }
        // Drawn every frame, even when parked off screen.
        GUI.DrawTexture(helpOverLayContainer, helpOverlayTexture);
    }

    void drawInGameMenu()
    {
        GUI.DrawTexture(menuContainer, menuOverlay);
        GUI.DrawTexture(returnBtn, m1);
        GUI.DrawTexture(restartBtn, m2);
        GUI.DrawTexture(soundBtn, m3);
        GUI.DrawTexture(mainMenuBtn, m4);
    }

    void drawInGameButtons()
    {
        // The bar background is optional; the buttons are drawn with or without it.
        if (guiContainerTexture)
        {
            GUI.DrawTexture(guiContainer, guiContainerTexture);
        }

        GUI.DrawTexture(lBigBtn, lBigBtnTex);
        GUI.DrawTexture(lSmallBtn, lSmallBtnTex);
        GUI.DrawTexture(rBigBtn, rBigBtnTex);

        for (int i = 0; i < blenderSize; ++i)
            GUI.DrawTexture(abilityContainers[i], abilityTextures[i]);
    }

    void drawWinState()
    {
        if (showInGameMenu)
        {
            drawInGameMenu();
        }
    }

    /// <summary>
    /// Calls ActivateOnce for the four hold abilities and returns true; for Jump, Charge, Blank and
    /// NONE it does nothing and returns false. Callers use the result to tell hold abilities from
    /// one-shot ones.
    /// </summary>
    bool setHoldAbilities(possibleAbilityType pressedAbility)
    {
        switch (pressedAbility)
        {
            case possibleAbilityType.Wait:
                waitAbility.ActivateOnce();
                return true;
            case possibleAbilityType.Dig:
                digAbility.ActivateOnce();
                return true;
            case possibleAbilityType.Fly:
                // SetHold is read before ActivateOnce, so the blow-in sound plays only when Fly
                // was not already held.
                if(!flyAbility.SetHold)
                    sound.playBlowIn();
                flyAbility.ActivateOnce();
                return true;
            case possibleAbilityType.Explosion:
                explodeAbility.ActivateOnce();
                return true;
            default:
				return false;
        }
    }

    /// <summary>
    /// Each ability reference is checked first because the creature may lack that ability. Fly is
    /// only released when held, so the blow-out sound does not play needlessly.
    /// </summary>
    void resetHeldDownAbility()
    {
        if (waitAbility)
            deactivateWait();
        if (digAbility)
            deactivateDig();
        if (flyAbility && flyAbility.SetHold)
            deactivateFly();
        if (explodeAbility)
            deactivateExplode();
    }

    private void blenderBtnActivated()
    {
        // The camera is reset only when opening the blender with no creature yet.
        if (!blender.Shown && !blendimal)
            cam.resetCamera(0f);
        // Setting the flag ends the blinking loop after its current wait; the light is hidden at
        // once.
        theBlenderButtonHasBeenPressedOnce = true;
        blinkingLight = false;
        blender.ToggleShown();
    }

    private void helpBtnActivated()
    {
        if (helpShouldSlideIn)
            sound.playHelpOut();
        else
            sound.playHelpIn();

        // The sound is chosen before the flag flips: a currently shown overlay plays the
        // out-sound.
        slideHelp = true;
        helpShouldSlideIn = !helpShouldSlideIn;
    }

    private void menuBtnActivated()
    {
        sound.playMenuHighlight();
        // The blender is closed so it is not left open behind the menu.
        if (blender.Shown) blender.ToggleShown();
        showInGameMenu = true;
        darthFader.Visible = true;
        // The delay counts scaled time. If Return is chosen within 0.5 s, showInGameMenu is false
        // by then and time is never frozen.
        StartCoroutine(waitWhenMenuPressAndCastTimeStop(0.5f));
    }

    private void waitActivated()
    {
        // Releasing the Wait slot ends its hold; the hold itself was driven by setHoldAbilities.
        deactivateWait();
    }

    private void jumpActivated()
    {
        // Jump and Charge are one-shot: they only queue the creature's next state.
        blendimal.NextState = BlendimalStateMachine.PossibleStates.Jump;
    }

    private void digActivated()
    {
        deactivateDig();
    }

    private void flyActivated()
    {
        deactivateFly();
    }

    private void chargeActivated()
    {
        blendimal.NextState = BlendimalStateMachine.PossibleStates.Charge;
    }

    private void explosionActivated()
    {
        deactivateExplode();
    }

    private void mainMenuBtnActivated()
    {
        sound.playMenuHighlight();
        // Time.timeScale is global and survives level loads, so it is restored before leaving a
        // paused game.
        Time.timeScale = 1F;
        Application.LoadLevel(1);
    }

    private void restartBtnActivated()
    {
        sound.playMenuHighlight();
        Time.timeScale = 1F;
        // Reloads the current scene from scratch.
        Application.LoadLevel(Application.loadedLevel);
    }

    private void soundBtnActivated()
    {
        sound.playMenuHighlight();
        // Toggles between fully muted and full volume and shows the matching sound texture.
        if (AudioListener.volume > 0)
        {
            AudioListener.volume = 0;
            m3 = soundOffTex;
        }
        else
        {
            AudioListener.volume = 1f;
            m3 = soundOnTex;
        }
    }

    private void returnBtnActivated()
    {
        sound.playMenuHighlight();
        showInGameMenu = false;


        // Undoes the freeze from waitWhenMenuPressAndCastTimeStop and hides the fader.
        Time.timeScale = 1F;
        darthFader.Visible = false;
    }



    // ------------------ post ------------------

    internal void addAbilityToUI(Ability ability)
    {
        // Fills the next free slot with the ability's unpressed texture. The slot count was fixed
        // by createAbilityButtons, and when a Wait slot exists it is last, so added abilities fill
        // from the left.
        possibleAbilityType abilityType = convertAbilityNameToType(ability);
        abilityTextures[numberOfAddedAbilityButtons] = getUnPressedTexture(abilityType);
        abilityTypes[numberOfAddedAbilityButtons] = abilityType;
        numberOfAddedAbilityButtons++;
    }

    private possibleAbilityType convertAbilityNameToType(Ability ability)
    {
        // Note that "Explode" maps to Explosion. An unknown name yields NONE, whose texture lookup
        // logs an error and returns null.
        switch (ability.AbilityType())
        {
            case "Dig":
                return possibleAbilityType.Dig;
            case "Charge":
                return possibleAbilityType.Charge;
            case "Jump":
                return possibleAbilityType.Jump;
            case "Explode":
                return possibleAbilityType.Explosion;
            case "Fly":
                return possibleAbilityType.Fly;
            case "Wait":
                return possibleAbilityType.Wait;
            default:
                Debug.LogWarning("Unknown ability");
                return possibleAbilityType.NONE;
        }
    }

    /// <summary>
    /// Rebuilds the bar and a fresh row of blank slots, and drops the creature so ability input and
    /// coloured textures are disabled. The cached ability components are kept.
    /// </summary>
    internal void clearAbilityGui()
    {
        btnHeldDownByKeyboard = -1;
        btnHeldDownByMouse = false;
        createStaticGUI();
        createAbilityButtons();
        numberOfAddedAbilityButtons = 0;
        blendimal = null;
    }

    /// <summary>
    /// Caches the ability components found under the creature. Assigning blendimal last enables
    /// ability input and in-game textures.
    /// </summary>
    internal void setBlendimal(BlendimalStateMachine stateMachine)
    {
        waitAbility = stateMachine.gameObject.GetComponentInChildren<Wait>();
        digAbility = stateMachine.gameObject.GetComponentInChildren<Dig>();
        flyAbility = stateMachine.gameObject.GetComponentInChildren<Fly>();
        explodeAbility = stateMachine.gameObject.GetComponentInChildren<Explode>();
        blendimal = stateMachine;
    }

    /// <summary>
    /// Clears the ability row and closes the help overlay if it is open; isWinState also blocks the
    /// help and blender buttons and the Space and number keys.
    /// </summary>
    internal void setWinState()
    {
        isWinState = true;
        this.clearAbilityGui();

        if (helpShouldSlideIn)
        {
            helpBtnActivated();
        }
    }

    private IEnumerator showHelpDelayerUsedAtLevel1Start()
    {
        yield return new WaitForSeconds(1f);
        helpBtnActivated();
    }

    private IEnumerator blinking()
    {
        // The flag is checked only at the top of each 1 s cycle, so pressing the blender button
        // mid-cycle does not cause an extra flash.
        while (!theBlenderButtonHasBeenPressedOnce)
        {
            blinkingLight = true;
            yield return new WaitForSeconds(0.5f);
            blinkingLight = false;
            yield return new WaitForSeconds(0.5f);
        }
    }

    private IEnumerator waitWhenMenuPressAndCastTimeStop(float t)
    {
        // Waits in scaled time, then freezes time only if the pause menu is still open.
        yield return new WaitForSeconds(t);
        if (showInGameMenu)
            Time.timeScale = 0;
    }

    /// <summary>
    /// Blank keeps its normal texture; NONE falls through to the error path and returns null.
    /// </summary>
    Texture getPressedTexture(possibleAbilityType abilityType)
    {
        switch (abilityType)
        {
            case UserInterface.possibleAbilityType.Charge:
                return ChargeTexturePressed;
            case UserInterface.possibleAbilityType.Dig:
                return DigTexturePressed;
            case UserInterface.possibleAbilityType.Jump:
                return JumpTexturePressed;
            case UserInterface.possibleAbilityType.Explosion:
                return ExplosionTexturePressed;
            case UserInterface.possibleAbilityType.Fly:
                return FlyTexturePressed;
            case UserInterface.possibleAbilityType.Wait:
                return WaitTexturePressed;
            case UserInterface.possibleAbilityType.Blank:
                return blankAbilityTexture;
        }
        Debug.LogError("getPressedTexture didn't find the correct texture. UserInterface.cs");
        return null;
    }

    Texture getUnPressedTexture(possibleAbilityType abilityType)
    {
        // Slots look grayed while the blender is open or before a creature exists, and coloured
        // only in play with a creature.
        if (blender.Shown || !blendimal)
            return getUnPressedTextureInBlender(abilityType);
        else
            return getUnPressedTextureInGame(abilityType);
    }

    Texture getUnPressedTextureInBlender(possibleAbilityType abilityType)
    {
        switch (abilityType)
        {
            case UserInterface.possibleAbilityType.Charge:
                return ChargeTextureGrayed;
            case UserInterface.possibleAbilityType.Dig:
                return DigTextureGrayed;
            case UserInterface.possibleAbilityType.Jump:
                return JumpTextureGrayed;
            case UserInterface.possibleAbilityType.Explosion:
                return ExplosionTextureGrayed;
            case UserInterface.possibleAbilityType.Fly:
                return FlyTextureGrayed;
            case UserInterface.possibleAbilityType.Wait:
                return WaitTextureGrayed;
            case UserInterface.possibleAbilityType.Blank:
                return blankAbilityTexture;
        }
        Debug.LogError("getUnPressedTexture didn't find the correct texture. UserInterface.cs");
        return null;
    }

    Texture getUnPressedTextureInGame(possibleAbilityType abilityType)
    {
        switch (abilityType)
        {
            case UserInterface.possibleAbilityType.Charge:
                return ChargeTexture;
            case UserInterface.possibleAbilityType.Dig:
                return DigTexture;
            case UserInterface.possibleAbilityType.Jump:
                return JumpTexture;
            case UserInterface.possibleAbilityType.Explosion:
                return ExplosionTexture;
            case UserInterface.possibleAbilityType.Fly:
                return FlyTexture;
            case UserInterface.possibleAbilityType.Wait:
                // Only reached when blendimal is set, through getUnPressedTexture.
                if (blendimal)
                    return WaitTexture;
                else
                    return WaitTextureGrayed;
            case UserInterface.possibleAbilityType.Blank:
                return blankAbilityTexture;
        }
        Debug.LogError("getUnPressedTexture didn't find the correct texture. UserInterface.cs");
        return null;
    }

    internal void resetBtnTextures()
    {
        lBigBtnTex = ToMenuTexture;
        lSmallBtnTex = HelpTexture;

        // The blender button shows "to game" while the blender is open, its red variant when a
        // creature exists, and the plain one otherwise.
        if (blender.Shown)
        {
            rBigBtnTex = ToGameTexture;
        }
        else if (blendimal)
            rBigBtnTex = ToBlenderTextureRed;
        else
            rBigBtnTex = ToBlenderTexture;

        m1 = returnTex;

        // The sound texture follows the actual volume, not the last button press.
        if (AudioListener.volume > 0)
        {
            m3 = soundOnTex;
        }
        else
            m3 = soundOffTex;

        m2 = restartTex;
        m4 = mainMenuTex;

        // Slot textures are refreshed only while the blender is hidden; while it is open they keep
        // whatever was last assigned.
        if (!blender.Shown)
        {
            for (int i = 0; i < blenderSize; ++i)
            {
                abilityTextures[i] = getUnPressedTexture(abilityTypes[i]);
            }
        }
    }






    /// <summary>
    /// Clearing SetHold is how a release ends each hold ability.
    /// </summary>
    void deactivateWait()
    {
        waitAbility.SetHold = false;
    }

    void deactivateDig()
    {
        digAbility.SetHold = false;
    }

    void deactivateFly()
    {
        // Plays the blow-out sound before the hold is cleared; resetHeldDownAbility calls this
        // only when Fly is held.
        sound.playBlowOut();
        flyAbility.SetHold = false;
    }

    void deactivateExplode()
    {
        explodeAbility.SetHold = false;
    }
}
