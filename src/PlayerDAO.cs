/*
 * Defines SQLite column layouts for the player tables and writes entity objects into them.
 * InitPlayerDAO<T> picks the table name for T and fills two index-paired lists of column names and
 * SQL type clauses through SetColumnInfo. For some tables it then creates the table and seeds row
 * 1. Last, it derives insert-time attributes that drop the DEFAULT clauses. The update methods
 * later pair each column, by position, with the field at the same index on the entity type, so the
 * column order here must match the entity's field order.
 */
using SQLiteWrap;
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// One instance serves one table: TableName and the column lists are set once by InitPlayerDAO and
/// then used by every create, insert and update call inherited from BaseDAO.
/// </summary>
public class PlayerDAO : BaseDAO
{
    /// <summary>
    /// Column names in declaration order; entry i belongs with ColumnAttributeList entry i.
    /// </summary>
    List<string> ColumnNameList = new List<string>();
    /// <summary>
    /// SQL type clauses such as "INTEGER NOT NULL DEFAULT 0", one per column name at the same
    /// index.
    /// </summary>
    List<string> ColumnAttributeList = new List<string>();

    /// <summary>
    /// Column names handed to InsertData by UpdateDataByEntityList; its Count also limits how many
    /// entity fields are read.
    /// </summary>
    List<string> InsertColumnNameList = new List<string>();
    /// <summary>
    /// Type clauses for inserts, filled by InitPlayerDAO with everything from " DEFAULT " onward
    /// cut off.
    /// </summary>
    List<string> InsertColumnAttributeList = new List<string>();

    public PlayerDAO() { }

