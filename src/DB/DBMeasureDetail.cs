/*
 * Mirrors a single row of tblSurveyDetails in static fields and applies it to the database through
 * the connection held by clsDB.self. Loading the class registers Process under command 230 in
 * Commands.Table. Each call to Process runs Parse on the incoming token string, then deletes when
 * the command number ends in 2 and otherwise upserts. The upsert checks for a matching row with
 * SELECT COUNT(*) and then builds either a parameterised UPDATE or an INSERT. Columns holding
 * int.MinValue or a null string are left out, and int.MaxValue or the text "null" become database
 * NULL.
 */
using System;
using System.Data;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
internal class DBMeasureDetail
{
    //  Events
    public static DBEventHandler BeforeParse = null;
    /// <summary>
    /// Every hook is optional: a null check guards each call, and handlers receive no arguments, so
    /// they communicate only through the static fields.
    /// </summary>
    public static DBEventHandler AfterParse = null;
    public static DBEventHandler BeforeUpdate = null;
    public static DBEventHandler AfterUpdate = null;
    public static DBEventHandler BeforeInsert = null;
    public static DBEventHandler AfterInsert = null;
    /// <summary>
    /// A non-null override supplies the whole WHERE text for Delete, the existence count and
    /// _Update, including its leading space and keyword.
    /// </summary>
    public static WhereClauseHandler WhereClauseOverride = null;

    //  Fields
    public static int ID;
    /// <summary>
    /// SurveyID, Type, Text and Passive, like ID, hold only the record from the latest Parse;
    /// nothing resets them between calls.
    /// </summary>
    public static int SurveyID;
    public static int Type;
    public static string Text;
    public static int Passive;

    private static string TableName = "tblSurveyDetails";

    /// <summary>
    /// Runs once, the first time the class is used, and only then does command 230 become
    /// dispatchable to Process.
    /// </summary>
    static DBMeasureDetail()
    {
        Commands.Table.Add(230, new DBProcessEventHandler(Process));
    }

    /// <summary>
    /// Parsing comes first so that both branches see the new field values. For example, 232 % 10 =
    /// 2 deletes, while 230 or 231 update or insert.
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
        // Tokens are consumed strictly in the order ID, SurveyID, Type, Text, Passive; a reordered
        // string would land values in the wrong fields.
        SurveyID = tokens.NextInt();
        Type = tokens.NextInt();
        Text = tokens.Next();
        Passive = tokens.NextInt();
        
        if(AfterParse != null)
            AfterParse();
    }

    /// <summary>
    /// Issues DELETE with the same filter used by the upsert, so an override affects both paths
    /// alike. No Before or After hook is raised.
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
    /// Decides between changing an existing row and adding a new one by counting the rows that
    /// WhereClause matches.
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
            // ExecuteScalar may return null; that case, like a count of 0, falls through to
            // _Insert.
            Object count = command.ExecuteScalar();
            // Freed and nulled before the branch, so only one command from this method is open at
            // a time and the finally block has nothing left to dispose.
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
    /// BeforeUpdate runs after the existence check has already chosen this path, so a handler
    /// changing ID here alters the SET values and the default filter but not that choice.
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
                // The placeholder text and the parameter are appended together for each column, so
                // their order always matches. A field equal to int.MaxValue is sent as DBNull.
                sqlText.Append(" ID = ?,");
                if(ID == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
                count++;
            }
            //  SurveyID
            if(SurveyID != int.MinValue)
            {
                sqlText.Append(" SurveyID = ?,");
                if(SurveyID == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@SurveyID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@SurveyID", System.Data.SqlDbType.Int)).Value = SurveyID;
                count++;
            }
            //  Type
            if(Type != int.MinValue)
            {
                sqlText.Append(" Type = ?,");
                if(Type == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = Type;
                count++;
            }
            //  Text
            if(Text != null)
            {
                sqlText.Append(" Text = ?,");
                // Case-insensitive match on "null" turns the text into DBNull, whereas a Text
                // field that is a null reference is not written at all.
                if(Text.ToLower().Equals("null"))
                    command.Parameters.Add(new SqlCommonParameter("@Text", System.Data.SqlDbType.VarChar)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@Text", System.Data.SqlDbType.VarChar)).Value = Text;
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


            // Removes the final comma. With only Type and Passive present, " SET  Type = ?,
            // Passive = ?," becomes " SET  Type = ?, Passive = ?".
            sqlText.Remove(sqlText.Length - 1, 1);
            sqlText.Append(WhereClause());

            command.CommandText = sqlText.ToString();
            // Execution is skipped when every field was a skip sentinel, but AfterUpdate still
            // fires below.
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
    /// Same column rules as _Update, but with no filter. For example, ID 4, SurveyID 9, Type
    /// int.MaxValue, Text null and Passive 0 give "INSERT INTO tblSurveyDetails ( ID, SurveyID,
    /// Type, Passive) VALUES (?,?,?,?)", with Type bound to NULL.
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
            //  SurveyID
            if(SurveyID != int.MinValue)
            {
                sqlText.Append(" SurveyID,");
                if(SurveyID == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@SurveyID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@SurveyID", System.Data.SqlDbType.Int)).Value = SurveyID;
                count++;
            }
            //  Type
            if(Type != int.MinValue)
            {
                sqlText.Append(" Type,");
                if(Type == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = Type;
                count++;
            }
            //  Text
            if(Text != null)
            {
                sqlText.Append(" Text,");
                if(Text.ToLower().Equals("null"))
                    command.Parameters.Add(new SqlCommonParameter("@Text", System.Data.SqlDbType.VarChar)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@Text", System.Data.SqlDbType.VarChar)).Value = Text;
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


            // Drops the comma after the last column name before the VALUES list opens.
            sqlText.Remove(sqlText.Length - 1, 1);
            sqlText.Append(") VALUES (");

            // Emits exactly count placeholders, so four columns give "?,?,?,?," and the following
            // Remove trims the final comma.
            for(int n = 0; n < count; n++)
                sqlText.Append("?,");
            sqlText.Remove(sqlText.Length - 1, 1);
            sqlText.Append(")");

            command.CommandText = sqlText.ToString();
            // An insert with no columns is never sent; AfterInsert is still raised.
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
    /// Public here, so other code can build the same filter. The default embeds the current ID as
    /// text, so ID 12 gives " WHERE  Id = 12".
    /// </summary>
    public static string WhereClause()
    {
        if(WhereClauseOverride != null)
            return WhereClauseOverride();

        string whereString = " WHERE " +
            " Id = " + DBMeasureDetail.ID;
        return whereString;
    }
}
}
