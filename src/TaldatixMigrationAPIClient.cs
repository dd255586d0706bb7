/*
 * Drives account data migration against the Taldatix server: generating a migration id, validating
 * an id, migrating with a user id and migration id, and confirming completion. Each request
 * reports a MigrationResult through its callback, plus a file path prefix for validation, instead
 * of showing popups. Failures that arrive as WWWErrorException are caught and mapped from the
 * error body's migration status code. Timeouts and other errors reach the Subscribe error handler
 * and become ErrorAPI. The migration id is sent encrypted with the server IV, and successful
 * generation stores the returned id and prefix in DataMigrationData.
 */
using System;
using System.Text;
using UniRx;
using MiniJSON;
using ObvaTro;
using UnityEngine;

public class TaldatixMigrationAPIClient : SingletonMonoBehaviour<TaldatixMigrationAPIClient>
{
    /// <summary>
    /// With an empty Td this reports ErrorUnInitialized without sending anything.
    /// </summary>
    public void RequestGenerateMigrationId (Action<MigrationResult> CB) {
        if (GD.M.PlayerAccountEntity.Value.Td == string.Empty) {
            GRUtil.SafeCall (CB, MigrationResult.ErrorUnInitialized);
            return;
        }

        var apiPath = TaldatixData.ApiRootPath + TaldatixData.ApiMigrateRg;
        WWWForm form = new WWWForm ();
        form.AddField ("td", GD.M.PlayerAccountEntity.Value.Td);
		form.AddField ("tn", GD.M.PlayerAccountEntity.Value.Tn);
        form.AddField ("plId", DataMigrationData.PlatformId);
        ObservableWWW.Post (apiPath, form, TaldatixData.APIRequestParam.HeaderInfo)
            .Timeout (TimeSpan.FromSeconds (GlobalParameter.TimeOutSeconds))
            .CatchIgnore((WWWErrorException ex) => 
            {
                MigrationResult ret = MigrationResult.ErrorAPI;
                var resData = new DataMigrationResponseData(ex.Text);
                switch (resData.MSC)
                {
                    case DataMigrationResponseData.MigrationStatusCode.AlreadyExist:
                        ret = MigrationResult.ErrorAPI;
                        break;
                    case DataMigrationResponseData.MigrationStatusCode.RestrictionPeriod:
                        ret = MigrationResult.ErrorRestrictionPeriod;
                        break;
                }
                GRUtil.SafeCall(CB, ret);
            })
            .Subscribe (
               receivedData => 
               {
                   var json = JsonNode.Parse(receivedData);
                   var resultData = new DataMigrationResponseData(json);
                   // A body that parses but reports failure gives ErrorAPI without touching the
                   // token.
                   if (!resultData.IsSuccess) {
                        GRUtil.SafeCall (CB, MigrationResult.ErrorAPI);
                        return;
                   }
                   
                    // The token is saved before the status is inspected, so later requests use it
                    // even if this call goes on to report an error.
                    CLI.Taldatix.UpdateToken(json, true);
                    DataMigrationResponseData.MigrationStatusCode resCode = resultData.MSC;
                    // AlreadyExist and RestrictionPeriod in a successful response still end in
                    // Success here if RD and PPX are present; any other code gives ErrorAPI.
                    switch (resCode)
                    {
                        case DataMigrationResponseData.MigrationStatusCode.Success:
                        case DataMigrationResponseData.MigrationStatusCode.AlreadyExist:
                        case DataMigrationResponseData.MigrationStatusCode.RestrictionPeriod:
                        break;
                        default:
                        GRUtil.SafeCall (CB, MigrationResult.ErrorAPI);
                        return;
                    }

                    string RD = resultData.RD;
                    string PPX = resultData.PPX;
                    if (string.IsNullOrEmpty(RD) || string.IsNullOrEmpty(PPX)) {
                        GRUtil.SafeCall (CB, MigrationResult.ErrorAPI);
                        return;
                    }
                       
                    // Both values are saved through SavePlayerDataMigrationEntity before the
                    // caller sees Success.
                    DataMigrationData.MigrationID = RD;
                    DataMigrationData.FilePathPrefix = PPX;
                    GD.M.SavePlayerDataMigrationEntity();
                    GRUtil.SafeCall (CB, MigrationResult.Success);
               },
               err => {
                   // Timeouts and errors other than WWWErrorException end here.
                   GRUtil.SafeCall (CB, MigrationResult.ErrorAPI);
               }
           ).AddTo (this);
    }

