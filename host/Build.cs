/*
 * Creates the bare GameObjects that Scenes assembles into scenes and prefabs: each helper makes an
 * object with Make, adds the components a script needs and returns the piece the caller wires into
 * a field. Prefab is the only helper that sets Engine.buildingAssets.
 */
using System;
using UnityEngine;

/// <summary>
/// Small helpers the scene and prefab builders share: plain placeholder objects holding just what
/// the game's scripts look up. Nothing here is drawn.
/// </summary>
public static class Build {

	/// <summary>
	/// The parent's layer is copied first and a named layer then overrides it, so children stay on
	/// their parent's layer unless one is given; SetParent with false keeps the local transform as
	/// set.
	/// </summary>
	public static GameObject Make (string name, GameObject parent = null, string tag = null, string layer = null) {
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.SetParent (parent.transform, false);
			go.layer = parent.layer;
		}
		if (tag != null) {
			go.tag = tag;
		}
		if (layer != null) {
			go.layer = LayerMask.NameToLayer (layer);
		}
		return go;
	}

	public static GameObject At (this GameObject go, float x, float y) {
		go.transform.localPosition = new Vector3 (x, y, 0);
		return go;
	}

	public static UILabel Label (string name, GameObject parent, string text, string tag = null) {
		UILabel label = Make (name, parent, tag).AddComponent<UILabel> ();
		label.text = text;
		return label;
	}

	/// <summary>
	/// A button named after its script, with a caption label.
	/// </summary>
	public static T Button<T> (GameObject parent, string caption, string name = null, string tag = null) where T : MonoBehaviour {
		// Without a name the object takes the script's type name, which the click command searches
		// for; the caption is named Label, so Show lists it under the button's name.
		GameObject go = Make (name ?? typeof (T).Name, parent, tag);
		go.AddComponent<UIButton> ();
		Label ("Label", go, caption);
		return go.AddComponent<T> ();
	}

	public static UIButton Button (GameObject parent, string name, string caption, MonoBehaviour target, string method, params object[] arguments) {
		GameObject go = Make (name, parent);
		UIButton button = go.AddComponent<UIButton> ();
		// The delegate names a method of target as a string, with its arguments; the click command
		// runs these onClick delegates after sending OnClick.
		button.onClick.Add (new EventDelegate (target, method, arguments));
		Label ("Label", go, caption);
		return button;
	}

	public static UISlider Slider (string name, GameObject parent) {
		return Make (name, parent).AddComponent<UISlider> ();
	}

	public static T Box<T> (string name, GameObject parent, float x, float y, float width, float height, string layer, bool trigger = false, string tag = null) where T : Component {
		GameObject go = Make (name, parent, tag, layer).At (x, y);
		BoxCollider2D box = go.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (width, height);
		box.isTrigger = trigger;
		// When T is BoxCollider2D the collider itself is returned; any other T is added beside it,
		// as Regions does with RegionScores.
		return typeof (T) == typeof (BoxCollider2D) ? box as T : go.AddComponent<T> ();
	}

	public static AudioClip Clip (string name, float length) {
		return new AudioClip { name = name, length = length };
	}

	public static AudioSource Sound (GameObject go, string clip, float length, float volume = 1f) {
		AudioSource source = go.AddComponent<AudioSource> ();
		source.clip = Clip (clip, length);
		source.volume = volume;
		return source;
	}

	public static Sprite Sprite (string name) {
		return new Sprite { name = name };
	}

	/// <summary>
	/// Builds a prefab template: an asset outside every scene, copied by Instantiate.
	/// </summary>
	public static GameObject Prefab (string name, Action<GameObject> fill) {
		// The previous flag comes back in finally, so a nested call such as TableRow inside
		// GameStatsPanel's fill leaves it true until the outer fill ends, and a throwing fill
		// cannot leave it set.
		bool before = Engine.buildingAssets;
		Engine.buildingAssets = true;
		try {
			GameObject go = Make (name);
			fill (go);
			return go;
		}
		finally {
			Engine.buildingAssets = before;
		}
	}

	public static void Fader (GameObject parent) {
		GameObject fader = Make ("Fader", parent);
		fader.AddComponent<GUITexture> ();
		fader.AddComponent<SceneFader> ();
	}

	public static GameObject UIRoot () {
		// At sets the local position, then the world position moves the camera to z -10, behind
		// the z 0 plane; Pitch later finds it by the MainCamera tag.
		Make ("Main Camera", null, "MainCamera").At (0, 0).AddComponent<Camera> ().transform.position = new Vector3 (0, 0, -10);
		return Make ("UI Root", null, "UIRoot");
	}
}
