/*
 * Runs an in-game pause menu that freezes time and lets the player resume, change the shared aim
 * sensitivity, or start loading "Main Menu". OnGUI draws a pause toggle button. While paused, it
 * draws either a mouse-driven layout or a highlighted list for joystick navigation, depending on
 * whether any joystick is connected. Update reads the PlayerController's input for the joystick
 * path: the vertical stick steps buttonSelected through ChangeSelectionUD, the horizontal stick
 * nudges sensitivity, and releasing Action invokes the method named by the selected string. Both
 * paths flip paused, and Update turns it into Time.timeScale every frame.
 */
using System.Collections;
using UnityEngine;

public class Pause : MonoBehaviour
{
    public PlayerController pC;
    public bool paused;
    public GUISkin skin;
    public int buttonSelected;
    /// <summary>
    /// Each entry is both the GUI style used to draw that item and, for Continue and Quit, the
    /// method name Invoke calls, so a string and its method must be renamed together; index 1 is
    /// handled specially everywhere as the sensitivity row.
    /// </summary>
    public string[] buttons = new string[]{ "Continue", "Sensitivity", "Quit" };

    private Color guiCol;
    /// <summary>
    /// Set from an Action press until a release on an entry other than index 1; while it is set,
    /// OnGUI draws the selected item black.
    /// </summary>
    private bool pressing;
    /// <summary>
    /// ChangeSelectionUD holds this for 0.2 real seconds, so a held stick steps once per interval
    /// instead of every frame.
    /// </summary>
    private bool changing;

    public Texture controllerShit;

    void Start()
    {
        // Sizes use integer division of the screen height, e.g. 1080 / 15 = 72 pixels.
        skin.horizontalSlider.fixedHeight = Screen.height / 15;
        skin.horizontalSliderThumb.fixedHeight = Screen.height / 15;
        skin.horizontalSliderThumb.fixedWidth = Screen.height / 15;
        pC = GetComponent<PlayerController>();
        // Kept so the grey and black highlight tints can be undone after drawing.
        guiCol = GUI.color;
    }

