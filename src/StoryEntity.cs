using System;

/// <summary>
/// ストーリーEntity.
/// </summary>
public class StoryEntity : GREntityMaster
{
    /// <summary>
    /// Master data for a story.
    /// </summary>
    public static string TableName = "story";
    public int Id;

    /// <summary> ストーリーキー </summary>
    public string Key;

    /// <summary> ストーリータイプ </summary>
    public string Type;

    /// <summary> タイトル </summary>
    public string Title;

    /// <summary> 立ち絵画像ID </summary>
    public string ImagePath;
}
