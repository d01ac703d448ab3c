using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows a rewarded ad; one watched to the end is recorded in the "HasWatchedAd" pref.
/// </summary>
public class PlayRewardedAd : MonoBehaviour
{
	public string placementId = "rewardedVideo";

	public void ShowAd()
	{
		Advertisement.Show(placementId, new ShowOptions { resultCallback = HandleShowResult });
	}

	void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			PlayerPrefs.SetString("HasWatchedAd", "True");
		}
	}
}
