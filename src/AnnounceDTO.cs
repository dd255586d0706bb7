/*
 * Wraps an announcement entity with an IsNew flag that every new instance starts as true.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class AnnounceDTO : BaseDTO
{
    public AnnounceDTO(AnnounceEntity Entity) {
        this.Entity = Entity;
        this.IsNew = true;
    }

    public AnnounceEntity Entity {
        get;
    }

    public bool IsNew {
        get;
        set;
    }
}
