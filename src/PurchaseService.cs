/*
 * Sells virtual-coin products through a lazily created PurchaseManager and keeps a saved receipt
 * record for every purchase attempt. Each purchase first initializes the manager with the product
 * IDs from VirtualCoinList. DoPurchase then adds an Init-phase record to PlayerPurchaseReceiptList
 * and saves it before asking the store. Callbacks registered for that purchase later update the
 * record, save it again, clear the busy flag and hide the loading icon. RestorePurchasesIfNeeded
 * pairs store products that hold a receipt with records still in Init phase and confirms them.
 * Prices are read from the same master list by product type.
 */
using System;
using System.Linq;
using static TaldatixData;
using UnityEngine.Purchasing;

public class PurchaseService
{
	enum Phase
	{
		Init = 0,
		PurchaseSucceeded,
		Canceled
	}

	enum StoreType
	{
		Apple = 1,
		GooglePlay = 2
	}

	private PurchaseManager _PM;
	/// <summary>
	/// Created on first access, so every call in this class shares one manager instance.
	/// </summary>
	PurchaseManager PM {
		get {
			if (_PM == null) {
				_PM = new PurchaseManager ();
			}
			return _PM;
		}
	}

	/// <summary>
	/// Constant: every receipt record is stamped with the GooglePlay value, 2.
	/// </summary>
	int StoreId {
		get {
			return ((int)StoreType.GooglePlay);
		}
	}

	/// <summary>
	/// DoPurchase sets this to true, and OnPurchaseFinished sets it back to false on success,
	/// cancel or error. While it is true, DoPurchase returns without calling either callback.
	/// </summary>
	public bool IsPurchaseProcessing {
		get;
		private set;
	}

	public void Initialize(System.Action SuccessCB, System.Action FailedCB)
	{
		// If the manager is already initialized, SuccessCB runs at once. Otherwise the manager
		// gets the product IDs of all VirtualCoinList entries, and the outcome reaches SuccessCB
		// or FailedCB.
		if (PM.IsInitialized ()) {
			GRUtil.SafeCall (SuccessCB);

			return;
		}

		var productList =
			GD.M.VirtualCoinList.Select (e => e.ProductID)
			.ToList ();

        // アイテム一覧を元にコールバックを登録する
        PM.Initialize (productList, SuccessCB, FailedCB);
	}

	public void RestorePurchasesIfNeeded(System.Action SuccessCB, System.Action FailedCB)
	{
		// With no pending record, SuccessCB runs without touching the store. FailedCB can only
		// come from initialization, because RestorePurchases always ends in its callback.
		if (NeedRestore() == false) {
			GRUtil.SafeCall (SuccessCB);

			return;
		}

		Initialize (() => RestorePurchases (SuccessCB), FailedCB);
	}

	bool NeedRestore()
	{
		// A record is pending when its Init phase and "0" receipt are still as DoPurchase first
		// wrote them: no success or cancel callback updated it, and no restore has claimed it.
		return GD.M.PlayerPurchaseReceiptList.Any (e => e.Phase == (int)Phase.Init
			&& e.Receipt == "0"
			&& e.IsRestored == false);
	}

	public int GetContinuePrice()
	{
		return GetPrice (VirtualCoinProductType.Continue);
	}

	public string GetContinuePriceString()
	{
		return GetPriceString (VirtualCoinProductType.Continue);
	}

	public int GetStaminaPrice()
	{
		return GetPrice (VirtualCoinProductType.Stamina);
	}

	public string GetStaminaPriceString()
	{
		return GetPriceString (VirtualCoinProductType.Stamina);
	}

	public int GetKemoPResetPrice()
	{
		return GetPrice (VirtualCoinProductType.KemoPReset);
	}

	public string GetKemoPResetPriceString()
	{
		return GetPriceString (VirtualCoinProductType.KemoPReset);
	}

	public int GetPrice(VirtualCoinProductType Type)
	{
		return GetPrice (Type.ObtainType ());
	}

	public int GetPrice(string ProductType)
	{
		// Uses the first entry of that product type. Returns 0 when there is none, so
		// GetPriceString cannot tell a missing product from a free one.
		var entity = 
			GD.M.VirtualCoinList.Where (e => e.ProductType == ProductType)
			.FirstOrDefault ();
		if (entity == null) {
			return 0;
		}

		return entity.Amount;
	}

