/*
 * Runs the in-app store through Unity IAP: Awake registers every product in the default catalog
 * and starts initialization with this object as the listener. OnInitialized keeps the controller
 * and extensions, sets initialized and fills the four coin-pack price labels. Button handlers call
 * InitiatePurchase, which shows a loading object. ProcessPurchase hides it, grants the matching
 * reward (coins, ad removal or stage unlocks), plays a sound, logs analytics and returns Complete;
 * OnPurchaseFailed hides it and shows an error popup. Rewards go into the shared Global state, are
 * saved locally and are sent through PlayfabManager.
 */
using UnityEngine;

using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;  
using GameAnalyticsSDK;


public class StoreManager : MonoBehaviour,IStoreListener {

    public static StoreManager instance;
    /// <summary>
    /// Product IDs; they must match the catalog entries, because ProcessPurchase switches on the
    /// purchased product's definition id.
    /// </summary>
    public const string coinPack1 = "coins_pack1";
    public const string coinPack2 = "coins_pack2";
    public const string coinPack3 = "coins_pack3";
    public const string coinPack4 = "coins_pack4";
    /// <summary>
    /// The number in each stage ID is one-based, while UnlockStage takes a zero-based index:
    /// unlock_stage2 unlocks index 1.
    /// </summary>
    public const string unlockStage2 = "unlock_stage2";
	public const string unlockStage3 = "unlock_stage3";
	public const string unlockStage4 = "unlock_stage4";
    public const string unlockStage5 = "unlock_stage5";
    public const string unlockStage6 = "unlock_stage6";
    public const string unlockStage7 = "unlock_stage7";
    public const string unlockStage8 = "unlock_stage8";
    public const string unlockStage9 = "unlock_stage9";
    public const string unlockStage10 = "unlock_stage10";
    public const string unlockStage11 = "unlock_stage11";
    public const string unlockStage12 = "unlock_stage12";

    public const string no_ads = "no_ads";
    public const string special_unlock = "special_unlock_stage2to5";
    public Text coinPack1PriceText;
    public Text coinPack2PriceText;
    public Text coinPack3PriceText;
    public Text coinPack4PriceText;

    public GameObject StageMenu;
    
    public bool initialized;
    ProductCatalog catalog;
    protected IStoreController controller;

    // The store-specific Purchasing subsystems.
    public IExtensionProvider extensions;

    void Awake()
    {
        // Assigned unconditionally, so the last StoreManager to wake becomes the shared instance.
        instance=this;
        
        catalog = ProductCatalog.LoadDefaultCatalog();
        
        StandardPurchasingModule module = StandardPurchasingModule.Instance();
        // StandardUser only affects the fake store used in the editor, making it show a simple
        // buy-or-cancel dialog.
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
        foreach (ProductCatalogItem item in catalog.allProducts)
        {
            // Products with store-specific IDs are registered with their per-store mapping; all
            // others use the catalog id on every store.
            if (item.allStoreIDs.Count > 0)
            {
                var ids = new IDs();
                foreach (var storeID in item.allStoreIDs)
                {
                    ids.Add(storeID.id, storeID.store);
                }
                builder.AddProduct(item.id, item.type, ids);
            }
            else
            {
                builder.AddProduct(item.id, item.type);
            }
        }
        // Initialization is asynchronous; the result arrives in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

        
    }
    public IStoreController StoreController
    {
        // Returns the active Store Controller 
        get
        {
            return controller;
        }
    }

    public IExtensionProvider ExtensionProvider
    {
        // Returns the active extension provider
        get
        {
            return extensions;
        }
    }

