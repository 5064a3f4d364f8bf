/*
 * Sets up Unity IAP with a fixed catalogue of consumable products, starts purchases from public
 * Buy methods, and applies each completed purchase by writing rewards into PlayerPrefs. Start
 * initializes the store once, and OnInitialized then keeps the controller and extension provider
 * in static fields that every later call and every other Purchaser instance reads. Buy methods all
 * go through BuyProductID, which asks the store to purchase only after both statics are set. The
 * store answers asynchronously through ProcessPurchase on success or OnPurchaseFailed otherwise.
 * ProcessPurchase matches the product ID to decide which coins, unlock flags and car keys to
 * write.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Purchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Static, so one store connection is shared by every Purchaser and outlives the instance that
	/// created it; it stays null until OnInitialized runs, and IsInitialized tests it.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	/// <summary>
	/// Product IDs registered with the store and matched again in ProcessPurchase, so changing one
	/// here changes both the registration and the matching.
	/// </summary>
	public static string kProductIDCar1Consumable = "01pack_hatchback";
    public static string kProductIDCar2Consumable = "02pack_sedan";
    public static string kProductIDCar3Consumable = "03pack_muv";
    public static string kProductIDCar4Consumable = "04pack_deputy";
    public static string kProductIDCar5Consumable = "05pack_suv";
    public static string kProductIDCar6Consumable = "06pack_unlock_all";
    public static string kProductIDCar7Consumable = "specialoffer_crimecity";
    public static string kProductIDCar8Consumable = "unlock_game";
    public static string kProductIDCar9Consumable = "remove_ads";

    public static string kProductIDCar10Consumable = "06pack_supreme";
    
    public static string kProductIDCar11Consumable = "unlocklevels_crimecity";
    public static string kProductIDCar12Consumable = "unlocklevels_training";

    /// <summary>
    /// Store-specific IDs paired with the product IDs in InitializePurchasing; each holds the same
    /// text as its kProductID counterpart.
    /// </summary>
    private static string kProductNameCar1Consumable = "01pack_hatchback";
    private static string kProductNameCar2Consumable = "02pack_sedan";
    private static string kProductNameCar3Consumable = "03pack_muv";
    private static string kProductNameCar4Consumable = "04pack_deputy";
    private static string kProductNameCar5Consumable = "05pack_suv";
    private static string kProductNameCar6Consumable = "06pack_unlock_all";
    private static string kProductNameCar7Consumable = "specialoffer_crimecity";
    private static string kProductNameCar8Consumable = "unlock_game";
    private static string kProductNameCar9Consumable = "remove_ads";
    private static string kProductNameCar10Consumable = "06pack_supreme";
    private static string kProductNameCar11Consumable = "unlocklevels_crimecity";
    private static string kProductNameCar12Consumable = "unlocklevels_training";

    /// <summary>
    /// Holds only the coin total just computed in ProcessPurchase; the lasting total is kept under
    /// the Tcoins PlayerPrefs key.
    /// </summary>
    private int totalCash;
    /// <summary>
    /// Button hidden after a successful restore; it may be left unassigned, because the restore
    /// callback checks it for null.
    /// </summary>
    public GameObject restoreBtnObj;
    public GameObject toHideMenu;



	private void Start()
	{
		
		// Checks the static controller, so a Purchaser created after the store is up does not
		// initialize again; if an earlier attempt failed, the field is still null and this tries
		// again.
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
	}

	public void InitializePurchasing()
	{
		// Returns early once both statics are set, so repeated calls do nothing.
		if (IsInitialized())
		{
			return;
		}
		// Builds the catalogue with the standard purchasing module and no extra modules; every
		// product below is registered as Consumable, so the same ID can be bought repeatedly.
		ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance(), new IPurchasingModule[0]);
		// Each AddProduct maps a product ID to its store-specific ID under the GooglePlay store
		// key; ProcessPurchase can only receive IDs registered here.
		configurationBuilder.AddProduct(kProductIDCar1Consumable, ProductType.Consumable, new IDs
		{
			{kProductNameCar1Consumable, "GooglePlay"}
		});
		configurationBuilder.AddProduct(kProductIDCar2Consumable, ProductType.Consumable, new IDs
		{
			{kProductNameCar2Consumable, "GooglePlay"}
		});
		configurationBuilder.AddProduct(kProductIDCar3Consumable, ProductType.Consumable, new IDs
		{
			{kProductNameCar3Consumable, "GooglePlay"}
		});
		configurationBuilder.AddProduct(kProductIDCar4Consumable, ProductType.Consumable, new IDs
		{
			{kProductNameCar4Consumable, "GooglePlay"}
		});
		configurationBuilder.AddProduct(kProductIDCar5Consumable, ProductType.Consumable, new IDs
		{
			{kProductNameCar5Consumable, "GooglePlay"}
		});
		configurationBuilder.AddProduct(kProductIDCar6Consumable, ProductType.Consumable, new IDs
		{
			{kProductNameCar6Consumable, "GooglePlay"}
		});
        configurationBuilder.AddProduct(kProductIDCar7Consumable, ProductType.Consumable, new IDs
		{
			{kProductNameCar7Consumable, "GooglePlay"}
		});
        configurationBuilder.AddProduct(kProductIDCar8Consumable, ProductType.Consumable, new IDs
		{
			{kProductNameCar8Consumable, "GooglePlay"}
		});
        configurationBuilder.AddProduct(kProductIDCar9Consumable, ProductType.Consumable, new IDs
		{
			{kProductNameCar9Consumable, "GooglePlay"}
		});
        configurationBuilder.AddProduct(kProductIDCar10Consumable, ProductType.Consumable, new IDs
		{
			{kProductNameCar10Consumable, "GooglePlay"}
		});
        configurationBuilder.AddProduct(kProductIDCar11Consumable, ProductType.Consumable, new IDs
		{
			{kProductNameCar11Consumable, "GooglePlay"}
		});
        configurationBuilder.AddProduct(kProductIDCar12Consumable, ProductType.Consumable, new IDs
		{
			{kProductNameCar12Consumable, "GooglePlay"}
		});
		// Starts asynchronous initialization; the result arrives later through OnInitialized or
		// OnInitializeFailed, and until then BuyProductID refuses every purchase.
		UnityPurchasing.Initialize(this, configurationBuilder);
	}

	private bool IsInitialized()
	{
		// Both references are needed: the controller for purchases and the extension provider for
		// RestorePurchases.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyConsumable()
	{
	}

	public void BuyNonConsumable()
	{
	}

	public void BuySubscription()
	{
	}

	public void RemoveAds()
	{
	}

	/// <summary>
	/// Each Buy method only forwards one product ID constant to BuyProductID, so the constant
	/// passed alone decides what is bought.
	/// </summary>
	public void BuyCarPack1()
	{
		BuyProductID(kProductIDCar1Consumable);
	}

	public void BuyCarPack2()
	{
		BuyProductID(kProductIDCar2Consumable);
	}

	public void BuyICarPack3()
	{
		BuyProductID(kProductIDCar3Consumable);
	}

	public void BuyICarPack4()
	{
		BuyProductID(kProductIDCar4Consumable);
	}

	public void BuyICarPack5()
	{
		BuyProductID(kProductIDCar5Consumable);
	}

	/// <summary>
	/// This method passes the Car10 ID, while BuyICarPack6UnlockAllCars passes the Car6 ID.
	/// </summary>
	public void BuyICarPack6()
	{
		BuyProductID(kProductIDCar10Consumable);
	}

	public void BuyICarPack6UnlockAllCars()
	{
		BuyProductID(kProductIDCar6Consumable);
	}

    public void BuyICarPack7SpecailOffer()
	{
		BuyProductID(kProductIDCar7Consumable);
	}

    public void BuyUnlockFullGame8()
	{
		BuyProductID(kProductIDCar8Consumable);
	}

    public void BuyRemoveAds9()
	{
		BuyProductID(kProductIDCar9Consumable);
	}

    public void BuyUnlockAllPoliceLevel11()
	{
		BuyProductID(kProductIDCar11Consumable);
	}

    public void BuyUnlockAllTrainingLevel12()
	{
		BuyProductID(kProductIDCar12Consumable);
	}

	private void BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			// WithID gives null for an ID that is not in the catalogue, which the next check
			// handles along with products the store marks unavailable.
			Product product = m_StoreController.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				Debug.Log($"Purchasing product asychronously: '{product.definition.id}'");
				// The purchase runs asynchronously; nothing is granted here, and rewards are
				// written only when the store calls ProcessPurchase.
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			// Restore is attempted only on iOS and macOS players, through the Apple extension;
			// every other platform falls to the last branch and just logs.
			Debug.Log("RestorePurchases started ...");
			IAppleExtensions extension = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// The callback only reports whether the restore request succeeded; on true it hides
			// the restore button if one is assigned.
			extension.RestoreTransactions(delegate(bool result)
			{
				if(result && restoreBtnObj != null)
				{
					restoreBtnObj.SetActive(false);
				}

				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		// Storing these two references is what makes IsInitialized true and lets BuyProductID and
		// RestorePurchases proceed.
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Nothing is stored on failure, so the statics stay null and the next Purchaser to run
		// Start tries again.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Called by the store for each completed purchase; the product ID is compared ordinally
	/// against each constant in turn, and the first match decides the rewards.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (string.Equals(args.purchasedProduct.definition.id, kProductIDCar1Consumable, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");

			// Every recognized branch sets this static MainMenu flag.
			MainMenu.isPurchasedOrEarned = true;

			// GetInt gives 0 for a missing key, so a first purchase starts from 0; for example, a
			// stored 2500 becomes 12500 and is written back on the next line.
			totalCash = PlayerPrefs.GetInt("Tcoins") + 10000;
            
			PlayerPrefs.SetInt("Tcoins",totalCash);

			// The coin packs set isPurchased to 1; the unlock, offer and ad branches below do not
			// write this key.
			PlayerPrefs.SetInt("isPurchased",1);

			// Progress is reported only for a signed-in local user, and the result callback is
			// empty, so a failed report changes nothing.
			if(Social.localUser.authenticated)
			{
				// Report progress
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID",100,(bool success) => 
				{
				});
			}

		}
		else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCar2Consumable, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");

			MainMenu.isPurchasedOrEarned = true;

			// Same steps as the first pack with 35000 coins; packs 3, 4, 5 and the Car10 pack add
			// 60000, 95000, 150000 and 500000 in the same way.
			totalCash = PlayerPrefs.GetInt("Tcoins") + 35000;
            
			PlayerPrefs.SetInt("Tcoins",totalCash);

			PlayerPrefs.SetInt("isPurchased",1);

			if(Social.localUser.authenticated)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID",100,(bool success) => 
				{
				});
			}
            
		}
		else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCar3Consumable, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");

			MainMenu.isPurchasedOrEarned = true;

			totalCash = PlayerPrefs.GetInt("Tcoins") + 60000;
            
			PlayerPrefs.SetInt("Tcoins",totalCash);

			PlayerPrefs.SetInt("isPurchased",1);

			if(Social.localUser.authenticated)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID",100,(bool success) => 
				{
				});
			}

		}
		else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCar4Consumable, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");

			MainMenu.isPurchasedOrEarned = true;

			totalCash = PlayerPrefs.GetInt("Tcoins") + 95000;
            
			PlayerPrefs.SetInt("Tcoins",totalCash);

			PlayerPrefs.SetInt("isPurchased",1);

			if(Social.localUser.authenticated)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID",100,(bool success) => 
				{
				});
			}
		}
		else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCar5Consumable, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");

			MainMenu.isPurchasedOrEarned = true;

			totalCash = PlayerPrefs.GetInt("Tcoins") + 150000;
            
			PlayerPrefs.SetInt("Tcoins",totalCash);

			PlayerPrefs.SetInt("isPurchased",1);

			if(Social.localUser.authenticated)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID",100,(bool success) => 
				{
				});
			}

		}
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCar10Consumable, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");

			MainMenu.isPurchasedOrEarned = true;

			totalCash = PlayerPrefs.GetInt("Tcoins") + 500000;
            
			PlayerPrefs.SetInt("Tcoins",totalCash);

			PlayerPrefs.SetInt("isPurchased",1);

			if(Social.localUser.authenticated)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID",100,(bool success) => 
				{
				});
			}
		}
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCar6Consumable, StringComparison.Ordinal)) {
			
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");

			MainMenu.isPurchasedOrEarned = true;

			// Writes 3 under Car0 to Car4 and sets UnlockAll to 1; this branch grants no coins.
			PlayerPrefs.SetInt("Car0",3);
            PlayerPrefs.SetInt("Car1",3);
            PlayerPrefs.SetInt("Car2",3);
            PlayerPrefs.SetInt("Car3",3);
            PlayerPrefs.SetInt("Car4",3);

            PlayerPrefs.SetInt("UnlockAll",1);

			if(Social.localUser.authenticated)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID",100,(bool success) => 
				{
				});
			}
            
		}
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCar7Consumable, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");

			MainMenu.isPurchasedOrEarned = true;

			// The special offer mixes rewards: 5000 coins, RemoveAds 1, Car1 set to 3 and Spacial
			// 1.
			totalCash = PlayerPrefs.GetInt("Tcoins") + 5000;
            
			PlayerPrefs.SetInt("Tcoins",totalCash);

			PlayerPrefs.SetInt("RemoveAds",1);

            PlayerPrefs.SetInt("Car1",3);

			PlayerPrefs.SetInt("Spacial",1);

			if(Social.localUser.authenticated)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID",100,(bool success) => 
				{
				});
			}
            
		}
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCar8Consumable, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");

			MainMenu.isPurchasedOrEarned = true;

			// The full-game unlock writes 2 to RemoveAds, Spacial, UnlockAll and both level unlock
			// keys, where the other branches that touch these keys write 1, and it sets the car
			// keys up to Car7.
			PlayerPrefs.SetInt("RemoveAds",2);

			PlayerPrefs.SetInt("Car0",3);
            PlayerPrefs.SetInt("Car1",3);
            PlayerPrefs.SetInt("Car2",3);
            PlayerPrefs.SetInt("Car3",3);
            PlayerPrefs.SetInt("Car4",3);
            PlayerPrefs.SetInt("Car5",3);
            PlayerPrefs.SetInt("Car6",3);
            PlayerPrefs.SetInt("Car7",3);

			PlayerPrefs.SetInt("Spacial",2);

			PlayerPrefs.SetInt("UnlockAll",2);
			PlayerPrefs.SetInt("UnlockAllPoliceLevel",2);
			PlayerPrefs.SetInt("UnlockAllTraingLevel",2);

			// Both arrival level keys get 21, the same value the police level unlock writes.
			PlayerPrefs.SetInt("ArrivalLevelNum",21);
            PlayerPrefs.SetInt("ArrivalLevelID",21);
			PlayerPrefs.SetInt("UnlockFullGame",1);

			if(Social.localUser.authenticated)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID",100,(bool success) => 
				{
				});
			}
		}
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCar9Consumable, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");

			MainMenu.isPurchasedOrEarned = true;

			// Only the ad flag changes here; the value 1 matches the one the special offer writes.
			PlayerPrefs.SetInt("RemoveAds",1);

			if(Social.localUser.authenticated)
			{
				// Report progress
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID",100,(bool success) => 
				{
				});
			}

		}
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCar11Consumable, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");

			MainMenu.isPurchasedOrEarned = true;

			// Sets the police level flag to 1 and both arrival level keys to 21, as the full-game
			// unlock also does for the arrival keys.
			PlayerPrefs.SetInt("UnlockAllPoliceLevel",1);
			PlayerPrefs.SetInt("ArrivalLevelNum",21);
			PlayerPrefs.SetInt("ArrivalLevelID",21);
            
			if(Social.localUser.authenticated)
			{
				// Report progress
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID",100,(bool success) => 
				{
				});
			}

		}
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCar12Consumable, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");

			MainMenu.isPurchasedOrEarned = true;

			// Only this key is written, spelled UnlockAllTraingLevel just as in the full-game
			// branch.
			PlayerPrefs.SetInt("UnlockAllTraingLevel",1);
            
			if(Social.localUser.authenticated)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID",100,(bool success) => 
				{
				});
			}

		}
		else
		{
			// An unknown ID grants nothing but still reaches the same return below.
			Debug.Log($"ProcessPurchase: FAIL. Unrecognized product: '{args.purchasedProduct.definition.id}'");
		}
		

		// Every path returns Complete, which tells Unity IAP the transaction is finished, so all
		// rewards have to be saved before this returns, as they are in PlayerPrefs above.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// Only logs the store-specific ID and the reason; no PlayerPrefs key or UI object is
		// changed after a failed purchase.
		Debug.Log($"OnPurchaseFailed: FAIL. Product: '{product.definition.storeSpecificId}', PurchaseFailureReason: {failureReason}");
	}
}
