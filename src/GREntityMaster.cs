/*
 * Base types for every entity: an empty serializable root, a player base with an index and a
 * logical-delete flag, and shared unlock dates and versions.
 */
using System;

[Serializable]
public class GREntityMaster
{
}

[Serializable]
public abstract class GRPlayerEntityBase : GREntityMaster, ILogicalDeletable
{
    public virtual int Index { get; set; }

    public virtual bool LogicallyDeleted { get; set; }
}

public class CommonUnlockEntity : GREntityMaster
{
    public string StartDate;
    public string EndDate;
    public string VersionIOS;
    public string VersionAndroid;
}
