// Stand-ins for the two ad services: they show nothing and record what they are asked. No ad network is
// here: no ad is ready unless a test sets ready.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static string gameId;
		public static bool ready;
		public static int shown;
		public static void Initialize(string id) => gameId = id;
		public static bool IsReady() => ready;
		public static void Show() => shown++;
	}
}

public class GoogleMobileAdsDemoScript : UnityEngine.MonoBehaviour {
	public int interstitials, banners;
	public void ShowInterstitial() => interstitials++;
	public void ShowBanner() => banners++;
}
