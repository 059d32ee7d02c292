using UnityEngine;

public class RateUsControl : MonoBehaviour
{
	private PlatformManager platformManager;
	/// <summary>
	/// Indexed by PlatformManager.platform, so the entry order must match that enum's order: one
	/// entry for each of Google, Samsung, Amazon, Nokia and IPhone.
	/// </summary>
	private string[] Urls = new string[] {"http://play.google.com/store/apps/details?id=com.alvatec.tablesoccer", 
		"samsungapps://ProductDetail/com.alvatec.tablesoccer",
		"http://play.google.com/store/apps/details?id=com.alvatec.tablesoccer", 
		"http://play.google.com/store/apps/details?id=com.alvatec.tablesoccer", 
		"iphone download link"};	
	
	void Awake()
	{
		platformManager = GameObject.FindGameObjectWithTag("PlatformManager").GetComponent< PlatformManager > ();
	}
	
	void OnClick()
	{			
		string url = Urls[(int) platformManager.platform];
		Application.OpenURL(url);
	}
}
