/*
 * Inserts, updates and deletes rows of tblDefaults from '^'-separated records of the form
 * ID^Name^Value^state, writing the state to the Passive column. Each method builds SQL text on the
 * connection stored by the constructor, binding Name, Value and the state as '?' parameters while
 * the ID is concatenated into WHERE clauses. add skips records whose ID already exists and
 * otherwise inserts and returns the table's largest ID; update writes only the fields that are not
 * empty; delete removes a row by ID.
 */
using System;
using System.Data;
using bravaNia.Utils;
using System.Data.SqlClient;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
    public class DBSalesmanDefault
    {
        /// <summary>
        /// All commands are created on this connection; the constructor never replaces it.
        /// </summary>
        private SqlCommonConnection sqlConnection;
        /// <summary>
        /// Query text buffers shared by every method of an instance; each method assigns them fresh
        /// before appending, so calls on one instance must not run at the same time.
        /// </summary>
        private String strQry = "";
        private String strQry2 = "";


        public DBSalesmanDefault(SqlCommonConnection sqlConnection)
        {
            this.sqlConnection = sqlConnection;
            // When the passed connection is closed, a new one is built from
            // Settings.ConnectionString, opened and closed again in finally; it is assigned to the
            // parameter, so the field still holds the caller's connection.
            if (sqlConnection.State == System.Data.ConnectionState.Closed)
            {
                try
                {
                    sqlConnection = new SqlCommonConnection(bravaNia.Utils.Settings.ConnectionString);
                    sqlConnection.Open();
                }
                catch (Exception e)
                {
                    // Failures are rethrown as a plain Exception whose message is the full text of
                    // the original.
                    throw new Exception(e.ToString());
                }
                finally
                {
                    if (sqlConnection != null)
                    {
                        try
                        {
                            sqlConnection.Close();
                        }
                        catch (Exception e)
                        {
                            throw new Exception(e.ToString());
                        }
                    }
                }
            }
        }

        public int add(String parseString)
        {
            SqlCommonCommand cmd = null;
            int iId = Int32.MinValue;
            String sName = null;
            String sValue = null;
            int iCurrentStateId = Int32.MinValue;
            int nFieldCount = 0;
            // Example: '5^A^B^0' gives ID 5, Name 'A', Value 'B' and state 0.
            StrTokenizer tokenizer = new StrTokenizer(parseString, new char[] { '^' });
            try
            {
                // An ID or state that cannot be parsed is swallowed and stays Int32.MinValue,
                // which later keeps that column out of the insert.
                iId = int.Parse(tokenizer.getNext());
            }
            catch (Exception)
            {
            }
            sName = tokenizer.getNext();
            sValue = tokenizer.getNext();
            try
            {
                iCurrentStateId = int.Parse(tokenizer.getNext());
            }
            catch (Exception)
            {
            }
            try
            {
                cmd = sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                strQry = "SELECT ID FROM tblDefaults WHERE ID = " + iId;
                cmd.CommandText = strQry;
                Object ret = cmd.ExecuteScalar();
                // Any row with this ID stops the insert and returns 0, so add never overwrites;
                // existing rows are changed through update.
                if (ret != null)
                {
                    return 0;
                }
            }
            finally
            {
                cmd.Dispose();
            }
            cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            strQry = " INSERT INTO tblDefaults ( ";
            strQry2 = ") VALUES( ";
            try
            {
                if (iId != Int32.MinValue)
                {
                    strQry += " ID,";
                    strQry2 += " ? ,";
                    cmd.Parameters.Add(new SqlCommonParameter("@Id", SqlDbType.Int)).Value = iId;
                    nFieldCount++;
                }
                // Null or empty Name and Value are skipped rather than written as empty text.
                if (sName != null && sName.Length != 0)
                {
                    strQry += " Name,";
                    strQry2 += " ? ,";
                    cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = sName;

                    nFieldCount++;
                }
                if (sValue != null && sValue.Length != 0)
                {
                    strQry += " Value,";
                    strQry2 += " ? ,";
                    cmd.Parameters.Add(new SqlCommonParameter("@Value", SqlDbType.NVarChar)).Value = sValue;
                    nFieldCount++;
                }
                if (iCurrentStateId != Int32.MinValue)
                {
                    strQry += " Passive,";
                    strQry2 += " ? ,";
                    cmd.Parameters.Add(new SqlCommonParameter("@CurrentStateId", SqlDbType.Int)).Value = iCurrentStateId;
                    nFieldCount++;
                }
                // Both strings lose their trailing comma; for '5^A^B^0' the result is roughly
                // INSERT INTO tblDefaults ( ID, Name, Value, Passive) VALUES( ?, ?, ?, ?).
                strQry = strQry.Substring(0, strQry.Length - 1);
                strQry2 = strQry2.Substring(0, strQry2.Length - 1);
                strQry2 += ")";
                strQry += strQry2;
                // The zero-field check comes after the text is built, so nothing executes and 0 is
                // returned.
                if (nFieldCount == 0)
                {
                    return 0;
                }
                cmd.CommandText = strQry;

                cmd.ExecuteNonQuery();
            }
            finally
            {
                cmd.Dispose();
            }
            try
            {
                cmd = sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The return value is the largest ID in the table after the insert, not a value
                // read from the inserted row.
                strQry = "SELECT MAX(ID) AS MID FROM tblDefaults";
                cmd.CommandText = strQry;
                Object ret = cmd.ExecuteScalar();
                if (ret != null)
                {
                    return int.Parse(ret.ToString());
                }
                return 0;
            }
            finally
            {
                cmd.Dispose();
            }

        }

        public int delete(String parseString)
        {
            SqlCommonCommand cmd = null;

            try
            {
                cmd = sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                StrTokenizer tokenizer = new StrTokenizer(parseString, new char[] { '^' });
                // Only the first token is used; if it does not parse as an integer, int.Parse
                // throws out of the method.
                int Id = int.Parse(tokenizer.getNext());
                strQry = " DELETE FROM tblDefaults WHERE ID = " + Id + "";
                cmd.CommandText = strQry;
                cmd.ExecuteNonQuery();
                return 0;
            }
            finally
            {
                cmd.Dispose();
            }
        }

        public int update(String parseString)
        {
            SqlCommonCommand cmd = null;
            int iId = Int32.MinValue;
            String sName = null;
            String sValue = null;
            int iCurrentStateId = Int32.MinValue;
            int nFieldCount = 0;
            StrTokenizer tokenizer = new StrTokenizer(parseString, new char[] { '^' });
            try
            {
                iId = int.Parse(tokenizer.getNext());
            }
            catch (Exception)
            {
            }
            sName = tokenizer.getNext();
            sValue = tokenizer.getNext();
            try
            {
                iCurrentStateId = int.Parse(tokenizer.getNext());
            }
            catch (Exception)
            {
            }
            cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // Unlike add, the ID is never written in SET; it only selects the row through the
            // concatenated WHERE clause.
            strQry = " UPDATE tblDefaults SET ";
            try
            {
                if (sName != null && sName.Length != 0)
                {
                    strQry += " Name = ?,";

                    cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = sName;
                    nFieldCount++;
                }
                if (sValue != null && sValue.Length != 0)
                {
                    strQry += " Value = ?,";

                    cmd.Parameters.Add(new SqlCommonParameter("@Value", SqlDbType.NVarChar)).Value = sValue;
                    nFieldCount++;
                }
                if (iCurrentStateId != Int32.MinValue)
                {
                    strQry += " Passive = ?,";
                    cmd.Parameters.Add(new SqlCommonParameter("@CurrentStateId", SqlDbType.Int)).Value = iCurrentStateId;
                    nFieldCount++;
                }
                strQry = strQry.Substring(0, strQry.Length - 1); //strip last comma
                strQry += " WHERE ID = " + iId + "";
                // Returns 1 when no field is set and 0 after the update runs, whether or not a row
                // matched.
                if (nFieldCount == 0)
                {
                    return 1;
                }
                cmd.CommandText = strQry;

                cmd.ExecuteNonQuery();
                return 0;
            }
            finally
            {
                cmd.Dispose();
            }
        }
    }
}
