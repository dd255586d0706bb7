/*
 * Event stage Start, which skips base Start: the area id comes from the current event, and if
 * there is none it returns early.
 */
using UnityEngine;

public class EventStagePresenter : StagePresenter
{
	protected override void Start()
	{
		SVC.Stage.StageTypeValue = StageType.Event;

		EventEntity	EventEntity = SVC.Event.GetNowEventInfo();
		if (EventEntity == null)
		{
			return;
		}

		SVC.Block.AreaId	= EventEntity.Id;

		CellInit();
	}
}
