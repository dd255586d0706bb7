/*
 * Wraps Unity IAP as its IStoreListener. Initialize registers the given ids as consumables and
 * starts UnityPurchasing.Initialize, which answers later through OnInitialized or
 * OnInitializeFailed; those forward to the callbacks Initialize stored. IsInitialized depends on
 * the controller and extension provider set in OnInitialized, and Purchase, GetProducts and
 * RestorePurchases check it first. A purchase ends either in ProcessPurchase, which hands the
 * product to OnPurchaseProcessing and returns Complete, or in OnPurchaseFailed, so the OnPurchase*
 * actions should be set before Purchase is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// 課金処理を管理するクラス
/// stroeの購入に関する処理に関してはここにまとめる
/// </summary>
public class PurchaseManager : IStoreListener
{
    // IStoreControllerのインスタンス
    public IStoreController StoreController { get; private set; }

    // プラットフォームのAPIを呼び出すインスタンス
    public IExtensionProvider ExtensionProvider { get; private set; }

    // リクエストの結果通知用コールバック
    private Action OnInitializedCB { get; set; }
    private Action OnInitializedFailedCB { get; set; }

    // 購入の結果通知用コールバック
    public Action<Product> OnPurchaseProcessing { get; set; }

    /// <summary>
    /// Invoked by OnPurchaseFailed only for UserCancelled; every other failure reason goes to
    /// OnPurchaseFailedWithError.
    /// </summary>
    public Action OnPurchaseCanceled { get; set; }

    /// <summary>
    /// Also invoked synchronously by Purchase when the manager is not initialized or the product is
    /// missing or not purchasable.
    /// </summary>
    public Action OnPurchaseFailedWithError { get; set; }

    /// <summary>
    /// 初期化処理
    /// productIdsに登録されたIDをUnity IAPに登録して初期化を行う
    /// 初期化成功時にSuccessCBはコールされる
    /// </summary>
    /// <param name="ProductIds">Unity IAP処理に登録する商品ID</param>
    /// <param name="SuccessCB">成功時のコールバック</param>
    /// <param name="FailedCB">失敗時のコールバック</param>
    public void Initialize(List<string> ProductIds, Action SuccessCB, Action FailedCB)
    {
        // An already-initialized manager calls SuccessCB straight away and keeps the callbacks
        // stored earlier.
        if (IsInitialized())
        {
            GRUtil.SafeCall(SuccessCB);
            return;
        }

        // A second call before OnInitialized arrives overwrites both stored callbacks and starts
        // initialization again.
        OnInitializedCB = SuccessCB;
        OnInitializedFailedCB = FailedCB;

        // StandardPurchasingModule
        StandardPurchasingModule _module = StandardPurchasingModule.Instance();
        // This setting affects only Unity's fake store, which is used when no real store is
        // present, such as in the editor.
        _module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

        // 初期化用のビルダーを生成
        ConfigurationBuilder _builder = ConfigurationBuilder.Instance(_module);

        // 商品ごとの消費タイプを登録
        ProductIds.ForEach(productId =>
        {
            // Every id is registered as Consumable; there is no per-product type.
            _builder.AddProduct(productId, ProductType.Consumable);
        });

        // 登録完了
        UnityPurchasing.Initialize(this, _builder);
    }

    /// <summary>
    /// 初期化成功時にコールされる
    /// </summary>
    /// <param name="controller">StoreController : 決済要求をする</param>
    /// <param name="extensions">ExtensionsProvider : 各プラットフォームのAPIを呼び出す</param>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // 各プロパティをセットア
        StoreController = controller;
        // Both are set together here, and IsInitialized requires both to be non-null.
        ExtensionProvider = extensions;

        // これ以降は商品情報の取得や購入処理が可能になる

        GRUtil.SafeCall(OnInitializedCB);
    }

    /// <summary>
    /// 初期化失敗時にコールされる
    /// </summary>
    /// <param name="error">理由</param>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The failure reason is not passed on; the stored callback takes no arguments.
        GRUtil.SafeCall(OnInitializedFailedCB);
    }

    /// <summary>
    /// 商品の表示用価格を取得する
    /// 商品情報が取得できない場合は"¥---"を返す
    /// </summary>
    /// <param name="ProductId">クエリ発行先の商品ID</param>
    public string GetPriceString(string ProductId)
    {
        var _product = GetProduct(ProductId);

        if (_product == null)
        {
            // Placeholder returned whenever GetProduct finds nothing, including before
            // initialization.
            return "¥---";
        }

        return _product.metadata.localizedPriceString;
    }

    /// <summary>
    /// 購入処理
    /// </summary>
    /// <param name="productID">商品ID</param>
    public void Purchase(string productID)
    {
        // The three checks below report failure synchronously; a purchase that passes them reports
        // later through ProcessPurchase or OnPurchaseFailed.
        if (!IsInitialized())
        {
            GRUtil.SafeCall(OnPurchaseFailedWithError);
            return;
        }

        var _product = GetProduct(productID);

        // 商品が存在しない
        if (_product == null)
        {
            GRUtil.SafeCall(OnPurchaseFailedWithError);
            return;
        }

        // 現在購入可能でない
        if (!_product.availableToPurchase)
        {
            GRUtil.SafeCall(OnPurchaseFailedWithError);
            return;
        }

        // Unity IAP answers this request by calling ProcessPurchase or OnPurchaseFailed on this
        // listener.
        StoreController.InitiatePurchase(_product);
    }

    /// <summary>
    /// 商品情報を取得する
    /// </summary>
    /// <returns>商品リスト</returns>
    public Product[] GetProducts()
    {
        if (!IsInitialized())
        {
            // Returns null rather than an empty array, so callers must check for null.
            return null;
        }

        return StoreController.products.all;
    }

    /// <summary>
    /// 購入の復元処理
    /// </summary>
    /// <param name="CB">完了時のコールバック</param>
    public void RestorePurchases(Action CB)
    {
        // 復元できない状態では結果に関わらず失敗を返す
        if (!IsInitialized())
        {
            // CB takes no result, so callers cannot tell a finished restore from one that was
            // skipped.
            GRUtil.SafeCall(CB);
            return;
        }

        // プラットフォームが非対応なら結果に関わらず失敗を返す
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.OSXPlayer)
        {
            // Only iPhone and macOS players reach the Apple extension below; restored transactions
            // reach ProcessPurchase like new ones.
            GRUtil.SafeCall(CB);
            return;
        }

        // AppStoreでの復元処理
        var extension = ExtensionProvider.GetExtension<IAppleExtensions>();

        // 結果通知を登録
        extension.RestoreTransactions(result =>
        {
            // 結果に問わず、Wrapperは可否に限らずアイテム登録を行うので、ここでは何もしなくてよい
            GRUtil.SafeCall(CB);
        });
    }

    /// <summary>
    /// 購入処理を行う際に必ずコールされる
    /// 購入後のリソースの分配や課金ステージの更新を行う
    /// Unity IAPの操作はStoreControllerを使用する
    /// </summary>
    /// <param name="args">購入処理を行った商品</param>
    /// <returns></returns>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // 購入が成功した商品対してのコールバックを呼ぶ
        GRUtil.SafeCall(OnPurchaseProcessing, args.purchasedProduct);

        // 購入が成功した場合はPurchaseProcessingResult.Completeを返す
        // 購入が失敗した場合はPurchaseProcessingResult.Pendingを返す
        // 後者の場合は、ConfirmPendingPurchaseをコールしないとストアに保留されている支払い処理が終了しない
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// 保留中の購入を確定する
    /// </summary>
    public void ConfirmPendingPurchase(Product PendingProduct)
    {
        // A null product is ignored.
        if (PendingProduct != null)
            StoreController.ConfirmPendingPurchase(PendingProduct);
    }

    /// <summary>
    /// 購入に失敗した際にコールされる
    /// </summary>
    /// <param name="product">購入した商品</param>
    /// <param name="reason">失敗理由</param>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // Because of the Conditional attribute, this call is compiled only when DEBUG_UNITY is
        // defined.
        ShowDebugPurchaseFailedPopup(reason);

        // Cancellation by the user is reported separately from every other failure reason.
        if (reason == PurchaseFailureReason.UserCancelled)
        {
            GRUtil.SafeCall(OnPurchaseCanceled);
        }
        else
        {
            GRUtil.SafeCall(OnPurchaseFailedWithError);
        }
    }

    /// <summary>
    /// ストアから商品情報を取得する
    /// </summary>
    /// <param name="productID">商品ID</param>
    /// <returns>商品情報</returns>
    public Product GetProduct(string productID)
    {
        // Returns null before initialization or for a null or empty id.
        if (StoreController != null && StoreController.products != null && !String.IsNullOrEmpty(productID))
        {
            // WithID returns null for an id that was not registered in Initialize.
            return StoreController.products.WithID(productID);
        }

        return null;
    }

    /// <summary>
    /// 初期化済みかを取得する
    /// </summary>
    /// <returns>初期済みか</returns>
    public bool IsInitialized()
    {
        // IsInitializedのような処理が内包されているがあえて使用する
        return StoreController != null && ExtensionProvider != null;
    }

    /// <summary>
    /// デバッグ用ポップアップ
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_UNITY")]
    void ShowDebugPurchaseFailedPopup(PurchaseFailureReason reason)
    {
    }

    /// <summary>
    /// デバッグ用製品情報の出力
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_UNITY")]
    public void DumpProduct(Product product, string title = null)
    {

        if (!String.IsNullOrEmpty(title))
        {

        }

        if (product == null)
        {
            return;
        }
    }
}
