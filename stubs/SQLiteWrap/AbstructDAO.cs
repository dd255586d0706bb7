// Stand-in for the SQLiteWrap plug-in's AbstructDAO settings (library stand-in, see README).
using System.IO;
using UnityEngine;

public static class AbstructDAO
{
    /// <summary>Where the game's one database file lies; read on every access, so the data folder may change.</summary>
    public static class Define
    {
        public static string PersistentDataPath { get { return Application.persistentDataPath; } }

        public static string DatabasePath { get { return Path.Combine(PersistentDataPath, "game.db"); } }
    }
}