    /// <summary>
    /// Must run before any update method, because those read the column lists filled here. If T
    /// matches none of the listed types, TableName and the lists stay as they were, and the
    /// trimming loop below has nothing to process.
    /// </summary>
    public void InitPlayerDAO<T>() where T : GREntityMaster
    {
        // テーブルごとのセットアップ
        if (typeof(T) == typeof(PlayerEntity))
        {
            TableName = PlayerEntity.TableName;
            InitPlayerColumn();
        }
        else if (typeof(T) == typeof(PlayerAccountEntity))
        {
            TableName = PlayerAccountEntity.TableName;
            InitPlayerAccontColumn();
        }
        else if (typeof(T) == typeof(PlayerNotiEntity))
        {
            TableName = PlayerNotiEntity.TableName;
            InitNotiColumn();
        }
        else if (typeof(T) == typeof(PlayerHashEntity))
        {
            TableName = PlayerHashEntity.TableName;
            InitPlayerHashColumn();
        }
        else if (typeof(T) == typeof(PlayerDataMigrationEntity))
        {
            TableName = PlayerDataMigrationEntity.TableName;
            InitPlayerDataMigrationColumn();
        }
        else if (typeof(T) == typeof(PlayerPurchaseReceiptEntity))
        {
            TableName = PlayerPurchaseReceiptEntity.TableName;
            InitPlayerPurchaseReceiptColumn();
        }
        else if (typeof(T) == typeof(PlayerPrivateCompEntity))
        {
            TableName = PlayerPrivateCompEntity.TableName;
            InitPlayerPrivateCompColumn();
        }
        else if (typeof(T) == typeof(PlayerBallEntity))
        {
            TableName = PlayerBallEntity.TableName;
            InitBallColumn();
        }
        else if (typeof(T) == typeof(PlayerCollectBallEntity))
        {
            TableName = PlayerCollectBallEntity.TableName;
            InitCollectBallColumn();
        }
        else if (typeof(T) == typeof(PlayerPartyEntity))
        {
            TableName = PlayerPartyEntity.TableName;
            InitPartyColumn();
        }
        else if (typeof(T) == typeof(PlayerSortEntity))
        {
            TableName = PlayerSortEntity.TableName;
            InitSortColumn();
        }
        else if (typeof(T) == typeof(PlayerAreaEntity))
        {
            TableName = PlayerAreaEntity.TableName;
            InitAreaColumn();
        }
        else if (typeof(T) == typeof(PlayerStageEntity))
        {
            TableName = PlayerStageEntity.TableName;
            InitStageColumn();
        }
        else if (typeof(T) == typeof(PlayerGachaHistoryEntity))
        {
            TableName = PlayerGachaHistoryEntity.TableName;
            InitGachaHistoryColumn();
        }
        else if (typeof(T) == typeof(PlayerCollectEnemyEntity))
        {
            TableName = PlayerCollectEnemyEntity.TableName;
            InitCollectEnemyColumn();
        }
        else if (typeof(T) == typeof(PlayerSpawnEnemyEntity))
        {
            TableName = PlayerSpawnEnemyEntity.TableName;
            InitSpawnEnemyColumn();
        }
        else if (typeof(T) == typeof(PlayerEventEntity))
        {
            TableName = PlayerEventEntity.TableName;
            InitEventColumn();
        }
        else if (typeof(T) == typeof(PlayerItemEntity))
        {
            TableName = PlayerItemEntity.TableName;
            InitItemColumn();
        }
        else if (typeof(T) == typeof(PlayerPresentEntity))
        {
            TableName = PlayerPresentEntity.TableName;
            InitPresentColumn();
        }
        else if (typeof(T) == typeof(PlayerItemLogEntity))
        {
            TableName = PlayerItemLogEntity.TableName;
            InitItemLogColumn();
        }
        else if (typeof(T) == typeof(PlayerHomeCharaEntity))
        {
            TableName = PlayerHomeCharaEntity.TableName;
            InitHomeAreaColumn();
        }
        else if (typeof(T) == typeof(PlayerAnnounceEntity))
        {
            TableName = PlayerAnnounceEntity.TableName;
            InitAnnounceColumn();
        }
        else if (typeof(T) == typeof(PlayerVideoEntity))
        {
            TableName = PlayerVideoEntity.TableName;
            InitVideoColumn();
        }
        else if (typeof(T) == typeof(PlayerAnalyticsEntity))
        {
            TableName = PlayerAnalyticsEntity.TableName;
            InitAnalyticsColumn();
        }
        else if (typeof(T) == typeof(PlayerAnalyticsBallEntity))
        {
            TableName = PlayerAnalyticsBallEntity.TableName;
            InitAnalyticsBallColumn();
        }
        else if (typeof(T) == typeof(PlayerAnalyticsGachaEntity))
        {
            TableName = PlayerAnalyticsGachaEntity.TableName;
            InitAnalyticsGachaColumn();
        }

        // Only these five tables are created and seeded during setup; the hash table has its own
        // path, and the rest are created when UpdateDataByEntityList runs.
        if (
             typeof(T) == typeof(PlayerEntity)
            || typeof(T) == typeof(PlayerAccountEntity)
            || typeof(T) == typeof(PlayerNotiEntity)
            || typeof(T) == typeof(PlayerAnalyticsEntity)
            || typeof(T) == typeof(PlayerDataMigrationEntity)
        )
        {
            // テーブルがなければ作る
            CreateTable();
            // Seeds row id 1 so that a later UpdateDataByEntity call for id 1 has a row to update.
            InsertInitData();
        }
        else if (typeof(T) == typeof(PlayerHashEntity))
        {
            // Runs while ColumnAttributeList still carries its DEFAULT clauses, so a table created
            // there gets its defaults.
            InitHashTable();
        }

        // Taken only after any table creation above, so the CREATE statements were built from
        // attributes that still had their defaults.
        InsertColumnNameList = ColumnNameList;
        InsertColumnAttributeList = ColumnAttributeList;
        for (int keyIndex = 0; keyIndex < ColumnAttributeList.Count; keyIndex++)
        {
            var value = ColumnAttributeList[keyIndex];
            // Example: "REAL NOT NULL DEFAULT 1" has " DEFAULT " at index 13, and Substring(0, 13)
            // gives "REAL NOT NULL". A primary key clause has no " DEFAULT ", so IndexOf returns
            // -1 and the whole string is kept.
            var index = value.IndexOf(" DEFAULT ");
            if (index < 0) index = value.Length;
            InsertColumnAttributeList[keyIndex] = value.Substring(0, index);
        }
    }

