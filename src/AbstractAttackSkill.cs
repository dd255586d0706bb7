/*
 * Runs an enemy attack described by an EnemyAttackVO. Execute asks the CeruleanView to start the
 * attack animation AttackEntity.Count times. Init wires the view's AttackEvent to the virtual
 * CreateBullet, so each subclass spawns its bullet pattern through the shared overloads. Timers
 * then end the view's attack state and later raise AfterEvent. Init must run before Execute,
 * because it sets AttackVO and View.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// 攻撃スキルスーパークラス
/// </summary>
public abstract class AbstractAttackSkill : AbstractBallSkill
{
    /// <summary>
    /// 攻撃情報を取得/設定する
    /// </summary>
    /// <value>攻撃VO</value>
    public EnemyAttackVO AttackVO { get; set; }

    private CeruleanView View;

    /// <summary>
    /// このスキルを初期化する
    /// </summary>
    /// <param name="AttackVO">攻撃VO</param>
    public void Init(EnemyAttackVO AttackVO)
    {
        this.AttackVO = AttackVO;
        // Fixed at one turn, unlike the base Init, which reads Turn from the entity.
        Turn = 1;

        View = GetComponent<CeruleanView>();
        if(View == null)
        {
            var entity = GetComponent<BallPresenter>().BallEntity;
        }
        View.AttackEvent = CreateBullet;
    }


    /// <summary
    /// このスキルを実行する
    /// </summary>
    /// <param name="Target">スキルを適用するターゲット</param>
	public override void Execute(GameObject Target = null)
    {
        var interval = AttackVO.AttackEntity.Interval;
        var atkCount = AttackVO.AttackEntity.Count;
        var bulletDeleteTime = AttackVO.AttackEntity.DeleteTime;

        // 攻撃をはじめる
        PlayAttack();

        // The first attack plays at once, so the interval stream takes only Count − 1 more ticks.
        // With Interval 0.5 and Count 3, attacks start at 0, 0.5 and 1.0 seconds.
        Observable.Interval(System.TimeSpan.FromSeconds(interval))
            .Take(atkCount - 1)
            .Subscribe(_ =>
            {
                PlayAttack();
            }).AddTo(this);

        var EndAddInterval = 1.5f;

        // 攻撃を終了する
        float castFinishTime = interval * (atkCount - 1) + bulletDeleteTime;
        // Continuing that example with DeleteTime 1, castFinishTime is 0.5 × 2 + 1 = 2.0, after
        // the last bullet's lifetime. OnFinishAttack runs at 2.0 and AfterEvent 1.5 seconds later,
        // at 3.5.
        Observable.Timer(TimeSpan.FromSeconds(castFinishTime)).Subscribe(_ =>
        {
            View.OnFinishAttack();
        }).AddTo(this);

        // 移動を許可する
        Observable.Timer(TimeSpan.FromSeconds(castFinishTime + EndAddInterval)).Subscribe(_ =>
        {
            GRUtil.SafeCall(AfterEvent);
        }).AddTo(this);
    }

    /// <summary
    /// 攻撃を開始する
    /// </summary>
    private void PlayAttack()
    {
        View.OnStartAttack(AttackVO.AttackEntity.Type);
    }

    /// <summary
    /// 攻撃範囲を作成する
    /// </summary>
    protected virtual void CreateBullet()
    {

    }

    /// <summary
    /// 弾を作成する
    /// </summary>
    /// <param name="Direction">方向</param>
    /// <returns>弾GameObject</returns>
    protected GameObject CreateBullet(Direction Direction)
    {
        return CreateBullet(Direction.ObtainVec2());
    }

    /// <summary
    /// 弾を作成する
    /// </summary>
    /// <param name="Direction">方向</param>
    /// <returns>弾GameObject</returns>
    protected GameObject CreateBullet(Vector2 Direction)
    {
        string prefabname = "Prefabs/Scene/Ingame/Effect/" + AttackVO.AttackEntity.Prefab;
        var eulerAngle = GRMathUtil.Vector2ToDegree(Direction) + 180;
        var angle = new Vector3(0, 0, eulerAngle);

        var Prefab = GRResourceCommon.LoadPrefab(prefabname);
        var Count = AttackVO.AttackEntity.Count;

        // A zero direction has no angle, so the bullet keeps the rotation authored on the prefab.
        if (Direction == Vector2.zero)
        {
            angle = Prefab.transform.localEulerAngles;
        }
        GameObject bullet = Instantiate(Prefab, View.AttackPosition.position, Quaternion.Euler(angle));

        // Forces z to -1 and keeps x and y. The bullet has no parent, so localPosition is its
        // world position.
        bullet.transform.localPosition = new Vector3(bullet.transform.localPosition.x, bullet.transform.localPosition.y, -1);
        EnemyBullet enemyBullet = bullet.GetComponent<EnemyBullet>();
        //エネミー側のバレットダメージ設定
        enemyBullet.Damage = AttackVO.Attack;
        enemyBullet.Init(AttackVO.AttackEntity);


        var DeleteTime = AttackVO.AttackEntity.DeleteTime;

        // Every bullet removes itself after DeleteTime, the same value Execute adds to its finish
        // timer.
        bullet.GetComponent<DeleteTimer>().TimerStart(DeleteTime, AttackVO.AttackEntity.Type.ObtainHideAnim());

        // Bullets without DirectionMovable stay where they spawn. The sound below plays once per
        // bullet.
        var DirMove = bullet.GetComponent<DirectionMovable>();
        if (DirMove != null)
        {
            DirMove.Speed = AttackVO.AttackEntity.Speed;
            DirMove.Move(Direction);
        }

        // SE再生処理追加
        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(AttackVO.AttackEntity.Se);

        return bullet;

    }
}
