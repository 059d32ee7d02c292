/*
 * Fades a full-screen GUITexture from its starting colour to clear when a scene opens. Awake
 * stretches the texture over the whole screen. Update keeps fading while sceneStarting is set, and
 * StartScene ends the fade.
 */
using UnityEngine;

public class SceneFader : MonoBehaviour {
	
	public float fadeSpeed = 1.5f;

	private bool sceneStarting = true;
	private bool sceneEnding;

	void Awake()
	{
		GetComponent<GUITexture>().pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
	}

	void Update()
	{
		if(sceneStarting)
			StartScene();

		if(sceneEnding)
		{}
	}

	void FadeToClear()
	{
		GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.clear, fadeSpeed * Time.deltaTime);
	}

	void FadeToBlack()
	{
		GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.black, fadeSpeed * Time.deltaTime);
	}

	void StartScene()
	{
		FadeToClear();

		// Lerp with t equal to fadeSpeed times deltaTime closes a fixed share of the remaining gap
		// each frame, about 2.5% at 60 fps. Alpha therefore only approaches zero, so this cut-off
		// snaps it to clear and hides the texture.
		if(GetComponent<GUITexture>().color.a <= 0.05f)
		{
			GetComponent<GUITexture>().color = Color.clear;
			GetComponent<GUITexture>().enabled = false;
			sceneStarting = false;
		}
			
	}

	public void StartFadeOut()
	{
		sceneEnding = true;
	}

	void EndScene()
	{
		GetComponent<GUITexture>().enabled = true;
		FadeToBlack();

        if (GetComponent<GUITexture>().color.a >= 0.95f)
        {
        }
	}

}
