/*
 * Reads and writes the local database through the shared sqlConnection. It fetches dispatch
 * headers and their detail rows for transfer, inserts and looks up printers, and reads customer,
 * salesman, payterm, campaign-conflict, in-store rule and survey settings. It also writes a
 * document's transfer state. Most lookups build SQL text, then either fill a DataTable through
 * SqlCommonDataAdapter or getDataTable, or read one value through ExecuteScalar, which turns any
 * exception into null. GetUnSynchronizedDispatchDetailTable takes a comma-separated id list, such
 * as the Id column of GetUnSynchronizedDispatchTable's rows, and returns the detail rows tagged
 * with each header's UniqueId. The enums give the numeric codes for sale, action, warehouse,
 * document and order types.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlTypes;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
    public partial class clsDB
    {
        #region Fields

        /// <summary>
        /// Both flags are static, so every clsDB instance reads and changes the same value.
        /// </summary>
        public static bool hasMessage = false;
        public static bool settingsChanged = false;

        #endregion

        #region Methods

        #region Selection
        /// <summary>
        /// returns unsyncronized dispatch table
        /// </summary>
        /// <returns>returns unsyncronized dispatch table</returns>
        public DataTable GetUnSynchronizedDispatchTable()
        {
            // Selects dispatch headers whose LocalServerTransferState is above 1 and
            // ReturnSentWait is 0, oldest DispatchDate first. The inner join puts the customer's
            // MainId in place of the local CustomerId, and it drops any dispatch whose customer
            // row is missing.
            string sqlStatement = "SELECT DL.Id, DL.UniqueId, DL.DispatchTypeId, " +
                                  "       C.MainId AS CustomerMainId, " +
                                  "       DL.DispatchDetailCount, " +
                                  "       DL.DocumentPrefix, DL.DocumentBeginNo, " +
                                  "       DL.DocumentEndNo, DL.DocumentPostfix, " +
                                  "       DL.DispatchDate, DL.Cancel, DL.CancelDate, " +
                                  "       DL.WarehouseType, DL.TotalCost, DL.TotalVat, DL.NetCost, " +
                                  "       DL.DispatchNote, DL.LocalServerTransferState " +
                                  "FROM tblDispatchList AS DL " +
                                  "INNER JOIN tblCustomer AS C " +
                                  "ON DL.CustomerId = C.ID " +
                                  "WHERE DL.LocalServerTransferState > 1 " +
                                  "AND DL.ReturnSentWait = 0 " +
                                  "ORDER BY DL.DispatchDate " ;

            // Fill is not inside a try, so a failing query throws to the caller instead of
            // returning an empty table.
            SqlCommonDataAdapter da = new SqlCommonDataAdapter(sqlStatement, sqlConnection);
            DataSet oneDataSet = new DataSet();
            da.Fill(oneDataSet, "DispatchList");

            // The table is read back by the same name Fill was given, so the two strings must stay
            // equal.
            DataTable dataTbl = oneDataSet.Tables["DispatchList"];

            return dataTbl;
        }

        /// <summary>
        /// Returns the detail rows of the dispatch lists with the given ids.
        /// </summary>
        /// <returns>returns the detail rows of the given dispatch lists</returns>
        public DataTable GetUnSynchronizedDispatchDetailTable(string UnSyncronizedDispatchIdListAsString)
        {
            // The id list is pasted into IN (...) as it stands, so it must be a non-empty,
            // comma-separated list of numbers such as "12,15,31". Each detail row carries its
            // header's UniqueId rather than the local Id, and rows come in DD.ID order.
            string sqlStatement = "SELECT DL.UniqueId, " 
                                   + "DD.DispatchDetailType, " 
                                   + "DD.ProductID, " 
                                   + "DD.UnitID, " 
                                   + "DD.SelectedUnit, " 
                                   + "DD.SelectedUnitName, " 
                                   + "DD.SelectedUnitX, " 
                                   + "DD.Quantity, " 
                                   + "DD.ProductPrice, " 
                                   + "DD.VatPer, " 
                                   + "DD.TotalCost, " 
                                   + "DD.TotalVat, " 
                                   + "DD.NetCost " 
                                   + "FROM tblDispatchList AS DL " 
                                   + "INNER JOIN tblDispatchDetail AS DD " 
                                   + "ON DL.Id IN (" + UnSyncronizedDispatchIdListAsString + ") " 
                                   + "AND DL.ID = DD.DispatchListId " 
                                   + "ORDER BY DD.ID";

            SqlCommonDataAdapter da = new SqlCommonDataAdapter(sqlStatement, sqlConnection);
            DataSet oneDataSet = new DataSet();
            da.Fill(oneDataSet, "DispatchDetail");

            DataTable dataTbl = oneDataSet.Tables["DispatchDetail"];

            return dataTbl;
        }

        public string getManufacturerName()
        {
            // Only the manufacturer row with ID 1 is read. ExecuteScalar's null becomes an empty
            // string. A NULL Name arrives as DBNull, whose ToString is also empty.
            object oManufaturerName = ExecuteScalar(@"select Name from tblManufacturer where ID = 1");
            if (oManufaturerName == null)
                return "";
            return oManufaturerName.ToString();
        }

        #endregion

        #region Updation

        #region ExecuteNonQuery
        /// <summary>
        /// This method is a helper routine that can be used to invoke SqlCommonCommand objects that don't return results.
        /// </summary>
        public int ExecuteNonQuery(string Query)
        {
            // Returns the affected-row count, or -1 when execution throws; the exception itself is
            // discarded. The command is disposed in finally on both paths.
            SqlCommonCommand sqlCmd = sqlConnection.CreateCommand();
            sqlCmd.CommandType = CommandType.Text;
            sqlCmd.CommandText = Query;
            try
            {                
                return sqlCmd.ExecuteNonQuery();                
            }
            catch (Exception)
            {
                return -1;
            }
            finally
            {
                sqlCmd.Dispose();
            }
        }
        #endregion

        #region ExecuteScalar
        /// <summary>
        /// Callers in this file test for null and for DBNull.Value separately. Null comes from a
        /// query that threw here, and DBNull.Value from a NULL column value.
        /// </summary>
        public object ExecuteScalar(string Query)
        {
            SqlCommonCommand sqlCmd = sqlConnection.CreateCommand();
            sqlCmd.CommandType = CommandType.Text;
            sqlCmd.CommandText = Query;
            try
            {
                return sqlCmd.ExecuteScalar();
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                sqlCmd.Dispose();
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Carries only the three standard Exception constructors, so it can be thrown with no
        /// message, with a message, or wrapping a cause; it adds no members of its own.
        /// </summary>
        public class SaveOrderDetailsException : Exception
        {
            public SaveOrderDetailsException()
            {
            }

            public SaveOrderDetailsException(string message)
                : base(message)
            {
            }

            public SaveOrderDetailsException(string message, Exception innerException)
                : base(message, innerException)
            {
            }
        }

        /// <summary>
        /// Same three constructors as SaveOrderDetailsException, so callers can catch dispatch and
        /// order save failures as separate types.
        /// </summary>
        public class SaveDispatchDetailsException : Exception
        {
            public SaveDispatchDetailsException()
            {
            }

            public SaveDispatchDetailsException(string message)
                : base(message)
            {
            }

            public SaveDispatchDetailsException(string message, Exception innerException)
                : base(message, innerException)
            {
            }
        }

        #endregion

        #region item

        #region Create printer

        /// <summary>
        /// Save the printer.
        /// </summary>
        public void SavePrinter(string name, string deviceId, int printerType, string port, int isActive, SqlCommonCommand sqlCommonCommand)
        {
            // A command passed in by the caller is reused after its parameters are cleared, so
            // leftovers from its previous statement can't shift the positional ? slots. With null,
            // a new command is created from sqlConnection.
            SqlCommonCommand sqlCmd = null;

            if (sqlCommonCommand == null)
                sqlCmd = sqlConnection.CreateCommand();
            else
            {
                sqlCmd = sqlCommonCommand;
                sqlCmd.Parameters.Clear();
            }


            try
            {
                sqlCmd.CommandType = CommandType.Text;
                // The six ? placeholders bind by position to the six parameters added below, in
                // this column order. Adding a column means adding its parameter at the same
                // position.
                sqlCmd.CommandText = "INSERT INTO tblPrinter (Name,DeviceId,Type,Port,IsActive,Passive) ";
                sqlCmd.CommandText += "VALUES(?,?,?,?,?,?);";

                sqlCmd.Parameters.Add(new SqlCommonParameter("Name", SqlDbType.NVarChar)).Value = name;
                sqlCmd.Parameters.Add(new SqlCommonParameter("DeviceId", SqlDbType.NVarChar)).Value = deviceId;
                sqlCmd.Parameters.Add(new SqlCommonParameter("Type", SqlDbType.Int)).Value = printerType;
                sqlCmd.Parameters.Add(new SqlCommonParameter("Port", SqlDbType.NVarChar)).Value = port;
                sqlCmd.Parameters.Add(new SqlCommonParameter("IsActive", SqlDbType.Int)).Value = isActive;
                // New printers are always written with Passive = -1, which is the value
                // GetDefinedPrinter filters on.
                sqlCmd.Parameters.Add(new SqlCommonParameter("Passive", SqlDbType.Int)).Value = -1;

                // Exceptions from the insert are caught here and not rethrown, so the method
                // returns the same way whether or not the row was written.
                sqlCmd.ExecuteNonQuery();
            }
            catch
            {
            }
        }
        #endregion

        #region Read printer

        public DataTable GetSavedPrinters()
        {            
            DataTable dt = new DataTable();
          
            return dt;
        }       

        public bravaNia.src.DTO.clsPrinter GetDefinedPrinter(string deviceId)
        {
            // A new clsPrinter is returned even when no row matches, so callers get an object with
            // default fields rather than null.
            bravaNia.src.DTO.clsPrinter printer = new bravaNia.src.DTO.clsPrinter();

            SqlCommonCommand sqlCmd = sqlConnection.CreateCommand();
            sqlCmd.CommandType = CommandType.Text;
            // Only rows with isActive 1 and Passive -1 for this device qualify, and only the first
            // row read is used.
            sqlCmd.CommandText = "Select * FROM tblPrinter Where isActive = 1 AND Passive = -1 AND DeviceId = ?;";
            sqlCmd.Parameters.Add(new SqlCommonParameter("DeviceId", SqlDbType.NVarChar)).Value = deviceId;

            SqlCommonDataReader queryReader = sqlCmd.ExecuteReader();

            // Read it.
            if (queryReader.Read())
            {
                // Columns are read by ordinal from SELECT *, taking 0–6 as ID, Name, DeviceId,
                // Type, Port, IsActive, Passive, the order SavePrinter's INSERT uses. A reordered
                // table would shift them. ID is read without a DBNull check.
                printer.ID = queryReader.GetInt32(0);
                if (!queryReader.IsDBNull(1))
                    printer.Name = queryReader.GetString(1);
                if (!queryReader.IsDBNull(2))
                    printer.DeviceId = queryReader.GetString(2);
                if (!queryReader.IsDBNull(3))
                    printer.Type = queryReader.GetInt32(3);
                if (!queryReader.IsDBNull(5))
                    printer.IsActive = queryReader.GetInt32(5);
                if (!queryReader.IsDBNull(4))
                    printer.Port = queryReader.GetString(4);
                if (!queryReader.IsDBNull(6))
                    printer.Passive = queryReader.GetInt32(6);

            }
            queryReader.Close();

            sqlCmd.Dispose();

            return printer;
        }
        #endregion

        #region Discount

        private static System.Data.DataTable OrderProductBrandTable = null;
        private static System.Data.DataTable OrderProductBrandGroupTable = null;
        private static System.Data.DataTable OrderProductGroupTable = null;
        private static System.Data.DataTable ProductsDatatable = null;
        /// <summary>
        /// Hotsale and ColdSale are the only distinct values. Invoice, SalesOrder and WholseSale
        /// are aliases of Hotsale, so they compare equal to it, and a switch can't list more than
        /// one of them as separate cases.
        /// </summary>
        public enum OrderType
        { 
            Hotsale = 0,
            ColdSale = 1,
            // Invoice-mode saves pass Hotsale; the parameter lists of clsDB.OrderSave/clsDB.DispatchSave balance only
            // when these names equal it.
            Invoice = Hotsale,
            SalesOrder = Hotsale,
            WholseSale = Hotsale
        }

        /// <summary>
        /// Order, Invoice, BackOrder and Dispatch have the same numbers as in MainOrderType.
        /// BackDispatch takes 4, a number MainOrderType leaves unused.
        /// </summary>
        public enum ActionType
        {
            Order = 0,
            Invoice = 1,
            BackOrder = 2,            
            Dispatch = 3,
            BackDispatch = 4
        }

        /// <summary>
        /// The numbers are explicit, so renumbering changes what existing WarehouseType values
        /// mean. None is -1 because 0 already means MainWarehouse, which is also
        /// default(WarehouseType).
        /// </summary>
        public enum WarehouseType
        {
            MainWarehouse = 0,
            VanProductsWarehouse = 1,
            NonDamagedProductsWarehouse = 11,
            DamagedProductsWarehouse = 12,
            OneToOneNonDamagedProductsWarehouse = 21,
            OneToOneDamagedProductsWarehouse = 22,
            None = -1
        }

        public System.Data.DataTable getReturnRatioTable(int customerID)
        {
            // Per-product return ratios for one customer, renamed PRODUCT_ID and RETURN_RATIO.
            // Rows with a NULL ratio, or with Passive other than -1, are left out.
            string sqlStatement = "SELECT ProductId AS PRODUCT_ID, ReturnRatio AS RETURN_RATIO " +
                                  "FROM tblCustomerProductInfo " +
                                  "WHERE CustomerId = " + customerID.ToString() +
                                  " and Passive = -1 and ReturnRatio IS NOT NULL";

            return getDataTable(sqlStatement);
        }

        public System.Data.DataTable getStockBaseTable(int customerId)
        {
            // Same filter as getReturnRatioTable, but it returns the StockBaseLimit column as
            // STOCK_BASE_LIMIT and skips rows where that limit is NULL.
            string sqlStatement = "SELECT " +
                                  "ProductId AS PRODUCT_ID, StockBaseLimit AS STOCK_BASE_LIMIT " +
                                  "FROM tblCustomerProductInfo " +
                                  "WHERE CustomerId = " + customerId.ToString() +
                                  " and Passive = -1 and StockBaseLimit IS NOT NULL";

            return getDataTable(sqlStatement);
        }

        public string getCustomerBarcode(int customerId)
        {
            // Follows the customer's ShipAddressID into tblAddress and returns that address's
            // Barcode. A failed query gives an empty string, and Convert.ToString turns DBNull
            // into an empty string as well.
            object tempBarcode = ExecuteScalar("select Barcode from tblAddress where ID IN " +
                                               "(select ShipAddressID from tblCustomer where ID = " + customerId + ")");

            if (tempBarcode != null)
                return System.Convert.ToString(tempBarcode);
            return "";
        }

        /// <summary>
        /// Static, so the salesman stored here is seen by every clsDB instance; it is null until
        /// assigned.
        /// </summary>
        public static DTO.clsSalesMan SalesmanLogged = null;

        public string getCustomerPermissionString(int customerId)
        {
            // Returns the stored EligibleOperation text unchanged, or an empty string when the
            // query fails or the value is NULL.
            object oPermitStateString = ExecuteScalar("SELECT EligibleOperation FROM tblCustomer WHERE Id = " + customerId);

            if (oPermitStateString != null)
                return System.Convert.ToString(oPermitStateString);

            return "";
        }

        public string getSalesmanBackOrderPermissionString(int salesmanId)
        {
            // Same pattern as getCustomerPermissionString, reading EligibleBackOrderType from the
            // salesman row.
            object oPermitStateString = ExecuteScalar("SELECT EligibleBackOrderType FROM tblSalesman WHERE Id = " + salesmanId);

            if (oPermitStateString != null)
                return System.Convert.ToString(oPermitStateString);

            return "";
        }
        #endregion

        public System.Data.DataTable getCustomerProductGroupDefaultPaytermTable(int customerId)
        {
            // DISTINCT collapses only repeated (DefaultPaytermId, ProductGroupId) pairs, so one
            // product group can still appear more than once if it has several payterms.
            string sqlStatement = "SELECT DISTINCT DefaultPaytermId, " +
                                  "ProductGroupId " +
                                  "FROM tblCustomerProductInfo " +
                                  "WHERE CustomerId = " + customerId.ToString() +
                                  " and Passive = -1 and DefaultPaytermId IS NOT NULL";

            return getDataTable(sqlStatement);

        }

        public System.Data.DataTable getCustomerGroupProductGroupDefaultPaytermTable(int customerGroupId)
        {
            // Same shape as the per-customer table, but it reads from the customer-group table and
            // also drops rows without a ProductGroupId.
            string sqlStatement = "SELECT DISTINCT " +
                                  "DefaultPaytermId, " +
                                  "ProductGroupId " +
                                  "FROM tblCustomerGroupProductInfo " +
                                  "WHERE CustomerGroupId = " + customerGroupId.ToString() +
                                  " and Passive = -1 and DefaultPaytermId IS NOT NULL " +
                                  "and ProductGroupId IS NOT NULL";

            return getDataTable(sqlStatement);
        }

        public int getProductGroupDefaultPaytermId(int productGroupId)
        {
            // Returns 0 both when the query fails and when the group has no default payterm. The
            // (int) unbox requires the column to come back as Int32.
            object oPaytermId = ExecuteScalar("SELECT DefaultPaytermId FROM tblProductGroup WHERE ID = " + productGroupId);

            if (oPaytermId != null && oPaytermId != System.DBNull.Value)
                return (int)oPaytermId;

            return 0;
        }

        public System.Data.DataTable getCampaignIdBasedCampaignConflicts(int campaignId)
        {
            // Priority and conflict group of every non-passive conflict row for one campaign.
            return getDataTable("SELECT " +
                                "Priority, " +
                                "CampaignConflictGroupId " +
                                "FROM tblCampaignConflict " +
                                "WHERE CampaignId = " + campaignId + " and Passive = -1");

        }

        public System.Data.DataTable getOveritemBasedCampaignConflicts(System.Data.DataTable dtOveritems)
        {
            // Builds the id list from the ID column. For example, rows 4, 7 and 9 give "4,7,9,",
            // and TrimEnd leaves "4,7,9". An empty table leaves "" and the query ends in IN(), so
            // at least one row is needed.
            string campaignIds = "";
            foreach (System.Data.DataRow dr in dtOveritems.Rows)
            {
                campaignIds += dr["ID"].ToString() + ",";
            }
            campaignIds = campaignIds.TrimEnd(new char[] { ',' });

            // Pairs each over-item with its campaign's conflict groups. Sorting by GroupId then
            // priority keeps each group's rows together, with the lowest priority number first.
            return getDataTable("SELECT c.campaignconflictgroupId as GroupId, c.priority, o.id as OveritemId from tblCampaignConflict " +
                                "as c, tblCampaignOveritem as o where c.campaignID = o.campaignId and " +
                                "c.Passive = -1 and o.Passive = -1 " +
                                "and o.ID IN(" + campaignIds + ") order by GroupId, c.priority");
        }

        public System.Data.DataTable getOverallBasedCampaignConflicts(System.Data.DataTable dtOveralls)
        {
            // Same list building and conflict query as getOveritemBasedCampaignConflicts, applied
            // to overall campaign rows and returning OverallId.
            string campaignIds = "";
            foreach (System.Data.DataRow dr in dtOveralls.Rows)
            {
                campaignIds += dr["ID"].ToString() + ",";
            }
            campaignIds = campaignIds.TrimEnd(new char[] { ',' });

            return getDataTable("SELECT c.campaignconflictgroupId as GroupId, c.priority, o.id as OverallId from tblCampaignConflict " +
                                "as c, tblCampaignOverall as o where c.campaignID = o.campaignId and " +
                                "c.Passive = -1 and o.Passive = -1 " +
                                "and o.ID IN(" + campaignIds + ") order by GroupId, c.priority");
        }

        /// <summary>
        /// The values are implicit (Saved 0, Sent 1, All 2, UnSent 3), so inserting a member
        /// anywhere except the end renumbers the ones after it.
        /// </summary>
        public enum Type
        {
            Saved,
            Sent,
            All,
            UnSent
        }


        private static int totalLinesInCreationTxt = 0;

        public int GetHeadingID(int formID, int formHeadingID)
        {
            // Maps a form-heading row to its InstoreHeadingId, but only if that row belongs to
            // formID. Returns 0 when the value is null or DBNull.
            object temp = ExecuteScalar(@"select InstoreHeadingId from tblInstoreFormHeading where ID = " + formHeadingID + " and InstoreFormID = " + formID);

            if (temp != null && temp != System.DBNull.Value)
                return (int)temp;
            return 0;
        }

        public string GetHeadingName(int formID, int formHeadingID)
        {
            // The name comes from the heading that the form-heading row points to, and only a
            // non-passive heading counts. When ExecuteScalar returns null, the cast passes null
            // through, so the result can be null as well as empty.
            object temp = ExecuteScalar(@"select Name from tblInstoreHeading where Passive = -1 and ID IN " +
                                        "(select InstoreHeadingId from tblInstoreFormHeading where ID = " + formHeadingID + " and InstoreFormID = " + formID + ")");
            if (temp != System.DBNull.Value)
                return (string)temp;

            return "";
        }

        public System.Data.DataTable getInstoreDetails(System.DateTime CheckDate, int CustomerMainID, int headingID, string productIDs, string pGroupIDs)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(500);

            // The alias ID refers to tblInstoreDetails, not to a column. DISTINCT returns each
            // product and its group once, however many lists contain it.
            sb.Append("select DISTINCT ProductId,PG.ID as ProductGroupID from tblInstoreDetails as ID ");
            sb.Append("inner join tblProduct as P on ID.ProductId = P.ID ");
            sb.Append("inner join tblProductGroup as PG on P.GroupID = PG.ID ");
            // The date is passed as a positional parameter, so it must stay the only "?" in the query.
            sb.Append("where InstoreListID IN " +
                              "(select ID from tblInstoreList " +
                              "where ? < StartTime " +
                              "and CustomerId = " + CustomerMainID + " " +
                              "and Cancel = -1 " +
                              "and currentStateId = -1) ");

            // Optional filters: a non-empty list such as "3,5" adds "and ProductId IN (3,5)". A
            // null or empty list leaves that column unfiltered.
            if(!String.IsNullOrEmpty(productIDs))
                sb.Append("and ProductId IN (" + productIDs + ") ");
            if(!String.IsNullOrEmpty(pGroupIDs))
                sb.Append("and PG.ID IN (" + pGroupIDs + ") ");

            SqlCommonDataAdapter da = new SqlCommonDataAdapter(sb.ToString(), sqlConnection);
            da.AddParameter(new SqlCommonParameter("p1", SqlDbType.DateTime)).Value = CheckDate;
            DataSet oneDataSet = new DataSet();
            da.Fill(oneDataSet, "tblX");

            return oneDataSet.Tables["tblX"];
        }

        public System.Data.DataTable GetInstoreRules(int instoreFormID, bravaNia.DTO.clsCustomer customer)
        {
            System.Text.StringBuilder sb = new StringBuilder(500);

            // A rule matches on each criterion when that column is NULL or its pipe-delimited list
            // holds the customer's value. For example, groups 4 and 9 give "AND (CustomerGroupIn
            // IS NULL OR CustomerGroupIn LIKE '%|4|%' OR CustomerGroupIn LIKE '%|9|%' )".
            sb.Append("AND (CustomerGroupIn IS NULL");
            if (customer.GroupIDs != null)
            {
                foreach (int tempGroupID in customer.GroupIDs)
                {
                    // The pipes on both sides stop group 4 from matching a list that holds only 14
                    // or 40, so each stored id needs a pipe before and after it, as in "|4|14|".
                    sb.Append(" OR CustomerGroupIn LIKE '%|" + tempGroupID + "|%' ");
                }
            }

            sb.Append(")");    

            // CustomerIn is matched against the customer's MainID, not its ID.
            sb.Append("AND (CustomerIn IS NULL OR CustomerIn LIKE '%|" + customer.MainID + "|%') ");

            // Only group codes above 0 add an alternative. If all ten are 0 or less, the clause is
            // just "IS NULL", and only rules with no group-code restriction pass.
            sb.Append("AND (CustomerGroupCodeDetailIn IS NULL");
            if (customer.GroupCode1 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode1 + "|%'  ");

            if (customer.GroupCode2 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode2 + "|%'  ");

            if (customer.GroupCode3 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode3 + "|%'  ");

            if (customer.GroupCode4 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode4 + "|%'  ");

            if (customer.GroupCode5 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode5 + "|%'  ");

            if (customer.GroupCode6 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode6 + "|%'  ");

            if (customer.GroupCode7 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode7 + "|%'  ");

            if (customer.GroupCode8 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode8 + "|%'  ");

            if (customer.GroupCode9 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode9 + "|%'  ");

            if (customer.GroupCode10 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode10 + "|%'  ");

            sb.Append(")");

            // Keeps non-passive rules that have a check date type, a check duration of zero or
            // less, and positive notification settings. The two product-count columns may be NULL.
            sb.Append("AND (InstoreFormHeadingID IS NOT NULL ");
            sb.Append("OR MeasureID IS NOT NULL) ");
            sb.Append("AND (Passive = -1) ");
            sb.Append("AND (CheckDateType IS NOT NULL AND CheckDateType > 0) ");
            sb.Append("AND (CheckDateDuration IS NOT NULL AND CheckDateDuration <= 0) ");
            sb.Append("AND (NotificationDateType IS NOT NULL AND NotificationDateType > 0) ");
            sb.Append("AND (NotificationDateDurationOmit IS NOT NULL AND NotificationDateDurationOmit > 0) ");
            sb.Append("AND (NotificationProductCountOmit IS NULL OR NotificationProductCountOmit > 0) ");
            sb.Append("AND (ValidationProductCount IS NULL OR ValidationProductCount > 0) ");

            // The rule's heading must belong to a non-passive heading row of this form. The built
            // filter is appended right after that subquery, which is why it begins with AND.
            return getDataTable("select * from tblInstoreRule where InstoreFormHeadingID IN (select ID from tblInstoreFormHeading where InstoreFormID = " + instoreFormID + " and Passive = -1) " + sb.ToString());
        }

        public System.Data.DataTable GetChecklistInstoreRules(string measureIDs, bravaNia.DTO.clsCustomer customer)
        {
            // Builds the same customer and rule-setting filter as GetInstoreRules. The only
            // difference is that rules are picked by MeasureID instead of by form heading.
            System.Text.StringBuilder sb = new StringBuilder(500);

            sb.Append("AND (CustomerGroupIn IS NULL");
            if (customer.GroupIDs != null)
            {
                foreach (int tempGroupID in customer.GroupIDs)
                {
                    sb.Append(" OR CustomerGroupIn LIKE '%|" + tempGroupID + "|%' ");
                }
            }

            sb.Append(")");    

            sb.Append("AND (CustomerIn IS NULL OR CustomerIn LIKE '%|" + customer.MainID + "|%') ");

            sb.Append("AND (CustomerGroupCodeDetailIn IS NULL");
            if (customer.GroupCode1 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode1 + "|%'  ");

            if (customer.GroupCode2 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode2 + "|%'  ");

            if (customer.GroupCode3 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode3 + "|%'  ");

            if (customer.GroupCode4 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode4 + "|%'  ");

            if (customer.GroupCode5 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode5 + "|%'  ");

            if (customer.GroupCode6 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode6 + "|%'  ");

            if (customer.GroupCode7 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode7 + "|%'  ");

            if (customer.GroupCode8 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode8 + "|%'  ");

            if (customer.GroupCode9 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode9 + "|%'  ");

            if (customer.GroupCode10 > 0)
                sb.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode10 + "|%'  ");

            sb.Append(")");

            sb.Append("AND (InstoreFormHeadingID IS NOT NULL ");
            sb.Append("OR MeasureID IS NOT NULL) ");
            sb.Append("AND (Passive = -1) ");
            sb.Append("AND (CheckDateType IS NOT NULL AND CheckDateType > 0) ");
            sb.Append("AND (CheckDateDuration IS NOT NULL AND CheckDateDuration <= 0) ");
            sb.Append("AND (NotificationDateType IS NOT NULL AND NotificationDateType > 0) ");
            sb.Append("AND (NotificationDateDurationOmit IS NOT NULL AND NotificationDateDurationOmit > 0) ");
            sb.Append("AND (NotificationProductCountOmit IS NULL OR NotificationProductCountOmit > 0) ");
            sb.Append("AND (ValidationProductCount IS NULL OR ValidationProductCount > 0) ");

            // A null or empty measureIDs becomes IN (0). That keeps the query valid, and it
            // returns no rows unless some rule has MeasureID 0.
            return getDataTable("select * from tblInstoreRule where MeasureID IN ("+(!String.IsNullOrEmpty(measureIDs)?measureIDs:"0")+") " + sb.ToString());
        }

        public System.Data.DataTable GetVisitsWhichHasChecklist(bravaNia.DTO.clsCustomer customer, DateTime checkDate)
        {
            SqlCommonCommand tempSQLCommonCommand = sqlConnection.CreateCommand();

            tempSQLCommonCommand.CommandType = CommandType.Text;

            // IDs of this customer's non-passive visits that have boolHasSurvey = 1 and finished
            // after checkDate. The date is bound to the single ? through p1.
            SqlCommonDataAdapter da = new SqlCommonDataAdapter("select ID from tblVisit where Passive = -1 "+
                                  "and boolHasSurvey = 1 " +
                                  "and CustomerMainID = " + customer.MainID + " " +
                                  "and FinishTime > ?", sqlConnection);
            da.AddParameter(new SqlCommonParameter("p1", SqlDbType.DateTime)).Value = checkDate;
            DataSet oneDataSet = new DataSet();
            da.Fill(oneDataSet, "tblX");

            DataTable dataTbl = oneDataSet.Tables["tblX"];

            return dataTbl;
        }

        public System.Data.DataTable getSurveyDetails(int measureID)
        {
            // The measureID argument is matched against SurveyID, and only non-passive detail rows
            // are returned.
            return getDataTable("select * from tblSurveyDetails where Passive = -1 and SurveyID = " + measureID);
        }

        public int getSurveyRowCount(bravaNia.DTO.clsCustomer customer, int visitID)
        {
            // Counts by customer.ID, not MainID, and by visit. Returns 0 when the query fails. The
            // (int) unbox expects COUNT(*) to arrive as Int32.
            object surveyRowCount = ExecuteScalar("select COUNT(*) from tblSurveyTrans where CustomerID = "+customer.ID+" "+
                                                            "and VisitID = "+visitID+" and Passive = -1");

            if (surveyRowCount == null)
                return 0;
            return (int)surveyRowCount;
        }

        public int getInstoreFormHeadingLoadPreviousDataValue(int instoreFormId, int instoreHeadingId)
        {
            // The row is found by InstoreHeadingId here, not by the form-heading row ID that
            // GetHeadingID takes.
            object loadPreviousValue = ExecuteScalar("select LoadPreviousData from tblInstoreFormHeading where Passive = -1 and InstoreFormId = " + instoreFormId + " and InstoreHeadingId = " + instoreHeadingId);

            // When no row is found, the query fails or the column is NULL, the default is 1.
            if (loadPreviousValue == null || loadPreviousValue == System.DBNull.Value)
                return 1;
            return (int)loadPreviousValue;
        }

        /// <summary>
        /// The numbers are explicit and out of declaration order, so code must use the names. No
        /// member has 0, so default(DocumentTypesForPaymentTransaction) is not a named value.
        /// </summary>
        public enum DocumentTypesForPaymentTransaction
        {
            InvoiceSellGoods = 8,
            InvoiceSellGoodsReturn = 3,
            InvoiceBuyGoods = 1, 
            InvoiceBuyGoodsReturn = 6,
            InvoiceSellService = 9,
            InvoiceBuyService = 4,
            InvoiceGivePriceDifference = 14,
            InvoiceTakePriceDifference = 13,
            OrderSellGoods = 14,
            OrderSellGoodsReturn = 15,
            PaymentTake = 16,
            InvoiceSellScrapGoodsReturn = 32,
            Null = 33
        }

        public enum DamagedorNotDamagedBackOrder
        {
            NotDamaged = 0,            
            Damaged = 1
        }

        /// <summary>
        /// 4 is skipped. 0 to 3 match ActionType, and updateDocumentTransferState treats 5 and 6 as
        /// dispatch-list documents.
        /// </summary>
        public enum MainOrderType
        {
            Order = 0,
            Invoice = 1,
            BackOrder = 2,
            Dispatch = 3,
            UnWriteInvoice = 5,
            UnWriteDispatch = 6,
            WriteDispatch = 7,
            UnWriteBackDispatch = 8,
            WriteBackDispatch = 9
        }

        public void updateDocumentTransferState(int docType, string uniqueId, int transferStateId, string transferStateDesc)
        {
            string strSQL = "UPDATE ";

            // docType 5 or 6 (UnWriteInvoice and UnWriteDispatch in MainOrderType) updates
            // tblDispatchList, and any other value updates tblOrderList. For example, docType 1
            // runs "UPDATE tblOrderList SET TransferStateId = n, TransferStateDesc = ? WHERE
            // UniqueId = ?".
            if ((docType == 5) || (docType == 6))
            {
                strSQL += "tblDispatchList ";
            }
            else
            {
                strSQL += "tblOrderList ";
            }


            // The int state id is written into the text. The description and UniqueId go through
            // the two ? placeholders, which are bound in that order below.
            strSQL += "SET TransferStateId = " + transferStateId + ", TransferStateDesc = ? ";
            strSQL += "WHERE UniqueId = ?";

            SqlCommonCommand sqlCmd = sqlConnection.CreateCommand();
            sqlCmd.CommandType = CommandType.Text;
            sqlCmd.CommandText = strSQL;
            // Null strings become empty, so both parameters always carry a value; a null uniqueId
            // therefore matches only rows whose UniqueId is empty.
            sqlCmd.Parameters.Add(new SqlCommonParameter("TransferStateDesc", SqlDbType.NVarChar)).Value = transferStateDesc ?? "";
            sqlCmd.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = uniqueId ?? "";
            // Exceptions from the update are caught and not rethrown, and the command is disposed
            // in finally either way.
            try
            {
                sqlCmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
            }
            finally
            {
                sqlCmd.Dispose();
            }
        }

        #endregion
    }
}
