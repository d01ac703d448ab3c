/*
 * Runs the title screen with Unity's immediate-mode GUI: an intro fade that shows a long title,
 * then a main menu (Play, Options, Quit), an options panel for detail and quality level, and a
 * medals panel. Input arrives either as mouse clicks on OnGUI buttons or as Rewired joystick input
 * read in Update. Update and its coroutines move buttonSelected, detailSettingSelected,
 * textureSettingSelected and medalSelected, and OnGUI reads them to tint or swap styles. Menu
 * actions are dispatched by name through Invoke. Settings and medals persist in PlayerPrefs, and
 * Start schedules the Fade calls that carry the intro into the menu.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GUISkin skin;
    /// <summary>
    /// Each entry is both the skin style for its button and the method name passed to Invoke, so
    /// renaming one means renaming the matching method and GUIStyle too.
    /// </summary>
    private string[] mainButtons = new string[] { "Play", "Options", "Quit" };
    /// <summary>
    /// Index i lines up with medalsEarned[i] and medalInfo[i]; the drawn style is this name plus
    /// "Locked" or "Unlocked".
    /// </summary>
    private string[] medals = new string[] { "First", "Second", "Third", "Fourth", "Fifth", "Sixth" };
    /// <summary>
    /// The chosen name itself is what gets stored in the "Detail" pref; styles add "On" or "Off" to
    /// it.
    /// </summary>
    private string[] detailSettings = new string[] { "VLow", "Low", "Med", "High", "VHigh" };
    /// <summary>
    /// The index doubles as the Unity quality level passed to QualitySettings.SetQualityLevel, so
    /// this row offers levels 0 to 2.
    /// </summary>
    private string[] textureSettings = new string[] { "Low", "Med", "High" };
    /// <summary>
    /// Joystick cursor: on the main menu an index into mainButtons (0 to 2), in the options panel 0
    /// for the detail row and 1 for the texture row.
    /// </summary>
    public int buttonSelected;
    public int detailSettingSelected;
    public int textureSettingSelected;
    public bool showingOptions;
    public bool showingMedals;

    /// <summary>
    /// Static, so every instance shares it; Start replaces it with the saved array and OnGUI reads
    /// indices 0 to 5.
    /// </summary>
    public static bool[] medalsEarned = new bool[6];

    /// <summary>
    /// Start flattens each entry's info lines into medalInfo at the same index, so medalInfo needs
    /// at least as many slots as medalInf.
    /// </summary>
    public MedalInfo[] medalInf;
    public string[] medalInfo;

    public Texture black;
    public bool loading;

    public AudioClip buttonPress;
    public AudioClip reject;

    /// <summary>
    /// Alpha from 0 to 1, animated by FadeMenu and applied to GUI.color on every OnGUI call.
    /// </summary>
    public float guiFade;

    /// <summary>
    /// Shown while the options panel is open and hidden again when it is left by either the Back
    /// button or Crouch.
    /// </summary>
    public GameObject[] soldiers;

    private int playerId = 0; // The Rewired player id of this character
    private Player player; // The Rewired Player

    /// <summary>
    /// Set on Action press so the selected main button draws its "Pressed" style until Action is
    /// released.
    /// </summary>
    private bool pressing;
    /// <summary>
    /// True during a selection coroutine's 0.2 s wait, which limits stick navigation to one step
    /// per 0.2 s.
    /// </summary>
    private bool changing;
    /// <summary>
    /// Toggled by the horizontal stick on the main menu; moves joystick focus from the buttons to
    /// the medal box.
    /// </summary>
    private bool medalSelected;

    /// <summary>
    /// Captured once in Start; its alpha follows guiFade so restoring it after a grey highlight
    /// keeps the fade.
    /// </summary>
    private Color guiCol;

    /// <summary>
    /// True while the intro title is on screen; Change clears it and the menu appears.
    /// </summary>
    public bool starting = true;

    public GameObject endCam, bodies;

    /// <summary>
    /// When the "Finished" pref is "True", enables endCam and bodies and deactivates this object,
    /// so this menu's Start, Update and OnGUI never run.
    /// </summary>
    private void Awake()
    {
        if (PlayerPrefs.GetString("Finished") == "True")
        {
            endCam.SetActive(true);
            bodies.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {
        // A missing "Phase" or one below 1 resets "HasWatchedAd" to "False".
        if (!PlayerPrefs.HasKey("Phase") || PlayerPrefs.GetInt("Phase") < 1)
        {
            PlayerPrefs.SetString("HasWatchedAd", "False");
        }
        // A saved array with more than two entries replaces the default; otherwise six false flags
        // are saved so later runs load them.
        if (PlayerPrefsX.GetBoolArray("MedalsWon").Length > 2)
        {
            medalsEarned = PlayerPrefsX.GetBoolArray("MedalsWon");
        }
        else
        {
                medalsEarned = new bool[6];
            PlayerPrefsX.SetBoolArray("MedalsWon", medalsEarned);
        }
        // For example, info lines "A" and "B" become "A\nB\n", which is the text shown on an
        // unlocked medal in the medals panel.
        for (int i = 0; i < medalInf.Length; i++)
        {
            medalInfo[i] = string.Empty;
            for (int q = 0; q < medalInf[i].info.Length; q++)
            {
                medalInfo[i] = medalInfo[i] + medalInf[i].info[q] + "\n";
            }
        }
        // Must be set before Update and OnGUI read it, which is why it happens here and not
        // lazily.
        player = ReInput.players.GetPlayer(playerId);
        guiCol = GUI.color;
        // With guiFade starting at 0, the call at 2.5 s fades in over 2 s (done at 4.5 s), and the
        // call at 5 s finds guiFade at 1 and fades out, scheduling Change for 7.5 s.
        Invoke("Fade", 2.5f);
        Invoke("Fade", 5);

        // On the first run only, sets the detail to "VHigh" and the death count to 0.
        if (PlayerPrefs.GetString("HasPlayed") != "True")
        {
            PlayerPrefs.SetString("Detail", "VHigh");
            PlayerPrefs.SetInt("Deaths", 0);
            PlayerPrefs.SetString("HasPlayed", "True");
        }

        // Turns the saved detail name into its index; if no name matches, detailSettingSelected
        // keeps its previous value.
        for (int i = 0; i < detailSettings.Length; i++)
        {
            if (PlayerPrefs.GetString("Detail") == detailSettings[i])
            {
                detailSettingSelected = i;
                break;
            }
        }
        // The current quality level becomes the joystick cursor for the texture row.
        textureSettingSelected = QualitySettings.GetQualityLevel();
    }

    void Options()
    {
        // Puts joystick focus on the Detail row each time the panel opens.
        buttonSelected = 0;
        showingOptions = true;
        foreach (GameObject g in soldiers)
        {
            g.SetActive(true);
        }
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
    }

    void Play()
    {
        // Hands the scene name "Omaha" to the FadeGUI found in the scene; one must exist there or
        // the call fails.
        FindObjectOfType<FadeGUI>().StartLoading("Omaha");
        loading = true;
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
    }

    void Quit()
    {
        Application.Quit();
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
    }

    /// <summary>
    /// Unity can call this several times per frame for layout and repaint, so every rect is rebuilt
    /// from the current Screen size on each call.
    /// </summary>
    void OnGUI()
    {
        // A higher depth draws behind OnGUI output from scripts with a lower depth.
        GUI.depth = 1000;
        GUI.skin = skin;
        // The two bars are drawn before the fade alpha is set, so they stay at full opacity; at
        // 1080 pixels high each bar is about 200.8 px tall.
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height / 5.3781514f), string.Empty, "Bars");
        GUI.Box(new Rect(0, Screen.height - (Screen.height / 5.3781514f), Screen.width, Screen.height / 5.3781514f), string.Empty, "Bars");
       

        // Everything drawn after this takes the intro fade alpha, until it is reset near the end
        // of OnGUI; the tints below keep it too.
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, guiFade);
        // Keeps the restore colour in step with the fade so items drawn after a grey highlight
        // fade too.
        guiCol.a = guiFade;

        if (starting)
        {
            // Width is 0.8 of the screen, centred; at 1920 wide, x = 960 - 768 = 192 and width =
            // 1536, with height derived from that width.
            GUI.Box(new Rect((Screen.width / 2) - (Screen.width / 2.5f), (Screen.height / 2) - ((((Screen.width / 1.25f) / 3.705069f) / 2)), (Screen.width / 1.25f), (Screen.width / 1.25f) / 3.705069f), string.Empty, "LongTitle");
        }
        else
        {
            if (!showingMedals)
            {
                // Hidden while the medals panel shows its own title in this spot.
                GUI.Box(new Rect((Screen.width / 2) - ((Screen.width / 1.6445087f) / 2), Screen.height / 45.714287f, (Screen.width / 1.6445087f), Screen.height / 7.2727275f), string.Empty, "Title");
            }

            GUI.Box(new Rect((Screen.width / 2) - ((Screen.width / 2.709524f) / 2), Screen.height / 5.4545455f, (Screen.width / 2.709524f), Screen.height / 1.5362731f), string.Empty, "Background");
            
            if (!showingOptions && !showingMedals)
            {
                // Controller prompt appears only when a joystick is connected.
                if (player.controllers.joystickCount > 0)
                {
                    GUI.Box(new Rect(Screen.width / 1.05f - ((Screen.height / 10) / 0.23850575f), Screen.height / 1.175f, (Screen.height / 10) / 0.23850575f, Screen.height / 10), string.Empty, "ASelect");
                }

                GUILayout.BeginArea(new Rect((Screen.width / 2) - ((Screen.width / 2.994737f) / 2), Screen.height / 5f, Screen.width / 2.994737f, Screen.height / 1.5362731f));

                GUILayout.Space(Screen.height / 30);

                // Mouse mode: a click calls the method named by the button string through Invoke
                // with no delay.
                if (player.controllers.joystickCount == 0)
                {
                    for (int i = 0; i < mainButtons.Length; i++)
                    {
                        // Button height follows screen width; at 1920 wide it is 160 px, with
                        // Screen.height / 30 (36 px at 1080) spacing after each button.
                        if (GUILayout.Button(string.Empty, mainButtons[i], GUILayout.Height(Screen.width / 12)))
                        {
                            Invoke(mainButtons[i], 0);
                        }

                        GUILayout.Space(Screen.height / 30);
                    }
                }
                else
                {
                    for (int i = 0; i < mainButtons.Length; i++)
                    {
                        // The selected button shows "Pressed" while Action is held, a 0.5 grey
                        // tint otherwise, and no button is highlighted while the medal box has
                        // focus.
                        if (mainButtons[buttonSelected] == mainButtons[i] && pressing && !medalSelected)
                        {
                            if (GUILayout.Button(string.Empty, mainButtons[i] + "Pressed", GUILayout.Height(Screen.width / 12)))
                            {
                                Invoke(mainButtons[i], 0);
                            }

                        }
                        else if (mainButtons[buttonSelected] == mainButtons[i] && !medalSelected)
                        {
                            // Grey tint keeps guiFade as alpha so the highlight still fades with
                            // the menu.
                            GUI.color = new Color(.5f, .5f, .5f, guiFade);
                            if (GUILayout.Button(string.Empty, mainButtons[i], GUILayout.Height(Screen.width / 12)))
                            {
                                Invoke(mainButtons[i], 0);
                            }
                            GUI.color = guiCol;

                        }
                        else
                        {
                            GUI.color = guiCol;
                            if (GUILayout.Button(string.Empty, mainButtons[i], GUILayout.Height(Screen.width / 12)))
                            {
                                Invoke(mainButtons[i], 0);
                            }

                        }
                        GUILayout.Space(Screen.height / 30);
                    }
                }
                GUILayout.EndArea();

                // Greyed when joystick focus is on the medal box.
                if (medalSelected)
                {
                    GUI.color = new Color(.5f, .5f, .5f, guiFade);
                    GUI.Box(new Rect(Screen.width - (Screen.width / 4), Screen.height / 4, Screen.width / 4, (Screen.width / 4) / 3.715909f), string.Empty, "Medals");
                    GUI.color = guiCol;
                }
                else
                {
                    GUI.Box(new Rect(Screen.width - (Screen.width / 4), Screen.height / 4, Screen.width / 4, (Screen.width / 4) / 3.715909f), string.Empty, "Medals");
                }

                // A text-free "Label"-style button laid over the medal area, so a click anywhere
                // there opens the medals panel.
                if (GUI.Button(new Rect(Screen.width - (Screen.width / 4.75f), Screen.height / 4, Screen.width / 4, Screen.height / 2), string.Empty, "Label"))
                {
                    showingMedals = true;

                }

                GUILayout.BeginArea(new Rect(Screen.width - (Screen.width / 4.75f), Screen.height / 4 + ((Screen.width / 4) / 3.715909f), Screen.width / 4, Screen.height / 3));

                GUILayout.BeginHorizontal();

                // First row shows medals 0 to 2 and the second row shows 3 to 5; at 1080 high each
                // is 180 px tall, about 88 px wide, with about 22 px gaps.
                for (int i = 0; i < 3; i++)
                {
                    if (!medalsEarned[i])
                    {
                        GUILayout.Button(string.Empty, medals[i] + "Locked", GUILayout.Width((Screen.height / 6) * 0.48913044f), GUILayout.Height(Screen.height / 6));
                    }
                    else if (medalsEarned[i])
                    {
                        GUILayout.Button(string.Empty, medals[i] + "Unlocked", GUILayout.Width((Screen.height / 6) * 0.48913044f), GUILayout.Height(Screen.height / 6));
                    }

                    GUILayout.Space(((Screen.height / 6) * 0.48913044f) / 4);
                }

                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();

                for (int i = 3; i < 6; i++)
                {
                    if (!medalsEarned[i])
                    {
                        GUILayout.Button(string.Empty, medals[i] + "Locked", GUILayout.Width((Screen.height / 6) * 0.48913044f), GUILayout.Height(Screen.height / 6));
                    }
                    else if (medalsEarned[i])
                    {
                        GUILayout.Button(string.Empty, medals[i] + "Unlocked", GUILayout.Width((Screen.height / 6) * 0.48913044f), GUILayout.Height(Screen.height / 6));
                    }

                    GUILayout.Space(((Screen.height / 6) * 0.48913044f) / 4);
                }

                GUILayout.EndHorizontal();

                GUILayout.EndArea();
            }
            else if (showingOptions)
            {
                // Mouse users get a clickable Back button; joystick users see a "BBack" prompt and
                // leave with Crouch in Update.
                if (player.controllers.joystickCount == 0)
                {
                    if (GUI.Button(new Rect((Screen.width / 2) - ((Screen.width / 10)), Screen.height / 1.2f, Screen.width / 5, (Screen.width / 5) / 2.4827585f), string.Empty, "Back"))
                    {
                        showingOptions = false;
                        foreach (GameObject g in soldiers)
                        {
                            g.SetActive(false);
                        }
                        GetComponent<AudioSource>().PlayOneShot(buttonPress);
                    }
                }
                else
                {
                    GUI.Box(new Rect(Screen.width / 1.05f - ((Screen.height / 10) / 0.2757475f), Screen.height / 1.175f, (Screen.height / 10) / 0.2757475f, Screen.height / 10), string.Empty, "BBack");
                }

                GUILayout.BeginArea(new Rect((Screen.width / 2) - ((Screen.width / 2.709524f) / 2), Screen.height / 5.4545455f, Screen.width / 2.709524f, Screen.height / 1.5362731f));

                GUILayout.Space(Screen.height / 17);

                GUILayout.Box(string.Empty, "OptionsTitle", GUILayout.Width(Screen.width / 4), GUILayout.Height((Screen.width / 4) / 3.945946f));

                GUILayout.Space(Screen.height / 50);
            
                // Greys the Detail heading when joystick focus is on row 0.
                if (buttonSelected == 0)
                {
                    GUI.color = new Color(.5f, .5f, .5f, guiFade);
                    GUILayout.Box(string.Empty, "Detail", GUILayout.Width(Screen.width / 6), GUILayout.Height((Screen.width / 6) / 3.162162f));
                    GUI.color = guiCol;
                }
                else
                {
                    GUI.color = guiCol;
                    GUILayout.Box(string.Empty, "Detail", GUILayout.Width(Screen.width / 6), GUILayout.Height((Screen.width / 6) / 3.162162f));
                }

                GUILayout.Space(Screen.height / 50);

                GUILayout.BeginHorizontal();

                if (player.controllers.joystickCount == 0)
                {
                    // Mouse mode: the "On" style marks whichever name equals the saved "Detail"
                    // pref.
                    for (int i = 0; i < detailSettings.Length; i++)
                    {
                        if (PlayerPrefs.GetString("Detail") != detailSettings[i])
                        {
                            if (GUILayout.Button(string.Empty, detailSettings[i] + "Off", GUILayout.Height((((Screen.width / 3.7795277f) / 3) / 2.2702703f))))
                            {
                                ChangeDetailSettings(detailSettings[i]);
                            }
                        }
                        else if (PlayerPrefs.GetString("Detail") == detailSettings[i])
                        {
                            if (GUILayout.Button(string.Empty, detailSettings[i] + "On", GUILayout.Height((((Screen.width / 3.7795277f) / 3) / 2.2702703f))))
                            {
                                ChangeDetailSettings(detailSettings[i]);
                            }
                        }
                    }
                }
                else
                {
                    GUI.color = guiCol;
                    // Joystick mode: "On" follows detailSettingSelected, which ChangeSelectionLR
                    // applies at once, so it matches the pref after each stick move.
                    for (int i = 0; i < detailSettings.Length; i++)
                    {
                        if (detailSettings[detailSettingSelected] == detailSettings[i])
                        {
                            if (GUILayout.Button(string.Empty, detailSettings[i] + "On", GUILayout.Height((((Screen.width / 3.7795277f) / 3) / 2.2702703f))))
                            {
                                ChangeDetailSettings(detailSettings[i]);
                                // After a click, re-derives the cursor from the stored pref so the
                                // highlight follows the clicked setting.
                                for (int j = 0; j < detailSettings.Length; j++)
                                {
                                    if (PlayerPrefs.GetString("Detail") == detailSettings[j])
                                    {
                                        detailSettingSelected = j;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (GUILayout.Button(string.Empty, detailSettings[i] + "Off", GUILayout.Height((((Screen.width / 3.7795277f) / 3) / 2.2702703f))))
                        {
                            ChangeDetailSettings(detailSettings[i]);
                            for (int j = 0; j < detailSettings.Length; j++)
                            {
                                if (PlayerPrefs.GetString("Detail") == detailSettings[j])
                                {
                                    detailSettingSelected = j;
                                    break;
                                }
                            }
                        }
                    }
                }

                GUILayout.EndHorizontal();

                GUILayout.Space(Screen.height / 50);

                if (buttonSelected == 1)
                {
                    GUI.color = new Color(.5f, .5f, .5f, guiFade);
                    GUILayout.Box(string.Empty, "Textures", GUILayout.Width(Screen.width / 4), GUILayout.Height((Screen.width / 4) / 4.927928f));
                    GUI.color = guiCol;
                }
                else
                {
                    GUILayout.Box(string.Empty, "Textures", GUILayout.Width(Screen.width / 4), GUILayout.Height((Screen.width / 4) / 4.927928f));
                }
                GUILayout.Space(Screen.height / 50);

                GUILayout.BeginHorizontal();

                if (player.controllers.joystickCount == 0)
                {
                    // Mouse mode: "On" marks the current quality level.
                    for (int i = 0; i < textureSettings.Length; i++)
                    {
                        if (QualitySettings.GetQualityLevel() != i)
                        {
                            // At 1920 wide each button is about 169.3 px wide and 74.6 px tall.
                            if (GUILayout.Button(string.Empty, textureSettings[i] + "Off", GUILayout.Width(Screen.width / 3.7795277f / 3), GUILayout.Height((((Screen.width / 3.7795277f) / 3) / 2.2702703f))))
                            {
                                ChangeTextureSettings(i);
                            }
                        }
                        else if (GUILayout.Button(string.Empty, textureSettings[i] + "On", GUILayout.Width(Screen.width / 3.7795277f / 3), GUILayout.Height((((Screen.width / 3.7795277f) / 3) / 2.2702703f))))
                        {
                            ChangeTextureSettings(i);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < textureSettings.Length; i++)
                    {
                        if (textureSettings[textureSettingSelected] == textureSettings[i])
                        {
                            if (GUILayout.Button(string.Empty, textureSettings[i] + "On", GUILayout.Width(Screen.width / 3.7795277f / 3), GUILayout.Height((((Screen.width / 3.7795277f) / 3) / 2.2702703f))))
                            {
                                ChangeTextureSettings(i);
                                // Resyncs the joystick cursor to the level actually set.
                                textureSettingSelected = QualitySettings.GetQualityLevel();
                            }
                        } 
                        else if (GUILayout.Button(string.Empty, textureSettings[i] + "Off", GUILayout.Width(Screen.width / 3.7795277f / 3), GUILayout.Height((((Screen.width / 3.7795277f) / 3) / 2.2702703f))))
                        {
                            ChangeTextureSettings(i);
                            textureSettingSelected = QualitySettings.GetQualityLevel();
                    }
                    }
                }
                GUILayout.EndHorizontal();

                GUILayout.EndArea();
            }
            else if (showingMedals)
            {
                GUI.Box(new Rect((Screen.width / 2) - ((Screen.width / 3) / 2), Screen.height / 45.714287f, (Screen.width / 3), (Screen.width / 3) / 3.715909f), string.Empty, "MedalsTitle");

                if (player.controllers.joystickCount == 0)
                {
                    if (GUI.Button(new Rect((Screen.width / 2) - ((Screen.width / 10)), Screen.height / 1.2f, Screen.width / 5, (Screen.width / 5) / 2.4827585f), string.Empty, "Back"))
                    {
                        showingMedals = false;
                    }
                }
                else
                {
                    GUI.Box(new Rect(Screen.width / 1.05f - ((Screen.height / 10) / 0.2757475f), Screen.height / 1.175f, (Screen.height / 10) / 0.2757475f, Screen.height / 10), string.Empty, "BBack");
                }

                // The area is three medal widths plus two quarter-width gaps, centred; at 1080
                // high a medal is about 323 px tall and 158 px wide, and the area is about 554 px
                // wide.
                GUILayout.BeginArea(new Rect((Screen.width / 2) - (((((Screen.height / 1.67f) / 2) * 0.48913044f) / 4) * 2 + (((Screen.height / 1.67f) / 2) * 0.48913044f) * 3) / 2, Screen.height / 5.05f, ((((Screen.height / 1.67f) / 2) * 0.48913044f) / 4) * 2 + (((Screen.height / 1.67f) / 2) * 0.48913044f) * 3, Screen.height / 1.2f));

                GUILayout.BeginHorizontal();

                for (int i = 0; i < 3; i++)
                {
                    if (!medalsEarned[i])
                    {
                        GUILayout.Button(string.Empty, medals[i] + "Locked", GUILayout.Width(((Screen.height / 1.67f) / 2) * 0.48913044f), GUILayout.Height((Screen.height / 1.67f) / 2));
                    }
                    else if (medalsEarned[i])
                    {
                        // Edits the shared skin's "Unlocked" style in place before drawing the
                        // medal's description on it; font size is Screen.height / 30, so 36 at
                        // 1080 high.
                        skin.GetStyle(medals[i] + "Unlocked").fontSize = Screen.height / 30;
                        skin.GetStyle(medals[i] + "Unlocked").alignment = TextAnchor.MiddleCenter;
                        skin.GetStyle(medals[i] + "Unlocked").normal.textColor = Color.white;
                        skin.GetStyle(medals[i] + "Unlocked").fontStyle = FontStyle.Bold;
                        GUILayout.Button(medalInfo[i], medals[i] + "Unlocked", GUILayout.Width(((Screen.height / 1.67f) / 2) * 0.48913044f), GUILayout.Height((Screen.height / 1.67f) / 2));
                    }

                    GUILayout.Space(((Screen.height / 1.67f) / 2 * 0.48913044f) / 4);
                }

                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();

                for (int i = 3; i < 6; i++)
                {
                    if (!medalsEarned[i])
                    {
                        GUILayout.Button(string.Empty, medals[i] + "Locked", GUILayout.Width(((Screen.height / 1.67f) / 2) * 0.48913044f), GUILayout.Height((Screen.height / 1.67f) / 2));
                    }
                    else if (medalsEarned[i])
                    {
                        skin.GetStyle(medals[i] + "Unlocked").fontSize = Screen.height / 30;
                        skin.GetStyle(medals[i] + "Unlocked").alignment = TextAnchor.MiddleCenter;
                        skin.GetStyle(medals[i] + "Unlocked").normal.textColor = Color.white;
                        skin.GetStyle(medals[i] + "Unlocked").fontStyle = FontStyle.Bold;
                        GUILayout.Button(medalInfo[i], medals[i] + "Unlocked", GUILayout.Width(((Screen.height / 1.67f) / 2) * 0.48913044f), GUILayout.Height((Screen.height / 1.67f) / 2));


                    }

                    GUILayout.Space(((Screen.height / 1.67f) / 2 * 0.48913044f) / 4);
                }

                GUILayout.EndHorizontal();

                GUILayout.EndArea();
            }

            // Resets alpha to 1 so the credit label, shown only after the intro, ignores the fade;
            // its font is Screen.height / 37, so 29 at 1080 high.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
            skin.label.fontSize = Screen.height / 37;
            GUI.Label(new Rect(0, Screen.height / 1.15f, Screen.width / 3, Screen.height / 8), "Music\nComposed by Alex Carter and Sam Fielding\nHarbor Sound Studio");
        }
    }

    /// <summary>
    /// Stores the level name first, then calls ApplyDetail on every DetailSetting in the scene;
    /// that order matters if ApplyDetail reads the pref it just got.
    /// </summary>
    void ChangeDetailSettings(string level)
    {
        PlayerPrefs.SetString("Detail", level);
        foreach (DetailSetting d in FindObjectsOfType<DetailSetting>())
        {
            d.ApplyDetail();
        }
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
    }

    void ChangeTextureSettings(int change)
    {
        // Passing true also applies the expensive changes that a quality switch can involve.
        QualitySettings.SetQualityLevel(change, true);
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
    }

    // Update is called once per frame
    void Update()
    {
        // Joystick input is ignored until Time.time passes 10 s, after the intro ends (Change at
        // 7.5 s plus a 1 s fade-in); Time.time counts from game start, not scene load.
        if (ReInput.controllers.joystickCount > 0 && Time.time > 10)
        {
            if (player.GetButtonDown("Action"))
                pressing = true;
            // Crouch acts as back: it closes options (hiding the soldiers) or the medals panel,
            // where it also resets the cursor and medal focus.
            if (player.GetButtonDown("Crouch"))
            {
                if (showingOptions)
                {
                    showingOptions = false;
                    pressing = false;
                    foreach (GameObject g in soldiers)
                    {
                        g.SetActive(false);
                    }
                    GetComponent<AudioSource>().PlayOneShot(buttonPress);
                }
                else if (showingMedals)
                {
                    showingMedals = false;
                    buttonSelected = 0;
                    medalSelected = false;
                }
            }
            // Releasing Action fires the selected main button by name unless a panel is open or
            // the medal box has focus.
            if (player.GetButtonUp("Action") && !showingOptions && !showingMedals && !medalSelected)
            {
                Invoke(mainButtons[buttonSelected], 0);
                pressing = false;
            }
            else if (player.GetButtonUp("Action") && !showingOptions && medalSelected)
            {
                showingMedals = true;
                pressing = false;
            }
            else if (player.GetAxisRaw("MovementY") > 0.5f && !changing)
            {
                StartCoroutine(ChangeSelectionUD(-1));
            }
            else if (player.GetAxisRaw("MovementY") < -0.5f && !changing)
            {
                StartCoroutine(ChangeSelectionUD(1));
            }
            else if (player.GetAxisRaw("MovementX") > 0.5f && !changing)
            {
                StartCoroutine(ChangeSelectionLR(1));
            }
            else if (player.GetAxisRaw("MovementX") < -0.5f && !changing)
            {
                StartCoroutine(ChangeSelectionLR(-1));
            }
        }
    }

    /// <summary>
    /// Chooses the direction from guiFade: at exactly 0 it fades in, otherwise it fades out and
    /// calls Change 2.5 s later, 0.5 s after the 2 s fade-out ends.
    /// </summary>
    void Fade()
    {
        if (guiFade == 0)
        {
            StartCoroutine(FadeMenu(1, 2f));
        }
        else
        {
            StartCoroutine(FadeMenu(0, 2f));
            Invoke("Change", 2.5f);
        }
    }

    void Change()
    {
        // Leaves the intro for the menu and fades the menu in over 1 s.
        starting = false; StartCoroutine(FadeMenu(1, 1));
    }

    /// <summary>
    /// Lerps guiFade from its current value to goal over speed seconds, one step per frame; the
    /// final assignment lands exactly on goal because the last loop step stops short of t = 1.
    /// </summary>
    IEnumerator FadeMenu(float goal, float speed)
    {
        float elapsedTime = 0;
        float startVal = guiFade;
        while (elapsedTime < speed)
        {
            guiFade = Mathf.Lerp(startVal, goal, elapsedTime / speed);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        guiFade = goal;
    }

    /// <summary>
    /// Moves the vertical cursor with wraparound, then holds changing for 0.2 s; for example, 0
    /// with -1 on the main menu becomes 2 (Quit), while in options the range is 0 to 1.
    /// </summary>
    public IEnumerator ChangeSelectionUD(int i)
    {
        changing = true;
        buttonSelected += i;
        // Outside options, including the medals panel, the main-menu range of three entries
        // applies.
        if (!showingOptions)
        {
            if (buttonSelected < 0)
            {
                buttonSelected = mainButtons.Length - 1;
            }
            else if (buttonSelected > mainButtons.Length - 1)
            {
                buttonSelected = 0;
            }
        }
        else if (showingOptions)
        {
            if (buttonSelected < 0)
            {
                buttonSelected = 1;
            }
            else if (buttonSelected > 1)
            {
                buttonSelected = 0;
            }
        }
        yield return new WaitForSeconds(0.2f);
        changing = false;
    }

    /// <summary>
    /// On the main menu any horizontal step flips medal focus; in options it steps the focused row
    /// with wraparound and applies the new value at once.
    /// </summary>
    public IEnumerator ChangeSelectionLR(int i)
    {
        changing = true;
        if (!showingOptions && !showingMedals)
        {
            medalSelected = !medalSelected;
        }
        else if (showingOptions)
        {
            if (buttonSelected == 0)
            {
                detailSettingSelected += i;
            }
            else if (buttonSelected == 1)
            {
                textureSettingSelected += i;
            }

            // For example, detail index 4 ("VHigh") plus 1 gives 5, which wraps to 0, and
            // ChangeDetailSettings("VLow") is applied below.
            if (detailSettingSelected < 0)
            {
                detailSettingSelected = detailSettings.Length - 1;
            }
            else if (detailSettingSelected > detailSettings.Length - 1)
            {
                detailSettingSelected = 0;
            }

            // Both indices are clamped on every step even though only the focused row changed, so
            // a cursor that starts out of range is pulled back.
            if (textureSettingSelected < 0)
            {
                textureSettingSelected = textureSettings.Length - 1;
            }
            else if (textureSettingSelected > textureSettings.Length - 1)
            {
                textureSettingSelected = 0;
            }

            if (buttonSelected == 0)
            {
                ChangeDetailSettings(detailSettings[detailSettingSelected]);
            }
            else if (buttonSelected == 1)
            {
                ChangeTextureSettings(textureSettingSelected);
            }
        }

        // In the medals panel nothing changes, but the 0.2 s lock still applies.
        yield return new WaitForSeconds(0.2f);
        changing = false;
    }
}
