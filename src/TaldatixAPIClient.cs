/*
 * Talks to the Taldatix server for account sign-in, spend logs, action logs and partial
 * compensation claims. It uses UniRx ObservableWWW requests with a shared timeout, and AddTo ties
 * each subscription to this component's lifetime. Several responses carry an "sc" status, checked
 * by IsSuccess, and an encrypted "tn" token that UpdateToken decrypts into the player account
 * entity; later requests send that token back, so it has to be stored before the next request is
 * built. Spend and action logs go through two FIFO queues, so only one request of each kind is in
 * flight and callbacks fire in enqueue order. GetUserInfo may chain into RequestPartialComp to
 * claim compensation items listed in its response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using MiniJSON;
using ObvaTro;
using UnityEngine;
using System.Linq;

public class TaldatixAPIClient : SingletonMonoBehaviour<TaldatixAPIClient>
{
	/// <summary>
	/// Pending spend-log requests. The head stays queued while its request runs and is dequeued
	/// only after its callback, so a non-empty queue means a request is already in flight.
	/// </summary>
	private Queue<RequestSpendLogParam> RequestSpendLogParamQueue = new Queue<RequestSpendLogParam>();
	/// <summary>
	/// Same scheme as the spend-log queue, used for action logs.
	/// </summary>
	private Queue<RequestActionLogParam> RequestActionLogParamQueue = new Queue<RequestActionLogParam>();

	/// <summary>
	/// Mirrors the numeric "sc" response field; IsSuccess treats any value other than 0 as failure,
	/// including values outside this enum.
	/// </summary>
	public enum StatusCode
	{
		/// <summary>成功</summary>
		Success = 0,
		/// <summary>失敗</summary>
		Failed = 1
	}

	/// <summary>
	/// One queued spend-log call: the data to post plus the caller's callbacks, which
	/// DoRequestSpendLogNext runs when the request ends.
	/// </summary>
	private class RequestSpendLogParam
	{
		public SpendVO SpendVO;
		public Action SucceededCB;
		public Action FailedCB;
	}

	private class RequestActionLogParam
	{
		public TaldatixData.ActionLogType Type;
		public string LogText;
		public Action SucceededCB;
		public Action FailedCB;
	}

	/// <summary>
	/// An account counts as existing only when Td is neither empty nor "0". Existing accounts send
	/// td with sgi=3 on resume or sgi=2 otherwise; new ones send only sgi=1 and receive td and usid
	/// back. A bad status, network error or timeout shows the error popup and calls FailedCB; a
	/// banned account shows the ban popup and calls neither callback.
	/// </summary>
	public void GetUserInfo (bool IsResume, Action SucceededCB, Action FailedCB = null)
	{
		var apiPath = TaldatixData.ApiRootPath + TaldatixData.ApiGtu;
		var hasAccount = !string.IsNullOrEmpty (GD.M.PlayerAccountEntity.Value.Td) && GD.M.PlayerAccountEntity.Value.Td != "0";
		if (hasAccount) {
			var apiParamValue = IsResume ? 3 : 2;
			// The query uses APIRequestParam.Td, not the entity's Td checked above.
			apiPath += "?td=" + TaldatixData.APIRequestParam.Td;
			apiPath += "&sgi=" + apiParamValue.ToString ();
		} else {
			apiPath += "?sgi=1";
		}

		ObservableWWW.Get (apiPath)
    		.Timeout (TimeSpan.FromSeconds (GlobalParameter.TimeOutSeconds))
    		.Subscribe(
    			receivedData => {
    				var json = JsonNode.Parse (receivedData);
                    bool isValid = IsSuccess(json);
    				if (!isValid) {
						ShowErrorPop();
						GRUtil.SafeCall (FailedCB);
    					return;
    				}
    				if (hasAccount) {
						UpdateToken(json, false);
						GD.M.PlayerAccountEntity.Value.BLD = json["bld"].Get<string>();
					} else {
						UpdateToken(json, false);
						GD.M.PlayerAccountEntity.Value.Td = json["td"].Get<string>();
						GD.M.PlayerAccountEntity.Value.Usid = json["usid"].Get<string>();
					}
					GD.M.SavePlayerAccountEntity ();

					// 利用停止
					var isBanned = json["bn"].Get<long>() == 1L;
					// A banned account returns here after the account data above has already been
					// saved.
					if (isBanned) {
						GM.I.ShowDataDisabledPop (GlobalWord.AccountBanWord);
                        return;
                    }

                    //dh(ハッシュ値チェックフラグ)取得処理追加
					string decryptedDataHash = ObvaTro.AesEncryptor.DecryptIV(json["dh"].Get<string>(), ObvaTro.AesEncryptor.GetServerIV());
                    decryptedDataHash = GRUtil.CommaToArrayStr(decryptedDataHash).Last();
                    GD.I.IsSkipHashValidateFromGtu = int.Parse(decryptedDataHash) == 1;

                    // Compensation entries in cpt are processed only when IsMasterCash is true;
                    // otherwise the call succeeds here.
                    if (!GM.I.IsMasterCash)
                    {
                        GRUtil.SafeCall(SucceededCB);
                        return;
                    }

                    // The first pass decodes every cmd id so they can all be claimed in one
                    // RequestPartialComp call.
                    List<int> cmdList = new List<int>();
                    JsonNode cptJson = json["cpt"];
                    foreach (JsonNode item in cptJson)
                    {
                        int tempCmd = int.Parse(ParseObfuscatedString(item["cmd"].Get<string>(), GD.M.PlayerAccountEntity.Value.Tn));
                        cmdList.Add(tempCmd);
                    }

					if (cmdList.Count > 0) {
						RequestPartialComp(cmdList, () => {

	                        // 個別プレミアムお知らせ機能
	                        foreach (JsonNode item in cptJson) {
    	                        int cmd = int.Parse (ParseObfuscatedString (item["cmd"].Get<string>(), GD.M.PlayerAccountEntity.Value.Tn));
	                            // Ids already recorded in PlayerPrivateCompList are skipped, so
	                            // the same compensation is not granted twice.
	                            if (SVC.Entity.HasPlayerPrivateCompEntity(cmd)) {
	                                continue;
	                            }
	                            int itd = int.Parse (ParseObfuscatedString (item["itd"].Get<string>(), GD.M.PlayerAccountEntity.Value.Tn));
	                            string ms = item["ms"].Get<string>();
	                            int am = int.Parse (ParseObfuscatedString (item["am"].Get<string>(), GD.M.PlayerAccountEntity.Value.Tn));
						        SVC.Compensation.AddItem (itd, am, ms);
    	                        PlayerPrivateCompEntity entity = new PlayerPrivateCompEntity ();
    	                        // Ids follow the current list size: with 3 entries the new one
    	                        // gets 4.
    	                        entity.Id = GD.M.PlayerPrivateCompList.Count + 1;
    	                        entity.CompensationId = cmd;
    	                        entity.CreatedAt = (int)GRTimeUtil.GetNow ();
    	                        GD.M.PlayerPrivateCompList.Add (entity);
	                        }
	                        // Player data is saved once after all grants, before SucceededCB.
	                        GD.M.SavePlayerData ();
	                        GRUtil.SafeCall (SucceededCB);
	                        
						}, FailedCB);
						// Returning here keeps SucceededCB from running before the claim finishes;
						// RequestPartialComp's callbacks decide the outcome, and its failure goes
						// straight to FailedCB.
						return;
					}
    				
                    GRUtil.SafeCall (SucceededCB);
    			},
    			err => {
					ShowErrorPop();
					GRUtil.SafeCall (FailedCB);
    			}
    		)
    		.AddTo (this);
	}

    /// <summary>
    /// Sending starts only when the queue was empty before this call; otherwise the running chain
    /// reaches this entry later.
    /// </summary>
    public void RequestSpendLog (SpendVO SpendVO, Action SucceededCB, Action FailedCB = null)
    {
        RequestSpendLogParam Param = new RequestSpendLogParam ();
        Param.SpendVO = SpendVO;
        Param.SucceededCB = SucceededCB;
        Param.FailedCB = FailedCB;
        RequestSpendLogParamQueue.Enqueue (Param);
        if (RequestSpendLogParamQueue.Count == 1) 
        {
            DoRequestSpendLog (DoRequestSpendLogNext);
        }
    }

    /// <summary>
    /// Runs the finished entry's callback, then removes it and sends the next, so a failed entry
    /// does not stop the queue.
    /// </summary>
    void DoRequestSpendLogNext (bool IsSuccess, RequestSpendLogParam Param)
    {
        if (IsSuccess) 
        {
            GRUtil.SafeCall (Param.SucceededCB);
        } 
        else 
        {
            GRUtil.SafeCall (Param.FailedCB);
        }
        RequestSpendLogParamQueue.Dequeue ();
        DoRequestSpendLog (DoRequestSpendLogNext);
    }

    /// <summary>
    /// Sends the head entry without removing it; an empty queue returns at once, which ends the
    /// chain.
    /// </summary>
    void DoRequestSpendLog (Action<bool,RequestSpendLogParam> CB)
    {
        if (RequestSpendLogParamQueue.Count == 0)
        {
            return;
        }
        
        RequestSpendLogParam Param = RequestSpendLogParamQueue.Peek ();
        string apiPath = TaldatixData.ApiRootPath + TaldatixData.ApiSp;
        // spa carries "Tn,Spa" encrypted with the server IV, tying the value to the current token;
        // for example, token T and Spa 50 give the plaintext "T,50".
        string encStp = AesEncryptor.EncryptIV (GD.M.PlayerAccountEntity.Value.Tn + "," + Param.SpendVO.Spa, AesEncryptor.GetServerIV());
        WWWForm form = new WWWForm ();
        form.AddField ("td", GD.M.PlayerAccountEntity.Value.Td);
		form.AddField ("tn", GD.M.PlayerAccountEntity.Value.Tn);
        form.AddField ("stp", Param.SpendVO.Stp);
        form.AddField ("spa", encStp);
        form.AddField ("otd", Param.SpendVO.Otd);
        form.AddField ("am", Param.SpendVO.Am);
        // odl is sent only when there are entries, as JSON shaped
        // {"data":[{"itd":Previous,"am":Current}, ...]} with one object per entry.
        if (Param.SpendVO.Odl.Count != 0)
        {
            List<Dictionary<string, object>> dataList = new List<Dictionary<string, object>> ();
            Dictionary<string, object> userSpendDataJsonHash;
            for (int i = 0; i < Param.SpendVO.Odl.Count; i++)
            {
                userSpendDataJsonHash = new Dictionary<string, object> 
                {
                    {"itd",Param.SpendVO.Odl[i].Previous},
                    {"am",Param.SpendVO.Odl[i].Current}
                };
                dataList.Add (userSpendDataJsonHash);        
            }
            Dictionary<string, object> userSpendDataHash = new Dictionary<string, object> 
            {
                {"data", dataList}
            };
            string odlJson = MiniJSON.Json.Serialize (userSpendDataHash);
            form.AddField ("odl", odlJson);
        }
    
        ObservableWWW.Post (apiPath, form, TaldatixData.APIRequestParam.HeaderInfo)
            .Timeout (TimeSpan.FromSeconds (GlobalParameter.TimeOutSeconds))
            .Subscribe (
               receivedData => {
                   var json = JsonNode.Parse (receivedData);
                   var isValid = IsSuccess (json);
                   if (!isValid) {
					   ShowErrorPop();
                       GRUtil.SafeCall (CB, false, Param);
                       return;
                   }
                   // The new token is decrypted and saved before the queue moves on, so the next
                   // entry posts it.
                   UpdateToken (json);
					GRUtil.SafeCall (CB, true, Param);
               },
               err => {
				   ShowErrorPop();
                   GRUtil.SafeCall (CB, false, Param);
               }
           ).AddTo (this);
    }

    /// <summary>
    /// Queues an action-log GET the same way spend logs are queued; both callbacks are optional.
    /// </summary>
    public void RequestActionLog (TaldatixData.ActionLogType Type, string LogText, Action SucceededCB = null, Action FailedCB = null)
    {
        RequestActionLogParam Param = new RequestActionLogParam ();
        Param.Type = Type;
        Param.LogText = LogText;
        Param.SucceededCB = SucceededCB;
        Param.FailedCB = FailedCB;
        RequestActionLogParamQueue.Enqueue (Param);
        if (RequestActionLogParamQueue.Count == 1) 
        {
            DoRequestActionLog (DoRequestActionLogNext);
        }
    }

    void DoRequestActionLogNext (bool IsSuccess, RequestActionLogParam Param)
    {
        if (IsSuccess) 
        {
            GRUtil.SafeCall (Param.SucceededCB);
        } 
        else 
        {
            GRUtil.SafeCall (Param.FailedCB);
        }
        RequestActionLogParamQueue.Dequeue ();
        DoRequestActionLog (DoRequestActionLogNext);
    }

    void DoRequestActionLog (Action<bool,RequestActionLogParam> CB)
    {
        if (RequestActionLogParamQueue.Count == 0)
        {
            return;
        }
        RequestActionLogParam Param = RequestActionLogParamQueue.Peek ();
        string apiPath = TaldatixData.ApiRootPath + TaldatixData.ApiAct;
        apiPath += "?td=" + TaldatixData.APIRequestParam.Td;
        apiPath += "&type=" + Param.Type.ObtainParam ();
        // LogText is appended as-is after the type value, so any extra parameters it adds need
        // their own leading &.
        apiPath += Param.LogText;
    
        ObservableWWW.Get (apiPath, TaldatixData.APIRequestParam.HeaderInfo)
            .Timeout (TimeSpan.FromSeconds (GlobalParameter.TimeOutSeconds))
            .Subscribe (
                receivedData => {
                    var json = JsonNode.Parse (receivedData);
                    var isValid = IsSuccess (json);
                    if (!isValid) {
						ShowErrorPop();
                        GRUtil.SafeCall (CB, false, Param);
                        return;
                    }
                    // Action-log responses do not update the token.
                    GRUtil.SafeCall (CB, true, Param);
                },
                err => {
                    // Network errors and timeouts fail the entry without the error popup.
                    GRUtil.SafeCall (CB, false, Param);
                }
            ).AddTo (this);
    }

    /// <summary>
    /// Decrypts the "tn" field with the server IV and stores it; ShouldUpdateDB false leaves saving
    /// to the caller.
    /// </summary>
    public void UpdateToken (JsonNode json, bool ShouldUpdateDB = true) {
        var encToken = json ["tn"].Get<string>();
        var currentToken = AesEncryptor.DecryptIV (encToken, AesEncryptor.GetServerIV ());
        UpdateToken (currentToken, ShouldUpdateDB);
    }

    public void UpdateToken (string tn, bool ShouldUpdateDB = true) {
        GD.M.PlayerAccountEntity.Value.Tn = tn;
        if (ShouldUpdateDB) {
            GD.M.SavePlayerAccountEntity ();
        }
    }

    /// <summary>
    /// Fails at once without an account; otherwise posts the ids and saves the returned token
    /// before SucceededCB. The list must be non-empty, which GetUserInfo checks, because the
    /// trailing-comma removal assumes at least one entry.
    /// </summary>
    void RequestPartialComp (List<int> CmdList, Action SucceededCB, Action FailedCB = null)
    {
        var apiPath = TaldatixData.ApiRootPath + TaldatixData.ApiUpcpt;
        var hasAccount = !string.IsNullOrEmpty (GD.M.PlayerAccountEntity.Value.Td) && GD.M.PlayerAccountEntity.Value.Td != "0";
        if (!hasAccount) {
            GRUtil.SafeCall (FailedCB);
            return;
        }
        WWWForm form = new WWWForm();
        form.AddField ("td", GD.M.PlayerAccountEntity.Value.Td);
        form.AddField ("tn", GD.M.PlayerAccountEntity.Value.Tn);
        string CmdListStr = string.Empty;
        foreach (var item in CmdList) {
            // Each id is encrypted as "Tn,id" and followed by a comma; ids 5 and 7 give
            // "E(Tn,5),E(Tn,7)," before the last comma is cut.
            CmdListStr += AesEncryptor.EncryptIV(GD.M.PlayerAccountEntity.Value.Tn + "," + item.ToString(), AesEncryptor.GetServerIV()) + ",";
        }
        CmdListStr = CmdListStr.Remove(CmdListStr.Length-1);
        form.AddField("data", CmdListStr);

        
        ObservableWWW.Post(apiPath, form, TaldatixData.APIRequestParam.HeaderInfo)
            .Timeout(TimeSpan.FromSeconds(GlobalParameter.TimeOutSeconds))
            .Subscribe(
            receivedData => {
                var json = JsonNode.Parse(receivedData);
                var isValid = IsSuccess(json);
                if (!isValid) {
					ShowErrorPop();
					GRUtil.SafeCall (FailedCB);
                    return;
                }
                UpdateToken(json, true);
                GRUtil.SafeCall(SucceededCB);
            },
            err => {
                ShowErrorPop();
                GRUtil.SafeCall(FailedCB);
            }
            ).AddTo(this);
    }

	private bool IsSuccess(JsonNode Json)
	{
        // Reads "sc" as a long and compares it with 0 through StatusCode.
        var scValue = (int)Json ["sc"].Get<long>();
        var sc = (StatusCode)scValue;
        return sc == StatusCode.Success;
	}

	void ShowErrorPop()
	{
		GM.I.ShowNetworkErrorPop ();
	}
	
		/// <summary>
		/// Decrypts a server value and drops the leading "token," prefix by length only: with token
		/// "ab" and plaintext "ab,42" the first 3 characters go, leaving "42".
		/// </summary>
		string ParseObfuscatedString(string obfuscatedStr, string token)
		{
		string plainText = AesEncryptor.DecryptIV (obfuscatedStr, AesEncryptor.GetServerIV ());
		string id = token + ",";
		plainText = plainText.Remove (0, id.Length);
		return plainText;
	}

#region Debuger
    /// <summary>
    /// The Conditional attribute removes calls to this method unless DEBUG_UNITY is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_UNITY")]
    protected void ShowDebugErrorPopup(System.Exception err, string url = null)
    {

        if (string.IsNullOrEmpty(url))
            return;

    }

    #endregion
}
