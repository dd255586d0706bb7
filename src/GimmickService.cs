/// <summary>
/// An empty service class with only a parameterless constructor and no members.
/// </summary>
public class GimmickService
{
    public GimmickService()
    {
    }
}
