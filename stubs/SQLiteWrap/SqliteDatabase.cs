// Stand-in for the SQLiteWrap plug-in's connection layer (library stand-in over Microsoft.Data.Sqlite, see README).
using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;

namespace SQLiteWrap
{
    /// <summary>Connections to the database file of AbstructDAO.Define.DatabasePath, statements and queries.</summary>
    internal static class SqliteDatabase
    {
        /// <summary>Serialises all database work: the game writes master data from worker threads.</summary>
        public static readonly object Gate = new object();

        /// <summary>A new open connection; no pooling, so no handle outlives it (the game replaces and copies the file).</summary>
        public static SqliteConnection Open()
        {
            var path = AbstructDAO.Define.DatabasePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
            connection.Open();
            return connection;
        }

        public static string Quote(string name) { return "\"" + name.Replace("\"", "\"\"") + "\""; }

        public static SqliteCommand Command(SqliteConnection connection, string sql, params object[] values)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return command;
        }

        public static int Execute(SqliteConnection connection, string sql, params object[] values)
        {
            using (var command = Command(connection, sql, values)) return command.ExecuteNonQuery();
        }

        public static bool TableExists(SqliteConnection connection, string table)
        {
            using (var command = Command(connection, "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @p0", table))
            {
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }

        /// <summary>The rows as a DataTable named after the table, its columns named as the result's columns.
        /// Integers come back as boxed Int32 (Int64 only beyond its range), reals as double, text as string.</summary>
        public static DataTable Query(SqliteConnection connection, string table, string sql, params object[] values)
        {
            var result = new DataTable(table);
            using (var command = Command(connection, sql, values))
            using (var reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++) result.Columns.Add(reader.GetName(i), typeof(object));
                while (reader.Read())
                {
                    var row = result.NewRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        var value = reader.GetValue(i);
                        if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue) value = (int)(long)value;
                        row[i] = value;
                    }
                    result.Rows.Add(row);
                }
            }
            return result;
        }
    }
}
