/*
 * Thin wrapper over System.Data.SQLite that opens a fresh connection for every call and disposes
 * it when the call ends, so only the connection string persists between calls. Queries load whole
 * result sets into a DataTable. The Insert and Update helpers build SQL text from dictionary keys
 * while passing the values as @p0, @p1 … parameters. Insert, Update and Delete report failure with
 * a message box and false, while GetDataTable, ExecuteNonQuery and ExecuteScalar let exceptions
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;

namespace IncomeAnalyzer
{
    public class SQLiteDatabase
    {
        /// <summary>
        /// Set once by a constructor and reused to open each per-call connection.
        /// </summary>
        String connectionString;

        //////////////////////////////////////////////////
        // Default connection string is using the configured file
        //////////////////////////////////////////////////
        public SQLiteDatabase()
        {
            // IncomeSettings.FileName is read only here at construction, so a later change to it
            // does not affect this instance.
            this.connectionString = "Data Source=" + IncomeSettings.FileName;
        }

        /// <summary>
        /// Single Param Constructor for specifying the DB file.
        /// </summary>
        /// <param name="inputFile">The File containing the DB</param>
        public SQLiteDatabase(String inputFile)
        {
            this.connectionString = String.Format("Data Source={0}", inputFile);
        }

        /// <summary>
        /// Single Param Constructor for specifying advanced connection options.
        /// </summary>
        /// <param name="connectionOpts">A dictionary containing all desired options and their values</param>
        public SQLiteDatabase(Dictionary<String, String> connectionOpts)
        {
            // Each pair becomes key=value followed by "; ", so {Data Source: a.db, Version: 3}
            // gives "Data Source=a.db; Version=3; ".
            String str = "";
            foreach (KeyValuePair<String, String> row in connectionOpts)
            {
                str += String.Format("{0}={1}; ", row.Key, row.Value);
            }
            // Trim drops the final space. The substring length is one less than the untrimmed
            // length, so it keeps the whole trimmed text, ending in ';'. An empty dictionary gives
            // a length of -1 and throws ArgumentOutOfRangeException.
            str = str.Trim().Substring(0, str.Length - 1);
            this.connectionString = str;
        }

        //////////////////////////////////////////////////
        // Select
        //////////////////////////////////////////////////
        public DataTable GetDataTable(string sql)
        {
            return GetDataTable(sql, null);
        }

        /// <summary>
        /// Runs the query with optional named parameters and buffers every row. LoadOption.Upsert
        /// matters only for rows already in the table, and this table starts empty.
        /// </summary>
        public DataTable GetDataTable(string sql, Dictionary<String, String> parameters)
        {
            DataTable dataTable = new DataTable();
            try
            {
                using (SQLiteConnection cnn = new SQLiteConnection(connectionString))
                {
                    cnn.Open();
                    using (SQLiteCommand mycommand = new SQLiteCommand(cnn))
                    {
                        mycommand.CommandText = sql;
                        AddParameters(mycommand, parameters);
                        using (SQLiteDataReader reader = mycommand.ExecuteReader())
                        {
                            dataTable.Load(reader, LoadOption.Upsert);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Rethrows as a plain Exception carrying only the message, so callers lose the
                // original exception type and stack trace.
                throw new Exception(e.Message);
            }
            return dataTable;
        }

        //////////////////////////////////////////////////
        // INSERT, DELETE, UPDATE
        //////////////////////////////////////////////////
        public int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(sql, null);
        }

        /// <summary>
        /// Returns the affected-row count. Exceptions propagate; Update, Insert and Delete catch
        /// them and turn them into false.
        /// </summary>
        public int ExecuteNonQuery(string sql, Dictionary<String, String> parameters)
        {
            using (SQLiteConnection cnn = new SQLiteConnection(connectionString))
            {
                cnn.Open();
                using (SQLiteCommand mycommand = new SQLiteCommand(cnn))
                {
                    mycommand.CommandText = sql;
                    AddParameters(mycommand, parameters);
                    return mycommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Null values are bound as empty strings, so a column written through these helpers
        /// receives '' rather than SQL NULL.
        /// </summary>
        private static void AddParameters(SQLiteCommand command, Dictionary<String, String> parameters)
        {
            if (parameters == null)
            {
                return;
            }
            foreach (KeyValuePair<String, String> parameter in parameters)
            {
                command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? "");
            }
        }

        //////////////////////////////////////////////////
        // Get First Row First Column Value
        //////////////////////////////////////////////////
        public string ExecuteScalar(string sql)
        {
            // Takes no parameters. An empty result gives null and a NULL cell gives DBNull, whose
            // ToString is also empty, so both come back as "".
            object value;
            using (SQLiteConnection cnn = new SQLiteConnection(connectionString))
            {
                cnn.Open();
                using (SQLiteCommand mycommand = new SQLiteCommand(cnn))
                {
                    mycommand.CommandText = sql;
                    value = mycommand.ExecuteScalar();
                }
            }
            if (value != null)
            {
                return value.ToString();
            }
            return "";
        }

        //////////////////////////////////////////////////
        // Update Table
        //////////////////////////////////////////////////
        public bool Update(String tableName, Dictionary<String, String> data, String where)
        {
            // Builds the SET list from the keys while the values go in as parameters. For example,
            // {source: 3, gross: 10.5} with where itemid='7' gives "update items set  source =
            // @p0, gross = @p1 where itemid='7';". The table name, keys and where text enter the
            // SQL exactly as given.
            String vals = "";
            Boolean returnCode = true;
            Dictionary<String, String> parameters = new Dictionary<String, String>();
            if (data.Count >= 1)
            {
                foreach (KeyValuePair<String, String> val in data)
                {
                    // Using the current parameter count as the suffix keeps the names unique and
                    // in key order: @p0, @p1, …
                    String parameterName = "@p" + parameters.Count;
                    vals += String.Format(" {0} = {1},", val.Key, parameterName);
                    parameters.Add(parameterName, val.Value);
                }
                // Strips the trailing comma. With an empty dictionary this step is skipped and the
                // statement has no SET list, so SQLite rejects it and the method returns false.
                vals = vals.Substring(0, vals.Length - 1);
            }
            try
            {
                this.ExecuteNonQuery(String.Format("update {0} set {1} where {2};", tableName, vals, where), parameters);
            }
            catch (Exception fail)
            {
                MessageBox.Show(fail.Message);
                returnCode = false;
            }
            return returnCode;
        }

        //////////////////////////////////////////////////
        // Delete Table
        //////////////////////////////////////////////////
        public bool Delete(String tableName, String where)
        {
            Boolean returnCode = true;
            try
            {
                this.ExecuteNonQuery(String.Format("delete from {0} where {1};", tableName, where));
            }
            catch (Exception fail)
            {
                MessageBox.Show(fail.Message);
                returnCode = false;
            }
            return returnCode;
        }

        //////////////////////////////////////////////////
        // Insert
        //////////////////////////////////////////////////
        public bool Insert(String tableName, Dictionary<String, String> data)
        {
            String columns = "";
            String values = "";
            Boolean returnCode = true;
            Dictionary<String, String> parameters = new Dictionary<String, String>();
            // Append elements of data to fieldvalue pairs
            foreach (KeyValuePair<String, String> val in data)
            {
                String parameterName = "@p" + parameters.Count;
                columns += String.Format(" {0},", val.Key);
                values += String.Format(" {0},", parameterName);
                parameters.Add(parameterName, val.Value);
            }
            // Unlike Update, there is no empty check here. An empty dictionary passes -1 to
            // Substring, which throws ArgumentOutOfRangeException before the try block, so the
            // exception reaches the caller.
            columns = columns.Substring(0, columns.Length - 1);
            values = values.Substring(0, values.Length - 1);
            try
            {
                this.ExecuteNonQuery(String.Format("insert into {0}({1}) values({2});", tableName, columns, values), parameters);
            }
            catch (Exception fail)
            {
                MessageBox.Show(fail.Message);
                returnCode = false;
            }
            return returnCode;
        }

        //////////////////////////////////////////////////
        // Custom Functions
        //////////////////////////////////////////////////
        public Boolean ClearDB()
        {
            DataTable tables;
            bool allCleared = true;
            try
            {
                // Lists every sqlite_master entry of type table, in name order.
                tables = this.GetDataTable("select NAME from SQLITE_MASTER where type='table' order by NAME;");
                foreach (DataRow table in tables.Rows)
                {
                    // ClearTable is evaluated before the && so every table is still cleared after
                    // an earlier failure; with allCleared first, short-circuiting would skip the
                    // remaining tables.
                    allCleared = this.ClearTable(table["NAME"].ToString()) && allCleared;
                }
                return allCleared;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes all rows but keeps the table. Any error, including a missing table, becomes
        /// false without a message.
        /// </summary>
        public bool ClearTable(String table)
        {
            try
            {
                this.ExecuteNonQuery(String.Format("delete from {0};", table));
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
