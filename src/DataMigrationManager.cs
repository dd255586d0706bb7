/*
 * Drives the backup and transfer flow. It uploads a copy of the local database to a remote bucket
 * under a server-issued prefix and checks the stored object's size and timestamp. On a device
 * holding a different ID, it downloads that object over the local database and then asks the
 * server to finalize the transfer. Persistent state lives in DataMigrationData fields, which
 * ResetPlayerMigrationData and UpdateLastBackupedAt rewrite and save, while HasValidS3Data and
 * MigrateFilePrefix hold in-memory results of the last validation. Every public operation reports
 * through a callback, and Migrate depends on a prior successful ValidateForMigrate to set
 * MigrateFilePrefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// データ移行管理クラス
/// </summary>
public class DataMigrationManager : SingletonMonoBehaviour<DataMigrationManager>
{
	/// <summary>
	/// Set to true only by ValidateS3Data when the stored object exists and meets the size
	/// threshold; each ValidateS3Data call first clears it, and a missing ID leaves it false.
	/// </summary>
	public bool HasValidS3Data;

    /// <summary>
    /// Upper bound of the numbered word keys read by GetFinalConfirmPopupItemStringList, so the
    /// confirm popup shows at most four items.
    /// </summary>
    private int FinalConfirmPopupItemMaxCount = 4;

    public enum FinalConfirmPopupType
    {
        GenerateID,
        Migrate
    }

    /// <summary>
    /// False for a null, empty or "0" ID; ResetPlayerMigrationData sets the ID empty, so this turns
    /// false after any reset.
    /// </summary>
    public bool HasMigrationId
    {
        get
        {
            return !string.IsNullOrEmpty(DataMigrationData.MigrationID)
                && DataMigrationData.MigrationID != "0";
        }
    }

    private DateTime LastS3MyDataModified { get; set; }
    /// <summary>
    /// Formats the last validated timestamp of this player's own backup; before any successful
    /// ValidateS3Data it formats default(DateTime).
    /// </summary>
    public string LastS3DataModifiedString
    {
        get { return LastS3MyDataModified.ToString("yyyy/MM/dd HH:mm"); }
    }


    /// <summary>
    /// Timestamp of the backup found for an entered ID, set by ValidateForMigrate and shown in the
    /// migrate confirmation items.
    /// </summary>
    private DateTime LastS3MigrateDataModified { get; set; }
    public string LastS3MigrateDataModifiedString
    {
        get { return LastS3MigrateDataModified.ToString("yyyy/MM/dd HH:mm"); }
    }

    /// <summary>
    /// Prefix of the object to download. It is cleared at the start of each ValidateForMigrate call
    /// and set only when that call's checks pass; Migrate reads it as it stands.
    /// </summary>
    private string MigrateFilePrefix { get; set; }


    public bool CanMigrate
    {
        get { return 0 < GM.I.GetParam("can_data_migration"); }
    }

    /// <summary>
    /// Minimum object size in bytes. ValidateS3Data treats a smaller object as no backup; for
    /// example, with a threshold of 1024, a 1000-byte object resets the migration data.
    /// </summary>
    private long ValidateS3DataSizeThreshold
    {
        get { return (long) GM.I.GetParam("data_migration_s3_data_size_threshold"); }
    }
    
    private bool CanAutoBackupAtStartUp
    {
        get { return 0 < GM.I.GetParam("can_auto_backup_at_startup"); }
    }

    /// <summary>
    /// Converts the day count to seconds, e.g. 3 days gives 86400 × 3 = 259200.
    /// </summary>
    private int AutoBackupAtStartupIntervalSec
    {
        get { return 86400 * (int)GM.I.GetParam("auto_backup_at_startup_interval_days"); }
    }

    private bool CanAutoBackupAfterGacha
    {
        get { return 0 < GM.I.GetParam("can_auto_backup_after_gacha"); }
    }


	protected override void Awake()
	{
	}

    public bool IsSuccess(MigrationResult ResultValue)
    {
        return (ResultValue == MigrationResult.Success);
    }


    /// <summary>
    /// Builds the confirmation lines for either upload or download. It reads words named by the key
    /// plus 1 through FinalConfirmPopupItemMaxCount, e.g. "migrate_upload_warning1" to
    /// "migrate_upload_warning4", and fills {BackupDateTime} with the matching timestamp string. An
    /// unknown type yields an empty list.
    /// </summary>
    public List<string> GetFinalConfirmPopupItemStringList(FinalConfirmPopupType Type)
    {
        var Ret = new List<string>();

        string DestWordName;
        string DateStr;
        switch (Type)
        {
            case FinalConfirmPopupType.GenerateID:
                DestWordName = "migrate_upload_warning";
                DateStr = LastS3DataModifiedString;
                break;

            case FinalConfirmPopupType.Migrate:
                DestWordName = "migrate_download_warning";
                DateStr = LastS3MigrateDataModifiedString;
                break;

            default:
                return Ret;
        }

        foreach (var i in Enumerable.Range(1, FinalConfirmPopupItemMaxCount))
        {
            var Str = GM.I.GetWord(DestWordName + i);
            // Missing words, including a literal "null" text, are skipped, so gaps in the
            // numbering shorten the list without breaking it.
            if (string.IsNullOrEmpty(Str) || Str == "null") continue;

            Ret.Add(Str.Replace("{BackupDateTime}", DateStr));
        }

        return Ret;
    }

    /// <summary>
    /// With a stored ID it revalidates that ID on the server before re-uploading; without one it
    /// asks the server for a new ID first. Either way, success means the upload and the follow-up
    /// ValidateS3Data both passed.
    /// </summary>
    public void GenerateMigrationID(Action<MigrationResult> CB)
    {
        if (HasMigrationId)
        {
            // バリデート
            CLI.TaldatixMigration.RequestValidateMigrationID(
                DataMigrationData.MigrationID,
                (MigrationResult ValidateResult, string FilePathPrefix) =>
                {
                    if (!IsSuccess(ValidateResult))
                    {
                        if (ValidateResult == MigrationResult.ErrorInvalidId)
                        {
                            // Only an invalid-ID answer clears the stored ID, so the next press
                            // takes the generate branch; other errors keep it.
                            ResetPlayerMigrationData();
                        }

                        CB.SafeCall(ValidateResult);
                        return;
                    }

                    // Uploads under the prefix already stored in DataMigrationData.
                    UploadMigrationDataToS3(DataMigrationData.FilePathPrefix,
                        (MigrationResult uploadResult) =>
                        {
                            // ValidateエラーならWaitを抜ける
                            CB.SafeCall(uploadResult);
                        });
                });
        }
        else
        {
            // ID生成
            CLI.TaldatixMigration.RequestGenerateMigrationId(
                (MigrationResult GenerateResult) =>
                {   
                    if (!IsSuccess(GenerateResult))
                    {
                        CB.SafeCall(GenerateResult);
                        return;
                    }

                    UploadMigrationDataToS3(DataMigrationData.FilePathPrefix,
                        (MigrationResult UploadResult) =>
                        {
                            // アップロードに失敗した場合、IDをリセット
                            if (!IsSuccess(UploadResult))
                            {
                                // A failed upload clears the new ID and its prefix, so
                                // HasMigrationId is false again and the next attempt requests a
                                // fresh ID.
                                ResetPlayerMigrationData();
                            }

                            // ValidateエラーならWaitを抜ける
                            CB.SafeCall(UploadResult);
                        });
                });
        }
    }

    /// <summary>
    /// Checks the player's own stored object. A failed lookup or an undersized object clears all
    /// migration data and reports ErrorAPI, while success records the local-time timestamp and sets
    /// HasValidS3Data.
    /// </summary>
    public void ValidateS3Data(Action<MigrationResult> CB)
    {
		HasValidS3Data = false;

        if (!HasMigrationId)
        {
            // No ID means nothing to check, which is reported as Success while HasValidS3Data
            // stays false.
            CB.SafeCall(MigrationResult.Success);
            return;
        }

        AwsAPIClient.Instance.ValidateS3Data(DataMigrationData.FilePathPrefix + ".db",
            (AwsAPIClient.AWSResult AWSReult, DateTime LastModified, long ContentLength) =>
            {
                if (AWSReult != AwsAPIClient.AWSResult.SUCCESS)
                {
                    ResetPlayerMigrationData();
                }
                else if (ContentLength < ValidateS3DataSizeThreshold)
                {
                    ResetPlayerMigrationData();
                }
                else
                {
                    // Adds the current local UTC offset to the returned time, e.g. 03:00 with a +9
                    // hour offset is stored as 12:00.
                    LastS3MyDataModified = LastModified + TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
                    HasValidS3Data = true;
                }

                // ValidateエラーならWaitを抜ける
                CB.SafeCall(!HasValidS3Data ? MigrationResult.ErrorAPI : MigrationResult.Success);
            }
        );
    }

    /// <summary>
    /// Checks an entered ID on the server and then the size of its stored object. MigrateFilePrefix
    /// is set only when both pass, and the reported result is derived from that field.
    /// </summary>
    public void ValidateForMigrate(string InputUserID, string InputMigrationID, Action<MigrationResult> CB)
    {
        // Entering this device's own ID is rejected before any request.
        if (InputMigrationID == DataMigrationData.MigrationID)
        {
            // 同じ引き継ぎパスワードを入力したエラー.
            CB.SafeCall(MigrationResult.ErrorMigrateSameApp);
            return;
        }

        // 次のMigrateのパスをリセット
        MigrateFilePrefix = null;

        // バリデート
        CLI.TaldatixMigration.RequestValidateMigrationID(InputMigrationID,
            (MigrationResult ValidateResult, string FilePathPrefix) =>
            {
                if (!IsSuccess(ValidateResult))
                {
                    CB.SafeCall(ValidateResult);
                    return;
                }

                AwsAPIClient.Instance.ValidateS3Data(FilePathPrefix + ".db",
                    (AwsAPIClient.AWSResult AWSReult, DateTime LastModified, long ContentLength) =>
                    {
                        // Reads the same size parameter as ValidateS3DataSizeThreshold; an
                        // undersized object leaves MigrateFilePrefix null, so the callback reports
                        // ErrorAPI.
                        if (AWSReult == AwsAPIClient.AWSResult.SUCCESS
                            && ContentLength >= (long)GM.I.GetParam("data_migration_s3_data_size_threshold"))
                        {
                            MigrateFilePrefix = FilePathPrefix;
                            LastS3MigrateDataModified = LastModified + TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
                        }

                        // ValidateエラーならWaitを抜ける
                        CB.SafeCall(string.IsNullOrEmpty(MigrateFilePrefix) ? MigrationResult.ErrorAPI : MigrationResult.Success);
                    }
                );
            }
        );
    }

    /// <summary>
    /// Expects ValidateForMigrate to have succeeded just before, because the download uses
    /// MigrateFilePrefix rather than the entered ID. The local database is overwritten first, and
    /// RequestMigrate is sent only after the write reports Success.
    /// </summary>
    public void Migrate(string InputUserID, string InputMigrationID,
        Action<MigrationResult> CB)
    {
        DownloadFromS3AndMigrateData(MigrateFilePrefix,
            (MigrationResult DownloadResult) =>
            {
                if (!IsSuccess(DownloadResult))
                {
                    CB.SafeCall(DownloadResult);
                    return;
                }

                // マイグレーションAPIを叩く
                CLI.TaldatixMigration.RequestMigrate(InputUserID, InputMigrationID,
                    (MigrationResult MigrateResult) =>
                    {
                        // 成功なら端末内のデータを初期化してタイトルに遷移
                        if (IsSuccess(MigrateResult))
                        {
                            // Only a server-accepted migration resets this device's migration data
                            // and sets the reboot flags.
                            DataReset();
                        }
                        
                        CB.SafeCall(MigrateResult);
                    });
            });
    }

    /// <summary>
    /// Reports true when this device's ID has already been used. A stored IsUsedMigrationID answers
    /// without a request; otherwise the server is asked, and only an ErrorUsedId reply counts as
    /// used, with any other reply giving false.
    /// </summary>
    public void ConfirmMigrationFinished(Action<bool> CB){
        // マイグレーションをしていなかったらUI遷移
        if (!HasMigrationId)
        {
            CB.SafeCall(false);
            return;
        }

        // 使用済みフラグがTrueになっていたらUI遷移
        if (DataMigrationData.IsUsedMigrationID)
        {
            CB.SafeCall(true);
            return;
        }

        // マイグレーションAPIを叩く
        CLI.TaldatixMigration.RequestConfirmMigrationFinished(DataMigrationData.MigrationID,
            (MigrationResult result) =>
            {
                var Ret = (result == MigrationResult.ErrorUsedId);

                // 使用済みのエラーだったらフラグ立てて保存しておく
                if (Ret)
                {
                    // Saving the flag lets later calls answer without a request, and lets
                    // UpdateView hide the creation section.
                    DataMigrationData.IsUsedMigrationID = true;
                    GD.M.SavePlayerDataMigrationEntity();
                }

                CB.SafeCall(Ret);
            });
    }

    /// <summary>
    /// Runs the startup check, then the after-gacha check; each step calls its callback whatever
    /// the outcome, so CB runs once both finish. A successful startup upload clears
    /// ShoudlBackupAfterGacha, so the second step then skips.
    /// </summary>
    public void AutoBackupIfPossible(Action CB)
    {
        AutoBackupAtStartUpIfPossible(() => {
            AutoBackupAfterGachaIfPossible(CB);
        });
    }

    public void AutoBackupAtStartUpIfPossible(Action CB)
    {
        if (!CanAutoBackupAtStartUp)
        {
            CB.SafeCall();
            return;
        }

        // マイグレーションをしていなかったらUI遷移
        if (!HasMigrationId)
        {
            CB.SafeCall();
            return;
        }

        // Skips while a previous backup is recent; for example, with a 1-day interval and
        // LastBackupedAt at T, nothing uploads until GetNow reaches T + 86400. A zero
        // LastBackupedAt, as after a reset, never skips.
        if (0 < DataMigrationData.LastBackupedAt &&
            GRTimeUtil.GetNow() < DataMigrationData.LastBackupedAt + AutoBackupAtStartupIntervalSec)
        {
            CB.SafeCall();
            return;
        }

        UploadMigrationDataToS3(DataMigrationData.FilePathPrefix, (MigrationResult UploadResult) => {
            if (IsSuccess(UploadResult)){
                UpdateLastBackupedAt();
            }
            CB.SafeCall();
        });
    }

    public void AutoBackupAfterGachaIfPossible(Action CB)
    {
        if (!CanAutoBackupAfterGacha)
        {
            CB.SafeCall();
            return;
        }

        // マイグレーションをしていなかったらUI遷移
        if (!HasMigrationId)
        {
            CB.SafeCall();
            return;
        }

        // Set by ReserveShoudlBackupAfterGacha and cleared by any successful backup through
        // UpdateLastBackupedAt.
        if (!DataMigrationData.ShoudlBackupAfterGacha)
        {
            CB.SafeCall();
            return;
        }

        UploadMigrationDataToS3(DataMigrationData.FilePathPrefix, (MigrationResult UploadResult) => {
            if (IsSuccess(UploadResult)){
                UpdateLastBackupedAt();
            }
            CB.SafeCall();
        });
    }

	/// <summary>
	/// Uploads a database copy to the contact bucket under a freshly generated ID and hands that ID
	/// to SuccessCB; unlike backups, no size or timestamp check follows.
	/// </summary>
	public void UploadContactUsData(Action<string> SuccessCB, Action FailedCB = null)
	{
        var id = GRUtil.GenarateUserID(DataMigrationData.ContactUsDataIdLength);
        UploadContactUsDataToS3(id, (MigrationResult Result) =>
        {
            if (IsSuccess(Result))
            {
                SuccessCB.SafeCall(id);
            }
            else
            {
                FailedCB.SafeCall();
            }
        });
    }

    /// <summary>
    /// On upload success the result comes from ValidateS3Data, so a stored object below the
    /// threshold still fails and clears the migration data.
    /// </summary>
    void UploadMigrationDataToS3(string FilePathPrefix, Action<MigrationResult> CB)
    {
        UploadMigrationDataToS3(DataMigrationData.S3BucketName, FilePathPrefix, (MigrationResult UploadResult) => {
            if (!IsSuccess(UploadResult))
            {
                CB.SafeCall(UploadResult);
                return;
            }

            // S3上のファイル有無、日時抽出
            ValidateS3Data(CB);
        });
    }

    void UploadContactUsDataToS3(string FilePathPrefix, Action<MigrationResult> CB)
    {
        UploadMigrationDataToS3(DataMigrationData.S3CSBucketName, FilePathPrefix, CB);
    }

    /// <summary>
    /// Copies the live database to a temporary file named after the prefix, uploads it, deletes the
    /// copy. The copy is kept until the upload finishes; a backup's upload is then checked with
    /// ValidateS3Data by the overload above.
    /// </summary>
    void UploadMigrationDataToS3(string BucketName, string FilePathPrefix, Action<MigrationResult> CB)
    {
        // Rejects a missing prefix or "0", the same values HasMigrationId treats as no ID.
        if (string.IsNullOrEmpty(FilePathPrefix) || FilePathPrefix == "0")
        {
            CB.SafeCall(MigrationResult.ErrorAPI);
            return;
        }

        // Emits one value so the file work runs on the main thread through ObserveOnMainThread.
        Observable.Create<int>(observer => {
            observer.OnNext(0);
            return null;
        }).ObserveOnMainThread().Subscribe(_ =>
        {
            // DBのミス操作を確認する
            GD.I.DBMisuseValidate();

            // The temp file and the object key share the name prefix + ".db", which is the name
            // ValidateS3Data and DownloadFromS3AndMigrateData look up.
            var tempFileName = FilePathPrefix + ".db";
            var tempFileFullPath = Path.Combine(GD.I.PersistentDataPath, tempFileName);
            var srcFileFullPath = AbstructDAO.Define.DatabasePath;

            // The whole database file is read into memory and written to the copy, so the upload
            // reads a file separate from the live one.
            var data = File.ReadAllBytes(srcFileFullPath);
            File.WriteAllBytes(tempFileFullPath, data);

            AwsAPIClient.Instance.PostObject(BucketName, tempFileFullPath, tempFileName,
                (AwsAPIClient.AWSResult result) => {
                    
                    Observable.Create<int>(observer => {
                        observer.OnNext(0);
                        return null;
                    }).ObserveOnMainThread().Subscribe(__ =>
                    {
                        // The copy is deleted whether or not the upload succeeded, before the
                        // result is reported.
                        File.Delete(tempFileFullPath);

                        if (result != AwsAPIClient.AWSResult.SUCCESS)
                        {
                            // wait Uploadトレを抜ける
                            CB.SafeCall(MigrationResult.ErrorAPI);
                            return;
                        }

                        CB.SafeCall(MigrationResult.Success);
                    });
                }
            );
        });
    }

    /// <summary>
    /// Replaces the local database with the downloaded bytes without any further check. The
    /// callback reports Success once the write finishes, or ErrorAPI when the download failed.
    /// </summary>
    void DownloadFromS3AndMigrateData(string FilePathPrefix, Action<MigrationResult> CB)
    {
        var filePath = FilePathPrefix + ".db";

        AwsAPIClient.Instance.GetObject(filePath,
            (byte[] result) => {

                Observable.Create<int>(observer => {
                    observer.OnNext(0);
                    return null;
                }).ObserveOnMainThread().Subscribe(_ =>
                {
                    // A null byte array is the failure signal here, and the local database is left
                    // untouched in that case.
                    if (result == null)
                    {
                        CB.Invoke(MigrationResult.ErrorAPI);
                        return;
                    }
                    var path = AbstructDAO.Define.DatabasePath;
                
                    // データ上書き
                    File.Delete(path);
                    // The existing database file is deleted and replaced in full by the downloaded
                    // bytes.
                    File.WriteAllBytes(path, result);

                    CB.Invoke(MigrationResult.Success);
                });
            }
        );
    }

    /// <summary>
    /// 端末内のDBをリセット
    /// </summary>
    void DataReset()
    {
        // DBから自分のデータ取得
        GD.I.GetEntityData<PlayerHashEntity>("1", ref GD.M.PlayerHashEntity, PlayerHashEntity.TableName);
        GD.I.GetEntityData<PlayerEntity>("1", ref GD.M.PlayerEntity, PlayerEntity.TableName);
        GD.I.GetEntityData<PlayerAccountEntity>("1", ref GD.M.PlayerAccountEntity, PlayerAccountEntity.TableName);

        // ハッシュ値をセーブ
        ES2.Save(GD.M.PlayerHashEntity.Hash, "tmp?tag=h");

        // ID数値をリセット
        ResetPlayerMigrationData();

        // DataReset runs only from Migrate after RequestMigrate succeeds, so these flags are set
        // once the downloaded database is already in place.
        GRGameManager.IsReboot = true;
        GM.I.IsMasterCash = false;
    }

    /// <summary>
    /// Clears every migration field and saves. HasMigrationId turns false, and a zero
    /// LastBackupedAt means the interval check will not hold back the first backup under a new ID.
    /// </summary>
    void ResetPlayerMigrationData()
    {
        DataMigrationData.MigrationID = string.Empty;
        DataMigrationData.FilePathPrefix = string.Empty;
        DataMigrationData.IsUsedMigrationID = false;
        DataMigrationData.LastBackupedAt = 0L;
        DataMigrationData.ShoudlBackupAfterGacha = false;

        GD.M.SavePlayerDataMigrationEntity();
    }

    /// <summary>
    /// Records a successful backup: it stamps the time used by the startup interval check and drops
    /// any pending after-gacha backup.
    /// </summary>
    void UpdateLastBackupedAt()
    {
        DataMigrationData.LastBackupedAt = GRTimeUtil.GetNow();
        DataMigrationData.ShoudlBackupAfterGacha = false;

        GD.M.SavePlayerDataMigrationEntity();
    }

    /// <summary>
    /// Saves only when the flag changes, so repeated calls before a backup cost one save.
    /// </summary>
    public void ReserveShoudlBackupAfterGacha()
    {
        if (DataMigrationData.ShoudlBackupAfterGacha)
        {
            return;
        }

        DataMigrationData.ShoudlBackupAfterGacha = true;
        GD.M.SavePlayerDataMigrationEntity();
    }
}
