/*
 * Stand-in for the framework's System.Data.OleDb types with the Microsoft.Jet.OLEDB.4.0 provider,
 * which don't exist under Mono on Linux. Compiled into the library, these types take the place of
 * the framework's and hand Databasemanager's calls on to SQLite through Mono.Data.Sqlite, doing as
 * Jet does where Databasemanager relies on it.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal delegate void OleDbInfoMessageEventHandler( object sender, OleDbInfoMessageEventArgs e );

    internal class OleDbInfoMessageEventArgs : EventArgs
    {
    }

    internal class OleDbException : Exception
    {
        public OleDbException( string message ) : base( message )
        {
        }
    }

    internal class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Connection;
        private readonly string file;

        // SQLite sends no informational messages
        public event OleDbInfoMessageEventHandler InfoMessage
        {
            add { }
            remove { }
        }

        public OleDbConnection( string connectionString )
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            file = builder["Data Source"].ToString().Replace( '\\', Path.DirectorySeparatorChar );
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
            sqlite.DataSource = file;
            Connection = new SqliteConnection( sqlite.ConnectionString );
        }

        public void Open()
        {
            // Jet creates no database
            if (!File.Exists( file ))
                throw new OleDbException( "Could not find file '" + file + "'." );
            Connection.Open();
        }

        public void Close()
        {
            Connection.Close();
        }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }

    internal class OleDbParameterCollection
    {
        internal readonly List<object> Values = new List<object>();

        // OLE DB's parameters are positional: the name is ignored
        public void AddWithValue( string parameterName, object value )
        {
            Values.Add( value );
        }
    }

    internal class OleDbCommand
    {
        private readonly OleDbConnection connection;

        public string CommandText { get; set; }
        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        public OleDbCommand( string cmdText, OleDbConnection connection )
        {
            CommandText = cmdText;
            this.connection = connection;
        }

        internal SqliteCommand ToSqlite()
        {
            SqliteCommand command = connection.Connection.CreateCommand();
            // The framework's OleDbCommand hands its text to Jet unchanged, and Jet accepts DELETE
            // * FROM. SQLite doesn't, so this drops the star.
            command.CommandText = Regex.Replace( CommandText, @"^\s*DELETE\s+\*\s+FROM\b", "DELETE FROM", RegexOptions.IgnoreCase );
            foreach (object value in Parameters.Values)
                command.Parameters.Add( new SqliteParameter { Value = value } );
            return command;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = ToSqlite())
                return command.ExecuteNonQuery();
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader( ToSqlite().ExecuteReader() );
        }
    }

    internal class OleDbDataReader
    {
        private readonly SqliteDataReader reader;

        internal OleDbDataReader( SqliteDataReader reader )
        {
            this.reader = reader;
        }

        public bool HasRows
        {
            get { return reader.HasRows; }
        }

        public object this[int ordinal]
        {
            get { return AsJet( reader[ordinal] ); }
        }

        public object this[string name]
        {
            get { return AsJet( reader[name] ); }
        }

        public bool Read()
        {
            return reader.Read();
        }

        public void Close()
        {
            reader.Close();
        }

        // Jet's counters, Long Integers and COUNT(*) are Int32
        internal static object AsJet( object value )
        {
            return value is long ? (object)Convert.ToInt32( (long)value ) : value;
        }
    }

    internal class OleDbDataAdapter
    {
        private readonly OleDbCommand command;

        public OleDbDataAdapter( OleDbCommand selectCommand )
        {
            command = selectCommand;
        }

        /// <summary>
        /// The framework's adapter opens a closed connection for the fill, closes it afterwards and
        /// maps onto columns the table already has. This one needs the connection already open and
        /// adds every column anew.
        /// </summary>
        public int Fill( DataTable dataTable )
        {
            using (SqliteDataReader reader = command.ToSqlite().ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    Type type = reader.GetFieldType( i );
                    dataTable.Columns.Add( reader.GetName( i ), type == typeof( long ) ? typeof( int ) : type );
                }
                int rows = 0;
                for (; reader.Read(); rows++)
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                        values[i] = OleDbDataReader.AsJet( reader[i] );
                    dataTable.Rows.Add( values );
                }
                return rows;
            }
        }
    }
}
