/*
 * Writes survey state changes. update reads a caret-separated string, sets the dates and a Passive
 * state on a tblSurvey row, and then sets the same Passive state on that survey's tblSurveyDetails
 * rows. add reuses update with only the first field kept. The constructor swaps in a new
 * connection when the one it is given is closed.
 */
namespace bravaNia.DB
{
	using System;
	using System.Data;
	using System.Data.Common;
	using bravaNia;
	using bravaNia.SqlCommon;
    using bravaNia.Utils;

    public class DBSalesmanMeasure
	{
		private SqlCommonConnection sqlConnection;
		private string strQry = "";

		/// <summary>
		/// When the given connection is closed, the instance opens its own connection from
		/// Settings.ConnectionString and uses that one. The finally block then closes the
		/// connection that was passed in. Any failure is rethrown as a plain Exception holding the
		/// original exception's text.
		/// </summary>
		public DBSalesmanMeasure(SqlCommonConnection sqlConnection)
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
		/// Passes only the first field on to update, with "^^^-1" appended, so any other fields in
		/// parseString are dropped.
		/// </summary>
		public int add(string parseString)
		{
			string str2        = null;
			StrTokenizer str1  = new StrTokenizer(parseString, new char []{'^'});

			str2 = str1.getNext() + "^^^-1";

			return this.update(str2);
		}

		public int delete(string parseString)
		{
			return 0;
		}

		public int update(string parseString)
		{
			SqlCommonCommand command = null;
			int ID = int.MinValue;
			string BeginDate = null;
			string EndDate = null;
			int CurrentStateId = int.MinValue;
			int fieldno = 0;

			StrTokenizer str = new StrTokenizer(parseString, new char[] {'^'});

			// Each field is read in its own try block, so a missing or non-numeric value leaves
			// that variable at null or int.MinValue, and the remaining fields are still read.
			try
			{
				ID = int.Parse((str.getNext()));
			}
			catch(Exception exc) {}

			try
			{
				BeginDate = str.getNext();
			}
			catch(Exception exc) {}

			try
			{
				EndDate = str.getNext();
			}
			catch(Exception exc) {}

			try
			{
				CurrentStateId = int.Parse((str.getNext()));
			}
			catch(Exception exc) {}

            command = sqlConnection.CreateCommand();
			command.CommandType = CommandType.Text;
			strQry = " UPDATE tblSurvey SET ";

			try
			{
				if(BeginDate != null && BeginDate.Length != 0) 
				{
					strQry += " BeginDate = ?,";
					command.Parameters.Add(new SqlCommonParameter("@BeginDate", SqlDbType.VarChar)).Value=BeginDate;
					fieldno++;
				}

				if(EndDate != null && EndDate.Length != 0) 
				{
					strQry += " EndDate = ?,";
					command.Parameters.Add(new SqlCommonParameter("@EndDate", SqlDbType.VarChar)).Value=EndDate;
					fieldno++;
				}

				if(CurrentStateId != int.MinValue) 
				{
					strQry += " Passive = ?,";
					command.Parameters.Add(new SqlCommonParameter("@CurrentStateId", SqlDbType.Int)).Value=CurrentStateId;
					fieldno++;
				}

				// Removes the trailing comma; the ID goes into the WHERE text as a number.
				strQry = strQry.Substring(0,strQry.Length-1);
				strQry += " WHERE ID = " + ID;

				// A return of 1 means there was nothing to set on tblSurvey, and tblSurveyDetails
				// is then left unchanged as well.
				if(fieldno == 0)
				{
					return 1;
				}

				command.CommandText = strQry;
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Dispose();
			}

			// The second statement needs a new command because the first one was disposed. It
			// copies only the state, when one was given, to the detail rows with that SurveyID.
			fieldno = 0;

			command = sqlConnection.CreateCommand();
			command.CommandType = CommandType.Text;
			strQry = " UPDATE tblSurveyDetails SET ";

			try
			{
				if(CurrentStateId != int.MinValue) 
				{
					strQry += " Passive = ?,";
					command.Parameters.Add(new SqlCommonParameter("@CurrentStateId", SqlDbType.Int)).Value=CurrentStateId;
					fieldno++;
				}
				strQry = strQry.Substring(0,strQry.Length-1);
				strQry += " WHERE SurveyID = " + ID;

				if(fieldno == 0)
				{
					return 1;
				}

				command.CommandText = strQry;
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Dispose();
			}

			// A return of 0 means both statements ran.
			return 0;
		}
	}
}
