/*
 * Covers the scene with a black overlay, types a random name on it letter by letter, then fades
 * out; it also draws through IMGUI a "Progress saved" label, a medal banner and a loading screen.
 * Start picks its path from the spawned and loaded flags. Start, ChangeCharacter and Type share
 * writing, currentLine, currentLetter, typedWords and lastWord. Coroutines started by
 * StartLoading, ShowSaving and ShowMedal set the loading flag, alphas and bar width that OnGUI
 * reads each frame.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeGUI : MonoBehaviour {
	#region Variables
	public GUISkin skin;
	public GUISkin loadSkin;

    public PlayerController pC;

    public GameObject[] objToActivate;

	/// <summary>
	/// Fixed from the screen width at Start; a later resize does not change it.
	/// </summary>
	private float loadBarLength;
	private float loadBarProg;
	private AsyncOperation ao;

	private bool typing = true;
	public bool loading;
	public int loadingInt;
	public string[] loadingWords = new string[] {"Loading", "Loading1", "Loading2", "Loading3"};

	public float typeSpeed = 0.1f;
	/// <summary>
	/// Names separated by '|'. Random.Range(0, 99) yields indices 0 to 98, so at least 99 first
	/// names are needed, and lastNames needs at least 100 for Random.Range(0, 100).
	/// </summary>
	public string firstNames;
    public string[] firstNamesCut;
	public string lastNames;
    public string[] lastNamesCut;
	/// <summary>
	/// Lines that Type writes out. Start for a scene other than "Main Menu" sets indices 2 and 3,
	/// so the array must hold at least four entries then; afterwards it is cut to two.
	/// </summary>
	public string[] writing;
	public string typedWords;
	public string lastWord;
	public int currentLine;
	public int currentLetter;
	public AudioClip[] soundObjs;

	Coroutine co;
	string[] parts;
	public bool showDeadGuy;

    public bool spawned;
    public bool loaded;
    private bool showingMedal;
    private float savingAlpha;
    private float medalsAlpha = 0f;
    public Texture controllerShit;
    
    string medalName = string.Empty;
    private int playerID = 0; // The Rewired player id of this character
	[HideInInspector]public Player player; // The Rewired Player
    #endregion

    IEnumerator Start(){
        loadBarLength = Screen.width/1.5f;
        player = ReInput.players.GetPlayer(playerID);
        firstNamesCut = firstNames.Split('|');
        lastNamesCut = lastNames.Split('|');
        // A respawned player shows the copied second line at once and keeps only two lines.
        // StopAllCoroutines followed by the yield ends this Start coroutine, so the fade-in below
        // does not run.
        if (spawned){
            typedWords = writing[1];
            writing = new string[] { writing[0], writing[1], };
            parts = writing[0].Split(' ');
            // parts[1] needs a space in the name; a single-word name throws here.
            lastWord = parts[1];
            StopAllCoroutines();
            yield return null;
        } else if (loaded){
            PlayerController.playingMission = false;
            writing = new string[] { firstNamesCut[Random.Range(0, 99)] + " " + lastNamesCut[Random.Range(0, 100)], string.Empty};
            typedWords = writing[0];
            parts = writing[0].Split(' ');
            lastWord = parts[1];
            GetComponentInChildren<HandAnimEvents>().ActivateCompass();
            StopAllCoroutines();
            yield return null;
        }

        
        DoShadows();
        if (FindObjectOfType<PlayerController>())
        {
            pC = FindObjectOfType<PlayerController>();
        }
        
        // OnGUI uses Fade.alphaVal as the alpha of the black box, so 1 makes the overlay fully
        // opaque until Fade changes it.
        Fade.alphaVal = 1; 
        AudioListener.volume = 1;
        yield return new WaitForSeconds(1);

        if (SceneManager.GetActiveScene().name != "Main Menu"){
            // lastWord is the surname, so Type stops once it is typed: for "Alpha Beta", typing
            // ends when typedWords ends with "Beta".
            writing[2] = firstNamesCut[Random.Range(0, 99)] + " " + lastNamesCut[Random.Range(0, 100)];
            writing[3] = string.Empty;
            parts = writing[2].Split(' ');
            lastWord = parts[1];
            co = StartCoroutine(Type());
            while (typing){
                yield return null;
            }

            yield return new WaitForSeconds(2.5f);
        }else{
            typing = false;
        }
        StartCoroutine(Fade.FadeScreen(0f, 2f));
		StartCoroutine(Fade.FadeAudio(1f, 2f));
		yield return new WaitForSeconds(2f);
	    showDeadGuy = false;
	    
	    if (SceneManager.GetActiveScene().name != "Main Menu")
	    {
		    typedWords = writing[2];
		    // Keeps only the generated name and an empty line, so later typing in ChangeCharacter
		    // works on indices 0 and 1.
		    writing = new string[] { writing[2], writing[3] };
	    }

		foreach(var go in objToActivate){
			go.SetActive(true);
		}
    }

    /// <summary>
    /// Any stored value other than the exact string "True", including a missing key, turns shadows
    /// off on every light found.
    /// </summary>
    public void DoShadows(){
        if(PlayerPrefs.GetString("Shadows") == "True"){
            foreach(var light in FindObjectsOfType<Light>()){
                light.shadows = LightShadows.Hard;
            }
        }else{
            foreach(var light in FindObjectsOfType<Light>()){
                light.shadows = LightShadows.None;
            }
        }
    }

    public void StartLoading(string levelName){
        StartCoroutine(LoadLevelWithRealProgress(levelName));
		InvokeRepeating("ChangeLoading", 0f, 0.5f);
        loading = true;
	}

	void OnGUI (){
    
		GUI.skin = skin;

		GUI.depth = 0;

		if (!loading) {
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Fade.alphaVal);
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height), string.Empty, "Black");
            skin.label.fontSize = Screen.height/20;
            if(showDeadGuy){
                GUI.Label(new Rect(Screen.width/4, Screen.height/4, Screen.width/2, Screen.height/2), typedWords);
            }
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
		}

        // Save
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, savingAlpha);
        skin.label.fontSize = Screen.height/30;
        GUI.Label(new Rect(Screen.width/2f, 0, Screen.width/6, Screen.height/5), "Progress saved");

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, medalsAlpha);
        GUI.Box (new Rect ((Screen.width / 2) - (Screen.width/1.4860681f / 2), 0, Screen.width/1.4860681f, (Screen.width/1.4860681f) / 7.340909f), string.Empty, "Medal Earned");
        // The medal icon needs a name longer than two characters. Its style is medalName plus
        // "Unlocked", and its y equals the banner height, placing it just under the banner.
        if (medalName.Length > 2){
            
            GUI.Box (new Rect ((Screen.width / 2) - (((Screen.height/1.67f)/2)* 0.48913044f)/2, (Screen.width/1.4860681f) / 7.340909f, ((Screen.height/1.67f)/2)* 0.48913044f, Screen.height/1.67f/2 ), string.Empty, medalName + "Unlocked");
        }
        
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
        GUI.skin = loadSkin;

        if(loading){
            GUI.Box (new Rect (0, 0, Screen.width, Screen.height), string.Empty, "Black");
            // The controller image is drawn only when the Rewired player has at least one
            // joystick.
            if(player.controllers.joystickCount!=0){
                GUI.DrawTexture(new Rect(Screen.width/4, Screen.height/2-((Screen.width/2/1.8098016f)/2), Screen.width/2, Screen.width/2/1.8098016f),controllerShit,ScaleMode.ScaleToFit);
            }
            GUI.Box (new Rect (Screen.width/2-Screen.width/6, Screen.height/1.35f, Screen.width/3, (Screen.width/3)/3.75f), string.Empty, loadingWords[loadingInt]);
            ShowLoading();

        }

	}

    /// <summary>
    /// Fades the label in over one second of scaled time, holds one real second, then fades out.
    /// Each ramp starts from the current alpha, so a rerun mid-fade does not jump. The caller must
    /// start it as a coroutine.
    /// </summary>
    public IEnumerator ShowSaving(){

        float elapsedTime = 0f;
        float startVal = savingAlpha;
        while (elapsedTime < 1f) {
        savingAlpha = Mathf.Lerp(startVal, 1, elapsedTime / 1f);
        elapsedTime += Time.deltaTime;
        yield return null;
        }
        savingAlpha = 1;

        yield return new WaitForSecondsRealtime(1);

        float elapsedTime2 = 0f;
        float startVal2 = savingAlpha;
        while (elapsedTime2 < 1f) {
        savingAlpha = Mathf.Lerp(startVal2, 0, elapsedTime2 / 1f);
        elapsedTime2 += Time.deltaTime;
        yield return null;
        }
        savingAlpha = 0;

    }

    void ShowLoading(){
        GUI.Box (new Rect (Screen.width/2-loadBarLength/2, Screen.height - Screen.height/10, loadBarProg, Screen.height/14), string.Empty, "LoadingFill");
		GUI.Box (new Rect (Screen.width/2-loadBarLength/2, Screen.height - Screen.height/10, loadBarLength, Screen.height/14), string.Empty, "LoadingBackground");
    }

	public void SetChar(){
	StartCoroutine(Fade.FadeScreen(0.5f, 0.5f));
	StartCoroutine(ChangeCharacter());
	}

	IEnumerator ChangeCharacter(){
		typedWords = writing[0] + "\n";
		// Random.Range excludes the upper bound, giving 1909 to 1927, e.g. "1915 - 1944".
		// Splitting on '-' leaves lastWord " 1944", which the typed text ends with.
		writing[1] = Random.Range (1909, 1928).ToString () +" - 1944";
		parts = writing [1].Split ('-');
		lastWord = parts [1];
		currentLetter = 0;
		currentLine = 1;
		typing = true;
		co = StartCoroutine (Type ());
		yield return new WaitForSeconds (2f);
		typedWords = null;
		currentLetter = 0;
		currentLine = 0;
		writing[0] = firstNamesCut[Random.Range(0, 99)] + " " + lastNamesCut[Random.Range(0, 100)];
		writing[1] = string.Empty;
		writing = new string[]{ writing[0],  string.Empty};
		parts = writing [0].Split (' ');
		lastWord = parts [1];


		typing = true;
		co = StartCoroutine (Type ());
		while(typing){
			yield return null;
		}
		yield return new WaitForSeconds (3f);
		StartCoroutine(Fade.FadeScreen(0f, 0.5f));
		showDeadGuy = false;

	}

	/// <summary>
	/// Each step appends one character of the current line. At a line's end with a line left, it
	/// instead adds a newline, moves on and pauses 0.2 s. A random click plays every step, and
	/// steps are typeSpeed real seconds apart. It stops itself through co, so co must hold this
	/// run.
	/// </summary>
	IEnumerator Type() {
		while(true){
		if (currentLetter < writing[currentLine].Length) {
			typedWords += writing[currentLine][currentLetter];
			currentLetter++;
		} else if(currentLetter == writing[currentLine].Length && writing.Length > currentLine+1){
			typedWords += "\n";
			currentLine++;
			currentLetter = 0;
			yield return new WaitForSeconds (0.2f);
		}
		GetComponent<AudioSource>().PlayOneShot (soundObjs [Random.Range (0, soundObjs.Length)]);
		yield return new WaitForSecondsRealtime (typeSpeed);

		if (typedWords.EndsWith (lastWord)) {
			StopCoroutine (co);
			typing = false;
			}
		}
	}

	void ChangeLoading(){
		// Wraps to 0 after the last entry: with four words the index goes 0, 1, 2, 3, 0, one step
		// per 0.5 s from StartLoading.
		if(loadingInt < loadingWords.Length - 1){
			loadingInt++;
		}else if(loadingInt == loadingWords.Length - 1){
			loadingInt = 0;
		}
	}

    public IEnumerator LoadLevelWithRealProgress(string sceneName){

        loading = true;
        yield return new WaitForSeconds(0.25f);
        ao = SceneManager.LoadSceneAsync(sceneName);
        // With activation held back, Unity reports progress up to 0.9. At that point the bar is
        // filled and activation allowed, after which isDone becomes true.
        ao.allowSceneActivation = false;
        while (!ao.isDone){
            loadBarProg = loadBarLength * ao.progress;
            if (ao.progress == 0.9f){
                loadBarProg = loadBarLength;
                ao.allowSceneActivation = true;
            }
            yield return null;
        }


    }

    public void ShowMedal(string medName){
        StartCoroutine(DoMedal(medName));
    }

    /// <summary>
    /// Same ramp as ShowSaving with a two-second hold. medalName is set first so OnGUI draws the
    /// matching icon during the fade-in.
    /// </summary>
    IEnumerator DoMedal(string medName){
        medalName = medName;
        float elapsedTime = 0f;
        float startVal = medalsAlpha;
        while (elapsedTime < 1f) {
        medalsAlpha = Mathf.Lerp(startVal, 1, elapsedTime / 1f);
        elapsedTime += Time.deltaTime;
        yield return null;
        }
        medalsAlpha = 1;

        yield return new WaitForSecondsRealtime(2);

        float elapsedTime2 = 0f;
        float startVal2 = medalsAlpha;
        while (elapsedTime2 < 1f) {
        medalsAlpha = Mathf.Lerp(startVal2, 0, elapsedTime2 / 1f);
        elapsedTime2 += Time.deltaTime;
        yield return null;
        }
        medalsAlpha = 0;

    }


}
