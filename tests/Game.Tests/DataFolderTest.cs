using System;
using System.IO;
using UnityEngine;

// Each test gets a fresh data folder (UNITY_DATA_PATH) and a reset engine.
public abstract class DataFolderTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected DataFolderTest()
    {
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", DataPath);
        EngineLoop.Reset();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
