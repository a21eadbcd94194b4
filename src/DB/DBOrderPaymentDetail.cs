/*
 * Holds one payment-detail row at a time in static fields and writes it to tblPaymentDetail.
 * Command number 490 reaches Process, which has Parse fill the fields from a token string and then
 * either deletes the matching row or upserts it. For the upsert, Update counts the matching rows
 * and then calls _Update or _Insert. Every write step reads the fields Parse left behind, so Parse
 * must come first, and a second row must not be parsed until the write has finished. Optional
 * delegates let other code run around each step or replace the match condition.
 */
namespace bravaNia.DB
{
	using System;
	

	//
	//	DBOrderPaymentDetail.cs            
	//
	internal class DBOrderPaymentDetail
	{
		// 	Events
		
		public static DBEventHandler    BeforeParse    = null;
		/// <summary>
		/// Each hook takes no arguments and is called only when set. Hooks see the row only through
		/// the static fields, so a Before hook can change values that the next step then uses.
		/// BeforeParse, declared just above, runs before any field is overwritten.
		/// </summary>
		public static DBEventHandler    AfterParse     = null;
		public static DBEventHandler    BeforeUpdate   = null;
		public static DBEventHandler    AfterUpdate    = null;
		public static DBEventHandler    BeforeInsert   = null;
		public static DBEventHandler    AfterInsert    = null;
		/// <summary>
		/// When set, this supplies the whole condition text, including the leading " WHERE ".
		/// Delete, the existence count and _Update all use it.
		/// </summary>
		public static WhereClauseHandler   WhereClauseOverride   = null;

//	-------------
//	Cols Definition

		
		public static int    	ID;

		/// <summary>
		/// The write methods give special values in these fields a meaning. For ints,
		/// Int32.MinValue leaves the column out and Int32.MaxValue stores NULL. For floats,
		/// Single.MinValue and Single.MaxValue do the same. For strings, null leaves the column out
		/// and "null" in any casing stores NULL.
		/// </summary>
		public static string	PaymentDate;

		public static float	Amount;

		public static int    	Passive;

		public static string	RefCode;

		public static float	ClosedAmount;

		public static string	ClosedPaymentDetailRefCode;

		public static int    	EffectBalance;

		public static int    	CustomerMainId;


		//	PreDefined Objectd
		private static string TableName = "tblPaymentDetail";

		//	Constructor

		static DBOrderPaymentDetail()
		{
			// A static constructor runs once, before the class is first used, so key 490 is only
			// in Commands.Table after something has touched this class.
			Commands.Table.Add(490,new DBProcessEventHandler(Process));
		}

		/// <summary>
		/// The last digit of CommandNo picks the action. 492 % 10 = 2 deletes, while 490 or 491 go
		/// to Update, which inserts or updates as needed.
		/// </summary>
		public static void Process(int CommandNo, string parseString){

			Parse(parseString);

			if(CommandNo%10 == 2)
				Delete();
			else
				Update();
		}


		/// <summary>
		/// Tokens are read strictly in column order, nine in all, from ID to CustomerMainId. A
		/// column added or moved here must match the token order in parseString, or every later
		/// field gets its neighbour's value.
		/// </summary>
		public static void Parse(string parseString){

			if(BeforeParse != null)
				BeforeParse();

			Utils.StringTokenizer tokenLine = new Utils.StringTokenizer(parseString);

			ID                               = tokenLine.NextInt();

			PaymentDate                      = tokenLine.Next();

			Amount                           = tokenLine.NextFloat();

			Passive                          = tokenLine.NextInt();

			RefCode                          = tokenLine.Next();

			ClosedAmount                     = tokenLine.NextFloat();

			ClosedPaymentDetailRefCode       = tokenLine.Next();

			EffectBalance                    = tokenLine.NextInt();

			CustomerMainId                   = tokenLine.NextInt();


			if(AfterParse != null)
				AfterParse();
		}

		/// <summary>
		/// Removes every row matching WhereClause, which by default is the row whose Id equals ID.
		/// No hooks fire on this path, and the finally block disposes the command even when
		/// execution throws.
		/// </summary>
		public static void Delete(){

			SqlCommon.SqlCommonCommand cmd = null;
			try{
				cmd	= clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;

				System.Text.StringBuilder sb = new System.Text.StringBuilder(500);
				sb.Append("DELETE FROM ");
				sb.Append(TableName);
				sb.Append(WhereClause());

				cmd.CommandText=sb.ToString();
				cmd.ExecuteNonQuery();

			}finally{
				if(cmd != null) cmd.Dispose();
			}

		}

