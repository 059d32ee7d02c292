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
        // Escape stands for the Android back key. GetKey stays true while it is held, so LoadScene
        // can be called on several frames.
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
            HandleClickAction();
    }
}
