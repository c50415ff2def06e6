// Stand-in for the Jet engine behind System.Data.OleDb, which does not run here (Mono's OleDb throws
// on Open). These three classes take the place of the framework's and hand the SQL as given to
// SQLite through Mono.Data.Sqlite. The Data Source of the connection string, a Windows path, is
// read as this machine's path. Integers are read back as 32 bits, as Jet's AutoNumber is; text
// comparisons ignore case through the columns of Reference.mdb.
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		private string m_ConnectionString;
		internal SqliteConnection m_Sqlite;

		public OleDbConnection()
		{
		}

		public OleDbConnection(string connectionString)
		{
			this.m_ConnectionString = connectionString;
		}

		public string ConnectionString
		{
			get { return this.m_ConnectionString; }
			set { this.m_ConnectionString = value; }
		}

		public ConnectionState State
		{
			get { return this.m_Sqlite == null ? ConnectionState.Closed : ConnectionState.Open; }
		}

		public void Open()
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = this.m_ConnectionString;
			string path = ((string)builder["Data Source"]).Replace('\\', Path.DirectorySeparatorChar);
			this.m_Sqlite = new SqliteConnection("Data Source=" + path + ";FailIfMissing=True");
			this.m_Sqlite.Open();
		}

		public void Close()
		{
			if (this.m_Sqlite != null)
			{
				this.m_Sqlite.Close();
				this.m_Sqlite = null;
			}
		}
	}

	public class OleDbCommand
	{
		private string m_CommandText;
		private OleDbConnection m_Connection;

		public OleDbCommand()
		{
		}

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			this.m_CommandText = cmdText;
			this.m_Connection = connection;
		}

		public string CommandText
		{
			get { return this.m_CommandText; }
			set { this.m_CommandText = value; }
		}

		public OleDbConnection Connection
		{
			get { return this.m_Connection; }
			set { this.m_Connection = value; }
		}

		internal SqliteCommand CreateSqliteCommand()
		{
			return new SqliteCommand(this.m_CommandText, this.m_Connection.m_Sqlite);
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand command = this.CreateSqliteCommand())
			{
				return command.ExecuteNonQuery();
			}
		}
	}

	public class OleDbDataAdapter
	{
		private OleDbCommand m_SelectCommand;

		public OleDbCommand SelectCommand
		{
			get { return this.m_SelectCommand; }
			set { this.m_SelectCommand = value; }
		}

		public int Fill(DataSet dataSet)
		{
			// As the framework's adapter does, a closed connection is opened for the fill and closed after it, also when it fails.
			OleDbConnection connection = this.m_SelectCommand.Connection;
			bool wasClosed = connection.State == ConnectionState.Closed;
			if (wasClosed)
			{
				connection.Open();
			}
			DataTable table = dataSet.Tables.Add("Table");
			try
			{
				using (SqliteCommand command = this.m_SelectCommand.CreateSqliteCommand())
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					for (int i = 0; i < reader.FieldCount; i++)
					{
						Type type = reader.GetFieldType(i);
						table.Columns.Add(reader.GetName(i), type == typeof(long) ? typeof(int) : type);
					}
					object[] values = new object[reader.FieldCount];
					while (reader.Read())
					{
						reader.GetValues(values);
						table.Rows.Add(values);
					}
				}
			}
			finally
			{
				if (wasClosed)
				{
					connection.Close();
				}
			}
			return table.Rows.Count;
		}
	}
}
