// Stand-in for Mono.Data.Sqlite: the names the game uses, handed on to Microsoft.Data.Sqlite.
// SQLite errors from Open and ExecuteReader come out as Mono.Data.Sqlite.SqliteException, so the
// game's catch clauses see them.
using System;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public class SqliteException : Ms.SqliteException
    {
        public SqliteException(string message) : base(message, 1) { } // 1 = SQLITE_ERROR

        internal SqliteException(Ms.SqliteException e) : base(e.Message, e.SqliteErrorCode, e.SqliteExtendedErrorCode) { }

        internal static T Run<T>(Func<T> action)
        {
            try { return action(); }
            catch (Ms.SqliteException e) when (!(e is SqliteException)) { throw new SqliteException(e); }
        }
    }

    public class SqliteConnection : IDisposable
    {
        readonly Ms.SqliteConnection inner;

        public SqliteConnection(string connectionString) { inner = new Ms.SqliteConnection(connectionString); }

        public void Open() => SqliteException.Run(() => { inner.Open(); return true; });

        public SqliteCommand CreateCommand() => new SqliteCommand(inner.CreateCommand());

        public void Close() => inner.Close();

        public void Dispose() => inner.Dispose();
    }

    public class SqliteCommand : IDisposable
    {
        readonly Ms.SqliteCommand inner;

        internal SqliteCommand(Ms.SqliteCommand command) { inner = command; }

        public string CommandText { get => inner.CommandText; set => inner.CommandText = value; }

        public Ms.SqliteParameterCollection Parameters => inner.Parameters;

        public SqliteDataReader ExecuteReader() => SqliteException.Run(() => new SqliteDataReader(inner.ExecuteReader()));

        public void Dispose() => inner.Dispose();
    }

    public class SqliteDataReader : IDisposable
    {
        readonly Ms.SqliteDataReader inner;

        internal SqliteDataReader(Ms.SqliteDataReader reader) { inner = reader; }

        /// <summary>
        /// Read and GetString pass SQLite errors on as Microsoft.Data.Sqlite.SqliteException in
        /// this stub, so a catch for Mono.Data.Sqlite.SqliteException misses them, unlike
        /// Mono.Data.Sqlite, which throws its own type.
        /// </summary>
        public bool Read() => inner.Read();

        public string GetString(int ordinal) => inner.GetString(ordinal);

        public int GetOrdinal(string name) => inner.GetOrdinal(name);

        public void Dispose() => inner.Dispose();
    }

    public class SqliteParameter : Ms.SqliteParameter
    {
        public SqliteParameter(string parameterName, object value) : base(parameterName, value) { }
    }
}
