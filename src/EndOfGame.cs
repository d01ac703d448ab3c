/*
 * Plays the end-of-game sequence: this object glides between waypoints while text is typed over a
 * fading black overlay, then the main menu loads. OnEnable resets game state, awards medals and
 * starts Type and Animate. When the first glide ends, ChangeToNext jumps to the next waypoint,
 * swaps the text and restarts both. Type and ChangeToNext share co, typedWords, currentLine and
 * currentLetter, while motion indexes points and rotations.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndOfGame : MonoBehaviour
{
	public Vector3[] points;
	public Vector3[] rotations;
	public int motion;
	public GUISkin skin;
	public string typedWords;
	public float typeSpeed = 0.1f;
	public string[] writing = new string[] {"The casualties on D-Day are estimated at 10,000, including 4414 dead."};
	public string lastWord;
	public int currentLine;
	public int currentLetter;
	public AudioClip[] soundObjs;
	private Coroutine co;

	private void OnEnable()
	{
		PlayerPrefs.SetString("Finished", "False");
		Allies.stopped = false;
		Phases.phase = 0;
		StartCoroutine(Fade.FadeScreen(0.5f, 1f));
		co = StartCoroutine(Type());
		StartCoroutine(Animate(10f));
		// Setting this after Type starts is fine, because Type only checks lastWord after its
		// first yield.
		lastWord = "dead.";
		if (!MainMenu.medalsEarned[0])
		{
			MainMenu.medalsEarned[0] = true;
			FindObjectOfType<FadeGUI>().ShowMedal("First");
		}

		if (PlayerController.deaths == 0 && !MainMenu.medalsEarned[1])
		{
			MainMenu.medalsEarned[1] = true;
			FindObjectOfType<FadeGUI>().ShowMedal("Second");
		}

		int kills = PlayerPrefs.GetInt("Kills");
		PlayerPrefsX.SetBoolArray("MedalsWon", MainMenu.medalsEarned);
		bool[] medalArr = PlayerPrefsX.GetBoolArray("MedalsWon");
		// Wipes every key except the kill count and the medal array, which are read before
		// DeleteAll and written back after it.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Kills", kills);
		PlayerPrefsX.SetBoolArray("MedalsWon", medalArr);
	}

	private void OnGUI()
	{
		GUI.skin = skin;
		GUI.depth = 0;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Fade.alphaVal);
		GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Black");
		// Example: on a 1080-pixel-high screen the font size is 54.
		skin.label.fontSize = Screen.height / 20;
		GUI.Label(new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2), typedWords);
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
	}

	private IEnumerator Type()
	{
		while (true)
		{
			var letters = writing[currentLine];
			if (currentLetter < letters.Length)
			{
				typedWords = typedWords + letters[currentLetter];
				currentLetter++;
			}
			else if (currentLetter == letters.Length && (writing.Length > currentLine + 1))
			{
				typedWords = typedWords + "\n";
				currentLine++;
				currentLetter = 0;
				yield return new WaitForSeconds(0.2f);
			}

			GetComponent<AudioSource>().PlayOneShot(soundObjs[Random.Range(0, soundObjs.Length)]);
			yield return new WaitForSecondsRealtime(typeSpeed);
			if (typedWords.EndsWith(lastWord))
			{
				// co holds this coroutine's own handle, because each start stores it there.
				StopCoroutine(co);
			}
		}
	}

	private IEnumerator ChangeToNext(int i)
	{
		StartCoroutine(Fade.FadeScreen(1f, 0.5f));
		typedWords = null;
		currentLine = 0;
		currentLetter = 0;
		yield return new WaitForSeconds(0.5f);
		// With motion starting at 0, this snaps to points[1] and leaves motion at 2, so the next
		// Animate targets points[2].
		motion++;
		transform.position = points[motion];
		transform.eulerAngles = rotations[motion];
		motion++;
		if (i == 0)
		{
			writing = new[] {"These casualties include roughly 2700 British, 946 Canadians, and 6603 Americans."};
			lastWord = "Americans.";
		}

		StartCoroutine(Fade.FadeScreen(0.5f, 0.5f));
		StartCoroutine(Animate(12f));
		co = StartCoroutine(Type());
	}

	private IEnumerator Animate(float speed)
	{
		float elapsedTime = 0;
		Vector3 startPos = transform.position;
		Vector3 startRot = transform.eulerAngles;
		Vector3 endPos = points[motion];
		Vector3 endRot = rotations[motion];

		while (elapsedTime < speed)
		{
			// Lerp positions
			transform.position = Vector3.Lerp(startPos, endPos, elapsedTime / speed);
			// Angles are interpolated per component, so going from 350 to 10 turns through 340
			// degrees rather than 20.
			transform.eulerAngles = Vector3.Lerp(startRot, endRot, elapsedTime / speed);
			elapsedTime += Time.deltaTime;
			yield return null;
		}

		transform.position = endPos;
		transform.eulerAngles = endRot;
		// Only the first glide (motion 0) triggers ChangeToNext; a later glide that ends on the
		// last waypoint fades out and loads the main menu.
		if (motion < 1) StartCoroutine(ChangeToNext(0));
		else if (transform.position == points[points.Length - 1])
		{
			StartCoroutine(Fade.FadeScreen(1f, 0.5f));
			yield return new WaitForSeconds(0.5f);
			SceneManager.LoadScene("Main Menu");
		}
	}
}
