/*
 * Crossfades this object's AudioSource, with each ramp lasting one second. It first fades to
 * silence, then, for an index under 10, plays songs[i] and rises to 0.6 volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Music : MonoBehaviour {
	public AudioClip[] songs;
	public void ChangeMusic(int i) {
		StartCoroutine(FadeMusic(i));
	}
	private IEnumerator FadeMusic(int i) {
		float elapsedTime = 0f;
		float startVal = GetComponent<AudioSource>().volume;
		while (elapsedTime < 1f) {
			GetComponent<AudioSource>().volume = Mathf.Lerp(startVal, 0f, elapsedTime / 1f);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		GetComponent<AudioSource>().volume = 0f;

		// An index of 10 or more ends here, leaving the old clip at volume 0.
		if(i < 10) {
			GetComponent<AudioSource>().clip = songs[i];
			GetComponent<AudioSource>().Play();
			float elapsedTime2 = 0f;
			float startVal2 = GetComponent<AudioSource>().volume;
			while (elapsedTime2 < 1f) {
				GetComponent<AudioSource>().volume = Mathf.Lerp(startVal2, 0.6f, elapsedTime2 / 1f);
				elapsedTime2 += Time.deltaTime;
				yield return null;
			}
			GetComponent<AudioSource>().volume = 0.6f;
		}
	}
}
