/*
 * Loops a two-step drag demonstration while enabled. A hand sprite moves to each answer and plays
 * its click frames, then that answer bounces to its target and plays its animation. After both
 * steps the answer image turns green for a second, then positions and sprite reset and the loop
 * repeats. Awake caches each answer's starting position and animator. OnEnable restores them and
 * starts the coroutine, and clearing tutorialOn ends the loop at its next check.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Variables ///
    /// </summary>

    public RectTransform handRect;

    public Sprite[] handClick;

    public RectTransform[] answerTargets;

    public RectTransform[] answers;

    public Image AnswerImage;

    public Sprite GreenSprite;

    public Sprite NormalSprite;

    /// <summary>
    /// Starting anchored positions, one per answer, used to reset the answers after each pass and
    /// on every enable.
    /// </summary>
    Vector2[] postions;

    Animator[] animators;

    bool tutorialOn = true;

    /// <summary>
    /// Methods ///
    /// </summary>

    void Awake()
    {
        postions = new Vector2[answers.Length];
        animators = new Animator[answers.Length];

        for(int i = 0; i < postions.Length; ++i)
        {
            postions[i] = answers[i].anchoredPosition;
            animators[i] = answers[i].GetComponent<Animator>();
        }
    }

    void Start()
    {
    }

    void OnEnable()
    {
        // Only the first two answers are reset and animated, so at least two answers and two
        // targets are required.
        answers[0].anchoredPosition = postions[0];
        answers[1].anchoredPosition = postions[1];
        AnswerImage.sprite = NormalSprite;
        tutorialOn = true;

        StartCoroutine(StartTutorial());
    }

    void OnDisable()
    {
        tutorialOn = false;
    }
    
    public void OnCloseClicked()
    {
        tutorialOn = false;
        gameObject.SetActive(false);

        SoundManager.instance.PlayButtonSound();

        // Also clears GameMnager's tutorial flag.
        GameMnager.instance.isTutorialON = false;
    }

    IEnumerator StartTutorial()
    {
        while(tutorialOn)
        {
            // The hand stops 10 units below the answer's position. Each half-second wait matches a
            // 0.5 s tween, so the steps run one after another.
            LeanTween.move(handRect, answers[0].anchoredPosition - new Vector2(0, 10), 0.5f);

            yield return new WaitForSeconds(0.5f);

            LeanTween.play(handRect, handClick).setFrameRate(23).setLoopOnce();

            yield return new WaitForSeconds(0.5f);

            LeanTween.move(answers[0], answerTargets[0].anchoredPosition, 0.5f).setEaseOutBounce();

            yield return new WaitForSeconds(0.5f);

            animators[0].Play("ItemAnimation");

            LeanTween.move(handRect, answers[1].anchoredPosition - new Vector2(0, 10), 0.5f);

            yield return new WaitForSeconds(0.5f);

            LeanTween.play(handRect, handClick).setFrameRate(23).setLoopOnce();

            yield return new WaitForSeconds(0.5f);

            LeanTween.move(answers[1], answerTargets[1].anchoredPosition, 0.5f).setEaseOutBounce();

            yield return new WaitForSeconds(0.5f);

            animators[1].Play("ItemAnimation");
 
            AnswerImage.sprite = GreenSprite;

            yield return new WaitForSeconds(1.0f);

            answers[0].anchoredPosition = postions[0];
            answers[1].anchoredPosition = postions[1];
            AnswerImage.sprite = NormalSprite;

        }
    }


}
