/// <summary>
/// A stage row stored in the event_stage table, otherwise identical to StageEntity.
/// </summary>
public class EventStageEntity : StageEntity
{
    public static new string TableName = "event_stage";
}
