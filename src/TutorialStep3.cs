/*
 * Runs the in-game swipe tutorial. ShowStageOne shows the window and clears the hand flags, the
 * bubble and hand methods drive their animators, and StageOneEnded hands control back to
 * GameController. Any new touch, mouse click or Escape press fast-forwards the ShowStageOne
 * animation through SkipStageOne.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep3 : ELWindow<TutorialStep3> 
{
	public GameObject bubble;
	public GameObject hand;

	public Text message;

	void Start()
	{
		base.Start();
	}

	void Update () 
	{	
		// Touch is read only on iPhone and Android, and the mouse elsewhere. Escape works on every
		// platform.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{	
			if (Input.touchCount > 0) 
			{
				var touch = Input.GetTouch(0);
				
				if(touch.phase == TouchPhase.Began)
				{
					SkipStageOne();
				}
			}
		}
		else
		{
			if(Input.GetMouseButtonDown(0))
			{
				SkipStageOne();
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			SkipStageOne();
		}
	}

	public void ShowBubbleStageOne()
	{
		message.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_TUTORIAL_SWIPE);

		bubble.GetComponent<Animator>().SetTrigger("Show");
	}

	public void ShowBubbleStageTwo()
	{
	}
	
	public void HideBubble()
	{
		bubble.GetComponent<Animator>().SetTrigger("Hide");
	}
	
	public void ShowHand()
	{
		hand.GetComponent<Animator>().SetBool("ShortMove", true);
		hand.GetComponent<Animator>().SetTrigger("Show");
	}
	
	public void HideHand()
	{
		hand.GetComponent<Animator>().SetTrigger("Hide");

		// HideHandEnded is invoked by its name as a string, so renaming it stops the window from
		// closing, with no compile error.
		Invoke("HideHandEnded", 1f);
	}

	public void HideHandEnded()
	{
		HideWindow();
	}
	
	public void ShowStageOne()
	{
		ShowWindow();

		GetComponent<Animator>().SetTrigger("ShowStageOne");

		hand.GetComponent<Animator>().SetBool("Click", false);
		hand.GetComponent<Animator>().SetBool("ShortMove", false);
	}
	
	public void StageOneEnded()
	{
		ELSingleton<GameController>.Instance.TutorialStep3StageOneEnded();
	}

	void SkipStageOne()
	{		
		Animator anim = GetComponent<Animator>();
		AnimatorStateInfo currentState = anim.GetCurrentAnimatorStateInfo(0);
		AnimatorClipInfo[] currAnimClip = anim.GetCurrentAnimatorClipInfo(0);
		
		// Converts normalized time on layer 0 to seconds. With a 6 second clip at normalizedTime
		// 0.25, anim_time is 1.5, which lies inside the 0.5 to 4.3 window, so playback jumps to
		// 4.3 / 6 ≈ 0.717. Outside that window, or with a zero-length clip, nothing changes.
		float anim_time = currAnimClip[0].clip.length * currentState.normalizedTime;
		
		if(anim_time > 0.5f && anim_time < 4.3f && currAnimClip[0].clip.length > 0f)
		{
			anim.Play("ShowStageOne", 0, 4.3f / currAnimClip[0].clip.length);
		}
	}

	public void ShowStageTwo()
	{
	}

	public void StageTwoEnded()
	{}
}
