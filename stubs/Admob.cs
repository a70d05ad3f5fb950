// Stand-in for the ad service: no ad network here, so the interstitial is there but never
// reports loaded, and the banner only records that it was hidden.
public static class Admob {
	public static Ad interstitial = new Ad(), banner = new Ad();
	public class Ad {
		public bool loaded, hidden;
		public bool IsLoaded() { return loaded; }
		public void Hide() { hidden = true; }
	}
}
