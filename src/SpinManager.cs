using UnityEngine;
using System;
using UnityEngine.UI;

public class SpinManager : MonoBehaviour
{
    public static SpinManager instance;

    void OnEnable()
    {
        GameMnager.instance.isSpinON = true;
    }

    void OnDisable()
    {
        GameMnager.instance.isSpinON = false;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // A fresh install starts with two spins; SpinTimer treats a count of exactly 2 as an
        // unused daily allowance.
        if (!PlayerPrefs.HasKey("TotalSpinsLeft"))
        {
            PlayerPrefs.SetInt("TotalSpinsLeft", 2);
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Returns true when the spinTime cooldown has under a minute left, is already past or is a day
    /// or more away, and at least one spin remains. spinTime holds a DateTime.ToBinary value as a
    /// string; a missing key is seeded with now, so the first check counts as ready.
    /// </summary>
    public bool TimerUpdate()
    {
        DateTime currentTime = DateTime.Now;
        DateTime endingTime;

        if (PlayerPrefs.HasKey("spinTime"))
        {

            endingTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("spinTime")));
        }
        else
        {
            endingTime = DateTime.Now;
            PlayerPrefs.SetString("spinTime", endingTime.ToBinary().ToString());
            currentTime = DateTime.Now;
        }

        TimeSpan counter = currentTime.Subtract(currentTime);
        counter = counter.Duration();

        if (endingTime > currentTime)
        {
            counter = endingTime.Subtract(currentTime).Duration();
        }

        if (counter.Days >= 1 || (counter.Minutes <= 0 && counter.Hours <= 0))
        {
            if(PlayerPrefs.GetInt("TotalSpinsLeft")>0)
                return true;
        }
        else
            return false;

        return false;
    }
  

    public void Close()
    {
        gameObject.SetActive(false);
    }

  

 
}