		/// <summary>
		/// Upserts the row: a COUNT(*) under the same WhereClause decides whether _Update or
		/// _Insert runs.
		/// </summary>
		public static void Update(){

			SqlCommon.SqlCommonCommand cmd   = null;

			try{
				cmd	= clsDB.self.sqlConnection.CreateCommand();

				cmd.CommandType = System.Data.CommandType.Text;

				System.Text.StringBuilder sb = new System.Text.StringBuilder(100);
				sb.Append("SELECT COUNT(*) FROM ");
				sb.Append(TableName);
				sb.Append(WhereClause());
				
				cmd.CommandText =  sb.ToString() ;

				// A null scalar counts as no match and leads to an insert. The count is parsed
				// from its text, so it works whatever numeric type the provider returns.
				object count = cmd.ExecuteScalar();

				// The count command is disposed and set to null before _Update or _Insert create
				// their own command. This keeps one command alive at a time, and the finally block
				// does not dispose it a second time.
				cmd.Dispose();
				cmd = null;

				if(count != null && int.Parse(count.ToString()) > 0)
					_Update();
				else
					_Insert();

			}finally{
				if(cmd != null) cmd.Dispose();
			}
			
		}
		/// <summary>
		/// Builds "UPDATE tblPaymentDetail SET col = ?, ..." with one positional placeholder per
		/// included column. Parameters are added in the same order as the placeholders, because the
		/// ? markers are matched by position. BeforeUpdate and AfterUpdate run only on this path,
		/// and AfterUpdate is skipped if the statement throws.
		/// </summary>
		private static void _Update(){
			if(BeforeUpdate != null)
				BeforeUpdate();

			System.Text.StringBuilder sb = new System.Text.StringBuilder(1000);
			SqlCommon.SqlCommonCommand cmd= null;

			try{
				cmd	= clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;

				sb.Append("UPDATE ");
				sb.Append(TableName);
				sb.Append(" SET ");  

				int paramCount = 0;
			
				// ID is also written into SET, so with the default WhereClause the column is
				// assigned the same value it was matched on.
				if(ID != System.Int32.MinValue){
					sb.Append(" ID = ?,");     

					if(ID == System.Int32.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID ;
					}
					paramCount++;
				}
				if(PaymentDate != null){
					sb.Append(" PaymentDate = ?,");     

					// ToLower followed by Equals("null") means "NULL", "Null" and "null" all store
					// a database NULL rather than the word.
					if(PaymentDate.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@PaymentDate", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@PaymentDate", System.Data.SqlDbType.NVarChar)).Value = PaymentDate ;
					}
					paramCount++;
				}
				if(Amount != System.Single.MinValue){
					sb.Append(" Amount = ?,");     

					if(Amount == System.Single.MaxValue){

						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Amount", System.Data.SqlDbType.Float)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Amount", System.Data.SqlDbType.Float)).Value = Amount ;
					}

