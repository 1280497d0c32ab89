/*
 * Runs the pause panel. When enabled, it syncs the sound toggle and its label with Global.sounds.
 * Its buttons resume play, open the help view, switch sound or return to the main menu. Both exits
 * reset Time.timeScale to 1, and Escape acts as resume.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{

    public GameObject howtoplay;
    public Toggle soundToggle;
    public Text soundTextObject;
    private void OnEnable()
    {
        soundToggle.isOn = Global.sounds;
        if (Global.sounds)
        {
            soundTextObject.text = "Sound On";
        }
        else
        {
            soundTextObject.text = "Sound Off";
        }
    }

    public void OnResume()
    {
        // Normal time is restored before the panel hides, so gameplay and time-scaled waits run at
        // full speed again.
        Time.timeScale = 1;
        GameMnager.instance.ResumeGame();
        SoundManager.instance.PlayButtonSound();
        gameObject.SetActive(false);
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnResume();
        }
    }

    public void OnSoundToggle() {
        Debug.Log("sound toggle called");
        // The new setting is saved at once. Turning sound on restarts game music rather than menu
        // music, because this panel is used during play.
        Global.sounds = soundToggle.isOn;
      
      Global.SaveSettings();

        if (Global.sounds)
        {
            SoundManager.instance.PlayGameMusic();
            SoundManager.instance.PlayButtonSound();
            soundTextObject.text = "Sound On";
        }
        else
        {
            SoundManager.instance.StopMusic();
            soundTextObject.text = "Sound Off";
        }
    }

    public void OnHowtoPlay()
    {
        SoundManager.instance.PlayButtonSound();
        howtoplay.SetActive(true);
    }

    public void OnMenu()
    {
        SoundManager.instance.PlayButtonSound();
        // Time scale is restored before the state switch, so the main menu runs at normal speed;
        // the stage menu is then opened on top of it.
        Time.timeScale = 1;
        gameObject.SetActive(false);
        MenuManager.instance.ChangeState(GameState.MainMenu);
        MenuManager.instance.stageMenu.SetActive(true);
    }
}
