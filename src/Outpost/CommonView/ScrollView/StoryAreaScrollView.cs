/*
 * Area scroll list for the story tab. Init sets ChargeType to Story before the base Init runs.
 * GenerateCell walks the area list from back to front and adds one AreaContent cell for each
 * "Story" area whose player state is not Lock.
 */
namespace Outpost.CommonView.ScrollView
{
	public class StoryAreaScrollView : AbstractAreaScrollRect
	{
		public override void Init(AreaTabToggle TabToggle)
		{
			ChargeType = AreaTabToggle.TabType.Story;
			base.Init(TabToggle);
		}

		protected override void GenerateCell()
		{
			// Writes StageTypeValue on SVC.Stage as part of building this list.
			SVC.Stage.StageTypeValue = StageType.Normal;
			for (int i = GD.M.AreaList.Count - 1; i >= 0; i--)
			{
				AreaEntity s = GD.M.AreaList[i];
				if (s.Type != "Story")
				{
					continue;
				}
				StageState currentState = SVC.Stage.GetPlayerAreaFromArea(s).State;
				if (currentState == StageState.Lock)
				{
					continue;
				}
				UnityEngine.GameObject obj = UnityEngine.Object.Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/01_Quest/SelectArea/AreaContent"));
				CellArea sc = obj.GetComponentInChildren<CellArea>();
				sc.Init(s);
				AddChild(obj);
			}
		}
	}
}