	public string GetPriceString(VirtualCoinProductType Type)
	{
		return GetPriceString (Type.ObtainType ());
	}

	public string GetPriceString(string ProductType)
	{
		var price = GetPrice (ProductType);
		// For example, Amount 120 gives "¥120", while an unknown type gives "¥---".
		if (price == 0) {
			return "¥---";
		}
		return "¥" + price.ToString ();
	}

	bool HasProductId (string ProductType)
	{
		var now = GRTimeUtil.GetDateTime (GRTimeUtil.GetNow ());
		// Unlike GetProductId, this also requires the entry to be unlocked at the current time.
		// DoPurchase checks it first so that GetProductId finds a match.
		return GD.M.VirtualCoinList.Any (e => e.ProductType == ProductType
			&& GRUtil.IsUnlock (e, now));
	}

	string GetProductId (string ProductType)
	{
		return GD.M.VirtualCoinList.Where (e => e.ProductType == ProductType)
			.First ().ProductID;
	}

	public void PurchaseGacha (string ProductType, int GachaId, System.Action SuccessCB, System.Action FailedCB = null)
	{
		// ObtainId carries the gacha id here. Continue and stamina pass 0, and KemoPReset passes
		// the player ball id.
		Purchase (ProductType, (int)SpendLogType.Gacha, GachaId,
			SuccessCB, FailedCB);
	}

	public void PurchaseContinue(System.Action SuccessCB, System.Action FailedCB = null)
	{
		var type = VirtualCoinProductType.Continue.ObtainType ();
		Purchase (type, (int)SpendLogType.Continue, 0,
			SuccessCB, FailedCB);
	}

	public void PurchaseStamina(System.Action SuccessCB, System.Action FailedCB = null)
	{
		var type = VirtualCoinProductType.Stamina.ObtainType ();
		Purchase (type, (int)SpendLogType.Stamina, 0,
			SuccessCB, FailedCB);
	}

	public void PurchaseKemoPReset(int PlayerBallId, System.Action SuccessCB, System.Action FailedCB = null)
	{
		var type = VirtualCoinProductType.KemoPReset.ObtainType ();
		Purchase (type, (int)SpendLogType.KemoPReset, PlayerBallId,
			SuccessCB, FailedCB);
	}

	/// <summary>
	/// 購入
	/// </summary>
	void Purchase (string ProductType, int SpendType, int ObtainId, System.Action SuccessCB, System.Action FailedCB = null)
	{
		// DoPurchase runs only after initialization succeeds. An initialization failure goes
		// straight to FailedCB without creating a receipt record.
		Initialize (() => DoPurchase (ProductType, SpendType, ObtainId,
			SuccessCB, FailedCB), FailedCB);
	}

