/*
 * Instantiates in-game enemies, gimmicks and ally balls from ObjectVO records. Each method loads a
 * prefab from resources and places it at ObjectVO.Position times SVC.Common.AspectScale with an
 * Euler rotation. It scales localScale by the same factor, calls Init on the presenter and returns
 * it.
 */
using UnityEngine;

/// <summary>
/// インゲーム中に新たにオブジェクトを生成する時に呼び出す。
/// Xから出現する系と自身の分裂系はここをとおす。
/// </summary>
public class ObjectGenerator : MonoBehaviour
{
    #region Enemy

    public EnemyPresenter CreateEnemy(ObjectVO ObjectVO)
    {
        // 敵オブジェクトのモデルをロードするパスをデータから取得してくる
        EnemyEntity entity = SVC.Entity.GetEnemyEntity(ObjectVO.Id);
        // The enemy id is recorded in CollectEnemyList before its prefab is even loaded.
        SVC.Block.CollectEnemyList.Add(entity.Id);

        // The folder is chosen by EnemyType. Any other type leaves the path empty, so the prefab
        // name is used on its own.
        string path = string.Empty;
        if ( entity.EnemyType    == EnemyType.Ball ) {
            path = "Prefabs/Scene/Ingame/Object/";
        } else if ( entity.EnemyType == EnemyType.Cerulean ) {
            path = "Prefabs/Scene/Ingame/Enemy/Normal/";
        } else if ( entity.EnemyType == EnemyType.Boss ) {
            path = "Prefabs/Scene/Ingame/Enemy/Boss/";
        }

        path = path + entity.Prefab;
        var original = GRResourceCommon.LoadPrefab(path, false);

        // For example, position (2,4,0) with AspectScale 1.5 spawns at (3,6,0).
        var spawn_Position = ObjectVO.Position * SVC.Common.AspectScale;
        var enemyObj = Instantiate(original, spawn_Position, Quaternion.Euler(ObjectVO.Rotation));
        enemyObj.transform.localScale = ObjectVO.Scale * SVC.Common.AspectScale;

        var enemyPresenter = enemyObj.GetComponent<EnemyPresenter>();
        enemyPresenter.Init(ObjectVO.Id);
        return enemyPresenter;
    }

    #endregion

    #region Gimmick

    public GimmickPresenter CreateGimmick(ObjectVO ObjectVO)
    {
        string gimmickkey = SVC.Entity.GetGimmickEntity(ObjectVO.Id).GimmickKey;
        string gimmickname = SVC.Entity.GetGimmickEnumEntity(gimmickkey).Name;

        var EnemyObj = GRResourceCommon.LoadPrefab(ResourcesData.GimmickPath + gimmickname, false);
        var spawn_Position = ObjectVO.Position * SVC.Common.AspectScale;
        var gimmickobj = Instantiate(EnemyObj, spawn_Position, Quaternion.Euler(ObjectVO.Rotation));
        gimmickobj.transform.localScale = ObjectVO.Scale * SVC.Common.AspectScale;

        // The gimmick presenter sits on the child named Wrapper, not on the instantiated root.
        var gimmickPresenter = gimmickobj.transform.Find("Wrapper").GetComponent<GimmickPresenter>();
        gimmickPresenter.Init(ObjectVO.Id);
        return gimmickPresenter;
    }

    #endregion

    #region Ball

    public AllyPresenter CreateBall(ObjectVO ObjectVO)
    {
        var spawn_Position = ObjectVO.Position * SVC.Common.AspectScale;
        var BallObj = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Object/BallAlly", false), spawn_Position, Quaternion.Euler(ObjectVO.Rotation));
        BallObj.transform.localScale = ObjectVO.Scale * SVC.Common.AspectScale;

        var ballComponent = BallObj.GetComponent<AllyPresenter>();
        // Each new ball is initialized with the current BallCount value.
        ballComponent.Init(SVC.Block.BallCount.Value);
        return ballComponent;
    }

    #endregion
}
