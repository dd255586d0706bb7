/*
 * An icon master row stored in the terrain table.
 */
using UnityEngine;

public class TerrainEntity : CommonIconEntity
{
    public static string TableName = "terrain";
}
