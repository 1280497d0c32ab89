using System;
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
    /// cannot restart them mid-spin. Each spin uses one of the day's two; the last one starts a
    /// day's cooldown, after which both are back.
    /// </summary>
    public void ButtonCall()
    {
        if (!SpinManager.instance.TimerUpdate())
            return;
        ButtonDelegateEvent();
        Invoke("Called", 3f);
        GetComponent<Button>().enabled = false;
        int left = PlayerPrefs.GetInt("TotalSpinsLeft") - 1;
        if (left == 0)
        {
            PlayerPrefs.SetString("spinTime", DateTime.Now.AddDays(1).ToBinary().ToString());
            left = 2;
        }
        PlayerPrefs.SetInt("TotalSpinsLeft", left);
    }

    void Called()
    {
        GetComponent<Button>().enabled = true;
    }
}