					paramCount++;
				}
				if(Passive != System.Int32.MinValue){
					sb.Append(" Passive = ?,");     

					if(Passive == System.Int32.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive ;
					}
					paramCount++;
				}
				if(RefCode != null){
					sb.Append(" RefCode = ?,");     

					if(RefCode.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@RefCode", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@RefCode", System.Data.SqlDbType.NVarChar)).Value = RefCode ;
					}
					paramCount++;
				}
				if(ClosedAmount != System.Single.MinValue){
					sb.Append(" ClosedAmount = ?,");     

					if(ClosedAmount == System.Single.MaxValue){

						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ClosedAmount", System.Data.SqlDbType.Float)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ClosedAmount", System.Data.SqlDbType.Float)).Value = ClosedAmount ;
					}

					paramCount++;
				}
				if(ClosedPaymentDetailRefCode != null){
					sb.Append(" ClosedPaymentDetailRefCode = ?,");     

					if(ClosedPaymentDetailRefCode.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ClosedPaymentDetailRefCode", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ClosedPaymentDetailRefCode", System.Data.SqlDbType.NVarChar)).Value = ClosedPaymentDetailRefCode ;
					}
					paramCount++;
				}
				if(EffectBalance != System.Int32.MinValue){
					sb.Append(" EffectBalance = ?,");     

					if(EffectBalance == System.Int32.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@EffectBalance", System.Data.SqlDbType.Int)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@EffectBalance", System.Data.SqlDbType.Int)).Value = EffectBalance ;
					}
					paramCount++;
				}
				if(CustomerMainId != System.Int32.MinValue){
					sb.Append(" CustomerMainId = ?,");     

					if(CustomerMainId == System.Int32.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CustomerMainId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CustomerMainId", System.Data.SqlDbType.Int)).Value = CustomerMainId ;
					}
					paramCount++;
				}
				// Drops the comma after the last assignment, so "... CustomerMainId = ?," becomes
				// "... CustomerMainId = ?" before the WHERE text is added. With no included
				// columns it trims the space after SET instead, which matters only if the
				// statement were run.
				sb.Remove(sb.Length -1, 1);
				sb.Append(WhereClause());

				cmd.CommandText = sb.ToString();

				// When every field holds a skip value there is nothing to set, so no statement is
				// sent, but AfterUpdate still fires.
				if(paramCount>0)
					cmd.ExecuteNonQuery();

				cmd.Dispose();
				cmd = null;

				}finally{
					if(cmd != null) cmd.Dispose();
				}

			if(AfterUpdate != null)
				AfterUpdate();
		}

		/// <summary>
		/// Builds "INSERT INTO tblPaymentDetail ( cols ) VALUES (?, ...)" under the same skip and
		/// NULL rules as _Update. A column that is left out gets whatever the database supplies for
		/// an omitted column.
		/// </summary>
		private static void _Insert(){
			if(BeforeInsert != null)
				BeforeInsert();

			System.Text.StringBuilder sb = new System.Text.StringBuilder(1000);
			SqlCommon.SqlCommonCommand cmd= null;

			try{
				cmd	= clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;


				sb.Append("INSERT INTO ");
				sb.Append(TableName);
				sb.Append(" (");

				int paramCount = 0;
			
				if(ID != System.Int32.MinValue){
					sb.Append(" ID,"); 
					if(ID == System.Int32.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID ;
					}
					paramCount++;
				}
				if(PaymentDate != null){
					sb.Append(" PaymentDate,"); 
					if(PaymentDate.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@PaymentDate", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@PaymentDate", System.Data.SqlDbType.NVarChar)).Value = PaymentDate ;
					}
					paramCount++;
				}
				if(Amount != System.Single.MinValue){
					sb.Append(" Amount,"); 
					if(Amount == System.Single.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Amount", System.Data.SqlDbType.Float)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Amount", System.Data.SqlDbType.Float)).Value = Amount ;
					}
					paramCount++;
				}
				if(Passive != System.Int32.MinValue){
					sb.Append(" Passive,"); 
					if(Passive == System.Int32.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive ;
					}
					paramCount++;
				}
				if(RefCode != null){
					sb.Append(" RefCode,"); 
					if(RefCode.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@RefCode", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@RefCode", System.Data.SqlDbType.NVarChar)).Value = RefCode ;
					}
					paramCount++;
				}
				if(ClosedAmount != System.Single.MinValue){
					sb.Append(" ClosedAmount,"); 
					if(ClosedAmount == System.Single.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ClosedAmount", System.Data.SqlDbType.Float)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ClosedAmount", System.Data.SqlDbType.Float)).Value = ClosedAmount ;
					}
					paramCount++;
				}
				if(ClosedPaymentDetailRefCode != null){
					sb.Append(" ClosedPaymentDetailRefCode,"); 
					if(ClosedPaymentDetailRefCode.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ClosedPaymentDetailRefCode", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ClosedPaymentDetailRefCode", System.Data.SqlDbType.NVarChar)).Value = ClosedPaymentDetailRefCode ;
					}
					paramCount++;
				}
				if(EffectBalance != System.Int32.MinValue){
					sb.Append(" EffectBalance,"); 
					if(EffectBalance == System.Int32.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@EffectBalance", System.Data.SqlDbType.Int)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@EffectBalance", System.Data.SqlDbType.Int)).Value = EffectBalance ;
					}
					paramCount++;
				}
				if(CustomerMainId != System.Int32.MinValue){
					sb.Append(" CustomerMainId,"); 
					if(CustomerMainId == System.Int32.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CustomerMainId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CustomerMainId", System.Data.SqlDbType.Int)).Value = CustomerMainId ;
					}
					paramCount++;
				}
				// Trace with three included columns: "( ID, Amount, RefCode," loses its last
				// comma. The loop then writes "?,?,?,", and the second Remove leaves "?,?,?"
				// before ")" closes the list.
				sb.Remove(sb.Length -1, 1);
				sb.Append(") VALUES (");
				for(int i=0;i<paramCount; i++){
					sb.Append("?,");
				}
				sb.Remove(sb.Length -1, 1);

				sb.Append(")");
				cmd.CommandText = sb.ToString();

				// With paramCount at 0, both trims remove "(" characters and the text is not a
				// valid statement, so this check keeps it from being sent.
				if(paramCount>0)
					cmd.ExecuteNonQuery();

				cmd.Dispose();
				cmd = null;

				}finally{
					if(cmd != null) cmd.Dispose();
				}

			if(AfterInsert != null)
				AfterInsert();
		}

		/// <summary>
		/// Returns the override text when one is set. Otherwise it returns " WHERE  Id = " followed
		/// by ID, so ID 57 gives " WHERE  Id = 57". The number is placed directly in the text
		/// rather than passed as a parameter. Because it comes after every ? placeholder, it shifts
		/// no parameter positions.
		/// </summary>
		public static  string WhereClause(){

			if(WhereClauseOverride != null)
				return WhereClauseOverride();
			
			string whereClause =	" WHERE " +	" Id = " + ID;
		
			return whereClause;

		}





	}
}
