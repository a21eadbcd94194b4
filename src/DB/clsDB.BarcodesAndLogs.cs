/*
 * Data-access helpers of the partial clsDB class, all run over the shared sqlConnection: lookups
 * for payment terms, salesmen, barcodes and customer product info, a bulk copy of a DataTable into
 * a new database table, and checks for whether a document number is already in use. The date log
 * and the daily operations log are written by save methods and read back as the latest row by
 * maximum ID. The array that GetTheLatestDayOpenDateValue or GetTheLatestDayCloseDateValue returns
 * is the input ConvertCryptDateToDateTime expects. The operator stock transfer methods insert a
 * connection row, return its ID and later update that row, and the unsynchronized order queries
 * feed order headers and then their details.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using bravaNia.src.Utils;

using bravaNia.Utils;


#region New Sql Interface
using bravaNia.SqlCommon;
#endregion

namespace bravaNia.DB
{
    public partial class clsDB
    {
        /// <summary>
        /// Normalizes a comma-separated ID list by parsing each piece as an invariant-culture int
        /// and joining the pieces again, so " 5, 9" becomes "5,9". Null or empty input is returned
        /// unchanged, and a piece that is not an integer throws FormatException.
        /// </summary>
        private static string ToIntegerList(string values)
        {
            if (string.IsNullOrEmpty(values))
            {
                return values;
            }
            string[] parts = values.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = int.Parse(parts[i].Trim(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }
            return string.Join(",", parts);
        }

        /// <summary>
        /// Returns the Name of the tblPayterms row with the given ID, or an empty string when no
        /// row matches or Name is NULL.
        /// </summary>
        public string getPaymentType(int id)
        {
            string paymentType=string.Empty;
            SqlCommonDataReader resultSet = null;
            SqlCommonCommand mysql = sqlConnection.CreateCommand();
            mysql.CommandType = CommandType.Text;
            mysql.CommandText = "select Name from tblPayterms Where ID = "+id;
            resultSet = mysql.ExecuteReader();
            // If several rows share the ID, the loop keeps the Name of the last row read.
            while (resultSet.Read())
            {
                if (!resultSet.IsDBNull(0))
                {
                    paymentType = resultSet.GetString(0).ToString();
                }
            }
            resultSet.Close();
            mysql.Dispose();

            return paymentType;
        }

        /// <summary>
        /// Returns the UserName from the first row that ExecuteScalar yields for salesmen with
        /// Active='1', or "" when NotNull rejects the result or its text is empty.
        /// </summary>
        public string getSalesManUsername()
        {
            SqlCommonCommand cmd2 = sqlConnection.CreateCommand();
            cmd2.CommandType = CommandType.Text;
            cmd2.CommandText = "SELECT UserName FROM tblSalesMan WHERE Active='1';";  
            object result=cmd2.ExecuteScalar();
            if (NotNull(result)&& !string.IsNullOrEmpty(result.ToString()))
            {
                return result.ToString();
            }
            else
            {
                return "";
            }            
        }

        /// <summary>
        /// Treats the table as empty when MAX(ID) is not accepted by NotNull (MAX over no rows
        /// gives NULL) or when the largest ID is below 1.
        /// </summary>
        public bool IsEmptyVanStockTransactionTable()
        {
            SqlCommonCommand cmd2 = sqlConnection.CreateCommand();
            cmd2.CommandType = CommandType.Text;
            cmd2.CommandText = "SELECT MAX(ID) FROM tblVanStockTransaction;";
            int MaxId = 0;

            object result = cmd2.ExecuteScalar();
            if (NotNull(result))
            {
                MaxId = int.Parse(result.ToString());
            }

            return MaxId < 1 ? true : false;
        }

        /// <summary>
        /// Recreates a database table shaped like the given DataTable and copies every row into it
        /// with one INSERT per row. The table name and column names are used exactly as they are
        /// set on the DataTable.
        /// </summary>
        public void SaveDataTable(DataTable Table)
        {
            #region Drop Table

            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandText = "DROP TABLE " + Table.TableName;
            // Any error from the DROP, such as the table not existing yet, is swallowed so the
            // CREATE that follows can still run.
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { }

            #endregion

            #region Create Table

            StringBuilder Query = new StringBuilder(1000);
            Query.Append("CREATE TABLE ");
            Query.Append(Table.TableName);
            Query.Append(" ( ");
            bool first = true;
            // Maps Int32 to INT, String to NVARCHAR(255), Double and Single to FLOAT and DateTime
            // to DATETIME. A column of any other type gets its name with no SQL type after it.
            foreach (DataColumn column in Table.Columns)
            {
                if (!first) Query.Append(",");
                first = false;
                Query.Append(column.ColumnName);
                Query.Append(" ");
                if (column.DataType.ToString().Equals("System.Int32"))
                    Query.Append("INT");
                else if (column.DataType.ToString().Equals("System.String"))
                {
                    Query.Append("NVARCHAR(");
                    Query.Append("255");
                    Query.Append(")");
                }
                else if (column.DataType.ToString().Equals("System.Double"))
                    Query.Append("FLOAT");
                else if (column.DataType.ToString().Equals("System.Single"))
                    Query.Append("FLOAT");
                else if (column.DataType.ToString().Equals("System.DateTime"))
                    Query.Append("DATETIME");
            }
            Query.Append(" ) ");

            cmd.CommandText = Query.ToString();
            cmd.ExecuteNonQuery();

            #endregion

            #region Insert Rows

            // Values are listed positionally, so the column order of the DataTable must match the
            // order used in the CREATE TABLE above.
            foreach (DataRow row in Table.Rows)
            {
                System.GC.Collect();

                Query.Remove(0, Query.Length);
                Query.Append("INSERT INTO ");
                Query.Append(Table.TableName);
                Query.Append(" VALUES (");
                first = true;
                for (int i = 0; i < Table.Columns.Count; i++)
                {
                    if (!first) Query.Append(",");
                    first = false;
                    if (row[i] != DBNull.Value)
                    {
                        Query.Append("'");
                        // Every non-null value is quoted and its single quotes are doubled. For
                        // non-string columns, commas are also turned into dots, so a double
                        // written as "3,5" under a comma-decimal culture is sent as '3.5'.
                        Query.Append(Table.Columns[i].DataType == typeof(string) ? row[i].ToString().Replace("'","''") : row[i].ToString().Replace("'","''").Replace(",","."));
                        Query.Append("'");
                    }
                    else
                    {
                        Query.Append("NULL");
                    }
                }
                Query.Append(")");

                cmd.CommandText = Query.ToString();
                cmd.ExecuteNonQuery();

                System.GC.Collect();
            }

            #endregion

            Query = null;

            System.GC.Collect();
        }

        /// <summary>
        /// Looks up the product and unit index for a barcode with a parameterized LIKE, so wildcard
        /// characters in Barcode act as patterns. Returns true when a row is found and leaves both
        /// outputs at 0 when no row is found, a column is NULL or the query fails.
        /// </summary>
        public bool getProductUnitindexBarcode(string Barcode, out int ProductId, out int UnitIndex)
        {
            bool returnValue = false;
            ProductId = 0;
            UnitIndex = 0;
            SqlCommonDataReader resultSet = null;
            SqlCommonCommand mysql = sqlConnection.CreateCommand();
            try
            {
                mysql.CommandType = CommandType.Text;
                mysql.CommandText = "SELECT ProductId, UnitIndex FROM tblProductUnitindexBarcode WHERE Barcode LIKE ?";
                mysql.Parameters.Add(new SqlCommonParameter("@Barcode", SqlDbType.NVarChar)).Value = Barcode;
                resultSet = mysql.ExecuteReader();
                // Only the first matching row is read. Any later matches are ignored.
                if (resultSet.Read())
                {
                    if (!resultSet.IsDBNull(0))
                    {
                        ProductId = resultSet.GetInt32(0);
                    }
                    if (!resultSet.IsDBNull(1))
                    {
                        UnitIndex = resultSet.GetInt32(1);
                    }
                    returnValue = true;
                }
            }
            catch
            {
            }
            finally
            {
                if (resultSet != null)
                {
                    resultSet.Close();
                }
                mysql.Dispose();
            }
            return returnValue;
        }

        /// <summary>
        /// Collects the product IDs whose barcode rows match Barcode after spaces are removed,
        /// comparing against both the stored barcode and the stored barcode with spaces and tabs
        /// stripped. ProductIds stays null when nothing is collected.
        /// </summary>
        public bool getProductWithBarcode(string Barcode, out int[] ProductIds, bool FixedUnit, string AllovedSalesUnitIndexes)
        {
            bool returnValue = false;
            ProductIds = null;
            System.Collections.Generic.List<int> productIdList = new System.Collections.Generic.List<int>();
            SqlCommonDataReader resultSet = null;
            SqlCommonCommand mysql = sqlConnection.CreateCommand();
            try
            {
                mysql.CommandType = CommandType.Text;
                mysql.CommandText = "SELECT DISTINCT B.PRODUCTID, B.UNITINDEX, P.ALLOWEDSALESUNITS " +
                "FROM TBLPRODUCT AS P INNER JOIN TBLPRODUCTUNITINDEXBARCODE AS B ON B.PRODUCTID = P.ID " +
                "WHERE B.PASSIVE = -1 " +
                "AND (B.BARCODE = '" + EscapeSqlText(Barcode.Replace(" ", "")) + "' OR REPLACE(REPLACE(B.BARCODE,' ', ''),NCHAR(9),'') = '" + EscapeSqlText(Barcode.Replace(" ", "")) + "'";
                // When the cleaned barcode starts with "0", the same two comparisons are added for
                // the barcode without that leading zero, so "0123" also matches a stored "123". An
                // empty or all-space barcode makes this index throw, the catch absorbs it, and the
                // method returns false.
                if (Barcode.Replace(" ", "")[0].ToString() == "0")
                {
                    mysql.CommandText += " OR B.BARCODE = '" + EscapeSqlText(Barcode.Replace(" ", "").Remove(0, 1)) + "'  OR REPLACE(REPLACE(B.BARCODE,' ', ''),NCHAR(9),'') = '" + EscapeSqlText(Barcode.Replace(" ", "").Remove(0, 1)) + "'";
                }
                mysql.CommandText += ")";
                string[] salesUnitIndexArray = AllovedSalesUnitIndexes.Split(',');
                // For "1,2" this adds " AND ((P.ALLOWEDSALESUNITS IS NULL AND (B.UNITINDEX = 1) OR
                // (B.UNITINDEX = 2)) OR (P.ALLOWEDSALESUNITS IS NOT NULL))". Each index is parsed
                // as an int first, so a non-numeric entry throws and the method returns false.
                if (FixedUnit)
                {
                    mysql.CommandText += " AND (";
                    for (int i = 0; i < salesUnitIndexArray.Length; i++)
                    {
                        if (i == 0)
                        {
                            mysql.CommandText += "(P.ALLOWEDSALESUNITS IS NULL AND ";
                        }
                        mysql.CommandText += "(B.UNITINDEX = " + int.Parse(salesUnitIndexArray[i].Trim(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ")";
                        if (i < salesUnitIndexArray.Length - 1)
                        {
                            mysql.CommandText += " OR ";
                        }
                        if (i + 1 == salesUnitIndexArray.Length)
                        {
                            mysql.CommandText += ") OR ";
                        }
                    }
                    mysql.CommandText += "(P.ALLOWEDSALESUNITS IS NOT NULL))";
                }
                resultSet = mysql.ExecuteReader();
                while (resultSet.Read())
                {
                    // A product with no ALLOWEDSALESUNITS text is always accepted. Otherwise the
                    // unit index is searched as a substring of that text, so unit 1 matches "1,3"
                    // and any other text that contains the digit 1.
                    if (resultSet.IsDBNull(2))
                    {
                        if (!resultSet.IsDBNull(0))
                        {
                            productIdList.Add((int)resultSet.GetInt32(0));
                        }
                    }
                    else
                    {
                        string allowedSalesUnits = resultSet.GetString(2);
                        int unitIndex = resultSet.GetInt32(1);
                        if (allowedSalesUnits.IndexOf((unitIndex).ToString()) >= 0)
                        {
                            if (!resultSet.IsDBNull(0))
                            {
                                productIdList.Add((int)resultSet.GetInt32(0));
                            }
                        }
                    }
                    // The flag turns true for every row read, including rows the unit check
                    // skipped, so true can come back with ProductIds still null.
                    returnValue = true;
                }
            }
            catch
            {
            }
            finally
            {
                if (resultSet != null)
                {
                    resultSet.Close();
                }
                mysql.Dispose();
            }
            if (productIdList.Count > 0)
            {
                ProductIds = productIdList.ToArray();
            }
            return returnValue;
        }

        /// <summary>
        /// Reads a salesman by ID with SELECT *, which depends on the table's first five columns
        /// being ID, UserName, Password, Name and Surname in that order. When no row matches, a
        /// freshly constructed clsSalesMan is returned.
        /// </summary>
        public bravaNia.DTO.clsSalesMan getSalesMan(int SalesmanID)
        {
            bravaNia.DTO.clsSalesMan SM = new bravaNia.DTO.clsSalesMan();
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "Select * FROM tblSalesMan Where ID = "+SalesmanID;
            SqlCommonDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                // ID is read without a NULL check, so this column must hold a value.
                SM.ID = reader.GetInt32(0);
                if (!reader.IsDBNull(1))
                {
                    SM.UserName = reader.GetString(1);
                }
                if (!reader.IsDBNull(2))
                {
                    SM.Password = reader.GetString(2);
                }
                if (!reader.IsDBNull(3))
                {
                    SM.Name = reader.GetString(3);
                }
                if (!reader.IsDBNull(4))
                {
                    SM.Surname = reader.GetString(4);
                }
            }
            reader.Close();
            cmd.Dispose();
            return SM;
        }

        /// <summary>
        /// Returns the customer's product info rows whose Passive column equals -1, including the
        /// colour, calculation date and display order columns.
        /// </summary>
        public DataTable getCustomerProdcutInfo(int customerId)
        {
            return getDataTable("Select tblCustomerProductInfo.Id,tblCustomerProductInfo.ProductId, tblCustomerProductInfo.CustomerId,tblCustomerProductInfo.FontColor,tblCustomerProductInfo.RowColor,tblCustomerProductInfo.CalculationDate,tblCustomerProductInfo.DisplayOrder " +
                "from tblCustomerProductInfo " +
                "where tblCustomerProductInfo.CustomerId = " + customerId + " and tblCustomerProductInfo.Passive = -1");
        }

        /// <summary>
        /// The filter text is appended after " and " exactly as given, so it must be a non-empty
        /// SQL condition on tblCustomerProductInfo columns.
        /// </summary>
        public DataTable getCustomerProdcutInfo(int customerId,string filter)
        {
            string sql = "Select Id, ProductId, CustomerId, DisplayOrder " +
                "from tblCustomerProductInfo " +
                "where CustomerId = " + customerId + " and Passive = -1";
            sql = sql + " and " + filter;            

            return getDataTable(sql);
        }



        /// <summary>
        /// Joins each sales target with its type and its per-salesman realized and target values,
        /// keeping only rows where both tblSalesTarget and tblSalesTargetSalesman have Passive
        /// equal to -1.
        /// </summary>
        public DataTable GetSalesTargetReport()
        {
            return getDataTable("select tblSalesTarget.Name,tblSalesTargetType.Name as Type ,tblSalesTargetSalesman.Realized,tblSalesTargetSalesman.Target,tblSalesTargetType.DefaultFormatString,tblSalesTarget.FormatString, tblSalesTargetSalesman.CalculationDate\r\n" +
            "            from tblSalesTarget,tblSalesTargetType,tblSalesTargetSalesman\r\n" +
            "            where tblSalesTargetType.Id = tblSalesTarget.SalesTargetTypeId\r\n" +
            "\t            and \r\n" +
            "\t            tblSalesTarget.Id = tblSalesTargetSalesman.SalesTargetId \r\n" +
            "\t            and \r\n" +
            "\t\t        tblSalesTarget.SalesTargetTypeId= tblSalesTargetType.Id\r\n" +

            "                and (tblSalesTarget.Passive = -1 and tblSalesTargetSalesman.Passive = -1)");
        }

        /// <summary>
        /// Fills a clsSalesMan from the first row with Active = 1, naming its columns explicitly
        /// and also reading CompanyID. When there is no such row, an empty instance is returned.
        /// </summary>
        public bravaNia.DTO.clsSalesMan getActiveSalesMan() 
        {
            bravaNia.DTO.clsSalesMan SM = new bravaNia.DTO.clsSalesMan();
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "Select ID, UserName, Password, Name, Surname, CompanyID FROM tblSalesMan Where Active = 1";
            SqlCommonDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                SM.ID = reader.GetInt32(0);
                if (!reader.IsDBNull(1))
                {
                    SM.UserName = reader.GetString(1);
                }
                if (!reader.IsDBNull(2))
                {
                    SM.Password = reader.GetString(2);
                }
                if (!reader.IsDBNull(3))
                {
                    SM.Name = reader.GetString(3);
                }
                if (!reader.IsDBNull(4))
                {
                    SM.Surname = reader.GetString(4);
                }
                if (!reader.IsDBNull(5))
                {
                    SM.CompanyID = reader.GetInt32(5);
                }
            }
            reader.Close();
            cmd.Dispose();
            return SM;
        }
        
        /// <summary>
        /// Returns true when at least one contact of the customer has a non-NULL SigningPhone. An
        /// empty string counts as present, because only NULL is checked.
        /// </summary>
        public bool hasSigningPhone(int customerId)
        {
            bool sign = false;
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandText = "Select ID, Name, SigningPhone FROM tblCustomerContact WHERE CustomerId = ?;";
            cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", SqlDbType.Int)).Value = customerId;
            SqlCommonDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                if (!reader.IsDBNull(2))
                {
                    sign = true;
                }
            }
            reader.Close();
            cmd.Dispose();
            return sign;
        }

        /// <summary>
        /// Stores three port values in the tblSalesManPermissions rows with IDs 47, 48 and 190,
        /// then mirrors them into Settings.PermissionsTable under the same keys.
        /// </summary>
        public void updatePorts(string invoicePort, string paymentPort, string dispatchPort)
        {
            string InvoiceSql = "UPDATE tblSalesManPermissions SET  Value= '" + EscapeSqlText(invoicePort) + "' WHERE ID = 47";
            string PaymentSql = "UPDATE tblSalesManPermissions SET  Value= '" + EscapeSqlText(paymentPort) + "' WHERE ID = 48";
            string DispatchSql = "UPDATE tblSalesManPermissions SET  Value= '" + EscapeSqlText(dispatchPort) + "' WHERE ID = 190";
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            // The updates run one after another without a transaction, so a failure on a later
            // statement leaves the earlier rows already changed.
            cmd.CommandText = InvoiceSql;
            cmd.ExecuteNonQuery();
            cmd.CommandText = PaymentSql;
            cmd.ExecuteNonQuery();
            cmd.CommandText = DispatchSql;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            // The in-memory copy is updated only after all three database writes succeed, and an
            // error while setting it is ignored.
            try
            {
                Settings.PermissionsTable[47] = invoicePort;
                Settings.PermissionsTable[48] = paymentPort;
                Settings.PermissionsTable[190] = dispatchPort;
            }
            catch {}
        }
        
        /// <summary>
        /// Date Changed Log DBye yazar
        /// </summary>
        public bool SaveDateLog(int salesmanid, DateTime olddatevalue, DateTime newdatevalue, int selectedgmtindex)
        {
            // Any exception from building or executing the insert is turned into a false return.
            try
            {
                SqlCommonCommand insertCmd = sqlConnection.CreateCommand();
                insertCmd.CommandText = "INSERT INTO tblDateLog(SalesmanId,OldDateValue,NewDateValue,SelectedGMTIndex) VALUES(@VAL1,@VAL2,@VAL3,@VAL4);";
                SqlCommonParameter parameter;
                parameter = new SqlCommonParameter("@VAL1", SqlDbType.Int); parameter.Value = salesmanid;
                insertCmd.Parameters.Add(parameter);
                parameter = new SqlCommonParameter("@VAL2", SqlDbType.DateTime); parameter.Value = olddatevalue;
                insertCmd.Parameters.Add(parameter);
                parameter = new SqlCommonParameter("@VAL3", SqlDbType.DateTime); parameter.Value = newdatevalue;
                insertCmd.Parameters.Add(parameter);
                parameter = new SqlCommonParameter("@VAL4", SqlDbType.Int); parameter.Value = selectedgmtindex;
                insertCmd.Parameters.Add(parameter);
                insertCmd.ExecuteNonQuery();
                insertCmd.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Datedaki en son SelectedGMTIndex bilgiyi döndürür.
        /// </summary>
        public int GetSelectedGMTIndex()
        {
            // The latest log row is the one with the largest ID. An empty log gives 0, while a
            // NULL value in that row gives an empty string, which Convert.ToInt32 rejects with an
            // exception.
            DataTable temp = getDataTable("SELECT SelectedGMTIndex FROM tblDateLog WHERE ID IN (SELECT MAX(ID) FROM tblDateLog)");
            if (temp == null || temp.Rows == null || temp.Rows.Count == 0)
            {
                return 0;
            }
            int selectedgmtindex = Convert.ToInt32(temp.Rows[0][0].ToString());
            return selectedgmtindex;
        }

        /// <summary>
        /// Datedaki en son NewDate bilgiyi döndürür.
        /// </summary>
        public DateTime GetMaxDateNewValue()
        {
            // Returns 2000-01-01 when the log has no rows; the other readers in this class use the
            // same date as their fallback value. The stored value goes through ToString and
            // Convert.ToDateTime, so both use the current culture.
            DataTable temp = getDataTable("SELECT NewDateValue FROM tblDateLog WHERE ID IN (SELECT MAX(ID) FROM tblDateLog)");
            if (temp == null || temp.Rows == null || temp.Rows.Count == 0)
            {
                return new DateTime(2000, 1, 1);
            }
            DateTime maxDate = Convert.ToDateTime(temp.Rows[0][0].ToString());
            return maxDate;
        }

        /// <summary>
        /// tblDailyOperationsLog
        /// </summary>
        public bool SavetblDailyOperationsLog(int salesmanid, string DayOpenDateValue, string DayEndDateValue, string AdditionalEntropy, string AdditionalEntropy2, string AdditionalEntropy3, string AdditionalEntropy4, string InsertDate)
        {
            // The current culture name is written into both OpenDateCulture and CloseDateCulture,
            // so ConvertCryptDateToDateTime can later parse the decrypted date text with the
            // culture that was in effect when it was saved.
            try
            {
                SqlCommonCommand insertCmd = sqlConnection.CreateCommand();
                insertCmd.CommandText = "INSERT INTO tblDailyOperationsLog(SalesmanId,DayOpenDateValue,DayEndDateValue,AdditionalEntropy,AdditionalEntropy2,AdditionalEntropy3,AdditionalEntropy4,InsertDate,OpenDateCulture,CloseDateCulture) VALUES(@VAL1,@VAL2,@VAL3,@VAL4,@VAL5,@VAL6,@VAL7,@VAL8,'" + CultureInfo.CurrentCulture.Name + "' ,'" + CultureInfo.CurrentCulture.Name + "' );";
                SqlCommonParameter parameter;
                parameter = new SqlCommonParameter("@VAL1", SqlDbType.Int); parameter.Value = salesmanid;
                insertCmd.Parameters.Add(parameter);
                parameter = new SqlCommonParameter("@VAL2", SqlDbType.NVarChar); parameter.Value = DayOpenDateValue;
                insertCmd.Parameters.Add(parameter);
                parameter = new SqlCommonParameter("@VAL3", SqlDbType.NVarChar); parameter.Value = DayEndDateValue;
                insertCmd.Parameters.Add(parameter);
                parameter = new SqlCommonParameter("@VAL4", SqlDbType.NVarChar); parameter.Value = AdditionalEntropy;
                insertCmd.Parameters.Add(parameter);
                parameter = new SqlCommonParameter("@VAL5", SqlDbType.NVarChar); parameter.Value = AdditionalEntropy2;
                insertCmd.Parameters.Add(parameter);
                parameter = new SqlCommonParameter("@VAL6", SqlDbType.NVarChar); parameter.Value = AdditionalEntropy3;
                insertCmd.Parameters.Add(parameter);
                parameter = new SqlCommonParameter("@VAL7", SqlDbType.NVarChar); parameter.Value = AdditionalEntropy4;
                insertCmd.Parameters.Add(parameter);
                parameter = new SqlCommonParameter("@VAL8", SqlDbType.NVarChar); parameter.Value = InsertDate;
                insertCmd.Parameters.Add(parameter);
                
                insertCmd.ExecuteNonQuery();
                insertCmd.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// tblDailyOperationsLogdaki en son DayOpenDateValue enkriptli bilgiyi içeren array döndürür.
        /// </summary>
        public string[] GetTheLatestDayOpenDateValue()
        {
            // Takes the newest row that has a non-empty DayOpenDateValue and returns {value,
            // AdditionalEntropy, AdditionalEntropy2, OpenDateCulture}, or null when there is no
            // such row. NULL columns come back as empty strings.
            DataTable temp = getDataTable("select DayOpenDateValue,AdditionalEntropy,AdditionalEntropy2,OpenDateCulture from tblDailyOperationsLog WHERE ID IN (SELECT MAX(ID) FROM tblDailyOperationsLog WHERE DayOpenDateValue IS NOT NULL AND DayOpenDateValue<>'')");
            if (temp == null || temp.Rows == null || temp.Rows.Count == 0)
            {
                return null;
            }
            return new string[] { temp.Rows[0][0].ToString(), temp.Rows[0][1].ToString(), temp.Rows[0][2].ToString(), temp.Rows[0][3].ToString() };
        }

        /// <summary>
        /// tblDailyOperationsLogdaki en son DayEndDateValue enkriptli bilgiyi içeren array döndürür.
        /// </summary>
        public string[] GetTheLatestDayCloseDateValue()
        {
            // Same as the open-date reader, but uses DayEndDateValue with AdditionalEntropy3,
            // AdditionalEntropy4 and CloseDateCulture.
            DataTable temp = getDataTable("select DayEndDateValue,AdditionalEntropy3,AdditionalEntropy4,CloseDateCulture from tblDailyOperationsLog WHERE ID IN (SELECT MAX(ID) FROM tblDailyOperationsLog WHERE DayEndDateValue Is NOT NULL AND DayEndDateValue<>'')");
            if (temp == null || temp.Rows == null || temp.Rows.Count == 0)
            {
                return null;
            }
            return new string[] { temp.Rows[0][0].ToString(), temp.Rows[0][1].ToString(), temp.Rows[0][2].ToString(), temp.Rows[0][3].ToString() };
        }

        /// <summary>
        /// string formatındaki enkriptli DayOpenDateValue ve DayEndDateValue değerini DateTime'a çevirir.
        /// </summary>
        public DateTime ConvertCryptDateToDateTime(string[] s)
        {
            // A null array, which is what the two latest-value readers return when no row exists,
            // maps straight to the 2000-01-01 fallback.
            if (s == null)
            {
                return new DateTime(2000, 1, 1);
            }
            // The entropy strings are turned into bytes with Encoding.Default, so the decrypt
            // depends on the machine's default code page.
            var encode = Encoding.Default;
            try
            {
                // Decrypted text containing "/" is not parsed and yields the fallback date.
                // Otherwise the text is decrypted a second time and parsed, with the current
                // culture when s[3] is "" and with the stored culture name otherwise.
                if (DataProtection.DecryptIt(s[0], encode.GetBytes(s[1]), encode.GetBytes(s[2])).IndexOf("/") > -1)
                {
                    return new DateTime(2000, 1, 1);
                }
                else
                {
                    if (s[3] == "")
                    {
                        return Convert.ToDateTime(DataProtection.DecryptIt(s[0], encode.GetBytes(s[1]), encode.GetBytes(s[2])));
                    }
                    else
                    {
                        return Convert.ToDateTime(DataProtection.DecryptIt(s[0], encode.GetBytes(s[1]), encode.GetBytes(s[2])), new CultureInfo(s[3].ToString()));
                    }
                }
            }
            catch
            {
                // MessageShowed gates the error box, so once it is set, later failures here return
                // the fallback date without showing the box again.
                if (MessageShowed == false)
                {
                    MessageBox.Show(Resource.Get("DailyOperationsLogProblem"));
                    MessageShowed = true;
                }
                return new DateTime(2000, 1, 1);
            }
        }
        /// <summary>
        /// Returns false when an existing document of the requested kind already uses the number,
        /// and true when none does. Unhandled document types also return false.
        /// </summary>
        public bool IsDocumentNumberUnique(DocumentTypes whichdocumenttype, string DocumentBeginNo, string DocumentEndNo, OrderType whichordertype)
        {
            if (whichdocumenttype == DocumentTypes.Invoice)
            {
                string WhichInvoiceTypeId = "";
                DataTable pr;
                // The order type ID is looked up by name. For ColdSale it comes from tblOrderType
                // and for WholseSale from tblInvoiceType, and the named row must exist because
                // Rows[0] is read without a check.
                if (whichordertype == OrderType.ColdSale)
                {
                    pr = getDataTable("select ID from tblOrderType WHERE Name='Sipariş'");
                    WhichInvoiceTypeId = pr.Rows[0][0].ToString();
                }
                else if (whichordertype == OrderType.WholseSale)
                {
                    pr = getDataTable("select ID from tblInvoiceType WHERE Name='Toptan satış faturası'");
                    WhichInvoiceTypeId = pr.Rows[0][0].ToString();
                }

                // An invoice number counts as used when an order reached through
                // tblVisit.OrderListId has that type and matches on either the begin or the end
                // number, with Cancel and PASSIVE both equal to -1.
                DataTable dt = getDataTable("SELECT tblOrderList.ID " +
"FROM tblOrderList,tblVisit WHERE tblOrderList.Id=tblVisit.OrderListId " +
"AND OrderTypeId=" + WhichInvoiceTypeId + "  AND (DocumentBeginNo='" + EscapeSqlText(DocumentBeginNo) + "' OR DocumentEndNo='" + EscapeSqlText(DocumentEndNo) + "') " +
"AND tblOrderList.Cancel=-1  AND tblOrderList.PASSIVE=-1 ;");

                if (dt.Rows.Count > 0)
                {
                    return false;
                }
                return true;
            }
            else if (whichdocumenttype == DocumentTypes.BackOrder)
            {
                string WhichInvoiceTypeId = "";
                string WhichInvoiceTypeId2 = ""; //toptan satış hasarlı iade faturası //
                DataTable pr;
                // Return documents check two order types at once, each looked up by name, and both
                // IDs go into the IN list below.
                if (whichordertype == OrderType.ColdSale)
                {
                    pr = getDataTable("select ID from tblOrderType WHERE Name='İade Sipariş'");
                    WhichInvoiceTypeId = pr.Rows[0][0].ToString();
                    pr = getDataTable("select ID from tblOrderType WHERE Name='Toptan Satış Hasarlı İade Sipariş'");
                    WhichInvoiceTypeId2 = pr.Rows[0][0].ToString();
                }
                else if (whichordertype == OrderType.WholseSale)
                {
                    pr = getDataTable("select ID from tblInvoiceType WHERE Name='Toptan satış iade faturası'");
                    WhichInvoiceTypeId = pr.Rows[0][0].ToString();
                    pr = getDataTable("select ID from tblInvoiceType WHERE Name='Toptan Satış Hasarlı İade Faturası'");
                    WhichInvoiceTypeId2 = pr.Rows[0][0].ToString();
                }
                
                // Return orders are reached through tblVisit.BOrderListId instead of OrderListId.
                DataTable dt = getDataTable("SELECT tblOrderList.ID " +

"FROM tblOrderList,tblVisit " +
"WHERE tblOrderList.Id=tblVisit.BOrderListId " +
"AND OrderTypeId IN ("+WhichInvoiceTypeId+","+WhichInvoiceTypeId2+")" +
"  AND (DocumentBeginNo='" + EscapeSqlText(DocumentBeginNo) + "' OR DocumentEndNo='" + EscapeSqlText(DocumentEndNo) + "') " + 
"  AND tblOrderList.Cancel=-1 AND tblOrderList.PASSIVE=-1;");

                if (dt.Rows.Count > 0)
                {
                    return false;
                }
                return true;
            }
            else if (whichdocumenttype == DocumentTypes.Dispatch)
            {
                // Dispatches are matched only for DispatchTypeId 7 and are linked through
                // tblVisit.DispatchListId.
                DataTable dt = getDataTable("SELECT tblDispatchList.ID " +
"FROM tblDispatchList,tblVisit WHERE tblDispatchList.Id=tblVisit.DispatchListId " +
"AND DispatchTypeId = 7" + " AND (DocumentBeginNo='" + EscapeSqlText(DocumentBeginNo) + "' OR DocumentEndNo='" + EscapeSqlText(DocumentEndNo) + "') " +
"  AND tblDispatchList.Cancel=-1 AND tblDispatchList.PASSIVE=-1;");

                if (dt.Rows.Count > 0)
                {
                    return false;
                }
                return true;
            }
            else if (whichdocumenttype == DocumentTypes.BackDispatch)
            {
                // Return dispatches are linked through tblVisit.BDispatchListId and accept the
                // listed set of dispatch type IDs.
                DataTable dt = getDataTable("SELECT tblDispatchList.ID " +

"FROM tblDispatchList,tblVisit WHERE tblDispatchList.Id=tblVisit.BDispatchListId " +
"AND DispatchTypeId IN (11,13,15,16,17) " +
"AND (DocumentBeginNo='" + EscapeSqlText(DocumentBeginNo) + "' OR DocumentEndNo='" + EscapeSqlText(DocumentEndNo) + "') " +
"  AND tblDispatchList.Cancel=-1 AND tblDispatchList.PASSIVE=-1;");

                if (dt.Rows.Count > 0)
                {
                    return false;
                }
                return true;
            }
            else if (whichdocumenttype == DocumentTypes.Payment)
            {
                // Payments and stock reports compare only DocumentBeginNo. DocumentEndNo is
                // ignored for these two kinds.
                DataTable dt = getDataTable("SELECT ID " + 
                    "FROM tblPaymentDetail WHERE " +
                    " DocumentBeginNo='" + EscapeSqlText(DocumentBeginNo) + "' AND PASSIVE=-1;");
                if (dt.Rows.Count > 0)
                {
                    return false;
                }
                return true;
            }
            else if (whichdocumenttype == DocumentTypes.StockReport)
            {
                DataTable dt = getDataTable("SELECT ID " + 
                    "FROM tblVanStock WHERE " +
                    " DocumentBeginNo='" + EscapeSqlText(DocumentBeginNo) + "' AND PASSIVE=-1;");
                if (dt.Rows.Count > 0)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        #region OperatorSendRecv

        /// <summary>
        /// Inserts a connection row with the terminal's Settings.Version, the given connection
        /// version and the start time, then returns the new row's ID.
        /// UpdateOperatorStockTransferConnection later uses that ID to complete the row.
        /// </summary>
        public int SaveOperatorStockTransferConnection(string MobileStockTransferConnectionVersion, DateTime TimeStamp)
        {
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandText = "INSERT INTO tblOperatorStockTransferConnection (MobileTerminalVersion, MobileTerminalConnectionVersion, StartTime) " +
            "VALUES('" + Settings.Version + "', '" + EscapeSqlText(MobileStockTransferConnectionVersion) + "', '" + TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + "')";
            cmd.ExecuteScalar();
            // The new ID is taken as MAX(ID), which is only the inserted row's ID if no other
            // insert into this table happens between the two statements.
            cmd.CommandText = "SELECT MAX(ID) FROM tblOperatorStockTransferConnection";
            int ConnectionId = int.Parse(cmd.ExecuteScalar().ToString());
            cmd.Dispose();
            return ConnectionId;
        }

        /// <summary>
        /// Completes the row created by SaveOperatorStockTransferConnection, filling in the
        /// operator details, the data amounts, the result and the finish time, matched by
        /// ConnectionId.
        /// </summary>
        public void UpdateOperatorStockTransferConnection(int ConnectionId, int OperatorId, string OperatorVersion, string OperatorConnectionVersion, int SendDataAmount, int ReceivedDataAmount, int Result, DateTime FinishTime)
        {
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandText = "UPDATE tblOperatorStockTransferConnection " +
            "SET OperatorId = " + OperatorId + ", OperatorVersion = '" + EscapeSqlText(OperatorVersion) + "', OperatorConnectionVersion = '" + EscapeSqlText(OperatorConnectionVersion) + "', " +
            "SendDataAmount = " + SendDataAmount + ", ReceivedDataAmount = " + ReceivedDataAmount + ", Result = " + Result + ", " +
            "FinishTime = '" + FinishTime.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' WHERE ID = " + ConnectionId;
            cmd.ExecuteScalar();
            cmd.Dispose();
        }

        /// <summary>
        /// Returns order headers with LocalServerTransferState above 1 and ReturnSentWait equal to
        /// 0, oldest OrderDate first, as a table named "OrderList". Their Id values are the list
        /// that GetUnSynchronizedOrderInvoiceDetailTable takes.
        /// </summary>
        public DataTable GetUnSynchronizedOrderInvoiceTable(Nullable<int> OrderState)
        {
            string sql = "SELECT OL.Id, OL.UniqueId, C.MainId AS CustomerMainId, OL.OrderDetailCount, " +
            "OL.BeginDocumentPrefix, OL.DocumentBeginNo, OL.DocumentEndNo, OL.BeginDocumentPostfix, " +
            "OL.OrderDate, OL.ShipDate, OL.PayTermID, OL.PayTermDiscountPer, OL.CurrencyId, OL.SelectedCampaignId AS SelectedCampaignMainId, " +
            "OL.Cancel, OL.CancelDate, OL.WarehouseType, OL.RCostBeforeDiscounts, OL.RCostAfterOverItemDiscounts, OL.RCostAfterOverAllDiscounts, OL.RVatAfterOverAllDiscounts, " +
            "OL.OrderNote, OL.OrderState, OL.OrderTypeId, OL.LocalServerTransferState, BILL_AD.MainID AS BillAddressMainId, SHIP_AD.MainID AS ShipAddressMainId " +
            "FROM tblOrderList AS OL INNER JOIN tblCustomer AS C ON OL.CustomerID = C.ID " +
            "INNER JOIN tblAddress AS BILL_AD ON C.BillAddressId = BILL_AD.ID INNER JOIN tblAddress AS SHIP_AD ON C.ShipAddressId = SHIP_AD.ID " +
            "WHERE OL.LocalServerTransferState > 1 AND OL.ReturnSentWait = 0 ";
            // A value of 2 selects OrderState 2 or -1, and 1 selects OrderState 1. Null or any
            // other value adds no state filter, because a null Nullable<int> compares unequal to
            // both.
            if (OrderState == 2)
            {
                sql += " AND (OL.OrderState = 2 OR OL.OrderState = -1)";
            }
            else if (OrderState == 1)
            {
                sql += " AND OL.OrderState = 1";
            }
            sql += " ORDER BY OL.OrderDate";
            SqlCommonDataAdapter sqlda = new SqlCommonDataAdapter(sql, sqlConnection);
            DataSet OrdersDataset = new DataSet();
            sqlda.Fill(OrdersDataset, "OrderList");
            DataTable OrdersDatatable = OrdersDataset.Tables["OrderList"];
            return OrdersDatatable;
        }

        /// <summary>
        /// Returns the detail lines of the given order IDs, each carrying its order's UniqueId so
        /// it can be matched to its header, ordered by detail ID in a table named "OrderDetail".
        /// </summary>
        public DataTable GetUnSynchronizedOrderInvoiceDetailTable(string UnSyncronizedDocumentIdListAsString)
        {
            string sql = "SELECT OL.UniqueId, OD.OrderDetailType, OD.ProductID, OD.UnitID, OD.SelectedUnit, OD.SelectedUnitName, OD.SelectedUnitX, OD.Amount, OD.VatPer, OD.RQuantity, OD.RPrice, " +
            "OD.RVatPer, OD.RCostBeforeDiscount, OD.ROveritemDiscount, OD.ROverallDiscount, OD.RCostAfterOverall, OD.RVatAfterOverall, OD.CampaignOveritemId, OD.CampaignOverallId, " +
            "OD.CampaignPromotionId, OD.PromotionFromProductId, OD.ProductionDate, OD.ExpirationDate " +
            "FROM tblOrderList AS OL INNER JOIN tblOrderDetails AS OD ON OL.Id IN (" + ToIntegerList(UnSyncronizedDocumentIdListAsString) + ") AND OL.ID = OD.OrderListID ORDER BY OD.ID";
            SqlCommonDataAdapter sqlda = new SqlCommonDataAdapter(sql, sqlConnection);
            DataSet OrderDetailDataset = new DataSet();
            sqlda.Fill(OrderDetailDataset, "OrderDetail");
            DataTable OrderDetailDatatable = OrderDetailDataset.Tables["OrderDetail"];
            return OrderDetailDatatable;
        }

        #endregion
    }
}
