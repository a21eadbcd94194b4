/*
 * Wraps the SQL Server Compact engine, connection, command, parameter, reader and adapter classes
 * in thin SqlCommon classes. Each wrapper exposes its underlying object as a public _base field
 * and forwards calls to it. The connection wrapper hands out commands, opening a closed connection
 * on demand or starting a read-committed transaction, and keeps a static count of its opens minus
 * closes. A command and its parameter wrapper are linked by pointing the wrapper's _base at the
 * command's own SqlCeParameterCollection. When traceReaders is on, readers are recorded with their
 * SQL text until closed.
 */
using System;
using System.Collections;
using System.Data;

using bravaNia.Utils;

namespace bravaNia.SqlCommon
{
	/// <summary>
	/// Summary description for SqlCommon.
	/// Class names should be given "SqlCommon" prefixes to their original names.
	/// And also functionAliasEqualTo..! 
	/// </summary>
	public class SqlCommon
	{
		public SqlCommon()
		{
		}

		public static bool traceReaders = Common.isDebugBuild();
		public static Hashtable readerTraceTable = new Hashtable();

		/// <summary>
		/// Open and CreateCommand raise this counter and Close lowers it. Opens and closes done
		/// directly on _base from outside these classes leave it unchanged.
		/// </summary>
		public static int connectionCount = 0;

	}

	public class SqlCommonEngine
	{
		public System.Data.SqlServerCe.SqlCeEngine _base;

		public SqlCommonEngine()
		{
			this._base = new System.Data.SqlServerCe.SqlCeEngine();
		}

		public SqlCommonEngine(string s)
		{
			this._base = new System.Data.SqlServerCe.SqlCeEngine(s);
		}

		public void CreateDatabase()
		{
			this._base.CreateDatabase();
		}

		public void Compact(string destConnect)
		{
			this._base.Compact(destConnect);
		}

		public void Dispose()
		{
			this._base.Dispose();
		}

	}

	public class SqlCommonConnection
	{
		public System.Data.SqlServerCe.SqlCeConnection _base;

		public SqlCommonConnection()
		{
			this._base = new System.Data.SqlServerCe.SqlCeConnection();
		}

		public SqlCommonConnection(string s)
		{
			this._base = new System.Data.SqlServerCe.SqlCeConnection(s);
		}

		public void Open()
		{
			SqlCommon.connectionCount++;
			this._base.Open();
		}

		public void Close()
		{
			SqlCommon.connectionCount--;
			this._base.Close();
		}

		public ConnectionState State
		{
			get { return _base.State; }
		}

		public SqlCommonCommand CreateCommand()
		{
			try
			{
				// A closed connection is opened here so callers can execute right away. Any
				// exception from opening is caught and ignored, and the counter rises only after a
				// successful open.
				if (this._base.State == ConnectionState.Closed)
				{
					this._base.Open();
					SqlCommon.connectionCount++;
				}
			}
			catch
			{}

			SqlCommonCommand c = new SqlCommonCommand();
			c._base = this._base.CreateCommand();
			c.Parameters = new SqlCommonParameterCollection();
			// The constructor wired Parameters to a SqlCeCommand that _base has just replaced, so
			// without this line, added parameters would never reach the executed command.
			c.Parameters._base = c._base.Parameters;
			return c;
		}

		public SqlCommonCommand CreateCommand(bool CreateWithTransaction)
		{
			if (CreateWithTransaction)
			{
				if (_base.State == ConnectionState.Open)
				{
					//
					// TEST COMMAND START
					//
					try
					{
						// On an already open connection, a SELECT 1 probe runs and the connection
						// is closed, then reopened below. If the probe throws, the close is
						// skipped.
						SqlCommonCommand c = new SqlCommonCommand();
						c._base = this._base.CreateCommand();
						c.Parameters = new SqlCommonParameterCollection();
						c.Parameters._base = c._base.Parameters;
						c.CommandText = "SELECT 1";
						c.ExecuteNonQuery();
						c.Dispose();
						this.Close();
					}
					catch
					{}
					//
					// TEST COMMAND END
					//

					this._base.Open();
					SqlCommon.connectionCount++;
				}
				else if (_base.State == ConnectionState.Closed)
				{
					this._base.Open();
					SqlCommon.connectionCount++;
				}
				SqlCommonCommand d = new SqlCommonCommand();
				// The transaction is stored only on the returned command's _base.Transaction, so
				// committing or rolling back is up to the caller through that property.
				System.Data.SqlServerCe.SqlCeTransaction trans = _base.BeginTransaction(System.Data.IsolationLevel.
					ReadCommitted);
				d._base = this._base.CreateCommand();
				d.Parameters = new SqlCommonParameterCollection();
				d.Parameters._base = d._base.Parameters;
				d._base.Transaction = trans;
				return d;
			}

			// Without a transaction the connection is used in whatever state it is in. Unlike the
			// parameterless overload, this path does not open a closed connection.
			SqlCommonCommand e = new SqlCommonCommand();
			e._base = this._base.CreateCommand();
			e.Parameters = new SqlCommonParameterCollection();
			e.Parameters._base = e._base.Parameters;
			return e;
		}
	}

