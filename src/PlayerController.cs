/*
 * Runs a first-person player on top of Entity. FixedUpdate turns input into CharacterController
 * motion and yaw/pitch: with no joystick connected, touch drags on the left half of the screen
 * move and drags on the right half look; otherwise Rewired axes do both. Update reads the joystick
 * buttons, and OnGUI draws the HUD plus the touch buttons, which exist only while no joystick is
 * connected. Health and the static mentalHealth feed AdjustLengthHP and AdjustLengthMental, which
 * size the bars and drive the vignette, screen overlay and whisper audio. Firing is a repeating
 * Invoke of SetShootingAnim, cancelled on release. Death and explosion reactions are coroutine
 * chains, each link starting the next when its lerp finishes.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects;

public class PlayerController : Entity
{
    #region Variables
    /// <summary>
    /// Static, so every instance shares it. Touch look uses it as degrees per full screen-width
    /// drag; the joystick adds a hundredth of it per physics step. FlyBack sets it to 0 and
    /// MoveForward sets it back to 240.
    /// </summary>
    [Header("\t\tWeapons")]
    public static float aimSensitivity = 240f;

    /// <summary>
    /// Static; Start clears it only on a fresh start, when spawned is false.
    /// </summary>
    public static bool playingMission;

    /// <summary>
    /// Static count of Die calls. It is separate from the persisted "Deaths" pref, which Die resets
    /// to 0 on every third death.
    /// </summary>
    public static int deaths;

    /// <summary>
    /// AdjustLengthHP copies the vignette settings out of this profile, edits them and assigns them
    /// back.
    /// </summary>
    public PostProcessingProfile postProcess;
    /// <summary>
    /// AdjustLengthMental writes its intensity each call; whispers gets the eased whispVolume.
    /// </summary>
    public ScreenOverlay screenOver;
    public AudioSource whispers;
    /// <summary>
    /// Eased toward a target by at most 0.25 × deltaTime per call, then clamped to 0..2.
    /// </summary>
    private float intensity;
    private float whispVolume;

    /// <summary>
    /// Static, so it carries over between instances and scenes. TakeMentalDamage keeps it within
    /// 0..maxMentalHealth.
    /// </summary>
    public static float mentalHealth;

    /// <summary>
    /// Rewritten from the health fraction by AdjustLengthHP; mentalCol is rewritten the same way
    /// from mentalHealth.
    /// </summary>
    public Color healthCol = Color.green;
    public Color mentalCol = Color.green;
    /// <summary>
    /// Only its red channel is changed, rising as health falls; it becomes the vignette colour.
    /// </summary>
    public Color healthScreenCol = Color.black;

    public float maxMentalHealth = 30;

    public float moveSpeed = 4;
    /// <summary>
    /// xMovePos/yMovePos hold the knob centre and the Temp pair the stick base, all in GUI
    /// coordinates with y measured down from the top. Negative values draw both off-screen and keep
    /// FixedUpdate's move branch idle, because that branch requires xMovePosTemp &gt; 0.
    /// </summary>
    private float xMovePos = -400;
    private float yMovePos = -400;
    private float xMovePosTemp = -400;
    private float yMovePosTemp = -400;
    /// <summary>
    /// Sized from the screen at Start. This uses integer division, so 1080 / 24 = 45.
    /// </summary>
    private float healthBarHeight;
    /// <summary>
    /// Screen.width / 4, shared by both bars as their full length and background width.
    /// </summary>
    private float maxHealthBarLength;

    [Header("")]
    public Transform cam;
    public Animator bodyAnim;
    public Animator handAnim;
    /// <summary>
    /// Yaw limits in degrees, applied only when leftClamp is below 0 and rightClamp above 0;
    /// leaving either at 0 turns the clamp off.
    /// </summary>
    public float leftClamp;
    public float rightClamp;
    /// <summary>
    /// Screen positions where the look and move fingers landed; drags are measured from them.
    /// </summary>
    Vector3 firstPointAim;
    Vector3 secondPointAim;
    Vector3 firstPointMove;
    Vector3 secondPointMove;
    /// <summary>
    /// Pitch is clamped to ±this value each physics step.
    /// </summary>
    public float upDownRange = 60;
    /// <summary>
    /// Yaw and pitch in degrees. Input, AimUp and ReactToExplosion write them; FixedUpdate applies
    /// them to the body and the camera.
    /// </summary>
    public float xAngle;
    public float yAngle;
    /// <summary>
    /// The angles saved when the look finger landed, so a drag sets an absolute offset from them
    /// rather than adding to them each step.
    /// </summary>
    private float xAngTemp;
    private float yAngTemp;
    /// <summary>
    /// Stick base diameter in pixels; the knob may move at most half of this from the base on each
    /// axis.
    /// </summary>
    private float analogueSize;
    private float miniAnalogueSize;
    public bool pressing;
    /// <summary>
    /// Local move speeds before rotation by the body; each is 0 while its stick axis is inside the
    /// 0.2 dead zone.
    /// </summary>
    private float forwardSpeed;
    private float sideSpeed;
    Vector3 motion;
    /// <summary>
    /// Holds Injury's fade-out coroutine so that the next hit can stop it before starting a new
    /// flash.
    /// </summary>
    private Coroutine co;
    private bool shooting;
    /// <summary>
    /// GUI-coordinate rects (origin top-left) set in Start; the touch tests in OnGUI flip their y
    /// to compare against touch positions.
    /// </summary>
    private Rect attackRect;
    private Rect crouchRect;
    private Rect aimRect;
    private Rect mementoRect;
    /// <summary>
    /// fingerId of the finger that owns the stick or the look; 20 means no finger owns it.
    /// </summary>
    private int moveFinger = 20;
    private int lookFinger = 20;
    public bool lookingAtMemento;
    public bool aiming;
    public bool crouching;

    [Header("\t\tWeapons")]
    public Gun currentGun;
    /// <summary>
    /// possibleGuns, gunsThatCanBeUsed and handAnims are parallel by index. Joystick buttons
    /// Weapon1..4 map to indexes 0..3.
    /// </summary>
    public Gun[] possibleGuns;
    public bool[] gunsThatCanBeUsed;
    public bool changingWeapons;
    public RuntimeAnimatorController[] handAnims;
    /// <summary>
    /// After FixedUpdate divides by 100, this holds the stick offset as a fraction from -1 to 1 of
    /// half of analogueSize.
    /// </summary>
    private float xMovePercent;
    private float yMovePercent;

    public GUISkin skin;
    private bool showGuns;
    public Texture injury;
    /// <summary>
    /// Alpha of the full-screen injury texture, driven by FadeScreen; at 0 the texture is not
    /// drawn.
    /// </summary>
    private float injuryOpac;
    private float healthBarLength;
    private float mentalHealthBarLength;
    /// <summary>
    /// The GUI colour captured in Start, restored after every tinted draw.
    /// </summary>
    private Color guiCol;

    //Rewired
    private int playerID;
    /// <summary>
    /// playerID is never assigned in this class, so this is Rewired player 0.
    /// </summary>
    [HideInInspector] public Player player;
    /// <summary>
    /// While true, OnGUI overlays zoomTexture. Die leaves aim through SwapAim when this or aiming
    /// is set, and Respawn clears both.
    /// </summary>
    public bool aimingDownSight;

    public Texture zoomTexture;

    /// <summary>
    /// When false, Start treats the player as freshly started: it resets health and sanity, stops
    /// movement and opens the memento after 12 s.
    /// </summary>
    public bool spawned;

    /// <summary>
    /// Toggled between white and grey by Swapsies, so the memento button blinks when sanity is low.
    /// </summary>
    private Color guiMental;
    #endregion Variables

    #region StartUpdate
    // Use this for initialization
    void Start ()
    {
        player = ReInput.players.GetPlayer(playerID);
        injuryOpac = 0;
        // The divisions are integer ones on the screen size. At 1920×1080, analogueSize is 216,
        // the knob is 162 and maxHealthBarLength is 480.
        analogueSize = Screen.height / 5;
        healthBarHeight = Screen.height / 24;
        maxHealthBarLength = Screen.width / 4;
        miniAnalogueSize = analogueSize * 0.75f;
        // A square a tenth of the width wide, inset a 1/80-width margin from the bottom-right
        // corner. At 1920×1080 that is x 1704, y 864, size 192.
        aimRect = new Rect(Screen.width - Screen.width / 10 - Screen.width / 80, Screen.height - Screen.width / 10 - Screen.width / 80, Screen.width / 10, Screen.width / 10);
        // The other buttons are placed 1.2 button widths away: crouch to the left at x 1473.6,
        // attack above at y 633.6, and memento above that at y 403.2.
        crouchRect = new Rect(aimRect.x - aimRect.width * 1.2f, aimRect.y, aimRect.width, aimRect.height);
        attackRect = new Rect(aimRect.x, aimRect.y - aimRect.height * 1.2f, aimRect.width, aimRect.height);
        mementoRect = new Rect(aimRect.x, attackRect.y - aimRect.height * 1.2f, aimRect.width, aimRect.height);
        // The bars and effects are computed once here so that the first OnGUI has lengths to draw.
        AdjustLengthHP();
        AdjustLengthMental();
        if (!spawned)
        {
            playingMission = false;
            health = maxHealth;
            mentalHealth = maxMentalHealth;
            // SwapMemento cancels its own pending Invoke, so toggling the memento by hand before
            // 12 s drops this automatic one.
            Invoke("SwapMemento", 12f);
            // A zero speed stops movement and hides the stick until something raises it;
            // MoveForward sets it to 2.
            moveSpeed = 0;
        }
        guiCol = GUI.color;
        for (int i = 0; i < 4; i++)
        {
            // Styles 16–19 get a text offset and font size from the same row height OnGUI gives
            // the ammo and weapon buttons. At a width of 1920 the font size rounds to 26.
            skin.customStyles[16 + i].contentOffset = new Vector2(0, ((Screen.width / 5) / 4.854962f)/5f);
            skin.customStyles[16 + i].fontSize = Mathf.RoundToInt(((Screen.width / 5f) / 4.854962f)/3f);
        }
        // Runs immediately and then every 0.5 s, so the blink period is one second.
        InvokeRepeating("Swapsies", 0f, 0.5f);
    }

    void Swapsies()
    {
        // guiMental starts as the default colour, not white, so the first call sets it to white.
        if (guiMental == Color.white)
        {
            guiMental = Color.grey;
        }
        else
        {
            guiMental = Color.white;
        }
    }
    void OnGUI()
    {
        // The colour and skin are reset on every GUI event because the branches below leave
        // GUI.color tinted.
        GUI.color = guiCol;
        GUI.skin = skin;
        GUI.depth = 1;
        if (!dead)
        {
            // The ammo button is hidden while the weapon list is open, or while the hand
            // controller's name contains "Intro".
            if (!changingWeapons && !handAnim.runtimeAnimatorController.name.Contains("Intro"))
            {
                if (currentGun.name.Contains("M1911"))
                {
                    // Either the ammo button at the top right, a fifth of the width wide, or the
                    // arrow below it opens the weapon list; a hand controller named CarryingBody
                    // blocks this.
                    if (GUI.Button(new Rect(Screen.width - ((Screen.width / 5)), (0), (Screen.width / 5), ((Screen.width / 5) / 4.854962f)), "" + currentGun.currentAmmoInMag + " / ∞", currentGun.name) || GUI.Button(new Rect(Screen.width - Screen.width / 10 - (Screen.width / 5) / 8, (Screen.width / 5) / 4.854962f, (Screen.width / 5) / 4, ((Screen.width / 5) / 4) / 1.375f), "", "DownArrow"))
                    {
                        if (handAnim.runtimeAnimatorController.name != "CarryingBody")
                        { 
                            changingWeapons = true;
                        }
                    }
                }
                else
                {
                    if (GUI.Button(new Rect(Screen.width - ((Screen.width / 5)), (0), (Screen.width / 5), ((Screen.width / 5) / 4.854962f)), "" + currentGun.currentAmmoInMag + " / ∞", currentGun.name) || GUI.Button(new Rect(Screen.width - Screen.width / 10 - (Screen.width / 5) / 8, (Screen.width / 5) / 4.854962f, (Screen.width / 5) / 4, ((Screen.width / 5) / 4) / 1.375f), "", "DownArrow"))
                    {
                        if (handAnim.runtimeAnimatorController.name != "CarryingBody")
                        {
                            changingWeapons = true;
                        }
                    }
                }
            }
            else if (changingWeapons)
            {
                // The list area is four ammo-button rows tall. Only guns flagged at the same index
                // in gunsThatCanBeUsed get a row, and ChangeWeapon closes the list.
                GUILayout.BeginArea(new Rect(Screen.width - ((Screen.width / 5)), (0), (Screen.width / 5), (((Screen.width / 5) / 4.854962f)*4)));
                for (int i = 0; i < possibleGuns.Length; i++)
                {
                    if (gunsThatCanBeUsed[i])
                    {
                        if (GUILayout.Button("" + possibleGuns[i].currentAmmoInMag + " / ∞", possibleGuns[i].name, GUILayout.Height(((Screen.width / 5) / 4.854962f))))
                        {
                            ChangeWeapon(i);
                        }
                    }
                }
                GUILayout.EndArea();
            }
            // The icon and fill are tinted with healthCol. The full-length background is drawn
            // after them at the same origin with the plain colour.
            GUI.color = healthCol;
            GUI.Box(new Rect((Screen.height / 10), (0), Screen.height / 12, Screen.height / 12), "", "HealthIcon");
            GUI.Box(new Rect(((Screen.height / 10)) + (Screen.height / 12) * 1.25f, (Screen.height / 12) / 4, healthBarLength, healthBarHeight), "", "HealthBar");
            GUI.color = guiCol;

            GUI.Box(new Rect(((Screen.height / 10)) + (Screen.height / 12) * 1.25f, (Screen.height / 12) / 4, maxHealthBarLength, healthBarHeight), "", "HealthBack");

            // The mental icon is drawn untinted and its gear overlay is tinted with mentalCol. The
            // mental bar sits at height/9, below the health bar.
            GUI.Box(new Rect(Screen.height / 10, Screen.height / 12, Screen.height / 10, Screen.height / 10 / 0.8495212f), "", "MentalHealthIcon");
            GUI.color = mentalCol;
            GUI.Box(new Rect((Screen.height / 10), (Screen.height / 12), (Screen.height / 10), Screen.height / 10 / 0.8495212f), "", "MentalHealthIconGear");
            GUI.Box(new Rect(((Screen.height / 10)) + (Screen.height / 12) * 1.25f, (Screen.height / 9), mentalHealthBarLength, healthBarHeight), "", "HealthBar");
            GUI.color = guiCol;
            GUI.Box(new Rect(((Screen.height / 10)) + (Screen.height / 12) * 1.25f, (Screen.height / 9), maxHealthBarLength, healthBarHeight), "", "HealthBack");

            if (injuryOpac > 0)
            {
                // Keeps the current RGB and uses injuryOpac as alpha, so the flash fades with
                // FadeScreen.
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, injuryOpac);
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), injury, ScaleMode.StretchToFill);
            }
            GUI.color = guiCol;
            // Base centred where the move finger landed and knob at the clamped drag point. The
            // parked negative positions put both off-screen.
            if (moveSpeed > 0)
            {
                GUI.Box(new Rect(xMovePosTemp - analogueSize / 2,
                                yMovePosTemp - analogueSize / 2,
                                analogueSize, analogueSize), "", "AnalogueBG");
                GUI.Box(new Rect(xMovePos - miniAnalogueSize / 2f,
                                yMovePos - miniAnalogueSize / 2f,
                                miniAnalogueSize, miniAnalogueSize), "", "AnalogueStick");
            }
            // A centred square, a fifteenth of the screen height on each side.
            GUI.Box(new Rect(Screen.width / 2 - Screen.height / 30,
                            Screen.height / 2 - Screen.height / 30,
                            Screen.height / 15, Screen.height / 15), "", "Crosshair");
            if (aimingDownSight)
            {
                // A square the width of the screen, centred vertically. On landscape its y is
                // negative (−420 at 1920×1080), so its top and bottom fall off-screen.
                GUI.DrawTexture(new Rect(0, Screen.height / 2 - Screen.width / 2, Screen.width, Screen.width), zoomTexture, ScaleMode.StretchToFill);
            }
            if (ReInput.controllers.joystickCount < 1)
            {
                // The click result is ignored; firing comes from the touch loop below.
                GUI.Button(attackRect, "", "Fire");

                if (!crouching)
                {
                    if (GUI.Button(crouchRect, "", "Stand") && Input.touchCount == 0)
                    {
                        SwapCrouch();
                    }
                }
                else if (crouching)
                {
                    if (GUI.Button(crouchRect, "", "Crouch") && Input.touchCount == 0)
                    {
                        SwapCrouch();
                    }
                }
                if (GUI.Button(aimRect, "", "Aim") && Input.touchCount == 0)
                {
                    SwapAim();
                }
                // The memento button blinks between white and grey via Swapsies while mentalHealth
                // is 30 or lower. Taps are ignored while the hand animator's InWater is set.
                if (mentalHealth <= 30)
                {
                    GUI.color = guiMental;
                }
                else
                {
                    GUI.color = guiCol;
                }
                if (GUI.Button(mementoRect, "", "Brain") && !handAnim.GetBool("InWater"))
                {
                    SwapMemento();
                }
                GUI.color = guiCol;

                // OnGUI runs for several events a frame, so the aim and crouch taps are taken in the
                // repaint alone; their buttons above answer a mouse, not a touch.
                foreach (var touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        // Touch y counts up from the bottom, so each rect's y is flipped: at
                        // height 1080, attackRect's 633.6 becomes 1080 − 633.6 − 192 = 254.4. This
                        // test runs on every GUI event, and CancelInvoke keeps just one repeating
                        // SetShootingAnim.
                        if (new Rect(attackRect.x, Screen.height - attackRect.y - attackRect.height, attackRect.width, attackRect.height).Contains(touch.position))
                        {
                            shooting = true;
                            CancelInvoke("SetShootingAnim");
                            // Auto guns first fire after one secondsBetweenShots and then repeat
                            // at that interval. Other guns fire at once and then every 0.6 s.
                            if (currentGun.gunType == Gun.GunType.Auto)
                            {
                                InvokeRepeating("SetShootingAnim", currentGun.secondsBetweenShots, currentGun.secondsBetweenShots);
                            }
                            else
                            {
                                InvokeRepeating("SetShootingAnim", 0f, 0.6f);
                            }
                        }
                    }
                    if (touch.phase == TouchPhase.Began && Event.current.type == EventType.Repaint)
                    {
                        if (new Rect(aimRect.x, Screen.height - aimRect.y - aimRect.height, aimRect.width, aimRect.height).Contains(touch.position))
                        {
                            SwapAim();
                        }
                    }
                    if (touch.phase == TouchPhase.Began && Event.current.type == EventType.Repaint)
                    {
                        if (new Rect(crouchRect.x, Screen.height - crouchRect.y - crouchRect.height, crouchRect.width, crouchRect.height).Contains(touch.position))
                        {
                            SwapCrouch();
                        }
                    }
                    // Any touch ending anywhere in the right half stops firing, not only the
                    // finger that started it.
                    if (touch.phase == TouchPhase.Ended)
                    {
                        if (new Rect(Screen.width / 2, 0, Screen.width / 2, Screen.height).Contains(touch.position))
                        {
                            shooting = false;
                            CancelInvoke("SetShootingAnim");
                        }
                    }
                }
            }
            
        }
    }

    private void ChangeWeapon(int i)
    {
        // The branches differ only in the Animation integer: 1 for guns whose name contains M1911,
        // 10 for the rest.
        if (possibleGuns[i].name.Contains("M1911"))
        {
            // The outgoing gun is refilled before currentGun is replaced.
            currentGun.ReloadAmmo();
            // InWater is read before the controller swap and written back after it, so the new
            // controller starts with the same value.
            bool wasInWater = handAnim.GetBool("InWater");
            currentGun = possibleGuns[i];
            handAnim.runtimeAnimatorController = handAnims[i];
            // Children 1 and 2 of the hand object are switched on for every weapon.
            handAnim.transform.GetChild(1).gameObject.SetActive(true);
            handAnim.transform.GetChild(2).gameObject.SetActive(true);
            handAnim.SetInteger("Animation", 1);
            handAnim.SetBool("InWater", wasInWater);
            changingWeapons = false;
        }
        else
        {
            currentGun.ReloadAmmo();
            bool wasInWater = handAnim.GetBool("InWater");
            currentGun = possibleGuns[i];
            handAnim.runtimeAnimatorController = handAnims[i];
            handAnim.transform.GetChild(1).gameObject.SetActive(true);
            handAnim.transform.GetChild(2).gameObject.SetActive(true);
            handAnim.SetInteger("Animation", 10);
            handAnim.SetBool("InWater", wasInWater);
            changingWeapons = false;
        }
    }
    #endregion StartUpdate

    #region Movement
    void FixedUpdate()
    {
        if (!dead)
        {
            if (ReInput.controllers.joystickCount < 1)
            {
                #region Controls
                for (var i = 0; i < Input.touchCount; i++)
                {
                    // A finger landing on the right half takes over the look and stores its start
                    // point and the current angles as the drag origin.
                    if (Input.touches[i].phase == TouchPhase.Began)
                    {
                        if (Input.touches[i].position.x > Screen.width / 2)
                        {
                            lookFinger = Input.touches[i].fingerId;
                            firstPointAim = Input.touches[i].position;
                            xAngTemp = xAngle;
                            yAngTemp = yAngle;
                        }
                    }
                    if (Input.touches[i].phase == TouchPhase.Moved)
                    {
                        if (Input.touches[i].fingerId == lookFinger)
                        {
                            if (Input.touches[i].position.x > Screen.width / 2)
                            {
                                secondPointAim = Input.touches[i].position;
                                // The drag is scaled by screen size. A 480 px drag right on a 1920
                                // px wide screen at sensitivity 240 adds 60° of yaw. Pitch uses
                                // half the sensitivity over the height, so a 540 px drag up at
                                // 1080 high gives −60°.
                                xAngle = xAngTemp + (secondPointAim.x - firstPointAim.x) * aimSensitivity / Screen.width;
                                yAngle = yAngTemp - (secondPointAim.y - firstPointAim.y) * (aimSensitivity / 2) / Screen.height;
                            }
                        }
                    }
                    if (Input.touches[i].phase == TouchPhase.Began)
                    {
                        // A finger landing on the left half takes over the stick. Its y is flipped
                        // into GUI coordinates so the base draws under the finger.
                        if (Input.touches[i].position.x < Screen.width / 2)
                        {
                            moveFinger = Input.touches[i].fingerId;
                            firstPointMove = Input.touches[i].position;
                            xMovePosTemp = firstPointMove.x;
                            yMovePosTemp = Screen.height - firstPointMove.y;
                        }
                    }
                    // Runs for the move finger in every phase, but only after a Began stored a
                    // positive base x; the parked values keep it idle.
                    if (Input.touches[i].fingerId == moveFinger && xMovePosTemp > 0)
                    {
                        secondPointMove = Input.touches[i].position;
                        xMovePos = xMovePosTemp + (secondPointMove.x - firstPointMove.x);
                        yMovePos = yMovePosTemp - (secondPointMove.y - firstPointMove.y);
                        // The knob is limited to half of analogueSize from the base on each axis,
                        // so the offsets lie within ±108 px at 1080 high.
                        xMovePos = Mathf.Clamp(xMovePos, xMovePosTemp - analogueSize / 2, xMovePosTemp + analogueSize / 2);
                        yMovePos = Mathf.Clamp(yMovePos, yMovePosTemp - analogueSize / 2, yMovePosTemp + analogueSize / 2);
                        // Both formulas reduce to offset ÷ half-width × 100. Dragging 54 px right
                        // with a half-width of 108 gives 50, then 0.5 after the divide. A zero
                        // offset divides to an infinity, and 100 ÷ infinity gives 0. The y offset
                        // is taken base minus knob, because GUI y grows downward and dragging up
                        // must give a positive forward speed.
                        xMovePercent = 100f / (analogueSize / 2 / (-(xMovePosTemp - xMovePos)));
                        yMovePercent = 100f / (analogueSize / 2 / (yMovePosTemp - yMovePos));
                        xMovePercent = xMovePercent / 100f;
                        yMovePercent = yMovePercent / 100f;
                        // There is a 0.2 dead zone per axis. At moveSpeed 4, a 0.5 fraction gives
                        // a sideSpeed of 2.
                        if (xMovePercent < -.2f || xMovePercent > .2f)
                        {
                            sideSpeed = xMovePercent * moveSpeed;
                        }
                        else
                        {
                            sideSpeed = 0;
                        }

                        if (yMovePercent < -.2f || yMovePercent > .2f)
                        {
                            forwardSpeed = yMovePercent * moveSpeed;
                        }
                        else
                        {
                            forwardSpeed = 0;
                        }
                    }
                    // Releasing the move finger stops motion, parks the stick off-screen and frees
                    // the finger slot.
                    if (Input.touches[i].phase == TouchPhase.Ended)
                    {
                        if (Input.touches[i].fingerId == moveFinger)
                        {
                            forwardSpeed = 0;
                            sideSpeed = 0;
                            xMovePos = -500;
                            yMovePos = -500;
                            xMovePosTemp = -500;
                            yMovePosTemp = -500;
                            moveFinger = 20;
                        }
                    }
                    if (Input.touches[i].phase == TouchPhase.Ended)
                    {
                        if (Input.touches[i].fingerId == lookFinger)
                        {
                            lookFinger = 20;
                        }
                    }
                }

                if (GetComponent<CharacterController>())
                {
                    // The constant −8.4 on y pushes the controller down every step alongside the
                    // input.
                    motion = transform.rotation * new Vector3(sideSpeed, -8.4f, forwardSpeed);
                    // Only when both fractions are exactly ±1 (the knob clamped on both axes) is
                    // the vector, including its downward part, scaled by 0.7, close to 1/√2. At
                    // speed 4 on both axes, that brings the 5.66 horizontal speed to about 3.96.
                    motion *= (Mathf.Abs(xMovePercent) == 1 && Mathf.Abs(yMovePercent) == 1) ? .7f : 1f;
                    // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the speeds
                    // are per second.
                    GetComponent<CharacterController>().Move(motion * Time.deltaTime);
                    if (handAnim.runtimeAnimatorController.name == "DefaultController")
                    {
                        handAnim.SetFloat("MoveSpeed", new Vector2(motion.x, motion.z).magnitude);
                    }

                }
                #endregion Controls

                #region Set_XY_Angles
                if (leftClamp < 0f && rightClamp > 0f)
                {
                    xAngle = Mathf.Clamp(xAngle, leftClamp, rightClamp);
                }

                // With a parent, yaw is set relative to it.
                if (transform.parent != null)
                {
                    transform.localRotation = Quaternion.Euler(0f, xAngle, 0f);
                }
                else
                {
                    transform.rotation = Quaternion.Euler(0f, xAngle, 0f);
                }

                yAngle = Mathf.Clamp(yAngle, -upDownRange, upDownRange);
                cam.localRotation = Quaternion.Euler(yAngle, 0f, 0f);
                if (shooting && !handAnim)
                {
                    Shoot();
                }
                #endregion Set_XY_Angles
            }
            else
            {
                // Raw axes in −1..1, so full deflection gives moveSpeed on that axis; there is no
                // dead zone here.
                sideSpeed = player.GetAxisRaw("MovementX") * moveSpeed;
                forwardSpeed = player.GetAxisRaw("MovementY") * moveSpeed;
                if (GetComponent<CharacterController>())
                {
                    motion = transform.rotation * new Vector3(sideSpeed, -8.4f, forwardSpeed);
                    motion *= (Mathf.Abs(player.GetAxisRaw("MovementX")) == 1 && Mathf.Abs(player.GetAxisRaw("MovementY")) == 1) ? .7f : 1f;
                    GetComponent<CharacterController>().Move(motion * Time.deltaTime);
                    if (handAnim.enabled && moveSpeed > 0)
                    {
                        handAnim.SetFloat("MoveSpeed", new Vector2(motion.x, motion.z).magnitude);
                    }

                }
                // Angles accumulate per physics step. At sensitivity 240, full deflection adds
                // 2.4° per step.
                xAngle += player.GetAxisRaw("AimX") * (aimSensitivity / 100);
                yAngle += -player.GetAxisRaw("AimY") * (aimSensitivity / 100);

                if (leftClamp < 0f && rightClamp > 0f)
                {
                    xAngle = Mathf.Clamp(xAngle, leftClamp, rightClamp);
                }

                if (transform.parent != null)
                {
                    transform.localRotation = Quaternion.Euler(0f, xAngle, 0f);
                }
                else
                {
                    transform.rotation = Quaternion.Euler(0f, xAngle, 0f);
                }

                yAngle = Mathf.Clamp(yAngle, -upDownRange, upDownRange);
                cam.localRotation = Quaternion.Euler(yAngle, 0f, 0f);
            }
            // While the hand animator is in the LookingAtMemento state, sanity rises by 10 per
            // second, so 0 to the default 30 takes 3 s.
            if (handAnim.GetCurrentAnimatorStateInfo(0).IsName("LookingAtMemento"))
            {
                TakeMentalDamage(-10 * Time.deltaTime);
            }
        }
    }
    #endregion Movement

    #region UpdateAndWizardry
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
            TakeDamage(10f);
        else if (Input.GetKeyDown(KeyCode.H))
            TakeMentalDamage(10f);

        // Called every frame, so the mental effects ease toward their targets at 0.25 per second.
        AdjustLengthMental();

        if (ReInput.controllers.joystickCount > 0)
        {
            // The else-if chain picks at most one weapon per frame, and weapon changes are blocked
            // while carrying a body.
            if (handAnim.runtimeAnimatorController.name != "CarryingBody")
            {
                if (player.GetButtonDown("Weapon1") && gunsThatCanBeUsed[0])
                {
                    ChangeWeapon(0);
                }
                else if (player.GetButtonDown("Weapon2") && gunsThatCanBeUsed[1])
                {
                    ChangeWeapon(1);
                }
                else if (player.GetButtonDown("Weapon3") && gunsThatCanBeUsed[2])
                {
                    ChangeWeapon(2);
                }
                else if (player.GetButtonDown("Weapon4") && gunsThatCanBeUsed[3])
                {
                    ChangeWeapon(3);
                }
            }
            if (player.GetButtonDown("Pause"))
            {
                // The pause toggles only when Fade.alphaVal is exactly 0, so presses during a fade
                // are ignored. The selection resets to the first button.
                if (Fade.alphaVal == 0)
                {
                    GetComponent<Pause>().paused = !GetComponent<Pause>().paused;
                    GetComponent<Pause>().buttonSelected = 0;
                }
            }
            if (player.GetButtonDown("Crouch"))
            {
                SwapCrouch();
            }

            if (player.GetButtonDown("Zoom"))
            {
                SwapAim();
            }
            if (player.GetButtonDown("Memento"))
            {
                SwapMemento();
            }

            // Same start and stop scheme as the touch fire button; both are ignored under the
            // MissionController hands.
            if (player.GetButtonDown("Fire") && handAnim.runtimeAnimatorController.name != "MissionController")
            {
                shooting = true;
                CancelInvoke("SetShootingAnim");
                if (currentGun.gunType == Gun.GunType.Auto)
                {
                    InvokeRepeating("SetShootingAnim", currentGun.secondsBetweenShots, currentGun.secondsBetweenShots);
                }
                else
                {
                    InvokeRepeating("SetShootingAnim", 0f, 0.6f);
                }
            }

            if (player.GetButtonUp("Fire") && handAnim.runtimeAnimatorController.name != "MissionController")
            {
                shooting = false;
                CancelInvoke("SetShootingAnim");
            }
        }
    }

    public void SwapAim()
    {
        // FOV is reset to 60 first, so every path starts from the normal view.
        cam.GetComponent<Camera>().fieldOfView = 60;
        aiming = !aiming;
        if (aiming)
        {
            // Aiming zeroes the spread. Non-sniper hands halve the FOV to 30; PickupSniper hands
            // instead set the animator's Zooming bool.
            currentGun.bulletSpread = 0;
            if (handAnim.runtimeAnimatorController.name != "PickupSniper")
            {
                cam.GetComponent<Camera>().fieldOfView = 30;
            }
            else
            {
                handAnim.SetBool("Zooming", true);
            }
        }
        else
        {
            if (handAnim.runtimeAnimatorController.name != "PickupSniper")
            {
                cam.GetComponent<Camera>().fieldOfView = 60;
                currentGun.bulletSpread = 1;
            }
            else
            {
                handAnim.SetBool("Zooming", false);
            }
        }
    }

    void SwapMemento()
    {
        // ShouldLookAtMemento changes at once, and IsLookingAtMemento follows 0.2 s later.
        lookingAtMemento = !lookingAtMemento;
        if (lookingAtMemento)
        {
            handAnim.SetBool("ShouldLookAtMemento", true);
            // IsLooking reads the flag when it runs, so toggling twice within 0.2 s leaves both
            // animator bools in agreement with the final state.
            Invoke("IsLooking", .2f);
        }
        else
        {
            handAnim.SetBool("ShouldLookAtMemento", false);
            Invoke("IsLooking", .2f);
        }
        // Only under IntroController with pitch at exactly 40° does the camera tilt up to level.
        if (handAnim.runtimeAnimatorController.name == "IntroController" && yAngle == 40)
        {
            StartCoroutine(AimUp());
        }
        // Drops a pending automatic call, such as the one Start queues 12 s ahead.
        CancelInvoke("SwapMemento");
    }

    IEnumerator AimUp()
    {
        float elapsedTime = 0;
        float start = 40;
        float end = 0;

        while (elapsedTime < 1)
        {
            // Tilts the pitch from 40° to 0° over one second, then sets exactly 0 in case the last
            // frame overshot.
            yAngle = Mathf.Lerp(start, end, elapsedTime / 1);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        yAngle = end;
    }

    void IsLooking()
    {
        if (lookingAtMemento)
        {
            handAnim.SetBool("IsLookingAtMemento", true);
        }
        else
        {
            handAnim.SetBool("IsLookingAtMemento", false);
        }
    }

    public void SwapCrouch()
    {
        crouching = !crouching;
        if (crouching)
        {
            // The camera sits at local height 0 when crouched and 0.5 when standing.
            cam.localPosition = new Vector3(0f, 0f, 0f);
        }
        else
        {
            cam.localPosition = new Vector3(0f, 0.5f, 0f);
        }
    }

    /// <summary>
    /// With false, the volume fades to 0.15 over 0.25 s, holds for 6 s and then calls this with
    /// true. With true, it fades to 0 over 2 s and disables the source, about 8.25 s in total.
    /// </summary>
    public void BoomBaby(bool end)
    {
        if (!end)
        {
            StartCoroutine(VolumeChange(0.15f, .25f, false));
        }
        else
        {
            StartCoroutine(VolumeChange(0, 2f, true));
        }
    }

    IEnumerator VolumeChange(float goal, float speed, bool end)
    {
        // The AudioSource on this object is enabled before fading, and the fade starts from its
        // current volume.
        GetComponent<AudioSource>().enabled = true;
        float elapsedTime = 0F;
        float startVal = GetComponent<AudioSource>().volume;

        while (elapsedTime < speed)
        {
            GetComponent<AudioSource>().volume = Mathf.Lerp(startVal, goal, elapsedTime / speed);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        GetComponent<AudioSource>().volume = goal;
        if (end)
        {
            GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            yield return new WaitForSeconds(6f);
            BoomBaby(true);
        }
    }

    void AdjustLengthHP()
    {
        // With maxHealth 100 and health 50 the fraction is 0.5: bar 240 of 480, green 0, red 0.3,
        // vignette red 0.5.
        healthBarLength = (maxHealthBarLength) * (health / maxHealth);
        healthCol.g = (health / maxHealth) - .5f;
        healthCol.r = .8f - (health / maxHealth);
        healthCol.a = 1f;
        healthScreenCol.r = 1 - health / maxHealth;
        VignetteModel.Settings vign = postProcess.vignette.settings;
        vign.color = healthScreenCol;
        // Intensity is 1 − health ÷ (maxHealth / 1.75), clamped to 0.4..1. It stays at 0.4 until
        // health drops below about 34% of max; at 20 of 100 it is 1 − 20 ÷ 57.14 = 0.65.
        float intVal = 1 - health / (maxHealth / 1.75f);
        intVal = Mathf.Clamp(intVal, .4f, 1f);
        vign.intensity = intVal;
        // The edited copy must be assigned back, or the profile keeps the old vignette.
        postProcess.vignette.settings = vign;
    }

    void AdjustLengthMental()
    {
        mentalHealthBarLength = (maxHealthBarLength) * (mentalHealth / maxMentalHealth);
        mentalCol.g = (mentalHealth / maxMentalHealth) - .5f;
        mentalCol.r = .8f - (mentalHealth / maxMentalHealth);
        mentalCol.a = 1f;
        // The overlay target is 2 − 4 × the sanity fraction, so it is 0 from half sanity up and 2
        // at zero. At 0.25 per second, a full rise takes 8 s.
        intensity = Mathf.MoveTowards(intensity, 2 - mentalHealth / (maxMentalHealth / 4), .25f * Time.deltaTime);
        intensity = Mathf.Clamp(intensity, 0, 2);
        // The whisper target is 1 − 2 × the fraction: 1 at zero sanity and 0.5 at a quarter.
        whispVolume = Mathf.MoveTowards(whispVolume, 1 -  mentalHealth / (maxMentalHealth / 2), .25f * Time.deltaTime);
        screenOver.intensity = intensity;
        whispers.volume = whispVolume;
        // Global volume falls as the whispers rise, to 0.5 when whispVolume reaches 1.
        AudioListener.volume = (1 - whispVolume / 2);
    }
    #endregion UpdateAndWizardry

    #region Actions
    public void Reload()
    {
        currentGun.ReloadAmmo();

    }

    void SetShootingAnim()
    {
        // The Contains check is case-sensitive. Other guns only set the animator's Fire trigger,
        // while guns whose name contains "springfield" call Shoot directly.
        if (currentGun.CanShoot() && !currentGun.name.Contains("springfield"))
        {
            handAnim.SetTrigger("Fire");
        }
        else if (currentGun.CanShoot() && currentGun.name.Contains("springfield"))
        {
            if (currentGun.CanShoot())
            {
                currentGun.Shoot();
            }
            else
            {
                handAnim.SetTrigger("Reload");
            }
        }
    }

    public void Shoot()
    {
        currentGun.Shoot();
    }
    public override void TakeDamage(float dmg)
    {
        // The flash starts before the base damage is applied, and the bars are recomputed after
        // it.
        StartCoroutine(Injury());
        base.TakeDamage(dmg);
        AdjustLengthHP();
    }
    /// <summary>
    /// Positive values lower sanity and negative values restore it. The result is clamped to
    /// 0..maxMentalHealth.
    /// </summary>
    public void TakeMentalDamage(float dmg)
    {
        mentalHealth -= dmg;
        mentalHealth = Mathf.Clamp(mentalHealth, 0f, maxMentalHealth);
    }

    IEnumerator Injury()
    {
        // The previous fade-out is stopped so that two fades do not fight over injuryOpac. The
        // flash rises to full over 0.1 s, holds until 0.2 s and fades over 0.8 s.
        injuryOpac = 0;
        if (co != null)
        {
            StopCoroutine(co);
        }
        StartCoroutine(FadeScreen(1, .1f));
        yield return new WaitForSeconds(.2f);
        co = StartCoroutine(FadeScreen(0, .8f));
    }

    IEnumerator FadeScreen(float goal, float speed)
    {
        float elapsedTime = 0F;
        // Lerps from whatever opacity is current, so a fade that is interrupted continues from
        // where it stopped.
        float startVal = injuryOpac;

        while (elapsedTime < speed)
        {
            injuryOpac = Mathf.Lerp(startVal, goal, elapsedTime / speed);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        injuryOpac = goal;
    }

    public override void Die()
    {
        // The dead guard makes repeated calls do nothing until Respawn clears it.
        if (!dead)
        {
            // Medal index 4 is awarded on the first death ever and saved with the whole array.
            if (!MainMenu.medalsEarned[4])
            {
                MainMenu.medalsEarned[4] = true;
                PlayerPrefsX.SetBoolArray("MedalsWon", MainMenu.medalsEarned);
                FindObjectOfType<FadeGUI>().ShowMedal("Fifth");
            }
            if (aiming || aimingDownSight)
            {
                SwapAim();
            }
            // The persisted count triggers an ad on every third death and then restarts from 0.
            PlayerPrefs.SetInt("Deaths", PlayerPrefs.GetInt("Deaths") + 1);
            deaths++;
            if (PlayerPrefs.GetInt("Deaths") >= 3)
            {
                FindObjectOfType<PlayRewardedAd>().ShowAd();
                PlayerPrefs.SetInt("Deaths", 0);
            }
            GetComponentInChildren<FadeGUI>().showDeadGuy = true;
            GetComponentInChildren<FadeGUI>().SetChar();
            // dead is set before the corpse is spawned. The corpse copy is given 1000 damage, and
            // the camera's first child is hidden.
            dead = true;
            GameObject newBody = Instantiate(deathPrefab, transform.position, transform.rotation);
            newBody.GetComponent<Entity>().TakeDamage(1000);
            cam.GetChild(0).gameObject.SetActive(false);
            StartCoroutine(DeadMoveBack());
        }
    }

    GameObject FindClosestTarget(string find)
    {
        // Compares squared distances, which keeps the same order without a square root. It returns
        // null when nothing has the tag.
        var gos = GameObject.FindGameObjectsWithTag(find);
        var closest = default(GameObject);
        var distance = Mathf.Infinity;
        var position = transform.position;
        foreach (var go in gos)
        {
            var diff = go.transform.position - position;
            var curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }

    IEnumerator DeadMoveBack()
    {
        float elapsedTime = 0F;
        Vector3 startPos = transform.position;
        // Backs off 1 m and rises 0.25 m over one second, then hands over to DeadMoveUp.
        Vector3 endPos = transform.position - transform.forward * 1f + Vector3.up * 0.25f;

        while (elapsedTime < 1f)
        {
            transform.position = Vector3.Lerp(startPos, endPos, (elapsedTime / 1));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        transform.position = endPos;
        StartCoroutine(DeadMoveUp());
    }

    IEnumerator DeadMoveUp()
    {
        float elapsedTime = 0F;
        Vector3 startPos = transform.position;
        Quaternion startRot = transform.rotation;
        // Rises 9 m along its own up while pitching to 90°, facing down, over one second.
        Vector3 endPos = transform.position + transform.up * 9f;
        Quaternion endRot = Quaternion.Euler(90, transform.eulerAngles.y, transform.eulerAngles.z);

        while (elapsedTime < 1f)
        {
            transform.position = Vector3.Lerp(startPos, endPos, (elapsedTime / 1));
            transform.rotation = Quaternion.Lerp(startRot, endRot, (elapsedTime / 1));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        transform.position = endPos;
        transform.rotation = endRot;
        StartCoroutine(DeadMoveOver());
    }

    IEnumerator DeadMoveOver()
    {
        Transform target = null;
        // Only when a RifleSpawn-tagged object exists does the chain go on. Otherwise it stops
        // here and Respawn is not called.
        if (FindClosestTarget("RifleSpawn") != null)
        {
            target = FindClosestTarget("RifleSpawn").transform;
        }

        if (target != null)
        {
            // The ally owning the spawn point is sent toward its root position and then disabled,
            // so it stays put during the 4 s glide.
            target.GetComponentInParent<Allies>().agent.SetDestination(target.root.position);
            target.GetComponentInParent<Allies>().enabled = false;
            float elapsedTime = 0F;
            Vector3 startPos = transform.position;
            Quaternion startRot = transform.rotation;
            Vector3 endPos = target.position;
            endPos -= Vector3.up * 0.75f;
            Quaternion endRot = target.rotation;
            while (elapsedTime < 4f)
            {
                transform.position = Vector3.Lerp(startPos, endPos, (elapsedTime / 4));
                transform.rotation = Quaternion.Lerp(startRot, endRot, (elapsedTime / 4));
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            // Ends 2 m above the glide point, 1.25 m above the target, then respawns and destroys
            // the ally's whole object.
            transform.position = endPos + Vector3.up * 2f;
            transform.rotation = endRot;
            Respawn();
            Destroy(target.GetComponentInParent<Allies>().gameObject);

        }

    }

    IEnumerator DeathBoi()
    {
        // Marks the player dead, then after 1.5 s fades the audio to 0 and the screen to full over
        // 0.5 s.
        dead = true;
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(Fade.FadeAudio(0.0f, 0.5f));
        StartCoroutine(Fade.FadeScreen(1, .5f));
    }

    public void Respawn()
    {
        // Restores health, camera child, aim and FOV state and reloads the gun. mentalHealth is
        // not reset; only its bar and effects are recomputed.
        health = maxHealth;
        dead = false;
        cam.GetChild(0).gameObject.SetActive(true);
        aiming = false;
        aimingDownSight = false;
        handAnim.SetInteger("Animation", 10);
        if (handAnim.runtimeAnimatorController.name != "PickupSniper")
        {
            cam.GetComponent<Camera>().fieldOfView = 60;
            currentGun.bulletSpread = 1;
        }
        else
        {
            cam.GetComponent<Camera>().fieldOfView = 60;
            handAnim.SetBool("Zooming", false);
        }
        currentGun.ReloadAmmo();
        handAnim.GetComponent<HandAnimEvents>().ReactivatePlayer();
        AdjustLengthHP();
        AdjustLengthMental();
    }

    public void ReactToExplosion()
    {
        // Faces yaw −90° with level pitch now, and again when FlyBack starts 0.25 s later.
        xAngle = -90;
        yAngle = 0;
        StartCoroutine(FlyBack());
    }

    IEnumerator FlyBack()
    {
        yield return new WaitForSeconds(.25f);
        xAngle = -90;
        yAngle = 0;
        // Zero sensitivity stops both look paths, and zero moveSpeed stops motion and hides the
        // stick; MoveForward restores them.
        aimSensitivity = 0;
        handAnim.SetTrigger("Boom");
        moveSpeed = 0;
        float elapsedTime = 0F;
        Vector3 startPos = transform.position;
        Quaternion startRot = transform.rotation;
        // The sequence runs 0.25 s up 1 and 2 to the body's left with a 45° roll, then 0.25 s down
        // 2 and along −x with a 90° roll, then 2 s down 1 rolling back to 0, then 6.5 s 10 along
        // −x: 9 s after the delay.
        Vector3 endPos = transform.position + transform.up + -transform.right * 2;


        Quaternion endRot = Quaternion.Euler(0, xAngle, 45);
        while (elapsedTime < 0.25f)
        {
            transform.position = Vector3.Lerp(startPos, endPos, (elapsedTime / 0.25f));
            transform.rotation = Quaternion.Lerp(startRot, endRot, (elapsedTime / 0.25f));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        transform.position = endPos;
        transform.rotation = endRot;
        StartCoroutine(FlyDown());
    }

    IEnumerator FlyDown()
    {
        float elapsedTime = 0F;
        Vector3 startPos = transform.position;
        Quaternion startRot = transform.rotation;
        // From here on the offsets use world axes, not the body's.
        Vector3 endPos = transform.position - Vector3.up * 2 - Vector3.right * 2;
        Quaternion endRot = Quaternion.Euler(0, xAngle, 90);
        while (elapsedTime < 0.25f)
        {
            transform.position = Vector3.Lerp(startPos, endPos, (elapsedTime / 0.25f));
            transform.rotation = Quaternion.Lerp(startRot, endRot, (elapsedTime / 0.25f));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        transform.position = endPos;
        transform.rotation = endRot;
        StartCoroutine(FallDown());
    }

    IEnumerator FallDown()
    {
        float elapsedTime = 0F;
        Vector3 startPos = transform.position;
        Quaternion startRot = transform.rotation;
        Vector3 endPos = transform.position - Vector3.up * 1 - Vector3.right;
        Quaternion endRot = Quaternion.Euler(0, xAngle, 0);
        while (elapsedTime < 2f)
        {
            transform.position = Vector3.Lerp(startPos, endPos, (elapsedTime / 2f));
            transform.rotation = Quaternion.Lerp(startRot, endRot, (elapsedTime / 2f));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        transform.position = endPos;
        transform.rotation = endRot;
        StartCoroutine(MoveForward());
    }

    IEnumerator MoveForward()
    {
        float elapsedTime = 0F;
        Vector3 startPos = transform.position;
        Quaternion startRot = transform.rotation;
        Vector3 endPos = transform.position - Vector3.right * 10 + Vector3.up * 0.725f;
        Quaternion endRot = Quaternion.Euler(0, xAngle, 0);
        while (elapsedTime < 6.5f)
        {
            transform.position = Vector3.Lerp(startPos, endPos, (elapsedTime / 6.5f));
            transform.rotation = Quaternion.Lerp(startRot, endRot, (elapsedTime / 6.5f));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        transform.position = endPos;
        transform.rotation = endRot;
        // Restores look at the default 240, but movement at 2 rather than the field's starting 4.
        aimSensitivity = 240;
        moveSpeed = 2;
    }
    #endregion Actions
}
