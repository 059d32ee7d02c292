// Stand-in for the RevMob ads SDK: only its namespace is imported by src, nothing is called.
namespace RevMobAds {
	public class RevMob {
	}
}
