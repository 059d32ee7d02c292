// Stand-in for the Unity engine's built-in components and assets (UnityEngine: Camera,
// AudioSource, AudioClip, Renderer, SpriteRenderer, Sprite, LineRenderer, Texture2D, Animator,
// GUITexture). No renderer and no sound device: they keep the state the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// The orthographic flag is never read, so points are always mapped as by an
			// orthographic camera of height 2 × orthographicSize. Unity projects through the
			// perspective frustum when orthographic is false.
			Vector3 offset = new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, position.z);
			return transform.position + transform.rotation * offset;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 offset = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(offset.x / UnitsPerPixel + Screen.width / 2f, offset.y / UnitsPerPixel + Screen.height / 2f, offset.z);
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// Keeps play state in real time: a clip that is not looping ends after its length.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing;
		float startedAt, pausedAt;

		public bool isPaused { get; private set; }
		public bool isPlaying { get { return playing && !isPaused && (loop || clip != null && Time.unscaledTime - startedAt < clip.length); } }

		public void Play() { playing = true; isPaused = false; startedAt = Time.unscaledTime; }
		public void Stop() { playing = false; isPaused = false; }

		public void Pause()
		{
			if (isPlaying) {
				isPaused = true;
				pausedAt = Time.unscaledTime;
			}
		}

		public void UnPause()
		{
			if (isPaused) {
				isPaused = false;
				startedAt += Time.unscaledTime - pausedAt;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture.name };
		}
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		public TextureWrapMode wrapMode;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Reads the image's size from its PNG header; the pixels are not needed without a renderer.
		internal bool LoadImage(byte[] data)
		{
			// Only PNG data is recognized here, and no pixels are kept. JPG data returns false in
			// this stub, though Unity's LoadImage also decodes JPG.
			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24) {
				return false;
			}
			for (int i = 0; i < signature.Length; i++) {
				if (data[i] != signature[i]) {
					return false;
				}
			}
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Animator : Behaviour
	{
		public readonly HashSet<string> triggers = new HashSet<string>();

		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.black;
		public Rect pixelInset;
	}
}
