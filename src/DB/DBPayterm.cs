/*
 * Holds one payment-term row in static fields and stores it in tblPayTerms. Command number 370
 * calls Process, which fills the fields through Parse and then deletes or upserts the row matched
 * by WhereClause. Update checks whether that row exists and hands off to _Update or _Insert. These
 * build positional statements from the same fields, including only the columns not marked as
 * skipped. Since all state is static and shared, parsing and writing one row must finish before
 * the next row is parsed.
 */
namespace bravaNia.DB
{
	using System;
	

	//
	//	DBPayterm.cs            
	//
	internal class DBPayterm
	{
		// 	Events
		
		public static DBEventHandler    BeforeParse    = null;
		/// <summary>
		/// Optional hooks are invoked only when non-null. A Before hook runs after the fields are
		/// set but before the statement is built, so it can adjust them first. BeforeParse sits
		/// just above.
		/// </summary>
		public static DBEventHandler    AfterParse     = null;
		public static DBEventHandler    BeforeUpdate   = null;
		public static DBEventHandler    AfterUpdate    = null;
		public static DBEventHandler    BeforeInsert   = null;
		public static DBEventHandler    AfterInsert    = null;
		/// <summary>
		/// An override replaces the default Id match with caller-built text, which must start with
		/// " WHERE ". Delete, the count query and _Update all use it, but _Insert does not.
		/// </summary>
		public static WhereClauseHandler   WhereClauseOverride   = null;

//	-------------
//	Cols Definition

		
		public static int    	ID;

		/// <summary>
		/// Each field doubles as a flag. For int columns, Int32.MinValue means omit and
		/// Int32.MaxValue means NULL. For TermEffectPer, the Single extremes play the same roles.
		/// For string columns, null means omit and "null" in any casing means NULL.
		/// </summary>
		public static string	Name;

		public static float	TermEffectPer;

		public static int    	Passive;

		public static int    	PaytermGroupID;

		public static string	ExtCode;

		public static int    	DueDay;

		public static string	Pattern1;

		public static string	Pattern2;

		public static string	Pattern3;


		//	PreDefined Objectd
		private static string TableName = "tblPayTerms";

		//	Constructor

		static DBPayterm()
		{
			// The static constructor adds Process under key 370 the first time the class is used.
			// Until then, the command table has no entry for payment terms.
			Commands.Table.Add(370,new DBProcessEventHandler(Process));
		}

		/// <summary>
		/// CommandNo % 10 chooses the action: 372 deletes, while 370 or any other last digit
		/// upserts. Parse always runs first, so even a delete overwrites all ten fields.
		/// </summary>
		public static void Process(int CommandNo, string parseString){

			Parse(parseString);

			if(CommandNo%10 == 2)
				Delete();
			else
				Update();
		}


		/// <summary>
		/// Ten tokens are consumed in a fixed order, from ID to Pattern3. The two Hook calls around
		/// them let callers prepare for or adjust the freshly parsed values.
		/// </summary>
		public static void Parse(string parseString){

			if(BeforeParse != null)
				BeforeParse();

			Utils.StringTokenizer tokenLine = new Utils.StringTokenizer(parseString);

			ID                               = tokenLine.NextInt();

			Name                             = tokenLine.Next();

			TermEffectPer                    = tokenLine.NextFloat();

			Passive                          = tokenLine.NextInt();

			PaytermGroupID                   = tokenLine.NextInt();

			ExtCode                          = tokenLine.Next();

			DueDay                           = tokenLine.NextInt();

			Pattern1                         = tokenLine.Next();

			Pattern2                         = tokenLine.Next();

			Pattern3                         = tokenLine.Next();


			if(AfterParse != null)
				AfterParse();
		}

		/// <summary>
		/// Deletes the rows matched by WhereClause, usually the one whose Id is ID. No hook
		/// surrounds this, and the command is disposed in finally if the delete throws.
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
		/// Chooses between _Update and _Insert by running SELECT COUNT(*) with the same condition
		/// that _Update will use. A positive count means the row exists.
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

				// The scalar is converted through its string form. A null result, or a count of 0,
				// takes the insert branch.
				object count = cmd.ExecuteScalar();

