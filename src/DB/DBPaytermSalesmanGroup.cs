/*
 * Carries one tblPayTermSalesmanGroup row in static fields and pushes it to the database via
 * clsDB.self.sqlConnection. The static constructor binds Process to command 1390 in
 * Commands.Table. Process parses the token string into the fields, then deletes on a command
 * number ending in 2, or else runs the upsert. The upsert counts the rows matching WhereClause and
 * chooses between a parameterised UPDATE and an INSERT. Fields at int.MinValue or a null string
 * are skipped, and int.MaxValue or the text "null" write NULL.
 */
using System;
using System.Data;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
internal class DBPaytermSalesmanGroup
{
    //  Events
    public static DBEventHandler BeforeParse = null;
    /// <summary>
    /// Hooks are invoked only when assigned, with no arguments; any data a handler needs comes
    /// from, or goes back into, the static fields.
    /// </summary>
    public static DBEventHandler AfterParse = null;
    public static DBEventHandler BeforeUpdate = null;
    public static DBEventHandler AfterUpdate = null;
    public static DBEventHandler BeforeInsert = null;
    public static DBEventHandler AfterInsert = null;
    /// <summary>
    /// If assigned, its result stands in for the default Id filter in Delete, Update and _Update,
    /// but not in _Insert.
    /// </summary>
    public static WhereClauseHandler WhereClauseOverride = null;

    //  Fields
    public static int ID;
    /// <summary>
    /// SalesmanGroupID, PaytermID and Passive, along with ID, form the single current record,
    /// replaced wholesale by each Parse.
    /// </summary>
    public static int SalesmanGroupID;
    public static int PaytermID;
    public static int Passive;

    private static string TableName = "tblPayTermSalesmanGroup";

    /// <summary>
    /// The registration under 1390 exists only once the runtime has run this static constructor,
    /// which happens on first use of the class.
    /// </summary>
    static DBPaytermSalesmanGroup()
    {
        Commands.Table.Add(1390, new DBProcessEventHandler(Process));
    }

    /// <summary>
    /// Parse always runs before either branch. 1392 % 10 = 2 selects Delete; 1390 or 1391 select
    /// the update-or-insert path.
    /// </summary>
    public static void Process(int CommandNo, string parseString)
    {
        Parse(parseString);

        //  Sletning
        if((CommandNo % 10) == 2)
            Delete();
        //  Opdatering eller indsættelse
        else 
            Update();
    }

    public static void Parse(string parseString)
    {
        if(BeforeParse != null)
            BeforeParse();

        //  Tokenize data
        StringTokenizer tokens = new StringTokenizer(parseString);

        //  Read tokens into the fields
        ID = tokens.NextInt();
        // Reads the tokens in the fixed order ID, SalesmanGroupID, PaytermID, Passive.
        SalesmanGroupID = tokens.NextInt();
        PaytermID = tokens.NextInt();
        Passive = tokens.NextInt();
        
        if(AfterParse != null)
            AfterParse();
    }

    /// <summary>
    /// Deletes whatever rows the filter matches, without raising any hook.
    /// </summary>
    public static void Delete()
    {
        SqlCommonCommand command = null;
        try
        {
            command = clsDB.self.sqlConnection.CreateCommand();
            command.CommandType = CommandType.Text;
            System.Text.StringBuilder sqlText = new System.Text.StringBuilder(500);
            
            sqlText.Append("DELETE FROM ");
            sqlText.Append(TableName);
            sqlText.Append(WhereClause());
                
            command.CommandText = sqlText.ToString();
            command.ExecuteNonQuery();
        }
        finally
        {
            if(command != null)
                command.Dispose();
        }
    }

    /// <summary>
    /// Counts the matching rows first; a positive count updates them, while a null or zero result
    /// inserts.
    /// </summary>
    public static void Update()
    {
        SqlCommonCommand command = null;
        try
        {
            command = clsDB.self.sqlConnection.CreateCommand();
            command.CommandType = CommandType.Text;
            System.Text.StringBuilder sqlText = new System.Text.StringBuilder(100);

            sqlText.Append("SELECT COUNT(*) FROM ");
            sqlText.Append(TableName);
            sqlText.Append(WhereClause());
            
            command.CommandText = sqlText.ToString();
            Object count = command.ExecuteScalar();
            // Disposed and cleared before _Update or _Insert opens its own command, leaving
            // nothing for the finally block to release.
            command.Dispose();
            command = null;
            if(count != null && int.Parse(count.ToString()) > 0)
                _Update();
            else
                _Insert();
        }
        finally
        {
            if(command != null)
                command.Dispose();
        }
    }

