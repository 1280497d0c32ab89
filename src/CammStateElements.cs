using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Facebook.Unity;

public class CammStateElements : MonoBehaviour
{
    public delegate void ButtonDelegate();
    public static event ButtonDelegate ButtonDelegateEvent;

    /// <summary>
    /// Starts every subscribed reel, then disables this button for three seconds so a second press
    /// cannot restart them mid-spin.
    /// </summary>
    public void ButtonCall()
    {
        ButtonDelegateEvent();
        Invoke("Called", 3f);
        GetComponent<Button>().enabled = false;
    }

    void Called()
    {
        GetComponent<Button>().enabled = true;
    }
}