    /// <summary>
    /// Linear search of the loaded catalog, so it answers even before the store has initialized.
    /// </summary>
    public bool HasProductInCatalog(string productID)
    {
        foreach (ProductCatalogItem item in catalog.allProducts)
        {
            if (item.id == productID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns null until OnInitialized has stored the controller.
    /// </summary>
    public Product GetProduct(string productID)
    {
        if (controller != null)
        {
            return controller.products.WithID(productID);
        }
        return null;
    }

    public void InitiatePurchase(string productID)
    {
		// Needs an initialized controller; the loading object shown next stays visible until
		// ProcessPurchase or OnPurchaseFailed hides it.
		controller.InitiatePurchase(productID);
		FBManager.instance.purchaseLoading.SetActive (true);
    }


    #region IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {

        this.controller = controller;
        this.extensions = extensions;
        initialized = true;

        // Only the four coin packs have price labels, and other catalog IDs pass through the
        // switch untouched. Prices come from the store's localized metadata, so they show in the
        // player's currency.
        foreach (ProductCatalogItem item in catalog.allProducts)
        {
				switch (item.id) {
				case coinPack1:
					coinPack1PriceText.text = GetProduct (item.id).metadata.localizedPriceString;
				// Logs the currency code and the price in hundredths: a localizedPrice of 0.99
				// prints 99.
				Debug.Log(GetProduct (item.id).metadata.isoCurrencyCode +"  price   "+ (int)(GetProduct (item.id).metadata.localizedPrice * 100));
					break;
				case coinPack2:
					coinPack2PriceText.text = GetProduct(item.id).metadata.localizedPriceString;
					break;
				case coinPack3:
					coinPack3PriceText.text = GetProduct(item.id).metadata.localizedPriceString;
					break;
				case coinPack4:
					coinPack4PriceText.text = GetProduct(item.id).metadata.localizedPriceString;
					break;
				
				}
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("Purchasing failed to initialize.");
    }

    /// <summary>
    /// Takes a zero-based stage index; the popup shows stage+1, so index 1 reads Stage 2, and the
    /// icon and name are looked up at the same index. The unlock flag is then pushed to
    /// PlayfabManager and saved locally. UpdateDisplay is broadcast down the StageMenu hierarchy so
    /// its children refresh.
    /// </summary>
    void UnlockStage(int stage)
	{
		PopupWithImage.instance.setPopUpOk("Wooohhooo!"," Stage "+(stage+1),
			MenuManager.instance.stageIcons[stage],Global.stageNames[stage],"  is unlocked!",()=>{ 
				MenuManager.instance.ChangeState(GameState.MainMenu);
				MenuManager.instance.stageMenu.SetActive(true);},80,"Cool",false);

        Global.stageUnloacked[stage] = true;
        PlayfabManager.GetInstance().SetStageData();
        Global.SaveStage();
		StageMenu.BroadcastMessage ("UpdateDisplay");
		AnalyticsManager.LogEvent ("Stage_unlocked","stage_iap",stage);
		}

	void SpecialUnlock()
	{
		PopupWithImage.instance.setPopUpOk("Wooohhooo!","All stages"
			,MenuManager.instance.spacialUnlockSprite,"are unlocked!","  ",()=>{ 
				MenuManager.instance.ChangeState(GameState.MainMenu);
				MenuManager.instance.stageMenu.SetActive(true);},80,"Cool",false);

		// Marks every stage from index 0 to MAX_STAGES-1, then sets allStageUnlocked to 1 before
		// saving.
		for(int i=0;i<Global.MAX_STAGES;i++)
		{
			Global.stageUnloacked[i] = true;
		}
        PlayfabManager.GetInstance().SetStageData();
        Global.allStageUnlocked = 1;
		Global.SaveStage();
		StageMenu.BroadcastMessage ("UpdateDisplay");
		AnalyticsManager.LogEvent ("Special_unlock","unlock_all",Global.MAX_STAGES);
	}

	/// <summary>
	/// Persists the no-ads flag, then removes the current banner and its close button.
	/// </summary>
	void RemoveAds()
	{
		Global.noAds = true;
		Global.SaveAds ();
		AdsManager.instance.closeButton.SetActive (false);
		AdsManager.instance.DestroyBanner ();
	}
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
		// Hides the loading indicator shown by InitiatePurchase before any reward is granted.
		FBManager.instance.purchaseLoading.SetActive (false);
        {
			string product = e.purchasedProduct.definition.id;
			switch (product) {
			case StoreManager.coinPack1:
                AddCoins(500);
                break;
			case StoreManager.coinPack2:
                AddCoins(1050);
                break;
			case StoreManager.coinPack3:
                AddCoins(2200);
                break;
			// The largest pack also removes ads, but without the Remove Ads confirmation popup.
			case StoreManager.coinPack4:
                AddCoins(10000);
                RemoveAds();
                break;
			case StoreManager.no_ads:
                RemoveAds();
				PopupYesNo.instance.setPopUpOk ("Purchase Complete!"," You have successfully purchased Remove Ads",()=>{},200,"Cool",false);
                break;
			case StoreManager.unlockStage2:
                UnlockStage(1);
                break;
			case StoreManager.unlockStage3:
				UnlockStage (2);
				break;
			case StoreManager.unlockStage4:
				UnlockStage (3);
				break;
			case StoreManager.unlockStage5:
				UnlockStage (4);
				break;
			case StoreManager.unlockStage6:
				UnlockStage (5);
				break;
			case StoreManager.unlockStage7:
				UnlockStage (6);
				break;
			case StoreManager.unlockStage8:
				UnlockStage (7);
				break;
			case StoreManager.unlockStage9:
				UnlockStage (8);
				break;
			case StoreManager.unlockStage10:
				UnlockStage (9);
				break;
			case StoreManager.unlockStage11:
				UnlockStage (10);
				break;
			case StoreManager.unlockStage12:
				UnlockStage (11);
				break;
			case StoreManager.special_unlock:
                SpecialUnlock();
                break;
            }
        }
		// A product ID with no matching case grants nothing, but still plays this sound, is logged
		// and is completed.
		SoundManager.instance.PlayClip(SoundManager.instance.transactionCompleteClip,false);
		// The price is cast to int for the business event, dropping the fractional part, so 0.99
		// becomes 0.
		GameAnalytics.NewBusinessEventGooglePlay(e.purchasedProduct.metadata.isoCurrencyCode,(int)e.purchasedProduct.metadata.localizedPrice,"IAP",e.purchasedProduct.definition.id,"Game Store",e.purchasedProduct.receipt,null);
		AnalyticsManager.LogEvent ("IAPComplete",e.purchasedProduct.definition.id,1);
        // Complete tells Unity IAP the purchase is finished, so it is not delivered again on the
        // next launch.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
		FBManager.instance.purchaseLoading.SetActive (false);
		// The pause state is saved before PauseGame and restored by the popup's OK callback, so a
		// purchase that fails while the game is already paused leaves it paused.
		bool isPaused = GameMnager.instance.isPaused;
		GameMnager.instance.PauseGame ();
		PopupYesNo.instance.setPopUpOk ("Transaction Failed!","Sorry, your Transaction did not complete! Please check your settings and try again.",()=>{ GameMnager.instance.isPaused = isPaused;},200,"Ok",false);
		SoundManager.instance.PlayClip(SoundManager.instance.transactionFailClip,false);
    }


    #endregion

    #region rewards
    void AddCoins(int coins)
    {
        // The header's coin display refreshes only when the popup's callback runs, after the
        // player closes it.
        Global.coins += coins;
        Global.SaveData();
		PopupCoins.instance.setPopUpOk("Purchase Complete!"," You have successfully purchased "
			,coins,5,()=>{Header.instace.UpdateCoins();},100,"Cool");
		PlayfabManager.GetInstance().AddCoins(coins);
    }
    #endregion


    #region Button Functions

	public void PurchaseNoADs()
	{
		// Without an initialized store the controller is null, so the purchase is refused with a
		// network popup and the failure sound.
		if (!initialized) {
			GenaricPopup.instance.setPopUp("Network Failure","Unable to connect to the network. Please check your network settings and login credentials and try again.");
			SoundManager.instance.PlayClip(SoundManager.instance.transactionFailClip,false);
			return;
		}
		InitiatePurchase(StoreManager.no_ads);
		AppsFlyer.trackEvent("IAP","IAP_RemoveAds");
	}

	public void PurchaseCoinpack1()
	{
		InitiatePurchase(coinPack1);
	AnalyticsManager.LogEvent("IAP","IAP_CoinsPack_1",1);
    }

	public void PurchaseCoinpack2()
	{
		InitiatePurchase(coinPack2);
	AnalyticsManager.LogEvent("IAP","IAP_CoinsPack_2",2);
    }

	public void PurchaseCoinpack3()
	{
		InitiatePurchase(coinPack3);
	AnalyticsManager.LogEvent("IAP","IAP_CoinsPack_3",3);
    }
   
	public void PurchaseCoinpack4()
	{
		InitiatePurchase(coinPack4);
	AnalyticsManager.LogEvent("IAP","IAP_CoinsPack_4",10);
    }

    #endregion
}