    /// <summary>
    /// The id is encrypted with the server IV and URL-encoded into the query. CB is invoked
    /// directly, not through SafeCall, so it must not be null.
    /// </summary>
    public void RequestValidateMigrationID (string MigrationID, Action<MigrationResult, string> CB) {
        string apiPath = TaldatixData.ApiRootPath + TaldatixData.ApiMigrateVd;
        apiPath += "?td=" + TaldatixData.APIRequestParam.Td;
        apiPath += "&erd=" + GRUtil.GetUrlEncodedText(AesEncryptor.EncryptIV(MigrationID, AesEncryptor.GetServerIV()));
        ObservableWWW.GetWWW (apiPath)
            .Timeout (TimeSpan.FromSeconds (GlobalParameter.TimeOutSeconds))
            .CatchIgnore((WWWErrorException ex) => 
            {
                // Error-body mapping: RestrictionPeriod gives ErrorRestrictionPeriod, InvalidPair
                // gives ErrorInvalidId, AlreadyMigrated gives ErrorUsedId, and anything else gives
                // ErrorAPI. The prefix is always empty on this path.
                MigrationResult ret = MigrationResult.ErrorAPI;
                var resData = new DataMigrationResponseData(ex.Text);
                switch (resData.MSC)
                {
                    case DataMigrationResponseData.MigrationStatusCode.RestrictionPeriod:
                        ret = MigrationResult.ErrorRestrictionPeriod;
                        break;
                    case DataMigrationResponseData.MigrationStatusCode.InvalidPair:
                        ret = MigrationResult.ErrorInvalidId;
                        break;
                    case DataMigrationResponseData.MigrationStatusCode.AlreadyMigrated:
                        ret = MigrationResult.ErrorUsedId;
                        break;
                }
                CB(ret, string.Empty);
            })
            .Subscribe (
               response => 
               {
                    // GetWWW yields the WWW object, so the body is read from its text.
                    string receivedData = response.text;
                    var json = JsonNode.Parse(receivedData);
                    var resData = new DataMigrationResponseData(json);
                    if (!resData.IsSuccess) {
                        CB (MigrationResult.ErrorAPI, string.Empty);                        
                        return;
                    }
                    // Only Success returns the PPX prefix; any unlisted status in a successful
                    // response is treated as an invalid id.
                    switch(resData.MSC)
                    {
                        case DataMigrationResponseData.MigrationStatusCode.Success:
                            CB (MigrationResult.Success, resData.PPX);
                            break;
                        case DataMigrationResponseData.MigrationStatusCode.RestrictionPeriod:
                            CB (MigrationResult.ErrorRestrictionPeriod, string.Empty);
                            break;
                        default:
                            CB (MigrationResult.ErrorInvalidId, string.Empty);
                            break;
                    }
               },
               err => {
                   CB (MigrationResult.ErrorAPI, string.Empty);            // 結果返しで致命的なエラーは出したくない
               }
           ).AddTo (this);
    }

    /// <summary>
    /// There is no CatchIgnore here, so every HTTP error and timeout gives ErrorAPI through the
    /// error handler.
    /// </summary>
    public void RequestConfirmMigrationFinished (string MigraitonID, Action<MigrationResult> CB) {
        string apiPath = TaldatixData.ApiRootPath + TaldatixData.ApiMigrateAd;
        apiPath += "?td=" + TaldatixData.APIRequestParam.Td;
        apiPath += "&erd=" + GRUtil.GetUrlEncodedText(AesEncryptor.EncryptIV(MigraitonID, AesEncryptor.GetServerIV()));
        ObservableWWW.GetWWW (apiPath)
            .Timeout (TimeSpan.FromSeconds (GlobalParameter.TimeOutSeconds))
            .Subscribe (
               receivedData => 
               {
                    var json = JsonNode.Parse(receivedData.text);
                    var resData = new DataMigrationResponseData(json);
                    MigrationResult ret = MigrationResult.ErrorAPI;
                    // A successful response with the used flag set means the id was already used;
                    // without it the result is Success, and a failed status leaves ErrorAPI.
                    if (resData.IsSuccess)
                    {
                        if (resData.IsUsedMigrationID)
                        {
                            ret = MigrationResult.ErrorUsedId;    
                        }
                        else{
                            ret = MigrationResult.Success;
                        }
                    }
                    GRUtil.SafeCall (CB, ret);
               },
               err => {
                   GRUtil.SafeCall (CB, MigrationResult.ErrorAPI);
               }
           ).AddTo (this);
    }

