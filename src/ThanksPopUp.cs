/*
 * Closable message popup whose LikeText setter writes into likeText's Text component; Escape and
 * the exit button both hide it.
 */
using UnityEngine;

public class ThanksPopUp : CommonPopUp<ThanksPopUp>
{
    public GameObject likeText;

    public string LikeText
    {
        set
        {
            likeText.GetComponent<UnityEngine.UI.Text>().text = value;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitButton();
        }
    }

    public void ExitButton()
    {
        HidePopUp();
    }
}
