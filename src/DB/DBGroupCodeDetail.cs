/*
 * Writes one tokenized record into tblGroupCodeDetail. The static constructor registers Process
 * under number 1240 in Commands.Table. Process runs Parse to fill static fields, then deletes, or
 * else upserts by counting rows that match WhereClause and calling _Update or _Insert. Those two
 * write only the fields that differ from their unset markers, binding the values through '?'
 * placeholders.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using bravaNia.Utils;
using System.Diagnostics;
using System.Windows.Forms;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	/// <summary>
	/// Every member is static, so the class holds one record at a time, and a second Process call
	/// overwrites the fields of the first.
	/// </summary>
	class DBGroupCodeDetail
	{
	/// <summary>
	/// Optional hooks, each called only when assigned; the parse pair wraps tokenizing and the
	/// update and insert pairs wrap their writes, while Delete runs no hook.
	/// </summary>
	public static DBEventHandler BeforeParse = null;

	public static DBEventHandler AfterParse = null;

	public static DBEventHandler BeforeUpdate = null;

	public static DBEventHandler AfterUpdate = null;

	public static DBEventHandler BeforeInsert = null;

	public static DBEventHandler AfterInsert = null;

	/// <summary>
	/// When assigned, its string replaces the default Id clause in Delete, in the COUNT(*) check
	/// and in _Update; _Insert uses no where clause.
	/// </summary>
	public static WhereClauseHandler WhereClauseOverride = null;
	
	/*FIELDS*/

	public static int ID = Int32.MinValue;
	/// <summary>
	/// For integer fields, Int32.MinValue means unset and keeps the column out of the statement,
	/// while Int32.MaxValue writes NULL.
	/// </summary>
	public static int GroupCodeId = Int32.MinValue;
	/// <summary>
	/// For string fields, null means unset, and the text null in any letter case writes a database
	/// NULL.
	/// </summary>
	public static string Name = null;
	public static string Code = null;
	public static int CurrentStateId = Int32.MinValue;

	/*STATIC INIT*/
	private static string TableName = "tblGroupCodeDetail";
	/// <summary>
	/// Registration runs when the type is first used, so Commands.Table has no entry for 1240 until
	/// some code touches this class.
	/// </summary>
	static DBGroupCodeDetail()
	{
		Commands.Table.Add(1240, new DBProcessEventHandler(Process));
	}

	/* FUNCTIONS */

	public static void Process(int CommandNo, String parseString)
	{
		// Parse goes first because Delete and Update read only the static fields it fills.
		Parse(parseString);
		
		// Only the last digit matters: 1242 deletes, while 1240 or 1241 takes the insert-or-update
		// path.
		if (CommandNo % 10 == 2)
		Delete();
		else 
		Update();
	}

	public static void Parse(String parseString)
	{
		if(BeforeParse != null){
			BeforeParse();
		}
		
		// Tokens are read in the fixed order ID, GroupCodeId, Name, Code, CurrentStateId, so the
		// record must list them in that order.
		StringTokenizer tokenizer = new StringTokenizer(parseString);
		//--- FIELDS
		ID = tokenizer.NextInt();
		GroupCodeId = tokenizer.NextInt();
		Name = tokenizer.Next();
		Code = tokenizer.Next();
		CurrentStateId = tokenizer.NextInt();
		//--- FIELDS END

		
		if(AfterParse != null){
			AfterParse();
		}
	}

	public static void Delete()
	{
		SqlCommonCommand sqlCommand = null;
		try{
			sqlCommand = clsDB.self.sqlConnection.CreateCommand();
			sqlCommand.CommandType = CommandType.Text;

			StringBuilder cmdText = new StringBuilder(500);
			cmdText.Append("DELETE FROM ");
			cmdText.Append(TableName);
			// Removes every row the where clause matches; with the default clause that is the row
			// whose Id equals the parsed ID.
			cmdText.Append(WhereClause());
			sqlCommand.CommandText = cmdText.ToString();
			sqlCommand.ExecuteNonQuery();

		}finally{
			if(sqlCommand != null) sqlCommand.Dispose();
		}
	}



	public static void Update()
	{
		SqlCommonCommand sqlCommand = null;
		try{
			sqlCommand = clsDB.self.sqlConnection.CreateCommand();
			sqlCommand.CommandType = CommandType.Text;
			StringBuilder cmdText= new StringBuilder(100);
			cmdText.Append("SELECT COUNT(*) FROM ");
			cmdText.Append(TableName);
			cmdText.Append(WhereClause());
			sqlCommand.CommandText = cmdText.ToString();
			Object response = sqlCommand.ExecuteScalar();
			sqlCommand.Dispose();
			sqlCommand = null;
			// A null result or a count of zero leads to an insert; a count of one or more leads to
			// an update.
			if(response != null && int.Parse(response.ToString()) > 0 )
			{
				_Update();
			}
			else
			{
				_Insert();
			}
		}finally{
			if(sqlCommand != null) sqlCommand.Dispose();
		}
	}
	
	private static void _Update()
	{
		if(BeforeUpdate != null){
			BeforeUpdate();
		}
		StringBuilder strQry = new StringBuilder(1000);
		SqlCommonCommand sqlCommand = null;
		try{
			sqlCommand = clsDB.self.sqlConnection.CreateCommand();
			sqlCommand.CommandType = CommandType.Text;
			
			strQry.Append("UPDATE ");
			strQry.Append(TableName);
			strQry.Append(" SET ");
			int i_recordCount = 0;
			// Each set field adds a '?' placeholder and one parameter in the same order, so edits
			// must keep the column list and the parameter list in step; ID is also written back in
			// SET.
			if(ID != Int32.MinValue)
			{
			strQry.Append(" ID = ?,");
			if(ID == Int32.MaxValue)
			{
			sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
			}
			else
			{
			sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
			}
			i_recordCount++;
			}
			if(GroupCodeId != Int32.MinValue)
			{
			strQry.Append(" GroupCodeId = ?,");
			if(GroupCodeId == Int32.MaxValue)
			{
			sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCodeId", SqlDbType.Int)).Value = DBNull.Value;
			}
			else
			{
			sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCodeId", SqlDbType.Int)).Value = GroupCodeId;
			}
			i_recordCount++;
			}
			if(Name != null)
			{
			strQry.Append(" Name = ?,");
			if(Name.ToLower().Equals("null"))
			{
			sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
			}
			else
			{
			sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
			}
			i_recordCount++;
			}
			if(Code != null)
			{
			strQry.Append(" Code = ?,");
			if(Code.ToLower().Equals("null"))
			{
			sqlCommand.Parameters.Add(new SqlCommonParameter("@Code", SqlDbType.NVarChar)).Value = DBNull.Value;
			}
			else
			{
			sqlCommand.Parameters.Add(new SqlCommonParameter("@Code", SqlDbType.NVarChar)).Value = Code;
			}
			i_recordCount++;
			}
			if(CurrentStateId != Int32.MinValue)
			{
			strQry.Append(" CurrentStateId = ?,");
			if(CurrentStateId == Int32.MaxValue)
			{
			sqlCommand.Parameters.Add(new SqlCommonParameter("@CurrentStateId", SqlDbType.Int)).Value = DBNull.Value;
			}
			else
			{
			sqlCommand.Parameters.Add(new SqlCommonParameter("@CurrentStateId", SqlDbType.Int)).Value = CurrentStateId;
			}
			i_recordCount++;
			}
            
			// Drops the trailing comma after the last SET item; with no set fields it removes the
			// space after SET, but the text then never runs.
			strQry.Remove(strQry.Length-1, 1);
			strQry.Append(WhereClause());
			sqlCommand.CommandText = strQry.ToString();
			
			// With nothing to set, no statement runs, yet AfterUpdate still fires.
			if(i_recordCount > 0)
				sqlCommand.ExecuteNonQuery();

            sqlCommand.Dispose();
            sqlCommand = null;
		}
		finally{
			if(sqlCommand != null) sqlCommand.Dispose();
		}
		if(AfterUpdate != null){
			AfterUpdate();
		}
	}

	private static void _Insert()
	{
		if(BeforeInsert != null){
			BeforeInsert();
		}
		StringBuilder strQry = new StringBuilder(1000);
		SqlCommonCommand sqlCommand = null;
		try{
			sqlCommand = clsDB.self.sqlConnection.CreateCommand();
			sqlCommand.CommandType = CommandType.Text;
			strQry.Append("INSERT INTO ");
			strQry.Append(TableName);
			strQry.Append(" (");
				// Same field rules as _Update; the count decides how many '?' marks the VALUES
				// list gets.
				int i_recordCount = 0;
				if(ID != Int32.MinValue)
				{
				strQry.Append(" ID,");
				if(ID == Int32.MaxValue)
				{
				sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
				}
				else
				{
				sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
				}
				i_recordCount++;
				}
				if(GroupCodeId != Int32.MinValue)
				{
				strQry.Append(" GroupCodeId,");
				if(GroupCodeId == Int32.MaxValue)
				{
				sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCodeId", SqlDbType.Int)).Value = DBNull.Value;
				}
				else
				{
				sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCodeId", SqlDbType.Int)).Value = GroupCodeId;
				}
				i_recordCount++;
				}
				if(Name != null)
				{
				strQry.Append(" Name,");
				if(Name.ToLower().Equals("null"))
				{
				sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
				}
				else
				{
				sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
				}
				i_recordCount++;
				}
				if(Code != null)
				{
				strQry.Append(" Code,");
				if(Code.ToLower().Equals("null"))
				{
				sqlCommand.Parameters.Add(new SqlCommonParameter("@Code", SqlDbType.NVarChar)).Value = DBNull.Value;
				}
				else
				{
				sqlCommand.Parameters.Add(new SqlCommonParameter("@Code", SqlDbType.NVarChar)).Value = Code;
				}
				i_recordCount++;
				}
				if(CurrentStateId != Int32.MinValue)
				{
				strQry.Append(" CurrentStateId,");
				if(CurrentStateId == Int32.MaxValue)
				{
				sqlCommand.Parameters.Add(new SqlCommonParameter("@CurrentStateId", SqlDbType.Int)).Value = DBNull.Value;
				}
				else
				{
				sqlCommand.Parameters.Add(new SqlCommonParameter("@CurrentStateId", SqlDbType.Int)).Value = CurrentStateId;
				}
				i_recordCount++;
				}
			
			strQry.Remove(strQry.Length-1, 1);
			strQry.Append(") VALUES (");
			// Example: with ID, Name and Code set, the text becomes INSERT INTO tblGroupCodeDetail
			// ( ID, Name, Code) VALUES (?,?,?).
			for(int i=0;i<i_recordCount;i++)
			{
				strQry.Append("?,");
			}
			// With no set fields these removals take away the opening parentheses, but the count
			// check below keeps such text from running.
			strQry.Remove(strQry.Length-1, 1);
			strQry.Append(")");
			sqlCommand.CommandText = strQry.ToString();
			
			if(i_recordCount > 0)
				sqlCommand.ExecuteNonQuery();

            sqlCommand.Dispose();
            sqlCommand = null;
		}finally{
			if(sqlCommand != null) sqlCommand.Dispose();
		}
		if(AfterInsert != null){
			AfterInsert();
		}
	}

	public static string WhereClause()
	{
		if(WhereClauseOverride != null){
			return WhereClauseOverride();
		}
        // The ID is concatenated into the text rather than bound; ID 5 gives ' WHERE  Id = 5', and
        // an unparsed ID gives Id = -2147483648.
        string strWhere = " WHERE " + " Id = " + ID + "";
        return strWhere;
	}
	}
}
