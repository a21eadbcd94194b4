/*
 * Applies one text-encoded command to rows of tblPaytermPaymentType, with four static int fields
 * as the only record state. Process parses the string into those fields and then either deletes
 * the matching rows or upserts. Update counts the rows that match WhereClause and calls _Update
 * when any exist, otherwise _Insert. In every field, int.MinValue means leave the column out and
 * int.MaxValue means store NULL. Optional static hooks run around parsing, updating and inserting,
 * and WhereClauseOverride can replace the default Id filter.
 */
using System;
using System.Data;
using System.Text;
using bravaNia.Utils;
using bravaNia.SqlCommon;
namespace bravaNia.DB {
    //***************************************************************
    // Class: DBPaytermPaymentType
    //***************************************************************
	internal class DBPaytermPaymentType {
		
		//***************************************************************
		// Class static properties and methods. Common for all object instantiations
		//***************************************************************
		
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its result replaces the whole default WHERE text for Delete, the existence
		/// count and _Update, and is appended directly after the table name.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;
		
		//***************************************************************
		// Static public definition of object's attributes 
		//***************************************************************
		public static int ID; // 1
		/// <summary>
		/// For example, PaytermId = 2147483647 (int.MaxValue) stores NULL, while -2147483648
		/// (int.MinValue) leaves the column out of the statement.
		/// </summary>
		public static int PaytermId; // 2
		public static int PaymentType; // 3
		public static int Passive; // 4
		
		private static string TableName = "tblPaytermPaymentType";
		
		//***************************************************************
		// Static constructor
		//***************************************************************
		static DBPaytermPaymentType() {
			// Adds Process to Commands.Table under key 1790 the first time any static member of
			// this class is used.
			Commands.Table.Add(1790, new DBProcessEventHandler(Process));
		}
		
		//***************************************************************
		// Static public methods 
		//***************************************************************
		
		/* *******************************
		* Process
		********************************/
		public static void Process(int CommandNo, string parseString) {
			Parse(parseString);
			// Only a command number whose last digit is 2 deletes: 1792 % 10 = 2, whereas 1790 %
			// 10 = 0 takes the upsert path.
			if(CommandNo % 10 == 2) {
				Delete();
			} else {
				Update();
			}
		}
		
		/* *******************************
		* Parse
		* Insert the data in parseString into static attributes
		********************************/
		public static void Parse(string parseString) {
			if(BeforeParse != null) 
				BeforeParse();
			// The four tokens must appear in field order: ID, PaytermId, PaymentType, Passive.
			StringTokenizer parser = new StringTokenizer(parseString);
			ID = parser.NextInt();
			PaytermId = parser.NextInt();
			PaymentType = parser.NextInt();
			Passive = parser.NextInt();
			if(AfterParse != null)
				AfterParse();
		}
		
		/* *******************************
		* Delete
		********************************/
		public static void Delete() {
			SqlCommonCommand cmd = null;
			try {
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				StringBuilder query = new StringBuilder(500);
				query.Append("DELETE FROM ");
				query.Append(TableName);
				// In its default form this is " WHERE  Id = " followed by ID, so the delete
				// targets rows with the parsed Id.
				query.Append(WhereClause());
				cmd.CommandText = query.ToString();
				cmd.ExecuteNonQuery();
			} finally {
				if (cmd != null)
					cmd.Dispose();
			}
		}
		
		/* *******************************
		* Update
		********************************/
		public static void Update() {
			SqlCommonCommand cmd = null;
			try {
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				StringBuilder query = new StringBuilder(100);
				query.Append("SELECT COUNT(*) FROM ");
				query.Append(TableName);
				query.Append(WhereClause());
				cmd.CommandText = query.ToString();
				object obj = cmd.ExecuteScalar();
				// Disposed before branching so the count command is released before _Update or
				// _Insert creates the next one, and nulled so the finally block does not dispose
				// it again.
				cmd.Dispose();
				cmd = null;
				// A null scalar or a count of 0 leads to _Insert.
				if( obj != null && Int32.Parse(obj.ToString()) > 0 ) {
					_Update();
				} else {
					_Insert();
				}
			} finally {
				if (cmd != null)
					cmd.Dispose();
			}
		}
		
