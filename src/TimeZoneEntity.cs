/*
 * An icon master row stored in the time_zone table, with one extra file name.
 */
using UnityEngine;

public class TimeZoneEntity : CommonIconEntity
{
    public static string TableName = "time_zone";

    /// <summary>
    /// ファイル名.
    /// </summary>
    public string PostProcessingFile;
}