    void InitPlayerColumn()
    {
        // Computed once, when the columns are defined, and then written as a fixed literal into
        // the DEFAULT clause of next_date_update_at.
        var date = GRUtil.GetNextDate();
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        // The default text is appended to the SQL as it stands, so this text default carries its
        // own single quotes inside the C# string.
        SetColumnInfo("app_version", EAttributeType.Text, "'0.0.0'");
        SetColumnInfo("old_app_version", EAttributeType.Text, "'0.0.0'");
        SetColumnInfo("game_version", EAttributeType.Integer, "0");
        SetColumnInfo("area_version", EAttributeType.Integer, "0");
        SetColumnInfo("event_area_version", EAttributeType.Integer, "0");
        SetColumnInfo("current_resource_version", EAttributeType.Text, "0");

        SetColumnInfo("max_ball_count", EAttributeType.Integer, "0");

        SetColumnInfo("rank", EAttributeType.Integer, "1");
        SetColumnInfo("exp", EAttributeType.Integer, "0");
        SetColumnInfo("stamina", EAttributeType.Integer, "0");
        SetColumnInfo("max_stamina", EAttributeType.Integer, "0");
        SetColumnInfo("last_take_stamina_at", EAttributeType.Integer, "0");
        SetColumnInfo("last_chara_visit_at", EAttributeType.Integer, "0");
        SetColumnInfo("login_days", EAttributeType.Integer, "-1");
        SetColumnInfo("next_date_update_at", EAttributeType.Integer, date.ToString());//次の日付更新予定時刻
        SetColumnInfo("end_home_share_effect_at", EAttributeType.Integer, "0");//効果終了時刻
        SetColumnInfo("next_home_share_effect_at", EAttributeType.Integer, "0");//次の効果発動可能時刻
        SetColumnInfo("already_download_masterdata", EAttributeType.Integer, "0");//0:未DL 1:ダウンロード済み
        SetColumnInfo("bgm_volume", EAttributeType.Real, "1");//BGM音量
        SetColumnInfo("se_volume", EAttributeType.Real, "1");//SE音量
        SetColumnInfo("main_tutorial_phase", EAttributeType.Integer, "0");//メインチュートリアル
        SetColumnInfo("power_tutorial_phase", EAttributeType.Integer, "0");//パワーチュートリアル
        SetColumnInfo("toppa_tutorial_phase", EAttributeType.Integer, "0");//トッパーチュートリアル
        SetColumnInfo("allocation_tutorial_phase", EAttributeType.Integer, "0");//配置チュートリアル

        SetColumnInfo("collect_enemy_count", EAttributeType.Integer, "0");//所持率for Analytics.

        SetColumnInfo("enemy_pop_count", EAttributeType.Integer, "0");//経験値比補正用に使用する敵出現回数

        SetColumnInfo("today_play_time", EAttributeType.Integer, "0");//その日のプレイ時間を記録する
        SetColumnInfo("play_time_get_flag", EAttributeType.Integer, "0");//プレイ時間ご褒美を受け取ったか

        SetColumnInfo("enable_review", EAttributeType.Integer, "1");//apple審査をまだ実施していなければ1を代入。
        SetColumnInfo("enable_noti", EAttributeType.Integer, "0");//requestnoti必要フラグ

        SetColumnInfo("is_event_first", EAttributeType.Integer, "1");//添付ファイルイベント初回異室

        SetColumnInfo("event_user_id", EAttributeType.Text, "0");
        SetColumnInfo("event_display_id", EAttributeType.Text, "0");
        SetColumnInfo("event_name", EAttributeType.Text, "name");

        SetColumnInfo("last_displayed_inst_ad_at", EAttributeType.Integer, "0");//あまり使われてない気もするが
        SetColumnInfo("last_displayed_full_screen_ad_at", EAttributeType.Integer, "0");

        SetColumnInfo("next_home_video_display_at", EAttributeType.Integer, "0");//次に動画が表示して良い時刻
        SetColumnInfo("should_stay_home_video_trigger", EAttributeType.Integer, "0");//継続状態なら1.

        SetColumnInfo("party_index", EAttributeType.Integer, "0");

        SetColumnInfo("can_play_commentary", EAttributeType.Integer, "1");

        //レビュー導線用カウント
        SetColumnInfo("stage_clear_count_for_review", EAttributeType.Integer, "0");

        SetColumnInfo("enable_ap_full_noti", EAttributeType.Integer, "1");

        //Analytics Player properties
        SetColumnInfo("current_total_comp_id", EAttributeType.Integer, "0");
        SetColumnInfo("is_push_on_appealed", EAttributeType.Integer, "0");
        // Like next_date_update_at, the current time is frozen into the DEFAULT literal at the
        // moment the column list is built, not at the moment a row is inserted.
        SetColumnInfo("first_played_at", EAttributeType.Integer, GRTimeUtil.GetNow().ToString());
        SetColumnInfo("last_played_at", EAttributeType.Integer, "0");

        SetColumnInfo("last_review_appealed_at", EAttributeType.Integer, "0");
    }

