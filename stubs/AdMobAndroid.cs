// Stand-in for the Prime31 AdMob plug-in (Prime31.AdMobAndroid): it shows nothing and counts what it
// is asked; an interstitial is ready once requested and is shown once.
namespace Prime31
{
	public static class AdMobAndroid
	{
		public static bool ready;
		public static int requests, displays;

		public static bool isInterstitialReady() => ready;

		public static void requestInterstitial(string interstitialUnitId)
		{
			requests++;
			ready = true;
		}

		public static void displayInterstitial()
		{
			if (ready)
				displays++;
			ready = false;
		}
	}
}
