/*
 * Runs one level of an emoji puzzle. StartGame loads a level's JSON from Resources, and initLevel
 * builds one empty answer slot per emoji of the first answer plus a shuffled grid of option
 * emojis. Update turns mouse presses into drags, which InsertAnswer and AddOptions settle into
 * slots or back into option holders. After each settled move the slots are saved and
 * checkForAnsswer tests them against every accepted answer; a match starts GameOver, which scores
 * stars or, in multiplayer, loads the next level. Hint and solve reuse the mismatch position and
 * emoji name that a check leaves in ansEnd and ansAtEnd, so a check must run before those fields
 * are read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

  
/// <summary>
/// Awake stores the component in instance, and initLevel reaches allButtonsintaractable through it.
/// </summary>
public class GameMnager : MonoBehaviour {

    public static GameMnager instance;
    public bool mAllLevelCompletedPopup = false;
	public AudioClip emojiPickClip;
	public AudioClip hint1Clip;
	public AudioClip hintSolveClip;
	public AudioClip genericButtoClip;
	/// <summary>
	/// GameOver plays resultClip[stars - 1], so element 0 is the one-star clip and element 2 the
	/// three-star clip.
	/// </summary>
	public AudioClip []resultClip;
	public AudioClip wrongAnswer;
	public AudioClip rightAnswer;
	public AudioClip questionAppear;
	public AudioClip emojiUnpick;
	public Text quetionsText;

	public GameObject itemPrefab;
	public GameObject dropPrefab;
	public GameObject optionHolderPrefab;
	public GameObject SpinButton;

	/// <summary>
	/// Children are the drop slots in creation order, so a hit slot's sibling index is also its
	/// index in answerBlocks.
	/// </summary>
	public Transform answerContainer;
	/// <summary>
	/// Child k is the holder created for finishedListR[k]; it has no child while its emoji sits in
	/// a slot or is being dragged.
	/// </summary>
	public Transform optionsContainer;
	public Transform canvasTrans;
	private Image answerBg;

	public Text levelText;
	public Text coinText;
	public Slider coinSlider;
	public GameObject gameOver;
	public GameObject pausePanel;

	public Animator clickAnim;
	public Animator gameAnimtor;
	public Shake answerShake;

	public string question;

	public Button hint1AdButton;
	public Button hint1Button;
	public Button hintSolveButton;
	public Button askButton;

	public GameObject tutorialObject;

	/// <summary>
	/// The emoji currently following the pointer; null when nothing is dragged, and StartDrag
	/// refuses to start a second drag while it is set.
	/// </summary>
	private ItemEmoji beingDraged;

	/// <summary>
	/// One entry per answer slot, sized from the first answer's emoji count; an entry whose item is
	/// null is an empty slot.
	/// </summary>
	public AnswerBlock[] answerBlocks;
	/// <summary>
	/// Shuffled emoji names; index k matches child k of optionsContainer because both are built in
	/// the same loop, and the restore, hint and solve code depend on that pairing.
	/// </summary>
	private List<string> finishedListR;
	private bool isGameOver;
	public bool isPaused;
	public bool isSpinON;
	private bool hintUsed;
	/// <summary>
	/// Set when a solve is bought or used in the tutorial; GameOver then awards three stars
	/// whatever the time or moves.
	/// </summary>
	private bool hintSloveUsed;

	public Answer[] answer;
	/// <summary>
	/// Gates all pointer handling in Update; solve clears it, and only initLevel sets it back to
	/// true.
	/// </summary>
	public bool allButtonsintaractable;
	/// <summary>
	/// Seconds of unpaused play since initLevel; Update stops adding to it while paused, in a
	/// tutorial or while the spin is on, so those periods never count against the star rating.
	/// </summary>
	public float time;
	private float targetTime = 30f;

	/// <summary>
	/// Accumulates frame time so the ad-button and coin checks at the end of Update run about once
	/// every 2 seconds.
	/// </summary>
	private float adCheckTime;

	LevelData level;
	/// <summary>
	/// Number of emojis in the first answer, which is both the slot count and the move budget for
	/// three stars.
	/// </summary>
	int answerCount;
	/// <summary>
	/// Counts every InsertAnswer call, including hint and solve placements; restored saved answers
	/// do not add to it.
	/// </summary>
	int moves;

	#region Animation Variables
	[Header("Animation Variables")]
	public RectTransform textRect;
	public RectTransform lineRect;
	public RectTransform buttonsRect;
	public RectTransform answerRect;
	public RectTransform optionsRect;


	bool alreadyTaken;
	/// <summary>
	/// Anchored positions captured in Awake; IntroAnimation offsets the panels from these and
	/// tweens them back, so they must be read before any intro has moved the panels.
	/// </summary>
	Vector3 buttonsRectOrginal;
	Vector3 answerRectOrginal;
	Vector3 optionsRectOrginal;
	#endregion

	#region Answer Bgs
	[Header("Answer Bgs")]

	public Sprite answerNormalSprite;
	public Sprite answerFailSprite;
	public Sprite answerSuccessSprite;
	#endregion

	//Buttons
	[Header("Buttons")]
	public GameObject askFBFriendsButton;
	public GameObject nativeShareButton;


	#region Game Bgs
	[Header("Game Bgs")]
	public Sprite []gameBg;
	public Image gameBgImage;
	public RectTransform tutorialBox;
	[HideInInspector]
	public bool isTutorialON;
	enum TutorialType
	{
		Hint,
		Solve
	}
	public GameObject RemoveAds;
	TutorialType tutorialType;
	#endregion

    /// <summary>
    /// Index of the next entry of multiplayerLevels to load; StartGame increments it in
    /// multiplayer, and GameOver stops chaining levels once it reaches 10.
    /// </summary>
    public int mylevel = 0;

    public int[] multiplayerLevels = new int[10];

    #region HInt Activation elements
    [Header("HInt Activation elements")]
    public string clickedAnswerName;
    public int AnswerContiuousCount = 0;
    public System.TimeSpan idletime;
    /// <summary>
    /// Time of the last press or hint pulse; Update pulses the hint button once this is more than
    /// 20 seconds old.
    /// </summary>
    public System.DateTime lastClickTime = System.DateTime.Now;
    #endregion

    /// <summary>
    /// Caches references and fits the layout to the screen before any level starts.
    /// </summary>
    void Awake () {
		answerBg = answerContainer.GetComponent<Image> ();

		Input.multiTouchEnabled = false;
		instance = this;
		askFBFriendsButton.SetActive(false);
		nativeShareButton.SetActive(true);
		// Wider screens shrink the option and answer panels: a 3:4 screen gives ratio 0.75 and
		// scale 1.66 - 0.75 = 0.91, while ratios at or below 0.66 keep scale 1.
		float ratio = (float)Screen.width/(float)Screen.height;
		if(ratio>0.66f)
		{
			optionsRect.localScale = new Vector3(1.66f-ratio,1.66f-ratio,1.66f-ratio);
			answerRect.localScale = new Vector3(1.66f-ratio,1.66f-ratio,1.66f-ratio);
		}
	

		allButtonsintaractable = true;

		 // Captured once so IntroAnimation can return the panels to these spots on every level.
		 buttonsRectOrginal = buttonsRect.anchoredPosition3D;
		answerRectOrginal = answerRect.anchoredPosition3D;
		optionsRectOrginal = optionsRect.anchoredPosition3D;
	}

	void Start () {
	}

	/// <summary>
	/// Hides the panels below their resting places, then staggers tweens: the line grows at 0 s,
	/// the question text colours at 0.3 s, the answer panel arrives at 0.5 s, the options at 1.0 s
	/// and the buttons at 1.5 s, and the coroutine ends after that final 1.5 s delay.
	/// </summary>
	IEnumerator IntroAnimation()
	{
        AdsManager.instance.mVideoBtnClicked = false;
		Color trasWhite = new Color(1f, 1f, 1f,0f);

		lineRect.localScale = new Vector3(0,1,1);
		answerRect.GetComponent<Image>().color = trasWhite;
		optionsRect.GetComponent<Image>().color = trasWhite;
		alreadyTaken = true;
        // In multiplayer the hint button row stays hidden and the panels rest 60 units lower than
        // in single play.
        if (MultiplayerGameManager.Instance.isMultiplayer)
        {
            buttonsRect.gameObject.SetActive(false);
        }
		// Panels start 200 units low and the button row 1400 units low, so their tweens slide them
		// up into view.
		answerRect.anchoredPosition3D = answerRectOrginal-new Vector3(0,200,0);
		optionsRect.anchoredPosition3D = optionsRectOrginal-new Vector3(0,200,0);
		buttonsRect.anchoredPosition3D = buttonsRectOrginal-new Vector3(0,1400,0);


		yield return new WaitForSeconds(0.4f);
		SoundManager.instance.PlayClip(questionAppear, false);
		float delay = 0;

		LeanTween.scale(lineRect, Vector3.one, 0.5f).setDelay(delay);
		delay += 0.3f;
		LeanTween.textColor(textRect, Color.white, 0.3f).setDelay(delay);
		delay += 0.2f;
		LeanTween.scale(textRect, new Vector3(1.5f,1.5f,1f), 0.5f).setDelay(delay);
		LeanTween.color(answerRect, Color.white, 0.5f).setDelay(delay);

        if (MultiplayerGameManager.Instance.isMultiplayer)
              LeanTween.move(answerRect, answerRectOrginal-new Vector3(0,60,0), 0.5f).setDelay(delay);
        else
		    LeanTween.move(answerRect, answerRectOrginal, 0.5f).setDelay(delay);

		
		Color optionColor = Color.white;
		delay += 0.5f;
		
        if (MultiplayerGameManager.Instance.isMultiplayer)
        {
            LeanTween.move(textRect, new Vector3(0, -268, 0), 0.5f);
            LeanTween.move(lineRect, new Vector3(0, -266, 0), 0.5f);
        }
        else
        {
            LeanTween.move(textRect, new Vector3(0, -208, 0), 0.5f);
            LeanTween.move(lineRect, new Vector3(0, -206, 0), 0.5f);
        }
            
		LeanTween.scale(textRect, Vector3.one, 0.5f).setDelay(delay);
		LeanTween.color(optionsRect, optionColor, 0.5f).setDelay(delay);
        if (MultiplayerGameManager.Instance.isMultiplayer)
              LeanTween.move(optionsRect, optionsRectOrginal-new Vector3(0,60,0), 0.5f).setDelay(delay);
        else
		     LeanTween.move(optionsRect, optionsRectOrginal, 0.5f).setDelay(delay);
		delay += 0.5f;


		LeanTween.move(buttonsRect, buttonsRectOrginal, 0.5f).setDelay(delay);
		lastClickTime = System.DateTime.Now;
		yield return new WaitForSeconds(delay);
	}

	/// <summary>
	/// Resets per-level state, loads and parses the level, then hands off to initLevel; the shared
	/// list clears and state resets must happen before initLevel builds new slots and options.
	/// </summary>
	public void StartGame () {
        lastClickTime = System.DateTime.Now;

        Debug.Log("StartGame Called");
		enabled = true;
		hintSloveUsed = false;
		
        if(Global.noAds)
        {
            RemoveAds.SetActive(false);
        }
        else
        {
            RemoveAds.SetActive(true);
        }

        hint1AdButton.gameObject.SetActive(false);
        hint1Button.gameObject.SetActive(true);
        Global.Clear(answerContainer);
        Global.Clear(optionsContainer);
		isGameOver = false;
		isPaused = false;
		beingDraged = null;
        moves = 0;

        answerBg.sprite = answerNormalSprite;
		gameBgImage.sprite = gameBg[Global.stageNumber];

		// Level numbers are kept per stage in Global.levelNumber and indexed by the current stage.
		levelText.text = "Level "+Global.levelNumber[Global.stageNumber];
		coinText.text = string.Empty+Global.coins;

		TextAsset Json = new TextAsset();

        // Single play loads resource Levels/Level plus the stage's start number plus the level
        // within the stage; multiplayer instead takes the next number from multiplayerLevels and
        // advances mylevel.
        if (!MultiplayerGameManager.Instance.isMultiplayer)
        {
            Json = (TextAsset)Resources.Load("Levels/Level" + (Global.getStageStartNumber() + Global.levelNumber[Global.stageNumber]));
        }
        else
        {
            Json = (TextAsset)Resources.Load("Levels/Level" + multiplayerLevels[mylevel]);
            mylevel++;
        }

		// LevelData supplies the question text, the accepted answers and the extra option names
		// used by initLevel.
		level = JsonUtility.FromJson<LevelData>(Json.text);
		question = level.question;
		quetionsText.text = question;
		LoadingScreen.Instance().StopLoading();
		answerShake.enabled = false;
        

        StartCoroutine(initLevel());
        // In single play the hint, solve and ask buttons are reenabled here, because a solved
        // level leaves them disabled.
        if (!MultiplayerGameManager.Instance.isMultiplayer)
        {
            EnableButtons();
        }
    }

    

	/// <summary>
	/// Builds the level after the intro: one drop slot per emoji in the first answer, then option
	/// holders for those emojis plus the level's extra options, shuffled. It then restores any
	/// saved answer and sets up the tutorials for stage 0 levels 1 to 3.
	/// </summary>
	IEnumerator initLevel()
	{
		isTutorialON = false;
		tutorialBox.gameObject.SetActive(false);

		// Reenables pointer input that a solve on the previous level turned off.
		instance.allButtonsintaractable= true;
		yield return IntroAnimation();
		answer = level.answer;

		List<string> uniquelist = new List<string>();
		finishedListR = new List<string>();

		// Only answer[0] is read before the break, so the slot count comes from the first accepted
		// answer; other answers are still used when checking.
		for(int i = 0; i < answer.Length ;i++)
		{
			for(int j = 0;j < answer[i].blocks.Length; j++)
			{
				for(int k= 0;k < answer[i].blocks[j].emojis.Length; k++)
				{
					uniquelist.Add(answer[i].blocks[j].emojis[k].emojiName);
				}
			}
			//for now we only need the first answer array to fill out the correct answer emojies
			if(i == 0)
			{
				answerCount = uniquelist.Count;
				break;
			}
		}




		answerBlocks = new AnswerBlock[answerCount];

		for(int i = 0; i < answerCount ; i++)
		{
			GameObject dropItem = (GameObject)Instantiate (dropPrefab,Vector3.zero,Quaternion.identity);
			dropItem.transform.SetParent(answerContainer,false);

			answerBlocks[i] = new AnswerBlock();
			answerBlocks[i].blockTrans = dropItem.transform;
		}
        //adding options emojies to unquielist
        for(int i = 0;i < level.options.Length; i++)
        {
			uniquelist.Add(level.options[i]);
			if(uniquelist.Count >= 24)
				break;
        }

        //randome sorting generated string array
        while (uniquelist.Count>0) {
			int i=Random.Range(0, uniquelist.Count);
			string sl=uniquelist[i];
			finishedListR.Add(sl);
			uniquelist.Remove(sl);
		}


		for(int i = 0; i < finishedListR.Count ; i++)
		{
			GameObject dropItem = (GameObject)Instantiate (optionHolderPrefab,Vector3.zero,Quaternion.identity);
			dropItem.transform.SetParent(optionsContainer,false);

			GameObject emoji = (GameObject)Instantiate (itemPrefab,new Vector3(0,0,-1),Quaternion.identity);
			emoji.transform.SetParent(dropItem.transform,false);

			ItemEmoji item = emoji.GetComponent<ItemEmoji>();
			item.optionParent = dropItem.transform;
			item.itemName = finishedListR[i];
			emoji.GetComponent<RawImage>().texture = Resources.Load("EmojisNew/"+finishedListR[i]) as Texture;
		}
		// Started only after all holders exist, because the restore looks up emojis by holder
		// index.
		StartCoroutine (SetSavedAnser ());
		// Elapsed time restarts here, after the intro, so intro time does not count toward the
		// star rating.
		time = 0;
		yield return new WaitForSeconds (1f);
		Resources.UnloadUnusedAssets ();
		AdsManager.instance.enableBannerAds();

        if (!MultiplayerGameManager.Instance.isMultiplayer)
        {
            // Stage 0 level 1 shows the tutorial object; levels 2 and 3 point a tutorial box at
            // the hint or solve button, make that one action free and disable the other buttons
            // until it is used.
            if (Global.stageNumber == 0 && Global.levelNumber[Global.stageNumber] == 1)
            {
                tutorialObject.SetActive(true);
                isTutorialON = true;
                SpinButton.SetActive(false);
            }
            if (Global.stageNumber == 0)
            {
                if (Global.levelNumber[Global.stageNumber] == 2)
                {
                    isTutorialON = true;
                    SpinButton.SetActive(false);
                    tutorialType = TutorialType.Hint;
                    tutorialBox.gameObject.SetActive(true);
                    tutorialBox.transform.position = hint1Button.GetComponent<RectTransform>().position;
                    tutorialBox.GetComponent<TutorialBox>().messageText.text = "Use Hint\nFree for First Time";
                    hintSolveButton.interactable = false;
                    hintSolveButton.BroadcastMessage("SetInteractable", false, SendMessageOptions.DontRequireReceiver);
                    askButton.interactable = false;
                    MenuManager.instance.Header.SetActive(false);
                    AdsManager.instance.disableBannerAds();
                }
                else if (Global.levelNumber[Global.stageNumber] == 3)
                {
                    isTutorialON = true;
                    SpinButton.SetActive(false);
                    tutorialType = TutorialType.Solve;
                    tutorialBox.gameObject.SetActive(true);
                    tutorialBox.transform.position = hintSolveButton.GetComponent<RectTransform>().position;
                    tutorialBox.GetComponent<TutorialBox>().messageText.text = "Use Solve\nFree for First Time";
                    hint1Button.interactable = false;
                    hint1Button.BroadcastMessage("SetInteractable", false, SendMessageOptions.DontRequireReceiver);
                    askButton.interactable = false;
                    MenuManager.instance.Header.SetActive(false);
                    AdsManager.instance.disableBannerAds();
                }
            }
        }
		yield return new WaitForSeconds (1f);
	}
        /// <summary>
        /// Pulses the hint button three times, but only while its scale x is exactly 1.2, so a
        /// pulse already in progress is not restarted; it also resets the idle timer.
        /// </summary>
        void AnimateHint()
        {
            lastClickTime = System.DateTime.Now;
            if (hint1Button.GetComponent<RectTransform>().localScale.x == 1.2f)
                LeanTween.scale(hint1Button.gameObject, new Vector3(1.35f, 1.35f, 1), 0.5f).setEase(LeanTweenType.easeInQuad).setLoopPingPong(3);
        }
        /// <summary>
        /// Puts back the answer saved by Global.SaveAnswer when the saved stage is the current one,
        /// then checks for completion.
        /// </summary>
        IEnumerator SetSavedAnser()
		{
			yield return new WaitForEndOfFrame();
			if(Global.stageNumber == Global.AnsStage)
			{
				for (int i = 0; i < answerBlocks.Length; i++) 
				{
		            for(int k = 0; k < finishedListR.Count; k ++)
		            {
		                // For slot i, takes the first holder whose name matches and still holds
		                // its emoji; an emptied holder is skipped, so two saved slots with the
		                // same name take two different holders.
		                if(Global.answerStrings[i] == finishedListR[k])
		                {
		                    if(optionsContainer.transform.GetChild(k).childCount == 0)
		                    {
		                        continue;
		                    }
		                    ItemEmoji item = optionsContainer.transform.GetChild(k).GetChild(0).GetComponent<ItemEmoji>();
		                    // A saved hint flag of 1 restores the emoji as a hint: its collider
		                    // and its slot's collider are turned off and the slot is greyed, so
		                    // the player cannot move it.
		                    item.isHint = Global.answerHints[i]== 1;
		                    answerBlocks[i].item = item;
		                    item.state = ItemState.Answer;
		                    item.answerId = i;

		                    if(!item.isHint)
		                    {
		                        item.GetComponent<Collider2D>().enabled = true;
		                    }
		                    else
		                    {
		                        item.GetComponent<Collider2D>().enabled = false;
		                        answerBlocks[i].blockTrans.GetComponent<Collider2D>().enabled = false;
		                        answerBlocks[i].blockTrans.GetComponent<Image>().color = Color.gray;
		                    }

		                    item.transform.SetParent(answerBlocks[i].blockTrans,false);
		                    // The same resting offset InsertAnswer uses, so restored and dropped
		                    // emojis line up.
		                    item.GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (40, -45, -1);
		                    break;
		                }
		            }
				}
				CheckLevelComplete ();
			}
		}

		/// <summary>
		/// Detaches the pressed emoji from the layout, parents it to the canvas and enlarges it.
		/// Its collider is turned off so the raycast on release hits what lies under it rather than
		/// the emoji itself.
		/// </summary>
		void StartDrag(ItemEmoji item)
		{
			if(beingDraged!=null || item == null)
				return;
			SoundManager.instance.PlayClip (emojiPickClip, false);
			beingDraged = item;
			beingDraged.GetComponent<Collider2D>().enabled = false;
			beingDraged.GetComponent<LayoutElement>().ignoreLayout = true;
			beingDraged.transform.SetParent(canvasTrans,false);
			LeanTween.scale(beingDraged.gameObject,new Vector3(2.0f,2.0f,2.0f),0.1f);
			clickAnim.transform.position = new Vector3(Input.mousePosition.x,Input.mousePosition.y,-1);
			clickAnim.Play("click");
			clickAnim.transform.SetAsLastSibling();
		}

		/// <summary>
		/// Empties the emoji's slot and moves it to the canvas, keeping its world position so the
		/// next tween starts where it was seen; its state stays Answer until AddOptions or
		/// InsertAnswer changes it.
		/// </summary>
		void RemoveAnswer(ItemEmoji item)
		{
			answerBlocks[item.answerId].item = null;
			item.transform.SetParent(canvasTrans,true);
			item.GetComponent<LayoutElement>().ignoreLayout = true;
            SoundManager.instance.PlayClip(emojiUnpick, false);
		}

		
		/// <summary>
		/// Returns the lowest index of an empty slot, or -1 when every slot is filled.
		/// </summary>
		int FindEmptyIndex()
		{
			for(int i  = 0; i< answerBlocks.Length; i++)
			{
				if(answerBlocks[i].item == null)
				{
					return i;
				}
			}
			return -1;
		}

		bool isInsertAns = false;
		/// <summary>
		/// Assigns the slot before the first yield, so a check made right after StartCoroutine
		/// already sees the new emoji. After the tween the emoji is parented into the slot, saved
		/// and checked.
		/// </summary>
		IEnumerator InsertAnswer(ItemEmoji item,int index)
		{
			// Read by the hint and solve handlers, which refuse to act while an insert is running
			// and the last slot is filled.
			isInsertAns = true;


			if(answerBlocks[index].item != null)
			{
				Debug.LogError("block must be empty before insert");
			}
			answerBlocks[index].item = item;
			item.state = ItemState.Answer;
			item.answerId = index;
			moves++;
			// Tweens toward the slot's anchored position plus a fixed offset over 0.5 s; the emoji
			// is then reparented at 0.5 s with its final local offset.
			LeanTween.move(item.GetComponent<RectTransform>(),answerBlocks[index].blockTrans.GetComponent<RectTransform>().anchoredPosition3D+new Vector3(10,-272,0),0.5f).setEaseOutBounce();
			yield return new WaitForSeconds(0.2f);
            item.PlayAnim();
            yield return new WaitForSeconds(0.3f);
            item.GetComponent<LayoutElement>().ignoreLayout = false;
			// Hint emojis stay fixed: their collider stays off, the slot's collider is turned off
			// and the emoji is drawn at half opacity.
			if(!item.isHint)
			{
				item.GetComponent<Collider2D>().enabled = true;
			}
			else
			{


				answerBlocks[index].blockTrans.GetComponent<Collider2D>().enabled = false;
				item.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 0.5f);
			}
			item.transform.SetParent(answerBlocks[index].blockTrans,false);
			item.GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (40, -45, -1);
			//for game  over
			if(!isGameOver)
			{
				Global.SaveAnswer (answerBlocks);
				CheckLevelComplete ();
			}
			isInsertAns = false;
		}


	/// <summary>
	/// Returns an emoji to the holder it was created in, reenables it for dragging, then saves and
	/// rechecks, because taking an emoji out can change which slot is the first empty one.
	/// </summary>
	IEnumerator AddOptions(ItemEmoji item)
	{
		item.state = ItemState.Option;
		LeanTween.move(item.GetComponent<RectTransform>(),item.optionParent.GetComponent<RectTransform>().anchoredPosition3D+new Vector3(20,-489,0),0.2f);
		yield return new WaitForSeconds(0.2f);
		item.GetComponent<LayoutElement>().ignoreLayout = false;
		item.GetComponent<Collider2D>().enabled = true;
        
        item.transform.SetParent(item.optionParent,false);
		item.GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (0, 0, -1);
		if(!isGameOver)
		{
			Global.SaveAnswer (answerBlocks);
			CheckLevelComplete ();
		}
	}


	/// <summary>
	/// Handles press, drag and release while play is active, pulses the hint after 20 idle seconds,
	/// and every 2 seconds refreshes the ad-based hint button and the remove-ads button.
	/// </summary>
	void Update () {

		if(isGameOver || isPaused || isTutorialON || isSpinON)
			return;
		SpinButton.SetActive(true);
        // Hint activation calculation
        idletime = System.DateTime.Now.Subtract(lastClickTime).Duration();
        if (idletime.TotalSeconds > 20)
        {
            Debug.Log("Yeaaa");
            AnimateHint();
        }
		// A press is tested against 2D colliders at the pointer; only colliders tagged Emoji start
		// a drag.
		if (Input.GetMouseButtonDown (0) && allButtonsintaractable) 
	    {
				lastClickTime = System.DateTime.Now;
				RaycastHit2D hit = Physics2D.Raycast (Input.mousePosition, Vector2.zero);
				if (hit.collider != null) 
				  {
                if(hit.collider.tag == "Emoji")
                {
                    Debug.Log(hit.collider.gameObject.GetComponent<RawImage>().mainTexture.name);
                    // Six presses in a row on emojis with the same texture name pulse the hint
                    // button, then the count starts again from zero.
                    if(clickedAnswerName == hit.collider.gameObject.GetComponent<RawImage>().mainTexture.name) 
                    {
                        AnswerContiuousCount++;
                       
                    }
                    else
                    {
                        clickedAnswerName = hit.collider.gameObject.GetComponent<RawImage>().mainTexture.name;
                        AnswerContiuousCount = 1;
                    }
                        
                    if (AnswerContiuousCount >= 6)
                    {
                        AnswerContiuousCount = 0;
                        AnimateHint();
                    }
                }

				 if(hit.collider.tag == "Emoji")
				 {
                            StartDrag (hit.collider.gameObject.GetComponent<ItemEmoji> ());
					beingDraged.transform.position = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -1);
				 }
			     }
        }

	   else if (Input.GetMouseButton (0) && allButtonsintaractable) 
	   {
			if(beingDraged!=null)
			{
				beingDraged.transform.position = new Vector3(Input.mousePosition.x,Input.mousePosition.y,-1);
			}
			else
			{
				RaycastHit2D hit = Physics2D.Raycast (Input.mousePosition, Vector2.zero);
				if (hit.collider != null && hit.collider.tag == "Emoji") 
				{
					StartDrag (hit.collider.gameObject.GetComponent<ItemEmoji>());
					beingDraged.transform.position = new Vector3(Input.mousePosition.x,Input.mousePosition.y,-1);

				}
			}
		}
		else if (Input.GetMouseButtonUp(0) && allButtonsintaractable) 
		{
			if(beingDraged!=null)
			{
				LeanTween.scale(beingDraged.gameObject,new Vector3(1.0f,1.0f,1.0f),0.2f);
			}
			RaycastHit2D hit = Physics2D.Raycast (Input.mousePosition, Vector2.zero);
			if (hit.collider != null &&beingDraged!=null)
			{
				if(hit.collider.tag == "Drop")
				{
					// A slot's sibling index is its answerBlocks index.
					int index = hit.collider.transform.GetSiblingIndex();
                    
					if(beingDraged.state == ItemState.Answer)
					{
						Debug.Log("emoji drop");
							RemoveAnswer(beingDraged);
						// Dropping an answer emoji back onto its own slot sends it to the options
						// instead of reinserting it.
						if(index == beingDraged.answerId)
						{
							StartCoroutine(AddOptions(beingDraged));
						}
						else
						{
							StartCoroutine(InsertAnswer (beingDraged, index));

						}
					
					}
					else
					{
						StartCoroutine(InsertAnswer (beingDraged, index));
					}
					beingDraged = null;
				}
				else if(hit.collider.tag == "Emoji" )
				{
					Debug.Log("emoji replacing");
					ItemEmoji itm = hit.collider.GetComponent<ItemEmoji>();
					// Dropping on an emoji in a slot swaps: that emoji returns to the options and
					// the dragged one takes its slot. Dropping on an option emoji does nothing
					// here and falls through to the code below.
					if(itm.state == ItemState.Answer)
					{
						int id = itm.answerId;
						RemoveAnswer(itm);
						if(beingDraged.state == ItemState.Answer)
						{
							RemoveAnswer(beingDraged);
						}
						StartCoroutine(AddOptions(itm));
						StartCoroutine(InsertAnswer (beingDraged, id));
						beingDraged  = null;
					}

				}
			}


			// Any drop not handled above puts an option emoji into the first empty slot, or sends
			// it back to its holder when all slots are full; an emoji taken from a slot goes back
			// to its holder.
			if(beingDraged!=null)
			{
				int index = FindEmptyIndex();
				if(index !=-1 && beingDraged.state != ItemState.Answer)
				{
					StartCoroutine(InsertAnswer(beingDraged, index));
				}
				else
				{
                        if(beingDraged.state == ItemState.Answer)
                        {
                            RemoveAnswer(beingDraged);
                        }
                        StartCoroutine(AddOptions(beingDraged));
					
				}
				beingDraged = null;
			}
		}
		time += Time.deltaTime;
		adCheckTime += Time.deltaTime;
		if(adCheckTime >2f)
		{
			adCheckTime = 0;
			// Once no video ad is available, the ad-based hint button is swapped back to the
			// coin-paid one.
			if(hint1AdButton.gameObject.activeSelf && !AdsManager.instance.isVideoAdAvailable())
			{
				hint1Button.gameObject.SetActive(true);
				hint1AdButton.gameObject.SetActive(false);
			}
			if(Global.noAds)
			{
				RemoveAds.SetActive(false);
			}
			else
			{
				RemoveAds.SetActive(true);
			}
			Global.CheckFreeCoins();
		}
	}

	/// <summary>
	/// Shows the normal background while a slot is empty, success when an answer matches, and
	/// otherwise, when every slot is filled, the fail background, a 2 second shake and a hint
	/// pulse.
	/// </summary>
	void CheckLevelComplete () {

		int index = FindEmptyIndex ();
		if (index != -1) {
			answerBg.sprite = answerNormalSprite;
		}

		if(checkForAnsswer())
		{
			SoundManager.instance.PlayClip (rightAnswer, false);
			answerBg.sprite = answerSuccessSprite;
			if(!isGameOver)
			{
				isGameOver = true;
				StartCoroutine(GameOver());
			}
		}
		else if(index == -1)
		{
                answerBg.sprite = answerFailSprite;
			SoundManager.instance.PlayClip(wrongAnswer, false);
			answerShake.enabled = true;
			answerShake.shakeDuration = 2;
            AnimateHint();
        }

	}

	/// <summary>
	/// Slot index of the first mismatch from the most recent check; the hint and solve code place
	/// the next emoji here.
	/// </summary>
	int ansEnd = 0;
	/// <summary>
	/// Tests each accepted answer in turn. Its blocks must fill consecutive slots from slot 0, and
	/// emoji order inside a block does not matter. On a match it disables the buttons and returns
	/// true. When none match, ansEnd and ansAtEnd describe the last answer tried.
	/// </summary>
	private bool checkForAnsswer()
	{
        for (int i = 0; i < answer.Length; i++)
        {
            int start = 0;
            bool istrue = false;
            for (int j = 0; j < answer[i].blocks.Length; j++)
            {
                ansEnd = start;
                // Each passing block moves start past its emojis, so a two-emoji block then a
                // three-emoji block covers slots 0-1 and 2-4.
                if (CheckForBlock(answer[i].blocks[j], start, out ansEnd))
                {
                    start = ansEnd;
                    istrue = true;
                }
                else
                {
                    istrue = false;
                    break;
                }
            }
            if (istrue)
            {
				DisableButtons();
                return true;
            }


        }
        return false;
    }

   
   /// <summary>
   /// Name of the first emoji in the failing block that no slot has matched yet; hint and solve
   /// look for an emoji with this name.
   /// </summary>
   string ansAtEnd = string.Empty;
	/// <summary>
	/// Checks that slots start to start + block length - 1 hold exactly the block's emojis in any
	/// order, each emoji used at most once through done. Block {A,B} with slots B,A passes with end
	/// = start + 2; with slots B,C it fails at the second slot, giving end = start + 1 and ansAtEnd
	/// = A.
	/// </summary>
	private bool CheckForBlock(Block block,int start,out int end)
	{
		end = start;
		int limit = start+block.emojis.Length;
		Debug.Log(" Answer Loop  Length "+limit);
		bool isFullIn = true;
		bool[] done = new bool[block.emojis.Length];

		for(;start<limit;start++)
		{	
			for(int j=0;j<block.emojis.Length;j++)
			{
                Debug.Log("block.emojis[j].emojiName   "+block.emojis[j].emojiName);
				if(answerBlocks[start].item!=null && answerBlocks[start].item.itemName == block.emojis[j].emojiName && !done[j])
				{
					Debug.Log(" Answer Name "+answerBlocks[start].item.itemName+"      "+block.emojis[j].emojiName);
					isFullIn = true;
					done[j] = true;
					break;
				}
				else if(answerBlocks[start].item != null)
						Debug.Log("No Answer Name "+answerBlocks[start].item.itemName);

				// Reached for every emoji that is not a fresh match; a later match sets isFullIn
				// back to true and breaks, so after the inner loop isFullIn means this slot found
				// an unused emoji. An empty slot always fails.
				isFullIn = false;
			}
			if(!isFullIn)
			{
				 for(int k=0; k < block.emojis.Length ; k++)
				 {
					if(!done[k])
					{
					    ansAtEnd = block.emojis[k].emojiName;
                        Debug.Log("ansAtEnd "+ansAtEnd);
                        break;
					}
				 }
				end = start;
				return false;
			}
		}
		end = start;
        return true;
    }

	#region Game Over
	/// <summary>
	/// In multiplayer, waits half a second and starts the next level until mylevel reaches 10. In
	/// single play it advances the level, clears the saved answer, scores the result, then disables
	/// this component and switches the menu to the game-over state.
	/// </summary>
	IEnumerator GameOver()
	{
        if (MultiplayerGameManager.Instance.isMultiplayer)
        {
            if (mylevel < 10)
            {
                yield return new WaitForSeconds(0.5f);
                StartGame();
                MultiplayerGameManager.Instance.levelup();
            }
        }
        else
        {
            Global.levelNumber[Global.stageNumber]++;
            Global.ResetAnswer();

            PlayfabManager.GetInstance().SetUserData();

            int stars;
            // With answerCount 4: solved in 25 s with 4 moves gives 3 stars and 5 coins; 35 s with
            // 7 moves gives 2 stars and 3 coins; 9 moves or 40 s or more gives 1 star and 1 coin.
            if (time < targetTime && moves <= answerCount)
            {
                Global.coinsEarned = 5;
                stars = 3;
            }
            else if (time < 40 && moves <= answerCount * 2)
            {
                Global.coinsEarned = 3;
                stars = 2;
            }
            else
            {
                Global.coinsEarned = 1;
                stars = 1;
            }
            // On a retry the previous star count is kept in prevLevelStars before
            // currentLevelStars is overwritten below.
            if (Global.retryLevel)
            {
                Global.prevLevelStars = Global.currentLevelStars;
            }
            // A used solve overrides the time and move rating with the full reward.
            if (hintSloveUsed)
            {
                Global.coinsEarned = 5;
                stars = 3;
            }
            hintSloveUsed = false;
            Global.currentLevelStars = stars;

            yield return new WaitForSeconds(1.5f);
            // Disabling the component stops Update, so no more drags or timer ticks happen after
            // the result.
            enabled = false;
            for(int i = 0; i < resultClip.Length; i++)
            {
                if(i == stars-1)
                    SoundManager.instance.PlayClip (resultClip[i], false);
            }
            MenuManager.instance.ChangeState(GameState.GameOver);

            if (beingDraged != null)
                DestroyImmediate(beingDraged.gameObject);
        }
		

	}
	#endregion

	#region GameMenu

	/// <summary>
	/// Puts every slotted emoji straight back into its holder without animation, saving or a
	/// completion check; the isHint flag and colliders stay as they were.
	/// </summary>
	public void OnReset()
	{
		for(int i = 0;i<answerBlocks.Length;i++)
		{

			if(answerBlocks[i].item != null)
			{
				ItemEmoji item = answerBlocks[i].item;
				item.state = ItemState.Option;
				item.transform.SetParent(item.optionParent,false);
				item.GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (0, 0, -1);
				answerBlocks[i].item = null;
			}
		}
	}
	#endregion

	/// <summary>
	/// Ignored after the level is solved; otherwise freezes Update and opens the pause panel.
	/// </summary>
	public void OnPause()
	{
		if(isGameOver)
			return;
		SoundManager.instance.PlayClip (SoundManager.instance.popupClip, false);
		isPaused = true;
		pausePanel.SetActive (true);
	}

	/// <summary>
	/// Sets only the flag, leaving the pause panel as it is.
	/// </summary>
	public void PauseGame()
	{
		isPaused = true;
	}
	public void ResumeGame()
	{
		isPaused = false;
	}


	public void OnResume()
	{
		isPaused = false;
		pausePanel.SetActive (false);
		SoundManager.instance.PlayButtonSound ();
	}

	/// <summary>
	/// Buys a one-emoji hint for 10 coins, or gives it free during the stage 0 level 2 tutorial.
	/// With too few coins it opens the add-coins screen and charges nothing.
	/// </summary>
	public void OnUseHint1()
	{
		// Ignored while an insert is still running and the last slot is already filled.
		if(isInsertAns && answerBlocks[answerBlocks.Length-1].item!=null)
			return;
		if(isGameOver)
			return;
	    // hint1Process blocks a second press while one is being handled; every exit path below
	    // clears it again.
	    if(hint1Process)
		{
			return;
		}
		hint1Process = true;
		if(isTutorialON && tutorialType == TutorialType.Hint)
		{
			isTutorialON = false;
			tutorialBox.gameObject.SetActive(false);
			hintSolveButton.interactable = true;
			hintSolveButton.BroadcastMessage("SetInteractable", true, SendMessageOptions.DontRequireReceiver);
			askButton.interactable = true;
			MenuManager.instance.Header.SetActive(true);
		}
		else
		{
			if(Global.coins < 10)
			{
				Header.instace.OnAddCoins();
               hint1Process = false;
               return;
            }
            else
            {
                Global.coins -= 10;
                coinText.text = string.Empty + Global.coins;
                Global.SaveData();
                PlayfabManager.GetInstance().RemoveCoins(10);
            }
		}

        SoundManager.instance.PlayClip (hint1Clip, false);
        UseHint1();

		AdsManager.instance.enableBannerAds();
	}

	/// <summary>
	/// Makes sure a check has run, then places the emoji named ansAtEnd into slot ansEnd as a
	/// locked hint. Any emoji already in that slot is sent back to the options first.
	/// </summary>
	public void UseHint1()
	{
		if(isTutorialON && tutorialType == TutorialType.Hint)
		{
			isTutorialON = false;
			tutorialBox.gameObject.SetActive(false);
			hintSolveButton.interactable = true;
			hintSolveButton.BroadcastMessage("SetInteractable", true, SendMessageOptions.DontRequireReceiver);
			askButton.interactable = true;
			MenuManager.instance.Header.SetActive(true);
		}
		hint1Process = true;
		if(!checkForAnsswer())
		{
			
			ItemEmoji rItem = null;
			// Prefers an option holder that still holds the wanted emoji; with no break, the last
			// matching holder wins.
			for(int k=0;k<finishedListR.Count;k++){
				if(ansAtEnd==finishedListR[k] && optionsContainer.GetChild(k).childCount==1){
					rItem=optionsContainer.GetChild(k).GetChild(0).GetComponent<ItemEmoji>();
				}
			}
			if(rItem == null)
			{
				// Otherwise takes a non-hint emoji of that name from a slot at or after ansEnd, so
				// earlier matched slots and locked hints are never disturbed.
				for(int j=ansEnd;j<answerBlocks.Length;j++)
				{
					if(answerBlocks[j].item==null || answerBlocks[j].item.isHint)
					{
						continue;
					}
					if(answerBlocks[j].item!=null && answerBlocks[j].item.itemName == ansAtEnd)
					{
						rItem = answerBlocks[j].item;
						RemoveAnswer(answerBlocks[j].item);
						break;
					}
				
				}
			}



			if(answerBlocks[ansEnd].item != null)
			{
				ItemEmoji item = answerBlocks[ansEnd].item;

				RemoveAnswer(answerBlocks[ansEnd].item);


				StartCoroutine(AddOptions(item));
			}
			if(rItem!=null){

				rItem.isHint=true;
				rItem.GetComponent<Collider2D>().enabled = false;
				rItem.GetComponent<LayoutElement>().ignoreLayout = true;
				rItem.transform.SetParent(canvasTrans,true);

				// InsertAnswer fills the slot before its first yield, so the check below already
				// sees this emoji.
				StartCoroutine(InsertAnswer(rItem,ansEnd));
			}
		}
		if(checkForAnsswer())
		{
			DisableButtons();
		}
		isPaused = false;
		hint1Process = false;
		// After a hint, the ad-based button goes back to the coin button, and the coin button
		// becomes the ad-based one when a video ad is available.
		if(hint1AdButton.gameObject.activeSelf)
		{
			hint1AdButton.gameObject.SetActive(false);
			hint1Button.gameObject.SetActive(true);
		}
		else if(hint1Button.gameObject.activeSelf && AdsManager.instance.isVideoAdAvailable())
		{
			hint1Button.gameObject.SetActive(false);
			hint1AdButton.gameObject.SetActive(true);
		}
		AnalyticsManager.LogEvent("Hint", "Hint_used", Global.getStageStartNumber()+Global.levelNumber[Global.stageNumber]);
	}
   /// <summary>
   /// Reentry guard for OnUseHint1, also cleared by DisableButtons and EnableButtons.
   /// </summary>
   bool hint1Process = false;
   /// <summary>
   /// Slides the button row 1400 units down from where it is and makes the hint, solve and ask
   /// buttons non-interactable; SetInteractable is broadcast to their children as well.
   /// </summary>
   void DisableButtons()
	{
	    hint1Process = false;
		LeanTween.move(buttonsRect,buttonsRect.anchoredPosition3D-new Vector3(0,1400,0),0.5f);
		hint1AdButton.interactable = false;
		hint1Button.interactable = false;
		hint1Button.BroadcastMessage("SetInteractable", false, SendMessageOptions.DontRequireReceiver);
		hintSolveButton.interactable = false;
		hintSolveButton.BroadcastMessage("SetInteractable", false, SendMessageOptions.DontRequireReceiver);
		askButton.interactable = false;
	}
	void EnableButtons()
	{
	    hint1Process = false;
		hint1AdButton.interactable = true;
		hint1Button.interactable = true;
		hint1Button.BroadcastMessage("SetInteractable", true, SendMessageOptions.DontRequireReceiver);
		hintSolveButton.interactable = true;
		hintSolveButton.BroadcastMessage("SetInteractable", true, SendMessageOptions.DontRequireReceiver);
		askButton.interactable = true;
	}

	/// <summary>
	/// Buys a full solve for 100 coins, or gives it free in the stage 0 level 3 tutorial, then
	/// locks input and buttons and lets solveAnswer fill the slots.
	/// </summary>
	public void OnUseHintSolve()
	{
		if(isGameOver)
			return;
		if(isInsertAns && answerBlocks[answerBlocks.Length-1].item!=null)
			return;
		if(isTutorialON && tutorialType == TutorialType.Solve)
		{
			isTutorialON = false;
			hint1Button.interactable = true;
			hint1Button.BroadcastMessage("SetInteractable", true, SendMessageOptions.DontRequireReceiver);
			askButton.interactable = true;
			tutorialBox.gameObject.SetActive(false);
			MenuManager.instance.Header.SetActive(true);
		}
		else
		{
			if(Global.coins < 100)
			{
				Header.instace.OnAddCoins();
				return;
			}
			Global.coins-=100;
			allButtonsintaractable = false;
			coinText.text = string.Empty+Global.coins;
			Global.SaveData();
			PlayfabManager.GetInstance().RemoveCoins(100);
		}
        hintSloveUsed = true;
		// Stays false until the next initLevel, so the player cannot drag while the solve runs or
		// afterward.
		allButtonsintaractable = false;
        DisableButtons();
        AdsManager.instance.enableBannerAds();

        SoundManager.instance.PlayClip(hintSolveClip, false);
        StartCoroutine(solveAnswer());
		isPaused = false;
		AnalyticsManager.LogEvent("Solve", "Solve_used", Global.getStageStartNumber()+Global.levelNumber[Global.stageNumber]);
	}
	 

	/// <summary>
	/// Repeats the hint placement until the slots match an accepted answer, waiting 0.5 s whenever
	/// it has to send a wrong emoji back. The 1000-try cap ends the loop when an iteration finds
	/// nothing to move, because such an iteration neither yields nor changes the slots.
	/// </summary>
	private IEnumerator solveAnswer() {
	    int tries=0;
		while(!checkForAnsswer() && tries < 1000){ 
		  tries++;
			ItemEmoji item = null;

		for(int i=0;i<finishedListR.Count;i++){ 
			if(ansAtEnd==finishedListR[i]){
				Debug.Log(i+"  options  "+optionsContainer.GetChild(i));
				if(optionsContainer.GetChild(i).childCount==1){ 
					item = optionsContainer.GetChild(i).GetChild(0).GetComponent<ItemEmoji>();
				}
			}
		}

		if(item == null)
		{
			// Unlike UseHint1, this search does not skip emojis already locked as hints.
			for(int i=ansEnd;i<answerBlocks.Length;i++)
			{
				if(answerBlocks[i].item != null && answerBlocks[i].item.itemName == ansAtEnd)
				{
					item = answerBlocks[i].item;

                    RemoveAnswer(answerBlocks[i].item);


                    break;
				}
				
			}
		}

		if(answerBlocks[ansEnd].item != null)
		{
			ItemEmoji rItem = answerBlocks[ansEnd].item;
            RemoveAnswer(answerBlocks[ansEnd].item);

			StartCoroutine(AddOptions(rItem));
			yield return new WaitForSeconds(0.5f);
		}
		if(item != null)
		{
			item.isHint = true;
			item.GetComponent<Collider2D>().enabled = false;
			item.GetComponent<LayoutElement>().ignoreLayout = true;
			item.transform.SetParent(canvasTrans,true);
            StartCoroutine(InsertAnswer(item,ansEnd));
		}
		}
        Debug.Log("While Loop : "+tries);
    }
}
