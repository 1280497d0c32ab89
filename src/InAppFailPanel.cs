/*
 * Purchase-failure panel whose close button plays the button sound and hides it.
 */
using UnityEngine;

public class InAppFailPanel : MonoBehaviour {

    void OnEnable()
    {
       
    }
    public void OnClose()
    {
        SoundManager.instance.PlayButtonSound();
        this.gameObject.SetActive(false);
    }
}