		/* *******************************
		* _Update
		********************************/
		private static void _Update() {
			if(BeforeUpdate != null) 
				BeforeUpdate();
			StringBuilder sqlString = new StringBuilder(1000);
			SqlCommonCommand cmd = null;
			try {
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				sqlString.Append("UPDATE ");
				sqlString.Append(TableName);
				sqlString.Append(" SET ");
				// Each included field appends its marker and adds its parameter right away,
				// keeping both lists in the same order.
				int nParameters = 0;
				if(ID != int.MinValue) {
					sqlString.Append(" ID = ?,");
					if(ID == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					nParameters++;
				}
				if(PaytermId != int.MinValue) {
					sqlString.Append(" PaytermId = ?,");
					if(PaytermId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@PaytermId", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@PaytermId", SqlDbType.Int)).Value = PaytermId;
					nParameters++;
				}
				if(PaymentType != int.MinValue) {
					sqlString.Append(" PaymentType = ?,");
					if(PaymentType == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@PaymentType", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@PaymentType", SqlDbType.Int)).Value = PaymentType;
					nParameters++;
				}
				if(Passive != int.MinValue) {
					sqlString.Append(" Passive = ?,");
					if(Passive == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					nParameters++;
				}
				// Trims the trailing comma, so " SET  ID = ?, Passive = ?," ends as " SET  ID = ?,
				// Passive = ?".
				sqlString.Remove(sqlString.Length - 1, 1);
				sqlString.Append(WhereClause());
				cmd.CommandText = sqlString.ToString();
				// Skipped when all four fields hold int.MinValue; AfterUpdate still runs.
				if(nParameters > 0) {
					cmd.ExecuteNonQuery();
				}
				cmd.Dispose();
				cmd = null;
			} finally {
				if (cmd != null)
					cmd.Dispose();
			}
			if(AfterUpdate != null)
				AfterUpdate();
		}
		
		/* *******************************
		* _Insert
		********************************/
		private static void _Insert() {
			if(BeforeInsert != null) 
				BeforeInsert();
			StringBuilder sqlString = new StringBuilder(1000);
			SqlCommonCommand cmd = null;
			try {
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				sqlString.Append("INSERT INTO ");
				sqlString.Append(TableName);
				sqlString.Append(" (");
				int nParameters = 0;
				// No WHERE clause is involved here; the new row gets an Id value only when ID is
				// included as a column.
				if(ID != int.MinValue) {
					sqlString.Append(" ID,");
					if(ID == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					nParameters++;
				}
				if(PaytermId != int.MinValue) {
					sqlString.Append(" PaytermId,");
					if(PaytermId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@PaytermId", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@PaytermId", SqlDbType.Int)).Value = PaytermId;
					nParameters++;
				}
				if(PaymentType != int.MinValue) {
					sqlString.Append(" PaymentType,");
					if(PaymentType == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@PaymentType", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@PaymentType", SqlDbType.Int)).Value = PaymentType;
					nParameters++;
				}
				if(Passive != int.MinValue) {
					sqlString.Append(" Passive,");
					if(Passive == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					nParameters++;
				}
				sqlString.Remove(sqlString.Length - 1, 1);
				sqlString.Append(") VALUES (");
				// Writes one marker per included column. With only PaytermId and PaymentType, the
				// result is INSERT INTO tblPaytermPaymentType ( PaytermId, PaymentType) VALUES
				// (?,?).
				for(int n = 0; n < nParameters; n++)
					sqlString.Append("?,");
				sqlString.Remove(sqlString.Length - 1, 1);
				sqlString.Append(")");
				cmd.CommandText = sqlString.ToString();
				if(nParameters > 0) {
					cmd.ExecuteNonQuery();
				}
				cmd.Dispose();
				cmd = null;
			} finally {
				if (cmd != null)
					cmd.Dispose();
			}
			// Reached only if no exception escaped the try block.
			if(AfterInsert != null)
				AfterInsert();
		}
		
		/* *******************************
		* WhereClause
		********************************/
		public static string WhereClause() {
			if(WhereClauseOverride != null) {
				return WhereClauseOverride();
			}
			
				// ID is embedded as its decimal text, so 15 gives " WHERE  Id = 15".
				string w = " WHERE " +
				" Id = " + ID;
			return w;
		}
	}
}
