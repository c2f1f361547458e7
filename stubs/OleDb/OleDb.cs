// Replacement of System.Data.OleDb for Mono, where the Jet engine cannot be had: only the members
// that module81 calls, handing on to Mono.Data.Sqlite. The .mdb files are SQLite files. Compiled
// into module81 only when not building on Windows; the types here win over System.Data's.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal class OleDbConnection : IDisposable
	{
		internal SqliteConnection Connection = new SqliteConnection();
		public string ConnectionString;

		public OleDbConnection()
		{
		}

		public OleDbConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public ConnectionState State
		{
			get { return Connection.State; }
		}

		// Opens the file that Data Source names; the password is ignored, and a missing file is
		// refused as Jet does.
		public void Open()
		{
			string file = Regex.Match(ConnectionString, "Data Source=([^;]*)").Groups[1].Value;
			Connection.ConnectionString = "Data Source=" + file.Replace('\\', '/') + ";FailIfMissing=True";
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

	internal class OleDbCommand
	{
		internal SqliteCommand Command;
		public OleDbParameterCollection Parameters;

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			Command = new SqliteCommand(connection.Connection);
			Parameters = new OleDbParameterCollection(Command.Parameters);
			CommandText = cmdText;
		}

		// Jet's "SELECT TOP n ..." is run as "SELECT ... LIMIT n".
		public string CommandText
		{
			get { return Command.CommandText; }
			set { Command.CommandText = Regex.Replace(value, @"^\s*SELECT\s+TOP\s+(\d+)\s+(.*)$", "SELECT $2 LIMIT $1", RegexOptions.IgnoreCase | RegexOptions.Singleline); }
		}

		public object ExecuteScalar()
		{
			return Command.ExecuteScalar();
		}

		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(Command.ExecuteReader());
		}
	}

	// Parameters bind to the '?' markers by position, as in OLE DB: their names are not used.
	internal class OleDbParameterCollection
	{
		private SqliteParameterCollection parameters;

		internal OleDbParameterCollection(SqliteParameterCollection parameters)
		{
			this.parameters = parameters;
		}

		public void AddWithValue(string parameterName, object value)
		{
			SqliteParameter parameter = new SqliteParameter();
			parameter.Value = value;
			parameters.Add(parameter);
		}
	}

	internal class OleDbDataReader
	{
		private SqliteDataReader reader;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			this.reader = reader;
		}

		public object this[int ordinal]
		{
			get { return reader[ordinal]; }
		}

		public bool Read()
		{
			return reader.Read();
		}

		public void Close()
		{
			reader.Close();
		}
	}

	internal class OleDbDataAdapter
	{
		public OleDbCommand SelectCommand;

		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
		}

		public int Fill(DataTable dataTable)
		{
			return new SqliteDataAdapter(SelectCommand.Command).Fill(dataTable);
		}
	}
}
