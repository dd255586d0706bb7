/// <summary>
/// Shared base type for the stage cell models below; it adds nothing of its own.
/// </summary>
public class BaseStageCellModel : BaseReusableCellModel
{
}

public class StageBattleCellModel : BaseStageCellModel
{
    public StageBattleCellModel(StageEntity StageEntity)
    {
        this.StageEntity = StageEntity;
    }
    public StageEntity StageEntity { get; private set; }

}

public class StageEmptyCellModel : BaseStageCellModel
{
}

public class StageScenarioCellModel : BaseStageCellModel
{
    public StageScenarioCellModel(StageEntity StageEntity)
    {
        this.StageEntity = StageEntity;
    }
    public StageEntity StageEntity { get; private set; }
}
