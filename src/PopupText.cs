/*
 * Shows a text toast that hides after the given number of seconds or at the first mouse or touch
 * release, whichever comes first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupText : MonoBehaviour
{

    public GameObject popup;
    public Text popupText;

    public static PopupText instance = null;

    private void Awake()
    {
        instance = this;
    }

    
    public void SetPopup(string text, float time)
    {
        // Stopping the earlier coroutines means a new message restarts the timer instead of being
        // hidden by the previous message's timer.
        StopAllCoroutines();
        popup.SetActive(true);
        popupText.text = text;
        StartCoroutine(ClosePopup(time));
        StartCoroutine(CheckForTap());
    }

    IEnumerator CheckForTap() {
        while (popup.activeSelf)
        {
            // Waiting a frame before testing input keeps a release in the opening frame from
            // closing the toast at once.
            yield return null;
            if (Input.GetMouseButtonUp(0))
            {
                popup.SetActive(false);
            }
        }
    }

    IEnumerator ClosePopup(float time)
    {
        yield return new WaitForSeconds(time);
        popup.SetActive(false);
    }


}
