/*
 * Adds a Text property to CommonButton that reads and writes the Text component on the assigned
 * text GameObject.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class CommonButtonText : CommonButton
{
    public GameObject text;
  
    public string Text
    {
        get
        {
            return text.GetComponent<Text>().text;
        }
        set
        {
            text.GetComponent<Text>().text = value;
        }
    }
}
