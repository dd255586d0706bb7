/*
 * Shows an item table where tapping an item opens its description popup and confirming that popup
 * reloads the table; Bind is overridden to do nothing.
 */
using UnityEngine;

public class ItemTablePresenter : BaseTablePresenter
{
  protected override void Start()
  {
    base.Start();
    this.TableModel.UpdateTable();
  }

  protected override void Bind()
  {
  }

  protected override void ItemEvent(ItemThumb Thumb)
  {
    var view = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.ItemDesc)));
    var script = view.GetComponent<PopupItem>();
    script.Init(Thumb.Container.Item, false);
    script.OkEvent += () =>
    {
      TableModel.ReloadData(false);
    };
  }
}
