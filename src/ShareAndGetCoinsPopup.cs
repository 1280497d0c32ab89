/*
 * Decides when to show a share-for-coins popup, using a timestamp kept in PlayerPrefs. The first
 * instance to wake becomes the static instance. TimerUpdate compares the current time with the
 * stored one. Once at least two days separate them, each call increments a counter, and at ten or
 * more it stores the current time and shows the popup.
 */
using UnityEngine;
using System;

public class ShareAndGetCoinsPopup : MonoBehaviour {
    public static ShareAndGetCoinsPopup instance;
    public GameObject popupObject;
    public void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        Debug.Log("Found");
    }
    public void TimerUpdate()
    {
        Debug.Log("Called");
        DateTime currentDate = System.DateTime.Now;
        DateTime oldDate;

        if (PlayerPrefs.HasKey("dateTime1"))
        {
            Debug.Log("KEY");
            oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("dateTime1")));
        }
        else
        {
            Debug.Log("NoKEy");
            oldDate = System.DateTime.Now;
            // With no stored key, the gap is forced to exactly two days, so the first calls count
            // toward the popup straight away.
            currentDate = System.DateTime.Now.AddDays(2);
        }

        TimeSpan differnce = currentDate.Subtract(oldDate).Duration();
        Debug.Log("TimeDiff.Days" + differnce.Days + "TimeDiff.Hours" + differnce.Hours);
        if (differnce.Days >= 2 || differnce.Hours >= 48)
        {
            PlayerPrefs.SetInt("LevelsPlayedonNextday",PlayerPrefs.GetInt("LevelsPlayedonNextday")+1);
            if (PlayerPrefs.GetInt("LevelsPlayedonNextday") >= 10)
            {
                Debug.Log(oldDate);
                Debug.Log(currentDate);
                PlayerPrefs.SetString("dateTime1", currentDate.ToBinary().ToString());
                Debug.Log(DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("dateTime1"))));
                popupObject.SetActive(true);
            }
        }
    }
    void ActivePopup()
    {
        popupObject.SetActive(true);
    }
}
