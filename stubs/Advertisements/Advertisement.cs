// Stand-in for Unity Ads (an ad service), not its code: no ad is fetched or drawn; a shown ad is
// reported on the console and to the caller as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Console.WriteLine("Unity Ads stand-in: " + placementId + " ad shown");
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
		}
	}
}
