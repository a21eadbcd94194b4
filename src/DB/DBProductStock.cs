/*
 * Applies a stock record to a product. update reads an ID, a stock alert level and a firm stock
 * amount from a ^-separated string. It writes whichever of the last two parsed into tblProduct,
 * then copies the stock alert to the tblCustomerGroupProduct rows for that product. The
 * constructor keeps the given connection, or opens a fresh one from Settings.ConnectionString when
 * it is closed, and add simply calls update.
 */
using System;
using System.Resources;
using System.Data.SqlClient;                                                                 using bravaNia.SqlCommon;         using bravaNia.Utils;

namespace bravaNia.DB
{
    public class DBProductStock
    {
        private SqlCommonConnection sqlConnection = null;

        string strQry = "";

        public DBProductStock (SqlCommonConnection sqlConnection)
        {
            this.sqlConnection = sqlConnection;

            if (sqlConnection.State == System.Data.ConnectionState.Closed)
            {
                try 
                {
                    this.sqlConnection = new SqlCommonConnection(Settings.ConnectionString); this.sqlConnection.Open();

                } 
                catch(System.Exception ex) 
                {
                    throw new Exception(ex.ToString());
                } 
                finally 
                {
                    // Here sqlConnection names the constructor parameter, not the field, so the
                    // passed-in connection is the one closed. The newly opened connection stays in
                    // the field. A failure either way is rethrown as a new Exception carrying the
                    // original text.
                    if(sqlConnection!=null) 
                    {
                        try 
                        {
                            sqlConnection.Close();
                        } 
                        catch(System.Exception conEx) 
                        {
                            throw new Exception(conEx.ToString());
                        }
                    }
                }
            }
        }

        public int add(string parseString)
        {
            return this.update(parseString);
        }

        public int delete(string parseString)
        {
            return 0;
        }

        public int update(string parseString)
        {
            SqlCommonCommand cmd = null;

            int iID = int.MinValue;
            int iStockAlert = int.MinValue;
            float fFirmStock = float.MinValue;
            int iParams = 0;

            // Each token is parsed in its own try, so a missing or malformed one leaves its
            // variable at MinValue and is skipped below. Example: 12^5^3.7 gives ID 12, stock
            // alert 5 and firm stock 3.7.
            StrTokenizer parser = new StrTokenizer(parseString, new char[] {'^'});

            try
            {
                iID = int.Parse(parser.getNext());
            }
            catch(Exception) {}

            try
            {
                iStockAlert = int.Parse(parser.getNext());
            }
            catch(Exception) {}
             
            try
            {
                fFirmStock = Common.ParseFloat(parser.getNext());
            }
            catch(Exception) {}

            cmd = sqlConnection.CreateCommand();
            cmd.CommandType = System.Data.CommandType.Text;
            
            strQry = " UPDATE tblProduct SET ";

            try
            {
                if (iStockAlert != int.MinValue)
                {
                    strQry += " StockAlert = ?,";
                    cmd.Parameters.Add(new SqlCommonParameter("@StockAlert", System.Data.SqlDbType.Int)).Value = iStockAlert;
                    iParams++;
                }

                if (fFirmStock != float.MinValue)
                {
                    strQry += " FirmStock = ?,";
                    // The float is cast to int, which drops the fraction toward zero, so 3.7 is
                    // stored as 3.
                    cmd.Parameters.Add(new SqlCommonParameter("@FirmStock", System.Data.SqlDbType.Int)).Value = (int)fFirmStock;
                    iParams++;
                }

                // With both fields present and ID 12, this yields UPDATE tblProduct SET
                // StockAlert = ?, FirmStock = ? WHERE ID = 12. If the ID token did not parse,
                // int.MinValue is written into the WHERE clause.
                strQry = strQry.Substring(0, strQry.Length - 1); // Take away last comma (,)
                strQry += " WHERE ID = " + iID;
             
                // When neither field was supplied, this returns 1 without running anything; the
                // finally block still disposes the command.
                if (iParams == 0) return 1;

                cmd.CommandText = strQry;
                cmd.ExecuteNonQuery();
            }
            finally
            {
                cmd.Dispose();
            }

            // Also update tblcustomerGroupProduct if iStockAlert is not int.MinValue
            if (iStockAlert != int.MinValue)
            {
                // This runs only when a stock alert was parsed, and it sets that alert on every
                // tblCustomerGroupProduct row with that ProductID. strQry is reused for this
                // second statement.
                try
                {
                    cmd = sqlConnection.CreateCommand();
                    cmd.CommandType = System.Data.CommandType.Text;
                    
                    strQry = " UPDATE tblCustomerGroupProduct SET StockAlert = ?";
                    cmd.Parameters.Add(new SqlCommonParameter("@StockAlert", System.Data.SqlDbType.Int)).Value = iStockAlert;

                    strQry += " WHERE ProductID = " + iID;
                    cmd.CommandText = strQry;
                    cmd.ExecuteNonQuery();
                    return 0;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            // Both the path with the extra tblCustomerGroupProduct update and the path without it
            // end by returning 0.
            return 0;
        }
    }
}
