// Stand-in for the mobile services plug-in: the in-app billing service (UM_InAppService, its client,
// products, transactions, observer). The store never charges: a payment comes back FAILED and a restore
// restores nothing. Only a test's own `new UM_Transaction(id, UM_TransactionState.PURCHASED)` is PURCHASED.
using System;
using System.Collections.Generic;
using SA.Foundation.Templates;
using UnityEngine;

namespace SA.CrossPlatform.InApp {
	public enum UM_TransactionState {
		PURCHASED,
		RESTORED,
		DEFERRED,
		FAILED,
	}

	public interface UM_iProduct {
		string Id { get; }
		string Price { get; }
	}

	public interface UM_iTransaction {
		string ProductId { get; }
		UM_TransactionState State { get; }
	}

	public interface UM_iTransactionObserver {
		void OnTransactionUpdated(UM_iTransaction transaction);
		void OnRestoreTransactionsComplete(SA_Result result);
	}

	public interface UM_iInAppClient {
		IList<UM_iProduct> Products { get; }
		void SetTransactionObserver(UM_iTransactionObserver observer);
		void Connect(Action<SA_Result> callback);
		void AddPayment(string productId);
		void RestoreCompletedTransactions();
		void FinishTransaction(UM_iTransaction transaction);
	}

	// A product as the store lists it; the host fills UM_InAppSettings.Products with them.
	public class UM_ProductSettings : UM_iProduct {
		public UM_ProductSettings(string id, string price) {
			Id = id;
			Price = price;
		}

		public string Id { get; }
		public string Price { get; }
	}

	// The store's product list, filled by the host, as the settings asset would be in Unity.
	public static class UM_InAppSettings {
		public static readonly List<UM_ProductSettings> Products = new List<UM_ProductSettings>();
	}

	public class UM_Transaction : UM_iTransaction {
		public UM_Transaction(string productId, UM_TransactionState state) {
			ProductId = productId;
			State = state;
		}

		public string ProductId { get; }
		public UM_TransactionState State { get; }
		public bool IsFinished { get; internal set; }
	}

	class UM_StandInInAppClient : UM_iInAppClient {
		readonly List<UM_iProduct> m_products = new List<UM_iProduct>();
		UM_iTransactionObserver m_observer;

		public IList<UM_iProduct> Products => m_products;

		public void SetTransactionObserver(UM_iTransactionObserver observer) {
			m_observer = observer;
		}

		public void Connect(Action<SA_Result> callback) {
			m_products.Clear();
			m_products.AddRange(UM_InAppSettings.Products);
			callback?.Invoke(new SA_Result());
		}

		public void AddPayment(string productId) {
			Engine.Out.WriteLine("[store] payment refused: " + productId);
			m_observer?.OnTransactionUpdated(new UM_Transaction(productId, UM_TransactionState.FAILED));
		}

		public void RestoreCompletedTransactions() {
			Engine.Out.WriteLine("[store] restore: nothing to restore");
			m_observer?.OnRestoreTransactionsComplete(new SA_Result());
		}

		public void FinishTransaction(UM_iTransaction transaction) {
			if (transaction is UM_Transaction t) {
				t.IsFinished = true;
			}
		}
	}

	public static class UM_InAppService {
		static UM_StandInInAppClient s_client;

		public static UM_iInAppClient Client => s_client ??= new UM_StandInInAppClient();

		internal static void ResetStandIn() { s_client = null; }
	}
}
