/*
 * Inserts, updates and deletes rows of tblMessages from caret-separated strings, using the
 * connection chosen by the constructor. add and update read the same fields in the same order:
 * from ID, to ID, message text, message date and state. Both build a statement from only the
 * fields that are present. update and delete take the message ID as their first field. strQry and
 * strQry2 are instance fields that every call reuses, so two calls running at once on one instance
 * would overwrite each other's text.
 */
namespace bravaNia.DB
{
	using System;
	using System.Data;
	using System.Data.Common;
	using bravaNia;
	using bravaNia.SqlCommon;
    using bravaNia.Utils;

    public class DBSalesmanMessage
	{
		private SqlCommonConnection sqlConnection;
		private string strQry = "";
		private string strQry2 = "";

		/// <summary>
		/// If the given connection is closed, a new one is opened from Settings.ConnectionString
		/// and kept instead. The finally block closes the connection that was passed in, and errors
		/// are rethrown as plain Exceptions carrying the original text.
		/// </summary>
		public DBSalesmanMessage(SqlCommonConnection sqlConnection)
		{
			this.sqlConnection = sqlConnection;
			if(sqlConnection.State == System.Data.ConnectionState.Closed)
			{
				try
				{
					this.sqlConnection = new SqlCommonConnection(Settings.ConnectionString);
					this.sqlConnection.Open();
				}
				catch(Exception ex)
				{
					throw new Exception(ex.ToString()); 
				}
				finally
				{
					if (sqlConnection!=null)
					{
						try
						{
							sqlConnection.Close();
						}
						catch(Exception ex)
						{
							throw new Exception(ex.ToString()); 
						}
					}
				} 
			}
		}

		/// <summary>
		/// Returns the highest ID in tblMessages after a successful insert. Returns 0 when building
		/// or running the insert fails, because the catch below turns any exception into 0.
		/// </summary>
		public int add(string parseString)
		{
			SqlCommonCommand command = null;
			int FromSalesmanId = int.MinValue;
			int ToSalesmanId = int.MinValue;
			string Message = null;
			string MessageDate = null;
			int CurrentStateId = int.MinValue;
			int fieldno = 0;

			StrTokenizer str = new StrTokenizer(parseString, new char[] {'^'});

			// A non-numeric ID or state is swallowed and leaves int.MinValue, which keeps that
			// column out of the insert.
			try
			{
				FromSalesmanId = int.Parse((str.getNext()));
			}
			catch(Exception exc) {}

			try
			{
				ToSalesmanId = int.Parse((str.getNext()));
			}
			catch(Exception exc) {}

			Message = str.getNext();

			MessageDate = str.getNext();

			try
			{
				CurrentStateId = int.Parse((str.getNext()));
			}
			catch(Exception exc) {}
                
			command = sqlConnection.CreateCommand();
			command.CommandType = CommandType.Text;
			strQry = " INSERT INTO tblMessages ( ";
			strQry2 = ") VALUES( ";
            
			// strQry collects the column names and strQry2 the matching placeholders. Parameters
			// are added in the same order, because ? binds by position.
			try
			{
				if(FromSalesmanId != int.MinValue) 
				{
					strQry += " FromID,";
					strQry2 += " ? ,";
					command.Parameters.Add(new SqlCommonParameter("@FromSalesmanId", SqlDbType.Int)).Value=FromSalesmanId;
					fieldno++;
				}

				if(ToSalesmanId != int.MinValue) 
				{
					strQry += " ToID,";
					strQry2 += " ? ,";
					command.Parameters.Add(new SqlCommonParameter("@ToSalesmanId", SqlDbType.Int)).Value=ToSalesmanId;
					fieldno++;
				}

				if(Message != null && Message.Length != 0) 
				{
					strQry += " Message,";
					strQry2 += " ? ,";
					command.Parameters.Add(new SqlCommonParameter("@Message", SqlDbType.VarChar)).Value=Message;
					fieldno++;
				}

				if(MessageDate != null && MessageDate.Length != 0) 
				{
					strQry += " MessageDate,";
					strQry2 += " ? ,";
					command.Parameters.Add(new SqlCommonParameter("@MessageDate", SqlDbType.VarChar)).Value=MessageDate;
					fieldno++;
				}

			
				// isSent is always written as 0, so every new message starts out unsent.
				strQry += " isSent,";
				strQry2 += " ? ,";
				command.Parameters.Add(new SqlCommonParameter("@isSent", SqlDbType.Int)).Value=0;
				fieldno++;

				if(CurrentStateId != int.MinValue) 
				{
					strQry += " Passive,";
					strQry2 += " ? ,";
					command.Parameters.Add(new SqlCommonParameter("@CurrentStateId", SqlDbType.Int)).Value=CurrentStateId;
					fieldno++;
				}

				// Strips the trailing comma from both halves and joins them. From, to and no other
				// fields give " INSERT INTO tblMessages (  FromID, ToID, isSent) VALUES(  ? , ? ,
				// ? )".
				strQry = strQry.Substring(0,strQry.Length-1);
				strQry2 = strQry2.Substring(0,strQry2.Length-1);
				strQry2 += ")";
				strQry += strQry2;

				if(fieldno == 0)
				{
					return 0;
				}
				command.CommandText = strQry;
				command.ExecuteNonQuery();
			}
			catch
			{
				return 0;
			}
			finally
			{
				command.Dispose();
			}

			try
			{
				command = sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;

				// MAX(ID) is read on a new command after the insert, and it is the highest ID in
				// the table at that moment.
				strQry = "SELECT MAX(ID) AS MID FROM tblMessages";
				command.CommandText = strQry;
				object objReader = command.ExecuteScalar();

				if(objReader!=null)
				{
					return int.Parse(objReader.ToString());
				}
				else
				{
					return 0;
				}
			}
			finally
			{
				command.Dispose();
			}
		}

