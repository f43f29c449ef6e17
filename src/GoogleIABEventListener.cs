/*
 * Relays Prime31 Google billing events to the game's own static events, and runs server receipt
 * verification between purchase and consume. A purchase goes through three steps. The
 * awaiting-verification event stores the signed data and signature. The success event posts them,
 * with _ProductID and the order ID, to a verification server. A decrypted result of true then
 * consumes the product, and the consume success event is what reaches subscribers. Failures along
 * the way are reported through PurchaseFailed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoogleIABEventListener : MonoBehaviour
{

	public static event System.Action<List<Prime31.GooglePurchase>,List<Prime31.GoogleSkuInfo>> QueryInventorySucceeded;
	public static event System.Action<string> QueryInventoryFailed;
	public static event System.Action<string,int> PurchaseFailed;
	public static event System.Action<Prime31.GooglePurchase> ConsumePurchaseSucceeded;
	public static event System.Action<string> ConsumePurchaseFailed;
	
	public static string _ProductID = string.Empty;
	public static string _SignedData = string.Empty;
	public static string _Signature = string.Empty;
	public static string _OrderID = string.Empty;
	
	void Awake ()
	{
		m_this = this;
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Handlers are attached only while this object is enabled, so the relayed events stay silent
	/// while it is disabled.
	/// </summary>
	void OnEnable ()
	{
		// Listen to all events
		Prime31.GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		Prime31.GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		Prime31.GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		Prime31.GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		Prime31.GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		Prime31.GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		Prime31.GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		Prime31.GoogleIABManager.consumePurchaseFailedEvent	+= consumePurchaseFailedEvent;
	}
	
	
	void OnDisable()
	{
		// Remove all event handlers
		Prime31.GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		Prime31.GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		Prime31.GoogleIABManager.queryInventorySucceededEvent	-= queryInventorySucceededEvent;
		Prime31.GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		Prime31.GoogleIABManager.purchaseSucceededEvent	-= purchaseSucceededEvent;
		Prime31.GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		Prime31.GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		Prime31.GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	
	void Start()
	{
	}
	
	
	/// <summary>
	/// Assigned in Awake; if more than one listener wakes, the last one wins.
	/// </summary>
	static GoogleIABEventListener m_this = null;
	public static GoogleIABEventListener Instance
	{ 
		get
		{
			return m_this;
		}
	} 
	
	#region Product Request
	private void billingSupportedEvent()
	{
	}
	
	
	private void billingNotSupportedEvent( string error )
	{
	}
	
	
	private void queryInventorySucceededEvent( List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> skus )
	{
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		
		if(QueryInventorySucceeded != null)
			QueryInventorySucceeded(purchases,skus);
	}
	
	
	private void queryInventoryFailedEvent( string error )
	{
		if(QueryInventoryFailed != null)
			QueryInventoryFailed(error);
	}
	#endregion
	
	#region Purchase
	/// <summary>
	/// purchaseSucceededEvent posts these two values later, so they must arrive before it, or a
	/// stale or empty pair is sent.
	/// </summary>
	private void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		_SignedData = purchaseData;
		_Signature = signature;
	}
	
	
	private void purchaseSucceededEvent( Prime31.GooglePurchase purchase )
	{
		// Uses the purchase token when the order ID is null or empty.
		string orderID = purchase.orderId;
		if(string.IsNullOrEmpty(orderID))
			orderID = purchase.purchaseToken;
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("os", "android");
        // _ProductID is assigned here only after a consume, so it has to be set before the
        // purchase for the right product to be verified and consumed.
        dic.Add("productIdentifier", _ProductID);
        dic.Add("signature",_Signature);
        dic.Add("receipt", _SignedData);
        dic.Add("appname", "BestSword");
        dic.Add("orderId",orderID);
		dic.Add("language",Application.systemLanguage.ToString());
		
		_OrderID = orderID;
		// No success event is raised at this point. Success reaches subscribers only after
		// verification and consumption, through ConsumePurchaseSucceeded.
		VerifyInAppPurchase("http://purchase-verify.example/verifyinapppurchasenew",dic);
	}
	
	
	private void purchaseFailedEvent( string error,int response )
	{
		if(PurchaseFailed != null)
			PurchaseFailed(error,response);
	}
	
	
	private void consumePurchaseSucceededEvent( Prime31.GooglePurchase purchase )
	{
		string orderID = purchase.orderId;
		if(string.IsNullOrEmpty(orderID))
			orderID = purchase.purchaseToken;
		
		_ProductID = purchase.productId;
		_OrderID = orderID;
		
		if(ConsumePurchaseSucceeded != null)
			ConsumePurchaseSucceeded(purchase);
	}
	
	
	private void consumePurchaseFailedEvent( string error )
	{
		if(ConsumePurchaseFailed != null)
			ConsumePurchaseFailed(error);
	}
	#endregion
	
	#region VERIFY IN APP PURCHASE
	/// <summary>
	/// Copies each dictionary entry into a form field, then lets the coroutine handle the server
	/// reply.
	/// </summary>
	public WWW VerifyInAppPurchase(string url, Dictionary<string, string> post) {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in post) {
            form.AddField(post_arg.Key, post_arg.Value);
        }
			
        WWW www = new WWW(url, form);
        StartCoroutine(VerifyInAppPurchaseCallback(www));
        return www;
    }

    private IEnumerator VerifyInAppPurchaseCallback(WWW www)
    {
        yield return www;

        if (www.error == null)
        {         
            // The reply is decrypted before parsing. If the decrypted text lacks "result", the
            // failure is reported with code -1.
            string temp =  GameDefine.Define.AES_Decrypt(www.text);
			
			SimpleJSON.JSONNode jsonRecord = SimpleJSON.JSON.Parse(temp);
			
			if(!temp.Contains("result")) {
				if(PurchaseFailed != null)
					PurchaseFailed("Unknow error!",-1);
			}
			else {
				// Convert.ToBoolean accepts "true" or "false" in any letter case. True consumes
				// _ProductID, and false reports code 100.
				bool result = System.Convert.ToBoolean((string)jsonRecord["result"]);
				if(result) {
					Prime31.GoogleIAB.consumeProduct(_ProductID);
				}
				else {
					if(PurchaseFailed != null)
						PurchaseFailed("suspicion hack!!!",100);
				}
			}
        }
        else
        {
			// Transport errors also use code 100, the same code as a rejected receipt, so only the
			// message tells them apart.
			if(PurchaseFailed != null)
				PurchaseFailed("VerifyInAppPurchaseCallback Failed - " + www.error,100);
        }
    }
	#endregion
}
