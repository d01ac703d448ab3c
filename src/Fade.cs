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
		return Lerp(alphaVal, goal, seconds, value => alphaVal = value);
	}

	public static IEnumerator FadeAudio(float goal, float seconds)
	{
		return Lerp(AudioListener.volume, goal, seconds, value => AudioListener.volume = value);
	}

	static IEnumerator Lerp(float startVal, float goal, float seconds, System.Action<float> set)
	{
		float elapsedTime = 0;
		while (elapsedTime < seconds)
		{
			set(Mathf.Lerp(startVal, goal, elapsedTime / seconds));
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		set(goal);
	}
}
