/// <summary>
/// Tutorial row with a title, a description and an image name.
/// </summary>
public class TutorialEntity : GREntityMaster
{
    public static string TableName = "tutorial";
    public int Id;
    public string Title;
    public string Desc;
    public string Image;
}
