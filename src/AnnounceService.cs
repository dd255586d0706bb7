/*
 * Builds the announcement lists shown to the player and tracks which announcements the player has
 * read. GetPageInfoList and GetHomeAnnounceInfoList both filter GD.M.AnnounceList to entries
 * inside their display term and wrap each one in an AnnounceDTO. Read state lives in
 * GD.M.PlayerAnnounceList as entries keyed by announcement Id. UpdateToAleareadyRead adds to that
 * list and then recomputes the shared HasAnnounceNoti flag. The remaining methods map an entity's
 * TabType and PopupType strings back to enum values and to popup prefab paths.
 */
using System.Collections.Generic;
using System.Linq;

public class AnnounceService
{
    private readonly int MaxCount = 100;
    private readonly int MaxCountPerPage = 10;

    public List<List<AnnounceDTO>> GetPageInfoList(AnnounceType type)
    {
        List<List<AnnounceDTO>> dtoListList = new List<List<AnnounceDTO>>();
        string tabType = type.ObtainType();
        // Take keeps the first MaxCount matches in list order, and Reverse then flips them, so
        // each page is built from the reversed order; each group returned by Chunks becomes one
        // inner list (page).
        var announceList = GD.M.AnnounceList // リスト
            .Where(e => e.TabType == tabType) // タブ種別が引数に等しい
            .Where(e => GRTimeUtil.IsDurgingTerm(e.StartDate, e.EndDate)) // 最新のアナウンスからリストが作られるので掲載期限が来ていないものを取得
            .Select( e => e)
            .Take(MaxCount)
            .Reverse()
            .ToList();

        foreach (var splitted in announceList.Chunks(MaxCountPerPage))
        {
            List<AnnounceDTO> dtoList = new List<AnnounceDTO>();
            foreach (var each in splitted)
            {
                var dto = new AnnounceDTO(each);
                // IsNew is true exactly when no PlayerAnnounceList entry has this announcement's
                // Id.
                dto.IsNew = !HasAlreadyRead(dto.Entity.Id);
                dtoList.Add(dto);
            }
            dtoListList.Add(dtoList);
        }

        return dtoListList;
    }

    public bool HasAlreadyRead(int AnnounceId)
    {
        return GD.M.PlayerAnnounceList.Any(k => k.Id == AnnounceId);
    }

    public void UpdateToAleareadyRead(int AnnounceId)
    {
        // Returning early keeps PlayerAnnounceList free of duplicate Ids and skips the flag
        // recompute when nothing changed.
        if (HasAlreadyRead(AnnounceId)) { return; }

        var Entity = new PlayerAnnounceEntity();
        Entity.Id = AnnounceId;
        GD.M.PlayerAnnounceList.Add(Entity);

        UpdateHasAnnounceNoti();
    }

    public void UpdateHasAnnounceNoti()
    {
        // All tabs are checked here, not just one, so the flag stays on while any in-term
        // announcement is unread.
        bool enableNoti = GD.M.AnnounceList // リスト
            .Where(e => GRTimeUtil.IsDurgingTerm(e.StartDate, e.EndDate)) //期限内データから
            .Any(e => !HasAlreadyRead(e.Id));

        bool currentNoti = GD.M.PlayerNotiEntity.Value.HasAnnounceNoti;
        // The flag is assigned only when it differs from the stored value.
        if (currentNoti != enableNoti)
        {
            GD.M.PlayerNotiEntity.Value.HasAnnounceNoti = enableNoti;
        }
    }

    public List<AnnounceDTO> GetHomeAnnounceInfoList()
    {
        List<AnnounceDTO> dtoList = new List<AnnounceDTO>();
        // This list has no MaxCount limit and is not reversed, and every entry is already unread,
        // so IsNew is forced to false.
        var announceList = GD.M.AnnounceList // リスト
            .Where(e => e.IsStartup) // ホーム画面表示フラグがONなもの
            .Where(e => GRTimeUtil.IsDurgingTerm(e.StartDate, e.EndDate)) // 最新のアナウンスからリストが作られるので掲載期限が来ていないものを取得
            .Where(e => !HasAlreadyRead(e.Id)) // ポップアップ表示で表示済になっていないもの
            .Select(e => e)
            .ToList();

        foreach (var each in announceList)
        {
            var dto = new AnnounceDTO(each);
            dto.IsNew = false;
            dtoList.Add(dto);
        }
        return dtoList;
    }

    public AnnounceType GetAnnounceTabType(AnnounceDTO dto)
    {
        // List.Find returns default(AnnounceType), the enum's zero value, when no member's
        // ObtainType string matches the entity's TabType.
        var enumList = System.Enum.GetValues(typeof(AnnounceType)).OfType<AnnounceType>().ToList();
        return enumList.Find(x => x.ObtainType() == dto.Entity.TabType);
    }

    public AnnouncePopupType GetAnnouncePopupType(AnnounceDTO dto)
    {
        var enumList = System.Enum.GetValues(typeof(AnnouncePopupType)).OfType<AnnouncePopupType>().ToList();
        return enumList.Find(x => x.ObtainPopupType() == dto.Entity.PopupType);
    }

    public string GetPopupPrefabPath(AnnounceDTO dto)
    {
        var popupType = GetAnnouncePopupType(dto);
        switch (popupType)
        {
            case AnnouncePopupType.Info:
                return Popup.AnnounceInfo.ObtainPath();
            case AnnouncePopupType.Gacha:
                return Popup.AnnounceGacha.ObtainPath();
            case AnnouncePopupType.Event:
                return Popup.AnnounceEvent.ObtainPath();
            case AnnouncePopupType.Image:
                return Popup.AnnounceImage.ObtainPath();
            // Popup types without a case here, including the default returned when no PopupType
            // string matched, produce a null path.
            default:
                return null;
        }
    }
}
