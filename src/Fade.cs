using System.Collections;
using UnityEngine;

/// <summary>
/// The screen's black cover and the listener's volume, shared by every script. Each fade lerps
/// its value to the goal over the given seconds, then lands exactly on it.
/// </summary>
public static class Fade
{
	/// <summary>
	/// 0 is clear and 1 is black.
	/// </summary>
	public static float alphaVal;

	public static IEnumerator FadeScreen(float goal, float seconds)
	{
		float elapsedTime = 0;
		float startVal = alphaVal;
		while (elapsedTime < seconds)
		{
			alphaVal = Mathf.Lerp(startVal, goal, elapsedTime / seconds);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		alphaVal = goal;
	}

	public static IEnumerator FadeAudio(float goal, float seconds)
	{
		float elapsedTime = 0;
		float startVal = AudioListener.volume;
		while (elapsedTime < seconds)
		{
			AudioListener.volume = Mathf.Lerp(startVal, goal, elapsedTime / seconds);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		AudioListener.volume = goal;
	}
}
