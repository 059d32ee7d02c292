using UnityEngine;

public class TMBackButton : MonoBehaviour
{
	void Awake()
	{
	}
	
	void OnClick()
	{
		HandleClickAction();
	}				
	
	private void HandleClickAction()
	{				
		
		GameManager.LoadScene("TitleScene");
	}
	
	private void ExitToTitle()
	{
		GameManager.LoadScene("TitleScene");		
	}	
	
	private void Update()
	{
        // Escape stands for the Android back key. GetKeyDown is true on the frame it goes down
        // only, so a held key loads the scene once.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            HandleClickAction();
    }
}
