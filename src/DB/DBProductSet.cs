/*
 * Stores and removes rows of one product-set table from a tokenized command string, holding the
 * parsed row in static fields that every caller shares. The static constructor registers Process
 * under command 1610. Process runs Parse first, so the fields are filled before any SQL is built.
 * It then calls Delete, or calls Update, which counts the matching rows to choose between _Update
 * and _Insert. The optional hook delegates run around parsing, updating and inserting, and
 * WhereClauseOverride can replace the row filter used by Delete, Update and _Update.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using bravaNia.Utils;
using bravaNia.DB;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	/// <summary>
	/// ProductSet DB objektuum
	/// </summary>
	internal class DBProductSet
	{
		#region Event Handler
	
		/// <summary>
		/// Each hook is called with no arguments when it is not null; a null hook is simply
		/// skipped.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its result replaces the whole filter and is appended directly after the table
		/// name, so it must carry its own leading space and WHERE keyword.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		#endregion
	
		#region Properties

		/// <summary>
		/// These fields hold the last parsed row and are overwritten on every Parse. In _Update and
		/// _Insert, int.MinValue or float.MinValue leaves a column out of the statement, and
		/// int.MaxValue or float.MaxValue writes NULL to it.
		/// </summary>
		public static int ID;
		public static int MainProductId;
		public static int ContentProductId;
		public static int UnitIndex;
		public static float Quantity;
		public static float Price;
		public static int IsPromotion;
		public static int Passive;

        /// <summary>
        /// Used in every statement built here, for both the delete and the upsert paths.
        /// </summary>
        private static string TableName = "tblProductSet";

		#endregion
		
		#region Constructor
        
		/// <summary>
		/// Parancs hozzáadása a táblázathoz
		/// </summary>
		static DBProductSet()
		{
			// C# runs a static constructor before the class is first used, so command 1610 is only
			// in the table once something has touched DBProductSet.
			Commands.Table.Add( 1610, new DBProcessEventHandler(Process));
		}

		#endregion

		#region Process functions

		/// <summary>
		/// Parancs végrehajtása
		/// </summary>
		/// <param name="CommandNo">Parancs sorszáma</param>
		/// <param name="parseString">Paraméterek feldolgozása előtti string</param>
		public static void Process(int CommandNo, string parseString)
		{
			// Parse must run first, because Delete and Update both read ID through WhereClause.
			Parse(parseString);
			// Only the last digit picks the action. For example, 1612 % 10 = 2 runs Delete, while
			// 1610 or 1611 runs Update; a negative number such as -1612 gives -2 and also goes to
			// Update.
			switch (CommandNo%10)
			{
				case 2:
					Delete();
					break;
				default:
					Update();
					break;
			}
		}

		/// <summary>
		/// Paraméterek feldolgozása a stringből
		/// </summary>
		/// <param name="parseString"></param>
		public static void Parse(string parseString)
		{
			/*tokenize...*/
			if (BeforeParse != null)
				BeforeParse();
			// Tokens are read in a fixed order: ID, MainProductId, ContentProductId, UnitIndex,
			// Quantity, Price, IsPromotion, Passive. The input string must follow that same order.
			StringTokenizer tokenizer = new StringTokenizer(parseString);
			ID = tokenizer.NextInt();
			MainProductId = tokenizer.NextInt();
			ContentProductId = tokenizer.NextInt();
			UnitIndex = tokenizer.NextInt();
			Quantity = tokenizer.NextFloat();
			Price = tokenizer.NextFloat();
			IsPromotion = tokenizer.NextInt();
			Passive = tokenizer.NextInt();
			if (AfterParse != null)
				AfterParse();
		}
	
		#endregion

		#region Other common methods

		/// <summary>
		/// Törlés
		/// </summary>
		public static void Delete()
		{
			SqlCommonCommand cmd = null;
			try
			{
				// The command comes from the shared connection on clsDB.self; only the command is
				// disposed here, never the connection.
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				//Parancs felépítése
				StringBuilder query = new StringBuilder(500);
                query.Append("DELETE FROM ");
                query.Append(TableName);
                // With ID = 42 and no override, this yields "DELETE FROM tblProductSet WHERE  Id =
                // 42".
                query.Append(WhereClause());
				cmd.CommandText = query.ToString();
				cmd.ExecuteNonQuery();
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}

		}

		/// <summary>
		/// Beszúrás
		/// </summary>
		public static void Update()
		{
			SqlCommonCommand cmd = null;
			try
			{
				cmd=clsDB.self.sqlConnection.CreateCommand();
				//Parancs felépítése
				cmd.CommandType = CommandType.Text;
				//Parancs felépítése
				StringBuilder query = new StringBuilder(100);
                query.Append("SELECT COUNT(*) FROM ");
                query.Append(TableName);
                query.Append(WhereClause());
				cmd.CommandText = query.ToString();
				// The row count decides between the update and the insert path. It uses the same
				// filter as the update, so both paths look at the same rows.
				object value = cmd.ExecuteScalar();
				// The count command is disposed and cleared before branching, so the finally block
				// does not dispose it again. _Update and _Insert each open their own command.
				cmd.Dispose();
				cmd = null;
				// A null result or a count of 0 leads to an insert. A count of 1 or more leads to
				// an update of every matching row.
				if (value != null && int.Parse(value.ToString()) > 0)
					_Update();
				else
					_Insert();
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
		}

        private static void _Update()
        {
            if (BeforeUpdate != null)
                BeforeUpdate();
            StringBuilder query = new StringBuilder(1000);
            SqlCommonCommand cmd = null;
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                query.Append("UPDATE ");
                query.Append(TableName);
                query.Append(" SET ");
				// Counts the columns included in the statement, not bytes; a count of 0 stops the
				// statement from running.
				int byteCount = 0;
				if (ID != int.MinValue)
				{
                    // Each column's ? placeholder is appended together with its parameter, so
                    // placeholders and parameters stay in the same order.
                    query.Append(" ID = ?,");
                    // int.MaxValue stands for NULL, so DBNull.Value is sent instead of the number.
                    if (ID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = (int)ID;
                    byteCount++;
				}
				if (MainProductId != int.MinValue)
				{
                    query.Append(" MainProductId = ?,");
                    if (MainProductId == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@MainProductId", SqlDbType.Int)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@MainProductId", SqlDbType.Int)).Value = (int)MainProductId;
                    byteCount++;
				}
				if (ContentProductId != int.MinValue)
				{
                    query.Append(" ContentProductId = ?,");
                    if (ContentProductId == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@ContentProductId", SqlDbType.Int)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@ContentProductId", SqlDbType.Int)).Value = (int)ContentProductId;
                    byteCount++;
				}
				if (UnitIndex != int.MinValue)
				{
                    query.Append(" UnitIndex = ?,");
                    if (UnitIndex == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@UnitIndex", SqlDbType.Int)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@UnitIndex", SqlDbType.Int)).Value = (int)UnitIndex;
                    byteCount++;
				}
				if (Quantity != float.MinValue)
				{
                    query.Append(" Quantity = ?,");
                    if (Quantity == float.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Quantity", SqlDbType.Float)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@Quantity", SqlDbType.Float)).Value = (float)Quantity;
                    byteCount++;
				}
				if (Price != float.MinValue)
				{
                    query.Append(" Price = ?,");
                    if (Price == float.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Price", SqlDbType.Float)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@Price", SqlDbType.Float)).Value = (float)Price;
                    byteCount++;
				}
				if (IsPromotion != int.MinValue)
				{
                    query.Append(" IsPromotion = ?,");
                    if (IsPromotion == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@IsPromotion", SqlDbType.Int)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@IsPromotion", SqlDbType.Int)).Value = (int)IsPromotion;
                    byteCount++;
				}
				if (Passive != int.MinValue)
				{
                    query.Append(" Passive = ?,");
                    if (Passive == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = (int)Passive;
                    byteCount++;
				}

                // Drops the trailing comma. For example, "SET  ID = ?, Price = ?," becomes "SET
                // ID = ?, Price = ?". If no column was included, this removes the last space of "
                // SET " instead, but the statement is then never run.
                query.Remove(query.Length - 1, 1);
                query.Append(WhereClause());

				cmd.CommandText = query.ToString();
                // When every field holds its MinValue marker, the statement is built but not
                // executed.
                if (byteCount > 0)
					cmd.ExecuteNonQuery();
                /* Clear */
                cmd.Dispose();
                cmd = null;
			}
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            // AfterUpdate also runs when nothing was executed. It is skipped only if an exception
            // leaves the try block.
            if (AfterUpdate != null)
                AfterUpdate();
        } // Update

        private static void _Insert()
        {
			if (BeforeInsert != null)
    			BeforeInsert();
			StringBuilder query = new StringBuilder(1000);
            SqlCommonCommand cmd = null;
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;

                query.Append("INSERT INTO ");
                query.Append(TableName);
                query.Append(" (");

				// Counts the included columns and sets how many ? markers the VALUES list gets.
				int byteCount = 0;
				if (ID != int.MinValue)
				{
                    query.Append(" ID,");
                    if (ID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = (int)ID;
                    byteCount++;
				}
				if (MainProductId != int.MinValue)
				{
                    query.Append(" MainProductId,");
                    if (MainProductId == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@MainProductId", SqlDbType.Int)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@MainProductId", SqlDbType.Int)).Value = (int)MainProductId;
                    byteCount++;
				}
				if (ContentProductId != int.MinValue)
				{
                    query.Append(" ContentProductId,");
                    if (ContentProductId == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@ContentProductId", SqlDbType.Int)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@ContentProductId", SqlDbType.Int)).Value = (int)ContentProductId;
                    byteCount++;
				}
				if (UnitIndex != int.MinValue)
				{
                    query.Append(" UnitIndex,");
                    if (UnitIndex == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@UnitIndex", SqlDbType.Int)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@UnitIndex", SqlDbType.Int)).Value = (int)UnitIndex;
                    byteCount++;
				}
				if (Quantity != float.MinValue)
				{
                    query.Append(" Quantity,");
                    if (Quantity == float.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Quantity", SqlDbType.Float)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@Quantity", SqlDbType.Float)).Value = (float)Quantity;
                    byteCount++;
				}
				if (Price != float.MinValue)
				{
                    query.Append(" Price,");
                    if (Price == float.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Price", SqlDbType.Float)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@Price", SqlDbType.Float)).Value = (float)Price;
                    byteCount++;
				}
				if (IsPromotion != int.MinValue)
				{
                    query.Append(" IsPromotion,");
                    if (IsPromotion == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@IsPromotion", SqlDbType.Int)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@IsPromotion", SqlDbType.Int)).Value = (int)IsPromotion;
                    byteCount++;
				}
				if (Passive != int.MinValue)
				{
                    query.Append(" Passive,");
                    if (Passive == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
                    else
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = (int)Passive;
                    byteCount++;
				}
               
                // Drops the trailing comma of the column list. If no column was included, this
                // removes the opening parenthesis instead, but that statement is not executed.
                query.Remove(query.Length - 1, 1);
                query.Append(") VALUES (");
                // Writes one marker per included column. For example, three columns give "VALUES
                // (?,?,?)" once the last comma is removed.
                for (int i = 0; i < byteCount; i++)
                {
                    query.Append("?,");
                }
                query.Remove(query.Length - 1, 1);
                query.Append(")");

    			//Legyen vége
				cmd.CommandText = query.ToString();
                if (byteCount > 0)
					cmd.ExecuteNonQuery();
                /* Clear */
                cmd.Dispose();
                cmd = null;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            // As in _Update, this runs after the command is disposed, even when no insert took
            // place.
            if (AfterInsert != null)
				AfterInsert();
		}
        #endregion
        
		#region Utils
		
		/// <summary>
		/// Builds the filter shared by Delete, the count in Update and _Update. Without an override
		/// it matches on the parsed ID only.
		/// </summary>
		public static string WhereClause()
		{
			if (WhereClauseOverride != null)
				return WhereClauseOverride();
            // ID is concatenated as a number, so ID = 7 gives " WHERE  Id = 7". A MinValue or
            // MaxValue marker in ID is written here literally, not as a skip or as NULL.
            string result = " WHERE " +
			" Id = " + ID;
			return result;
		}

		#endregion
	
	}

}
