/// <summary>
/// Error codes are 0x64–0x6A, which is 100–106 in decimal; Success is 0.
/// </summary>
public enum MigrationResult
{
    //正常終了
    Success = 0x00,
    //API関連エラー
    ErrorAPI = 0x064,
    //使用済みの引き継ぎIDを使用しようとした
    ErrorUsedId = 0x065,
    //指定したIDが存在しない
    ErrorInvalidId = 0x066,
    //引き継ぎ可能期間外
    ErrorRestrictionPeriod = 0x067,
    //引き継ぎ前のinit処理が呼び出されていない
    ErrorUnInitialized = 0x068,
    //SQlの更新に失敗
    ErrorPrepareSql = 0x069,
    //同じアプリでの引き継ぎはエラー
    ErrorMigrateSameApp = 0x06A,
}
