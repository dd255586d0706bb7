/*
 * Downloads a compressed JSON list of campaigns, filters it for the current app and shows the
 * remaining entries as a chain of popups. LoadInfo calls GetPopupInfo, whose download callback
 * passes the "apps" and "campaigns" nodes to GetAvailablePopupInfo. That method applies skip and
 * interval gates stored in PlayerPrefs, then checks each campaign, and hands the list, sorted by
 * end date, back to be stored in GearBridgeInfoList. ShowPopup takes entries from the front of
 * that list one at a time, so it shows nothing until a download has completed.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Networking;
using UniRx;
using UnityEngine;

public class GearBridgeManager : SingletonMonoBehaviour<GearBridgeManager>
{
    /// <summary>
    /// Each value's ordinal indexes the key table in PlayerDataTypeExt.ObtainKey, so the members
    /// must stay in the same order as that table.
    /// </summary>
    public enum PlayerDataType
    {
        SkipCount,
        LastDisplayedAt,
    }
    
    /// <summary>
    /// Compared with a campaign's integer "setting" field; only 1 (On) lets a campaign through.
    /// </summary>
    public enum DeliverySetting
    {
        On  = 1,
        Off = 2,
    }
    
    public enum Result
    {
        SUCCESS,
        FAILED,
    }
    
    /// <summary>
    /// Platform code that a campaign must list in its "platforms" array; IsTargetOS compares
    /// against it.
    /// </summary>
    private readonly int OsType = 2;
    /// <summary>
    /// GetPlayerData returns this when a PlayerPrefs key has never been written, and the skip and
    /// interval checks treat it as the first run.
    /// </summary>
    private readonly float DefaultValue = -9999f;
    
    [SerializeField]
    private List<GearBridgeInfo> _GearBridgeInfoList = new List<GearBridgeInfo>();
    public List<GearBridgeInfo> GearBridgeInfoList
    {
        get { return _GearBridgeInfoList; }
        set { _GearBridgeInfoList = value; }
    }

    /// <summary>
    /// Set by GetPopupInfo before the request is sent, then used by GetAvailablePopupInfo and
    /// IsDispatchTarget to match ids in the JSON.
    /// </summary>
    private string AppId;
    
    /// <summary>
    /// Returns at once; GearBridgeInfoList is replaced only later, when the asynchronous download
    /// succeeds and the filters pass.
    /// </summary>
    public void LoadInfo()
    {
        Action<List<GearBridgeInfo>> LoadInfo = (infoList) =>
        {
            GearBridgeInfoList = infoList;
        };
        
        GetPopupInfo(GearBridgeData.AppId, LoadInfo);
    }
    
    public void ShowPopup()
    {
        // An empty list ends the chain of popups that the first call started.
        if (GearBridgeInfoList.Count == 0)
        {
            return;
        }
        var info = GearBridgeInfoList[0];
        // The entry is removed before it is shown, so each campaign appears at most once per
        // loaded list, and the recursive call below takes the next one.
        GearBridgeInfoList.RemoveAt(0);
        
        GRPopupGearBridge popup = Instantiate(GRResourceCommon.LoadPrefab(Popup.Info.ObtainPath())).GetComponent<GRPopupGearBridge>();
        popup.Init(info);
        popup.OkEvent = () =>
        {
            // Empty button text means there is no link; GetAvailablePopupInfo turns null button
            // text into an empty string.
            var isUrlDisplayed = !string.IsNullOrEmpty(info.BtnText);
            if(isUrlDisplayed)
            {
                Application.OpenURL(info.Url);    
            }
            // The next popup opens only from this one's hide callback, so popups appear strictly
            // one after another.
            popup.Hide(() =>
            {
                ShowPopup();
            });
        };
    }


    private void GetPopupInfo(string AppId, Action<List<GearBridgeInfo>> SuccessAction = null)
    {
        this.AppId = AppId;
        // The request gives up after GlobalParameter.TimeOutSeconds, and AddTo ties the
        // subscription to this object's lifetime.
        var request = ObservableWWW.GetWWW(GearBridgeData.GearBridgeUrl).Timeout(TimeSpan.FromSeconds(GlobalParameter.TimeOutSeconds));
               request.Subscribe(
                   receivedData =>
                   {
                       // The response body is unzipped into a JSON string before it is parsed.
                       var jsonStr = GD.I.GRParseManager.GetUnzipData(receivedData);
                       var json    = JsonNode.Parse(jsonStr);

                       var jsonNodeApps = json["apps"];
                       var jsonNodeCampaigns = json["campaigns"];
                       
                       GetAvailablePopupInfo(jsonNodeApps, jsonNodeCampaigns, SuccessAction);
                   },
                   err =>
                   {
                   }
               ).AddTo(this);
    }

    private void GetAvailablePopupInfo(JsonNode JsonNodeApps, JsonNode JsonNodeCampaigns, Action<List<GearBridgeInfo>> SuccessAction)
    {
        var InfoList = new List<GearBridgeInfo>();
        
        var appInfo = JsonNodeApps;
        // Looks for the app entry whose _id equals AppId; if no entry matches, appInfo ends up as
        // the last entry in the array.
        foreach (var appInfoJsonNode in JsonNodeApps)
        {
            appInfo = appInfoJsonNode;
            var id = appInfo["_id"].Get<string>();
            if (id == AppId)
            {
                break;
            }
        }
        
        // Both gates read and write PlayerPrefs. Because of short-circuiting, the interval gate is
        // evaluated, and its timestamp updated, only after the skip count has run out. If either
        // gate fails, the method returns without calling SuccessAction, and the stored list stays
        // as it was.
        if(!IsFinishedFirstSkip(appInfo) || !IsFinishedInterval(appInfo)){
            return;
        }
        
        foreach (var CampaignInfoJsonNode in JsonNodeCampaigns)
        {
            var dispatchApps = CampaignInfoJsonNode["dispatchApps"];
            if (!IsDispatchTarget(dispatchApps))
            {
                continue;
            }

            var startDate = CampaignInfoJsonNode["startDate"].Get<string>();
            // ConvertDate appends ":00" before the date is used in the term check and in the
            // conversion to a timestamp.
            ConvertDate(ref startDate);
            var endDate = CampaignInfoJsonNode["endDate"].Get<string>();
            ConvertDate(ref endDate);
            int setting  = int.Parse(CampaignInfoJsonNode["setting"].Get<string>());
            var platforms = CampaignInfoJsonNode["platforms"];
            // An installedDisplay value of 1 lets the campaign through the installed-app check
            // below.
            var installedDisplay = int.Parse(CampaignInfoJsonNode["installedDisplay"].Get<string>()) == 1 ? true : false;
            var targetId = CampaignInfoJsonNode["targetId"].Get<string>();
            var title = CampaignInfoJsonNode["title"].Get<string>();
            
            // A campaign is dropped if it is outside its term, not set to On, not aimed at this
            // platform, or blocked by the installed-app check.
            if (!GRTimeUtil.IsDurgingTerm(startDate, endDate))
            {
                continue;
            }

            if ((DeliverySetting)setting != GearBridgeManager.DeliverySetting.On)
            {
                continue;
            }
            
            if (!IsTargetOS(platforms))
            {
                continue;
            }

            if (!installedDisplay && IsInstalledTargetApp(targetId,JsonNodeApps))
            {
                continue;
            }
            
            // A null button text or URL becomes an empty string, which ShowPopup reads as having
            // no link.
            var Info = new GearBridgeInfo
            {
                Id   = CampaignInfoJsonNode["_id"].Get<string>(),
                Title = title,
                Description = CampaignInfoJsonNode["text"].Get<string>(), 
                BtnText     = CampaignInfoJsonNode["buttonText"].Get<string>() == null ? string.Empty : CampaignInfoJsonNode["buttonText"].Get<string>(),
                Url         = CampaignInfoJsonNode["buttonUrl"].Get<string>() == null ? string.Empty : CampaignInfoJsonNode["buttonUrl"].Get<string>(),
                StartDate = GRTimeUtil.ConvertStringToDate(startDate),
                EndDate = GRTimeUtil.ConvertStringToDate(endDate),
            };
            
            InfoList.Add(Info);
        }

        // Orders the list so that the campaign ending soonest is shown first.
        InfoList.Sort((a, b) =>
        {
            return (int)a.EndDate - (int)b.EndDate;
        });
        GRUtil.SafeCall<List<GearBridgeInfo>>(SuccessAction, InfoList);
    }

    /// <summary>
    /// Returns true when any entry in the platforms array equals OsType; an empty array gives
    /// false.
    /// </summary>
    private bool IsTargetOS(JsonNode Platforms)
    {
        foreach (var platformJsonNode in Platforms)
        {
            var platform = (int)platformJsonNode.Get<long>();
            if (platform == OsType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true when AppId appears among the campaign's dispatchApps ids; an empty array gives
    /// false.
    /// </summary>
    private bool IsDispatchTarget(JsonNode dispatchApps)
    {
        foreach (var dispatchApp in dispatchApps)
        {
            var id = dispatchApp.Get<string>();
            if (id == AppId)
            {
                return true;
            }
        }

        return false;
    }

    private bool IsInstalledTargetApp(string TargetId, JsonNode appInfoList)
    {
        JsonNode appInfo;
        foreach (var appInfoJsonNode in appInfoList)
        {
            appInfo = appInfoJsonNode;
            var id = appInfo["_id"].Get<string>();
            if (id == TargetId)
            {
                break;
            }
        }

        var isInstalled = true;
        return isInstalled;
    }
    
    /// <summary>
    /// Uses a stored counter to skip early chances to show popups. If nothing is stored yet, it
    /// writes skipFirst minus one and returns true, because the local value is still the sentinel,
    /// which is at or below zero. On later calls, a stored value above zero is decremented, saved
    /// and answered with false. Example: skipFirst 3 stores 2, the next two calls store 1 and then
    /// 0 and return false, and the call after that returns true.
    /// </summary>
    private bool IsFinishedFirstSkip(JsonNode appInfo)
    {
        var skipCount = (int)GetPlayerData(PlayerDataType.SkipCount);
        if (Math.Abs(skipCount - DefaultValue) < double.Epsilon)
        {
            var saveSkipCountKey = PlayerDataType.SkipCount.ObtainKey();
            var setValue = (int.Parse(appInfo["skipFirst"].Get<string>()))-1;
            PlayerPrefs.SetFloat(saveSkipCountKey, setValue);
        }
        if (skipCount <= 0)
        {
            return true;
        }
        
        --skipCount;
        var saveKey = PlayerDataType.SkipCount.ObtainKey();
        PlayerPrefs.SetFloat(saveKey, skipCount);
        return false;
    }

    /// <summary>
    /// Returns true, and saves the current time as the last display, when no time is stored yet or
    /// skipInterval has passed since the stored time. Example: with 1000 stored and skipInterval
    /// 600, it passes once GetNow returns 1600 or more.
    /// </summary>
    private bool IsFinishedInterval(JsonNode appInfo)
    {
        var lastDisplayedAt = GetPlayerData(PlayerDataType.LastDisplayedAt);
        var skipInterval = long.Parse(appInfo["skipInterval"].Get<string>());
        var now = GRTimeUtil.GetNow();

        if (Math.Abs(lastDisplayedAt - DefaultValue) < double.Epsilon || lastDisplayedAt + skipInterval <= now)
        {
            var saveKey = PlayerDataType.LastDisplayedAt.ObtainKey();
            PlayerPrefs.SetFloat(saveKey, (int)now);
            return true;
        }
        
        return false;
    }
    
    private void ConvertDate(ref String Date)
    {
        Date = Date + ":00";
    }
    
    private float GetPlayerData(PlayerDataType Type)
    {
        var key = Type.ObtainKey();
        var val = PlayerPrefs.GetFloat(key, DefaultValue);
        return val;
    }
    
    /// <summary>
    /// Content of one popup, built from a campaign entry; EndDate decides the display order.
    /// </summary>
    public struct GearBridgeInfo
    {
        public string Id;
        public string Title;
        public string Description;
        public string BtnText;
        public string Url;
        public long StartDate;
        public long EndDate;
    }
}

/// <summary>
/// Maps a PlayerDataType to its PlayerPrefs key name by the enum ordinal.
/// </summary>
public static class PlayerDataTypeExt
{
    public static string ObtainKey(this GearBridgeManager.PlayerDataType value)
    {
        string[] table = {
            "skip_count",
            "last_displayed_at"
        };
        return table[(int)value];
    }
}