		/// <summary>
		/// The first field is the message ID. A non-numeric ID throws out of the method; otherwise
		/// the method returns 0 after the DELETE runs.
		/// </summary>
		public int delete(string parseString)
		{
			SqlCommonCommand command = null;

			try
			{
				command = sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;
				
				StrTokenizer str = new StrTokenizer(parseString, new char[] {'^'});
				int Id = int.Parse((str.getNext()));

				strQry = " DELETE FROM tblMessages WHERE ID = " + Id;
            
				command.CommandText = strQry;
				command.ExecuteNonQuery();

				return 0;
			}
			finally
			{
				command.Dispose();
			}
		}

		public int update(string parseString)
		{
			SqlCommonCommand command = null;
			int FromSalesmanId = int.MinValue;
			int ToSalesmanId = int.MinValue;
			string Message = null;
			string MessageDate = null;
			int CurrentStateId = int.MinValue;
			int fieldno = 0;

			StrTokenizer str = new StrTokenizer(parseString, new char[] {'^'});
			// The first field is the message ID, as in delete; a non-numeric ID throws.
			int Id = int.Parse((str.getNext()));

			// As in add, a bad number here is swallowed and leaves int.MinValue, so that column
			// stays out of the SET list.
			try
			{
				FromSalesmanId = int.Parse((str.getNext()));
			}
			catch(Exception exc) {}

			try
			{
				ToSalesmanId = int.Parse((str.getNext()));
			}
			catch(Exception exc) {}

			Message = str.getNext();

			MessageDate = str.getNext();

			try
			{
				CurrentStateId = int.Parse((str.getNext()));
			}
			catch(Exception exc) {}
                
			command = sqlConnection.CreateCommand();
			command.CommandType = CommandType.Text;
			strQry = " UPDATE tblMessages SET ";
   
			try
			{
				// Only fields that parsed, or that are non-empty, are set, in the same column
				// order as add but without isSent.
				if(FromSalesmanId != int.MinValue) 
				{
					strQry += " FromID = ?,";
					command.Parameters.Add(new SqlCommonParameter("@FromSalesmanId", SqlDbType.Int)).Value=FromSalesmanId;
					fieldno++;
				}

				if(ToSalesmanId != int.MinValue) 
				{
					strQry += " ToID = ?,";
					command.Parameters.Add(new SqlCommonParameter("@ToSalesmanId", SqlDbType.Int)).Value=ToSalesmanId;
					fieldno++;
				}

				if(Message != null && Message.Length != 0) 
				{
					strQry += " Message = ?,";
					command.Parameters.Add(new SqlCommonParameter("@Message", SqlDbType.VarChar)).Value=Message;
					fieldno++;
				}

				if(MessageDate != null && MessageDate.Length != 0) 
				{
					strQry += " MessageDate = ?,";
					command.Parameters.Add(new SqlCommonParameter("@MessageDate", SqlDbType.VarChar)).Value=MessageDate;
					fieldno++;
				}

				if(CurrentStateId != int.MinValue) 
				{
					strQry += " Passive = ?,";
					command.Parameters.Add(new SqlCommonParameter("@CurrentStateId", SqlDbType.Int)).Value=CurrentStateId;
					fieldno++;
				}

				// The ID goes last both in the text and in the parameter list, so it binds to the
				// final ? of WHERE ID = ?.
				strQry = strQry.Substring(0,strQry.Length-1);
				strQry += " WHERE ID = ?";
				command.Parameters.Add(new SqlCommonParameter("@Id", SqlDbType.Int)).Value=Id;

				// Returns 1 when nothing was given to change, 0 after an update of that message.
				if(fieldno == 0)
				{
					return 1;
				}

				command.CommandText = strQry;
				command.ExecuteNonQuery();

				return 0;
			}
			finally
			{
				command.Dispose();
			}
		}
	}
}
