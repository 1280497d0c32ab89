/*
 * Drives the spin-wheel button: it shows either the spins left or the time until the cooldown
 * ends, and swaps the button sprite by the result of SpinManager.TimerUpdate. It also wiggles the
 * button once after a cooldown ends with both spins back, and in the main menu presses the button
 * by itself when a spin is ready. The PlayerPrefs key freshlyActive links these parts: every
 * not-ready frame sets it to "true", and the first ready check with two spins left sets it to
 * "false" as the wiggle plays.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SpinTimer : MonoBehaviour
{
    public Button spinbutton;
    public Sprite available, notavailable;

    void OnEnable()
    {
       
        // The button shifts left to x -100 only while in game state on the first stage's levels up
        // to 3; everywhere else it sits at -0.3.
        if (Global.stageNumber == 0 && Global.levelNumber[Global.stageNumber] <= 3 && MenuManager.instance.gameState == GameState.Game)
        {
            transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-100, 116);
        }

        else
        {
            transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-0.3f, 116);
        }

        if (!PlayerPrefs.HasKey("freshlyActive"))
        {
            PlayerPrefs.SetString("freshlyActive", "true");
        }
      
        updateImage();
    }

    // Use this for initialization
    void Start()
    {
        Invoke("WheelActive", 0.1f);
        Debug.Log("Click");
    }

    void WheelActive()
    {
        // Fires the button's click handlers as if it were tapped, but only in the main menu when a
        // spin is ready and none of the two has been used.
        if(SpinManager.instance.TimerUpdate() && MenuManager.instance.gameState == GameState.MainMenu && PlayerPrefs.GetInt("TotalSpinsLeft")== 2)
        {
            spinbutton.onClick.Invoke();
            Debug.Log("Click1");
        }
        
    }
    // Update is called once per frame
    void Update()
    {
        if (SpinManager.instance.TimerUpdate()== true)
        {
            transform.GetChild(1).GetComponent<Text>().text = "x " + PlayerPrefs.GetInt("TotalSpinsLeft").ToString();
        }
        if (!SpinManager.instance.TimerUpdate())
        {
            PlayerPrefs.SetString("freshlyActive", "true");
            DateTime endingTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("spinTime")));

            DateTime currentTime = DateTime.Now;

            // Duration makes the gap positive. Hours leaves out whole days and minutes are padded
            // to two digits, so 5 h 7 min shows as "5:07".
            TimeSpan counter = endingTime.Subtract(currentTime).Duration();


            transform.GetChild(1).GetComponent<Text>().text = counter.Hours + ":" + counter.Minutes.ToString("00");
        }

        updateImage();
    }

    public void updateImage()
    {
        if (SpinManager.instance.TimerUpdate())
        {
            spinbutton.GetComponent<Image>().sprite = available;
            // The wiggle needs freshlyActive to be "true", so it plays once per cooldown that
            // ends, not once per frame.
            if(PlayerPrefs.GetString("freshlyActive") == "true" && PlayerPrefs.GetInt("TotalSpinsLeft") == 2)
            {
                PlayerPrefs.SetString("freshlyActive", "false");
                LeanTween.moveX(this.gameObject, 20, 0.5f).setEase(LeanTweenType.easeInQuad).setLoopPingPong(2);
            }
        }
        else
        {
            spinbutton.GetComponent<Image>().sprite = notavailable;
        }

    }
    private void OnDisable()
    {
        updateImage();
    }
}
