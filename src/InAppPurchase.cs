/*
 * Connects the in-app purchase client and shows the price of the single product this game sells.
 * The transaction observer is registered in Awake, so it is already in place when Connect runs a
 * quarter second after Start. On a successful connection, the matching product's price goes to
 * HitmanAccessMenu. RequestPayment buys that product and RestorePayments asks the store to replay
 * earlier purchases; the observer reports the outcome of both.
 */
using SA.CrossPlatform;
using SA.CrossPlatform.InApp;
using System.Collections.Generic;
using UnityEngine;

public class InAppPurchase : MonoBehaviour {

	public static InAppPurchase instance;
	MyTransactionObserver observer;

	void Awake()
	{
		instance = GetComponent <InAppPurchase>();
		observer = new MyTransactionObserver();
		UM_InAppService.Client.SetTransactionObserver(observer);
	}
	void Start()
	{
		Invoke ("Initialize", 0.25f);
	}
	public void Initialize()
	{
		UM_InAppService.Client.Connect(connectionResult => {
			if(connectionResult.IsSucceeded) {
				GetPrices();
			} else {
				Debug.Log("Connection failed: " + connectionResult.Error.FullMessage);
			}
		});
	}
	public void RequestPayment()
	{
		string ProductId ="com.rennelio.hitmanaccess";
		UM_InAppService.Client.AddPayment(ProductId);
	}
	public void RestorePayments() {
		UM_InAppService.Client.RestoreCompletedTransactions();
	}
	void GetPrices() {
		IList<UM_iProduct> products =  UM_InAppService.Client.Products;
		foreach(UM_iProduct product in products) {
			if (product.Id == "com.rennelio.hitmanaccess") {
				HitmanAccessMenu.instance.RefreshPrice(product.Price);
			}
		}
	}
}
