/*
 * Reads and writes a local SQL Server CE database for daily-operation rows, stock-loading demands,
 * document-number counters and van stock. Most methods create a command from sqlConnection, run
 * one or two statements and dispose it. Document numbering keeps one counter per document type in
 * tblDocumentSettings. UpdateDocumentNumbers reads that counter, builds prefix + number + postfix,
 * stores the result on the order or dispatch row and then moves the counter forward. The van stock
 * methods can reuse a command supplied by the caller, so their statements join the caller's
 * transaction. dataTableVanStockTransactionTable is a cache that DataTableVanStockTransactionTable
 * fills and the 13-argument insertStockTransactionTable reads.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using Microsoft.WindowsCE.Forms;

namespace bravaNia.DB
{
    public partial class clsDB
    {
        /// <summary>
        /// Sets RouteType to 4 on every customer-on-route row whose RouteType is NULL. Rows that
        /// already have a value are left as they are, so running this twice changes nothing the
        /// second time.
        /// </summary>
        public void UpdateCustomerOnRouteTypes()
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "UPDATE tblCustomerOnRoute SET RouteType = 4 WHERE RouteType IS NULL;";
            sqlCommand.ExecuteNonQuery();
            sqlCommand.Dispose();
        }
        /// <summary>
        /// Writes the in-memory DailyOperations values back to the row identified by
        /// DailyOperations.ID and stamps the current time as the day's end. It returns false
        /// without writing when there is no begin date or the begin date is later than today.
        /// </summary>
        public bool SaveDailyOperation()
        {
            // An empty string from getDailyOperationBeginDate means no begin date is stored, and
            // the && stops before Convert.ToDateTime runs. A value that can't be parsed as a date
            // throws here.
            if ((getDailyOperationBeginDate() != "") && (DateTime.Today >= Convert.ToDateTime(getDailyOperationBeginDate())))
            {
                SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                // Dates go in as quoted yyyy-MM-dd HH:mm:ss text and flags go in as 1/0 from
                // bool2intstr. The whole statement is built by concatenation, not with parameters.
                sqlCommand.CommandText = "UPDATE tblDailyOperations SET DayOpenDate = '" + DailyOperations.LastOpenedDate.ToString("yyyy-MM-dd HH:mm:ss");
                sqlCommand.CommandText += "', DayEndDate = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                sqlCommand.CommandText += "', VehicleMeterCheck = " + bool2intstr(DailyOperations.VehicleMeterEntered);
                sqlCommand.CommandText += ", StockCheck = " + bool2intstr(DailyOperations.DailyStockPrinted);
                sqlCommand.CommandText += ", TransferCheck = " + bool2intstr(DailyOperations.TransferredStockPrinted);
                sqlCommand.CommandText += ", OutOfRouteCount = " + DailyOperations.OutOfRouteCount.ToString();
                sqlCommand.CommandText += ", IsDayOpened = " + bool2intstr(DailyOperations.IsDayOpened);
                sqlCommand.CommandText += " WHERE ID = " + DailyOperations.ID.ToString();
                sqlCommand.ExecuteNonQuery();
                sqlCommand.Dispose();

                return true;
            }

            return false;
        }
        /// <summary>
        /// Inserts a stock-loading demand header with Passive set to -1 and a fresh GUID string as
        /// UniqueCode. It returns the new row's identity as a string; callers parse it and pass it
        /// as LoadDemandId to SaveLoadDemandDetails.
        /// </summary>
        public string SaveLoadDemand(string DocumentNo, DateTime DocumentDate, bool Send, int IsCancelled, string notes, DateTime DemandDate)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "INSERT INTO tblStockLoadingDemand (DocumentNo, DocumentDate,Send,IsCancelled,Note,DemandDate,Passive,UniqueCode) VALUES (@val1,@val2,@val3,@val4,@val5,@val6,-1,@val7);";
            SqlCommonParameter p;
            p = new SqlCommonParameter("@val1", SqlDbType.NVarChar);
            p.Value = DocumentNo;
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val2", SqlDbType.DateTime);
            p.Value = DocumentDate;
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val3", SqlDbType.Bit);
            p.Value = Send;
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val4", SqlDbType.Int);
            p.Value = IsCancelled;
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val5", SqlDbType.NVarChar);
            p.Value = notes;
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val6", SqlDbType.DateTime);
            p.Value = DemandDate;
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val7", SqlDbType.NVarChar);
            p.Value = Guid.NewGuid().ToString();
            sqlCommand.Parameters.Add(p);

            sqlCommand.ExecuteNonQuery();
            sqlCommand.Dispose();

            DataTable dt;
            // @@IDENTITY gives the last identity generated on this connection, so this query must
            // run straight after the INSERT. Any other identity insert between the two would
            // change the value returned.
            dt = getDataTable("Select @@IDENTITY");

            return dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// Marks the given demand header as sent (Send=1). DeleteLoadDemandDetailsSaved ignores
        /// rows marked this way.
        /// </summary>
        public void UpdateLoadDemand(int tblStockLoadingDemandID)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "UPDATE tblStockLoadingDemand SET Send=1 WHERE ID=" + tblStockLoadingDemandID;
            sqlCommand.ExecuteNonQuery();
            sqlCommand.Dispose();
        }

        public DataTable GetStockLoadingDemandDetailsFromId(int tblStockLoadingDemandId)
        {
            // The ID is concatenated into the filter, so this returns every detail row of the
            // header, including rows already set Passive.
            return getDataTable("SELECT * FROM tblStockLoadingDemandDetail where LoadDemandId=" + tblStockLoadingDemandId);
        }
        public string GetStockLoadingNote(int tblStockLoadingDemandId)
        {
            // Reads the Note column of the demand header with this ID through getValue.
            return getValue("tblStockLoadingDemand", "Note", tblStockLoadingDemandId);
        }
        public DateTime GetStockLoadinDemandDate(int tblStockLoadingDemandId)
        {
            // The DemandDate value from getValue goes through Convert.ToDateTime, so it must be
            // text that parses as a date.
            return Convert.ToDateTime(getValue("tblStockLoadingDemand", "DemandDate", tblStockLoadingDemandId));
        }

        /// <summary>
        /// Hard-deletes a demand and its lines. The argument is compared with the UniqueCode column
        /// (the GUID written by SaveLoadDemand), not with DocumentNo. Only the first matching
        /// header is used, and nothing happens when none matches.
        /// </summary>
        public void DeleteLoadDemandDetails(string DocumentNo)
        {
            DataTable dt = getDataTable("SELECT ID FROM tblStockLoadingDemand WHERE UniqueCode='" + EscapeSqlText(DocumentNo) +"'");
            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                if (NotNull(row[0]))
                {
                    SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
                    sqlCommand.CommandType = CommandType.Text;
                    // Detail rows are removed before their header, so no line is left pointing at
                    // a deleted LoadDemandID. The same command object is reused for the second
                    // statement.
                    sqlCommand.CommandText = "DELETE FROM tblStockLoadingDemandDetail WHERE LoadDemandID=" + row[0].ToString();
                    SqlCommonParameter p;
                    p = new SqlCommonParameter("@NO", SqlDbType.NVarChar);
                    p.Value = DocumentNo.ToString();
                    sqlCommand.Parameters.Add(p);
                    sqlCommand.ExecuteNonQuery();
                    sqlCommand.CommandText = "DELETE FROM tblStockLoadingDemand WHERE ID=" + row[0].ToString();                    
                    sqlCommand.ExecuteNonQuery();
                    sqlCommand.Dispose();                    
                }
            }
            dt.Dispose();
        }

        /// <summary>
        /// Soft-deletes an unsent demand: it sets Passive=1 on the header and its lines instead of
        /// removing them. It returns the localized "file deleted" text when an unsent header with
        /// this UniqueCode exists and an empty string otherwise. Sent demands (Send=1) are never
        /// matched.
        /// </summary>
        public string DeleteLoadDemandDetailsSaved(string DocumentNo)
        {
            DataTable dt = getDataTable("SELECT ID FROM tblStockLoadingDemand WHERE UniqueCode='" + EscapeSqlText(DocumentNo) + "' AND Send=0");
            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                if (NotNull(row[0]))
                {
                    SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
                    sqlCommand.CommandType = CommandType.Text;
                    sqlCommand.CommandText = "Update tblStockLoadingDemandDetail set Passive=1 WHERE LoadDemandID=" + row[0].ToString();
                    SqlCommonParameter p;
                    p = new SqlCommonParameter("@NO", SqlDbType.NVarChar);
                    p.Value = DocumentNo.ToString();
                    sqlCommand.Parameters.Add(p);
                    sqlCommand.ExecuteNonQuery();
                    sqlCommand.CommandText = "Update tblStockLoadingDemand set Passive=1 WHERE ID=" + row[0].ToString();
                    sqlCommand.ExecuteNonQuery();
                    sqlCommand.Dispose();
                }
                // This message is returned whenever a matching row was found, even if its ID value
                // was null and nothing was updated.
                return Resource.Get("frmStockLoadingDemand.FileDeleted");
            }
            return "";
        }


        /// <summary>
        /// Inserts one demand line tied to LoadDemandId, the header ID returned by SaveLoadDemand.
        /// Like the header, the line starts with Passive = -1. DeleteLoadDemandDetailsSaved later
        /// sets it to 1.
        /// </summary>
        public void SaveLoadDemandDetails(int ProductId, int Amount, double Price, int LoadDemandId, int UnitIndex, int UnitId, double Unit2x, double Unit3x, double Unit4x, double Unit5x
        ,double Total)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "INSERT INTO tblStockLoadingDemandDetail (ProductId, Amount,Price,LoadDemandId,UnitIndex,UnitId,Unit2x,Unit3x,Unit4x,Unit5x,Total,Passive) " +
                "VALUES (@val1,@val2,@val3,@val4,@val5,@val6,@val7,@val8,@val9,@val10,@val11,-1);";
            SqlCommonParameter p = new SqlCommonParameter("@val1", SqlDbType.Int);
            p.Value = ProductId;            
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val2", SqlDbType.Int);
            p.Value = Amount;            
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val3", SqlDbType.Float);
            p.Value = Price;            
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val4", SqlDbType.Int);
            p.Value = LoadDemandId;            
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val5", SqlDbType.Int);
            p.Value = UnitIndex;            
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val6", SqlDbType.Int);
            p.Value = UnitId;            
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val7", SqlDbType.Float);
            p.Value = Unit2x;            
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val8", SqlDbType.Float);
            p.Value = Unit3x;            
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val9", SqlDbType.Float);
            p.Value = Unit4x;            
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val10", SqlDbType.Float);
            p.Value = Unit5x;            
            sqlCommand.Parameters.Add(p);

            p = new SqlCommonParameter("@val11", SqlDbType.Float);
            p.Value = Total;            
            sqlCommand.Parameters.Add(p);

            sqlCommand.ExecuteNonQuery();
            sqlCommand.Dispose();
        }

        /// <summary>
        /// Reads one unit name from tblUnit. The column is chosen by building its name from
        /// UnitIndex, for example UnitIndex 3 and UnitId 7 give "select Unit3 from tblUnit where
        /// ID=7". A missing row, an unknown column or any other error returns "0". A NULL cell
        /// returns an empty string, because DBNull.ToString() is empty.
        /// </summary>
        public string GetUnitNameFromIndex(int UnitIndex, int UnitId)
        {            
            try
            {
                DataTable dt;
                dt = getDataTable("select Unit" + UnitIndex.ToString() + "  from tblUnit where ID=" + UnitId.ToString());
                return dt.Rows[0][0].ToString();
            }
            catch
            {
                return "0";
            }
        } 
                
        /// <summary>
        /// Turns a bool into the "1"/"0" text that SaveDailyOperation puts straight into its SQL.
        /// </summary>
        private string bool2intstr(bool val)
        {
            if (val)
                return "1";
            else
                return "0";
        }

        /// <summary>
        /// Opens a new day by inserting a row with the current time and IsDayOpened = 1, then
        /// reloads the state through GetDailyOperation and returns true. An insert happens in three
        /// cases: both dates stored, today at least one day after the begin date and on or after
        /// the end date; no dates stored at all; or a begin date but no end date, with today at
        /// least one day after the begin. Otherwise it returns false.
        /// </summary>
        public bool AddDailyOperation()
        {
            // The begin date plus one day is compared with DateTime.Today, which is midnight. If
            // the stored begin value includes a time, that time counts: a begin of yesterday 08:00
            // gives today 08:00, which is later than Today, so the test fails until tomorrow.
            if ((getDailyOperationBeginDate() != "")
                && (getDailyOperationEndDate() != "")
                && (DateTime.Today >= Convert.ToDateTime(getDailyOperationBeginDate()).AddDays(1))
                && (DateTime.Today >= Convert.ToDateTime(getDailyOperationEndDate())))
            {
                SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = "INSERT INTO tblDailyOperations (DayOpenDate, IsDayOpened) VALUES (GETDATE(), 1);";
                sqlCommand.ExecuteNonQuery();
                sqlCommand.Dispose();
                GetDailyOperation();
                return true;
            }
            else if ((getDailyOperationBeginDate() == "") && (getDailyOperationEndDate() == ""))
            {
                SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = "INSERT INTO tblDailyOperations (DayOpenDate, IsDayOpened) VALUES (GETDATE(), 1);";
                sqlCommand.ExecuteNonQuery();
                sqlCommand.Dispose();
                GetDailyOperation();
                return true;
            }
            else if ((getDailyOperationBeginDate() != "") && (getDailyOperationEndDate() == ""))
            {
                // If the day was opened but never closed, a new day can still start once at least
                // one calendar day has passed since the begin date. The same day can't be opened
                // twice.
                if (DateTime.Today >= Convert.ToDateTime(getDailyOperationBeginDate()).AddDays(1))
                {
                    SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
                    sqlCommand.CommandType = CommandType.Text;
                    sqlCommand.CommandText = "INSERT INTO tblDailyOperations (DayOpenDate, IsDayOpened) VALUES (GETDATE(), 1);";
                    sqlCommand.ExecuteNonQuery();
                    sqlCommand.Dispose();
                    GetDailyOperation();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Inserts a day row opened at val with no date checks, marks transfer, stock and
        /// vehicle-meter checks as already done, reloads the state and always returns true.
        /// </summary>
        public bool AddDailyOperation(DateTime val)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "INSERT INTO tblDailyOperations (TransferCheck,StockCheck,VehicleMeterCheck,DayOpenDate,IsDayOpened) VALUES (1,1,1,@VAL, 1);";
            SqlCommonParameter p1 = new SqlCommonParameter("@VAL", SqlDbType.DateTime);
            p1.Value = val;
            sqlCommand.Parameters.Add(p1);
            sqlCommand.ExecuteNonQuery();
            sqlCommand.Dispose();
            GetDailyOperation();
            return true;
        }

        // Dokuman numaraları ile ilgili islemler // Begin
        public long GetDocumentCurrentNo(int Type)
        {
            // Returns the current counter for the settings row whose ID is Type, or 0 when that
            // row is missing or the value is NULL. GetInt64 needs the column to hold a 64-bit
            // integer. The finally block closes the reader and disposes the command even when the
            // read throws.
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "SELECT CurrentDocumentNo FROM tblDocumentSettings where ID = " + Type;

            SqlCommonDataReader dataReader = null;
            long tmpNo=0;
            try
            {
                
                dataReader = sqlCommand.ExecuteReader();
                if (dataReader.Read() && (!dataReader.IsDBNull(0)))
                {
                    tmpNo = (long)dataReader.GetInt64(0);
                }
            }
            finally
            {
                if (dataReader != null)
                {
                    dataReader.Close();
                }
                sqlCommand.Dispose();
            }

            return tmpNo;

        }

        public long GetDocumentCurrentEndNo(int Type)
        {
            // Works like GetDocumentCurrentNo but reads DocumentEndNo, again returning 0 for a
            // missing row or NULL.
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "SELECT DocumentEndNo FROM tblDocumentSettings where ID = " + Type;

            SqlCommonDataReader dataReader = null;
            long tmpNo = 0;
            try
            {

                dataReader = sqlCommand.ExecuteReader();
                if (dataReader.Read() && (!dataReader.IsDBNull(0)))
                {
                    tmpNo = (long)dataReader.GetInt64(0);
                }
            }
            finally
            {
                if (dataReader != null)
                {
                    dataReader.Close();
                }
                sqlCommand.Dispose();
            }

            return tmpNo;

        }

        /// <summary>
        /// Reserves PageCount numbers for one document and moves that type's counter forward.
        /// Worked case: Invoice, PageCount 3, counter 100, prefix "A", no postfix. PageCount
        /// becomes 2, the end number is 102, "A102" is stored on order row OrderListId, and the
        /// counter becomes 100+2+1 = 103. Dispatch, UnWriteDispatch and UnWriteInvoice only move
        /// their counter. PageCount 0 leaves the counter unchanged and gives an end number of
        /// counter-1.
        /// </summary>
        public void UpdateDocumentNumbers(int PageCount, int OrderListId, MainOrderType BackOrderOrOrderOrDispacth)
        {
            if (BackOrderOrOrderOrDispacth == MainOrderType.Invoice)
            {
                PageCount--;
                long tmpInvoice = GetDocumentCurrentNo(1) + PageCount;
                UpdateDocumentEndNo("tblOrderList", "ID", GetDocumentPrePostFix(1, "Prefix").ToString() + tmpInvoice + GetDocumentPrePostFix(1, "Postfix").ToString(), OrderListId, GetDocumentPrePostFix(1, "Prefix").ToString(), GetDocumentPrePostFix(1, "Postfix").ToString());
                // The counter is re-read and passed through int.Parse. A counter beyond the int
                // range throws OverflowException here, after the end number has already been
                // written.
                UpdateDocumentCurrentNo(1, int.Parse(GetDocumentCurrentNo(1).ToString()) + PageCount + 1);
            }
            // Settings rows used here: 1 for invoice, 4 for order, 6 for back order, 3 for
            // dispatch, 14 for write and unwrite dispatch, 5 for unwrite invoice and 15 for
            // unwrite back dispatch.
            if (BackOrderOrOrderOrDispacth == MainOrderType.Order)
            {
                PageCount--;
                long tmpInvoice = GetDocumentCurrentNo(4) + PageCount;
                UpdateDocumentEndNo("tblOrderList", "ID", GetDocumentPrePostFix(4, "Prefix").ToString() + tmpInvoice + GetDocumentPrePostFix(4, "Postfix").ToString(), OrderListId, GetDocumentPrePostFix(4, "Prefix").ToString(), GetDocumentPrePostFix(4, "Postfix").ToString());
                UpdateDocumentCurrentNo(4, int.Parse(GetDocumentCurrentNo(4).ToString()) + PageCount + 1);
            }
            else if (BackOrderOrOrderOrDispacth == MainOrderType.BackOrder)
            {
                PageCount--;
                long tmpInvoice = GetDocumentCurrentNo(6) + PageCount;
                UpdateDocumentEndNo("tblOrderList", "ID", GetDocumentPrePostFix(6, "Prefix").ToString() + tmpInvoice + GetDocumentPrePostFix(6, "Postfix").ToString(), OrderListId, GetDocumentPrePostFix(6, "Prefix").ToString(), GetDocumentPrePostFix(6, "Postfix").ToString());
                UpdateDocumentCurrentNo(6, int.Parse(GetDocumentCurrentNo(6).ToString()) + PageCount + 1);
            }
            else if (BackOrderOrOrderOrDispacth == MainOrderType.Dispatch)
            {
                PageCount--;
                long tmpDispatch = GetDocumentCurrentNo(3);
                UpdateDocumentCurrentNo(3, int.Parse(GetDocumentCurrentNo(3).ToString()) + PageCount + 1);
            }
            else if (BackOrderOrOrderOrDispacth == MainOrderType.WriteDispatch)
            {
                PageCount--;
                long tmpWriteDispatch = GetDocumentCurrentNo(14) + PageCount;
                // For these dispatch types OrderListId is used as the ID of a tblDispatchList row,
                // not an order row.
                UpdateDocumentEndNo("tblDispatchList", "ID", GetDocumentPrePostFix(14, "Prefix").ToString() + tmpWriteDispatch + GetDocumentPrePostFix(14, "Postfix").ToString(), OrderListId, GetDocumentPrePostFix(14, "Prefix").ToString(), GetDocumentPrePostFix(14, "Postfix").ToString());
                UpdateDocumentCurrentNo(14, int.Parse(GetDocumentCurrentNo(14).ToString()) + PageCount + 1);
            }

            else if (BackOrderOrOrderOrDispacth == MainOrderType.UnWriteDispatch)
            {
                PageCount--;
                long tmpUnWriteDispatch = GetDocumentCurrentNo(14);
                UpdateDocumentCurrentNo(14, int.Parse(GetDocumentCurrentNo(14).ToString()) + PageCount + 1);
            }

            else if (BackOrderOrOrderOrDispacth == MainOrderType.UnWriteInvoice)
            {
                PageCount--;
                long tmpUnWriteInvoice = GetDocumentCurrentNo(5);
                UpdateDocumentCurrentNo(5, int.Parse(GetDocumentCurrentNo(5).ToString()) + PageCount + 1);
            }
            else if (BackOrderOrOrderOrDispacth == MainOrderType.UnWriteBackDispatch)
            {
                PageCount--;
                long tmpUnwriteBackDispatch = GetDocumentCurrentNo(15) + PageCount;
                UpdateDocumentEndNo("tblDispatchList", "ID", GetDocumentPrePostFix(15, "Prefix").ToString() + tmpUnwriteBackDispatch + GetDocumentPrePostFix(15, "Postfix").ToString(), OrderListId, GetDocumentPrePostFix(15, "Prefix").ToString(), GetDocumentPrePostFix(15, "Postfix").ToString());
                UpdateDocumentCurrentNo(15, int.Parse(GetDocumentCurrentNo(15).ToString()) + PageCount + 1);
            }
        }

        /// <summary>
        /// Overwrites the counter of settings row Type with DocumentNo. It doesn't check the value
        /// against the current one or against DocumentEndNo.
        /// </summary>
        public void UpdateDocumentCurrentNo(int Type, long DocumentNo)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "UPDATE tblDocumentSettings SET CurrentDocumentNo = " + DocumentNo;
            sqlCommand.CommandText += " WHERE ID = " + Type;
            sqlCommand.ExecuteNonQuery();
            sqlCommand.Dispose();
        }

        /// <summary>
        /// Stores a full document number with its prefix and postfix on row ID of the given table.
        /// tblDispatchList keeps these in DocumentPrefix/DocumentPostfix, and other tables in
        /// EndDocumentPrefix/EndDocumentPostfix. The table and key column names go in as they are,
        /// so callers must pass real identifiers; only the values go through EscapeSqlText.
        /// </summary>
        public void UpdateDocumentEndNo(string table, string Column, string DocNo, int ID, string EndDocumentPrefix, string EndDocumentPostfix)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand(false);
            sqlCommand.CommandType = CommandType.Text;
            if (table.Equals("tblDispatchList"))
            {
                sqlCommand.CommandText = "UPDATE " + table + " SET DocumentEndNo = '" + EscapeSqlText(DocNo) + "',DocumentPrefix='" + EscapeSqlText(EndDocumentPrefix) + "',DocumentPostfix='" + EscapeSqlText(EndDocumentPostfix) + "'";
            }
            else
            {
                sqlCommand.CommandText = "UPDATE " + table + " SET DocumentEndNo = '" + EscapeSqlText(DocNo) + "',EndDocumentPrefix='" + EscapeSqlText(EndDocumentPrefix) + "',EndDocumentPostfix='" + EscapeSqlText(EndDocumentPostfix) + "'";
            }
            sqlCommand.CommandText += " WHERE " + Column + " = " + ID;
            sqlCommand.ExecuteNonQuery();
            sqlCommand.Dispose();
        }

        /// <summary>
        /// The begin-number counterpart of UpdateDocumentEndNo. It writes DocumentBeginNo with
        /// BeginDocumentPrefix/BeginDocumentPostfix and has no table-specific case.
        /// </summary>
        public void UpdateDocumentBeginNo(string table, string Column, string DocNo, int ID, string BeginDocumentPrefix, string BeginDocumentPostfix)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand(false);
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "UPDATE " + table + " SET DocumentBeginNo = '" + EscapeSqlText(DocNo) + "',BeginDocumentPrefix='" + EscapeSqlText(BeginDocumentPrefix) + "',BeginDocumentPostfix='" + EscapeSqlText(BeginDocumentPostfix) + "'";
            sqlCommand.CommandText += " WHERE " + Column + " = " + ID;
            sqlCommand.ExecuteNonQuery();
            sqlCommand.Dispose();
        }

        // Dokuman numaraları ile ilgili islemler // End
        #region Van stock transaction
        public void decrementStock(int productId, int quantity, string factor, SqlCommonCommand sqlCommonCommand)
        {
            // Changes tblProduct.VanStock by quantity, with the operator text factor placed into
            // the SQL. Factor "-" and quantity 5 give "VanStock = VanStock - ?" bound to 5. An
            // unknown productId updates no row and raises no error. When the caller passes a
            // command, its connection and transaction are used.
            SqlCommonCommand sqlCommand = null;
            try
            {
                if (sqlCommonCommand == null)
                {
                    sqlCommand = sqlConnection.CreateCommand(false);
                }
                else
                {
                    sqlCommand = sqlCommonCommand;
                    // The reused command still holds the previous statement's parameters. The ?
                    // placeholder binds by position, so leftover parameters would bind the wrong
                    // value.
                    sqlCommand.Parameters.Clear();
                }
                sqlCommand.CommandText = "UPDATE tblProduct SET VanStock = VanStock " + factor + " ? " + "WHERE ID = " + productId + " ";
                // The parameter name doesn't matter here; only its position as the single ?
                // counts.
                sqlCommand.Parameters.Add(new SqlCommonParameter("VanStock", SqlDbType.Int)).Value = quantity;
                sqlCommand.ExecuteScalar();
            }
            catch
            {
                // With a transaction the whole transaction is rolled back and the user is told.
                // With or without one, the error goes up.
                if (sqlCommand._base.Transaction != null)
                {
                    // This rolls back the caller's transaction, so every statement already run on
                    // that command is undone, not only this update.
                    sqlCommand._base.Transaction.Rollback();
                    MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    throw;
                }
                throw;
            }
            finally
            {
                if (sqlCommonCommand == null)
                {
                    // Only a command created here is disposed. A command passed in belongs to the
                    // caller, who keeps using it and its transaction.
                    sqlCommand.Dispose();
                }
            }
        }
        /// <summary>
        /// Shorter form of the transaction insert. InsertTimeString becomes the TimeStamp,
        /// IsTransferred, OperatorId and ConnectionId are set to 0, and InsertTime is now. With
        /// OperatorId 0 the duplicate check is skipped and a row is always attempted.
        /// </summary>
        public void insertStockTransactionTable(int productID, int quantity, int factor, int OrderListId, int type, string Ref2, DateTime InsertTimeString, int WarehouseTypeId,int VisitID, SqlCommonCommand sqlCommand)
        {
            insertStockTransactionTable(productID, quantity, factor, InsertTimeString, OrderListId, type, Ref2, 0, 0, 0, DateTime.Now,WarehouseTypeId,VisitID,sqlCommand);

        }
        public void DataTableVanStockTransactionTable()
        {
            // Caches the OperatorId of rows with a nonzero operator whose TimeStamp falls in the
            // last three months. The 13-argument insert checks against this snapshot. Rows
            // inserted after it was taken aren't added, so the cache needs refilling to see them.
            dataTableVanStockTransactionTable = getDataTable("SELECT OperatorId FROM tblVanStockTransaction where OperatorId <> 0 AND TimeStamp > '" + DateTime.Now.AddMonths(-3).ToString("yyyy-MM-dd") + "'");
        }
        /// <summary>
        /// Records one van stock movement without a shared command. It returns 0 when OperatorId is
        /// positive and already in the cached snapshot, 1 after inserting, and -1 on any exception;
        /// the exception is swallowed.
        /// </summary>
        public int insertStockTransactionTable(int productID, int quantity, int factor, DateTime TransferTime, int OrderListId, int type, string Ref2, int IsTransferred, int OperatorId, int ConnectionId, DateTime InsertTime, int WarehouseTypeId,int VisitId)
        {
            DataRow[] filtred;
            try
            {
                if (OperatorId > 0)
                {
                    filtred = dataTableVanStockTransactionTable.Select("OperatorID=" + OperatorId);
                    if (filtred.Length > 0)
                    {
                        return 0;
                    }
                }
                

                SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                // Values are concatenated into the SQL; only Ref2 is escaped. Both times keep
                // milliseconds (yyyy-MM-dd HH:mm:ss.fff).
                sqlCommand.CommandText = "INSERT INTO tblVanStockTransaction (ProductId, Amount, Factor, TimeStamp, Ref1, Type, Ref2, IsTransferred, OperatorId, ConnectionId, InsertTime, WarehouseTypeId,VisitId) VALUES (" +
                    productID + ", " + quantity + "," + factor + ", '" + TransferTime.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ," + OrderListId + "," + type +
                    ",'" + EscapeSqlText(Ref2) + "', " + IsTransferred + ", " + OperatorId + ", " + ConnectionId + ", '" + InsertTime.ToString("yyyy-MM-dd HH:mm:ss.fff") +
                    "'," + WarehouseTypeId.ToString() + "," + VisitId +")";
                sqlCommand.ExecuteScalar();
                sqlCommand.Dispose(false);
                return 1;
            }
            catch
            {
                return -1;
                
            }
        }
        /// <summary>
        /// Transaction-aware insert. A positive OperatorId that already exists anywhere in
        /// tblVanStockTransaction returns 0 and nothing is inserted; otherwise it inserts and
        /// returns 1. Unlike the cache-based overload, this checks the live table, so rows added
        /// earlier in the same transaction count.
        /// </summary>
        public int insertStockTransactionTable(int productID, int quantity, int factor, DateTime TransferTime, int OrderListId, int type, string Ref2, int IsTransferred, int OperatorId, int ConnectionId, DateTime InsertTime, int WarehouseTypeId,int VisitId, SqlCommonCommand sqlCommonCommand)
        {
            SqlCommonCommand sqlCommand;
            if (sqlCommonCommand == null)
            {
                sqlCommand = sqlConnection.CreateCommand(false);
            }
            else
            {
                sqlCommand = sqlCommonCommand;
                sqlCommand.Parameters.Clear();
            }

            sqlCommand.CommandType = CommandType.Text;
            try
            {
                if (OperatorId > 0)
                {
                    sqlCommand.CommandText = "SELECT COUNT(ID) FROM tblVanStockTransaction WHERE OperatorId = " + OperatorId;
                    // The reader comes from the underlying SqlCe command and is closed in the
                    // inner finally. It must be closed before the same command runs the INSERT
                    // below.
                    SqlCeDataReader dr = sqlCommand._base.ExecuteReader(CommandBehavior.SingleResult);
                    try
                    {
                        if (dr.Read() && !dr.IsDBNull(0))
                        {
                            if (dr.GetInt32(0) > 0)
                            { 
                                return 0;
                            }
                        }
                    }
                    finally
                    {
                        dr.Close();
                    }
                }

                sqlCommand.CommandText = "INSERT INTO tblVanStockTransaction (ProductId, Amount, Factor, TimeStamp, Ref1, Type, Ref2, IsTransferred, OperatorId, ConnectionId, InsertTime, WarehouseTypeId,VisitId) VALUES (" +
                    productID + ", " + quantity + "," + factor + ", '" + TransferTime.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ," + OrderListId + "," + type +
                    ",'" + EscapeSqlText(Ref2) + "', " + IsTransferred + ", " + OperatorId + ", " + ConnectionId + ", '" + InsertTime.ToString("yyyy-MM-dd HH:mm:ss.fff") +
                    "'," + WarehouseTypeId.ToString() + "," + VisitId + ")";
                sqlCommand.ExecuteScalar();
                return 1;
            }
            catch
            {
                // Inside a transaction a failure rolls everything back, shows the message and
                // rethrows. Without a transaction it returns -1 instead of throwing.
                if (sqlCommand._base.Transaction != null)
                {
                    sqlCommand._base.Transaction.Rollback();
                    MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    throw;
                }
                sqlCommand.Dispose();
                return -1;
            }
            finally
            {
                if (sqlCommonCommand == null)
                {
                    sqlCommand.Dispose(false);
                }
            }

        }

        /// <summary>
        /// Clears all van stock history and sets VanStock to 0 on every tblVanStockDetail row. The
        /// two statements run separately, so a failure after the DELETE leaves the stock values
        /// untouched.
        /// </summary>
        public void ResetStock()
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "DELETE FROM tblVanStockTransaction";
            sqlCommand.ExecuteScalar();

            sqlCommand.CommandText = "UPDATE tblVanStockDetail SET VanStock = 0";
            sqlCommand.ExecuteScalar();

            sqlCommand.Dispose();
        }

        #endregion Vala stock transaction

        /// <summary>
        /// Inserts a tblVanStock row stamped with the current time. param is the name of the column
        /// that receives DocumentNo and goes into the SQL unescaped. It returns MAX(ID) as the new
        /// row's ID, which assumes the newest row has the highest ID. It returns 0 only when the
        /// scalar comes back null.
        /// </summary>
        public int InsertTransferVanStock(string DocumentNo, string param, string BeginDocumentPrefix, string BeginDocumentPostfix)
        {
            int result = 0;

            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "INSERT INTO tblVanStock (TimeStamp," + param + ",BeginDocumentPrefix,BeginDocumentPostfix) VALUES (GETDATE(),'" + EscapeSqlText(DocumentNo) + "','" + EscapeSqlText(BeginDocumentPrefix) + "','" + EscapeSqlText(BeginDocumentPostfix) + "') ;";            
            sqlCommand.ExecuteScalar();

            sqlCommand.CommandText = "SELECT MAX(ID) FROM tblVanStock";
            object o = sqlCommand.ExecuteScalar();
            if (o != null)
            {
                result = int.Parse(o.ToString());                
            }
            sqlCommand.Dispose();

            return result;
        }

        /// <summary>
        /// Reads column Fix of settings row Type as text, for example Fix "Prefix" and Type 1 gives
        /// the invoice prefix. DocumentEndNo is read as a 64-bit integer and turned into a string;
        /// every other column is read as a string. A missing row or NULL returns an empty string.
        /// </summary>
        public string GetDocumentPrePostFix(int Type, string Fix)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "SELECT " + Fix + " FROM tblDocumentSettings where ID = " + Type;

            SqlCommonDataReader dataReader = null;
            string tmp = "";
            try
            {
                dataReader = sqlCommand.ExecuteReader();
                if (dataReader.Read() && (!dataReader.IsDBNull(0)))
                {
                    if (Fix == "DocumentEndNo")
                    {
                        tmp = dataReader.GetInt64(0).ToString();
                    }
                    else
                    {
                        tmp = dataReader.GetString(0);
                    }
                }
            }
            finally
            {
                if (dataReader != null)
                {
                    dataReader.Close();
                }
                sqlCommand.Dispose();
            }

            return tmp;

        }

        /// <summary>
        /// Writes Value, escaped, into column PFix of settings row Type. The column name isn't
        /// escaped, so it must be a real column of tblDocumentSettings.
        /// </summary>
        public void UpdateDocumentPrePostFix(int Type, string PFix, string Value)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "UPDATE tblDocumentSettings SET " + PFix + " = '" + EscapeSqlText(Value) + "' ";
            sqlCommand.CommandText += " WHERE ID = " + Type;
            sqlCommand.ExecuteNonQuery();
            sqlCommand.Dispose();
        }
    }
}
