/*
 * Static accessors for a player's data-migration state, plus constants for the S3 and Cognito
 * setup that AwsAPIClient copies in its Start. Each property stores nothing itself: every get or
 * set goes straight to a field on GD.M.PlayerDataMigrationEntity. All members are static even
 * though the class derives from MonoBehaviour.
 */
using UnityEngine;

public class DataMigrationData : MonoBehaviour 
{
    #region PlayerData

    // 署名
    public static string MigrationID
    {
        get { return GD.M.PlayerDataMigrationEntity.Rd; }
        set { GD.M.PlayerDataMigrationEntity.Rd = value; }
    }

    // File Path
    public static string FilePathPrefix
    {
        get { return GD.M.PlayerDataMigrationEntity.Ppx; }
        set
        {
            GD.M.PlayerDataMigrationEntity.Ppx = value;
        }
    }

    // Used MigrationIDフラグ デフォルト:False
    public static bool IsUsedMigrationID
    {
        get { return GD.M.PlayerDataMigrationEntity.IsUsedRd; }
        set { GD.M.PlayerDataMigrationEntity.IsUsedRd = value; }
    }

    // 最後にバックアップを行った時間
    public static long LastBackupedAt
    {
        get { return GD.M.PlayerDataMigrationEntity.LastBackupedAt; }
        set { GD.M.PlayerDataMigrationEntity.LastBackupedAt = value; }
    }

    // ガチャ後にバックアップするか
    public static bool ShoudlBackupAfterGacha
    {
        get { return GD.M.PlayerDataMigrationEntity.ShouldBackupAfterGacha; }
        set { GD.M.PlayerDataMigrationEntity.ShouldBackupAfterGacha = value; }
    }

    #endregion PlayerData

    #region AWSData

    // AWS AddressURL
    public static readonly string AwsUrl = "https://s3-ap-northeast-1.amazonaws.com/";
    // データ移行Bucket
    public static readonly string S3BucketName = "example-app-bucket/data_migration/prd";
    // コンタクトUSBucket
    public static readonly string S3CSBucketName = "example-app-bucket/cs/prd";
    // Cognito Enviroment PoolID
    public static readonly string IdentityPoolId = "YOUR_COGNITO_IDENTITY_POOL_ID";
    // Cognito Location
    public static readonly string CognitoIdentityRegion = "ap-northeast-1";
    // S3 Location
    public static readonly string S3Region = "ap-northeast-1";

    // Platform判別有り
    public static readonly string PlatformId = "2";             //1Ios,2GoogleAndroid

    // 成功した場合のレスポンス
    public static readonly string ApiResultSuccess = "0";

    public static readonly int ContactUsDataIdLength = 8;                        //UserＩＤの文字長

    #endregion AWSData
}
