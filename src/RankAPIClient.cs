//////////////////////////////////////////////////////////////////
// ランキング用のAPIまとめ
//
//////////////////////////////////////////////////////////////////
using System;
using System.Collections.Generic;
using ObvaTro;
using static TaldatixData;
using UnityEngine;
using UniRx;

/// <summary>
/// Each method sends one request to GrainerData.ApiRootPath plus an endpoint, fails after
/// GlobalParameter.TimeOutSeconds, and reads its status from "sc". On success every method except
/// GetRankingList decrypts the returned "grtn" with the server IV, passes it to
/// SVC.Event.SetGrainerToken and calls SavePlayerEntity before the callback. A failed status,
/// network error or timeout calls ShowErrorPop and skips the callback. AddTo ties each subscription
/// to this component's lifetime.
/// </summary>
public class RankAPIClient : SingletonMonoBehaviour<RankAPIClient>
{
    /// <summary>
    /// IsSuccess accepts only Success, and AlreadyRegistered is checked only by RegisterRanking.
    /// </summary>
    public enum StatusCode : int {
        Success = 0,
        Failed = 1,
		AlreadyRegistered = 3,
    }

    /// <summary>
    /// ユーザの登録
    /// </summary>
    public void RegisterRanking(int EventId, string UserId, string Name, Action CB)
    {
        WWWForm _form = new WWWForm();
        // RegisterRanking is the only POST here that sends no token; it receives one in the reply.
        _form.AddField("grid", GrainerData.GrainerId);
        _form.AddField("evid", EventId);
        _form.AddField("uid", UserId);
        _form.AddField("name", Name);

        // The form is posted with APIRequestParam.HeaderInfo as its headers.
        var _url = GrainerData.ApiRootPath + GrainerData.ApiRankRegist;

        ObservableWWW
            .Post(_url, _form, APIRequestParam.HeaderInfo)
            .Timeout(TimeSpan.FromSeconds(GlobalParameter.TimeOutSeconds))
            .Subscribe(receivedData =>
                {
                    // Json解析とステータスコードの正規化
                    JsonNode _json = JsonNode.Parse(receivedData);
                    var _statusCode = (int)_json["sc"].Get<long>();
					// Checked before IsSuccess, so status 3 returns quietly: no ShowErrorPop, no
					// token update and no callback.
					if(_statusCode == (int)StatusCode.AlreadyRegistered)
					{
						return;
					}

                    // サーバー通信に失敗
                    if (!IsSuccess(_json))
                    {
                        ShowErrorPop();
                        return;
                    }

                    var _encryptToken = _json["grtn"].Get<string>();
                    var _decryptToken = AesEncryptor.DecryptIV(_encryptToken, AesEncryptor.GetServerIV());
                    SVC.Event.SetGrainerToken(_decryptToken);
                    // Called after SetGrainerToken, so it runs with the new token in place; CB
                    // follows only after both.
                    GD.M.SavePlayerEntity();

                    // 成功してたら履歴取得用のPHPを呼び出す
                    GRUtil.SafeCall(CB);
                },
                (err) =>
                {
                    // A timeout from the Timeout operator also arrives here as an error.
                    ShowErrorPop();
                }
            )
            .AddTo(this);
    }

    /// <summary>
    /// 得点の送信
    /// </summary>
    public void SendScore(int EventId, string UserId, string Token, int Score, Action CB)
    {
        // スコアにトークンも暗号化して送る
        var _encryptScore = Token + "," + Score.ToString();
        
        // The payload is "Token,Score"; for example token abc and score 1500 give "abc,1500",
        // which is encrypted with the server IV, while the token is also sent separately as grtn.
        _encryptScore = AesEncryptor.EncryptIV(_encryptScore, AesEncryptor.GetServerIV());

        // formの作成
        WWWForm _form = new WWWForm();
        _form.AddField("grid", GrainerData.GrainerId);
        _form.AddField("evid", EventId);
        _form.AddField("uid", UserId);
        _form.AddField("grtn", Token);
        _form.AddField("grs", _encryptScore);

        var _url = GrainerData.ApiRootPath + GrainerData.ApiRankSendScore;

        ObservableWWW
            .Post(_url, _form, APIRequestParam.HeaderInfo)
            .Timeout(TimeSpan.FromSeconds(GlobalParameter.TimeOutSeconds))
            .Subscribe(receivedData =>
            {
				// Json解析とステータスコードの正規化
				JsonNode _json = JsonNode.Parse(receivedData);

                // サーバー通信に失敗
                if (!IsSuccess(_json))
                {
                    ShowErrorPop();
                    return;
                }

                var _encryptToken = _json["grtn"].Get<string>();
                var _decryptToken = AesEncryptor.DecryptIV(_encryptToken, AesEncryptor.GetServerIV());
                SVC.Event.SetGrainerToken(_decryptToken);
                GD.M.SavePlayerEntity();


                // 成功してたら履歴取得用のPHPを呼び出す
                GRUtil.SafeCall(CB);
            },
            (err) =>
            {
                ShowErrorPop();
            }
            )
            .AddTo(this);
    }