	public class SqlCommonCommand : IDisposable
	{
		public System.Data.SqlServerCe.SqlCeCommand _base;
		public SqlCommonParameterCollection Parameters;

		public SqlCommonCommand()
		{
			this._base = new System.Data.SqlServerCe.SqlCeCommand();
			this.Parameters = new SqlCommonParameterCollection();
			this.Parameters._base = this._base.Parameters;
		}
		public void Dispose()
		{
			if ((Object)this._base!=null)
			{this._base.Dispose();}
		}

		/// <summary>
		/// With DoGCCollect, _base is set to null after disposal and a full collection is forced.
		/// Later Dispose calls then do nothing, but any other member throws NullReferenceException.
		/// </summary>
		public void Dispose(bool DoGCCollect)
		{
			if ((Object)this._base!=null)
			{
				this._base.Dispose();
				if (DoGCCollect)
				{
					this._base = null;
					GC.Collect();
				}
			}
		}

		public string CommandText
		{
			get { return _base.CommandText; }
			set { _base.CommandText = value; }
		}

		public CommandType CommandType
		{
			get { return _base.CommandType; }
			set { _base.CommandType = value; }
		}

		public int ExecuteNonQuery()
		{
			return this._base.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			return this._base.ExecuteScalar();
		}

		public SqlCommonDataReader ExecuteReader()
		{
			SqlCommonDataReader r = new SqlCommonDataReader();
			r._base = this._base.ExecuteReader();
			// SqlCommonDataReader.Close removes the entry again, so readerTraceTable lists only
			// readers not yet closed.
			if (SqlCommon.traceReaders)
			{
				SqlCommon.readerTraceTable.Add(r._base, this._base.CommandText);
			}
			return r;
		}
	}

	public class SqlCommonParameter
	{
		public System.Data.SqlServerCe.SqlCeParameter _base;

		public SqlCommonParameter()
		{
			this._base = new System.Data.SqlServerCe.SqlCeParameter();
		}
		
		public SqlCommonParameter(string s, SqlDbType t)
		{
			this._base = new System.Data.SqlServerCe.SqlCeParameter(s,t);
		}

		public SqlCommonParameter(string s, object t)
		{
			this._base = new System.Data.SqlServerCe.SqlCeParameter(s,t);
		}

		public SqlDbType SqlDbType
		{
			get { return this._base.SqlDbType; }
			set { this._base.SqlDbType = value; }
		}

		public int Size
		{
			get { return this._base.Size; }
			set { this._base.Size = value; }
		}

		public object Value
		{
			get { return this._base.Value; }
			set { this._base.Value = value; }
		}

	}

	public class SqlCommonParameterCollection
	{
		public System.Data.SqlServerCe.SqlCeParameterCollection _base;

		/// <summary>
		/// _base stays null until the owner assigns the command's collection, and Add and Clear
		/// need it set.
		/// </summary>
		public SqlCommonParameterCollection()
		{
		}

		public SqlCommonParameter Add(SqlCommonParameter p)
		{
			// Returning the same wrapper lets a caller set .Value on the added parameter in one
			// expression, as the DB classes do.
			this._base.Add(p._base);
			return p;
		}

		public void Clear()
		{
			this._base.Clear();
		}
	}

	public class SqlCommonDataReader
	{
		public System.Data.SqlServerCe.SqlCeDataReader _base;

		public bool Read() { return this._base.Read(); }

		public void Close() { if (SqlCommon.traceReaders) { SqlCommon.readerTraceTable.Remove(_base); } this._base.Close(); }

		public object this[int index] { get { return this._base[index]; } }
		public object this[string index] { get { return this._base[index]; } }

		public int GetInt32(int i) { return this._base.GetInt32(i); }

		public long GetInt64(int i) { return this._base.GetInt64(i); }

		public string GetString(int i) { return this._base.GetString(i); }

		public float GetFloat(int i) { return this._base.GetFloat(i); }

		public double GetDouble(int i) { return this._base.GetDouble(i); }

		public object GetValue(int i) { return this._base.GetValue(i); }

		public System.DateTime GetDateTime(int i) { return this._base.GetDateTime(i); }

		public bool IsDBNull(int i) { return this._base.IsDBNull(i); }
	}

	public class SqlCommonDataAdapter
	{
		public System.Data.SqlServerCe.SqlCeDataAdapter _base;

		public SqlCommonDataAdapter()
		{
			this._base = new System.Data.SqlServerCe.SqlCeDataAdapter();
		}

		public SqlCommonDataAdapter(string q, SqlCommonConnection c)
		{
			this._base = new System.Data.SqlServerCe.SqlCeDataAdapter(q,c._base);
		}

		public void Fill(DataSet d, string s)
		{
			this._base.Fill(d,s);
		}

		/// <summary>
		/// Fills at most maxRecord rows, from row startRecord on.
		/// </summary>
		public void Fill(DataSet d, int startRecord, int maxRecord, string s)
		{
			this._base.Fill(d, startRecord, maxRecord, s);
		}

		public System.Data.SqlServerCe.SqlCeParameter AddParameter(SqlCommonParameter parameter)
		{
			// The parameter goes to the SelectCommand, which the (q, c) constructor creates from
			// the query text and connection.
			return this._base.SelectCommand.Parameters.Add(parameter._base);
		}
	}
}