    void InitPlayerAccontColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("usid", EAttributeType.Text, "0");
        SetColumnInfo("td", EAttributeType.Text, "0");
        SetColumnInfo("tn", EAttributeType.Text, "0");
    }

    void InitPlayerHashColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("hash", EAttributeType.Text, "0");
    }

    void InitPlayerDataMigrationColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("rd", EAttributeType.Text, "0");
        SetColumnInfo("ppx", EAttributeType.Text, "0");
        SetColumnInfo("is_used_rd", EAttributeType.Integer, "0");
        SetColumnInfo("last_backuped_at", EAttributeType.Integer, "0");
        SetColumnInfo("should_backup_after_gacha", EAttributeType.Integer, "0");
    }

    void InitPlayerPurchaseReceiptColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("product_id", EAttributeType.Text, "0");
        SetColumnInfo("price", EAttributeType.Integer, "0");
        SetColumnInfo("spend_type", EAttributeType.Integer, "0");
        SetColumnInfo("obtain_id", EAttributeType.Integer, "0");
        SetColumnInfo("receipt", EAttributeType.Text, "0");
        SetColumnInfo("transaction_id", EAttributeType.Text, "0");
        SetColumnInfo("signature", EAttributeType.Text, "0");
        SetColumnInfo("phase", EAttributeType.Integer, "0");
        SetColumnInfo("is_restored", EAttributeType.Integer, "0");
        SetColumnInfo("store_type", EAttributeType.Integer, "0");  // UnityIAPのストアのenumを保存
        SetColumnInfo("created_at", EAttributeType.Integer, "0");
        SetColumnInfo("updated_at", EAttributeType.Integer, "0");
        SetColumnInfo("deleted", EAttributeType.Integer, "0");
    }

    void InitPlayerPrivateCompColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("compensation_id", EAttributeType.Integer, "0");
        SetColumnInfo("created_at", EAttributeType.Integer, "0");
    }


    void InitBallColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("ball_id", EAttributeType.Integer, "0");
        SetColumnInfo("level", EAttributeType.Integer, "0");
        SetColumnInfo("skill_level", EAttributeType.Integer, "0");
        SetColumnInfo("kemo_point", EAttributeType.Integer, "0");
        SetColumnInfo("raw_hp", EAttributeType.Integer, "0");
        SetColumnInfo("raw_attack", EAttributeType.Integer, "0");
        SetColumnInfo("raw_speed", EAttributeType.Integer, "0");
        SetColumnInfo("raw_weight", EAttributeType.Integer, "0");
        SetColumnInfo("raw_luck", EAttributeType.Integer, "0");
        SetColumnInfo("point_hp", EAttributeType.Integer, "0");
        SetColumnInfo("point_attack", EAttributeType.Integer, "0");
        SetColumnInfo("point_speed", EAttributeType.Integer, "0");
        SetColumnInfo("point_weight", EAttributeType.Integer, "0");
        SetColumnInfo("point_luck", EAttributeType.Integer, "0");
        SetColumnInfo("exp", EAttributeType.Integer, "0");
        SetColumnInfo("toppa", EAttributeType.Integer, "0");
        SetColumnInfo("is_new", EAttributeType.Integer, "0");
        SetColumnInfo("deleted", EAttributeType.Integer, "0");
    }

    void InitCollectBallColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("ball_id", EAttributeType.Integer, "0");
        SetColumnInfo("state", EAttributeType.Text, "Default");
    }

    void InitPartyColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("title", EAttributeType.Text, "0");
        SetColumnInfo("ball_id_1", EAttributeType.Integer, "0");
        SetColumnInfo("ball_id_2", EAttributeType.Integer, "0");
        SetColumnInfo("ball_id_3", EAttributeType.Integer, "0");
        SetColumnInfo("ball_id_4", EAttributeType.Integer, "0");
    }

    void InitSortColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("scene_type", EAttributeType.Text, "None");
        SetColumnInfo("sort_type", EAttributeType.Text, "None");
        SetColumnInfo("filter_rare", EAttributeType.Integer, "0");
        SetColumnInfo("filter_animal", EAttributeType.Integer, "0");
        SetColumnInfo("filter_active", EAttributeType.Integer, "0");
        SetColumnInfo("filter_terrain", EAttributeType.Integer, "0");
        SetColumnInfo("filter_time_of_day", EAttributeType.Integer, "0");
        SetColumnInfo("filter_item", EAttributeType.Integer, "0");
        SetColumnInfo("recommend_active", EAttributeType.Integer, "0");
        SetColumnInfo("recommend_time_of_day", EAttributeType.Integer, "0");
    }

    void InitAreaColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("player_area_id", EAttributeType.Integer, "0");
        SetColumnInfo("clear_count", EAttributeType.Integer, "0");
        SetColumnInfo("type", EAttributeType.Text, "None");
        SetColumnInfo("state", EAttributeType.Text, "Lock");
    }

    void InitStageColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("player_stage_id", EAttributeType.Integer, "0");
        SetColumnInfo("area_id", EAttributeType.Integer, "0");
        SetColumnInfo("type", EAttributeType.Text, "None");
        SetColumnInfo("state", EAttributeType.Text, "Lock");
        SetColumnInfo("clear_count", EAttributeType.Integer, "0");
    }

    void InitGachaHistoryColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("ball_id", EAttributeType.Integer, "0");
        SetColumnInfo("gacha_id", EAttributeType.Integer, "0");
        SetColumnInfo("time", EAttributeType.Integer, "0");
        SetColumnInfo("type", EAttributeType.Text, "None");
        SetColumnInfo("deleted", EAttributeType.Integer, "0");
    }
    //pm0334v_FS060 敵出現/所持
    void InitCollectEnemyColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("state", EAttributeType.Text, "Default");
    }
    void InitSpawnEnemyColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("enemy_id", EAttributeType.Integer, "0");
    }

    void InitEventColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("grainer_token", EAttributeType.Text, "0");
        SetColumnInfo("rank", EAttributeType.Integer, "0");
        SetColumnInfo("score", EAttributeType.Integer, "0");
        SetColumnInfo("state", EAttributeType.Text, "Default");
    }

    void InitItemColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("item_type", EAttributeType.Text, "0");
        SetColumnInfo("item_key", EAttributeType.Text, "0");
        SetColumnInfo("count", EAttributeType.Integer, "0");
    }

    void InitPresentColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");

        SetColumnInfo("type", EAttributeType.Text, "0");
        SetColumnInfo("param", EAttributeType.Integer, "0");
        SetColumnInfo("count", EAttributeType.Integer, "0");
        SetColumnInfo("message", EAttributeType.Text, "0");
        SetColumnInfo("origin", EAttributeType.Integer, "0");
        SetColumnInfo("earned_at", EAttributeType.Integer, "0");
        SetColumnInfo("received_at", EAttributeType.Integer, "0");
        SetColumnInfo("deleted", EAttributeType.Integer, "0");
    }

    // テーブルカラム
    void InitItemLogColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("item_key", EAttributeType.Text, "0");
        SetColumnInfo("count", EAttributeType.Integer, "0");
        SetColumnInfo("origin", EAttributeType.Integer, "0");
        SetColumnInfo("origin_str", EAttributeType.Text, "0");
        SetColumnInfo("created_at", EAttributeType.Integer, "0");
        SetColumnInfo("created_date", EAttributeType.Text, "0");
    }

    void InitHomeAreaColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("ball_id", EAttributeType.Integer, "0");
        SetColumnInfo("area_num", EAttributeType.Integer, "0");
        // The default is int.MaxValue, 2147483647, rather than 0.
        SetColumnInfo("stand_end_time", EAttributeType.Integer, int.MaxValue.ToString());//待機効果終了時刻
    }

    // テーブルカラム
    void InitAnnounceColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
    }

    // テーブルカラム
    void InitNotiColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("has_present_noti", EAttributeType.Integer, "0");
        SetColumnInfo("has_announce_noti", EAttributeType.Integer, "0");
        SetColumnInfo("has_home_noti", EAttributeType.Integer, "0");
    }

    //テーブルカラム
    void InitVideoColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("video_type", EAttributeType.Text, "0");
        SetColumnInfo("count", EAttributeType.Integer, "0");
    }

    void InitAnalyticsColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("count_purchase_stamina", EAttributeType.Integer, "0");
        SetColumnInfo("count_purchase_kemo_p_reset", EAttributeType.Integer, "0");
        SetColumnInfo("count_home_video_ad", EAttributeType.Integer, "0");
        SetColumnInfo("count_tapped_home_friends", EAttributeType.Integer, "0");
        SetColumnInfo("count_fever", EAttributeType.Integer, "0");
        SetColumnInfo("count_quest_departure", EAttributeType.Integer, "0");
        SetColumnInfo("count_stage_clear", EAttributeType.Integer, "0"); //固有ステージのみ
        SetColumnInfo("count_enhance", EAttributeType.Integer, "0");
        SetColumnInfo("count_used_kemo_point", EAttributeType.Integer, "0"); //不安定
        SetColumnInfo("count_change_party", EAttributeType.Integer, "0");
    }

    void InitAnalyticsBallColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("ball_id", EAttributeType.Integer, "0");
        SetColumnInfo("toppa", EAttributeType.Integer, "0");
        SetColumnInfo("count", EAttributeType.Integer, "0");
    }

    void InitAnalyticsGachaColumn()
    {
        SetColumnInfo("id", EAttributeType.PrimaryKey, "1");
        SetColumnInfo("gacha_id", EAttributeType.Integer, "0");
        SetColumnInfo("type", EAttributeType.Text, "0");
        SetColumnInfo("count_purchase_l", EAttributeType.Integer, "0");
        SetColumnInfo("count_purchase_r", EAttributeType.Integer, "0");
        SetColumnInfo("count_gold_l", EAttributeType.Integer, "0");
        SetColumnInfo("count_gold_r", EAttributeType.Integer, "0");
        SetColumnInfo("count_silver_l", EAttributeType.Integer, "0");
        SetColumnInfo("count_silver_r", EAttributeType.Integer, "0");
        SetColumnInfo("count_ticket_l", EAttributeType.Integer, "0");
        SetColumnInfo("count_ticket_r", EAttributeType.Integer, "0");
    }

    /// <summary>
    /// カラムを定義する
    /// </summary>
    /// <param name="ColumnName">カラム名</param>
    /// <param name="Type">型</param>
    /// <param name="DefaultValue">デフォルト値</param>
    void SetColumnInfo(string ColumnName, EAttributeType Type, string DefaultValue)
    {
        // If Type matched no case, this empty string stays, and the attribute starts directly with
        // " NOT NULL".
        var Attribute = string.Empty;
        switch (Type)
        {
            case EAttributeType.PrimaryKey:
                Attribute = "INTEGER PRIMARY KEY";
                break;
            case EAttributeType.PrimaryKeyAutoincrement:
                Attribute = "INTEGER PRIMARY KEY AUTOINCREMENT";
                break;
            case EAttributeType.Integer:
                Attribute = "INTEGER";
                break;
            case EAttributeType.Real:
                Attribute = "REAL";
                break;
            case EAttributeType.Text:
                Attribute = "TEXT";
                break;
        }

        // PrimaryKey columns get no DEFAULT, so the "1" passed for every id column is never used.
        // PrimaryKeyAutoincrement is not caught by this test and does receive " NOT NULL DEFAULT"
        // plus the value.
        if (Type == EAttributeType.PrimaryKey)
        {
            Attribute = Attribute + " NOT NULL";
        }
        else {
            Attribute = Attribute + " NOT NULL DEFAULT " + DefaultValue;
        }

        ColumnNameList.Add(ColumnName);
        ColumnAttributeList.Add(Attribute);
    }

    int CreateTable()
    {
        // Calls the inherited list-based overload with the accumulated type clauses and names,
        // which are paired by index.
        var Result = CreateTable(ColumnAttributeList, ColumnNameList);

        return Result;
    }

    // プレイヤーデータの初期データ生成
    int InsertInitData()
    {
        // Stays 0 when the table already has rows, so repeated setup never adds a second seed row.
        // Otherwise it holds the return value of InsertDataBySentence for row id 1.
        var Result = 0;
        // レコード件数取得
        if (CountAllData() == 0)
        {
            // レコードに何もなかった場合
            Result = InsertDataBySentence("id", "1");
        }

        return Result;
    }

    // プレイヤーデータをEntityObserverからアップデートする
    public void UpdateDataByPlayerEntity<T>(int id, EntityObserver<T> Entity) where T : GRPlayerEntityBase
    {
        // Writes only when the observer reports access since the last save; otherwise the call
        // does nothing.
        if (Entity.AccessedAfterSave)
        {
            UpdateDataByEntity(id, Entity.Value);
            // Clears the flag only after the write, so the next call skips the write until the
            // value is accessed again.
            Entity.ResetAccess();
        }
    }

    // ユーザデータをエンティティからアップデートする
    public int UpdateDataByEntity<T>(int id, T Entity) where T : GREntityMaster
    {
        // Only row 1 can be written. Any other id returns 1 at once and builds no SQL.
        if (id != 1) return 1;

        var Str = new System.Text.StringBuilder();
        // Needs at least one column: with an empty ColumnNameList, LastIndex is -1 and the
        // indexing further down throws.
        int LastIndex = ColumnNameList.Count - 1;
        // Take(LastIndex) leaves out the final column so it can be added without the trailing
        // separator. With columns id, a, b the result is "id = '…' , a = '…' , b = '…'".
        foreach (var item in ColumnNameList.Select((ColumnName, Index) => new { ColumnName, Index }).Take(LastIndex))
        {
            Str.Append(item.ColumnName);
            Str.Append(" = '");
            // Reads the field at the same position as the column. Convert.ToString turns a null
            // field into an empty string, and each single quote is doubled, so O'Neil is written
            // as 'O''Neil'.
            Str.Append(Convert.ToString(typeof(T).GetFields()[item.Index].GetValue(Entity)).Replace("'", "''"));
            Str.Append("' , ");
        }
        Str.Append(ColumnNameList[LastIndex]);
        Str.Append(" = '");
        Str.Append(Convert.ToString(typeof(T).GetFields()[LastIndex].GetValue(Entity)).Replace("'", "''"));
        Str.Append("'");

        // The SET text goes with a WHERE condition built from id, which is always 1 at this point.
        var Result = UpdateBySentence(Str.ToString(), "id = " + id);

        return Result;
    }

    // プレイヤーデータをEntityObserverCollectionからアップデートする
    public void UpdateDataByPlayerEntityList<T>(EntityCollectionObserver<T> Entities, bool Drop=false) where T : GRPlayerEntityBase
    {
        // Same access-flag gating as UpdateDataByPlayerEntity, applied to the observer's whole
        // cached list.
        if (Entities.AccessedAfterSave)
        {
            // Passes AllCache, so the table is filled from the full cached list and not only from
            // changed entries.
            UpdateDataByEntityList(Entities.AllCache, Drop);
            Entities.ResetAccess();
        }
    }

    // ユーザデータをエンティティからアップデートする
    public void UpdateDataByEntityList<T>(List<T> Entities, bool Drop = false) where T : GREntityMaster
    {
        // Only the first ColumnCount public fields of T are read; any further fields are ignored.
        int ColumnCount = InsertColumnNameList.Count;
        // Column-major layout: AttributeRank[c][r] holds column c of entity r. Two entities and
        // three columns give three lists of two strings each.
        List<List<string>> AttributeRank = new List<List<string>>();
        foreach (var Field in typeof(T).GetFields().Take(ColumnCount))
        {
            List<string> RecordStrList = new List<string>();
            foreach (var Entity in Entities)
            {
                // Plain ToString is used here, so a null field value throws. Values are also not
                // quote-escaped here, unlike UpdateDataByEntity.
                RecordStrList.Add(Field.GetValue(Entity).ToString());
            }

            AttributeRank.Add(RecordStrList);
        }

        // With Drop set, the table is removed before being created again, so the insert below
        // fills an empty table.
        if (Drop)
        {
            DropTable();
        }
        // Creates the table from ColumnAttributeList and ColumnNameList before the bulk insert.
        CreateTable(ColumnAttributeList, ColumnNameList);

        // Inserts every entity in one call, using the insert attributes and the column-major
        // values.
        InsertData(InsertColumnAttributeList, InsertColumnNameList, AttributeRank, false);
    }

    void InitHashTable()
    {
        // テーブルが存在してなかったら新規生成（応急処置）
        var ResultOpen = SQLiteOpen(false);
        // If the database cannot be opened, the method returns without creating or loading the
        // hash entity.
        if (ResultOpen != 0) return;
        var ResultTable = IsExistTable();
        // The existence check is done and the connection closed before either branch runs.
        SQLiteClose(false);
        if (ResultTable == ExistTableState.IsNotExist)
        {
            // Reached only when the hash table does not yet exist: it creates the table, seeds row
            // 1, and then writes the string below into that row.
            CreateTable();
            InsertInitData();
            // ユーザーデータテーブルに紐付け
            //先にダミーかきこみ
            var Hash = "darkvimp0Wer";
            // Passes the same string and the key "tmp?tag=h" to ES2.Save before storing the string
            // in the table.
            ES2.Save(Hash, "tmp?tag=h");
            // Loads row 1 into the shared entity by ref, sets its Hash, and writes it back as row
            // 1 through the separate PlayerHashDAO.
            GD.I.GetEntityData<PlayerHashEntity>("1", ref GD.M.PlayerHashEntity, PlayerHashEntity.TableName);       // ハッシュテーブルから取得
            GD.M.PlayerHashEntity.Hash = Hash;                                                                    // ハッシュをセット
            GD.I.PlayerHashDAO.UpdateDataByEntity(1, GD.M.PlayerHashEntity);            // ハッシュテーブルに保存
        }
        else
        {
            // When the table already exists, row 1 is only loaded and nothing is written.
            GD.I.GetEntityData<PlayerHashEntity>("1", ref GD.M.PlayerHashEntity, PlayerHashEntity.TableName);       // ハッシュテーブルから取得
        }
    }

    /// <summary>
    /// Chosen per column in SetColumnInfo, where each value maps to its SQLite type clause.
    /// </summary>
    public enum EAttributeType
    {
        PrimaryKey,
        PrimaryKeyAutoincrement,
        Integer,
        Real,
        Text,
    }
}

/// <summary>
/// Exception type that carries only a message, passed to the Exception base constructor.
/// </summary>
public class SqliteException : Exception
{
    public SqliteException(string message)
        : base(message)
    {
    }
}
