// Stand-in for SimpleSQL's SimpleSQLManager: one SQLite database file under
// Application.persistentDataPath, made from a shipped .sql script in Application.dataPath,
// read and written through sqlite-net (namespace SQLite).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using SQLite;

namespace SimpleSQL
{
    public class SimpleSQLManager : MonoBehaviour
    {
        /// <summary>
        /// The shipped SQL script (CREATE TABLE and INSERT statements) in Application.dataPath that
        /// a new database file is made from, e.g. "Sys.sql". Empty: a new file starts empty.
        /// </summary>
        public string sqlScriptName;

        /// <summary>
        /// The database file's name under Application.persistentDataPath, e.g. "Sys.db".
        /// </summary>
        public string databaseFileName;

        /// <summary>
        /// True: the file is made afresh from the script at each InitDB (read-only game data).
        /// False: it is made only when missing (the save).
        /// </summary>
        public bool overwriteAtStart;

        private SQLiteConnection connection;

        /// <summary>
        /// Makes the database file from the script when it is missing or overwriteAtStart is set,
        /// then opens it.
        /// </summary>
        public void InitDB()
        {
            ReleaseDB();

            string path = GetDBPath();
            bool create = overwriteAtStart || !File.Exists(path);
            if (create)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                DeleteDBFile(path);
            }

            connection = new SQLiteConnection(path);

            if (create)
            {
                RunScript();
                Debug.Log("SimpleSQL: created " + path + " from " + sqlScriptName);
            }
            else
            {
                Debug.Log("SimpleSQL: opened " + path);
            }
        }

        private void RunScript()
        {
            if (string.IsNullOrEmpty(sqlScriptName))
            {
                return;
            }

            string script = File.ReadAllText(Path.Combine(Application.dataPath, sqlScriptName));
            // One transaction for the whole script, unless the script holds its own.
            if (script.IndexOf("BEGIN", StringComparison.OrdinalIgnoreCase) < 0)
            {
                script = "BEGIN;\n" + script + "\n;COMMIT;";
            }

            string errorMessage;
            int result = SQLitePCL.raw.sqlite3_exec(connection.Handle, script, out errorMessage);
            if (result != SQLitePCL.raw.SQLITE_OK)
            {
                throw SQLiteException.New((SQLite3.Result)result, sqlScriptName + ": " + errorMessage);
            }
        }

        public void ReleaseDB()
        {
            if (connection != null)
            {
                connection.Close();
                connection = null;
            }
        }

        public string GetDBPath()
        {
            return Path.Combine(Application.persistentDataPath, databaseFileName);
        }

        /// <summary>
        /// The file a save is moved to during an upgrade: GetDBPath() + ".tmp". The upgrade
        /// manager's databaseFileName is the user manager's name + ".tmp".
        /// </summary>
        public string GetDBPathTmp()
        {
            return GetDBPath() + ".tmp";
        }

        public void MoveDB(string fromPath, string toPath)
        {
            File.Move(fromPath, toPath, true);
        }

        public void DeleteDBFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Runs a statement that returns no rows; the number of rows changed.
        /// </summary>
        public int Execute(string sql, params object[] args)
        {
            return connection.Execute(sql, args);
        }

        /// <summary>
        /// The rows of a query, each column set on the property of T with its name.
        /// </summary>
        public List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            return connection.Query<T>(sql, args);
        }

        /// <summary>
        /// The first row of a query; default(T) and found false when nothing matches.
        /// </summary>
        public T QueryFirstRecord<T>(out bool found, string sql, params object[] args) where T : new()
        {
            List<T> rows = Query<T>(sql, args);
            found = rows.Count > 0;
            return found ? rows[0] : default(T);
        }

        /// <summary>
        /// Inserts the row into the table named after its class; the number of rows inserted.
        /// </summary>
        public int Insert(object obj)
        {
            List<PropertyInfo> columns = GetColumns(obj.GetType());
            StringBuilder names = new StringBuilder();
            StringBuilder marks = new StringBuilder();
            object[] args = new object[columns.Count];
            for (int i = 0; i < columns.Count; i++)
            {
                if (i > 0)
                {
                    names.Append(", ");
                    marks.Append(", ");
                }
                names.Append("\"").Append(columns[i].Name).Append("\"");
                marks.Append("?");
                args[i] = columns[i].GetValue(obj);
            }

            string sql = "INSERT INTO \"" + obj.GetType().Name + "\" (" + names + ") VALUES (" + marks + ")";
            return connection.Execute(sql, args);
        }

        public int InsertAll(IEnumerable objects)
        {
            int count = 0;
            connection.RunInTransaction(() =>
            {
                foreach (object obj in objects)
                {
                    count += Insert(obj);
                }
            });
            return count;
        }

        /// <summary>
        /// Writes the row's columns over the stored row with the same primary key (the properties
        /// marked PrimaryKey); the number of rows changed.
        /// </summary>
        public int UpdateTable(object obj)
        {
            Type type = obj.GetType();
            List<object> args = new List<object>();
            StringBuilder sets = new StringBuilder();
            StringBuilder where = new StringBuilder();
            List<object> keyArgs = new List<object>();
            foreach (PropertyInfo column in GetColumns(type))
            {
                if (column.IsDefined(typeof(PrimaryKeyAttribute), true))
                {
                    where.Append(where.Length > 0 ? " AND \"" : "\"").Append(column.Name).Append("\" = ?");
                    keyArgs.Add(column.GetValue(obj));
                }
                else
                {
                    sets.Append(sets.Length > 0 ? ", \"" : "\"").Append(column.Name).Append("\" = ?");
                    args.Add(column.GetValue(obj));
                }
            }
            if (where.Length == 0)
            {
                throw new InvalidOperationException("SimpleSQL: " + type.Name + " has no PrimaryKey to update by");
            }

            args.AddRange(keyArgs);
            string sql = "UPDATE \"" + type.Name + "\" SET " + sets + " WHERE " + where;
            return connection.Execute(sql, args.ToArray());
        }

        /// <summary>
        /// Ends a transaction if one is open; writes outside one are already committed.
        /// </summary>
        public void Commit()
        {
            if (connection.IsInTransaction)
            {
                connection.Commit();
            }
        }

        // The columns of a row class: its public read-write instance properties not marked Ignore.
        private static List<PropertyInfo> GetColumns(Type type)
        {
            List<PropertyInfo> columns = new List<PropertyInfo>();
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetGetMethod() == null || property.GetSetMethod() == null
                    || property.GetIndexParameters().Length > 0
                    || property.IsDefined(typeof(IgnoreAttribute), true))
                {
                    continue;
                }
                columns.Add(property);
            }
            return columns;
        }
    }
}