				// The command is released here, before the nested call. Setting it to null stops
				// the finally block from disposing it again when _Update or _Insert throws.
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
		/// Produces one "col = ?" pair per included column and adds the matching parameter at the
		/// same moment, so the list order and the placeholder order can never drift apart. A column
		/// flagged with its skip value keeps its stored value. BeforeUpdate fires first, and
		/// AfterUpdate fires only after a successful finish.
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
				// A Name of "Null" or "NULL" also clears the column, because the comparison is
				// made on the lower-cased text.
				if(Name != null){
					sb.Append(" Name = ?,");     

					if(Name.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name ;
					}
					paramCount++;
				}
				// TermEffectPer is compared exactly against Single.MinValue and Single.MaxValue.
				// Any other value, including 0, is sent as a Float.
				if(TermEffectPer != System.Single.MinValue){
					sb.Append(" TermEffectPer = ?,");     

					if(TermEffectPer == System.Single.MaxValue){

						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@TermEffectPer", System.Data.SqlDbType.Float)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@TermEffectPer", System.Data.SqlDbType.Float)).Value = TermEffectPer ;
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
				if(PaytermGroupID != System.Int32.MinValue){
					sb.Append(" PaytermGroupID = ?,");     

					if(PaytermGroupID == System.Int32.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@PaytermGroupID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@PaytermGroupID", System.Data.SqlDbType.Int)).Value = PaytermGroupID ;
					}
					paramCount++;
				}
				if(ExtCode != null){
					sb.Append(" ExtCode = ?,");     

					if(ExtCode.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ExtCode", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ExtCode", System.Data.SqlDbType.NVarChar)).Value = ExtCode ;
					}
					paramCount++;
				}
				if(DueDay != System.Int32.MinValue){
					sb.Append(" DueDay = ?,");     

					if(DueDay == System.Int32.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@DueDay", System.Data.SqlDbType.Int)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@DueDay", System.Data.SqlDbType.Int)).Value = DueDay ;
					}
					paramCount++;
				}
				if(Pattern1 != null){
					sb.Append(" Pattern1 = ?,");     

					if(Pattern1.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Pattern1", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Pattern1", System.Data.SqlDbType.NVarChar)).Value = Pattern1 ;
					}
					paramCount++;
				}
				if(Pattern2 != null){
					sb.Append(" Pattern2 = ?,");     

					if(Pattern2.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Pattern2", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Pattern2", System.Data.SqlDbType.NVarChar)).Value = Pattern2 ;
					}
					paramCount++;
				}
				if(Pattern3 != null){
					sb.Append(" Pattern3 = ?,");     

					if(Pattern3.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Pattern3", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Pattern3", System.Data.SqlDbType.NVarChar)).Value = Pattern3 ;
					}
					paramCount++;
				}
				// Removes the trailing comma from the last pair. For example, " Name = ?, Pattern3
				// = ?," becomes " Name = ?, Pattern3 = ?" before the WHERE clause is appended.
				sb.Remove(sb.Length -1, 1);
				sb.Append(WhereClause());

				cmd.CommandText = sb.ToString();

				// No statement runs when every column was skipped, because "UPDATE tblPayTerms
				// SET" plus a condition would not be valid. AfterUpdate is still raised.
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
		/// Builds a column list and an equal number of ? markers, with parameters in column order.
		/// A column left out of the list takes whatever the database gives an omitted column.
		/// BeforeInsert and AfterInsert surround the work, and AfterInsert does not run if the
		/// statement throws.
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
				if(Name != null){
					sb.Append(" Name,"); 
					if(Name.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name ;
					}
					paramCount++;
				}
				if(TermEffectPer != System.Single.MinValue){
					sb.Append(" TermEffectPer,"); 
					if(TermEffectPer == System.Single.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@TermEffectPer", System.Data.SqlDbType.Float)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@TermEffectPer", System.Data.SqlDbType.Float)).Value = TermEffectPer ;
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
				if(PaytermGroupID != System.Int32.MinValue){
					sb.Append(" PaytermGroupID,"); 
					if(PaytermGroupID == System.Int32.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@PaytermGroupID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@PaytermGroupID", System.Data.SqlDbType.Int)).Value = PaytermGroupID ;
					}
					paramCount++;
				}
				if(ExtCode != null){
					sb.Append(" ExtCode,"); 
					if(ExtCode.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ExtCode", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ExtCode", System.Data.SqlDbType.NVarChar)).Value = ExtCode ;
					}
					paramCount++;
				}
				if(DueDay != System.Int32.MinValue){
					sb.Append(" DueDay,"); 
					if(DueDay == System.Int32.MaxValue){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@DueDay", System.Data.SqlDbType.Int)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@DueDay", System.Data.SqlDbType.Int)).Value = DueDay ;
					}
					paramCount++;
				}
				if(Pattern1 != null){
					sb.Append(" Pattern1,"); 
					if(Pattern1.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Pattern1", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Pattern1", System.Data.SqlDbType.NVarChar)).Value = Pattern1 ;
					}
					paramCount++;
				}
				if(Pattern2 != null){
					sb.Append(" Pattern2,"); 
					if(Pattern2.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Pattern2", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Pattern2", System.Data.SqlDbType.NVarChar)).Value = Pattern2 ;
					}
					paramCount++;
				}
				if(Pattern3 != null){
					sb.Append(" Pattern3,"); 
					if(Pattern3.ToLower().Equals("null") ){
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Pattern3", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value ;
					}
					else{
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Pattern3", System.Data.SqlDbType.NVarChar)).Value = Pattern3 ;
					}
					paramCount++;
				}
				// Trace with ID, Name and DueDay included: "( ID, Name, DueDay," becomes "( ID,
				// Name, DueDay". The loop then writes "?,?,?,", and the second Remove trims that
				// to "?,?,?" before ")" closes it.
				sb.Remove(sb.Length -1, 1);
				sb.Append(") VALUES (");
				for(int i=0;i<paramCount; i++){
					sb.Append("?,");
				}
				sb.Remove(sb.Length -1, 1);

				sb.Append(")");
				cmd.CommandText = sb.ToString();

				// If paramCount is 0, each Remove takes away a "(" instead of a comma, so the text
				// is unusable. This check is what keeps it from reaching the database.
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
		/// Defaults to " WHERE  Id = " with ID appended as digits; for example, ID 12 yields "
		/// WHERE  Id = 12". The clause is pure text and follows every placeholder, so it needs no
		/// parameter of its own. Because _Update also sets ID, the row keeps its Id under the
		/// default clause.
		/// </summary>
		public static  string WhereClause(){

			if(WhereClauseOverride != null)
				return WhereClauseOverride();
			
			string whereClause =	" WHERE " +	" Id = " + ID;
		
			return whereClause;

		}





	}
}
