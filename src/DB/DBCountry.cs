/*
 * Keeps one country row in static fields, filled from a token string, and writes it to tblCountry
 * over the shared connection on clsDB.self. The static constructor registers Process under command
 * 30. Process calls Parse first, then either Delete or Update, chosen by the last digit of the
 * command number. Update counts the rows matching WhereClause and hands off to _Update when at
 * least one exists, otherwise to _Insert. Both builders skip a field holding int.MinValue or a
 * null string, and write NULL for int.MaxValue or for the text "null" in any letter case.
 */
using System;
using System.Data;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
internal class DBCountry
{
    //  Events
    public static DBEventHandler BeforeParse = null;
    /// <summary>
    /// Each hook is checked for null and invoked without arguments, so a handler can act only
    /// through the static fields, which it may read or change.
    /// </summary>
    public static DBEventHandler AfterParse = null;
    public static DBEventHandler BeforeUpdate = null;
    public static DBEventHandler AfterUpdate = null;
    public static DBEventHandler BeforeInsert = null;
    public static DBEventHandler AfterInsert = null;
    /// <summary>
    /// When set, its returned string replaces the default key filter in Delete, in the row count in
    /// Update and in _Update; _Insert uses no filter.
    /// </summary>
    public static WhereClauseHandler WhereClauseOverride = null;

    //  Fields
    public static int ID;
    /// <summary>
    /// Together with ID these hold the one record being processed. Each Parse overwrites all three,
    /// so Update or Delete act on whatever was parsed last.
    /// </summary>
    public static string Name;
    public static int Passive;

    private static string TableName = "tblCountry";

    /// <summary>
    /// Registration happens only when the runtime first runs this static constructor, so Process is
    /// in Commands.Table only after the class has been touched.
    /// </summary>
    static DBCountry()
    {
        Commands.Table.Add(30, new DBProcessEventHandler(Process));
    }

    /// <summary>
    /// The fields are always parsed before any database call, so Delete works from the ID in
    /// parseString. A last digit of 2 deletes (32 % 10 = 2); any other number, such as 30 or 31,
    /// goes to the update-or-insert path.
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
        // Token order is fixed as ID, Name, Passive, so the string must supply them in that order.
        Name = tokens.Next();
        Passive = tokens.NextInt();
        
        if(AfterParse != null)
            AfterParse();
    }

    /// <summary>
    /// Removes every row matched by WhereClause, and no hooks run here. With the default filter,
    /// that is the row whose Id equals the parsed ID.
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
            // A null result or a count of 0 both lead to an insert; any scalar whose text parses
            // above 0, such as "1", picks the update.
            Object count = command.ExecuteScalar();
            // The count command is released and cleared before _Update or _Insert create their
            // own, so the finally block does not dispose it a second time.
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
    /// Builds an UPDATE of only the fields that carry a value and runs it against the rows chosen
    /// by WhereClause, between the BeforeUpdate and AfterUpdate hooks.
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
                // Each column adds its ? placeholder and its parameter in the same step, which
                // keeps placeholders and parameters in the same order. The value int.MaxValue
                // stores NULL instead of the number.
                sqlText.Append(" ID = ?,");
                if(ID == int.MaxValue)
                    command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
                count++;
            }
            //  Name
            if(Name != null)
            {
                sqlText.Append(" Name = ?,");
                // The test is on the lower-cased text, so "NULL" or "Null" also store NULL, while
                // a null reference skips the column entirely.
                if(Name.ToLower().Equals("null"))
                    command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.VarChar)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.VarChar)).Value = Name;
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


            // Drops the trailing comma, so " SET  ID = ?, Name = ?," becomes " SET  ID = ?, Name =
            // ?" before the filter is appended.
            sqlText.Remove(sqlText.Length - 1, 1);
            sqlText.Append(WhereClause());

            command.CommandText = sqlText.ToString();
            // With no column set, the text is still built but nothing is sent to the database;
            // AfterUpdate runs either way.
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
    /// Builds an INSERT with only the present columns. For example, ID 5, Name "abc" and Passive
    /// int.MinValue give "INSERT INTO tblCountry ( ID, Name) VALUES (?,?)".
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
            //  Name
            if(Name != null)
            {
                sqlText.Append(" Name,");
                if(Name.ToLower().Equals("null"))
                    command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.VarChar)).Value = DBNull.Value;
                else
                    command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.VarChar)).Value = Name;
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

            // Adds one ? per counted column, so the VALUES list matches both the column list and
            // the parameters in length.
            for(int n = 0; n < count; n++)
                sqlText.Append("?,");
            sqlText.Remove(sqlText.Length - 1, 1);
            sqlText.Append(")");

            command.CommandText = sqlText.ToString();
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
    /// The default filter puts the ID value straight into the SQL text rather than into a
    /// parameter, so ID 7 gives " WHERE  Id = 7".
    /// </summary>
    private static string WhereClause()
    {
        if(WhereClauseOverride != null)
            return WhereClauseOverride();

        string whereString = " WHERE " +
            " Id = " + DBCountry.ID;
        return whereString;
    }
}
}
