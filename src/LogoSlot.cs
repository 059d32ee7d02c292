/// <summary>
/// Shows a sprite built from a given texture region at the given pivot and scale; when flip is set,
/// UpdateSlot also negates all three scale axes.
/// </summary>
public class LogoSlot : UnityEngine.MonoBehaviour {
    public bool flip;
	// Use this for initialization
	void Start () {
        
	}
    
    public void UpdateSlot(UnityEngine.Texture2D texture, UnityEngine.Rect rect, UnityEngine.Vector2 pivot, float pixelToUnits) {
        GetComponent<UnityEngine.SpriteRenderer>().sprite = UnityEngine.Sprite.Create(texture, rect, pivot, pixelToUnits);
        if(flip) {
            transform.localScale = UnityEngine.Vector3.one*-1.0f;
        }
    }
}
