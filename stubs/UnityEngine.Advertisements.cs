// Stand-in for the rewarded video ad service (UnityEngine.Advertisements): no ads are fetched or
// shown. A video is always ready, and Show reports through resultCallback that it was watched to
// the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId, ShowOptions options)
		{
			Engine.log.Add("video ad: " + placementId + " watched to the end");
			options.resultCallback(ShowResult.Finished);
		}
	}
}
