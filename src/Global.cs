/*
 * Keeps the player's progress, coins, settings and the current puzzle's hinted answer letters in
 * static fields backed by Unity PlayerPrefs. The static constructor runs LoadData on first use of
 * the class, which fills every array from stored keys. The Save methods write selected fields back
 * and flush. CheckFreeCoins uses the stored lastDate to hand out a timed coin gift through a popup
 * and then AdCoinsOnyesAction. ItemEmoji is a small component whose itemName and isHint fields
 * SaveAnswer reads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using System.IO.IsolatedStorage;
using UnityEngine.Events;
using UnityEngine.Advertisements;

using Facebook.Unity;



public static class Global
{

    public static int coins;
    /// <summary>
    /// Indexed by stage; holds the current level within that stage, starting at 1.
    /// </summary>
    public static int[] levelNumber;
    public static int[] stageCompleteCount;


    public static int MAXLEVELS_FOR_STAGE = 100;
    public static int MAX_STAGES = 12;
    public static int stageNumber = 0;

    /// <summary>
    /// Index i here matches index i in stageProductIds and in each per-stage array, so all of them
    /// must keep MAX_STAGES entries.
    /// </summary>
    public static string[] stageNames = { "WARMING UP", "HOLLYWOOD MOVIES", "FOOD STUFF", "SPORTS", "ENGLISH SONGS", "FRIENDSHIP", "FASHION", "NATURE", "LOVE", "MYSTERY", "VACATION", "SPOOKY!" };
    public static string[] stageProductIds = { "", "unlock_stage2", "unlock_stage3", "unlock_stage4", "unlock_stage5", "unlock_stage6", "unlock_stage7", "unlock_stage8", "unlock_stage9", "unlock_stage10", "unlock_stage11", "unlock_stage12" };

    public static bool[] stageUnloacked;
    public static int allStageUnlocked;

    public static int coinsEarned = 0;
    public static int currentLevelStars = 1;
    public static int prevLevelStars = 1;
    public static int AnsStage = 0;
    public static string[] answerStrings;
    public static int[] answerHints;



    public static bool sounds;
    public static bool noAds;

    public static int gameLaunchCount;
    static bool initialized = false;
    public static int[] stageStars;
    public static bool retryLevel;

    /// <summary>
    /// Time when the next free-coin gift becomes due, not the time of the last gift.
    /// </summary>
    public static DateTime lastDate;

    static Global()
    {
        LoadData();
    }

    public static void LoadData()
    {

        // Stops a second call from re-reading the keys and counting another launch.
        if (initialized)
        {
            return;
        }

        if (PlayerPrefs.HasKey("dateTime"))
        {
            lastDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("dateTime")));
        }
        else
        {
            // With no stored key the gift is due now, so the first CheckFreeCoins grants one at
            // once.
            lastDate = DateTime.Now;
        }

        levelNumber = new int[MAX_STAGES];
        stageStars = new int[MAX_STAGES];
        stageCompleteCount = new int[MAX_STAGES];
        stageUnloacked = new bool[MAX_STAGES];

        initialized = true;

        coins = PlayerPrefs.GetInt("Coins", 20);
        // Stage 0 uses the key "Level", while stage i uses "LevelS" + (i + 1), so stage index 1
        // reads "LevelS2"; SaveData writes the same keys.
        levelNumber[0] = PlayerPrefs.GetInt("Level", 1);

        for (int i = 1; i < MAX_STAGES; i++)
        {
            levelNumber[i] = PlayerPrefs.GetInt("LevelS" + (i + 1), 1);
        }
        for (int i = 0; i < MAX_STAGES; i++)
        {
            stageStars[i] = PlayerPrefs.GetInt("StageStar" + i, 0);

        }
        for (int i = 0; i < MAX_STAGES; i++)
        {
            stageCompleteCount[i] = PlayerPrefs.GetInt("StageCount" + i, 0);

        }

        stageNumber = PlayerPrefs.GetInt("stageNumber", 0);

        for (int i = 0; i < stageUnloacked.Length; i++)
        {
            stageUnloacked[i] = PlayerPrefs.GetInt("stage" + i, 0) == 1;
        }
        // The first stage is always open, whatever its stored flag says.
        stageUnloacked[0] = true;


        gameLaunchCount = PlayerPrefs.GetInt("launch", 0);
        gameLaunchCount++;
        // Written but not flushed here, so it persists only once a later PlayerPrefs.Save runs.
        PlayerPrefs.SetInt("launch", gameLaunchCount);



        allStageUnlocked = PlayerPrefs.GetInt("AllStageUnlocked", 0);


        answerStrings = new string[8];
        answerHints = new int[8];
        AnsStage = PlayerPrefs.GetInt("ansStage", 0);
        for (int i = 0; i < answerStrings.Length; i++)
        {
            answerStrings[i] = PlayerPrefs.GetString("ans" + i, "");
            answerHints[i] = PlayerPrefs.GetInt("ansH" + i, 0);
        }


        sounds = PlayerPrefs.GetInt("sounds", 1) == 1;
        noAds = PlayerPrefs.GetInt("Ads", 0) == 1;

        // This runs after the per-stage flags load, so the all-stages flag opens every stage even
        // when individual keys are 0.
        if (allStageUnlocked == 1)
        {
            for (int i = 0; i < MAX_STAGES; i++)
            {
                stageUnloacked[i] = true;
            }
        }

    }

    public static void SaveAds()
    {
        PlayerPrefs.SetInt("Ads", noAds ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void SaveSettings()
    {
        PlayerPrefs.SetInt("sounds", sounds ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void IncreaseStageCount(int stage)
    {
        stageCompleteCount[stage]++;
        // Not flushed here; a later Save call such as SaveData persists it.
        PlayerPrefs.SetInt("StageCount" + stage, stageCompleteCount[stage]);
    }

    public static void SaveData()
    {
        PlayerPrefs.SetInt("Coins", coins);

        PlayerPrefs.SetInt("Level", levelNumber[0]);

        for (int i = 1; i < MAX_STAGES; i++)
        {
            PlayerPrefs.SetInt("LevelS" + (i + 1), levelNumber[i]);
        }


        PlayerPrefs.SetInt("stageNumber", stageNumber);
        PlayerPrefs.Save();
    }

    public static void SaveStars(int level, int star)
    {
        // Adds to the stage's running total rather than replacing it, so replaying a level adds
        // its stars again.
        stageStars[stageNumber] += star;

        PlayerPrefs.SetInt("StageStar" + stageNumber, stageStars[stageNumber]);

        PlayerPrefs.Save();
    }

    public static void SaveStage()
    {

        for (int i = 0; i < stageUnloacked.Length; i++)
        {
            PlayerPrefs.SetInt("stage" + i, stageUnloacked[i] ? 1 : 0);
        }
        PlayerPrefs.SetInt("AllStageUnlocked", allStageUnlocked);
        PlayerPrefs.Save();
    }

    public static void SaveAnswer(AnswerBlock[] answerBlocks)
    {
        AnsStage = stageNumber;
        PlayerPrefs.SetInt("ansStage", AnsStage);
        // Writes slot i of answerStrings and answerHints, which hold 8 entries, so answerBlocks
        // must have no more than 8 blocks.
        for (int i = 0; i < answerBlocks.Length; i++)
        {
            // Only letters placed by a hint are kept, so they can be restored later; every other
            // slot is stored as empty.
            if (answerBlocks[i].item != null && answerBlocks[i].item.isHint)
            {
                PlayerPrefs.SetString("ans" + i, answerBlocks[i].item.itemName);
                PlayerPrefs.SetInt("ansH" + i, answerBlocks[i].item.isHint ? 1 : 0);

                answerStrings[i] = answerBlocks[i].item.itemName;
                answerHints[i] = answerBlocks[i].item.isHint ? 1 : 0;

            }
            else
            {
                PlayerPrefs.SetString("ans" + i, "");
                PlayerPrefs.SetInt("ansH" + i, 0);

                answerStrings[i] = "";
                answerHints[i] = 0;
            }
        }
        PlayerPrefs.Save();
    }

    public static void ResetAnswer()
    {
        for (int i = 0; i < answerStrings.Length; i++)
        {
            PlayerPrefs.SetString("ans" + i, "");
            PlayerPrefs.SetInt("ansH" + i, 0);

            answerStrings[i] = "";
            answerHints[i] = 0;
        }
        PlayerPrefs.Save();
    }

    public static Transform Clear(this Transform transform)
    {
        // DestroyImmediate removes the child at once, so childCount falls on each pass. A deferred
        // Destroy would leave the count unchanged and the loop would never end.
        while (transform.childCount > 0)
        {
            UnityEngine.Object.DestroyImmediate(transform.GetChild(0).gameObject);
        }
        return transform;
    }


    public static void CheckFreeCoins()
    {
        DateTime now = DateTime.Now;
        // The result is non-positive once lastDate is at or before now, meaning the gift is due.
        if ((lastDate - now).TotalMinutes <= 0)
        {
            // Moves the next gift 12 hours out and saves it before the popup, so the gift is not
            // offered again even if it is never accepted.
            lastDate = DateTime.Now.AddHours(12);
            PlayerPrefs.SetString("dateTime", lastDate.ToBinary().ToString());

            // Random.Range with ints excludes the upper bound, so the multiplier is 2 to 5 and the
            // gift is 10 to 25 coins; a roll of 3 gives 15.
            int coinGift = UnityEngine.Random.Range(2, 6) * 5;

            PopupBigImage.instance.setPopUpOk("Congratulations!", " You have won a special Gift! ",
                coinGift + " Coins", coinGift, 5, () =>
                {
                    AdCoinsOnyesAction(coinGift);
                }
            , 100, "Thanks");

        }
    }

    public static void AdCoinsOnyesAction(int coinGift)
    {
        // Updates the local coins and saves them before passing the same amount to PlayfabManager.
        coins += coinGift;
        Global.SaveData();

        PlayfabManager.GetInstance().AddCoins(coinGift);
    }

    public static int getStageStartNumber()
    {
        // Gives the number of levels before the current stage; stage 2 starts at 200.
        return stageNumber * MAXLEVELS_FOR_STAGE;
    }
}


public class ItemEmoji : MonoBehaviour
{
    public GameObject hint;
    public Transform optionParent;
    public string itemName;
    public ItemState state;
    public int answerId;
    public bool isHint;

    Animator animator;

    void Awake()
    {
        // Cached once, so PlayAnim needs Awake to have run and an Animator on the same object.
        animator = GetComponent<Animator>();
    }

    public void PlayAnim()
    {
        animator.Play("ItemAnimation");
    }


}
