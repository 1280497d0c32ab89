/*
 * While enabled, shows the tutorial background and plays the hand click frames at 23 per second.
 * Disabling hides the background and cancels the hand's tweens.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBox : MonoBehaviour
{
    public Text messageText;

    public RectTransform handRect;

    public GameObject tutorialBg;

    public Sprite[] handClick;

    void OnEnable()
    {
        tutorialBg.SetActive(true);

        LeanTween.play(handRect, handClick).setFrameRate(23);
    }

    void OnDisable()
    {
        tutorialBg.SetActive(false);
        LeanTween.cancel(handRect.gameObject);
    }

}
