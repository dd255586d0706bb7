/*
 * On death this gimmick spawns another gimmick whose id is the entity's IntParam. The prefab is
 * loaded by the enum name found through that gimmick's key. The new gimmick copies this object's
 * position, rotation and scale and is parented under the Block model's Gimmicks container. Its
 * GimmickPresenter is then initialised with the id.
 */
using System;
using UnityEngine;

public class GimmickCreateGimmickSkill : AbstractCountDeadable
{
    int CreatableGimmickId;

    public void Init(GimmickEffectEntity Entity)
    {
        CreatableGimmickId = Entity.IntParam;
    }

    public override void Execute(GameObject Target = null)
    {
        var gimmickKey = SVC.Entity.GetGimmickEntity(CreatableGimmickId).GimmickKey;
        string gimmickName = SVC.Entity.GetGimmickEnumEntity(gimmickKey).Name;
        GameObject Gimmick = Instantiate(
                                         GRResourceCommon.Load<UnityEngine.Object>(ResourcesData.GimmickPath + gimmickName, false),
                                         transform.position,
                                         Quaternion.Euler(transform.localEulerAngles)
                                     ) as GameObject;
        Gimmick.transform.localScale = transform.localScale;

        GameObject blockGimmicks = GameObject.Find("Block").GetComponent<BlockModel>().Gimmicks;
        // SetParent keeps the world position by default, so the copied position survives
        // reparenting.
        Gimmick.transform.SetParent(blockGimmicks.transform);

        // The prefab needs a child named Wrapper that carries GimmickPresenter.
        GimmickPresenter gimmickPresenter = ((GimmickPresenter)Gimmick.transform.Find("Wrapper").GetComponent<GimmickPresenter>());
        gimmickPresenter.Init(CreatableGimmickId);

        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeHealAppear);
    }
}
