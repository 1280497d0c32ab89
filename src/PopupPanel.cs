/*
 * Shows one shared popup with a message; Instance finds the scene's PopupPanel on first use,
 * caches it in a static field and logs an error if none is active.
 */
using UnityEngine;
using UnityEngine.UI;
public class PopupPanel : MonoBehaviour {

    public Text popupText;
    public GameObject popupObject;
    static PopupPanel popupPanel;
    public static PopupPanel Instance()
    {
        if (!popupPanel)
        {
            popupPanel = FindObjectOfType(typeof(PopupPanel)) as PopupPanel;
            if (!popupPanel)
                Debug.LogError("There needs to be one active PopupPanel script on a GameObject in your scene.");
        }

        return popupPanel;
    }
    
    public void SetPopup(string message) 
    {
        popupText.text = message;
        popupObject.SetActive(true);
        // Moving it to last sibling draws the popup above the other UI elements under the same
        // parent.
        popupObject.transform.SetAsLastSibling();
    }
   
}