    /// <summary>
    /// ランキングの取得
    /// </summary>
    public void GetRanking(int EventId, string UserId, Action<int> CB)
    {
        var _url = GrainerData.ApiRootPath + GrainerData.ApiRankGetRank;

        // GET parameters are appended to the URL; for example EventId 5 adds &evid=5.
        _url += "?grid=" + GrainerData.GrainerId.ToString();
        _url += "&evid=" + EventId.ToString();
        _url += "&uid=" + UserId;

        ObservableWWW
            .GetWWW(_url)
            .Timeout(TimeSpan.FromSeconds(GlobalParameter.TimeOutSeconds))
            .Subscribe(receivedData =>
            {
                                // Json解析とステータスコードの正規化
                JsonNode _json = JsonNode.Parse(receivedData.text);

                // サーバー通信に失敗
                if (!IsSuccess(_json))
                {
                    ShowErrorPop();
                    return;
                }

                // 順位情報取得
                int _rank = (int)_json["rank"].Get<long>();

                // トークンのデコード
                var _encryptToken = _json["grtn"].Get<string>();
                // The token is refreshed and saved before the rank goes to CB.
                var _decryptToken = AesEncryptor.DecryptIV(_encryptToken, AesEncryptor.GetServerIV());
                SVC.Event.SetGrainerToken(_decryptToken);
                GD.M.SavePlayerEntity();

                // 成功してたら履歴取得用のPHPを呼び出す
                GRUtil.SafeCall(CB, _rank);
            },
            (err) =>
            {
                ShowErrorPop();
            }
            )
            .AddTo(this);
    }

    // 順位に限らず情報を取得したい際に使う
    public void GetRankingList(int EventId, string UserId, int Min, int Max, int Rank, Action<List<RankingDTO>> CB)
    {
        // 順位情報を取得する
        var _url = GrainerData.ApiRootPath + GrainerData.ApiRankGetRankList;

        _url += "?grid=" + GrainerData.GrainerId.ToString();
        _url += "&evid=" + EventId.ToString();
        _url += "&min=" + Min.ToString();
        _url += "&max=" + Max.ToString();

        ObservableWWW
            .GetWWW(_url)
            .Timeout(TimeSpan.FromSeconds(GlobalParameter.TimeOutSeconds))
            .Subscribe(receivedData =>
            {
                // Json解析とステータスコードの正規化
                JsonNode _json = JsonNode.Parse(receivedData.text);

                // サーバー通信に失敗
                if (!IsSuccess(_json))
                {
                    ShowErrorPop();
                    return;
                }

                // 順位表の作成
                var _rankingList = new List<RankingDTO>();
                // Keeps at most one row highlighted: only the first row whose rank equals Rank and
                // whose name equals EventName is marked, so two rank-3 rows with that name mark
                // only the first.
                var _isMyRankingSetter = false;
                foreach(JsonNode _ranking in _json["ranking"])
                {
                    int _inRank = (int)_ranking["rank"].Get<long>();
                    string _inName = _ranking["name"].Get<string>();
                    // The score arrives as a JSON string and is parsed with int.Parse, which
                    // throws on text that is not an integer.
                    int _inScore = int.Parse(_ranking["score"].Get<string>());

                    // 過去の優勝履歴を元にした名前のユーザが複数存在すると判定できないので、自分の優勝記録にのみハイライトが付くようにする
                    bool _isMyRanking = _isMyRankingSetter == false && _inRank == Rank && _inName == GD.M.PlayerEntity.Value.EventName;
                    _rankingList.Add(new RankingDTO(_inRank, _inName, _inScore, _isMyRanking));
                    if(_isMyRanking) _isMyRankingSetter = true;
                }

                // An empty ranking array returns without calling CB and without ShowErrorPop.
                if(_rankingList.Count == 0) return;

                GRUtil.SafeCall(CB, _rankingList);
            },
            (err) =>
            {
                ShowErrorPop();
            }
            )
            .AddTo(this);
    }

    /// <summary>
    /// 名前の変更
    /// </summary>
    public void Rename(int EventId, string UserId, string Token, string Name, Action CB)
    {
        // formの作成
        WWWForm _form = new WWWForm();
        _form.AddField("grid", GrainerData.GrainerId);
        _form.AddField("evid", EventId);
        _form.AddField("uid", UserId);
        _form.AddField("name", Name);
        _form.AddField("grtn", Token);

        var _url = GrainerData.ApiRootPath + GrainerData.ApiRankRename;

        ObservableWWW
            .Post(_url, _form, APIRequestParam.HeaderInfo)
            .Timeout(TimeSpan.FromSeconds(GlobalParameter.TimeOutSeconds))
            .Subscribe(receivedData =>
            {
                // Json解析とステータスコードの正規化
                JsonNode _json = JsonNode.Parse(receivedData);

                // サーバー通信に失敗
                if (!IsSuccess(_json))
                {
                    ShowErrorPop();
                    return;
                }

                var _encryptToken = _json["grtn"].Get<string>();
                var _decryptToken = AesEncryptor.DecryptIV(_encryptToken, AesEncryptor.GetServerIV());
                SVC.Event.SetGrainerToken(_decryptToken);
                var _localName = _json["name"].Get<string>();
                // The name echoed by the server becomes EventName, which GetRankingList compares
                // to pick out the player's row.
                GD.M.PlayerEntity.Value.EventName = _localName;
                GD.M.SavePlayerEntity();

                // 成功してたら履歴取得用のPHPを呼び出す
                GRUtil.SafeCall(CB);
            },
            (err) =>
            {
                ShowErrorPop();
            }
            )
            .AddTo(this);
    }

    // ステータスを判定するだけのメソッド
    private bool IsSuccess(JsonNode Json)
    {
        // "sc" is read as a long and narrowed to int before it is compared with Success, which is
        // 0.
        int _statusCode = (int)Json["sc"].Get<long>();
        return _statusCode == (int)StatusCode.Success;
    }

    private void ShowErrorPop()
    {
        // Shared by every failure path in this class.
        GM.I.ShowNetworkErrorPop();
    }
}
