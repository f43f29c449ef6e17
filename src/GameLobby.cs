using UnityEngine;
using GameDefine;

/// <summary>
/// The lobby scene's state object. Energy comes back while the lobby (or the field over it) is
/// open.
/// </summary>
public class GameLobby : GameBasic
{
	private static GameLobby m_instance;
	public static GameLobby Instance
	{
		get { return m_instance; }
	}

	[SerializeField] private UIPanelLobby m_panelLobby;
	public UIPanelLobby panelLobby
	{
		get { return m_panelLobby; }
	}

	private float m_energyTimer = 0f;

	void Awake()
	{
		m_instance = this;
	}

	void Update()
	{
		// Once a second is enough for a timer counted in whole seconds.
		m_energyTimer -= Time.deltaTime;
		if(m_energyTimer <= 0f)
		{
			m_energyTimer = 1f;
			int energy = Define._energyPoint.Int;
			CommonDefine.UpdateEnergyTime();
			UpdatePaidBuffTime();
			if(energy != Define._energyPoint.Int)
				UIPanelLobby._UpdateLabel = true;
		}
	}

	#region Purchase
	// Store product ids of the money rows 6-12 of the shop table (row - 6).
	private static readonly string[] m_productIDs = {
		"shop_package01", "shop_package02",
		"shop_gem01", "shop_gem02", "shop_gem03", "shop_gem04", "shop_gem05" };
	// Gems of the rows 8-12, as ShopDesc08-12 say.
	private static readonly int[] m_productGems = { 100, 320, 550, 1200, 2600 };

	void OnEnable()
	{
		GoogleIABEventListener.PurchaseFailed += onPurchaseFailed;
		GoogleIABEventListener.ConsumePurchaseSucceeded += onConsumePurchaseSucceeded;
		GoogleIABEventListener.ConsumePurchaseFailed += onConsumePurchaseFailed;
	}

	void OnDisable()
	{
		GoogleIABEventListener.PurchaseFailed -= onPurchaseFailed;
		GoogleIABEventListener.ConsumePurchaseSucceeded -= onConsumePurchaseSucceeded;
		GoogleIABEventListener.ConsumePurchaseFailed -= onConsumePurchaseFailed;
	}

	/// <summary>Buys shop row index (6-12) through the store; the billing events answer.</summary>
	public void SendPurchaseEvent(int index)
	{
		GoogleIABEventListener._ProductID = m_productIDs[index - 6];
		ShowLoadingBar(true);
		Prime31.GoogleIAB.purchaseProduct(GoogleIABEventListener._ProductID);
	}

	void onPurchaseFailed(string error, int response)
	{
		ShowLoadingBar(false);
		ShowOneButtonMessagebox(Localization.Get("PurchaseFailed", error));
	}

	void onConsumePurchaseFailed(string error)
	{
		onPurchaseFailed(error, 0);
	}

	void onConsumePurchaseSucceeded(Prime31.GooglePurchase purchase)
	{
		ShowLoadingBar(false);
		int index = System.Array.IndexOf(m_productIDs, purchase.productId) + 6;
		if(index <= 7)
		{
			// The bundles give what UIPanelShopPackage shows, once each.
			Define._gemCount.Int += index == 6 ? 600 : 2800;
			Define._stoneCount.Int += index == 6 ? 3 : 7;
			Define._coin += index == 6 ? 100000 : 500000;
			Define._buyPackageItem.SetAt(index - 6, 1);
			Define.Instance.save_information("Bb");
			Define.Instance.save_information("Bc");
			Define.Instance.save_information("Bn");
			UIPanelLobby._UpdateStone = true;
		}
		else
			Define._gemCount.Int += m_productGems[index - 8];

		// A buyer sees no banner.
		Define._isPurchase = 1;
		AdMobManager.HideAdMobBanner();
		Define.Instance.save_information("Bd");
		Define.Instance.save_information("Bo");
		UIPanelLobby._UpdateLabel = true;

		m_panelLobby.EnablePanel(UIPanelLobby.eTab.Shop);
		ShowOneButtonMessagebox(Localization.Get("PurchaseSuccess"));
	}
	#endregion
}
