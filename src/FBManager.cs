/*
 * Handles Facebook login, friend invites and screenshot sharing, and runs in-app purchases that
 * pass through both PlayFab and Facebook Canvas payments. A purchase moves through StartPurchase,
 * then facebookPay, then PayForPurchase, then the ConfirmPurchase polling coroutine, and each step
 * starts the next from its success callback. Unconfirmed order ids sit in the static
 * playfabOrdersIds list, which is saved to PlayFab user data after every change.
 * CheckInventoryItems turns owned catalog items into coins or stage unlocks. Screenshot sharing
 * captures the screen into screenShot and pauses the game, and OnsharewithFriends or OnShareClose
 * resumes it.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;
using PlayFab;


public class FBManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no check, so the most recently awakened FBManager wins.
    /// </summary>
    public static	FBManager		instance;

    public Text levelName;
    public GameObject LoadingText;
    public Button LoginButton;
    public GameObject friendsWindow;

    /// <summary>
    /// Static list of order ids that are paid but not yet confirmed. It is created lazily on the
    /// first successful PayForPurchase, and UpdateOrderId saves it as JSON.
    /// </summary>
    public static PlayfabOrderIds playfabOrdersIds;

    public GameObject sharePanel;
    public RawImage shareImage;
    public Text shareMessage;
    public GameObject purchaseLoading;


    public GameObject StageMenu;

    /// <summary>
    /// Set to true after a payment so that only the first confirm failure after it shows the "may
    /// take more time" popup.
    /// </summary>
    bool justpay;

    /// <summary>
    /// Guards against starting a second capture coroutine while one is in progress.
    /// </summary>
    bool posting;
    /// <summary>
    /// The texture that is captured last, shown in the share panel and encoded when posting. The
    /// old one is destroyed before it is replaced.
    /// </summary>
    Texture2D screenShot;

    void Awake ()
    {
        instance = this;

        FBConnect.Init ();
    }

    void Start ()
    {
    }

    public void UpdateDisplay ()
    {
    }

    /// <summary>
    /// Maps each inventory item id to a reward. Coin packs are consumed for a fixed number of
    /// coins, for example coinpack_3 gives 2200. Stage items unlock a zero-based stage index. The
    /// continue statements let each item match at most one branch, and unknown ids are ignored.
    /// Coin crediting happens later, in ConsumeItem's asynchronous callback.
    /// </summary>
    void CheckInventoryItems ()
    {
        if (PlayfabManager.GetInstance ().inventory != null)
        {
            foreach (ItemInstance item in PlayfabManager.GetInstance ().inventory)
            {
                if (item.ItemId == "coinpack_1")
                {
                    ConsumeItem (item, 500);
                    continue;
                }

                if (item.ItemId == "coinpack_2")
                {
                    ConsumeItem (item, 1050);
                    continue;
                }

                if (item.ItemId == "coinpack_3")
                {
                    ConsumeItem (item, 2200);
                    continue;
                }

                if (item.ItemId == "coinpack_4")
                {
                    ConsumeItem (item, 10000);
                    continue;
                }


                if (item.ItemId == "unlock_stage2")
                {
                    // Indexes are zero-based, so unlock_stage2 unlocks index 1, and the popup
                    // shows it as "Stage 2" through stage + 1.
                    UnlockStage (1);
                    continue;
                }

                if (item.ItemId == "unlock_stage3")
                {
                    UnlockStage (2);
                    continue;
                }

                if (item.ItemId == "unlock_stage4")
                {
                    UnlockStage (3);
                    continue;
                }

                if (item.ItemId == "unlock_stage5")
                {
                    UnlockStage (4);
                    continue;
                }


                if (item.ItemId == "special_unlock_stage2to5")
                {
                    SpecialUnlock ();
                    continue;

                }
            }
        }


    }


    void UnlockStage (int stage)
    {
        // A stage that is already unlocked is skipped entirely, so an owned unlock item seen again
        // causes no popup and no save.
        if (!Global.stageUnloacked[stage])
        {
            PopupWithImage.instance.setPopUpOk ("Wooohhooo!", " Stage " + (stage + 1), MenuManager.instance.stageIcons[stage], Global.stageNames[stage], "  is unlocked!",
                () =>
                {



                    // Runs only when the player presses the popup's button, after the unlock below
                    // has already been saved.
                    MenuManager.instance.ChangeState (GameState.MainMenu);
                    MenuManager.instance.stageMenu.SetActive (true);
                }, 80, "Cool", false);

            // The flag must be set before SetStageData and SaveStage so that both remote and local
            // saves include the new stage.
            Global.stageUnloacked[stage] = true;

            PlayfabManager.GetInstance ().SetStageData ();
            Global.SaveStage ();

            //update stage panel
            StageMenu.BroadcastMessage ("UpdateDisplay");
        }
    }

    /// <summary>
    /// The popup's first stage number reflects what was still locked. If index 1 (Stage 2) is
    /// already unlocked, the text reads "Stage 3 to Stage 5", otherwise "Stage 2 to Stage 5".
    /// </summary>
    void SpecialUnlock ()
    {
        int firstStage = 3;

        if (!Global.stageUnloacked[1])
        {
            firstStage = 2;
        }

        PopupWithImage.instance.setPopUpOk ("Wooohhooo!", "Stage " + firstStage + " to Stage 5", MenuManager.instance.spacialUnlockSprite, "is unlocked!", "  ",
             () =>
             {



                 MenuManager.instance.ChangeState (GameState.MainMenu);
                 MenuManager.instance.stageMenu.SetActive (true);
             }, 80, "Cool", false);


        // Sets indexes 0 through 4 unconditionally, so stages that were already unlocked are
        // simply set again.
        for (int i = 0; i < 5; i++)
        {
            Global.stageUnloacked[i] = true;
        }

        PlayfabManager.GetInstance ().SetStageData ();
        Global.SaveStage ();


        //update stage panel
        StageMenu.BroadcastMessage ("UpdateDisplay");

    }



    void OnApplicationPause (bool pauseStatus)
    {
        if ( Application.isEditor )
            return;

        // Check the pauseStatus to see if we are in the foreground
        // or background
        if (!pauseStatus)
        {
            //app resume
            if (FB.IsInitialized)
            {
				// Records an app launch with Facebook each time the app returns to the foreground.
				FBAppEvents.LaunchEvent();
            } else
            {
                //Handle FB.Init
                FBConnect.Init ();
            }
        }
    }


    /// <summary>
    /// When the player is logged in, this opens the invite window. Otherwise it disables the button
    /// so repeated taps cannot stack login prompts, and hands the result to
    /// FBConnect.OnLoginComplete.
    /// </summary>
    public void OnLoginClick ()
    {

        SoundManager.instance.PlayButtonSound ();



        if (FB.IsLoggedIn)
        {
            InitviteFriends ();


        }
        else
        {
            LoginButton.interactable = false;

            FBLogin.PromptForLogin (FBConnect.OnLoginComplete);

            AnalyticsManager.LogEvent ("Social", "Facebook_Login_Click", 0);
			
			
        }


    }

    public void InitviteFriends ()
    {
        friendsWindow.SetActive (true);
    }



    /// <summary>
    /// Consumes one unit of the given item instance. Coins are added only in the success callback,
    /// both to the locally saved Global.coins and to PlayFab through AddCoins. On error nothing is
    /// credited and the item stays in the inventory.
    /// </summary>
    public void ConsumeItem (ItemInstance item, int coins)
    {
        var request = new ConsumeItemRequest
        {
            ItemInstanceId = item.ItemInstanceId,
            ConsumeCount = 1
        };
        PlayFabClientAPI.ConsumeItem (request, result =>
        {
            Global.coins += coins;
            Global.SaveData ();
            PlayfabManager.GetInstance ().AddCoins (coins);

            PopupPanel.Instance ().SetPopup ("Purchase Complete " + item.DisplayName);

            Debug.Log ("Successfully updated user data");
        }, error =>
        {
            Debug.Log ("Got error setting user data Ancestor to Arthur");
            Debug.Log (error.ErrorDetails);
        }, null);
    }



    /// <summary>
    /// Each coin pack button starts a purchase for its catalog id and logs an analytics event.
    /// </summary>
    public void BuyCoinpack1 ()
    {
        StartPurchase ("coinpack_1");

        AnalyticsManager.LogEvent ("IAP_Facebook", "IAP_CoinsPack_1", 0);
    }


    public void BuyCoinpack2 ()
    {
        StartPurchase ("coinpack_2");
        AnalyticsManager.LogEvent ("IAP_Facebook", "IAP_CoinsPack_1", 0);
    }

    public void BuyCoinpack3 ()
    {
        StartPurchase ("coinpack_3");
        AnalyticsManager.LogEvent ("IAP_Facebook", "IAP_CoinsPack_1", 0);
    }

    public void BuyCoinpack4 ()
    {
        StartPurchase ("coinpack_4");
        AnalyticsManager.LogEvent ("IAP_Facebook", "IAP_CoinsPack_1", 0);
    }

    /// <summary>
    /// Takes the catalog item id directly, for example "unlock_stage3", and uses it both as the
    /// purchase id and as the analytics label.
    /// </summary>
    public void BuyStageUnlock (string stageunlock)
    {
        StartPurchase (stageunlock);

        AnalyticsManager.LogEvent ("IAP_Facebook", stageunlock, 0);
    }




    /// <summary>
    /// Creates a PlayFab order for one unit of itemId in catalog "IAP1_0". The resulting order id
    /// then drives the Facebook payment. The loading indicator is hidden on both success and error.
    /// </summary>
    void StartPurchase (string itemId)
    {
        purchaseLoading.SetActive (true);


        List<ItemPurchaseRequest> itemPurchases = new List<ItemPurchaseRequest> ();
        itemPurchases.Add (new ItemPurchaseRequest
        {
            ItemId = itemId,
            Quantity = 1,
            Annotation = "buying " + itemId
        });

        var request = new StartPurchaseRequest
        {
            CatalogVersion = "IAP1_0",
			StoreId = "Emotstore",
            Items = itemPurchases
        };
        PlayFabClientAPI.StartPurchase (request, result =>
        {
            Debug.Log ("Start purcahse :");
            Debug.Log (result.ToString ());
            Debug.Log ("OrderId " + result.OrderId);
            Debug.Log ("content " + result.Contents);

            // Passing the PlayFab order id as the Facebook request id is what links the two
            // payments.
            facebookPay( result.OrderId,itemId );

            purchaseLoading.SetActive (false);
        }, error =>
        {
            Debug.Log ("Got error retrieving");
            Debug.Log (error.ErrorMessage);
            purchaseLoading.SetActive (false);
        }, null);
    }





	/// <summary>
	/// Opens the Facebook Canvas payment dialog for the item's product URL with quantity 1. When
	/// the result carries a payment_id, that id is reported to PlayFab as the Facebook transaction.
	/// Without one, the order is only logged and stays unpaid.
	/// </summary>
	void facebookPay(string orderId,string itemId){
		
        string productUrl = "https://YOUR_TITLE_ID.playfabapi.com/OpenGraphProduct/YOUR_TITLE_ID/emotstore/IAP1_0/"+itemId;

		FB.Canvas.Pay (productUrl,
			"purchaseitem",
			1,
			null,
			null,
			orderId,
			null, 
			null,
			(IPayResult result) => {

				Debug.Log("PayCallback");

				if (result.Error != null) {
					Debug.LogError(result.Error);
				}
				else {
					Debug.Log(result.RawResult);

					object paymentid;
					// ResultDictionary values are objects, so the id is read with ToString before
					// it is used.
					if (result.ResultDictionary.TryGetValue("payment_id", out paymentid)) {

						string payid = paymentid.ToString();
					
						Debug.Log("Payment complete");
						Debug.Log("Payment id:" + payid);

						var payrequest = new PayForPurchaseRequest
						{
							OrderId = orderId,
							Currency = "RM",
							ProviderName = "Facebook",
							ProviderTransactionId = payid
						};
						PayForPurchase(payrequest);
					}
					else {
						Debug.Log("Payment error");
					}
				}
		});
    }
    /// <summary>
    /// After PlayFab accepts the payment, the order id is added to the pending list and saved
    /// before confirmation starts. This keeps the order on record even if confirmation never
    /// succeeds in this session.
    /// </summary>
    void PayForPurchase (PayForPurchaseRequest request)
    {
        PlayFabClientAPI.PayForPurchase (request, result =>
        {
            Debug.Log ("PayForPurchase  :");
            Debug.Log ("OrderId " + result.OrderId);

            if (playfabOrdersIds == null)
            {
                playfabOrdersIds = new PlayfabOrderIds ();
                playfabOrdersIds.orderIds = new List<string> ();

            }

			justpay = true;

            playfabOrdersIds.orderIds.Add (result.OrderId);
            UpdateOrderId ();

            // The polling runs on this component, so it stops if this GameObject is disabled or
            // destroyed.
            StartCoroutine (ConfirmPurchase (result.OrderId));


        }, error =>
        {
            Debug.Log ("Got error retrieving");
            Debug.Log (error.ErrorMessage);
        }, null);
    }

    /// <summary>
    /// Sends a single confirmation with no retry, and does the same work as one pass of
    /// ConfirmPurchase. It expects playfabOrdersIds to exist already, because its success callback
    /// removes the id from that list.
    /// </summary>
    void ConfirmPurchaseSingle (string oID)
    {
        var request = new ConfirmPurchaseRequest
        {
            OrderId = oID
        };

        PlayFabClientAPI.ConfirmPurchase (request, result =>
        {
            Debug.Log ("ConfirmPurchase  :");
            Debug.Log ("OrderId " + result.OrderId);

            playfabOrdersIds.orderIds.Remove (result.OrderId);
            UpdateOrderId ();

            PlayfabManager.GetInstance ().GetUserInventory ();

        }, error =>
        {

            if( justpay )
            {
                justpay = false;
                PopupPanel.Instance ().SetPopup (" Depends on your payment method purchase may take some more time, you will get notifed when it is done");
            }

            Debug.Log ("Got error retrieving"+error.HttpCode);
            Debug.Log (error.ErrorMessage);
        }, null);
    }


    /// <summary>
    /// Sends a confirm request, then waits, until a success callback sets confirmComple. Requests
    /// do not wait for their response, and the flag is read only after each wait, so there is
    /// always one more wait after success. Waits grow 60, 120, 240, 480, 960, 1920 seconds, then
    /// stay at 3600.
    /// </summary>
    IEnumerator ConfirmPurchase (string oID)
    {
        bool confirmComple = false;
        float waitTime = 30;


        while (!confirmComple)
        {
            var request = new ConfirmPurchaseRequest
            {
                OrderId = oID
            };

            PlayFabClientAPI.ConfirmPurchase (request, result =>
            {
                Debug.Log ("ConfirmPurchase  :");
                Debug.Log ("OrderId " + result.OrderId);

                // Removing the id and saving the list marks the order as done. GetUserInventory
                // then refreshes the inventory that holds the delivered item.
                playfabOrdersIds.orderIds.Remove (result.OrderId);
                UpdateOrderId ();

                PlayfabManager.GetInstance ().GetUserInventory ();

                // The lambda captures this local variable, so setting it here ends the while loop
                // at its next check.
                confirmComple = true;


            }, error =>
            {

                if( justpay )
                {
                    justpay = false;
                    PopupPanel.Instance ().SetPopup (" Depends on your payment method purchase may take some more time, you will get notifed when it is done");
                }

                Debug.Log ("Got error retrieving" + error.HttpCode);
                Debug.Log (error.ErrorMessage);
            }, null);



            // Doubling happens before the wait, so the first wait is 60 seconds and not 30. For
            // example, 1920 * 2 = 3840 is capped to 3600.
            waitTime *= 2;
            if (waitTime > 3600)
            {
                waitTime = 3600;
            }

            yield return new WaitForSeconds (waitTime);

        }




    }

    /// <summary>
    /// Writes the whole pending list as JSON under the "OrderIds" user-data key, replacing any
    /// earlier value.
    /// </summary>
    public void UpdateOrderId ()
    {

        var request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string>
            {
                {"OrderIds", JsonUtility.ToJson (playfabOrdersIds)}
            }
        };

        PlayFabClientAPI.UpdateUserData (request, result =>
        {
            Debug.Log ("Successfully updated oderid");
        }, error =>
        {
            Debug.Log ("Got error updateing oderid");
            Debug.Log (error.ErrorDetails);
        }, null);
    }


    /// <summary>
    /// If publish permission is missing, the player is prompted, and the post happens only when the
    /// permission is granted afterwards.
    /// </summary>
    public void OnShare ()
    {
        if (FBLogin.HavePublishActions)
        {
            PostScreenshot();
        }
        else
        {

            FBLogin.PromptForPublish(() =>
			{
				if (FBLogin.HavePublishActions)
				{
					PostScreenshot();
				}
			});


        }
    }



    void Callback (IGraphResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError (result.Error);
        } else
        {
            Debug.Log (" upload photo");
        }
    }



    /// <summary>
    /// The analytics event is logged on every call, even when a capture is already running and no
    /// new one starts.
    /// </summary>
    public void PostScreenshot ()
    {
        if (!posting)
        {
            posting = true;
            StartCoroutine (Screenshot ());
        }
		AnalyticsManager.LogEvent("Social", "AskFriend", 0);
    }

    /// <summary>
    /// Waiting for the end of the frame lets ReadPixels copy a fully rendered frame. The capture is
    /// full-screen RGB24, and Apply uploads it so the RawImage can show it. The game stays paused
    /// until the share panel is closed or used.
    /// </summary>
    IEnumerator Screenshot ()
    {
        yield return new WaitForEndOfFrame ();

        Destroy (screenShot);
             screenShot = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
        screenShot.Apply ();

        shareImage.texture = screenShot;

        GameMnager.instance.PauseGame (); 


        sharePanel.SetActive (true);

        posting = false;
    }



    /// <summary>
    /// Encodes the last capture as PNG and posts it with the typed message to the player's photos.
    /// It does nothing when no capture exists. The panel closes and the game resumes without
    /// waiting for the upload, whose result only Callback logs.
    /// </summary>
    public void OnsharewithFriends ()
    {

		if(screenShot != null) {

			byte[] pngBytes = screenShot.EncodeToPNG();

			WWWForm wwwForm = new WWWForm();

            wwwForm.AddBinaryData ("image", pngBytes, "wordswithemoji.png");
            wwwForm.AddField ("message", shareMessage.text);

            FB.API ("me/photos", HttpMethod.POST, Callback, wwwForm);

            sharePanel.SetActive (false);

            GameMnager.instance.ResumeGame ();
        }
    }

    /// <summary>
    /// Closing without sharing also resumes the game that Screenshot paused.
    /// </summary>
    public void OnShareClose ()
    {
        sharePanel.SetActive (false);

        GameMnager.instance.ResumeGame ();
    }











}
