/*
 * Turns a tokenized text record into the static fields below and then deletes that row from
 * tblSalesTargetType or writes it with an update-or-insert. The static constructor registers
 * Process under command 1760. Process calls Parse, which fills the fields, and then picks Delete
 * or Update. Update counts the matching rows and hands off to _Update or _Insert. All state is
 * static and shared, so every write uses whatever the last Parse stored. Int fields use
 * int.MinValue to mean "leave this column out" and int.MaxValue to mean "write NULL"; string
 * fields use null and the text "null" in the same way.
 */
#region Using Directives

using System;
using System.Text;
using System.Data;
using bravaNia.SqlCommon;
using bravaNia.Utils;

#endregion

namespace bravaNia.DB {
    internal class DBSalesTargetType {
        //Events
        public static DBEventHandler BeforeParse = null;
        public static DBEventHandler AfterParse = null;
        public static DBEventHandler BeforeUpdate = null;
        public static DBEventHandler AfterUpdate = null;
        public static DBEventHandler BeforeInsert = null;
        public static DBEventHandler AfterInsert = null;
        /// <summary>
        /// When set, this handler's string replaces the default Id filter in Delete, in the row
        /// count and in _Update; _Insert never uses a WHERE clause.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;
        //Fields
        public static int Id;
        public static string Name;
        public static string DefaultFormatString;
        public static int Passive;

        private static string TableName = "tblSalesTargetType";

        static DBSalesTargetType() {
            // The handler is stored under key 1760; Process branches on the command number it is
            // given, not on this key.
            Commands.Table.Add(1760, new DBProcessEventHandler(Process));
        }

        public static void Process(int CommandNo, string parseString) {
            DBSalesTargetType.Parse(parseString);

            // A command number ending in 2, such as 1762, deletes; one ending in 0, such as 1760,
            // or in any other digit takes the update-or-insert path.
            if(CommandNo % 10 == 2) { //Delete
                Delete();
            } else { //Update
                Update();
            }
        }

        public static void Parse(string parseString) {
            if(DBSalesTargetType.BeforeParse != null) DBSalesTargetType.BeforeParse();
            // Tokens are read in a fixed order (Id, Name, DefaultFormatString, Passive), so the
            // incoming string must list them in that order.
            StringTokenizer st = new StringTokenizer(parseString);
            Id = st.NextInt();
            Name = st.Next();
            DefaultFormatString = st.Next();
            Passive = st.NextInt();
            if(DBSalesTargetType.AfterParse != null) DBSalesTargetType.AfterParse(); 
        }

		public static void Delete()
        {
			SqlCommonCommand sqlCommand = null;
			try {
				sqlCommand = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType = CommandType.Text;

				StringBuilder sqlQuery = new StringBuilder(500);
				sqlQuery.Append("DELETE FROM ");
				sqlQuery.Append(DBSalesTargetType.TableName);
				// With Id 7 the statement becomes "DELETE FROM tblSalesTargetType WHERE  Id = 7".
				sqlQuery.Append(DBSalesTargetType.WhereClause());
				
				sqlCommand.CommandText = sqlQuery.ToString();

				sqlCommand.ExecuteNonQuery();
			} finally {
				if(sqlCommand != null) sqlCommand.Dispose();
			}
		}

        public static void Update()
        {
			SqlCommonCommand sqlCommand = null;
			try {
				sqlCommand = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType = CommandType.Text;
				StringBuilder sqlQuery = new StringBuilder(100);
				sqlQuery.Append("SELECT COUNT(*) FROM ");
				sqlQuery.Append(DBSalesTargetType.TableName);
				sqlQuery.Append(WhereClause());
				sqlCommand.CommandText = sqlQuery.ToString();
				// COUNT(*) uses the same WHERE clause as the later UPDATE, so a count above zero
				// means the UPDATE will hit at least one row.
				object returnVal = sqlCommand.ExecuteScalar();
				// The count command is disposed and set to null here so that the finally block
				// does not dispose it a second time after _Update or _Insert has run.
				sqlCommand.Dispose();
				sqlCommand = null;
				// A null result or a count of 0 leads to an insert.
				if(returnVal != null && int.Parse(returnVal.ToString()) > 0) { //Update
					_Update();
				} else { //Insert
					_Insert();
				}
			} finally {
				if(sqlCommand != null) sqlCommand.Dispose();
			}
        }

