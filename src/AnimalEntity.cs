/*
 * An icon master row stored in the animal table.
 */
using UnityEngine;

public class AnimalEntity : CommonIconEntity
{
    public static string TableName = "animal";
}
