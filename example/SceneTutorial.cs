using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The tutorial steps, each a window over the part it guides: steps 2 and 5 over the ranch (its
	/// level select button, the first construction), step 3 over the game (the first word). Their
	/// Animators' clips call the bubble, hand and end methods in turn.
	/// </summary>
	public static void BuildTutorial(Transform canvas)
	{
		RanchWindow ranchWindow = Object.FindObjectOfType<RanchWindow>();
		Transform ranch = ranchWindow.transform;
		Transform game = Object.FindObjectOfType<GameController>().transform;

		TutorialStep2 step2 = Kit.Add<TutorialStep2>(ranch, "TutorialStep2");
		Kit.Anim(step2.gameObject).Clip("Show", 8f, Kit.At(0.2f, "SaraSound"), Kit.At(0.5f, "ShowBubble1"), Kit.At(3.5f, "HideBubble1"),
			Kit.At(4f, "ShowBubble2"), Kit.At(7f, "HideBubble2"), Kit.At(7.5f, "ShowHand"));
		step2.bubble = Bubble(step2.transform, out step2.message);
		step2.hand = Kit.Anim(Kit.Picture(step2.transform, "Hand", "hand").gameObject).gameObject;
		step2.saraSound = Kit.Sound("sara");
		step2.yeahSound = Kit.Sound("yeah");
		CommonClick skip = Kit.Add<CommonClick>(step2.transform, "Skip");
		skip.isFyberTapUIInterstitial = false;
		skip.OnClick.AddListener(step2.SkipTutorial);

		TutorialStep3 step3 = Kit.Add<TutorialStep3>(game, "TutorialStep3");
		// A tap between 0.5 and 4.3 s skips to 4.3 s: the bubble hides, then the hand shows.
		Kit.Anim(step3.gameObject).Clip("ShowStageOne", 5f, Kit.At(0.6f, "ShowBubbleStageOne"), Kit.At(4.4f, "HideBubble"),
			Kit.At(4.6f, "ShowHand"), Kit.At(5f, "StageOneEnded"));
		step3.bubble = Bubble(step3.transform, out step3.message);
		step3.hand = Kit.Anim(Kit.Picture(step3.transform, "Hand", "hand").gameObject).gameObject;

		TutorialStep5 step5 = Kit.Add<TutorialStep5>(ranch, "TutorialStep5");
		Kit.Anim(step5.gameObject).Clip("Show", 5f, Kit.At(0.5f, "ShowBubble1"), Kit.At(5f, "HideBubble1"));
		step5.bubble = Bubble(step5.transform, out step5.message);

		// Nothing in the steps hides them once done: the level select button that leads out of both puts them away.
		ranchWindow.packButton.OnClick.AddListener(() => step2.gameObject.SetActive(false));
		ranchWindow.packButton.OnClick.AddListener(() => step5.gameObject.SetActive(false));
	}

	/// <summary>Sara with her speech bubble (Show/Hide triggers, Init state) and its message text.</summary>
	static GameObject Bubble(Transform step, out Text message)
	{
		Kit.Picture(step, "Sara", "sara");
		GameObject bubble = Kit.Anim(Kit.Picture(step, "Bubble", "bubble").gameObject).gameObject;
		message = Kit.Label(bubble.transform, "Message");
		return bubble;
	}
}
