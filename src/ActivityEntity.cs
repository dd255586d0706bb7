/*
 * An icon master row stored in the activity table.
 */
using UnityEngine;

public class ActivityEntity : CommonIconEntity
{
    public static string TableName = "activity";
}
