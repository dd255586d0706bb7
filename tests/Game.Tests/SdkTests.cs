using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// DataMigrationManager's backup through AwsAPIClient onto the AWS SDK stand-in (S3 objects as files).
public class SdkTests : DataFolderTest
{
    // The startup auto-backup uploads the database as <prefix>.db, reads its metadata back (size over the threshold) and, on Success, stamps LastBackupedAt.
    [Fact]
    public void AutoBackup_UploadsDatabaseAndValidatesIt()
    {
        DataTests.NewDataManager();
        GD.I.GetEntityData("1", ref GD.M.PlayerDataMigrationEntity, PlayerDataMigrationEntity.TableName);
        DataMigrationData.MigrationID = "ABC123";
        DataMigrationData.FilePathPrefix = "user42";
        var game = new GameObject("GRGameManager").AddComponent<GRGameManager>();
        game.enabled = false; // no boot sequence; only the parameters are needed
        game.EntityService = new EntityService { ParameterDict = new Dictionary<string, float> {
            ["can_auto_backup_at_startup"] = 1, ["data_migration_s3_data_size_threshold"] = 100 } };
        new GameObject("AwsAPIClient").AddComponent<AwsAPIClient>();
        var migration = new GameObject("DataMigrationManager").AddComponent<DataMigrationManager>();
        EngineLoop.Step(); // AwsAPIClient.Start copies the bucket settings

        var database = File.ReadAllBytes(AbstructDAO.Define.DatabasePath); // as uploaded; the success then saves LastBackupedAt
        bool done = false;
        migration.AutoBackupAtStartUpIfPossible(() => done = true);
        Assert.True(EngineLoop.RunUntil(() => done, 5f));

        var s3Object = Path.Combine(Application.persistentDataPath, "S3", DataMigrationData.S3BucketName, "user42.db");
        Assert.Equal(database, File.ReadAllBytes(s3Object));
        Assert.True(migration.HasValidS3Data);
        Assert.NotEqual(0L, DataMigrationData.LastBackupedAt);
    }
}
