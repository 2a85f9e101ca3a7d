// Stand-in for Unity's ad service (UnityEngine.Advertisements): it shows nothing, counts what it is
// asked to show, and a rewarded video ends with `result`: watched to the end unless a test sets another.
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
		public static int shows;
		public static ShowResult result = ShowResult.Finished;

		public static void Show() => shows++;

		public static void Show(string placementId, ShowOptions options)
		{
			shows++;
			options.resultCallback(result);
		}
	}
}
