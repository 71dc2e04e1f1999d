/*
 * Drives a menu tutorial step. ShowWindow resets the hand animator flags and tutorialEnded. The
 * bubble and sound methods set the speech text and trigger its animations. ShowHand ends the step
 * by showing the clicking hand and RanchWindow's level select button.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep2 : ELWindow<TutorialStep2> 
{
	public GameObject bubble;
	public GameObject hand;

	public AudioClip saraSound;
	public AudioClip yeahSound;

	public Text message;

	bool tutorialEnded;

	Animator animator;

	/// <summary>
	/// Caches the hand animator that ShowWindow and ShowHand use, so neither must run before Start.
	/// </summary>
	void Start()
	{
		base.Start();

		animator = hand.GetComponent<Animator>();
	}

	void Update () 
	{	
	}

    /// <summary>
    /// Acts only while the step is running. It snaps the window and bubble to their end states, and
    /// ShowHand sets tutorialEnded so that repeated calls do nothing.
    /// </summary>
    public void SkipTutorial()
    {
    	if(!tutorialEnded)
    	{
    		GetComponent<Animator>().Play("Showed");

	    	bubble.GetComponent<Animator>().Play("Init");
			ShowHand();

			tutorialEnded = true;
		}
	}

	public void SaraSound()
	{
		ELSingleton<AudioManager>.Instance.PlaySfx(saraSound);
	}

	public void ShowBubble1()
	{
		message.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_TUTORIAL_HELP_ME);

		bubble.GetComponent<Animator>().Play("Init");
		bubble.GetComponent<Animator>().SetTrigger("Show");
	}
	
	public void HideBubble1()
	{
		bubble.GetComponent<Animator>().SetTrigger("Hide");
	}

	public void ShowBubble2()
	{
		message.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_TUTORIAL_LETS_GO);

		bubble.GetComponent<Animator>().Play("Init");
		bubble.GetComponent<Animator>().SetTrigger("Show");
	}
	
	public void HideBubble2()
	{
		bubble.GetComponent<Animator>().SetTrigger("Hide");

		ELSingleton<AudioManager>.Instance.PlaySfx(yeahSound);
	}
	
	public void ShowHand()
	{	
		tutorialEnded = true;

		animator.SetBool("Click", true);
		animator.SetTrigger("Show");

		ELSingleton<RanchWindow>.Instance.ShowLevelSelectButton();
	}
	
	public new void ShowWindow()
	{
		base.ShowWindow();
		GetComponent<Animator>().SetTrigger("Show");

		animator.SetBool("Click", false);
		animator.SetBool("ShortMove", false);

		tutorialEnded = false;
	}
}
