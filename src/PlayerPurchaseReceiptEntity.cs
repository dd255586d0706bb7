/*
 * Stores one store purchase receipt with product, price, transaction data, phase, store type and
 * timestamps, soft-deleted through Deleted.
 */
using System;

/// <summary>
/// プレイヤー購入レシートEntity.
/// </summary>
public class PlayerPurchaseReceiptEntity : GRPlayerEntityBase   
{
    public static string TableName = "player_purchase_receipt";
    public int Id;
    public string ProductId;
    public int Price;
    public int SpendType;
    public int ObtainId;
    public string Receipt;
    public string TransactionId;
    public string Signature;
    public int Phase;
    public bool IsRestored;
    public int StoreType;
    public long CreatedAt;
    public long UpdatedAt;
    public bool Deleted;

    /// <summary>
    /// Reads and writes of LogicallyDeleted go straight to the Deleted field.
    /// </summary>
    public override bool LogicallyDeleted
    {
        get
        {
            return Deleted;
        }
        set
        {
            Deleted = value;
        }
    }

    /// <summary>
    /// Only the getter is overridden, and it returns Id.
    /// </summary>
    public override int Index
    {
        get
        {
            return Id;
        }
    }
}
