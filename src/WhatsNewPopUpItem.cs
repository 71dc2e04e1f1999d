/*
 * Entry prefab for WhatsNewPopUp, exposing the Text it fills in.
 */
using UnityEngine;

public class WhatsNewPopUpItem : MonoBehaviour
{

    public UnityEngine.UI.Text text;

}
