/*
 * Holds a settable string of IDs that Init stores unchanged.
 */
using UnityEngine;

/// <summary>
/// すり抜け可能なIDを保持する
/// </summary>
public class SkillThrough : MonoBehaviour
{
    public string ThroughableIds { get; set; }

    public void Init(string Ids)
    {
        ThroughableIds = Ids;
    }
}
