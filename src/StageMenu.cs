/*
 * Runs the stage selection screen and exposes itself through the static instance so stage rows can
 * call ChangeStage. Picking a stage other than the current one first broadcasts UpdateDisplay to
 * every child so the highlight moves, waits half a second, then selects the stage. The animating
 * flag drops further picks during that wait. On enable it also decides whether to offer the
 * special unlock and scrolls toward the current stage.
 */
using UnityEngine;
using System.Collections;

public class StageMenu : MonoBehaviour
{

    /// <summary>
    /// Variables ///
    /// </summary>

    public GameObject specialUnlockButton;

    public UnityEngine.UI.ScrollRect scroolView;

    public static StageMenu instance;

    bool animating = false;

    /// <summary>
    /// Methods ///
    /// </summary>

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // With fewer than three locked stages the special unlock is hidden. Otherwise, after the
        // first launch, MenuManager.SpcialUnlock runs when the stored day-of-month differs from
        // today's.
        if (GetLockedStageCount() < 3)
        {
            specialUnlockButton.SetActive(false);
        }
        else if (Global.gameLaunchCount > 1)
        {
            int day = PlayerPrefs.GetInt("Day", 0);

            int today = System.DateTime.Today.Day;

            if (today != day)
            {
                MenuManager.instance.SpcialUnlock();

                PlayerPrefs.SetInt("Day", System.DateTime.Today.Day);
                PlayerPrefs.Save();
            }
        }

        // On a vertical ScrollRect, normalized position 0 is the bottom and 1 the top, so stages
        // past index 4 are brought into view from the bottom.
        if (Global.stageNumber > 4)
        {
            scroolView.verticalNormalizedPosition = 0;
        }
        else
        {
            scroolView.verticalNormalizedPosition = 1;
        }
    }

    public void ChangeStage(int stageId)
    {
        if (animating)
            return;

        if (Global.stageNumber != stageId)
        {
            animating = true;

            StartCoroutine(StartAnimation(stageId));
            return;
        }

        SelectStage(stageId);
    }

    private int GetLockedStageCount()
    {
        int count = 0;

        // The loop starts at 1, so stage 0 is never counted as locked.
        for (int i = 1; i < Global.MAX_STAGES; ++i)
        {
            if (Global.stageUnloacked[i] == false)
                ++count;
        }

        return count;
    }

    private void SelectStage(int stageId)
    {
        Global.stageNumber = stageId;

        MenuManager.instance.stageMenu.SetActive(false);

        MenuManager.instance.ChangeState(GameState.Game);

        SoundManager.instance.PlayButtonSound();

        Global.retryLevel = false;
    }

    IEnumerator StartAnimation(int stageId)
    {
        Global.stageNumber = stageId;

        gameObject.BroadcastMessage("UpdateDisplay");

        yield return new WaitForSeconds(0.5f);

        animating = false;

        SelectStage(stageId);

    }

    public void UpdateDisplay()
    {
        if (GetLockedStageCount() < 3)
        {
            specialUnlockButton.SetActive(false);
        }
    }
}