    public void RequestMigrate (string InputUserId, string InputMigrationId, Action<MigrationResult> CB) {
        
        // With an empty Td this reports ErrorInvalidId without sending anything.
        if (GD.M.PlayerAccountEntity.Value.Td == string.Empty) {
            GRUtil.SafeCall (CB, MigrationResult.ErrorInvalidId);
            return;
        }
        
        var apiPath = TaldatixData.ApiRootPath + TaldatixData.ApiMigrateMg;
        WWWForm form = new WWWForm ();
        // The migration id is sent encrypted in the form body as erd, next to the typed user id as
        // ipId.
        form.AddField ("erd", AesEncryptor.EncryptIV(InputMigrationId, AesEncryptor.GetServerIV()));
        form.AddField ("td", GD.M.PlayerAccountEntity.Value.Td);
		form.AddField ("tn", GD.M.PlayerAccountEntity.Value.Tn);
        form.AddField ("ipId", InputUserId);
        form.AddField ("plId", DataMigrationData.PlatformId);
        ObservableWWW.Post(apiPath, form, TaldatixData.APIRequestParam.HeaderInfo)
            .Timeout (TimeSpan.FromSeconds (GlobalParameter.TimeOutSeconds))
            .CatchIgnore((WWWErrorException ex) =>
            {
                // Error-body mapping: NotExist and InvalidPair give ErrorInvalidId,
                // RestrictionPeriod gives its own result, and anything else gives ErrorAPI.
                MigrationResult ret = MigrationResult.ErrorAPI;
                var resData = new DataMigrationResponseData(ex.Text);
                switch (resData.MSC)
                {
                    case DataMigrationResponseData.MigrationStatusCode.NotExist:
                    case DataMigrationResponseData.MigrationStatusCode.InvalidPair:
                        ret = MigrationResult.ErrorInvalidId;
                        break;
                    case DataMigrationResponseData.MigrationStatusCode.RestrictionPeriod:
                        ret = MigrationResult.ErrorRestrictionPeriod;
                        break;
                    default:
                        ret = MigrationResult.ErrorAPI;
                        break;
                }
                GRUtil.SafeCall(CB, ret);
            })
            .Subscribe
            (
                receivedData => {
                    var json = JsonNode.Parse(receivedData);
                    var resultData = new DataMigrationResponseData(json);
                    if (!resultData.IsSuccess) {
                        GRUtil.SafeCall (CB, MigrationResult.ErrorAPI);
                        return;
                    }

                    // A successful status alone is not enough: the response must also mark the id
                    // as used, otherwise the result is ErrorAPI.
                    if (!resultData.IsUsedMigrationID) {
                        GRUtil.SafeCall(CB, MigrationResult.ErrorAPI);
                        return;
                    }
                    
                    MigrationResult ret;
                    switch (resultData.MSC)
                    {
                        case DataMigrationResponseData.MigrationStatusCode.Success:
                            ret = MigrationResult.Success;
                            // Only on Success is the used flag stored locally and saved, before
                            // the callback runs.
                            DataMigrationData.IsUsedMigrationID = true;
                            GD.M.SavePlayerDataMigrationEntity();
                            break;
                        case DataMigrationResponseData.MigrationStatusCode.NotExist:
                        case DataMigrationResponseData.MigrationStatusCode.InvalidPair:
                            ret = MigrationResult.ErrorInvalidId;
                            break;
                        case DataMigrationResponseData.MigrationStatusCode.RestrictionPeriod:
                            ret = MigrationResult.ErrorRestrictionPeriod;
                            break;
                        default:
                            ret = MigrationResult.ErrorAPI;
                            break;
                    }
                    GRUtil.SafeCall (CB, ret);
                },
                err => {
                    // Timeouts and errors other than WWWErrorException end here as ErrorAPI.
                    GRUtil.SafeCall (CB, MigrationResult.ErrorAPI);
                }
            ).AddTo (this);
    }

    void ShowErrorPop () {
        GM.I.ShowNetworkErrorPop ();
    }

    #region Debuger

    /// <summary>
    /// Calls are compiled out unless DEBUG_UNITY is defined. The method builds a text from the
    /// error, the URL when given, and the form body decoded as UTF-8.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_UNITY")]
    void ShowDebugErrorPopup (System.Exception err, string url = null,WWWForm form = null) 
    {
        string errStr = "err=" + err;

        if (!string.IsNullOrEmpty (url)) {
            errStr += "\n\nurl=" + url;
        }

        if (form != null) 
        {
            errStr += "} form.data={" + Encoding.UTF8.GetString (form.data) + "}";
        }
    }
    #endregion
}
