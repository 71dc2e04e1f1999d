/*
 * Shows the closing menu tutorial bubble. ShowWindow starts the window animation and re-arms
 * skipping, ShowBubble1 and HideBubble1 drive the speech bubble, and Update lets any new touch,
 * click or Escape call SkipTutorial. Hide closes the window and disables skipping.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep5 : ELWindow<TutorialStep5> 
{
	public GameObject bubble;
	public Text message;

	bool tutorialEnded;
	
	void Start()
	{
		base.Start();
	}

	void Update () 
	{	

		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{	
			if (Input.touchCount > 0) 
			{
				var touch = Input.GetTouch(0);
				
				if(touch.phase == TouchPhase.Began)
				{
					SkipTutorial();
				}
			}
		}
		else
		{
			if(Input.GetMouseButtonDown(0))
			{
				SkipTutorial();
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			SkipTutorial();
		}
	}

    /// <summary>
    /// Runs once per showing. It snaps the window and bubble to their end states and calls
    /// RanchWindow.PopUpInvoke, and tutorialEnded then blocks further calls until ShowWindow resets
    /// it.
    /// </summary>
    public void SkipTutorial()
    {
    	if(!tutorialEnded)
    	{
    		GetComponent<Animator>().Play("Showed");

	    	bubble.GetComponent<Animator>().Play("Init");

	    	ELSingleton<RanchWindow>.Instance.PopUpInvoke();

			tutorialEnded = true;
		}
	}

	public void ShowBubble1()
	{
		message.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_TUTORIAL_WE_DID_IT);

		bubble.GetComponent<Animator>().Play("Init");
		bubble.GetComponent<Animator>().SetTrigger("Show");
	}
	
	public void HideBubble1()
	{
		bubble.GetComponent<Animator>().SetTrigger("Hide");
	}
	
	public new void ShowWindow()
	{
		base.ShowWindow();
		
		GetComponent<Animator>().SetTrigger("Show");

		tutorialEnded = false;
	}
	
	public void Hide()
	{
		GetComponent<Animator>().SetTrigger("Hide");
		
		tutorialEnded = true;
	}
}
