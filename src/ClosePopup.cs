/*
 * Close button handler that plays the button sound, then hides this object.
 */
using UnityEngine;

public class ClosePopup : MonoBehaviour
{
  
    public void OnClose()
    {
        SoundManager.instance.PlayButtonSound();
        this.gameObject.SetActive(false);
    }
}
