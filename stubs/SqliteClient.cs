// Stand-in for Mono.Data.SqliteClient, the engine's SQLite client, which no registry serves: it hands
// on to Debian's Mono.Data.Sqlite, a real SQLite client. Only the members that src/ calls.
using System;
using System.Data;
using Sqlite = Mono.Data.Sqlite;

namespace Mono.Data.SqliteClient
{
    public class SqliteConnection : IDisposable
    {
        internal readonly Sqlite.SqliteConnection connection;

        /// <summary>Takes "URI=file:PATH".</summary>
        public SqliteConnection(string connectionString) { connection = new Sqlite.SqliteConnection(connectionString); }

        public void Open() { connection.Open(); }

        public void Close() { connection.Close(); }

        public void Dispose() { connection.Dispose(); }
    }

    public class SqliteCommand : IDisposable
    {
        readonly Sqlite.SqliteCommand command;

        public SqliteCommand(string sql, SqliteConnection connection)
        {
            command = new Sqlite.SqliteCommand(sql, connection.connection);
            Parameters = new SqliteParameterCollection(command.Parameters);
        }

        public SqliteParameterCollection Parameters { get; }

        public void Prepare() { command.Prepare(); }

        public int ExecuteNonQuery() { return command.ExecuteNonQuery(); }

        public SqliteDataReader ExecuteReader() { return new SqliteDataReader(command.ExecuteReader()); }

        public void Dispose() { command.Dispose(); }
    }

    public class SqliteParameterCollection
    {
        readonly Sqlite.SqliteParameterCollection parameters;

        internal SqliteParameterCollection(Sqlite.SqliteParameterCollection parameters) { this.parameters = parameters; }

        public void Add(string parameterName, object value) { parameters.AddWithValue(parameterName, value); }
    }

    public class SqliteDataReader : IDisposable
    {
        readonly IDataReader reader;

        internal SqliteDataReader(IDataReader reader) { this.reader = reader; }

        public bool Read() { return reader.Read(); }

        public object this[string columnName] { get { return reader[columnName]; } }

        public void Dispose() { reader.Dispose(); }
    }
}