    /// <summary>
    /// For example, ID 3, SalesmanGroupID 8, PaytermID int.MinValue and Passive 1 give "UPDATE
    /// tblPayTermSalesmanGroup SET  ID = ?, SalesmanGroupID = ?, Passive = ? WHERE  Id = 3".
    /// </summary>
    private static void _Update()
    {
        if(BeforeUpdate != null)
            BeforeUpdate();

        System.Text.StringBuilder sqlText = new System.Text.StringBuilder(1000);
        SqlCommonCommand command = null;
        try
        {
            command = clsDB.self.sqlConnection.CreateCommand();
            
            command.CommandType = CommandType.Text;
            sqlText.Append("UPDATE ");
            sqlText.Append(TableName);
            sqlText.Append(" SET ");
            int count = 0;
            //  ID
            if(ID != int.MinValue)
            {
                // Placeholder and parameter go in together, so their positions stay aligned.
                // int.MaxValue writes NULL into the column.
                sqlText.Append(" ID = ?,");
                if(ID == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
                count++;
            }
            //  SalesmanGroupID
            if(SalesmanGroupID != int.MinValue)
            {
                sqlText.Append(" SalesmanGroupID = ?,");
                if(SalesmanGroupID == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@SalesmanGroupID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@SalesmanGroupID", System.Data.SqlDbType.Int)).Value = SalesmanGroupID;
                count++;
            }
            //  PaytermID
            if(PaytermID != int.MinValue)
            {
                sqlText.Append(" PaytermID = ?,");
                if(PaytermID == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@PaytermID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@PaytermID", System.Data.SqlDbType.Int)).Value = PaytermID;
                count++;
            }
            //  Passive
            if(Passive != int.MinValue)
            {
                sqlText.Append(" Passive = ?,");
                if(Passive == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
                count++;
            }


            // Trims the comma left after the last assignment before the WHERE text is added.
            sqlText.Remove(sqlText.Length - 1, 1);
            sqlText.Append(WhereClause());

            command.CommandText = sqlText.ToString();
            // Nothing is executed when no column was present; AfterUpdate is raised regardless.
            if(count > 0)
                command.ExecuteNonQuery();
            command.Dispose();
            command = null;
        }
        finally
        {
            if(command != null)
                command.Dispose();
        }

        if(AfterUpdate != null)
            AfterUpdate();
    }

    /// <summary>
    /// Builds an INSERT from the present columns only. With PaytermID at int.MinValue and the
    /// others set, the result is "INSERT INTO tblPayTermSalesmanGroup ( ID, SalesmanGroupID,
    /// Passive) VALUES (?,?,?)".
    /// </summary>
    private static void _Insert()
    {
        if(BeforeInsert != null)
            BeforeInsert();

        System.Text.StringBuilder sqlText = new System.Text.StringBuilder(1000);
        SqlCommonCommand command = null;
        try
        {
            command = clsDB.self.sqlConnection.CreateCommand();
            command.CommandType = CommandType.Text;
            sqlText.Append("INSERT INTO ");
            sqlText.Append(TableName);
            sqlText.Append(" (");
            int count = 0;
            //  ID
            if(ID != int.MinValue)
            {
                sqlText.Append(" ID,");
                if(ID == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
                count++;
            }
            //  SalesmanGroupID
            if(SalesmanGroupID != int.MinValue)
            {
                sqlText.Append(" SalesmanGroupID,");
                if(SalesmanGroupID == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@SalesmanGroupID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@SalesmanGroupID", System.Data.SqlDbType.Int)).Value = SalesmanGroupID;
                count++;
            }
            //  PaytermID
            if(PaytermID != int.MinValue)
            {
                sqlText.Append(" PaytermID,");
                if(PaytermID == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@PaytermID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@PaytermID", System.Data.SqlDbType.Int)).Value = PaytermID;
                count++;
            }
            //  Passive
            if(Passive != int.MinValue)
            {
                sqlText.Append(" Passive,");
                if(Passive == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
                count++;
            }


            sqlText.Remove(sqlText.Length - 1, 1);
            sqlText.Append(") VALUES (");

            // One ? per included column keeps the VALUES list the same length as the column list
            // and the parameter set.
            for(int n = 0; n < count; n++)
                sqlText.Append("?,");
            sqlText.Remove(sqlText.Length - 1, 1);
            sqlText.Append(")");

            command.CommandText = sqlText.ToString();
            // Skips execution when every field was a skip sentinel; AfterInsert still runs.
            if(count > 0)
                command.ExecuteNonQuery();
            command.Dispose();
            command = null;
        }
        finally
        {
            if(command != null)
                command.Dispose();
        }

        if(AfterInsert != null)
            AfterInsert();
    }

    /// <summary>
    /// The default filter writes the ID value straight into the SQL, so ID 3 yields " WHERE  Id =
    /// 3".
    /// </summary>
    public static string WhereClause()
    {
        if(WhereClauseOverride != null)
            return WhereClauseOverride();

        string whereString = " WHERE " +
            " Id = " + DBPaytermSalesmanGroup.ID;
        return whereString;
    }
}
}
