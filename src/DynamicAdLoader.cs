/// <summary>
/// Downloads an image from adUrl once at startup and shows it in every LogoSlot found among this
/// object's children. Start builds the texture and collects the slots before the coroutine begins,
/// so the download only fills slots that already exist.
/// </summary>
public class DynamicAdLoader : UnityEngine.MonoBehaviour {
    public string adUrl;
    UnityEngine.Texture2D texture;
    LogoSlot[] slots;
	public int slotWidth = 100;
	public int slotHeight = 24;
	
	// Use this for initialization
	void Start () {
        texture = new UnityEngine.Texture2D(2,2);
		slots = GetComponentsInChildren<LogoSlot>();
		StartCoroutine(LoadDynamicAd());
	}

    System.Collections.IEnumerator LoadDynamicAd() {
        UnityEngine.WWW www = new UnityEngine.WWW(adUrl);
        yield return www;
        www.LoadImageIntoTexture(texture);
        if(www.error == null && null!=texture) {
            texture.wrapMode = UnityEngine.TextureWrapMode.Repeat;
            
            // The rect is 1.25 times the texture's width at full height, so a 100×24 image gives a
            // 125×24 rect.
            UnityEngine.Rect texSize = new UnityEngine.Rect(0, 0, texture.width*1.25f, texture.height);
            UnityEngine.Vector2 pivot = new UnityEngine.Vector2(0.5f,0.5f);
            
            foreach( LogoSlot slot in slots ) {
                slot.UpdateSlot(texture, texSize, pivot, 50.0f);
            }
        }
    }
}