	void DoPurchase (string ProductType, int SpendType, int ObtainId, System.Action SuccessCB, System.Action FailedCB = null)
	{
		// 購入中の場合はSuccessCBもFailedCBも呼び出さないので注意すること
		if (IsPurchaseProcessing) {
			return;
		}

		// A missing or locked product fails before the busy flag is set or any record is written.
		if (HasProductId(ProductType) == false) {
			GRUtil.SafeCall (FailedCB);

			return;
		}

		IsPurchaseProcessing = true;
		LoadIconView.Show ();

		// 処理が終わったらこれを呼ぶ
		Action<System.Action> OnPurchaseFinished = (CB) => {
			IsPurchaseProcessing = false;
			LoadIconView.Hide ();

			GRUtil.SafeCall(CB);
		};

		// レシート登録
		var entity = new PlayerPurchaseReceiptEntity();
		// The Id is one past the current list size, so a list of 4 records gives Id 5.
		entity.Id = GD.M.PlayerPurchaseReceiptList.Count + 1;
		entity.ProductId = GetProductId(ProductType);
		entity.Price = GetPrice (ProductType);
		entity.SpendType = SpendType;
		entity.ObtainId = ObtainId;
		// The "0" placeholders mark a record that store data has not filled yet. NeedRestore and
		// RestorePurchases look for exactly these values together with the Init phase.
		entity.Receipt = "0";
		entity.TransactionId = "0";
		entity.Signature = "0";
		entity.Phase = (int)Phase.Init;
		entity.IsRestored = false;
		entity.StoreType = this.StoreId;
		entity.CreatedAt = GRTimeUtil.GetNow ();
		entity.UpdatedAt = GRTimeUtil.GetNow ();
		entity.Deleted = false;

		GD.M.PlayerPurchaseReceiptList.Add(entity);
		// The record is saved before the store request. If no callback updates it later, this
		// saved Init record is what the restore path finds.
		GD.M.SavePlayerPurchaseReceiptEntityList();

        // コールバックの登録
		PM.OnPurchaseProcessing = (ProcessingProduct) => {
			entity.Phase = (int)Phase.PurchaseSucceeded;
			entity.Deleted = true;		// レシート確定後

			UpdatePlayerPurchaseReceiptEntityByProduct(ref entity, ProcessingProduct);
			// Writes back to the last slot, which is where this record was added above.
			GD.M.PlayerPurchaseReceiptList[GD.M.PlayerPurchaseReceiptList.Count - 1] = entity;
			GD.M.SavePlayerPurchaseReceiptEntityList();

			OnPurchaseFinished (SuccessCB);
		};
		PM.OnPurchaseCanceled = () => {
			entity.Phase = (int)Phase.Canceled;
			entity.Deleted = true;		// レシート確定後

			GD.M.PlayerPurchaseReceiptList[GD.M.PlayerPurchaseReceiptList.Count - 1] = entity;
			GD.M.SavePlayerPurchaseReceiptEntityList();

			OnPurchaseFinished (null);
		};
		// On error the record stays in Init phase with receipt "0" and is not saved again, so it
		// remains eligible for restore.
		PM.OnPurchaseFailedWithError = () => {
			OnPurchaseFinished (FailedCB);
		};

		PM.Purchase(GetProductId(ProductType));
	}

	void RestorePurchases(System.Action CB)
	{
		var productList = PM.GetProducts();
		// With no product list, the callback runs and no record changes.
		if (productList == null) {
			GRUtil.SafeCall (CB);

			return;
		}

		productList.Where(p => p.hasReceipt == true)
		.ToList().ForEach(p => {
			// Takes the first pending record with this product's id. Marking it restored removes
			// it from later matches, so two pending records and one receipted product update only
			// the first record.
			var receipt =
				GD.M.PlayerPurchaseReceiptList
				.Where(e => e.Phase == (int)Phase.Init)
				.Where(e => e.ProductId == p.definition.id)
				.Where(e => e.Receipt == "0")
				.Where(e => e.IsRestored == false)
				.FirstOrDefault();
			if(receipt != null) {
				var index = GD.M.PlayerPurchaseReceiptList.IndexOf(receipt);
				UpdatePlayerPurchaseReceiptEntityByProduct(ref receipt, p);

				receipt.IsRestored = true;
				receipt.UpdatedAt = GRTimeUtil.GetNow();
				receipt.Deleted = true;			// レシート確定後

				GD.M.PlayerPurchaseReceiptList[index] = receipt;
				GD.M.SavePlayerPurchaseReceiptEntityList();

				// Only products that matched a record are confirmed. Receipted products with no
				// pending record are left unconfirmed.
				PM.ConfirmPendingPurchase(p);
			}
		});

		GRUtil.SafeCall (CB);
	}

	void UpdatePlayerPurchaseReceiptEntityByProduct(ref PlayerPurchaseReceiptEntity entity, Product product)
	{
		// A product without a receipt leaves the entity untouched, including UpdatedAt. An empty
		// receipt or transaction id keeps the "0" placeholder.
		if (product.hasReceipt == false) {
			return;
		}

		if (String.IsNullOrEmpty (product.receipt) == false) {
			entity.Receipt = product.receipt;
		}
		if (String.IsNullOrEmpty (product.transactionID) == false) {
			entity.TransactionId = product.transactionID;
		}
		entity.UpdatedAt = GRTimeUtil.GetNow ();
	}
}
