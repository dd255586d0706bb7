/*
 * Wraps a parsed JSON reply from the migration server and reads its status codes and encrypted
 * fields.
 */
using UnityEngine;

public class DataMigrationResponseData
{
    /// <summary>
    /// 通常の処理結果に関するステータス
    /// </summary>
    public enum StatusCode
    {
        Success,
        Failed,
    }

    /// <summary>
    /// 移行用のステータス
    /// </summary>
    public enum MigrationStatusCode
    {
        Success,
        NotExist,
        InvalidPair,
        AlreadyExist,
        AlreadyMigrated,
        RestrictionPeriod,
        OTHER,
    }

    public JsonNode Json;

    public DataMigrationResponseData(string json)
    {
        Json = JsonNode.Parse(json);
    }
    public DataMigrationResponseData(JsonNode Node)
    {
        Json = Node;
    }

    private DataMigrationResponseData(){}

    public bool IsSuccess
    {
        get
        {
            if (Json == null) return false;

            // An "sc" value of 0 means success; a null Json reads as false.
            int scInt = (int)Json["sc"].Get<long>();
            return scInt == (int)StatusCode.Success;
        }
    }

    public bool IsUsedMigrationID
    {
        get
        {
            var mgStr = RemoveRandomString(DecodeResponse(Json, "mg"));
            // bool.Parse accepts only true or false text, ignoring case and surrounding spaces,
            // and throws otherwise.
            return bool.Parse(mgStr);
        }
    }

    public MigrationStatusCode MSC
    {
        get
        {
            if (Json == null) return MigrationStatusCode.OTHER;
            try
            {
                // Codes map by declaration order, from 0 Success to 6 OTHER. Any exception while
                // reading gives OTHER, but a number such as 9 casts without error to an unnamed
                // value.
                int mscInt = (int)Json["msc"].Get<long>();
                return (MigrationStatusCode)mscInt;
            }
            catch
            {
                return MigrationStatusCode.OTHER;
            }
        }
    }

    public string RD
    {
        get
        {
            return Json["rd"].Get<string>();
        }
    }

	public string PPX
	{
		get
		{
			return RemoveRandomString(DecodeResponse(Json, "ppx"));
		}
	}

    // 暗号解除とランダム文を外す
    private string DecodeResponse(JsonNode Json, string Name)
    {
        string v = Json[Name].Get<string>();
        // An empty field returns empty without decrypting.
        if (string.IsNullOrEmpty(v)) return string.Empty;

        var str = ObvaTro.AesEncryptor.DecryptIV(v, ObvaTro.AesEncryptor.GetServerIV());
        return RemoveRandomString(str);
    }

    private string RemoveRandomString(string CommaStr)
    {
        var ary = GRUtil.CommaToArrayStr(CommaStr);
        // Returns the second piece when GRUtil.CommaToArrayStr gives two or more, e.g.
        // ["a","b","c"] gives "b"; otherwise it returns the first.
        return (ary.Length >= 2) ? ary[1] : ary[0];
    }
}
