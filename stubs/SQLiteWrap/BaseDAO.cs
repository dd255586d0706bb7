// Stand-in for the SQLiteWrap plug-in's BaseDAO component (library stand-in over Microsoft.Data.Sqlite, see README).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.Sqlite;
using SQLiteWrap;
using UnityEngine;

/// <summary>
/// Works on one table (TableName) of the game's database. Methods returning int give 0 on success and 1 when
/// SQLite refused the statement. Each call opens its own connection unless SQLiteOpen opened one for this DAO.
/// The SQL fragments that the game builds are used as given; the values this class adds go in as parameters.
/// </summary>
public class BaseDAO : MonoBehaviour
{
    public enum ExistTableState
    {
        IsNotExist,
        IsExist,
    }

    public string TableName { get; set; }

    SqliteConnection Connection;

    /// <summary>Opens this DAO's connection for the calls up to SQLiteClose. The flag of the original plug-in
    /// is not needed here.</summary>
    public int SQLiteOpen(bool flag)
    {
        lock (SqliteDatabase.Gate)
        {
            if (Connection != null) return 0;
            try
            {
                Connection = SqliteDatabase.Open();
                return 0;
            }
            catch (Exception e) when (e is SqliteException || e is System.IO.IOException || e is UnauthorizedAccessException)
            {
                Debug.LogError("SQLiteOpen: " + e.Message);
                return 1;
            }
        }
    }

    public void SQLiteClose(bool flag)
    {
        lock (SqliteDatabase.Gate)
        {
            if (Connection == null) return;
            Connection.Dispose();
            Connection = null;
        }
    }

    public ExistTableState IsExistTable()
    {
        return Run(c => SqliteDatabase.TableExists(c, TableName)) ? ExistTableState.IsExist : ExistTableState.IsNotExist;
    }

    /// <summary>Creates the table with the columns "name attribute" unless it exists already.</summary>
    public int CreateTable(List<string> attributes, List<string> names)
    {
        var columns = names.Select((name, i) => SqliteDatabase.Quote(name) + " " + attributes[i]);
        return Statement("CREATE TABLE IF NOT EXISTS " + Table + " (" + string.Join(", ", columns) + ")");
    }

    public int DropTable()
    {
        return Statement("DROP TABLE IF EXISTS " + Table);
    }

    /// <summary>Writes the rows given column by column (values[column][row]) in one transaction; a row whose
    /// primary key exists already replaces it. The column types come from the table (SQLite's affinity turns the
    /// texts into numbers in numeric columns), so the attributes and the flag are not needed here.</summary>
    public int InsertData(List<string> attributes, List<string> names, List<List<string>> values, bool flag)
    {
        int rows = values.Count == 0 ? 0 : values[0].Count;
        var parameters = string.Join(", ", names.Select((name, i) => "@p" + i));
        var sql = "INSERT OR REPLACE INTO " + Table + " (" + string.Join(", ", names.Select(SqliteDatabase.Quote)) + ") VALUES (" + parameters + ")";
        return Guard(() => Run(c =>
        {
            using (var transaction = c.BeginTransaction())
            using (var command = SqliteDatabase.Command(c, sql, new object[names.Count]))
            {
                for (int row = 0; row < rows; row++)
                {
                    for (int column = 0; column < names.Count; column++) command.Parameters[column].Value = values[column][row];
                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            return 0;
        }));
    }

    /// <summary>INSERT INTO the table (columns) VALUES (values), both lists as SQL text.</summary>
    public int InsertDataBySentence(string columns, string values)
    {
        return Statement("INSERT INTO " + Table + " (" + columns + ") VALUES (" + values + ")");
    }

    /// <summary>UPDATE the table SET set WHERE where, both as SQL text.</summary>
    public int UpdateBySentence(string set, string where)
    {
        return Statement("UPDATE " + Table + " SET " + set + " WHERE " + where);
    }

    /// <summary>The number of rows; 0 when the table does not exist.</summary>
    public int CountAllData()
    {
        return Run(c =>
        {
            if (!SqliteDatabase.TableExists(c, TableName)) return 0;
            using (var command = SqliteDatabase.Command(c, "SELECT COUNT(*) FROM " + Table)) return Convert.ToInt32(command.ExecuteScalar());
        });
    }

    /// <summary>All rows; an empty table when the table does not exist.</summary>
    public DataTable GetAllData()
    {
        return Run(c => SqliteDatabase.TableExists(c, TableName)
            ? SqliteDatabase.Query(c, TableName, "SELECT * FROM " + Table)
            : new DataTable(TableName));
    }

    /// <summary>The row whose id column equals id; an empty table when there is none.</summary>
    public DataTable GetDataById(string id)
    {
        return Run(c => SqliteDatabase.TableExists(c, TableName)
            ? SqliteDatabase.Query(c, TableName, "SELECT * FROM " + Table + " WHERE id = @p0", id)
            : new DataTable(TableName));
    }

    string Table { get { return SqliteDatabase.Quote(TableName); } }

    int Statement(string sql)
    {
        return Guard(() => Run(c => { SqliteDatabase.Execute(c, sql); return 0; }));
    }

    static int Guard(Func<int> work)
    {
        try
        {
            return work();
        }
        catch (SqliteException e)
        {
            Debug.LogError("SQLite: " + e.Message);
            return 1;
        }
    }

    T Run<T>(Func<SqliteConnection, T> work)
    {
        lock (SqliteDatabase.Gate)
        {
            if (Connection != null) return work(Connection);
            using (var connection = SqliteDatabase.Open()) return work(connection);
        }
    }
}
