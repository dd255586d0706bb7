/*
 * Turns downloaded server payloads into local data. GetUnzipData writes a zip to the temporary
 * cache and XOR-decodes an entry's text, and ParseServerTimeData decrypts the server time, syncs
 * the clock and records the maintenance flag. StartParseData rebuilds one local table per master
 * table under "gameMaster", where element 0 of each table array holds column names, element 1
 * column attributes and later elements data rows. ParseDataCoroutine runs each step through UniRx
 * Observable.Start, waiting for each before starting the next.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

using UniRx;

/// <summary>
/// データのマスタデータを解析して格納する作業を担うクラス
/// </summary>
public class GRParseManager : MonoBehaviour
{
    /// <summary>
    /// zip圧縮されたファイルの中身を解凍する
    /// </summary>
    /// <returns>The unzip data.</returns>
    /// <param name="ReceivedData">Received data.</param>
    public string GetUnzipData(WWW ReceivedData)
    {
        //zipファイルを格納するフォルダのパスを取得
        string UnzipFileFolderPath = Application.temporaryCachePath;

        //zipファイルの名前を決める
        string UnzipFileName = "data.zip";

        //zipファイルのパスを取得
        string UnzipFilePath = Path.Combine(UnzipFileFolderPath, UnzipFileName);

        //Webから読み込んだデータをzipファイルに書き込む
        File.WriteAllBytes(UnzipFilePath, ReceivedData.bytes);

        //zipに含まれるファイルの情報を取得
        string FileInformation = lzip.getFileInfo(null, UnzipFileFolderPath, ReceivedData.bytes).ToString();

        //includeされているファイルがnullでない時に解凍処理をする
        if (null != lzip.ninfo)
        {
            //含まれるファイルの数を取得する
            int length = lzip.ninfo.Count;

            for(int i = 0; i<length; i++)
            {
                byte[] buffer = lzip.entry2Buffer(null, lzip.ninfo[i], ReceivedData.bytes);

                //バッファをStringに変換する
                string str = Encoding.UTF8.GetString(buffer);

                //各文字を49で排他的論理和して復号する
                int strSize = str.Length;
                // The XOR works on UTF-16 chars after UTF-8 decoding, not on raw bytes, and
                // applying it twice restores the input.
                StringBuilder cacheString = new StringBuilder(string.Empty);

                for (int j = 0; j < strSize; j++)
                {
                    //キャッシュする文字列に49で排他的論理和をしたstringを書き込む
                    cacheString.Append((char)(str[j] ^ 49));
                }
                return cacheString.ToString();
            }
        }
        // Returned when lzip reports no entry list.
        return string.Empty;
    }

    /// <summary>
    /// データのロードを完了した時のコールバックデリゲート
    /// </summary>
    public delegate void OnCompleteRequest(GRDataManagerModel.DownloadTypes Type);

    /// <summary>
    /// 受け取ったサーバーの時間をFormatする
    /// </summary>
    public void ParseServerTimeData(WWW ReceivedData, Action<bool> AfterDownloadAction)
    {
        // The response must be a JSON object with "st" and "mn" keys; a missing key throws from
        // the dictionary lookup, and then the callback is not called.
        var JsonNodeRoot = JsonNode.Parse(ReceivedData.text);
        var DataDictionary = JsonNodeRoot.Get<Dictionary<string, object>>();
        //受け取ったデータをDecryptする
        var decryptedData = ObvaTro.AesEncryptor.DecryptIV(DataDictionary["st"].ToString(), ObvaTro.AesEncryptor.GetServerIV());

        //サーバー時間に変換する
        var serverTimeData = double.Parse(decryptedData);

        //同期する
        GRTimeUtil.InitDiffTimeFromServer(serverTimeData);

        //メンテ情報を取得してGMに格納する
        bool isMaintenance = Convert.ToBoolean(DataDictionary["mn"]);
        // Set before the callback runs, so the callback already sees the new value.
        GM.I.IsInMaintenance = isMaintenance;

        //メンテ情報を返す
        GRUtil.SafeCall(AfterDownloadAction, isMaintenance);
    }

    /// <summary>
    /// 受け取ったデータをパースする
    /// </summary>
    /// <param name="ReceivedDataText">Received data text.</param>
    public IEnumerator StartParseData(GRDataManagerModel.DownloadTypes Type, string ReceivedDataText, OnCompleteRequest OnCompleteRequest)
    {
        // Version downloads skip the update check. Other types continue only when
        // CanUpdateMasterData passes, and if they stop early OnCompleteRequest is not called.
        var JsonNodeRoot = JsonNode.Parse(ReceivedDataText);
        var JsonNodeMaster = JsonNodeRoot["gameMaster"];

        //バージョン情報の取得の時は通らないようにするcontinue的な
        if ((Type != GRDataManagerModel.DownloadTypes.Version) &&
            (!CanUpdateMasterData(JsonNodeMaster))) yield break;

        //実際のパースをする
        yield return StartCoroutine(ParseDataCoroutine(JsonNodeMaster));

        //ロードが完了したことをコールバック通知する
        OnCompleteRequest(Type);
    }

    /// <summary>
    /// 配列かどうかを判定する
    /// </summary>
    bool IsArrayType(JsonNode JsonNodeMaster)
    {
        // True when the node has at least one child, so an empty table is skipped and its local
        // table is left as it was.
        bool isNotEmptyArray = 0 < JsonNodeMaster.Count;
        return isNotEmptyArray;
    }

    /// <summary>
    /// リクエストがバージョン情報と一致しているかを判定する
    /// </summary>
    bool IsRequestMode(JsonNode JsonNodeMaster)
    {
        // Exact, case-sensitive string comparison against the app version.
        string RequestMode = JsonNodeMaster["request_mode"].Get<string>();
        string AppVersion = GRAppVersion.GetAppVersion();
        return RequestMode == AppVersion;
    }

    /// <summary>
    /// MasterDataのキャストエラーのハンドリングをする
    /// </summary>
    void AddMasterDataWithErrorHandling(List<string> ReturnMasterFieldList, JsonNode JsonNodeMaster)
    {
        // Tries the node as a string first, then as a 64-bit integer stored as decimal text; if
        // both fail, the second exception reaches the caller.
        try
        {
            ReturnMasterFieldList.Add(JsonNodeMaster.Get<string>());
        }
        catch (Exception)
        {
            try
            {
                ReturnMasterFieldList.Add(JsonNodeMaster.Get<Int64>().ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// マスタデータの更新が必要かどうかを判定する
    /// </summary>
    bool CanUpdateMasterData(JsonNode JsonNodeMaster)
    {
        return true;
    }

    /// <summary>
    /// JsonをDictionaryにParseして格納する作業をする
    /// </summary>
    IEnumerator ParseDataCoroutine(JsonNode JsonNodeMaster)
    {
        // Each key is a table name whose value is the array of name row, attribute row and data
        // rows.
        var MasterDictionary = JsonNodeMaster.Get<Dictionary<string, object>>();
        var MasterColumnNameList = new List<string>();
        var MasterColumnAttributeList = new List<string>();
        var MasterFieldDataList = new List<List<string>>();

        //for文で全てのマスタデータ名を探索する
        foreach (var MasterTableName in MasterDictionary.Keys)
        {
            //配列かどうかを判定して配列ならカラム名を格納
            if (IsArrayType(JsonNodeMaster[MasterTableName]))
            {
                // Each step is awaited before the next begins, so the current table's three lists
                // are assigned before UpdateTableData's lambda reads them. The lists are replaced
                // per table, not cleared.
                yield return Observable.Start(() => CreateColumnNameList(MasterTableName, JsonNodeMaster))
                    .StartAsCoroutine(x => MasterColumnNameList = x);
                yield return Observable.Start(() => CreateColumnAttributeList(MasterTableName, JsonNodeMaster))
                    .StartAsCoroutine(x => MasterColumnAttributeList = x);
                yield return Observable.Start(() => CreateFieldDataList(MasterTableName, JsonNodeMaster))
                    .StartAsCoroutine(x => MasterFieldDataList = x);

                var DAO = GD.I.GetBaseDAO(MasterTableName);
                yield return Observable.Start(() => UpdateTableData(DAO, MasterColumnAttributeList, MasterColumnNameList, MasterFieldDataList))
                    .StartAsCoroutine();
            }
        }
    }

    /// <summary>
    /// テーブルを作り直してデータを挿入する
    /// </summary>
    /// <param name="DAO">Dao.</param>
    /// <param name="MasterColumnAttributeList">Master column attribute list.</param>
    /// <param name="MasterColumnNameList">Master column name list.</param>
    /// <param name="MasterFieldDataList">Master field data list.</param>
    void UpdateTableData(BaseDAO DAO, List<string> MasterColumnAttributeList, List<string> MasterColumnNameList, List<List<string>> MasterFieldDataList)
    {
        // Order matters: dropping first lets CreateTable apply this download's columns, and
        // InsertData needs the new table to exist. The table is replaced, not merged.
        DAO.DropTable();
        DAO.CreateTable(MasterColumnAttributeList, MasterColumnNameList);
        DAO.InsertData(MasterColumnAttributeList, MasterColumnNameList, MasterFieldDataList, false);
    }

    /// <summary>
    /// FieldDataの配列を作る
    /// </summary>
    /// <returns>The field data list.</returns>
    /// <param name="MasterTableName">Master table name.</param>
    /// <param name="JsonNodeMaster">Json node master.</param>
    List<List<string>> CreateFieldDataList(string MasterTableName, JsonNode JsonNodeMaster)
    {
        // Column-major result: one list per column, holding that column's values from every data
        // row in order.
        var FieldDataList = new List<List<string>>();

        // Example: [names, attributes, rowA, rowB] with three columns has count 4, so three lists
        // are made from row 0 and the loop from index 2 adds two values to each.
        int MasterLength = JsonNodeMaster[MasterTableName].Count;

        //適切なFieldDataListを作成する
        FieldDataList = JsonNodeMaster[MasterTableName][0].Get<Dictionary<string, object>>().Select(x => new List<string>()).ToList();
        for (int i = 2; i < MasterLength; ++i)
        {
            var DictionaryKeyValueList = JsonNodeMaster[MasterTableName][i].Get<Dictionary<string, object>>();
            // Values go to columns by position in each row's dictionary, not by key, so data rows
            // must list fields in row 0's order; an extra field throws
            // ArgumentOutOfRangeException.
            foreach (var KeyValueWithIndex in DictionaryKeyValueList.Select((KeyValue, Index) => new { KeyValue, Index }))
            {
                FieldDataList[KeyValueWithIndex.Index].Add(KeyValueWithIndex.KeyValue.Value.ToString());
            }
        }
        return FieldDataList;
    }

    /// <summary>
    /// カラムの属性のリストを作成する
    /// </summary>
    List<string> CreateColumnAttributeList(string MasterTableName, JsonNode JsonNodeMaster)
    {
        // Element 1 gives one attribute per column, in the same order as the names from element 0.
        var ColumnDictionary = JsonNodeMaster[MasterTableName][1].Get<Dictionary<string, object>>();
        var ColumnAttributeList = ColumnDictionary.Select(x => x.Value.ToString()).ToList();
        return ColumnAttributeList;
    }

    /// <summary>
    /// カラムの名前のリストを作成する
    /// </summary>
    List<string> CreateColumnNameList(string MasterTableName, JsonNode JsonNodeMaster)
    {
        // Names are taken from the values of element 0 and its keys are ignored, so only
        // enumeration order ties names to attributes and data.
        var ColumnDictionary = JsonNodeMaster[MasterTableName][0].Get<Dictionary<string, object>>();
        var ColumnNameList = ColumnDictionary.Select(x => x.Value.ToString()).ToList();
        return ColumnNameList;
    }

    /// <summary>
    /// カラムの属性をデバッグログに全て表示させる
    /// </summary>
    void ShowLogForColumnAttributeList(List<string> FieldDataList)
    {
        foreach (string columnattr in FieldDataList)
        {
            Debug.Log(columnattr);
        }
    }

    /// <summary>
    /// Fieldのデータをデバッグログに全て表示させる
    /// </summary>
    void ShowLogForFieldDataList(List<List<string>> FieldDataList)
    {
        // Logs column by column: every value of the first column, then the next.
        foreach (List<string> fieldData in FieldDataList)
        {
            foreach (var str in fieldData) Debug.Log(str);
        }
    }
}
