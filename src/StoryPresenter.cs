/// <summary>
/// Scene presenter that adds nothing to BaseScenePresenter.
/// </summary>
public class StoryPresenter : BaseScenePresenter
{
}
