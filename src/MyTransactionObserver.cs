/*
 * Reacts to store transaction updates. Purchased or restored transactions unlock the matching
 * product and are then finished, and failed ones are finished without unlocking. Deferred ones are
 * left open for a later update.
 */
using SA.CrossPlatform.InApp;
using SA.Foundation.Templates;
using UnityEngine;

public class MyTransactionObserver : UM_iTransactionObserver {

	public void OnRestoreTransactionsComplete (SA_Result result ) {

	}

	public void OnTransactionUpdated (UM_iTransaction transaction ) {
		switch(transaction.State) {
		case UM_TransactionState.PURCHASED:
		case UM_TransactionState.RESTORED:
			Debug.Log("Purchased : " + transaction.ProductId);
			UnlockProduct (transaction);
			// Finished after UnlockProduct returns, so the unlock always runs first.
			UM_InAppService.Client.FinishTransaction(transaction);
			break;
		case UM_TransactionState.DEFERRED:
			break;
		case UM_TransactionState.FAILED:
			UM_InAppService.Client.FinishTransaction(transaction);
			break;
		}
	}
	private void PrintTransactionInfo(UM_iTransaction transaction) {
	}

	void UnlockProduct(UM_iTransaction transaction) {
		if (transaction.ProductId == "com.rennelio.hitmanaccess") {
			HitmanAccessMenu.instance.EnableHitmanAccess ();
		} 
	}
}
