// Stands in for Microsoft SQL Server Compact (System.Data.SqlServerCe), which cannot be had on these
// machines. It holds only the members the program calls and runs them on SQLite through
// Mono.Data.Sqlite, keeping the SQL CE behaviour the callers rely on: a command outside a
// transaction commits at once, positional "?" parameters, Int32 values for int columns and int
// aggregates, case-insensitive comparison, and the T-SQL of the given queries (see SqlCeDialect.cs).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeException : DbException
	{
		public SqlCeException(string message, Exception inner) : base(message, inner)
		{
		}
	}

	public class SqlCeFlushFailureEventArgs : EventArgs { }
	public class SqlCeInfoMessageEventArgs : EventArgs { }
	public class SqlCeRowUpdatedEventArgs : EventArgs { }
	public class SqlCeRowUpdatingEventArgs : EventArgs { }
	public class ResultSetChangedEventArgs : EventArgs { }

	public class SqlCeEngine : IDisposable
	{
		private string connectionString;

		public SqlCeEngine()
		{
		}

		public SqlCeEngine(string connectionString)
		{
			this.connectionString = connectionString;
		}

		/// <summary>Makes the empty database file that the connection string names.</summary>
		public void CreateDatabase()
		{
			string path = DataSource(connectionString);
			if (File.Exists(path))
				throw new SqlCeException("The database file already exists: " + path, null);
			SqliteConnection.CreateFile(path);
		}

		/// <summary>Writes a compacted copy of the database to the file the given string names.</summary>
		public void Compact(string destConnect)
		{
			string dest = DataSource(destConnect);
			// The copy rebuilds the indexes, which must sort by the same collations.
			SqlCeDialect.Register();
			using (SqliteConnection c = new SqliteConnection(SqliteConnectionString(connectionString)))
			{
				c.Open();
				using (SqliteCommand cmd = c.CreateCommand())
				{
					cmd.CommandText = "VACUUM INTO ?";
					cmd.Parameters.Add(new SqliteParameter { Value = dest });
					Run(() => cmd.ExecuteNonQuery());
				}
			}
		}

		public void Dispose()
		{
		}

		/// <summary>The file path in a SQL CE connection string, with Windows separators made local.</summary>
		internal static string DataSource(string connectionString)
		{
			DbConnectionStringBuilder b = new DbConnectionStringBuilder();
			b.ConnectionString = connectionString ?? "";
			object path;
			if (!b.TryGetValue("Data Source", out path))
				throw new ArgumentException("The connection string names no Data Source.");
			return ((string)path).Trim().Replace('\\', Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// SQL CE lets a connection write while a reader on another connection is still open; SQLite
		/// does so in WAL mode, which every connection must ask for (Mono.Data.Sqlite sets the
		/// journal mode on each open).
		/// </summary>
		internal static string SqliteConnectionString(string connectionString)
		{
			return "Data Source=" + DataSource(connectionString) + ";Journal Mode=Wal";
		}

		/// <summary>Runs an SQLite call and reports its failure as a SqlCeException, as SQL CE does.</summary>
		internal static T Run<T>(Func<T> f)
		{
			try
			{
				return f();
			}
			catch (SqliteException e)
			{
				throw new SqlCeException(e.Message, e);
			}
		}
	}

	public class SqlCeConnection
	{
		private string connectionString;
		internal SqliteConnection inner;

		// The transaction whose SQLite BEGIN is open. SQLite has one transaction per connection, so it
		// begins only when a command attached to the transaction runs, and the writes of other
		// commands run meanwhile are kept to be done again if it is rolled back.
		private SqlCeTransaction active;
		private List<SqlCeCommand.Statement> autocommitted = new List<SqlCeCommand.Statement>();

		public SqlCeConnection()
		{
		}

		public SqlCeConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public ConnectionState State
		{
			get { return inner != null && inner.State == ConnectionState.Open ? ConnectionState.Open : ConnectionState.Closed; }
		}

		public void Open()
		{
			if (State == ConnectionState.Open)
				throw new InvalidOperationException("The connection is already open.");
			SqlCeDialect.Register();
			inner = new SqliteConnection(SqlCeEngine.SqliteConnectionString(connectionString));
			SqlCeEngine.Run(() => { inner.Open(); return 0; });
			// SQL CE writes committed work to disk only every "flush interval" seconds; SQLite's
			// nearest is to leave the writing to the system instead of waiting for it each commit.
			if (new DbConnectionStringBuilder { ConnectionString = connectionString }.ContainsKey("flush interval"))
				Exec("PRAGMA synchronous=OFF");
		}

		/// <summary>A transaction still open is rolled back; work done outside it stays.</summary>
		public void Close()
		{
			if (inner == null)
				return;
			if (active != null)
				EndTransaction(active, false);
			inner.Close();
			inner = null;
		}

		public SqlCeCommand CreateCommand()
		{
			SqlCeCommand c = new SqlCeCommand();
			c.Connection = this;
			return c;
		}

		public SqlCeTransaction BeginTransaction(IsolationLevel isolationLevel)
		{
			if (State != ConnectionState.Open)
				throw new InvalidOperationException("BeginTransaction requires an open connection.");
			return new SqlCeTransaction(this);
		}

		/// <summary>Called before a command runs on this connection.</summary>
		internal void BeforeExecute(SqlCeCommand.Statement s, SqlCeTransaction transaction)
		{
			if (transaction != null && !transaction.completed)
			{
				if (active == null)
				{
					Exec("BEGIN");
					active = transaction;
				}
			}
			else if (active != null && !s.IsQuery)
			{
				autocommitted.Add(s);
			}
		}

		internal void EndTransaction(SqlCeTransaction transaction, bool commit)
		{
			if (active == transaction)
				Exec(commit ? "COMMIT" : "ROLLBACK");
			transaction.completed = true;
			if (active != transaction)
				return;
			active = null;
			List<SqlCeCommand.Statement> redo = autocommitted;
			autocommitted = new List<SqlCeCommand.Statement>();
			if (!commit)
			{
				foreach (SqlCeCommand.Statement s in redo)
				{
					using (SqliteCommand c = s.Execute(this))
					{
						try
						{
							c.ExecuteNonQuery();
						}
						catch (SqliteException)
						{
						}
					}
				}
			}
		}

		private void Exec(string sql)
		{
			using (SqliteCommand c = inner.CreateCommand())
			{
				c.CommandText = sql;
				SqlCeEngine.Run(() => c.ExecuteNonQuery());
			}
		}
	}

	public class SqlCeTransaction
	{
		private SqlCeConnection connection;
		internal bool completed;

		internal SqlCeTransaction(SqlCeConnection connection)
		{
			this.connection = connection;
		}

		public void Commit()
		{
			if (completed)
				throw new InvalidOperationException("The transaction has already been committed or rolled back.");
			connection.EndTransaction(this, true);
		}

		public void Rollback()
		{
			if (completed)
				throw new InvalidOperationException("The transaction has already been committed or rolled back.");
			connection.EndTransaction(this, false);
		}
	}

	public class SqlCeCommand : IDisposable
	{
		private string commandText = "";
		private CommandType commandType = CommandType.Text;
		private SqlCeParameterCollection parameters = new SqlCeParameterCollection();

		public SqlCeConnection Connection;
		public SqlCeTransaction Transaction { get; set; }

		public string CommandText
		{
			get { return commandText; }
			set { commandText = value ?? ""; }
		}

		public CommandType CommandType
		{
			get { return commandType; }
			set { commandType = value; }
		}

		public SqlCeParameterCollection Parameters
		{
			get { return parameters; }
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand c = Prepare())
			{
				return SqlCeEngine.Run(() => c.ExecuteNonQuery());
			}
		}

		public object ExecuteScalar()
		{
			using (SqlCeDataReader r = ExecuteReader())
			{
				return r.Read() ? r.GetValue(0) : null;
			}
		}

		public SqlCeDataReader ExecuteReader()
		{
			SqliteCommand c = Prepare();
			try
			{
				return new SqlCeDataReader(c, SqlCeEngine.Run(() => c.ExecuteReader()), SqlCeDialect.NumericColumns(c.CommandText));
			}
			catch
			{
				c.Dispose();
				throw;
			}
		}

		public SqlCeDataReader ExecuteReader(CommandBehavior behavior)
		{
			return ExecuteReader();
		}

		public void Dispose()
		{
		}

		private SqliteCommand Prepare()
		{
			if (Connection == null || Connection.State != ConnectionState.Open)
				throw new InvalidOperationException("The command needs an open connection.");
			Statement s = new Statement(this);
			Connection.BeforeExecute(s, Transaction);
			return s.Execute(Connection);
		}

		/// <summary>A command's text after translation, with its parameter values as they were bound.</summary>
		internal class Statement
		{
			private string sql;
			private bool positional;
			private List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();

			internal Statement(SqlCeCommand command)
			{
				sql = SqlCeDialect.Translate(command.CommandText, out positional);
				foreach (SqlCeParameter p in command.Parameters.list)
					values.Add(new KeyValuePair<string, object>(p.ParameterName, p.Bindable()));
			}

			internal bool IsQuery
			{
				get { return sql.TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase); }
			}

			internal SqliteCommand Execute(SqlCeConnection connection)
			{
				SqliteCommand c = connection.inner.CreateCommand();
				c.CommandText = sql;
				foreach (KeyValuePair<string, object> v in values)
				{
					SqliteParameter p = new SqliteParameter();
					// "?" placeholders bind in order, whatever names the parameters carry.
					if (!positional && !string.IsNullOrEmpty(v.Key))
						p.ParameterName = v.Key[0] == '@' ? v.Key : "@" + v.Key;
					p.Value = v.Value;
					c.Parameters.Add(p);
				}
				return c;
			}
		}
	}

	public class SqlCeParameter
	{
		private string parameterName = "";
		private SqlDbType sqlDbType = SqlDbType.NVarChar;
		private int size;
		private object value;

		public SqlCeParameter()
		{
		}

		public SqlCeParameter(string parameterName, SqlDbType dbType)
		{
			this.parameterName = parameterName;
			this.sqlDbType = dbType;
		}

		public SqlCeParameter(string parameterName, object value)
		{
			this.parameterName = parameterName;
			this.value = value;
		}

		public string ParameterName
		{
			get { return parameterName; }
		}

		public SqlDbType SqlDbType
		{
			get { return sqlDbType; }
			set { sqlDbType = value; }
		}

		public int Size
		{
			get { return size; }
			set { size = value; }
		}

		public object Value
		{
			get { return value; }
			set { this.value = value; }
		}

		/// <summary>
		/// Dates are stored as ISO text in the format GETDATE() gives, so they compare as text. Text
		/// given to a DateTime parameter is read as a date first, as SQL CE does.
		/// </summary>
		internal object Bindable()
		{
			object v = value;
			DateTime d;
			if (v == null)
				return DBNull.Value;
			if (v is string && sqlDbType == SqlDbType.DateTime && DateTime.TryParse((string)v, out d))
				v = d;
			if (v is DateTime)
				return SqlCeDialect.FormatDate((DateTime)v);
			if (v is Enum)
				return Convert.ToInt64(v, CultureInfo.InvariantCulture);
			return v;
		}
	}

	public class SqlCeParameterCollection
	{
		internal List<SqlCeParameter> list = new List<SqlCeParameter>();

		public SqlCeParameter Add(SqlCeParameter p)
		{
			list.Add(p);
			return p;
		}

		public void Clear()
		{
			list.Clear();
		}
	}

	public class SqlCeDataReader : IDisposable
	{
		private SqliteCommand command;
		private SqliteDataReader reader;
		private bool[] numeric;

		internal SqlCeDataReader(SqliteCommand command, SqliteDataReader reader, bool[] numeric)
		{
			this.command = command;
			this.reader = reader;
			this.numeric = numeric;
		}

		internal int FieldCount
		{
			get { return reader.FieldCount; }
		}

		internal string GetName(int i)
		{
			return reader.GetName(i);
		}

		/// <summary>The type SQL CE would give the column when no row says otherwise.</summary>
		internal Type GetFieldType(int i)
		{
			Type t = reader.GetFieldType(i);
			if (IsNumeric(i))
				return typeof(decimal);
			if (t == typeof(long) && !IsBigInt(i))
				return typeof(int);
			return t;
		}

		public bool Read()
		{
			return SqlCeEngine.Run(() => reader.Read());
		}

		public void Close()
		{
			reader.Close();
			command.Dispose();
		}

		public void Dispose()
		{
			Close();
		}

		public object this[int index]
		{
			get { return GetValue(index); }
		}

		public object this[string name]
		{
			get { return GetValue(reader.GetOrdinal(name)); }
		}

		/// <summary>
		/// SQLite gives Int64 for every integer that is not read from a column declared INT; SQL CE
		/// gives Int32 for int columns, counts and int aggregates, and Int64 only for bigint.
		/// Date text made by the dialect functions comes back as a DateTime, and a numeric
		/// expression (SqlCeDialect.NumericColumns) as a decimal.
		/// </summary>
		public object GetValue(int i)
		{
			object v = reader.GetValue(i);
			if (IsNumeric(i) && (v is double || v is long))
				return Convert.ToDecimal(v, CultureInfo.InvariantCulture);
			if (v is long)
			{
				long l = (long)v;
				if (!IsBigInt(i) && l >= int.MinValue && l <= int.MaxValue)
					return (int)l;
			}
			else if (v is string && reader.GetDataTypeName(i) == "" && SqlCeDialect.IsDateText((string)v))
			{
				return SqlCeDialect.ParseDate((string)v);
			}
			return v;
		}

		private bool IsNumeric(int i)
		{
			return i < numeric.Length && numeric[i] && reader.GetDataTypeName(i) == "";
		}

		private bool IsBigInt(int i)
		{
			return reader.GetDataTypeName(i).ToUpperInvariant().Contains("BIGINT");
		}

		public int GetInt32(int i) { return Convert.ToInt32(NotNull(i), CultureInfo.InvariantCulture); }

		public long GetInt64(int i) { return Convert.ToInt64(NotNull(i), CultureInfo.InvariantCulture); }

		public string GetString(int i) { return Convert.ToString(NotNull(i), CultureInfo.InvariantCulture); }

		public float GetFloat(int i) { return Convert.ToSingle(NotNull(i), CultureInfo.InvariantCulture); }

		public double GetDouble(int i) { return Convert.ToDouble(NotNull(i), CultureInfo.InvariantCulture); }

		public decimal GetDecimal(int i) { return Convert.ToDecimal(NotNull(i), CultureInfo.InvariantCulture); }

		public DateTime GetDateTime(int i)
		{
			object v = NotNull(i);
			return v is string ? SqlCeDialect.ParseDate((string)v) : Convert.ToDateTime(v, CultureInfo.InvariantCulture);
		}

		public bool IsDBNull(int i)
		{
			return reader.IsDBNull(i);
		}

		private object NotNull(int i)
		{
			object v = GetValue(i);
			if (v is DBNull)
				throw new InvalidCastException("The value in column " + i + " is null.");
			return v;
		}
	}

	public class SqlCeDataAdapter
	{
		private SqlCeCommand selectCommand;

		public SqlCeDataAdapter()
		{
		}

		public SqlCeDataAdapter(string selectCommandText, SqlCeConnection connection)
		{
			selectCommand = connection.CreateCommand();
			selectCommand.CommandText = selectCommandText;
		}

		public SqlCeCommand SelectCommand
		{
			get { return selectCommand; }
			set { selectCommand = value; }
		}

		public int Fill(DataSet dataSet, string srcTable)
		{
			return Fill(dataSet, 0, int.MaxValue, srcTable);
		}

		/// <summary>
		/// Fills (or adds to) the named table with the rows from startRecord on, at most maxRecords of
		/// them. A closed connection is opened for the fill and closed again, as DbDataAdapter does.
		/// </summary>
		public int Fill(DataSet dataSet, int startRecord, int maxRecords, string srcTable)
		{
			SqlCeConnection connection = selectCommand.Connection;
			bool opened = false;
			if (connection != null && connection.State == ConnectionState.Closed)
			{
				connection.Open();
				opened = true;
			}
			try
			{
				List<object[]> rows = new List<object[]>();
				string[] names;
				Type[] types;
				using (SqlCeDataReader r = selectCommand.ExecuteReader())
				{
					int n = r.FieldCount;
					names = new string[n];
					types = new Type[n];
					for (int i = 0; i < n; i++)
					{
						string name = r.GetName(i);
						if (name == "")
							name = "Column" + (i + 1);
						string unique = name;
						for (int k = 1; Array.IndexOf(names, unique) >= 0; k++)
							unique = name + k;
						names[i] = unique;
					}
					for (int skipped = 0; skipped < startRecord && r.Read(); skipped++)
					{
					}
					while (rows.Count < maxRecords && r.Read())
					{
						object[] values = new object[n];
						for (int i = 0; i < n; i++)
						{
							values[i] = r.GetValue(i);
							if (types[i] == null && !(values[i] is DBNull))
								types[i] = values[i].GetType();
						}
						rows.Add(values);
					}
					for (int i = 0; i < n; i++)
						if (types[i] == null)
							types[i] = r.GetFieldType(i);
				}

				DataTable table = dataSet.Tables[srcTable] ?? dataSet.Tables.Add(srcTable);
				for (int i = 0; i < names.Length; i++)
					if (!table.Columns.Contains(names[i]))
						table.Columns.Add(names[i], types[i]);
				table.BeginLoadData();
				foreach (object[] values in rows)
				{
					DataRow row = table.NewRow();
					for (int i = 0; i < names.Length; i++)
						row[names[i]] = values[i];
					table.Rows.Add(row);
				}
				table.EndLoadData();
				table.AcceptChanges();
				return rows.Count;
			}
			finally
			{
				if (opened)
					connection.Close();
			}
		}
	}
}