    void Update()
    {
        if (paused)
        {
            // This is set every frame while paused, and the else branch below sets it back to 1
            // whenever the menu is closed. Any other script that changes timeScale is overridden
            // on the next frame.
            Time.timeScale = 0;

            if(pC.player.GetButtonDown("Action"))
            {
                pressing = true;
            }

            // Invoke calls Continue or Quit by the selected string; index 1 is skipped so a
            // release never tries to invoke a method named Sensitivity.
            if(pC.player.GetButtonUp("Action") && buttonSelected != 1)
            {
                Invoke(buttons[buttonSelected], 0);
                pressing = false;
            }

            // Stick up moves toward index 0. Horizontal input is read only when no vertical step
            // starts this frame.
            if(pC.player.GetAxisRaw("MovementY") > 0.5f && !changing)
            {
                StartCoroutine(ChangeSelectionUD(-1));
            }
            else if (pC.player.GetAxisRaw("MovementY") < -0.5f && !changing)
            {
                StartCoroutine(ChangeSelectionUD(1));
            }
            else if(buttonSelected == 1)
            {
                if(pC.player.GetAxisRaw("MovementX") > 0.5f || pC.player.GetAxisRaw("MovementX") < -0.5f)
                {
                    // The step is per frame, since Time.deltaTime is 0 while timeScale is 0: a
                    // full push of 1.0 adds 2 per frame, so 60 frames add 120, and the result is
                    // then clamped to the slider's 40–480 range.
                    PlayerController.aimSensitivity += pC.player.GetAxisRaw("MovementX") * 2;
                    PlayerController.aimSensitivity = Mathf.Clamp(PlayerController.aimSensitivity, 40, 480);
                }
            }
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    void Continue()
    {
        paused = false;
        // Resetting to 0 makes the next pause start on Continue.
        buttonSelected = 0;
    }

    void Quit()
    {
        // Both paths reach this only while paused, so it clears paused and Update sets timeScale
        // back to 1 on the next frame.
        paused = !paused;
        FindObjectOfType<FadeGUI>().StartLoading("Main Menu");
    }

    void OnGUI()
    {
        GUI.skin = skin;
        GUI.depth = 10;

        // A square a tenth of the screen height in the top-left corner; clicks toggle only when
        // Fade.alphaVal is exactly 0.
        if (GUI.Button(new Rect(0, 0, Screen.height / 10, Screen.height / 10), string.Empty, "Pause") && Fade.alphaVal == 0)
        {
            paused = !paused;
        }

        if (paused)
        {
            // A centred panel a little wider than a third: at 1920 wide, x = 640 - 64 = 576 and
            // width = 640 + 128 = 768, spanning 576–1344 around the centre at 960.
            GUI.Box(new Rect(Screen.width / 3 - Screen.width / 30, 0, Screen.width / 3 + Screen.width / 15, Screen.height), string.Empty, "Background");

            if (pC.player.controllers.joystickCount != 0)
            {
                // Anchored bottom-right, a third of the screen width wide, with its height derived
                // from that width by a fixed divisor.
                GUI.DrawTexture(new Rect(Screen.width - Screen.width / 3, Screen.height - Screen.width / 3/1.8098016f, Screen.width / 3, Screen.width / 3 / 1.8098016f), controllerShit, ScaleMode.StretchToFill);
            }

            GUILayout.BeginArea(new Rect(Screen.width / 3, Screen.height / 4, Screen.width / 3, Screen.height / 1.25f));

            // Without a joystick the mouse drives the menu directly, and buttonSelected and
            // pressing are not used for drawing.
            if (pC.player.controllers.joystickCount == 0)
            {
                if (GUILayout.Button(string.Empty, "Continue", GUILayout.Height(Screen.width / 3 / 4.558558558559f)))
                {
                    paused = !paused;
                }

                GUILayout.Space(Screen.height / 20);

                GUILayout.Box(string.Empty, "Sensitivity", GUILayout.Height(Screen.width / 3 / 4.558558558559f));
                // The slider writes straight into the static sensitivity with the same 40–480
                // bounds that Update clamps to.
                PlayerController.aimSensitivity = GUILayout.HorizontalSlider(PlayerController.aimSensitivity, 40, 480, GUILayout.Height(Screen.height / 60));

                GUILayout.Space(Screen.height / 15);

                GUILayout.BeginHorizontal();

                // Centres the Quit button in the area: at 1920 wide, 640 / 2 = 320 minus 426.67 /
                // 2 leaves about 106.67 pixels of left padding.
                GUILayout.Space(Screen.width / 3 / 2 - (Screen.width / 4.5f) / 2);

                if (GUILayout.Button(string.Empty, "Quit", GUILayout.Width(Screen.width / 4.5f), GUILayout.Height(Screen.width / 4.5f / 3.537037037037f)))
                {
                    Quit();
                }

                GUILayout.EndHorizontal();
            }
            else
            {
                // Draws the entries in order with a tint for each state: black while Action is
                // held on the selected entry, grey when it is merely selected, default otherwise.
                for (int i = 0; i < buttons.Length; i++)
                {
                    if (i != 1)
                    {
                        if (i == 0)
                        {
                            if (buttons[buttonSelected] == buttons[i] && pressing)
                            {
                                GUI.color = Color.black;
                                if (GUILayout.Button(string.Empty, buttons[i], GUILayout.Height(Screen.width / 3 / 4.558558558559f)) && i != 1)
                                {
                                    Invoke(buttons[i], 0);
                                }
                                GUI.color = guiCol;
                            }
                            else if (buttons[buttonSelected] == buttons[i])
                            {
                                GUI.color = Color.grey;
                                if (GUILayout.Button(string.Empty, buttons[i], GUILayout.Height(Screen.width / 3 / 4.558558558559f)) && i != 1)
                                {
                                    Invoke(buttons[i], 0);
                                }
                                // The colour is restored after grey and after black, so neither
                                // carries over to whatever is drawn next.
                                GUI.color = guiCol;
                            }
                            else
                            {
                                GUI.color = guiCol;

                                if (GUILayout.Button(string.Empty, buttons[i], GUILayout.Height(Screen.width / 3 / 4.558558558559f)) && i != 1)
                                {
                                    Invoke(buttons[i], 0);
                                }
                            }

                            GUILayout.Space(Screen.height / 20);
                        }
                        else if (i == 2)
                        {
                            GUILayout.BeginHorizontal();

                            // Uses the same centring padding as the mouse layout's Quit button.
                            GUILayout.Space(Screen.width / 3 / 2 - (Screen.width / 4.5f) / 2);
                            if (buttons[buttonSelected] == buttons[i] && pressing)
                            {
                                GUI.color = Color.black;
                                if (GUILayout.Button(string.Empty, buttons[i], GUILayout.Width(Screen.width / 4.5f), GUILayout.Height(Screen.width / 4.5f / 3.537037037037f)) && i != 1)
                                {
                                    Invoke(buttons[i], 0);
                                }
                                GUI.color = guiCol;
                            }
                            else if (buttons[buttonSelected] == buttons[i])
                            {
                                GUI.color = Color.grey;
                                if (GUILayout.Button(string.Empty, buttons[i], GUILayout.Width(Screen.width / 4.5f), GUILayout.Height(Screen.width / 4.5f / 3.537037037037f)) && i != 1)
                                {
                                    Invoke(buttons[i], 0);
                                }
                                GUI.color = guiCol;
                            }
                            else
                            {
                                GUI.color = guiCol;

                                if (GUILayout.Button(string.Empty, buttons[i], GUILayout.Width(Screen.width / 4.5f), GUILayout.Height(Screen.width / 4.5f / 3.537037037037f)) && i != 1)
                                {
                                    Invoke(buttons[i], 0);
                                }
                            }

                            GUILayout.EndHorizontal();
                        }
                    }
                    else if (i == 1)
                    {
                        // The sensitivity row is a non-clickable Box plus a slider. It is only
                        // ever tinted grey, because Action does nothing on it.
                        if (buttons[buttonSelected] == buttons[i])
                        {
                            GUI.color = Color.grey;
                            GUILayout.Box(string.Empty, buttons[i], GUILayout.Height(Screen.width / 12));
                            GUI.color = guiCol;
                        }
                        else
                        {
                            GUI.color = guiCol;
                            GUILayout.Box(string.Empty, buttons[i], GUILayout.Height(Screen.width / 12));
                        }

                        PlayerController.aimSensitivity = GUILayout.HorizontalSlider(PlayerController.aimSensitivity, 40, 480, GUILayout.Height(Screen.height / 60));

                        GUILayout.Space(Screen.height / 10);
                    }
                }
            }

            GUILayout.EndArea();
        }
    }

    /// <summary>
    /// Moves the selection by i and wraps at both ends: from 0 with i = -1 it becomes -1 and wraps
    /// to 2 (Quit); from 2 with i = 1 it wraps to 0.
    /// </summary>
    public IEnumerator ChangeSelectionUD(int i)
    {
        changing = true;

        buttonSelected += i;

        if (buttonSelected < 0)
        {
            buttonSelected = buttons.Length - 1;
        }
        else if (buttonSelected > buttons.Length - 1)
        {
            buttonSelected = 0;
        }

        // A real-time wait is needed because Time.timeScale is 0 while paused; a scaled wait would
        // not finish, and changing would stay true.
        yield return new WaitForSecondsRealtime(0.2f);
        changing = false;
    }
}
