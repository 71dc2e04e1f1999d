/*
 * Shows the loading screen with a rotating hint, then calls back a named method once the bubble
 * animation has started. ShowWindow stores the callback target and method name, and the
 * ShowMessageInvoke coroutine reads them only after its waits.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : ELSingleton<LoadingController>
{
    public Animator bubble;
    public Text bubbleText;
    public Animator loadingText;

    public string[] bubbleTextStr;

    private MonoBehaviour compleateInvoke;
    private string compleateInvokeMethod;

    public void ShowWindow(MonoBehaviour compleate, string method)
    {
        compleateInvoke = compleate;
        compleateInvokeMethod = method;

        StartCoroutine(ShowMessageInvoke());

        // The PlayerPrefs counter starts at 0 when unset and cycles through the hints: a stored 5
        // with three hints shows hint 2. bubbleTextStr must not be empty.
        int messageIndex = PlayerPrefs.GetInt("loading_txt");
        bubbleText.text = bubbleTextStr[messageIndex % bubbleTextStr.Length];
        messageIndex++;
        PlayerPrefs.SetInt("loading_txt", messageIndex);

        // Zero scale keeps the bubble hidden until the coroutine fires its Show trigger.
        bubble.gameObject.transform.localScale = Vector3.zero;
    }

    private IEnumerator ShowMessageInvoke()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.5f);
        // Triggers are sent only after the bubble's Animator is initialized.
        yield return new WaitUntil(() => bubble.isInitialized);
        bubble.SetTrigger("Show");
        loadingText.SetTrigger("Show");

        compleateInvoke.Invoke(compleateInvokeMethod, 0);
    }
}
