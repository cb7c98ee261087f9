using System;
using System.IO;
using System.Data;
using System.Windows;
using System.Reflection;
using System.Data.SQLite;
using ZENVAREX.Contracts.Util;

namespace ZENVAREX.BackEnd.Helpers
{
    /// <summary>
    /// Single shared connection to ZENVAREX.sqlite next to the executable, opened once in the static
    /// constructor and never closed here.
    /// </summary>
    public class Database
    {
        public static Database Instance { get; private set; }
        private SQLiteConnection _Connection;

        static Database()
        {
            Instance = new Database();
        }

        private Database()
        {
            var appDir = new FileInfo(Assembly.GetEntryAssembly().Location);
            var dbPath = Path.Combine(appDir.DirectoryName, "ZENVAREX.sqlite");

            // Cache is indexes and data pages (for faster access)
            _Connection = new SQLiteConnection(string.Format("data source='{0}'; Cache Size=200000;", dbPath));
            _Connection.Open();

            // Creates the tables that are missing.
            IDbCommand schemaCommand = GetCommand();
            schemaCommand.CommandText = File.ReadAllText(Path.Combine(appDir.DirectoryName, "ZENVAREX.schema.sql"));
            schemaCommand.ExecuteNonQuery();
        }

        public IDbCommand GetCommand()
        {
            return _Connection.CreateCommand();
        }

        /// <summary>
        /// Opens a connection of its own to the same file, for a worker thread, as one connection
        /// must not be used from several threads at once. The caller disposes it.
        /// </summary>
        public IDbConnection OpenConnection()
        {
            var connection = new SQLiteConnection(_Connection.ConnectionString);
            connection.Open();
            return connection;
        }

        public IDbTransaction BeginTransaction()
        {
            return _Connection.BeginTransaction(IsolationLevel.ReadCommitted);
        }

        public int GetNextIdByMax(string tableName)
        {
            // Quotes the table name as an identifier, doubling embedded quotes; a null name
            // becomes an empty identifier.
            var sql = string.Format("SELECT MAX(ID) FROM \"{0}\"", (tableName ?? string.Empty).Replace("\"", "\"\""));

            IDbCommand command = GetCommand();
            command.CommandText = sql;
            command.CommandType = CommandType.Text;

            var result = command.ExecuteScalar();
            // An empty table gives DBNull, so the first id is 1; otherwise max plus one, e.g. max
            // 41 gives 42.
            var ret = (result == null || result == DBNull.Value) ? 0 : Convert.ToInt32(result);

            return ++ret;
        }
    }
}
