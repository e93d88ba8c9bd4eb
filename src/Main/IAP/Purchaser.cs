using UnityEngine;
using UnityEngine.Purchasing;
using System;

// The game's in-app store over Unity IAP: registers every product with its market ID, buys, and hands the result
// to PurchaseResult / PurchaseFailedResult (StoreManager and the store popups set these before a purchase).
// A purchase counts only when the store reports it with a receipt for a product of the game.
public class Purchaser : MonoBehaviour, IStoreListener
{
	// The order is the one the store code counts on: (IAPProduct)cashIndex for the gems, 7 + package index for the
	// battle-support packages, 14 + (buff index - 8) for the buff packages.
	public enum IAPProduct
	{
		GEM20,
		GEM100,
		GEM220,
		GEM480,
		GEM1300,
		GEM2800,
		PACKAGE_FAIRY_1,
		PACKAGE_BATTLESUPPORT_1,
		PACKAGE_BATTLESUPPORT_2,
		PACKAGE_BATTLESUPPORT_3,
		PACKAGE_BATTLESUPPORT_4,
		PACKAGE_EVENT_1,
		PACKAGE_FAIRY_2,
		PACKAGE_GOLD_1,
		PACKAGE_BUFF_1,
		PACKAGE_BUFF_2,
		PACKAGE_BUFF_3,
		PACKAGE_HEROSTAR_1,
		PACKAGE_HEROSTAR_2,
		PACKAGE_HEROSTAR_3,
		PACKAGE_HEROSTAR_4,
		PACKAGE_HEROSTAR_5,
		PACKAGE_HEROSTAR_MASTER,
		PACKAGE_ARTIFACT,
		NUMBER_OF_PRODUCTS
	}

	// A market's product IDs; the game's own ID of a product is GetPurchaseID.
	public abstract class IAPProductDesc
	{
		public abstract string GetMarketID(IAPProduct product);

		public static string GetPurchaseID(IAPProduct product)
		{
			return "heroassassin." + product.ToString().ToLowerInvariant();
		}
	}

	// Google Play: the market ID is the game's product ID.
	private class GooglePlayDesc : IAPProductDesc
	{
		public override string GetMarketID(IAPProduct product)
		{
			return GetPurchaseID(product);
		}
	}

	public delegate void PurchaseResultDelegator(IAPProduct product, bool succeed);
	public delegate void PurchaseFailedDelegator(IAPProduct product, PurchaseFailureReason failureReason);

	public PurchaseResultDelegator PurchaseResult;
	public PurchaseFailedDelegator PurchaseFailedResult;

	private static Purchaser _instance = null;

	public static Purchaser Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(Purchaser)) as Purchaser;

				if (_instance == null)
				{
					GameObject container = new GameObject("Purchaser");
					DontDestroyOnLoad(container);
					_instance = container.AddComponent<Purchaser>();
				}
				_instance.InitializePurchasing();
			}
			return _instance;
		}
	}

	private IStoreController m_StoreController;
	private IExtensionProvider m_StoreExtensionProvider;
	private bool m_bInitializing;

	private void Awake()
	{
		InitializePurchasing();
	}

	private static IAPProductDesc MarketDesc()
	{
#if UNITY_IOS
		return new IAPIOSDesc();
#else
		return new GooglePlayDesc();
#endif
	}

	public void InitializePurchasing()
	{
		if (IsInitialized() || m_bInitializing)
			return;
		m_bInitializing = true;
		IAPProductDesc desc = MarketDesc();
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		for (int i = 0; i < (int)IAPProduct.NUMBER_OF_PRODUCTS; i++)
		{
			IAPProduct product = (IAPProduct)i;
			string marketId;
			try
			{
				marketId = desc.GetMarketID(product);
			}
			catch (ArgumentException)
			{
				continue;
			}
			IDs ids = new IDs();
			ids.Add(marketId, GooglePlay.Name, AppleAppStore.Name);
			builder.AddProduct(IAPProductDesc.GetPurchaseID(product), ProductType.Consumable, ids);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyProduct(IAPProduct product)
	{
		if (!IsInitialized())
		{
			Debug.Log("Purchaser : BuyProduct FAIL. Not initialized.");
			Failed(product, PurchaseFailureReason.PurchasingUnavailable);
			return;
		}
		Product item = m_StoreController.products.WithID(IAPProductDesc.GetPurchaseID(product));
		if (item == null || !item.availableToPurchase)
		{
			Debug.Log("Purchaser : BuyProduct FAIL. Not purchasing product, either is not found or is not available for purchase");
			Failed(product, PurchaseFailureReason.ProductUnavailable);
			return;
		}
		Debug.Log(string.Format("Purchaser : Purchasing product asychronously: '{0}'", item.definition.id));
		m_StoreController.InitiatePurchase(item);
	}

	// The store's price text of the product ("" before the store answers).
	public string GetLocalizePrice(IAPProduct product)
	{
		if (!IsInitialized())
			return string.Empty;
		Product item = m_StoreController.products.WithID(IAPProductDesc.GetPurchaseID(product));
		if (item == null || item.metadata == null)
			return string.Empty;
		return item.metadata.localizedPriceString;
	}

	private static bool TryGetProduct(Product item, out IAPProduct product)
	{
		product = IAPProduct.NUMBER_OF_PRODUCTS;
		if (item == null || item.definition == null)
			return false;
		for (int i = 0; i < (int)IAPProduct.NUMBER_OF_PRODUCTS; i++)
		{
			if (IAPProductDesc.GetPurchaseID((IAPProduct)i) == item.definition.id)
			{
				product = (IAPProduct)i;
				return true;
			}
		}
		return false;
	}

	private void Failed(IAPProduct product, PurchaseFailureReason reason)
	{
		if (PurchaseFailedResult != null)
			PurchaseFailedResult(product, reason);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("Purchaser : OnInitialized: PASS");
		m_bInitializing = false;
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Purchaser : OnInitializeFailed InitializationFailureReason:" + error);
		m_bInitializing = false;
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		IAPProduct product;
		bool known = TryGetProduct(args.purchasedProduct, out product);
		bool valid = known && args.purchasedProduct.hasReceipt;
		Debug.Log(string.Format("Purchaser : ProcessPurchase: {0} '{1}'", valid ? "PASS" : "FAIL",
			args.purchasedProduct == null ? "null" : args.purchasedProduct.definition.id));
		if (PurchaseResult != null)
			PurchaseResult(product, valid);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product item, PurchaseFailureReason failureReason)
	{
		IAPProduct product;
		TryGetProduct(item, out product);
		Debug.Log(string.Format("Purchaser : OnPurchaseFailed: Product: '{0}', PurchaseFailureReason: {1}",
			item == null ? "null" : item.definition.storeSpecificId, failureReason));
		Failed(product, failureReason);
	}
}
