/*
 * Tracks touches in static state so any code can query them without an instance. UpdateTouchIds
 * drops entries that had ended or been cancelled at the previous update, then adds or refreshes
 * one TouchInfo per finger from Input and records which newly seen fingers began; GetTouchInfo and
 * BeganTouchIds read the result. GetPhase, GetPosition and GetPinchDistance skip that table and
 * read Input directly, using only the first one or two touches. Failed lookups give -1 values: a
 * (-1, -1) position and a -1 distance.
 */
using System.Collections.Generic;
using UnityEngine;

//タッチ検出クラス
public class TouchManager
{
    public enum ControlPhase
    {
        None = 0,
        Began,
        Moved,
        Ended
    }

    /// <summary>
    /// Snapshot of one finger kept between updates: the id is fixed when it is created, while
    /// position, phase and the end flag change on each UpdateTouch.
    /// </summary>
    public class TouchInfo
    {
        public int           TouchId   { get; private set;}
        public Vector2       TouchPos  { get; private set;}
        public TouchPhase    Phase     { get; private set;}
        public bool          IsTouchEnd{ get; private set;}  // タッチ終了したかどうか
        
        public TouchInfo(Touch touch)
        {
            TouchId = touch.fingerId;
            UpdateTouch(touch);
        }

        // タッチ状態をアップデートする
        public void UpdateTouch(Touch touch)
        {
            TouchPos = touch.position;
            Phase    = touch.phase;

            // タッチの終了
            IsTouchEnd = Phase == TouchPhase.Ended || Phase == TouchPhase.Canceled;
        }
    }

    public const int INVALID_TOUCH_ID = -1;
    /// <summary>
    /// Both axes are INVALID_TOUCH_ID, so the invalid position is (-1, -1).
    /// </summary>
    public static readonly Vector2 INVAILD_POSITION       = new Vector2(INVALID_TOUCH_ID, INVALID_TOUCH_ID);
    public static readonly float   INVAILD_PINCH_DISTANCE = INVALID_TOUCH_ID;
    /// <summary>
    /// Keyed by fingerId; an entry stays until the update after its touch ends.
    /// </summary>
    static Dictionary<int, TouchInfo> m_touchIdTable = new Dictionary<int, TouchInfo>();
    static List<int> m_removeTouchIds = new List<int>();
    static List<int> m_beganTouchIds = new List<int>();

    // プライベートにしてインスタンスの生成を防ぐ
    private TouchManager() {}

    // タッチが始まっている全てのIDリスト
    public static List<int> BeganTouchIds { get { return m_beganTouchIds; } }

    // タッチIDからタッチ状態を取得する
    public static TouchInfo GetTouchInfo(int touchId)
    {
        TouchInfo touchInfo;
        if(m_touchIdTable.TryGetValue(touchId, out touchInfo))
        {
            return touchInfo;
        }
        return null;
    }
    
    // タッチIDリストを消去する
    public static void ResetTouchInfo()
    {
        // BeganTouchIds is left as it is until the next UpdateTouchIds.
        m_touchIdTable.Clear();
        m_removeTouchIds.Clear();
    }

    // タッチIDリストを更新する
    // タッチごとに一度ずつ呼び出すこと
    public static void UpdateTouchIds()
    {
        // A touch that ended at the previous update is still in the table with IsTouchEnd true, so
        // readers can see the end for one update; it is removed here at the start of the next.
        m_removeTouchIds.Clear();     // 削除するタッチIDの一時保存クリア

        // 削除するタッチIDをチェックする
        foreach (var touchInfo in m_touchIdTable)
        {
            // 終了していたら削除リストに覚え書きしておく
            if (touchInfo.Value.IsTouchEnd)
            {
                m_removeTouchIds.Add(touchInfo.Key);
            }
        }

        // 削除リストに覚えたID情報を削除する
        // foreach中にRemoveするとErrorが出るので、ここで一括削除
        for (int i = 0; i < m_removeTouchIds.Count; i++)
        {
            m_touchIdTable.Remove(m_removeTouchIds[i]);
        }

        // Afterwards the list holds only fingers registered in this call whose phase is Began; a
        // finger first seen while already moving is registered but not listed.
        m_beganTouchIds.Clear();  // いったんクリア

        // 画面のタッチ数はInput.touchCountを使用する
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);

            // 新しいタッチだったら登録（保持）する
            if (!m_touchIdTable.ContainsKey(touch.fingerId))
            {
                // タッチIDテーブルにTouchを保持しておく
                TouchInfo touchInfo = new TouchInfo(touch);
                m_touchIdTable.Add(touch.fingerId, touchInfo);
                //タッチが始まったIDを記録する
                if (touchInfo.Phase == TouchPhase.Began)
                {
                    m_beganTouchIds.Add(touch.fingerId);
                }
            }
            // 既に登録されているタッチだったらTouchのみ更新する
            else
            {
                // A known finger keeps its TouchInfo object, so references taken earlier see the
                // new state.
                m_touchIdTable[touch.fingerId].UpdateTouch(touch);
            }
        }
    }

    // タッチ状態取得
    public static ControlPhase GetPhase()
    {
        // Stationary and Canceled phases are not mapped, so they give None.
        int touchIndex         = 0;
        ControlPhase phaseType = ControlPhase.None;

        //タッチしている指があるか検査
        if( Input.touchCount >= 1 )
        {
            // マルチタッチで一番最初にタッチした指のみ使用する
            Touch touch = Input.GetTouch(touchIndex);

            if( touch.phase == TouchPhase.Began ) { phaseType = ControlPhase.Began; }
            if( touch.phase == TouchPhase.Moved ) { phaseType = ControlPhase.Moved; }
            if( touch.phase == TouchPhase.Ended ) { phaseType = ControlPhase.Ended; }
        }
        return phaseType;
    }

    // 1本目の指のタッチ座標を取得する
    // タッチ状態が取得できない場合は無効な座標を返す
    public static Vector2 GetPosition()
    {
        // A first touch that is stationary or cancelled also gives the invalid position, since
        // GetPhase reports None for it.
        if (GetPhase() == ControlPhase.None)
        {
            return INVAILD_POSITION;
        }

        // 1本目固定で処理する
        int touchIndex = 0;
        return Input.GetTouch(touchIndex).position;
    }
    
    // ピンチかどうかを調べる
    // ピンチ状態なら指の距離。ピンチではない時は-1。
    public static float GetPinchDistance() 
    {
        bool IsPinch = false;
        
        // ２本以上になっているか検査。
        IsPinch = ( Input.touchCount >= 2 );

        // ピンチじゃなかったら処理を抜ける。
        if( !IsPinch ) 
        {
            return INVAILD_PINCH_DISTANCE;
        }
        
        float PinchDistance    = 0.0f;

        // ピンチイン／アウト検出。
        Touch tA = Input.GetTouch(0);   // １つ目のタッチ情報取得。
        // Distance in screen pixels between the first two touches; any further fingers are
        // ignored.
        PinchDistance = Vector2.Distance( tA.position, Input.GetTouch(1).position );   // ２つの指の距離

        return PinchDistance;
    }
}
