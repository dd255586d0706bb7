using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class PopupSort : BasePopup {
    [SerializeField]
    private Toggle ResetOnToggle;

    /// <summary>
    /// 現在のソートオブジェクト.
    /// </summary>
    protected PlayerSortEntity CurrentSortEntity;
    /// <summary>
    /// ソートエンティティのバックアップ(キャンセル時に使用する).
    /// </summary>
    private PlayerSortEntity BackupSortEntity;

    /// <summary>
    /// ソート対象のリスト.
    /// </summary>
    protected ITable Table;

    /// <summary>
    /// 初期化.
    /// </summary>
    public virtual void Init(PlayerSortEntity SortEntity, ITable Table) {
        this.CurrentSortEntity = SortEntity;
        this.Table = Table;
        // A clone is kept so cancel can restore the settings from before the toggles changed them.
        this.BackupSortEntity = SortEntity.Clone() as PlayerSortEntity;
        this.ToggleInit();

        // 決定
        this.OkEvent = () => {
            Table.UpdateTable();
            this.Hide();
        };

        // 条件リセット.
        this.NoEvent = () => {
            this.ReleaseNo();
            // Every child toggle is cleared first, then the reset toggle is turned back on.
            this.GetComponentsInChildren<Toggle>().ToList().ForEach(toggle => toggle.isOn = false);
            if(this.ResetOnToggle != null){ this.ResetOnToggle.isOn = true; }
            // This changes the entity passed to Init directly, the same object as
            // CurrentSortEntity.
            SortEntity.SortType = SortType.Get;
        };

        // キャンセル処理
        this.ThirdEvent = () => {
            // The saved sort type and filters go back into the object the toggles changed, which
            // the caller holds.
            this.CurrentSortEntity.SortType = this.BackupSortEntity.SortType;
            this.CurrentSortEntity.FilterRare = this.BackupSortEntity.FilterRare;
            this.CurrentSortEntity.FilterAnimal = this.BackupSortEntity.FilterAnimal;
            this.CurrentSortEntity.FilterTerrain = this.BackupSortEntity.FilterTerrain;
            this.CurrentSortEntity.FilterTimeOfDay = this.BackupSortEntity.FilterTimeOfDay;
            this.CurrentSortEntity.FilterItem = this.BackupSortEntity.FilterItem;
            this.Hide();
        };
    }

    /// <summary>
    /// トグル初期化.
    /// </summary>
    private void ToggleInit(){
        this.GetComponentsInChildren<FilterToggle>().ToList().ForEach(filter => filter.Init(this.CurrentSortEntity));
        this.GetComponentsInChildren<SortToggle>().ToList().ForEach(sort => sort.Init(this.CurrentSortEntity));
    }
}