        private static void _Update()
        {
            if(DBSalesTargetType.BeforeUpdate != null) DBSalesTargetType.BeforeUpdate();

            StringBuilder sqlQuery = new StringBuilder(1000);
			SqlCommonCommand sqlCommand = null;
			try {
				sqlCommand = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType = CommandType.Text;
				sqlQuery.Append("UPDATE ");
				sqlQuery.Append(DBSalesTargetType.TableName);
				sqlQuery.Append(" SET ");
				// nCols counts the columns added; when it stays 0 the statement is built but never
				// executed.
				int nCols = 0;
	
				if(DBSalesTargetType.Id != int.MinValue) {
					// Placeholders are positional "?" marks, so parameters must be added in the
					// same order as their columns are appended; reordering one of these blocks
					// without the other would bind values to the wrong columns.
					sqlQuery.Append(" Id = ?,");
                    if(DBSalesTargetType.Id == int.MaxValue) {                                                
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Id", SqlDbType.Int)).Value = (object)(System.DBNull.Value);                        
                    } else {                        
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Id", SqlDbType.Int)).Value = (object)(DBSalesTargetType.Id);                        
                    }
					nCols++;
				}
				if(DBSalesTargetType.Name != null) {
					sqlQuery.Append(" Name = ?,");
                    // The comparison ignores case, so "NULL" and "Null" also store a database NULL
                    // rather than the literal text.
                    if(DBSalesTargetType.Name.ToLower().Equals("null")) {                                                
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = (object)(System.DBNull.Value);                        
                    } else {                        
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = (object)(DBSalesTargetType.Name);                        
                    }
					nCols++;
				}
				if(DBSalesTargetType.DefaultFormatString != null) {
					sqlQuery.Append(" DefaultFormatString = ?,");
                    if(DBSalesTargetType.DefaultFormatString.ToLower().Equals("null")) {                                                
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@DefaultFormatString", SqlDbType.NVarChar)).Value = (object)(System.DBNull.Value);                        
                    } else {                        
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@DefaultFormatString", SqlDbType.NVarChar)).Value = (object)(DBSalesTargetType.DefaultFormatString);                        
                    }
					nCols++;
				}
				if(DBSalesTargetType.Passive != int.MinValue) {
					sqlQuery.Append(" Passive = ?,");
                    if(DBSalesTargetType.Passive == int.MaxValue) {                                                
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = (object)(System.DBNull.Value);                        
                    } else {                        
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = (object)(DBSalesTargetType.Passive);                        
                    }
					nCols++;
				}
	
				// This drops the trailing comma after the last column. For example, Id 5, Name
				// "Gold", DefaultFormatString null and Passive int.MinValue give "UPDATE
				// tblSalesTargetType SET  Id = ?, Name = ? WHERE  Id = 5".
				sqlQuery.Remove(sqlQuery.Length - 1, 1);
	
				sqlQuery.Append(DBSalesTargetType.WhereClause());
	
				sqlCommand.CommandText = sqlQuery.ToString();
				if(nCols > 0) sqlCommand.ExecuteNonQuery();
				sqlCommand.Dispose();
				sqlCommand = null;
			} finally {
				if(sqlCommand != null) sqlCommand.Dispose();
			}
            // AfterUpdate fires only if the statement completed without throwing, and it fires
            // even when no columns were written.
            if(DBSalesTargetType.AfterUpdate != null) DBSalesTargetType.AfterUpdate();
        }

        private static void _Insert()
        {
            if(DBSalesTargetType.BeforeInsert != null) DBSalesTargetType.BeforeInsert();

            StringBuilder sqlQuery = new StringBuilder(1000);
			SqlCommonCommand sqlCommand = null;
			try {
				sqlCommand = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType = CommandType.Text;
				sqlQuery.Append("INSERT INTO ");
				sqlQuery.Append(DBSalesTargetType.TableName);
				sqlQuery.Append(" (");
				int nCols = 0;
	
				// Column selection and NULL handling follow the same sentinel rules and the same
				// order as _Update, so a record writes the same columns on either path.
				if(DBSalesTargetType.Id != int.MinValue) {
					sqlQuery.Append(" Id,");
                    if(DBSalesTargetType.Id == int.MaxValue) {                                                
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Id", SqlDbType.Int)).Value = (object)(System.DBNull.Value);                        
                    } else {                        
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Id", SqlDbType.Int)).Value = (object)(DBSalesTargetType.Id);                        
                    }
					nCols++;
				}
				if(DBSalesTargetType.Name != null) {
					sqlQuery.Append(" Name,");
                    if(DBSalesTargetType.Name.ToLower().Equals("null")) {                                                
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = (object)(System.DBNull.Value);                        
                    } else {                        
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = (object)(DBSalesTargetType.Name);                        
                    }
					nCols++;
				}
				if(DBSalesTargetType.DefaultFormatString != null) {
					sqlQuery.Append(" DefaultFormatString,");
                    if(DBSalesTargetType.DefaultFormatString.ToLower().Equals("null")) {                                                
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@DefaultFormatString", SqlDbType.NVarChar)).Value = (object)(System.DBNull.Value);                        
                    } else {                        
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@DefaultFormatString", SqlDbType.NVarChar)).Value = (object)(DBSalesTargetType.DefaultFormatString);                        
                    }
					nCols++;
				}
				if(DBSalesTargetType.Passive != int.MinValue) {
					sqlQuery.Append(" Passive,");
                    if(DBSalesTargetType.Passive == int.MaxValue) {                                                
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = (object)(System.DBNull.Value);                        
                    } else {                        
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = (object)(DBSalesTargetType.Passive);                        
                    }
					nCols++;
				}
	
				sqlQuery.Remove(sqlQuery.Length - 1, 1);
	
				sqlQuery.Append(") VALUES (");
				// One placeholder is added per column counted, so with two columns the text ends
				// "( Id, Name) VALUES (?,?)".
				for (int i = 0; i < nCols; i++) {
					sqlQuery.Append("?,");
				}
				sqlQuery.Remove(sqlQuery.Length - 1, 1);
	
				sqlQuery.Append(")");
	
				sqlCommand.CommandText = sqlQuery.ToString();
				if(nCols > 0) sqlCommand.ExecuteNonQuery();
				sqlCommand.Dispose();
				sqlCommand = null;
			} finally {
				if(sqlCommand != null) sqlCommand.Dispose();
			}
            if(DBSalesTargetType.AfterInsert != null) DBSalesTargetType.AfterInsert();
        }

        public static string WhereClause()
        {
            if(DBSalesTargetType.WhereClauseOverride != null) return DBSalesTargetType.WhereClauseOverride();

            // The Id is concatenated into the SQL text rather than bound as a parameter, and it is
            // not checked against the int.MinValue or int.MaxValue sentinels.
            string where = " WHERE " +
            " Id" + " = " + DBSalesTargetType.Id + "";

            return where;
        }
    }
}
