/*
 * Announces a completed world. ShowPopUp picks the world's icon and show sound by index, and fills
 * in the localized message and the world name. RanchButton, also reached with Escape, tells
 * GameController to move on and then hides the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class WorldSuccessPopUp : CommonPopUp<WorldSuccessPopUp>
{
	public GameObject icon;
	public GameObject messageText;
	public GameObject worldText;

	public AudioClip[] showSound;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			RanchButton();
		}
	}
	
	public void ShowPopUp(int aWorldIndex, string aWorldName)
	{
		base.ShowPopUp ();

		Sprite[] icons = ELSingleton<ApplicationLevelsSettings>.Instance.worldIcons;
		// The modulo wraps indexes past the end of the array; with 4 icons, world 5 uses icon 1.
		// Show sounds wrap the same way.
		this.icon.gameObject.GetComponent<Image>().sprite = icons[aWorldIndex % icons.Length];

		this.messageText.GetComponent<Text>().text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_WORLD_SUCCESS);

		this.worldText.GetComponent<Text>().text = aWorldName;

		ELSingleton<AudioManager>.Instance.PlaySfx(this.showSound[aWorldIndex % this.showSound.Length]);
	}

	public void RanchButton()
	{
		ELSingleton<GameController>.Instance.SuccessWorldNext();

		HidePopUp ();
	}
}
