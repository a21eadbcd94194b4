/*
 * Uploads the device's unsynchronized invoices, orders and dispatches to a local SQL Server, then
 * copies the salesman's van stock from that server back into the device database. StartSync drives
 * a run in a fixed order: open a connection, resolve the salesman and warehouse on the server,
 * open a session row, sync order and invoice documents, sync dispatch documents, report what is
 * still unsynchronized, copy stock, and close the session with a result state. Both document
 * methods follow one pattern. They preload server ID mappings, queue tagged SqlCommand objects for
 * each document, replay them in a fixed order inside one transaction per document, and mark the
 * device row transferred only after commit. The open connection, session ID, session time,
 * salesman IDs and cached unit and warehouse tables are instance state that earlier steps fill and
 * later steps read, so the private methods depend on StartSync's call order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Net;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.src.Utils
{
    /// <summary>
    /// Holds the state of one sync run between the device database and the local server. Construct
    /// it with the device database and call StartSync. The private methods read fields that
    /// StartSync and CreateSession set, so calling them on their own would run with zero IDs and no
    /// connection.
    /// </summary>
    public class LocalServerSync
    {

        #region <<     Definition     >>

        /// <summary>
        /// Number of decimal places used when recomputing stock-line gross and VAT and the per-rate
        /// VAT totals. It starts at 2. CreateSession replaces it when COMPANY_SETTING holds a boxed
        /// int VALUE for CALCULATING_ROUNDING_PRECISION.
        /// </summary>
        private int CalculatingRoundingPrecision = 2;
        /// <summary>
        /// Number of decimal places applied to a price taken from the wildcard-only price list. It
        /// starts from Settings.PriceRoundDigits, and CreateSession may replace it from
        /// COMPANY_SETTING. Fallback prices from the unfiltered list are not rounded again with it.
        /// </summary>
        private int PriceRoundingPrecision = Settings.PriceRoundDigits;

        /// <summary>
        /// When this is empty, PrepareConnection tries each address listed in
        /// Settings.LocalServerAddress. When it is set, it is trimmed, given a trailing semicolon
        /// and an Application Name that carries SessionId, and opened directly.
        /// </summary>
        private string ConnectionString;
        /// <summary>
        /// Device-side database. It supplies the unsynchronized documents and their details, and it
        /// receives the transfer-state updates, the VanStock writes and the daily operation save.
        /// </summary>
        private clsDB DB;
        /// <summary>
        /// The single server connection used by every query, session update and per-document
        /// transaction in this class. PrepareConnection creates a new one each time it succeeds.
        /// </summary>
        private SqlConnection LocalServerConnection;
        /// <summary>
        /// Server ID of this run's DATABASE_APPLICATION_SESSION row, returned by CreateSession. It
        /// is written into INSERT_SESSION_ID of every inserted header and is the row FinishSession
        /// updates. Until CreateSession runs it is 0.
        /// </summary>
        int SessionId;
        /// <summary>
        /// Server clock at session start, read with GETDATE. It is INSERT_TIME for every row
        /// inserted in this run and the date that decides which price-list row is valid, so all
        /// documents of one run are priced at the same instant.
        /// </summary>
        DateTime SessionTime;
        /// <summary>
        /// The active salesman's ID on the device. It is matched against SALESMAN.MAIN_ID on the
        /// server and used inside the warehouse cache query.
        /// </summary>
        int SalesmanMainId;
        /// <summary>
        /// SALESMAN.ID of the matching server row. It is written into the session row and into
        /// invoice and order headers.
        /// </summary>
        int SalesmanLocalId;
        /// <summary>
        /// The server salesman's WAREHOUSE_ID. SyncProductStock reads stock only from this
        /// warehouse.
        /// </summary>
        int WarehouseLocalId;
        /// <summary>
        /// Collects EXT_CODE keys of server products whose VanStock update matched no device row,
        /// and StartSync lists them to the user. Nothing in this class clears it, so a reused
        /// instance keeps keys from earlier runs. Hashtable.Add throws when a key is already
        /// present.
        /// </summary>
        Hashtable htUnSyncProductExtCodeList = new Hashtable();
        /// <summary>
        /// Server UNIT rows as ID/MAIN_ID pairs. Whichever sync method needs it first loads it, and
        /// it is then reused for the rest of the instance's life.
        /// </summary>
        DataTable dtLocalServerUnit;
        /// <summary>
        /// Server warehouses tagged with a TYPE code: 0 for each warehouse whose own TYPE is 0, 1
        /// for the salesman's WAREHOUSE_ID, 11 for BACK_ORDER_WAREHOUSE_ID and 12 for
        /// BACK_ORDER_SCRAP_WAREHOUSE_ID. It is loaded once and shared by both sync methods.
        /// </summary>
        DataTable dtLocalServerWarehouse;

        #endregion

        #region <<     Helper Methods     >>

        /// <summary>
        /// Pairs a prepared SqlCommand with a tag string. All commands for one document go into a
        /// list, and the transaction step selects them by tag with Find or FindAll. Each tag
        /// written when queueing must therefore match, character for character, the tag searched
        /// for when executing, or that command is silently skipped.
        /// </summary>
        class SpecifiedSlqCommand
        {
            public string Type;
            /// <summary>
            /// Holds the text and parameters to replay. The transaction step copies them into the
            /// per-document LocalServerCommand instead of executing this object.
            /// </summary>
            public SqlCommand Command;
        }

        #endregion

        #region <<     General Methods     >>

        /// <summary>
        /// Stores the device database only. No server connection exists until StartSync calls
        /// PrepareConnection.
        /// </summary>
        public LocalServerSync(clsDB DB)
        {
            this.DB = DB;
        }

        #region <<     StartSync     >>

        /// <summary>
        /// Runs one full sync. It returns true only when the connection opened and every step
        /// through the final message finished without an exception. Salesman lookup failures show a
        /// message and return false before a session row exists. Any later exception reaches the
        /// outer catch, which tries to mark the session FAILED, logs, shows a message, saves an
        /// error record and returns false.
        /// </summary>
        public bool StartSync()
        {
            try
            {
                // PrepareConnection shows its own message on failure, so a false result here only
                // skips to returning false.
                if (PrepareConnection())
                {
                    // Set when any invoice, dispatch or product is left unsynchronized. It decides
                    // between the two completed session states.
                    bool HaveUnsynchronizedRecords = false;
                    DataRow dr = null;

                    try
                    {
                        // Finds the server salesman whose MAIN_ID equals the device's active
                        // salesman ID. Rows[0] throws when no row matches, and the outer catch
                        // turns that into a log entry, a message and a false return.
                        SalesmanMainId = DB.getActiveSalesMan().ID;
                        dr = GetDataTable("SELECT ID, WAREHOUSE_ID FROM SALESMAN WHERE MAIN_ID = " + SalesmanMainId).Rows[0];
                        SalesmanLocalId = (int)dr["ID"];
                        // The cast throws when WAREHOUSE_ID is DBNull, so a salesman without a
                        // warehouse gets a separate message. Both failure paths return before
                        // CreateSession, so no session row is left open.
                        try
                        {
                            WarehouseLocalId = (int)dr["WAREHOUSE_ID"];
                        }
                        catch
                        {
                            Common.Log(LogType.Error, "Error: Salesman warehouse can't find on local server");
                            MessageBox.Show("Satıcı ürün deposu mevcut değil!");
                            System.GC.Collect();
                            return false;
                        }
                    }
                    catch
                    {
                        Common.Log(LogType.Error, "Error: Salesman can't find on local server");
                        MessageBox.Show("Yerel sunucuda satıcı tanımı bulunamadı!");
                        System.GC.Collect();
                        return false;
                    }


                    // The session row must exist before any document is built, because every
                    // inserted header carries SessionId and SessionTime.
                    CreateSession();
                    // Runs the connection setup again now that SessionId is set. Its return value
                    // is not checked, so the run continues with whatever LocalServerConnection now
                    // refers to.
                    PrepareConnection();
                    // Invoices and orders are uploaded before dispatches. Each method catches
                    // per-document errors itself, so one bad document does not stop the rest.
                    // Errors raised during preloading escape to the outer catch.
                    SyncOrderInvoiceDocuments();
                    SyncDispatchDocuments();

                    // Re-reads the device list after the upload. Any row still returned is
                    // reported, and the session is marked as completed with a problem.
                    DataTable dtUnSynchronizedOrderInvoiceDocument = DB.GetUnSynchronizedOrderInvoiceTable(2);
                    if (dtUnSynchronizedOrderInvoiceDocument.Rows.Count > 0)
                    {
                        // Builds a quoted, comma-separated list. For codes A1 and B2 it becomes
                        // "A1","B2", after the Substring below drops the trailing comma.
                        string BeginCode = "";

                        foreach (DataRow dr2 in dtUnSynchronizedOrderInvoiceDocument.Rows)
                        {
                            BeginCode = BeginCode + "\"" + dr2["DocumentBeginNo"].ToString() + "\",";
                        }

                        // One code and several codes only change the wording of the message.
                        if (dtUnSynchronizedOrderInvoiceDocument.Rows.Count == 1)
                        {
                            MessageBox.Show(BeginCode.Substring(0, BeginCode.Length - 1) + " kodlu fatura aktarılamadı!");
                        }
                        else
                        {
                            MessageBox.Show(BeginCode.Substring(0, BeginCode.Length - 1) + " kodlu faturalar aktarılamadı!");
                        }

                        // A fixed follow-up message is shown after the list of codes, whatever
                        // their number.
                        MessageBox.Show("Aktarılamayan faturaların miktarları stoklarınızdan düşülmedi! Güncel stoklarınız bu faturalar dahil edilmeden hesaplandı! Focus Engine programından tanımlamaları güncelleyip yeniden deneyiniz.");

                        HaveUnsynchronizedRecords = true;
                    }

                    // Same check for dispatch documents, reusing the variable. Here the one-code
                    // and several-code messages are identical.
                    dtUnSynchronizedOrderInvoiceDocument = DB.GetUnSynchronizedDispatchTable();
                    if (dtUnSynchronizedOrderInvoiceDocument.Rows.Count > 0)
                    {
                        string BeginCode = "";

                        foreach (DataRow dr2 in dtUnSynchronizedOrderInvoiceDocument.Rows)
                        {
                            BeginCode = BeginCode + "\"" + dr2["DocumentBeginNo"].ToString() + "\",";
                        }

                        if (dtUnSynchronizedOrderInvoiceDocument.Rows.Count == 1)
                        {
                            MessageBox.Show(BeginCode.Substring(0, BeginCode.Length - 1) + " kodlu irsaliye aktarılamadı!");
                        }
                        else
                        {
                            MessageBox.Show(BeginCode.Substring(0, BeginCode.Length - 1) + " kodlu irsaliye aktarılamadı!");
                        }

                        MessageBox.Show("Aktarılamayan irsaliyelerin miktarları stoklarınızdan düşülmedi! Güncel stoklarınız bu irsaliyeler dahil edilmeden hesaplandı! Focus Engine programından tanımlamaları güncelleyip yeniden deneyiniz.");

                        HaveUnsynchronizedRecords = true;
                    }

                    System.GC.Collect();
                    // Stock is copied after both upload steps. Every server product that cannot be
                    // matched on the device adds its EXT_CODE to htUnSyncProductExtCodeList, which
                    // is checked next.
                    SyncProductStock();
                    if (htUnSyncProductExtCodeList.Count > 0)
                    {
                        string UnSyncProdExtCode = "";

                        // Hashtable key order is not defined, so the product codes may appear in
                        // any order in the message.
                        foreach (object Key in htUnSyncProductExtCodeList.Keys)
                        {
                            UnSyncProdExtCode = UnSyncProdExtCode + "\"" + Key + "\",";
                        }

                        if (htUnSyncProductExtCodeList.Count == 1)
                        {
                            MessageBox.Show(UnSyncProdExtCode.Substring(0, UnSyncProdExtCode.Length - 1) + " kodlu ürün dağıtım listenizde bulunmadığı için stoklarınız aktarılamadı!");
                        }
                        else
                        {
                            MessageBox.Show(UnSyncProdExtCode.Substring(0, UnSyncProdExtCode.Length - 1) + " kodlu ürünler dağıtım listenizde bulunmadığı için stoklarınız aktarılamadı!");
                        }

                        HaveUnsynchronizedRecords = true;
                    }

                    // A leftover of any kind marks the session COMPLETED_WITH_PROBLEM. The method
                    // still returns true in that case.
                    if (HaveUnsynchronizedRecords)
                    {
                        FinishSession(LocalServerSessionStates.COMPLETED_WITH_PROBLEM);
                    }
                    else
                    {
                        FinishSession(LocalServerSessionStates.COMPLETED_SUCCESSFULLY);
                    }

                    // Clears both printed flags of DailyOperations and saves them through
                    // DB.SaveDailyOperation once the new stock values are in place.
                    DailyOperations.DailyStockPrinted = false;
                    DailyOperations.TransferredStockPrinted = false;
                    DB.SaveDailyOperation();

                    MessageBox.Show("Yerel stok belgesi eşleme tamamlandı.");
                    return true;
                }

                // Reached only when PrepareConnection returned false.
                return false;
            }
            catch (Exception Ex)
            {
                // FinishSession can throw here as well, for example when the connection or session
                // row was never created. Its exception is swallowed so the original error is still
                // logged and reported.
                try { FinishSession(LocalServerSessionStates.FAILED); }
                catch { }

                Common.Log(LogType.Error, "Error: " + Ex.Message + "    StackTrace: " + Ex.StackTrace);
                MessageBox.Show("Yerel stok belgesi eşlemesi sırasında hata meydana geldi!");
                clsXmlGenerator.SaveError("Error: " + Ex.Message + "    StackTrace: " + Ex.StackTrace);
            }
            finally
            {
                // Runs on every exit from the try, including the early returns after a failed
                // salesman lookup.
                System.GC.Collect();
            }
            return false;
        }
        #endregion

        #region <<     Connection     >>

        /// <summary>
        /// Opens LocalServerConnection and returns true when a connection opens. On failure it logs
        /// the last SqlException text, shows a message chosen by that exception's error number, and
        /// returns false. Any other exception gets a generic message and false.
        /// </summary>
        private bool PrepareConnection()
        {
            // Stays empty unless a SqlException was caught, so the Common.Log call below may log
            // an empty string.
            string Message = "";
            string[] ConnectionCollection;
            // Starts at 1, so when no SqlException was caught the generic message is chosen below.
            int ErrorNumber = 1;
            try
            {
                if (string.IsNullOrEmpty(ConnectionString))
                {
                    // Failures in these two calls are swallowed, so the connection attempts below
                    // run either way.
                    try
                    {
                        GPRSConnection.Setup("http://w3c.org");
                        GPRSConnection.ReleaseAll();
                    }
                    catch { }

                    // The setting may list several connection strings separated by "&&". They are
                    // tried in the order given.
                    ConnectionCollection = GetConnectionStrings();
                    // Rejects an empty split result, or a result of several entries whose first
                    // entry is empty.
                    if (ConnectionCollection.Length < 1 || (ConnectionCollection.Length > 1 && ConnectionCollection[0] == ""))
                    {
                        Common.Log(LogType.Error, "Error: Can't get Connection string");
                        MessageBox.Show("Yerel sunucuya bağlantı bilgileri alınamadı!");
                        return false;
                    }

                    // Returns on the first string that opens. When every attempt fails, only the
                    // last SqlException's message and number are kept for the report below.
                    // Exceptions of other types leave the loop and reach the outer catch.
                    for (int i = 0; i < ConnectionCollection.Length; i++)
                    {
                        try
                        {
                            // Each attempt replaces the field with a new connection object,
                            // including attempts that fail to open.
                            LocalServerConnection = new SqlConnection(ConnectionCollection[i]);
                            LocalServerConnection.Open();
                            return true;
                        }
                        catch (SqlException Ex)
                        {
                            Message = "Error: " + Ex.Message + "    StackTrace: " + Ex.StackTrace;
                            ErrorNumber = Ex.Number;
                        }
                    }
                }
                else
                {
                    // Normalizes the end of the string so the appended Application Name becomes
                    // its own key. For example, "Server=x" becomes "Server=x;" before the append.
                    ConnectionString = ConnectionString.Trim();
                    if (ConnectionString[ConnectionString.Length - 1] != ';')
                    {
                        ConnectionString = ConnectionString + ";";
                    }

                    try
                    {
                        // The application name embeds SessionId, which is still 0 if CreateSession
                        // has not run yet.
                        ConnectionString = ConnectionString + "Application Name=FocusMobileTerminal [APON=LocalServerSync] [DASID=" + SessionId + "]";
                        LocalServerConnection = new SqlConnection(ConnectionString);
                        LocalServerConnection.Open();
                    }
                    catch (SqlException Ex)
                    {
                        Message = "Error: " + Ex.Message + "    StackTrace: " + Ex.StackTrace;
                        ErrorNumber = Ex.Number;
                    }
                }

                // Logs whatever message was collected; it is empty when no SqlException occurred.
                Common.Log(Message);
                // Error numbers 17 and 18456 each get a specific message. Every other number,
                // including the starting value 1, gets the generic one.
                if (ErrorNumber == 17)
                {
                    MessageBox.Show("Yerel sunucu bağlantısı yok!");
                }
                else if (ErrorNumber == 18456)
                {
                    MessageBox.Show("Yerel sunucu bağlantısı kullanıcı yetkisi alınamadı!");
                }
                else
                {
                    MessageBox.Show("Yerel sunucuya bağlantı kurulamadı!");
                }
                return false;
            }
            catch (Exception Ex)
            {
                Common.Log(LogType.Error, "Error: Message : " + Ex.Message + "    StackTrace: " + Ex.StackTrace);
                MessageBox.Show("Yerel sunucuya bağlantı kurulamadı!");
                return false;
            }
        }

        /// <summary>
        /// Splits Settings.LocalServerAddress on "&amp;&amp;". In each entry it replaces the first
        /// "ppp_peer", matched case-insensitively, with the text of the first address DNS returns
        /// for PPP_Peer. All other text is returned unchanged.
        /// </summary>
        private string[] GetConnectionStrings()
        {

            string[] ConnectionCollection = System.Text.RegularExpressions.Regex.Split(Settings.LocalServerAddress, "&&");
            for (int i = 0; i < ConnectionCollection.Length; i++)
            {
                // Any failure is swallowed and leaves that entry as it was. This covers a failed
                // lookup or an empty address list.
                try
                {
                    // The search runs on a lower-cased copy. The same index and the 8 characters
                    // of "ppp_peer" are then removed from the original entry, so the rest of its
                    // casing is kept.
                    int StartIndex = ConnectionCollection[i].ToLower().IndexOf("ppp_peer");
                    if (StartIndex >= 0)
                    {
                        string PPP_Connection_String = ConnectionCollection[i].Remove(StartIndex, 8).Insert(StartIndex, Dns.GetHostEntry("PPP_Peer").AddressList[0].ToString());
                        ConnectionCollection[i] = PPP_Connection_String;
                    }
                }
                catch
                {

                }
            }
            // Entries are returned in their original order, which is the order PrepareConnection
            // tries them.
            return ConnectionCollection;
        }

        #endregion

        #region <<     Helper Methods     >>

        /// <summary>
        /// Runs a statement on LocalServerConnection with no parameters and no transaction, and
        /// returns the affected-row count. Callers must put every value into the text.
        /// </summary>
        private int ExecuteNonQuery(string Query)
        {
            SqlCommand SqlComm = new SqlCommand(Query, LocalServerConnection);
            int len = SqlComm.ExecuteNonQuery();
            return len;
        }

        /// <summary>
        /// Returns the first column of the first row, or null for an empty result. It takes no
        /// parameters and no transaction.
        /// </summary>
        private object ExecuteScalar(string Query)
        {

            SqlCommand SqlComm = new SqlCommand(Query, LocalServerConnection);
            object Object = SqlComm.ExecuteScalar();
            return Object;
        }

        /// <summary>
        /// Fills a new DataSet and returns its table named "DataTable". The query text must already
        /// contain every value, and it runs outside any transaction.
        /// </summary>
        private DataTable GetDataTable(string Query)
        {
            SqlDataAdapter SqlDA = new SqlDataAdapter(Query, LocalServerConnection);
            DataSet SqlDS = new DataSet();
            SqlDA.Fill(SqlDS, "DataTable");
            return SqlDS.Tables["DataTable"];
        }

        /// <summary>
        /// Works like the plain overload but binds the given parameters to the adapter's select
        /// command. A SqlParameter can belong to only one command's collection, so the list must
        /// not be reused elsewhere. Both callers build a fresh list for each run.
        /// </summary>
        private DataTable GetDataTable(string Query, List<SqlParameter> Parameters)
        {
            SqlDataAdapter SqlDA = new SqlDataAdapter(Query, LocalServerConnection);
            foreach (SqlParameter Parameter in Parameters)
            {
                SqlDA.SelectCommand.Parameters.Add(Parameter);
            }
            DataSet SqlDS = new DataSet();
            SqlDA.Fill(SqlDS, "DataTable");
            return SqlDS.Tables["DataTable"];
        }

        /// <summary>
        /// Reads the server's current time and this client's network address in one round trip.
        /// CreateSession takes SessionTime and CLIENT_IP from this row.
        /// </summary>
        private DataRow GetSQLServerConnectionInfo()
        {
            string Query = "SELECT GETDATE() AS SERVER_TIME, CONNECTIONPROPERTY('CLIENT_NET_ADDRESS') AS CLIENT_NET_ADDRESS";
            DataRow dr = GetDataTable(Query).Rows[0];
            return dr;
        }

        #endregion

        #region <<     Session     >>

        /// <summary>
        /// Inserts this run's session row with STATE_ID 1 and reads back its ID through an OUTPUT
        /// table variable. It then loads the two rounding settings. SessionTime is assigned inside
        /// the parameter setup, so it comes from the server clock, while CLIENT_START_TIME uses the
        /// device clock.
        /// </summary>
        private void CreateSession()
        {
            DataRow dr = GetSQLServerConnectionInfo();

            // The command has no transaction, so the session row is committed immediately and is
            // not undone by later rollbacks of document transactions.
            SqlCommand command = LocalServerConnection.CreateCommand();

            command.CommandText = @"DECLARE @INSERTED_ROWS AS TABLE (Id INT) ";
            command.CommandText += @"INSERT INTO DATABASE_APPLICATION_SESSION (APPLICATION_ID, SALESMAN_ID, SERVER_START_TIME, CLIENT_START_TIME, CLIENT_HARDWARE_ID, CLIENT_OPERATING_SYSTEM, CLIENT_IP, CLIENT_VERSION, STATE_ID) ";
            // OUTPUT ... INTO a table variable, followed by the SELECT appended below, makes the
            // new ID the scalar result of the batch.
            command.CommandText += @"OUTPUT inserted.ID INTO @INSERTED_ROWS ";
            command.CommandText += @"VALUES (6, @SALESMAN_ID, @SERVER_START_TIME, @CLIENT_START_TIME, @CLIENT_HARDWARE_ID, @CLIENT_OPERATING_SYSTEM, @CLIENT_IP, @CLIENT_VERSION, @STATE_ID); ";

            command.Parameters.Add(new SqlParameter("@SALESMAN_ID", SqlDbType.Int)).Value = SalesmanLocalId;
            // Chained assignment: the server time from GetSQLServerConnectionInfo goes into both
            // the parameter and the SessionTime field.
            command.Parameters.Add(new SqlParameter("@SERVER_START_TIME", SqlDbType.DateTime)).Value = SessionTime = (DateTime)dr["SERVER_TIME"];
            command.Parameters.Add(new SqlParameter("@CLIENT_START_TIME", SqlDbType.DateTime)).Value = DateTime.Now;
            command.Parameters.Add(new SqlParameter("@CLIENT_HARDWARE_ID", SqlDbType.NVarChar)).Value = DeviceID.GetDeviceID();
            command.Parameters.Add(new SqlParameter("@CLIENT_OPERATING_SYSTEM", SqlDbType.NVarChar)).Value = "Operating System: Windows Mobile  Language: " + CultureInfo.CurrentCulture;
            // The cast throws if CLIENT_NET_ADDRESS comes back as DBNull. That exception reaches
            // StartSync's catch.
            command.Parameters.Add(new SqlParameter("@CLIENT_IP", SqlDbType.NVarChar)).Value = (string)dr["CLIENT_NET_ADDRESS"];
            command.Parameters.Add(new SqlParameter("@CLIENT_VERSION", SqlDbType.NVarChar)).Value = Settings.Version;
            command.Parameters.Add(new SqlParameter("@STATE_ID", SqlDbType.Int)).Value = 1;

            command.CommandText += @"SELECT ID FROM @INSERTED_ROWS;";

            // The scalar is the inserted ID. Every later header insert and FinishSession depend on
            // it.
            SessionId = (int)command.ExecuteScalar();

            // Each of the two keywords is applied in its own try. A missing row, or a VALUE that
            // is not a boxed int, keeps that field's current value without affecting the other
            // field.
            DataTable dt = GetDataTable("SELECT KEYWORD, VALUE FROM COMPANY_SETTING WHERE KEYWORD IN ('PRICE_ROUNDING_PRECISION', 'CALCULATING_ROUNDING_PRECISION')");
            try
            {
                this.PriceRoundingPrecision = (int)dt.Select("KEYWORD = 'PRICE_ROUNDING_PRECISION'")[0]["VALUE"];
            }
            catch { }
            try
            {
                this.CalculatingRoundingPrecision = (int)dt.Select("KEYWORD = 'CALCULATING_ROUNDING_PRECISION'")[0]["VALUE"];
            }
            catch { }
        }


        /// <summary>
        /// Stamps both finish times and the given state on this run's session row.
        /// SERVER_FINISH_TIME uses GETDATE, while CLIENT_FINISH_TIME comes from the device clock.
        /// </summary>
        private void FinishSession(LocalServerSessionStates LocalServerSessionState)
        {
            SqlCommand command = LocalServerConnection.CreateCommand();

            command.CommandText = "UPDATE DATABASE_APPLICATION_SESSION SET SERVER_FINISH_TIME = GETDATE(), CLIENT_FINISH_TIME = @CLIENT_FINISH_TIME, STATE_ID = @STATE_ID WHERE ID = @SESSION_ID; ";

            // The state is stored as the enum's integer value.
            command.Parameters.Add(new SqlParameter("@CLIENT_FINISH_TIME", SqlDbType.DateTime)).Value = DateTime.Now;
            command.Parameters.Add(new SqlParameter("@STATE_ID", SqlDbType.Int)).Value = (int)LocalServerSessionState;
            command.Parameters.Add(new SqlParameter("@SESSION_ID", SqlDbType.Int)).Value = SessionId;

            command.ExecuteScalar();
        }
        #endregion

        #region <<     SyncStock     >>

        /// <summary>
        /// Copies server stock of the salesman's warehouse into device tblProduct.VanStock, then
        /// sets VanStock to 0 for every device product not updated. A server product whose update
        /// touches no device row is recorded by EXT_CODE in htUnSyncProductExtCodeList for
        /// StartSync to report.
        /// </summary>
        private void SyncProductStock()
        {
            // Only non-zero quantities are read. A product absent here ends with VanStock 0
            // through the reset below.
            DataTable dt = GetDataTable("SELECT P.MAIN_ID, P.EXT_CODE, PWS.QUANTITY FROM PRODUCT_WAREHOUSE_STOCK AS PWS INNER JOIN PRODUCT AS P ON P.ID = PWS.PRODUCT_ID WHERE PWS.QUANTITY <> 0 AND PWS.WAREHOUSE_ID = " + WarehouseLocalId);
            if (dt.Rows.Count > 0)
            {
                string QueryOKProductID = "";
                Hashtable htOKProducts = new Hashtable();

                foreach (DataRow dr in dt.Rows)
                {
                    // Convert.ToInt32 rounds to the nearest integer with ties going to even, so
                    // 12.5 becomes 12 and 13.5 becomes 14. A return value below 1 means no device
                    // product has an Id equal to the server MAIN_ID.
                    if (DB.ExecuteNonQuery("UPDATE tblProduct SET VanStock = " + Convert.ToInt32(dr["QUANTITY"]) + " WHERE Id = " + dr["MAIN_ID"]) < 1)
                    {
                        // Hashtable.Add throws on a key that is already present. Two unmatched
                        // rows with the same EXT_CODE therefore end the run through StartSync's
                        // catch.
                        htUnSyncProductExtCodeList.Add(dr["EXT_CODE"], string.Empty);
                    }
                    else
                    {
                        htOKProducts.Add(dr["MAIN_ID"], string.Empty);
                        // Builds the ID list for the NOT IN clause. For MAIN_IDs 5 and 9 it reads
                        // "5,9," and the trailing comma is cut before use.
                        QueryOKProductID = QueryOKProductID + dr["MAIN_ID"] + ",";
                    }
                }
                // With at least one match, every other device product is reset to 0. With no
                // match, all products are reset.
                if (htOKProducts.Count > 0)
                {
                    DB.ExecuteNonQuery("UPDATE tblProduct SET VanStock = 0 WHERE Id NOT IN (" + QueryOKProductID.Substring(0, QueryOKProductID.Length - 1) + ")");
                }
                else
                {
                    DB.ExecuteNonQuery("UPDATE tblProduct SET VanStock = 0");
                }
            }
            else
            {
                // An empty server stock list means every device product gets VanStock 0.
                DB.ExecuteNonQuery("UPDATE tblProduct SET VanStock = 0");
            }
        }

        #endregion

        #region <<     SyncOrderInvoiceDocument     >>

        /// <summary>
        /// Uploads device invoices and orders. It takes device rows in transfer state 2 or 3 and
        /// drops those the server already holds as cancelled. It then preloads server IDs for
        /// products, prices, units, customers, warehouses and campaigns. For each document it
        /// queues tagged commands and replays them in one transaction. A failed document is logged,
        /// rolled back and keeps its state for the next run; a committed one is set to state 1 on
        /// the device.
        /// </summary>
        private void SyncOrderInvoiceDocuments()
        {
            // The argument 2 is passed through to the device query unchanged, as StartSync does
            // when it re-checks later.
            DataTable dtUnsyncDocuments = DB.GetUnSynchronizedOrderInvoiceTable(2);
            // Only transfer states 2 and 3 are uploaded. Other rows the device query returns are
            // ignored here.
            DataRow[] drUnsyncDocuments = dtUnsyncDocuments.Select("LocalServerTransferState = 2 OR LocalServerTransferState = 3");

            // Starting with empty tables keeps the campaign-table variables non-null when no
            // document uses that kind of campaign.
            DataTable dtCampaigns = new DataTable();
            DataTable dtCampaigns_OverItem = new DataTable();
            DataTable dtCampaigns_OverAll = new DataTable();
            DataTable dtCampaigns_PromotionToItem = new DataTable();

            string QueryStringUniqueCode = "";
            List<SqlParameter> UniqueCodeParameters = new List<SqlParameter>();
            // Nothing happens when no document qualifies.
            if (drUnsyncDocuments.Length > 0)
            {
                int i;
                for (i = 0; i < drUnsyncDocuments.Length; i++)
                {
                    // Builds named placeholders. For three documents the list reads
                    // @UNIQUE_CODE_0,@UNIQUE_CODE_1,@UNIQUE_CODE_2 once the trailing comma is
                    // removed, and each placeholder gets its own parameter.
                    QueryStringUniqueCode = QueryStringUniqueCode + "@UNIQUE_CODE_" + i + ",";
                    SqlParameter UniqueCodeParameter = new SqlParameter("@UNIQUE_CODE_" + i, SqlDbType.NVarChar);
                    UniqueCodeParameter.Value = (string)drUnsyncDocuments[i]["UniqueId"];
                    UniqueCodeParameters.Add(UniqueCodeParameter);
                }
                QueryStringUniqueCode = QueryStringUniqueCode.Remove(QueryStringUniqueCode.Length - 1, 1);
                // Searches both invoice and order tables, so dt holds every code the server
                // already has, with its cancel flag. The per-document step uses dt to choose
                // between inserting and cancelling.
                DataTable dt = GetDataTable("SELECT UNIQUE_CODE, IS_CANCELLED FROM INVOICE_LIST WHERE UNIQUE_CODE IN (" + QueryStringUniqueCode + ") UNION ALL SELECT UNIQUE_CODE, IS_CANCELLED FROM ORDER_LIST WHERE UNIQUE_CODE IN (" + QueryStringUniqueCode + ")", UniqueCodeParameters);

                // ** Focus.Engine'da iptal olan belgeler yeniden aktarılmaya çalışılırsa, belgeleri FE iptal etmeli. ** //

                DataRow[] temp_drow = dt.Select("IS_CANCELLED = TRUE");
                // Documents already cancelled on the server are marked transferred (state 1) on
                // the device and removed from the working list without being sent.
                string QueryStringAlreadyCancelled = "";
                if (temp_drow.Length > 0)
                {
                    for (int j = 0; j < temp_drow.Length; j++)
                    {
                        QueryStringAlreadyCancelled = QueryStringAlreadyCancelled + "'" + (string)temp_drow[j]["UNIQUE_CODE"] + "',";
                    }
                    QueryStringAlreadyCancelled = QueryStringAlreadyCancelled.Remove(QueryStringAlreadyCancelled.Length - 1, 1);

                    DB.ExecuteScalar("UPDATE tblOrderList SET LocalServerTransferState = 1 WHERE UniqueId IN(" + QueryStringAlreadyCancelled + ")");

                    // Re-selects from the same device table with NOT IN over the quoted codes, so
                    // the per-document loop never sees those documents.
                    drUnsyncDocuments = dtUnsyncDocuments.Select("(LocalServerTransferState = 2 OR LocalServerTransferState = 3) AND UniqueId NOT IN (" + QueryStringAlreadyCancelled + ")");
                }

                // The list can be empty after that filter, in which case nothing more is done.
                if (drUnsyncDocuments.Length > 0)
                {
                    // Collects device document IDs for the detail query, for example "12,15" for
                    // IDs 12 and 15.
                    string QueryStringDocumentId = "";
                    for (i = 0; i < drUnsyncDocuments.Length; i++)
                    {
                        QueryStringDocumentId = QueryStringDocumentId + drUnsyncDocuments[i]["Id"] + ",";
                    }
                    QueryStringDocumentId = QueryStringDocumentId.Remove(QueryStringDocumentId.Length - 1, 1);
                    DataTable dtUnsyncDetails = DB.GetUnSynchronizedOrderInvoiceDetailTable(QueryStringDocumentId);

                    string QueryStringProductId = "";
                    Hashtable htProductId = new Hashtable();
                    // Collects distinct product IDs from all detail rows; the Hashtable only keeps
                    // duplicates out of the ID string. If no detail has a ProductId, the string
                    // stays empty and the Substring below throws. That happens outside the
                    // per-document try, so the run ends in StartSync's catch.
                    foreach (DataRow dr in dtUnsyncDetails.Select("ProductId IS NOT NULL"))
                    {
                        if (!htProductId.ContainsKey(dr["ProductId"]))
                        {
                            htProductId.Add(dr["ProductId"], string.Empty);
                            QueryStringProductId = QueryStringProductId + dr["ProductId"] + ",";
                        }
                    }
                    QueryStringProductId = QueryStringProductId.Substring(0, QueryStringProductId.Length - 1);

                    // Maps device product IDs, stored as server MAIN_ID, to server PRODUCT.ID.
                    // Every later product lookup uses Select(...)[0] on this table, so a product
                    // missing here fails its document.
                    DataTable dtProducts = GetDataTable("SELECT ID, MAIN_ID FROM PRODUCT WHERE MAIN_ID IN (" + QueryStringProductId + ")");

                    // Prices rounded in SQL to Settings.PriceRoundDigits. Only rows with
                    // CURRENT_STATE_ID -1 whose seven pattern columns are all null, empty, '%' or
                    // '*' are kept. They are sorted so that, within each product, the highest
                    // COMPANY_ID and then the highest ID come first.
                    DataTable dtPrices = GetDataTable("SELECT PL.MAIN_ID AS ID, PL.PRODUCT_ID, ROUND(PL.PRICE, " + Settings.PriceRoundDigits + ") AS PRICE, PL.BEGIN_DATE, PL.END_DATE, PL.COMPANY_ID FROM PRICE_LIST AS PL, PRODUCT AS P WHERE P.MAIN_ID IN (" + QueryStringProductId + ") AND PL.PRODUCT_ID = P.ID AND PL.CURRENT_STATE_ID = -1 " +
                                                        " AND (PL.PATTERN1 IS NULL OR PL.PATTERN1 = '%' OR PL.PATTERN1 = '' OR PL.PATTERN1 = '*')" +
                                                        " AND (PL.PATTERN2 IS NULL OR PL.PATTERN2 = '%' OR PL.PATTERN2 = '' OR PL.PATTERN2 = '*')" +
                                                        " AND (PL.PATTERN3 IS NULL OR PL.PATTERN3 = '%' OR PL.PATTERN3 = '' OR PL.PATTERN3 = '*')" +
                                                        " AND (PL.PATTERN4 IS NULL OR PL.PATTERN4 = '%' OR PL.PATTERN4 = '' OR PL.PATTERN4 = '*')" +
                                                        " AND (PL.PATTERN5 IS NULL OR PL.PATTERN5 = '%' OR PL.PATTERN5 = '' OR PL.PATTERN5 = '*')" +
                                                        " AND (PL.PATTERN6 IS NULL OR PL.PATTERN6 = '%' OR PL.PATTERN6 = '' OR PL.PATTERN6 = '*')" +
                                                        " AND (PL.PATTERN7 IS NULL OR PL.PATTERN7 = '%' OR PL.PATTERN7 = '' OR PL.PATTERN7 = '*')" +
                                                        " ORDER BY PL.PRODUCT_ID, PL.COMPANY_ID DESC, PL.ID DESC");

                    // The same price rows without the pattern filter. They are used only when no
                    // wildcard-only row covers SessionTime.
                    DataTable dtPricesWithNoUniversalCodes = GetDataTable("SELECT PL.MAIN_ID AS ID, PL.PRODUCT_ID, ROUND(PL.PRICE, " + Settings.PriceRoundDigits + ") AS PRICE, PL.BEGIN_DATE, PL.END_DATE, PL.COMPANY_ID FROM PRICE_LIST AS PL, PRODUCT AS P WHERE P.MAIN_ID IN (" + QueryStringProductId + ") AND PL.PRODUCT_ID = P.ID AND PL.CURRENT_STATE_ID = -1 " +
                                                        " ORDER BY PL.PRODUCT_ID, PL.COMPANY_ID DESC, PL.ID DESC");

                    // Loaded once per instance and shared with SyncDispatchDocuments.
                    if (dtLocalServerUnit == null)
                    {
                        dtLocalServerUnit = GetDataTable("SELECT ID, MAIN_ID FROM UNIT");
                    }

                    #region <<     Customer     >>

                    // Distinct customer MAIN_IDs of the documents. If no document has a customer,
                    // the string is empty and Substring(0, -1) throws, ending the run in
                    // StartSync's catch.
                    string QueryStringCustomerId = "";
                    Hashtable htCustomerId = new Hashtable();
                    foreach (DataRow dr in drUnsyncDocuments)
                    {
                        if (dr["CustomerMainId"] != DBNull.Value && !htCustomerId.ContainsKey(dr["CustomerMainId"]))
                        {
                            htCustomerId.Add(dr["CustomerMainId"], string.Empty);
                            QueryStringCustomerId = QueryStringCustomerId + dr["CustomerMainId"] + ",";
                        }
                    }

                    // Besides the server customer ID, the billing and shipping address IDs are
                    // copied into each header from this table.
                    DataTable dtCustomers = GetDataTable("SELECT ID, MAIN_ID, BALANCE, BILL_ADDRESS_ID, SHIP_ADDRESS_ID FROM CUSTOMER WHERE MAIN_ID IN (" + QueryStringCustomerId.Substring(0, QueryStringCustomerId.Length - 1) + ")");
                    #endregion

                    #region <<     Warehouse     >>

                    // TYPE codes 0, 1, 11 and 12 label which query each row came from. The
                    // warehouse switch below finds rows by comparing TYPE with WarehouseState
                    // values, so a lookup only succeeds when the enum value equals one of these
                    // codes.
                    if (dtLocalServerWarehouse == null)
                    {
                        dtLocalServerWarehouse = GetDataTable("SELECT W.ID, TYPE = 0 FROM WAREHOUSE AS W WHERE W.TYPE = 0 UNION SELECT W.ID, TYPE = 1 FROM WAREHOUSE AS W INNER JOIN SALESMAN AS S ON S.WAREHOUSE_ID = W.ID WHERE S.MAIN_ID = " + SalesmanMainId + " UNION SELECT W.ID, TYPE = 11 FROM WAREHOUSE AS W INNER JOIN SALESMAN AS S ON S.BACK_ORDER_WAREHOUSE_ID = W.ID WHERE S.MAIN_ID = " + SalesmanMainId + " UNION SELECT W.ID, TYPE = 12 FROM WAREHOUSE AS W INNER JOIN SALESMAN AS S ON S.BACK_ORDER_SCRAP_WAREHOUSE_ID = W.ID WHERE S.MAIN_ID = " + SalesmanMainId);
                    }
                    #endregion

                    #region <<     Campaign     >>
                    string QueryStringCampaignId = "";
                    Hashtable htCampaignId = new Hashtable();
                    foreach (DataRow dr in drUnsyncDocuments)
                    {
                        if (dr["SelectedCampaignMainId"] != DBNull.Value && !htCampaignId.ContainsKey(dr["SelectedCampaignMainId"]))
                        {
                            htCampaignId.Add(dr["SelectedCampaignMainId"], string.Empty);
                            QueryStringCampaignId = QueryStringCampaignId + dr["SelectedCampaignMainId"] + ",";
                        }
                    }
                    // The campaign query runs only when at least one ID was gathered. Otherwise
                    // the empty table is kept, and no header refers to it.
                    if (QueryStringCampaignId.Length > 0)
                        dtCampaigns = GetDataTable("SELECT ID, MAIN_ID FROM CAMPAIGN WHERE MAIN_ID IN (" + QueryStringCampaignId.Substring(0, QueryStringCampaignId.Length - 1) + ")");

                    // Detail-level campaign IDs of three kinds (over-item, over-all and promotion)
                    // are mapped the same way below. A detail whose ID is positive but missing on
                    // the server makes Select(...)[0] throw, which fails that document.
                    string QueryStringCampaignOverItem = "";
                    Hashtable htCampaignOverItem = new Hashtable();
                    foreach (DataRow dr in dtUnsyncDetails.Select("CampaignOveritemId IS NOT NULL"))
                    {
                        if (!htCampaignOverItem.ContainsKey(dr["CampaignOveritemId"]))
                        {
                            htCampaignOverItem.Add(dr["CampaignOveritemId"], string.Empty);
                            QueryStringCampaignOverItem = QueryStringCampaignOverItem + dr["CampaignOveritemId"] + ",";
                        }
                    }
                    if (htCampaignOverItem.Keys.Count > 0)
                        dtCampaigns_OverItem = GetDataTable("SELECT ID, MAIN_ID FROM CAMPAIGN_OVERITEM WHERE MAIN_ID IN (" + QueryStringCampaignOverItem.Substring(0, QueryStringCampaignOverItem.Length - 1) + ")");

                    string QueryStringCampaignOverAll = "";
                    Hashtable htCampaignOverAll = new Hashtable();
                    foreach (DataRow dr in dtUnsyncDetails.Select("CampaignOverallId IS NOT NULL"))
                    {
                        if (!htCampaignOverAll.ContainsKey(dr["CampaignOverallId"]))
                        {
                            htCampaignOverAll.Add(dr["CampaignOverallId"], string.Empty);
                            QueryStringCampaignOverAll = QueryStringCampaignOverAll + dr["CampaignOverallId"] + ",";
                        }
                    }
                    if (htCampaignOverAll.Keys.Count > 0)
                        dtCampaigns_OverAll = GetDataTable("SELECT ID, MAIN_ID FROM CAMPAIGN_OVERALL WHERE MAIN_ID IN (" + QueryStringCampaignOverAll.Substring(0, QueryStringCampaignOverAll.Length - 1) + ")");

                    string QueryStringCampaignCampaignPromotion = "";
                    Hashtable htCampaignPromotion = new Hashtable();
                    foreach (DataRow dr in dtUnsyncDetails.Select("CampaignPromotionId IS NOT NULL"))
                    {
                        if (!htCampaignPromotion.ContainsKey(dr["CampaignPromotionId"]))
                        {
                            htCampaignPromotion.Add(dr["CampaignPromotionId"], string.Empty);
                            QueryStringCampaignCampaignPromotion = QueryStringCampaignCampaignPromotion + dr["CampaignPromotionId"] + ",";
                        }
                    }
                    if (htCampaignPromotion.Keys.Count > 0)
                        dtCampaigns_PromotionToItem = GetDataTable("SELECT ID, MAIN_ID FROM CAMPAIGN_PROMOTION WHERE MAIN_ID IN (" + QueryStringCampaignCampaignPromotion.Substring(0, QueryStringCampaignCampaignPromotion.Length - 1) + ")");

                    #endregion

                    // Each document is built and sent on its own. Exceptions from either phase are
                    // caught at the end of the loop body, and the loop moves on to the next
                    // document.
                    for (i = 0; i < drUnsyncDocuments.Length; i++)
                    {
                        System.GC.Collect();

                        // A fresh command for each document. The transaction step copies each
                        // queued command's text and parameters into this one and runs it.
                        SqlCommand LocalServerCommand = LocalServerConnection.CreateCommand();
                        // Queue of tagged commands for this document. Nothing reaches the server
                        // until the transaction step below.
                        List<SpecifiedSlqCommand> OrderInvoiceMergeObject = new List<SpecifiedSlqCommand>();

                        try
                        {
                            #region <<     1. TYPE ID     >>
                            // UniqueId links the device header, its detail rows and any server row
                            // found in dt.
                            string UniqueCode = (string)drUnsyncDocuments[i]["UniqueId"];
                            int DocumentState = (int)drUnsyncDocuments[i]["OrderState"];

                            // Defaults to INVOICE_SELL_GOODS. A DocumentState or OrderTypeId that
                            // no case below matches keeps this default.
                            LocalServerDocumentTypes LocalServerDocumentTypeID = LocalServerDocumentTypes.INVOICE_SELL_GOODS;

                            #region <<     Invoices     >>

                            // Invoices and back-order invoices map their InvoiceTypes value to a
                            // server document type; the four sell-goods variants share one type.
                            if (DocumentState == (int)DispatchState.INVOICE || DocumentState == (int)DispatchState.BACK_ORDER_INVOICE)
                            {
                                switch ((int)drUnsyncDocuments[i]["OrderTypeId"])
                                {
                                    case (int)InvoiceTypes.SELL_GOODS:
                                    case (int)InvoiceTypes.SELL_GOODS_PROGRAM:
                                    case (int)InvoiceTypes.SELL_GOODS_MUST:
                                    case (int)InvoiceTypes.SELL_GOODS_BACK_ORDER:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.INVOICE_SELL_GOODS;
                                        break;
                                    case (int)InvoiceTypes.SELL_GOODS_RETURN_UNDAMAGED:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.INVOICE_SELL_GOODS_UNDAMAGED_RETURN;
                                        break;
                                    case (int)InvoiceTypes.SELL_GOODS_RETURN_DAMAGED:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.INVOICE_SELL_GOODS_DAMAGED_RETURN;
                                        break;
                                    case (int)InvoiceTypes.BUY_GOODS:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.INVOICE_BUY_GOODS;
                                        break;
                                    case (int)InvoiceTypes.BUY_SERVICE:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.INVOICE_BUY_SERVICE;
                                        break;
                                    case (int)InvoiceTypes.BUY_GOODS_RETURN_UNDAMAGED:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.INVOICE_BUY_GOODS_UNDAMAGED_RETURN;
                                        break;
                                    case (int)InvoiceTypes.SELL_SERVICE:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.INVOICE_SELL_SERVICE;
                                        break;
                                    case (int)InvoiceTypes.SELL_GOODS_ONE_TO_ONE_RETURN_UNDAMAGED:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_UNDAMAGED_RETURN;
                                        break;
                                    case (int)InvoiceTypes.SELL_GOODS_ONE_TO_ONE_RETURN_DAMAGED:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_DAMAGED_RETURN;
                                        break;
                                }
                            }
                            #endregion

                            #region <<     Orders     >>

                            // For orders, OrderTypeId values 1, 2 and 3 select sale, undamaged
                            // return and damaged return, as the case comments name them. The two
                            // one-to-one return types are matched by their InvoiceTypes values.
                            if (DocumentState == (int)DispatchState.ORDER)
                            {
                                switch ((int)drUnsyncDocuments[i]["OrderTypeId"])
                                {
                                    // Sipariş
                                    case 1:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.ORDER_SELL_GOODS;
                                        break;
                                    // İade
                                    case 2:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.ORDER_SELL_GOODS_UNDAMAGED_RETURN;
                                        break;
                                    // Hasarlı yada kırık
                                    case 3:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.ORDER_SELL_GOODS_DAMAGED_RETURN;
                                        break;
                                    case (int)InvoiceTypes.SELL_GOODS_ONE_TO_ONE_RETURN_UNDAMAGED:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.ORDER_SELL_GOODS_ONE_TO_ONE_UNDAMAGED_RETURN;
                                        break;
                                    case (int)InvoiceTypes.SELL_GOODS_ONE_TO_ONE_RETURN_DAMAGED:
                                        LocalServerDocumentTypeID = LocalServerDocumentTypes.ORDER_SELL_GOODS_ONE_TO_ONE_DAMAGED_RETURN;
                                        break;
                                }
                            }
                            #endregion
                            #endregion

                            #region <<     Document Number     >>

                            // Reused as a holder; a new instance replaces it each time a command
                            // is queued.
                            SpecifiedSlqCommand TempSlqCmd = new SpecifiedSlqCommand();

                            // Prefix and postfix become null when DBNull, which gives length 0, so
                            // nothing is cut from that side of the number.
                            string BeginDocumentPrefix = drUnsyncDocuments[i]["BeginDocumentPrefix"] != DBNull.Value ? drUnsyncDocuments[i]["BeginDocumentPrefix"].ToString() : null;
                            string BeginDocumentPostfix = drUnsyncDocuments[i]["BeginDocumentPostfix"] != DBNull.Value ? drUnsyncDocuments[i]["BeginDocumentPostfix"].ToString() : null;
                            int LengthOfBeginPrefix = BeginDocumentPrefix == null ? 0 : BeginDocumentPrefix.Length;
                            int LengthOfBeginPostfix = BeginDocumentPostfix == null ? 0 : BeginDocumentPostfix.Length;

                            int? DocumentBeginNo = null;
                            if (drUnsyncDocuments[i]["DocumentBeginNo"] != DBNull.Value)
                            {
                                // Strips the postfix from the end, then the prefix from the start,
                                // then trims and parses. With prefix "AB", postfix "X" and
                                // DocumentBeginNo "AB 123X": removing 1 character at the end gives
                                // "AB 123", removing 2 at the start gives " 123", and trimming
                                // gives 123. A non-numeric remainder throws, and the document is
                                // skipped.
                                DocumentBeginNo = Convert.ToInt32(drUnsyncDocuments[i]["DocumentBeginNo"].ToString().Remove(drUnsyncDocuments[i]["DocumentBeginNo"].ToString().Length - LengthOfBeginPostfix, LengthOfBeginPostfix).Remove(0, LengthOfBeginPrefix).Trim());
                            }

                            int? DocumentEndNo = null;
                            if (drUnsyncDocuments[i]["DocumentEndNo"] != DBNull.Value)
                            {
                                // The end number is cut with the begin prefix and postfix lengths,
                                // so both numbers must share the same prefix and postfix lengths.
                                DocumentEndNo = Convert.ToInt32(drUnsyncDocuments[i]["DocumentEndNo"].ToString().Remove(drUnsyncDocuments[i]["DocumentEndNo"].ToString().Length - LengthOfBeginPostfix, LengthOfBeginPostfix).Remove(0, LengthOfBeginPrefix).Trim());
                            }
                            #endregion

                            #region <<     Warehouse     >>
                            // InvoiceWarehouseId receives the warehouse the main stock rows post
                            // to. SubWarehouseId is set only for the two combined warehouse types,
                            // and it receives the mirrored rows.
                            int? InvoiceWarehouseId = null;
                            int? SubWarehouseId = null;

                            // A negative WarehouseType leaves both IDs null. A value that matches
                            // no branch also leaves both null, without a message.
                            int WarehouseType = (int)drUnsyncDocuments[i]["WarehouseType"];

                            if (WarehouseType < 0)
                            {
                                // Nothing
                            }
                            else if (WarehouseType == (int)WarehouseState.SELLER_SOLDABLE)
                            {
                                // Direct types look up their own TYPE code. When the warehouse is
                                // missing, the code logs, shows a message and continues with the
                                // next document, so this one stays unsynchronized for the next
                                // run.
                                DataRow[] drS = dtLocalServerWarehouse.Select("TYPE = " + WarehouseType);
                                if (drS.Length > 0)
                                {
                                    InvoiceWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Salesman warehouse can't find on local server");
                                    MessageBox.Show("Satıcı ürün deposu mevcut değil!");
                                    continue;
                                }
                            }
                            else if (WarehouseType == (int)WarehouseState.SELLER_SOLDABLE_SCRAP)
                            {
                                DataRow[] drS = dtLocalServerWarehouse.Select("TYPE = " + WarehouseType);
                                if (drS.Length > 0)
                                {
                                    InvoiceWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Salesman damaged product warehouse can't find on local server");
                                    MessageBox.Show("Satıcı hasarlı ürün deposu mevcut değil!");
                                    continue;
                                }
                            }
                            else if (WarehouseType == (int)WarehouseState.SELLER_SOLD)
                            {
                                DataRow[] drS = dtLocalServerWarehouse.Select("TYPE = " + WarehouseType);
                                if (drS.Length > 0)
                                {
                                    InvoiceWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Salesman nondamaged product warehouse can't find on local server");
                                    MessageBox.Show("Satıcı hasarsız ürün deposu mevcut değil!");
                                    continue;
                                }
                            }
                            else if (WarehouseType == (int)WarehouseState.MAIN)
                            {
                                DataRow[] drS = dtLocalServerWarehouse.Select("TYPE = " + WarehouseType);
                                if (drS.Length > 0)
                                {
                                    InvoiceWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Main warehouse can't find on local server");
                                    MessageBox.Show("Merkez ürün deposu mevcut değil!");
                                    continue;
                                }
                            }
                            else if (WarehouseType == (int)WarehouseState.SELLER_SOLDABLE_SQUANDERED)
                            {
                                // Combined type: main rows go to the warehouse tagged with
                                // SELLER_SOLDABLE_SCRAP, and mirrored rows go to the one tagged
                                // with SELLER_SOLDABLE. If either is missing, the document is
                                // skipped.
                                DataRow[] drS = dtLocalServerWarehouse.Select("TYPE = " + (int)WarehouseState.SELLER_SOLDABLE_SCRAP);
                                if (drS.Length > 0)
                                {
                                    InvoiceWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Salesman damaged product warehouse can't find on local server");
                                    MessageBox.Show("Satıcı hasarlı ürün deposu mevcut değil!");
                                    continue;
                                }

                                drS = dtLocalServerWarehouse.Select("TYPE = " + (int)WarehouseState.SELLER_SOLDABLE);
                                if (drS.Length > 0)
                                {
                                    SubWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Salesman warehouse can't find on local server");
                                    MessageBox.Show("Satıcı ürün deposu mevcut değil!");
                                    continue;
                                }

                            }
                            else if (WarehouseType == (int)WarehouseState.SELLER_SOLD_SCRAP)
                            {
                                // Combined type: main rows go to SELLER_SOLD's warehouse, and
                                // mirrored rows go to SELLER_SOLDABLE's.
                                DataRow[] drS = dtLocalServerWarehouse.Select("TYPE = " + (int)WarehouseState.SELLER_SOLD);
                                if (drS.Length > 0)
                                {
                                    InvoiceWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Salesman nondamaged product warehouse can't find on local server");
                                    MessageBox.Show("Satıcı hasarsız ürün deposu mevcut değil!");
                                    continue;
                                }

                                drS = dtLocalServerWarehouse.Select("TYPE = " + (int)WarehouseState.SELLER_SOLDABLE);
                                if (drS.Length > 0)
                                {
                                    SubWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Salesman warehouse can't find on local server");
                                    MessageBox.Show("Satıcı ürün deposu mevcut değil!");
                                    continue;
                                }
                            }
                            #endregion

                            // If the code is not yet on the server, the header, details and, for
                            // goods invoices, a stock document are queued. If it is already there,
                            // only a cancellation is queued, and only when the device row has
                            // Cancel = 1. Otherwise nothing is queued, and the empty transaction
                            // just marks the row transferred.
                            if (dt.Select("UNIQUE_CODE = '" + drUnsyncDocuments[i]["UniqueId"] + "'").Length == 0)
                            {
                                #region <<     2. INSERT/UPDATE [INVOICE_LIST]     >>
                                // Needs a non-null CustomerMainId that exists on the server.
                                // Otherwise the cast or [0] throws, and the document is skipped.
                                DataRow drCustomer = dtCustomers.Select("MAIN_ID = " + (int)drUnsyncDocuments[i]["CustomerMainId"])[0];

                                SqlCommand Command_2 = new SqlCommand();
                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_UNIQUE_CODE", SqlDbType.NVarChar)).Value = UniqueCode;

                                Command_2.CommandText = @"DECLARE @D_ROW_ID AS INT;" + @"
";
                                Command_2.CommandText += @"DECLARE @DOCUMENT_INSERTED_ROW_ID_TABLE AS TABLE (ID INT);" + @"
";
                                // The guard re-checks the target table when the batch runs:
                                // ORDER_LIST for orders, INVOICE_LIST otherwise. When a row with
                                // this code exists, the batch returns -1 instead of inserting.
                                Command_2.CommandText += @"SELECT TOP 1 @D_ROW_ID = ID FROM " + (DocumentState == (int)DispatchState.ORDER ? "ORDER_LIST" : "INVOICE_LIST") + " WHERE UNIQUE_CODE = @DOCUMENT_UNIQUE_CODE ORDER BY ID DESC;" + @"
";
                                Command_2.CommandText += @"IF(@D_ROW_ID IS NULL)BEGIN" + @"
";
                                Command_2.CommandText += @"INSERT INTO " + (DocumentState == (int)DispatchState.ORDER ? "ORDER_LIST" : "INVOICE_LIST") + @" (UNIQUE_CODE, DOCUMENT_TYPE_ID, DOCUMENT_CODE_PREFIX, DOCUMENT_CODE_BEGIN_NO, DOCUMENT_CODE_END_NO, DOCUMENT_CODE_POSTFIX, SALESMAN_ID, CUSTOMER_ID, CUSTOMER_BILL_ADDRESS_ID, CUSTOMER_SHIP_ADDRESS_ID, DETAIL_COUNT, DOCUMENT_TIME, SHIP_TIME, PAYTERM_ID, PAYTERM_EFFECT_PER, CURRENCY_ID, SELECTED_CAMPAIGN_ID, IS_CANCELLED, CANCEL_TIME, WAREHOUSE_ID, GROSS_AMOUNT, OVERITEM_DISCOUNT_AMOUNT, OVERALL_DISCOUNT_AMOUNT, TOTAL_DISCOUNT_AMOUNT, NETCOST_AMOUNT, VAT_AMOUNT, TOTAL_AMOUNT, NOTE, APPROVE_TIME, INSERT_TIME, TRANSFER_STATE_ID, DATABASE_SYNC_STATE_ID, INSERT_SESSION_ID, CURRENT_STATE_ID)" + @"
";
                                Command_2.CommandText += @"OUTPUT inserted.ID INTO @DOCUMENT_INSERTED_ROW_ID_TABLE" + @"
";
                                // APPROVE_TIME and INSERT_TIME both receive @INSERT_TIME, that is,
                                // SessionTime.
                                Command_2.CommandText += @"VALUES (@DOCUMENT_UNIQUE_CODE, @DOCUMENT_TYPE, @DOCUMENT_CODE_PREFIX, @DOCUMENT_CODE_BEGIN_NO, @DOCUMENT_CODE_END_NO, @DOCUMENT_CODE_POSTFIX, @SALESMAN_ID, @CUSTOMER_ID, @CUSTOMER_BILL_ADDRESS_ID, @CUSTOMER_SHIP_ADDRESS_ID, @DETAIL_COUNT, @DOCUMENT_TIME, @SHIP_TIME, @PAYTERM_ID, @PAYTERM_EFFECT_PER, @CURRENCY_ID, @SELECTED_CAMPAIGN_ID, @IS_CANCELLED, @CANCEL_TIME, @WAREHOUSE_ID, @GROSS_AMOUNT, @OVERITEM_DISCOUNT_AMOUNT, @OVERALL_DISCOUNT_AMOUNT, @TOTAL_DISCOUNT_AMOUNT, @NETCOST_AMOUNT, @VAT_AMOUNT, @TOTAL_AMOUNT, @NOTE, @INSERT_TIME, @INSERT_TIME, @TRANSFER_STATE_ID, @DATABASE_SYNC_STATE_ID, @INSERT_SESSION_ID, @CURRENT_STATE_ID);" + @"
";

                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_TYPE", SqlDbType.Int)).Value = (int)LocalServerDocumentTypeID;
                                // A null prefix or postfix is sent as DBNull rather than an empty
                                // string.
                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_CODE_PREFIX", SqlDbType.NVarChar)).Value = BeginDocumentPrefix == null ? (object)DBNull.Value : (object)BeginDocumentPrefix;
                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_CODE_BEGIN_NO", SqlDbType.Int)).Value = DocumentBeginNo.HasValue ? (object)DocumentBeginNo : (object)DBNull.Value;
                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_CODE_END_NO", SqlDbType.Int)).Value = DocumentEndNo.HasValue ? (object)DocumentEndNo : (object)DBNull.Value;
                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_CODE_POSTFIX", SqlDbType.NVarChar)).Value = BeginDocumentPostfix == null ? (object)DBNull.Value : (object)BeginDocumentPostfix;
                                Command_2.Parameters.Add(new SqlParameter("@SALESMAN_ID", SqlDbType.Int)).Value = SalesmanLocalId;
                                Command_2.Parameters.Add(new SqlParameter("@CUSTOMER_ID", SqlDbType.Int)).Value = drCustomer["ID"];
                                Command_2.Parameters.Add(new SqlParameter("@CUSTOMER_BILL_ADDRESS_ID", SqlDbType.Int)).Value = drCustomer["BILL_ADDRESS_ID"];
                                Command_2.Parameters.Add(new SqlParameter("@CUSTOMER_SHIP_ADDRESS_ID", SqlDbType.Int)).Value = drCustomer["SHIP_ADDRESS_ID"];
                                Command_2.Parameters.Add(new SqlParameter("@DETAIL_COUNT", SqlDbType.Int)).Value = drUnsyncDocuments[i]["OrderDetailCount"];
                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["OrderDate"];
                                Command_2.Parameters.Add(new SqlParameter("@SHIP_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["ShipDate"];
                                Command_2.Parameters.Add(new SqlParameter("@PAYTERM_ID", SqlDbType.Int)).Value = drUnsyncDocuments[i]["PayTermID"];
                                Command_2.Parameters.Add(new SqlParameter("@PAYTERM_EFFECT_PER", SqlDbType.Decimal)).Value = Convert.ToDecimal(drUnsyncDocuments[i]["PayTermDiscountPer"]);
                                // A null CurrencyId falls back to 1.
                                Command_2.Parameters.Add(new SqlParameter("@CURRENCY_ID", SqlDbType.Int)).Value = drUnsyncDocuments[i]["CurrencyId"] != DBNull.Value ? drUnsyncDocuments[i]["CurrencyId"] : 1;
                                // A positive SelectedCampaignMainId maps to the server campaign
                                // ID. Null, zero or negative values give DBNull.
                                Command_2.Parameters.Add(new SqlParameter("@SELECTED_CAMPAIGN_ID", SqlDbType.NVarChar)).Value = drUnsyncDocuments[i]["SelectedCampaignMainId"] != DBNull.Value && (int)drUnsyncDocuments[i]["SelectedCampaignMainId"] > 0 ? dtCampaigns.Select("MAIN_ID = " + drUnsyncDocuments[i]["SelectedCampaignMainId"])[0]["ID"] : DBNull.Value;
                                // Cancel = -1 means not cancelled. Any other value, including 0,
                                // is stored as cancelled.
                                Command_2.Parameters.Add(new SqlParameter("@IS_CANCELLED", SqlDbType.Bit)).Value = (int)drUnsyncDocuments[i]["Cancel"] == -1 ? false : true;
                                Command_2.Parameters.Add(new SqlParameter("@CANCEL_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["CancelDate"];
                                Command_2.Parameters.Add(new SqlParameter("@WAREHOUSE_ID", SqlDbType.Int)).Value = InvoiceWarehouseId;
                                Command_2.Parameters.Add(new SqlParameter("@GROSS_AMOUNT", SqlDbType.Decimal)).Value = drUnsyncDocuments[i]["RCostBeforeDiscounts"];
                                // Header discounts are differences between the device's running
                                // totals. With 100 before discounts, 90 after over-item, 85 after
                                // over-all and VAT of 15.30: over-item 10, over-all 5, total
                                // discount 15, net 85, total 100.30.
                                Command_2.Parameters.Add(new SqlParameter("@OVERITEM_DISCOUNT_AMOUNT", SqlDbType.Decimal)).Value = Convert.ToDecimal(drUnsyncDocuments[i]["RCostBeforeDiscounts"]) - Convert.ToDecimal(drUnsyncDocuments[i]["RCostAfterOveritemDiscounts"]);
                                Command_2.Parameters.Add(new SqlParameter("@OVERALL_DISCOUNT_AMOUNT", SqlDbType.Decimal)).Value = Convert.ToDecimal(drUnsyncDocuments[i]["RCostAfterOveritemDiscounts"]) - Convert.ToDecimal(drUnsyncDocuments[i]["RCostAfterOverallDiscounts"]);
                                Command_2.Parameters.Add(new SqlParameter("@TOTAL_DISCOUNT_AMOUNT", SqlDbType.Decimal)).Value = Convert.ToDecimal(drUnsyncDocuments[i]["RCostBeforeDiscounts"]) - Convert.ToDecimal(drUnsyncDocuments[i]["RCostAfterOverallDiscounts"]);
                                Command_2.Parameters.Add(new SqlParameter("@NETCOST_AMOUNT", SqlDbType.Decimal)).Value = drUnsyncDocuments[i]["RCostAfterOverallDiscounts"];
                                Command_2.Parameters.Add(new SqlParameter("@VAT_AMOUNT", SqlDbType.Decimal)).Value = drUnsyncDocuments[i]["RVatAfterOverallDiscounts"];
                                Command_2.Parameters.Add(new SqlParameter("@TOTAL_AMOUNT", SqlDbType.Decimal)).Value = Convert.ToDecimal(drUnsyncDocuments[i]["RCostAfterOverallDiscounts"]) + Convert.ToDecimal(drUnsyncDocuments[i]["RVatAfterOverallDiscounts"]);
                                // A note that is blank after trimming is sent as DBNull. Otherwise
                                // the untrimmed text is sent.
                                Command_2.Parameters.Add(new SqlParameter("@NOTE", SqlDbType.NVarChar)).Value = drUnsyncDocuments[i]["OrderNote"].ToString().Trim().Length > 0 ? drUnsyncDocuments[i]["OrderNote"].ToString() : (object)DBNull.Value;
                                // INSERT_TIME is the session's server time, the same for every row
                                // of this run.
                                Command_2.Parameters.Add(new SqlParameter("@INSERT_TIME", SqlDbType.DateTime)).Value = SessionTime;
                                Command_2.Parameters.Add(new SqlParameter("@TRANSFER_STATE_ID", SqlDbType.Int)).Value = -1;
                                Command_2.Parameters.Add(new SqlParameter("@DATABASE_SYNC_STATE_ID", SqlDbType.Int)).Value = 0;
                                Command_2.Parameters.Add(new SqlParameter("@INSERT_SESSION_ID", SqlDbType.Int)).Value = SessionId;
                                Command_2.Parameters.Add(new SqlParameter("@CURRENT_STATE_ID", SqlDbType.Int)).Value = -1;

                                // After the insert, the new ID is read from the table variable and
                                // selected, so ExecuteScalar yields the new header ID.
                                Command_2.CommandText += @"SELECT @D_ROW_ID = ID FROM @DOCUMENT_INSERTED_ROW_ID_TABLE;" + @"
";
                                Command_2.CommandText += @"SELECT @D_ROW_ID;" + @"
";
                                Command_2.CommandText += @"END ELSE BEGIN SELECT -1 END;" + @"
";

                                TempSlqCmd = new SpecifiedSlqCommand();
                                TempSlqCmd.Type = "InsertOrderInvoiceDocumentCommand";
                                TempSlqCmd.Command = Command_2;
                                OrderInvoiceMergeObject.Add(TempSlqCmd);

                                // The transaction step still reads this command's CommandText and
                                // Parameters after this Dispose call.
                                Command_2.Dispose();
                                #endregion

                                #region <<     3. INSERT [INVOICE_DETAIL]     >>
                                // All detail rows of this document, of every detail type, go into
                                // the detail table.
                                DataRow[] drDetails = dtUnsyncDetails.Select("UniqueId = '" + UniqueCode + "'");

                                SqlCommand Command_3 = new SqlCommand();
                                for (int j = 0; j < drDetails.Length; j++)
                                {
                                    // PRODUCT lines are full product lines. Types 20 and 21 carry
                                    // a product and unit but no prices or VAT percentage. All
                                    // other types carry neither.
                                    int OrderDetailType = (int)drDetails[j]["OrderDetailType"];
                                    bool OrderDetailTypeIsProduct = OrderDetailType == (int)LocalServerDocumentDetailTypes.PRODUCT;
                                    bool OrderDetailTypeHasProduct = OrderDetailTypeIsProduct || OrderDetailType == 20 || OrderDetailType == 21;

                                    // One INSERT per detail line. DOCUMENT_ID stays a placeholder
                                    // that is bound to the header ID during the transaction.
                                    Command_3.CommandText += @"INSERT INTO " + (DocumentState == (int)DispatchState.ORDER ? "ORDER_DETAIL" : "INVOICE_DETAIL") + " (DOCUMENT_ID, TYPE_ID, PRODUCT_ID, UNIT_ID, SELECTED_UNIT_INDEX, SELECTED_UNIT_NAME, SELECTED_UNITX, QUANTITY, PRODUCT_BASE_PRICE, PRODUCT_UNIT_PRICE, VAT_PERCENTAGE, GROSS_AMOUNT, OVERITEM_DISCOUNT_AMOUNT, OVERALL_DISCOUNT_AMOUNT, NETCOST_AMOUNT, VAT_AMOUNT, TOTAL_AMOUNT, CAMPAIGN_OVERITEM_ID, CAMPAIGN_OVERALL_ID, CAMPAIGN_PROMOTION_ID, PROMOTION_FROM_PRODUCT_ID, PRODUCTION_TIME, EXPIRATION_TIME)" + @"
";
                                    Command_3.CommandText += @"VALUES (@DOCUMENT_ID, @TYPE_ID_" + j +
                                        ", @PRODUCT_ID_" + j +
                                        ", @UNIT_ID_" + j +
                                        ", @SELECTED_UNIT_INDEX_" + j +
                                        ", @SELECTED_UNIT_NAME_" + j +
                                        ", @SELECTED_UNITX_" + j +
                                        ", @QUANTITY_" + j +
                                        ", @PRODUCT_BASE_PRICE_" + j +
                                        ", @PRODUCT_UNIT_PRICE_" + j +
                                        ", @VAT_PERCENTAGE_" + j +
                                        ", @DETAIL_GROSS_AMOUNT_" + j +
                                        ", @DETAIL_OVERITEM_DISCOUNT_AMOUNT_" + j +
                                        ", @DETAIL_OVERALL_DISCOUNT_AMOUNT_" + j +
                                        ", @DETAIL_NETCOST_AMOUNT_" + j +
                                        ", @DETAIL_VAT_AMOUNT_" + j +
                                        ", @DETAIL_TOTAL_AMOUNT_" + j +
                                        ", @CAMPAIGN_OVERITEM_ID_" + j +
                                        ", @CAMPAIGN_OVERALL_ID_" + j +
                                        ", @CAMPAIGN_PROMOTION_ID_" + j +
                                        ", @PROMOTION_FROM_PRODUCT_ID_" + j +
                                        ", @PRODUCTION_TIME_" + j +
                                        ", @EXPIRATION_TIME_" + j +
                                        ");" + @"
";
                                    Command_3.Parameters.Add(new SqlParameter("@TYPE_ID_" + j, SqlDbType.Int)).Value = OrderDetailType;
                                    // Product and unit IDs are translated from device IDs (server
                                    // MAIN_ID) to server IDs. A missing mapping throws and skips
                                    // the document.
                                    Command_3.Parameters.Add(new SqlParameter("@PRODUCT_ID_" + j, SqlDbType.Int)).Value = OrderDetailTypeHasProduct ? dtProducts.Select("MAIN_ID = " + drDetails[j]["ProductId"])[0]["ID"] : DBNull.Value;
                                    Command_3.Parameters.Add(new SqlParameter("@UNIT_ID_" + j, SqlDbType.Int)).Value = OrderDetailTypeHasProduct ? dtLocalServerUnit.Select("MAIN_ID = " + drDetails[j]["UnitId"])[0]["ID"] : DBNull.Value;
                                    Command_3.Parameters.Add(new SqlParameter("@SELECTED_UNIT_INDEX_" + j, SqlDbType.Int)).Value = OrderDetailTypeHasProduct ? drDetails[j]["SelectedUnit"] : DBNull.Value;
                                    Command_3.Parameters.Add(new SqlParameter("@SELECTED_UNIT_NAME_" + j, SqlDbType.NVarChar)).Value = OrderDetailTypeHasProduct ? drDetails[j]["SelectedUnitName"] : DBNull.Value;
                                    // SelectedUnitX is stored ×100 on the device. Integer division
                                    // gives the units per package, for example 1200 becomes 12,
                                    // and any fraction is dropped, so 1250 also becomes 12.
                                    Command_3.Parameters.Add(new SqlParameter("@SELECTED_UNITX_" + j, SqlDbType.Int)).Value = OrderDetailTypeHasProduct ? (object)((int)drDetails[j]["SelectedUnitX"] / 100) : DBNull.Value;
                                    // Product lines send RQuantity. Types 20 and 21 send Amount /
                                    // 100, so 350 becomes 3.5. Other lines send Amount unchanged.
                                    Command_3.Parameters.Add(new SqlParameter("@QUANTITY_" + j, SqlDbType.Decimal)).Value = OrderDetailTypeIsProduct ? Convert.ToDecimal(drDetails[j]["RQuantity"]) : OrderDetailTypeHasProduct ? Convert.ToDecimal((double)drDetails[j]["Amount"] / 100) : Convert.ToDecimal((double)drDetails[j]["Amount"]);
                                    // Base price is the package price divided by the units per
                                    // package. RPrice 24 with SelectedUnitX 1200 gives 24 / 12 =
                                    // 2.
                                    Command_3.Parameters.Add(new SqlParameter("@PRODUCT_BASE_PRICE_" + j, SqlDbType.Decimal)).Value = OrderDetailTypeIsProduct ? (object)((double)drDetails[j]["RPrice"] / ((int)drDetails[j]["SelectedUnitX"] / 100)) : DBNull.Value;
                                    Command_3.Parameters.Add(new SqlParameter("@PRODUCT_UNIT_PRICE_" + j, SqlDbType.Decimal)).Value = OrderDetailTypeIsProduct ? drDetails[j]["RPrice"] : DBNull.Value;
                                    // VAT percentage is sent only for product lines, as stored on
                                    // the device.
                                    Command_3.Parameters.Add(new SqlParameter("@VAT_PERCENTAGE_" + j, SqlDbType.Decimal)).Value = OrderDetailTypeIsProduct ? (object)(double)drDetails[j]["RVatPer"] : DBNull.Value;
                                    Command_3.Parameters.Add(new SqlParameter("@DETAIL_GROSS_AMOUNT_" + j, SqlDbType.Decimal)).Value = drDetails[j]["RCostBeforeDiscount"];
                                    Command_3.Parameters.Add(new SqlParameter("@DETAIL_OVERITEM_DISCOUNT_AMOUNT_" + j, SqlDbType.Decimal)).Value = drDetails[j]["ROveritemDiscount"];
                                    Command_3.Parameters.Add(new SqlParameter("@DETAIL_OVERALL_DISCOUNT_AMOUNT_" + j, SqlDbType.Decimal)).Value = drDetails[j]["ROverallDiscount"];
                                    Command_3.Parameters.Add(new SqlParameter("@DETAIL_NETCOST_AMOUNT_" + j, SqlDbType.Decimal)).Value = drDetails[j]["RCostAfterOverAll"];
                                    Command_3.Parameters.Add(new SqlParameter("@DETAIL_VAT_AMOUNT_" + j, SqlDbType.Decimal)).Value = drDetails[j]["RVatAfterOverall"];
                                    // The total is VAT plus net cost, or DBNull when
                                    // RVatAfterOverall is DBNull.
                                    Command_3.Parameters.Add(new SqlParameter("@DETAIL_TOTAL_AMOUNT_" + j, SqlDbType.Decimal)).Value = drDetails[j]["RVatAfterOverall"] == DBNull.Value ? DBNull.Value : (object)((double)drDetails[j]["RVatAfterOverall"] + (double)drDetails[j]["RCostAfterOverAll"]);
                                    Command_3.Parameters.Add(new SqlParameter("@CAMPAIGN_OVERITEM_ID_" + j, SqlDbType.Int)).Value = drDetails[j]["CampaignOveritemId"] != DBNull.Value && (int)drDetails[j]["CampaignOveritemId"] > 0 ? dtCampaigns_OverItem.Select("MAIN_ID = " + drDetails[j]["CampaignOveritemId"])[0]["ID"] : DBNull.Value;
                                    Command_3.Parameters.Add(new SqlParameter("@CAMPAIGN_OVERALL_ID_" + j, SqlDbType.Int)).Value = drDetails[j]["CampaignOverallId"] != DBNull.Value && (int)drDetails[j]["CampaignOverallId"] > 0 ? dtCampaigns_OverAll.Select("MAIN_ID = " + drDetails[j]["CampaignOverallId"])[0]["ID"] : DBNull.Value;
                                    Command_3.Parameters.Add(new SqlParameter("@CAMPAIGN_PROMOTION_ID_" + j, SqlDbType.Int)).Value = drDetails[j]["CampaignPromotionId"] != DBNull.Value && (int)drDetails[j]["CampaignPromotionId"] > 0 ? dtCampaigns_PromotionToItem.Select("MAIN_ID = " + drDetails[j]["CampaignPromotionId"])[0]["ID"] : DBNull.Value;
                                    // A promotion line's source product is mapped to its server ID
                                    // like any other product, and a missing mapping throws.
                                    Command_3.Parameters.Add(new SqlParameter("@PROMOTION_FROM_PRODUCT_ID_" + j, SqlDbType.Int)).Value = drDetails[j]["PromotionFromProductId"] != DBNull.Value ? (object)(int)dtProducts.Select("MAIN_ID = " + drDetails[j]["PromotionFromProductId"])[0]["ID"] : DBNull.Value;
                                    Command_3.Parameters.Add(new SqlParameter("@PRODUCTION_TIME_" + j, SqlDbType.DateTime)).Value = drDetails[j]["ProductionDate"];
                                    Command_3.Parameters.Add(new SqlParameter("@EXPIRATION_TIME_" + j, SqlDbType.DateTime)).Value = drDetails[j]["ExpirationDate"];

                                    // Each line adds 22 parameters, so the count passes 20 after
                                    // every line, and each detail line becomes its own queued
                                    // command. The j test flushes the last line as well.
                                    if (Command_3.Parameters.Count > 20 || j == drDetails.Length - 1)
                                    {
                                        TempSlqCmd = new SpecifiedSlqCommand();
                                        TempSlqCmd.Type = "InsertOrderInvoiceDetailCommand";
                                        TempSlqCmd.Command = Command_3;
                                        OrderInvoiceMergeObject.Add(TempSlqCmd);

                                        Command_3 = new SqlCommand();
                                    }
                                }
                                Command_3.Dispose();
                                #endregion

                                #region <<     4. INSERT [STOCK_DOCUMENT]     >>

                                // Only goods invoices create a STOCK_DOCUMENT. Orders and service
                                // invoices stop after the header and details.
                                if (LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_DAMAGED_RETURN ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_UNDAMAGED_RETURN ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_DAMAGED_RETURN ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_UNDAMAGED_RETURN ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS_DAMAGED_RETURN ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS_UNDAMAGED_RETURN)
                                {
                                    // Stock lines are this document's details of type 1, 20 or 21.
                                    DataRow[] drDets = dtUnsyncDetails.Select("(OrderDetailType = 1 OR OrderDetailType = 20 OR OrderDetailType = 21) AND UniqueId = '" + UniqueCode + "'");

                                    #region <<     Update Price List     >>
                                    // Recomputes each stock line from server prices valid at
                                    // SessionTime and totals the results. ht_KDV sums gross per
                                    // VatPer, and Total_before_VAT sums all gross.
                                    Hashtable ht_KDV = new Hashtable();
                                    decimal Total_before_VAT = (decimal)0;
                                    decimal Total_VAT = (decimal)0;
                                    for (int j = 0; j < drDets.Length; j++)
                                    {
                                        // Picks from the wildcard-only prices whose BEGIN_DATE to
                                        // END_DATE range contains SessionTime. The sort puts the
                                        // highest COMPANY_ID first, then the highest ID, and that
                                        // first row wins.
                                        DataRow[] drSelectedPrices = dtPrices.Select("PRODUCT_ID = " + dtProducts.Select("MAIN_ID = " + drDets[j]["ProductId"])[0]["ID"] + " AND BEGIN_DATE <= '" + SessionTime.ToString() + "' AND END_DATE >= '" + SessionTime.ToString() + "'", "COMPANY_ID DESC, ID DESC");
                                        if (drSelectedPrices.Length > 0)
                                        {
                                            // A wildcard-only price is rounded again to
                                            // PriceRoundingPrecision.
                                            drDets[j]["RPrice"] = bravaNia.Utils.Common.Round(Convert.ToDouble(drSelectedPrices[0]["PRICE"]), PriceRoundingPrecision);
                                        }
                                        else
                                        {
                                            // Falls back to any price row for the product, keeping
                                            // only the SQL rounding. With no match at all, the
                                            // price becomes 0.
                                            drSelectedPrices = dtPricesWithNoUniversalCodes.Select("PRODUCT_ID = " + dtProducts.Select("MAIN_ID = " + drDets[j]["ProductId"])[0]["ID"] + " AND BEGIN_DATE <= '" + SessionTime.ToString() + "' AND END_DATE >= '" + SessionTime.ToString() + "'", "COMPANY_ID DESC, ID DESC");
                                            if (drSelectedPrices.Length > 0)
                                            {
                                                drDets[j]["RPrice"] = drSelectedPrices[0]["PRICE"];
                                            }
                                            else
                                            {
                                                drDets[j]["RPrice"] = 0;
                                            }
                                        }
                                        // Gross = SelectedUnitX × Amount / 10000 × price, since
                                        // both inputs are stored ×100. With SelectedUnitX 1200,
                                        // Amount 300 and price 2.5: 1200 × 300 / 10000 = 36 base
                                        // units, and × 2.5 = 90, rounded to
                                        // CalculatingRoundingPrecision.
                                        drDets[j]["RCostBeforeDiscount"] = Common.Round((int)drDets[j]["SelectedUnitX"] * (double)drDets[j]["Amount"] / 10000 * (double)drDets[j]["RPrice"], CalculatingRoundingPrecision);
                                        // Line VAT = gross × VatPer / 10000, with VatPer stored
                                        // ×100. For example, 90 × 1800 / 10000 = 16.2.
                                        drDets[j]["RVatAfterOverall"] = Common.Round((double)drDets[j]["RCostBeforeDiscount"] * (int)drDets[j]["VatPer"] / 10000, CalculatingRoundingPrecision);

                                        // These in-memory writes change only the DataTable rows.
                                        // The invoice detail parameters were already filled from
                                        // the device values, so only the stock rows use the
                                        // recomputed figures.
                                        Total_before_VAT += Convert.ToDecimal((double)drDets[j]["RCostBeforeDiscount"]);

                                        // Gross is grouped by VatPer so that VAT is rounded once
                                        // per rate below.
                                        if (ht_KDV.ContainsKey((int)drDets[j]["VatPer"]))
                                        {
                                            ht_KDV[(int)drDets[j]["VatPer"]] = (double)ht_KDV[(int)drDets[j]["VatPer"]] + (double)drDets[j]["RCostBeforeDiscount"];
                                        }
                                        else
                                        {
                                            ht_KDV.Add((int)drDets[j]["VatPer"], (double)drDets[j]["RCostBeforeDiscount"]);
                                        }
                                    }

                                    // Sums the per-rate VAT, rounding each rate on its own. Two
                                    // lines of 0.03 at VatPer 1800 each have line VAT 0.01, but
                                    // grouped, 0.06 × 1800 / 10000 = 0.0108 rounds to 0.01. The
                                    // document VAT can therefore differ from the sum of line VATs.
                                    foreach (int Key in ht_KDV.Keys)
                                    {
                                        Total_VAT = Total_VAT + Convert.ToDecimal(Common.Round(Convert.ToDouble((double)ht_KDV[Key] * Key / 10000), CalculatingRoundingPrecision));
                                    }

                                    // The gross total is rounded once, after summing the
                                    // already-rounded lines.
                                    Total_before_VAT = Convert.ToDecimal(Common.Round(Convert.ToDouble(Total_before_VAT), CalculatingRoundingPrecision));
                                    #endregion

                                    #region <<     Insert STOCK_DOCUMENT     >>
                                    // Header insert without the existence guard. Its scalar is the
                                    // new STOCK_DOCUMENT ID, which is later bound as @DOCUMENT_ID
                                    // of the stock rows. INVOICE_ID is bound to the invoice header
                                    // ID at execution time.
                                    SqlCommand Command_4 = new SqlCommand();

                                    Command_4.CommandText = @"DECLARE @D_ROW_ID AS INT;" + @"
";
                                    Command_4.CommandText += @"DECLARE @DOCUMENT_INSERTED_ROW_ID_TABLE AS TABLE (ID INT);" + @"
";
                                    Command_4.CommandText += @"INSERT INTO STOCK_DOCUMENT (INVOICE_ID, UNIQUE_CODE, DOCUMENT_TYPE_ID, DOCUMENT_CODE_PREFIX, DOCUMENT_CODE_BEGIN_NO, DOCUMENT_CODE_END_NO, DOCUMENT_CODE_POSTFIX, CUSTOMER_ID, IMPORT_WAREHOUSE_ID, EXPORT_WAREHOUSE_ID, DETAIL_COUNT, NOTE, DOCUMENT_TIME, IS_CANCELLED, CANCEL_TIME, GROSS_AMOUNT, VAT_AMOUNT, TOTAL_AMOUNT, INSERT_TIME, TRANSFER_STATE_ID, DATABASE_SYNC_STATE_ID, INSERT_SESSION_ID, CURRENT_STATE_ID) ";
                                    Command_4.CommandText += @"OUTPUT inserted.ID INTO @DOCUMENT_INSERTED_ROW_ID_TABLE ";
                                    // TOTAL_AMOUNT is computed in SQL as gross plus VAT.
                                    Command_4.CommandText += @"VALUES (@INVOICE_DOCUMENT_ID, @DOCUMENT_UNIQUE_CODE, @DOCUMENT_TYPE, @DOCUMENT_CODE_PREFIX, @DOCUMENT_CODE_BEGIN_NO, @DOCUMENT_CODE_END_NO, @DOCUMENT_CODE_POSTFIX, @CUSTOMER_ID, @IMPORT_WAREHOUSE_ID, @EXPORT_WAREHOUSE_ID, @DETAIL_COUNT, @NOTE, @DOCUMENT_TIME, @IS_CANCELLED, @CANCEL_TIME, @GROSS_AMOUNT, @VAT_AMOUNT, @GROSS_AMOUNT + @VAT_AMOUNT, @INSERT_TIME, @TRANSFER_STATE_ID, @DATABASE_SYNC_STATE_ID, @INSERT_SESSION_ID, @CURRENT_STATE_ID);";

                                    Command_4.Parameters.Add(new SqlParameter("@DOCUMENT_UNIQUE_CODE", SqlDbType.NVarChar)).Value = UniqueCode;
                                    Command_4.Parameters.Add(new SqlParameter("@DOCUMENT_TYPE", SqlDbType.Int)).Value = (int)LocalServerDocumentTypeID;
                                    Command_4.Parameters.Add(new SqlParameter("@DOCUMENT_CODE_PREFIX", SqlDbType.NVarChar)).Value = BeginDocumentPrefix == null ? (object)DBNull.Value : (object)BeginDocumentPrefix;
                                    Command_4.Parameters.Add(new SqlParameter("@DOCUMENT_CODE_BEGIN_NO", SqlDbType.Int)).Value = DocumentBeginNo.HasValue ? (object)DocumentBeginNo : (object)DBNull.Value;
                                    Command_4.Parameters.Add(new SqlParameter("@DOCUMENT_CODE_END_NO", SqlDbType.Int)).Value = DocumentEndNo.HasValue ? (object)DocumentEndNo : (object)DBNull.Value;
                                    Command_4.Parameters.Add(new SqlParameter("@DOCUMENT_CODE_POSTFIX", SqlDbType.NVarChar)).Value = BeginDocumentPostfix == null ? (object)DBNull.Value : (object)BeginDocumentPostfix;
                                    Command_4.Parameters.Add(new SqlParameter("@CUSTOMER_ID", SqlDbType.Int)).Value = drCustomer["ID"];
                                    // Returns from customers and buy invoices post into
                                    // InvoiceWarehouseId here. Other types get SubWarehouseId, or
                                    // DBNull. For an INVOICE_SELL_GOODS from a SELLER_SOLDABLE
                                    // warehouse, import is DBNull and export is the salesman
                                    // warehouse.
                                    Command_4.Parameters.Add(new SqlParameter("@IMPORT_WAREHOUSE_ID", SqlDbType.Int)).Value = LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_DAMAGED_RETURN || LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_DAMAGED_RETURN || LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_UNDAMAGED_RETURN || LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_UNDAMAGED_RETURN || LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS ? (InvoiceWarehouseId.HasValue ? (object)InvoiceWarehouseId.GetValueOrDefault() : (object)DBNull.Value) : (SubWarehouseId.HasValue ? (object)SubWarehouseId.GetValueOrDefault() : (object)DBNull.Value);
                                    // Sales and returns to suppliers post out of
                                    // InvoiceWarehouseId. Other types get SubWarehouseId, or
                                    // DBNull.
                                    Command_4.Parameters.Add(new SqlParameter("@EXPORT_WAREHOUSE_ID", SqlDbType.Int)).Value = LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS || LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS_DAMAGED_RETURN || LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS_UNDAMAGED_RETURN ? (InvoiceWarehouseId.HasValue ? (object)InvoiceWarehouseId.GetValueOrDefault() : (object)DBNull.Value) : (SubWarehouseId.HasValue ? (object)SubWarehouseId.GetValueOrDefault() : (object)DBNull.Value);
                                    // DETAIL_COUNT counts only stock lines, not every detail of
                                    // the document.
                                    Command_4.Parameters.Add(new SqlParameter("@DETAIL_COUNT", SqlDbType.Int)).Value = drDets.Length;
                                    Command_4.Parameters.Add(new SqlParameter("@NOTE", SqlDbType.NVarChar)).Value = drUnsyncDocuments[i]["OrderNote"].ToString().Trim().Length > 0 ? drUnsyncDocuments[i]["OrderNote"].ToString() : (object)DBNull.Value;
                                    Command_4.Parameters.Add(new SqlParameter("@DOCUMENT_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["OrderDate"];
                                    Command_4.Parameters.Add(new SqlParameter("@IS_CANCELLED", SqlDbType.Bit)).Value = (int)drUnsyncDocuments[i]["Cancel"] == -1 ? false : true;
                                    Command_4.Parameters.Add(new SqlParameter("@CANCEL_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["CancelDate"];

                                    // Gross and VAT are the recomputed totals from the price-list
                                    // step, not the device header amounts.
                                    Command_4.Parameters.Add(new SqlParameter("@GROSS_AMOUNT", SqlDbType.Decimal)).Value = Total_before_VAT;
                                    Command_4.Parameters.Add(new SqlParameter("@VAT_AMOUNT", SqlDbType.Decimal)).Value = Total_VAT;

                                    Command_4.Parameters.Add(new SqlParameter("@INSERT_TIME", SqlDbType.DateTime)).Value = SessionTime;
                                    Command_4.Parameters.Add(new SqlParameter("@TRANSFER_STATE_ID", SqlDbType.Int)).Value = -1;
                                    Command_4.Parameters.Add(new SqlParameter("@DATABASE_SYNC_STATE_ID", SqlDbType.Int)).Value = 2;
                                    Command_4.Parameters.Add(new SqlParameter("@INSERT_SESSION_ID", SqlDbType.Int)).Value = SessionId;
                                    Command_4.Parameters.Add(new SqlParameter("@CURRENT_STATE_ID", SqlDbType.Int)).Value = -1;

                                    Command_4.CommandText += @"SELECT @D_ROW_ID = ID FROM @DOCUMENT_INSERTED_ROW_ID_TABLE;" + @"
";
                                    Command_4.CommandText += @"SELECT @D_ROW_ID;" + @"
";

                                    TempSlqCmd = new SpecifiedSlqCommand();
                                    TempSlqCmd.Type = "InsertStockDocumentCommand";
                                    TempSlqCmd.Command = Command_4;
                                    OrderInvoiceMergeObject.Add(TempSlqCmd);

                                    Command_4.Dispose();
                                    #endregion

                                    #region <<     5. INSERT [STOCK_DOCUMENT_TRANSACTION]     >>

                                    // Normal Transactions

                                    SqlCommand Command_5 = new SqlCommand();
                                    for (int j = 0; j < drDets.Length; j++)
                                    {
                                        // Amount is cast to int, divided by 100 with integer
                                        // division, then negated, so 350 gives -3 and fractional
                                        // units are dropped. Outgoing rows are negative by
                                        // default.
                                        int QuantityInUnit = (int)(double)drDets[j]["Amount"] / 100 * -1;

                                        // Returns and buy invoices bring stock in, so their sign
                                        // flips to positive.
                                        if (LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_DAMAGED_RETURN ||
                                            LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_UNDAMAGED_RETURN ||
                                            LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS ||
                                            LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_DAMAGED_RETURN ||
                                            LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_UNDAMAGED_RETURN)
                                        {
                                            QuantityInUnit = QuantityInUnit * -1;
                                        }

                                        // The first row of each command adds the shared warehouse
                                        // and time parameters. A new command after a flush adds
                                        // them again.
                                        if (Command_5.Parameters.Count == 0)
                                        {
                                            Command_5.Parameters.Add(new SqlParameter("@WAREHOUSE_ID", SqlDbType.Int)).Value = InvoiceWarehouseId;
                                            Command_5.Parameters.Add(new SqlParameter("@TRANSACTION_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["OrderDate"];
                                            Command_5.Parameters.Add(new SqlParameter("@INSERT_TIME", SqlDbType.DateTime)).Value = SessionTime;
                                        }

                                        Command_5.CommandText += @"INSERT INTO STOCK_DOCUMENT_TRANSACTION (DOCUMENT_ID, WAREHOUSE_ID, PRODUCT_ID, UNIT_ID, UNIT_INDEX, UNITX, QUANTITY_IN_UNITS, QUANTITY_IN_BASE_UNIT, PRICE, VAT_PERCENTAGE, GROSS_AMOUNT, VAT_AMOUNT, TOTAL_AMOUNT,  IS_CANCEL_ROW, TRANSACTION_TIME, INSERT_TIME)" + @"
";
                                        // QUANTITY_IN_BASE_UNIT and TOTAL_AMOUNT are computed in
                                        // SQL from the row's own parameters. IS_CANCEL_ROW is 0
                                        // for normal rows.
                                        Command_5.CommandText += @"VALUES (@DOCUMENT_ID , @WAREHOUSE_ID, @PRODUCT_ID_" + j + ", @UNIT_ID_" + j + ", @UNIT_INDEX_" + j + ", @UNITX_" + j + ", @QUANTITY_IN_UNITS_" + j + ",  @UNITX_" + j + " * @QUANTITY_IN_UNITS_" + j + " , @PRICE_" + j + ", @VAT_PERCENTAGE_" + j + ", @GROSS_AMOUNT_" + j + ", @VAT_AMOUNT_" + j + ",  @GROSS_AMOUNT_" + j + " + @VAT_AMOUNT_" + j + ", 0, @TRANSACTION_TIME, @INSERT_TIME);" + @"
";
                                        Command_5.Parameters.Add(new SqlParameter("@PRODUCT_ID_" + j, SqlDbType.Int)).Value = dtProducts.Select("MAIN_ID = " + drDets[j]["ProductId"])[0]["ID"];
                                        Command_5.Parameters.Add(new SqlParameter("@UNIT_ID_" + j, SqlDbType.Int)).Value = dtLocalServerUnit.Select("MAIN_ID = " + drDets[j]["UnitId"])[0]["ID"];
                                        Command_5.Parameters.Add(new SqlParameter("@UNIT_INDEX_" + j, SqlDbType.Int)).Value = drDets[j]["SelectedUnit"];
                                        // Units per package as an integer, SelectedUnitX / 100.
                                        Command_5.Parameters.Add(new SqlParameter("@UNITX_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["SelectedUnitX"] / 100;
                                        Command_5.Parameters.Add(new SqlParameter("@QUANTITY_IN_UNITS_" + j, SqlDbType.Int)).Value = QuantityInUnit;
                                        Command_5.Parameters.Add(new SqlParameter("@PRICE_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RPrice"];
                                        // VatPer / 100.0 turns 1800 into 18.
                                        Command_5.Parameters.Add(new SqlParameter("@VAT_PERCENTAGE_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["VatPer"] / 100.0;
                                        Command_5.Parameters.Add(new SqlParameter("@GROSS_AMOUNT_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RCostBeforeDiscount"];
                                        Command_5.Parameters.Add(new SqlParameter("@VAT_AMOUNT_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RVatAfterOverall"];

                                        // Each row adds 9 parameters on top of 3 shared ones, so a
                                        // command flushes after 222 rows (3 + 9 × 222 = 2001).
                                        // With @DOCUMENT_ID added at run time that makes 2002,
                                        // under SQL Server's limit of 2100 parameters per request.
                                        // The last row always flushes, so the next loop starts on
                                        // an empty command.
                                        if (Command_5.Parameters.Count > 2000 || j == drDets.Length - 1)
                                        {
                                            TempSlqCmd = new SpecifiedSlqCommand();
                                            TempSlqCmd.Type = "InsertStockDocumentDetailCommand";
                                            TempSlqCmd.Command = Command_5;
                                            OrderInvoiceMergeObject.Add(TempSlqCmd);

                                            Command_5 = new SqlCommand();
                                        }
                                    }

                                    // Sub Transactions

                                    if (SubWarehouseId != null)
                                    {
                                        for (int j = 0; j < drDets.Length; j++)
                                        {
                                            // Mirrored rows for the combined types: the same lines
                                            // with the opposite sign, posted to SubWarehouseId.
                                            // For a sale, 350 gives +3.
                                            int QuantityInUnit = (int)(double)drDets[j]["Amount"] / 100;

                                            if (LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_DAMAGED_RETURN ||
                                                LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_UNDAMAGED_RETURN ||
                                                LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS ||
                                                LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_DAMAGED_RETURN ||
                                                LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_UNDAMAGED_RETURN)
                                            {
                                                QuantityInUnit = QuantityInUnit * -1;
                                            }

                                            if (Command_5.Parameters.Count == 0)
                                            {
                                                // Because the previous loop flushed on its last row,
                                                // this is a new command, and @WAREHOUSE_ID binds to
                                                // SubWarehouseId.
                                                Command_5.Parameters.Add(new SqlParameter("@WAREHOUSE_ID", SqlDbType.Int)).Value = SubWarehouseId;
                                                Command_5.Parameters.Add(new SqlParameter("@TRANSACTION_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["OrderDate"];
                                                Command_5.Parameters.Add(new SqlParameter("@INSERT_TIME", SqlDbType.DateTime)).Value = SessionTime;
                                            }

                                            Command_5.CommandText += @"INSERT INTO STOCK_DOCUMENT_TRANSACTION (DOCUMENT_ID, WAREHOUSE_ID, PRODUCT_ID, UNIT_ID, UNIT_INDEX, UNITX, QUANTITY_IN_UNITS, QUANTITY_IN_BASE_UNIT, PRICE, VAT_PERCENTAGE, GROSS_AMOUNT, VAT_AMOUNT, TOTAL_AMOUNT,  IS_CANCEL_ROW, TRANSACTION_TIME, INSERT_TIME)" + @"
";
                                            Command_5.CommandText += @"VALUES (@DOCUMENT_ID , @WAREHOUSE_ID, @PRODUCT_ID_" + j + ", @UNIT_ID_" + j + ", @UNIT_INDEX_" + j + ", @UNITX_" + j + ", @QUANTITY_IN_UNITS_" + j + ",  @UNITX_" + j + " * @QUANTITY_IN_UNITS_" + j + " , @PRICE_" + j + ", @VAT_PERCENTAGE_" + j + ", @GROSS_AMOUNT_" + j + ", @VAT_AMOUNT_" + j + ",  @GROSS_AMOUNT_" + j + " + @VAT_AMOUNT_" + j + ", 0, @TRANSACTION_TIME, @INSERT_TIME);" + @"
";
                                            Command_5.Parameters.Add(new SqlParameter("@PRODUCT_ID_" + j, SqlDbType.Int)).Value = dtProducts.Select("MAIN_ID = " + drDets[j]["ProductId"])[0]["ID"];
                                            Command_5.Parameters.Add(new SqlParameter("@UNIT_ID_" + j, SqlDbType.Int)).Value = dtLocalServerUnit.Select("MAIN_ID = " + drDets[j]["UnitId"])[0]["ID"];
                                            Command_5.Parameters.Add(new SqlParameter("@UNIT_INDEX_" + j, SqlDbType.Int)).Value = drDets[j]["SelectedUnit"];
                                            Command_5.Parameters.Add(new SqlParameter("@UNITX_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["SelectedUnitX"] / 100;
                                            Command_5.Parameters.Add(new SqlParameter("@QUANTITY_IN_UNITS_" + j, SqlDbType.Int)).Value = QuantityInUnit;
                                            Command_5.Parameters.Add(new SqlParameter("@PRICE_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RPrice"];
                                            Command_5.Parameters.Add(new SqlParameter("@VAT_PERCENTAGE_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["VatPer"] / 100.0;
                                            Command_5.Parameters.Add(new SqlParameter("@GROSS_AMOUNT_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RCostBeforeDiscount"];
                                            Command_5.Parameters.Add(new SqlParameter("@VAT_AMOUNT_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RVatAfterOverall"];

                                            if (Command_5.Parameters.Count > 2000 || j == drDets.Length - 1)
                                            {
                                                TempSlqCmd = new SpecifiedSlqCommand();
                                                TempSlqCmd.Type = "InsertStockDocumentDetailCommand";
                                                TempSlqCmd.Command = Command_5;
                                                OrderInvoiceMergeObject.Add(TempSlqCmd);

                                                Command_5 = new SqlCommand();
                                            }
                                        }
                                    }

                                    // Cancelled Transactions

                                    if (((int)drUnsyncDocuments[i]["Cancel"]) == 1)
                                    {
                                        for (int j = 0; j < drDets.Length; j++)
                                        {
                                            // A document that arrives already cancelled also gets
                                            // reversing rows: positive for a sale (350 gives +3),
                                            // stamped with CancelDate and IS_CANCEL_ROW 1.
                                            int QuantityInUnit = (int)(double)drDets[j]["Amount"] / 100;

                                            if (LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_DAMAGED_RETURN ||
                                                LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_UNDAMAGED_RETURN ||
                                                LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS ||
                                                LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_UNDAMAGED_RETURN ||
                                                LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_DAMAGED_RETURN)
                                            {
                                                QuantityInUnit = QuantityInUnit * -1;
                                            }

                                            if (Command_5.Parameters.Count == 0)
                                            {
                                                // Reversing rows use @CANCEL_TIME in place of
                                                // @TRANSACTION_TIME.
                                                Command_5.Parameters.Add(new SqlParameter("@WAREHOUSE_ID", SqlDbType.Int)).Value = InvoiceWarehouseId;
                                                Command_5.Parameters.Add(new SqlParameter("@CANCEL_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["CancelDate"];
                                                Command_5.Parameters.Add(new SqlParameter("@INSERT_TIME", SqlDbType.DateTime)).Value = SessionTime;
                                            }

                                            Command_5.CommandText += @"INSERT INTO STOCK_DOCUMENT_TRANSACTION (DOCUMENT_ID, WAREHOUSE_ID, PRODUCT_ID, UNIT_ID, UNIT_INDEX, UNITX, QUANTITY_IN_UNITS, QUANTITY_IN_BASE_UNIT, PRICE, VAT_PERCENTAGE, GROSS_AMOUNT, VAT_AMOUNT, TOTAL_AMOUNT, IS_CANCEL_ROW, TRANSACTION_TIME, INSERT_TIME)" + @"
";
                                            Command_5.CommandText += @"VALUES (@DOCUMENT_ID, @WAREHOUSE_ID, @PRODUCT_ID_" + j + ", @UNIT_ID_" + j + ", @UNIT_INDEX_" + j + ", @UNITX_" + j + ", @QUANTITY_IN_UNITS_" + j + ",  @UNITX_" + j + " * @QUANTITY_IN_UNITS_" + j + " , @PRICE_" + j + ", @VAT_PERCENTAGE_" + j + ", @GROSS_AMOUNT_" + j + ", @VAT_AMOUNT_" + j + ",  @GROSS_AMOUNT_" + j + " + @VAT_AMOUNT_" + j + ", 1, @CANCEL_TIME, @INSERT_TIME);" + @"
";
                                            Command_5.Parameters.Add(new SqlParameter("@PRODUCT_ID_" + j, SqlDbType.Int)).Value = dtProducts.Select("MAIN_ID = " + drDets[j]["ProductId"])[0]["ID"];
                                            Command_5.Parameters.Add(new SqlParameter("@UNIT_ID_" + j, SqlDbType.Int)).Value = dtLocalServerUnit.Select("MAIN_ID = " + drDets[j]["UnitId"])[0]["ID"];
                                            Command_5.Parameters.Add(new SqlParameter("@UNIT_INDEX_" + j, SqlDbType.Int)).Value = drDets[j]["SelectedUnit"];
                                            Command_5.Parameters.Add(new SqlParameter("@UNITX_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["SelectedUnitX"] / 100;
                                            Command_5.Parameters.Add(new SqlParameter("@QUANTITY_IN_UNITS_" + j, SqlDbType.Int)).Value = QuantityInUnit;
                                            Command_5.Parameters.Add(new SqlParameter("@PRICE_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RPrice"];
                                            Command_5.Parameters.Add(new SqlParameter("@VAT_PERCENTAGE_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["VatPer"] / 100.0;
                                            Command_5.Parameters.Add(new SqlParameter("@GROSS_AMOUNT_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RCostBeforeDiscount"];
                                            Command_5.Parameters.Add(new SqlParameter("@VAT_AMOUNT_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RVatAfterOverall"];

                                            if (Command_5.Parameters.Count > 2000 || j == drDets.Length - 1)
                                            {
                                                TempSlqCmd = new SpecifiedSlqCommand();
                                                TempSlqCmd.Type = "InsertStockDocumentDetailCommand";
                                                TempSlqCmd.Command = Command_5;
                                                OrderInvoiceMergeObject.Add(TempSlqCmd);

                                                Command_5 = new SqlCommand();
                                            }
                                        }

                                        if (SubWarehouseId != null)
                                        {
                                            for (int j = 0; j < drDets.Length; j++)
                                            {
                                                // Mirrored reversal on SubWarehouseId, negative for
                                                // a sale, which undoes the positive mirrored row.
                                                int QuantityInUnit = (int)(double)drDets[j]["Amount"] / 100 * -1;

                                                if (LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_DAMAGED_RETURN ||
                                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_UNDAMAGED_RETURN ||
                                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS ||
                                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_UNDAMAGED_RETURN ||
                                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_DAMAGED_RETURN)
                                                {
                                                    QuantityInUnit = QuantityInUnit * -1;
                                                }

                                                if (Command_5.Parameters.Count == 0)
                                                {
                                                    Command_5.Parameters.Add(new SqlParameter("@WAREHOUSE_ID", SqlDbType.Int)).Value = SubWarehouseId;
                                                    Command_5.Parameters.Add(new SqlParameter("@CANCEL_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["CancelDate"];
                                                    Command_5.Parameters.Add(new SqlParameter("@INSERT_TIME", SqlDbType.DateTime)).Value = SessionTime;
                                                }

                                                Command_5.CommandText += @"INSERT INTO STOCK_DOCUMENT_TRANSACTION (DOCUMENT_ID, WAREHOUSE_ID, PRODUCT_ID, UNIT_ID, UNIT_INDEX, UNITX, QUANTITY_IN_UNITS, QUANTITY_IN_BASE_UNIT, PRICE, VAT_PERCENTAGE, GROSS_AMOUNT, VAT_AMOUNT, TOTAL_AMOUNT, IS_CANCEL_ROW, TRANSACTION_TIME, INSERT_TIME)" + @"
";
                                                Command_5.CommandText += @"VALUES (@DOCUMENT_ID, @WAREHOUSE_ID, @PRODUCT_ID_" + j + ", @UNIT_ID_" + j + ", @UNIT_INDEX_" + j + ", @UNITX_" + j + ", @QUANTITY_IN_UNITS_" + j + ",  @UNITX_" + j + " * @QUANTITY_IN_UNITS_" + j + " , @PRICE_" + j + ", @VAT_PERCENTAGE_" + j + ", @GROSS_AMOUNT_" + j + ", @VAT_AMOUNT_" + j + ",  @GROSS_AMOUNT_" + j + " + @VAT_AMOUNT_" + j + ", 1, @CANCEL_TIME, @INSERT_TIME);" + @"
";
                                                Command_5.Parameters.Add(new SqlParameter("@PRODUCT_ID_" + j, SqlDbType.Int)).Value = dtProducts.Select("MAIN_ID = " + drDets[j]["ProductId"])[0]["ID"];
                                                Command_5.Parameters.Add(new SqlParameter("@UNIT_ID_" + j, SqlDbType.Int)).Value = dtLocalServerUnit.Select("MAIN_ID = " + drDets[j]["UnitId"])[0]["ID"];
                                                Command_5.Parameters.Add(new SqlParameter("@UNIT_INDEX_" + j, SqlDbType.Int)).Value = drDets[j]["SelectedUnit"];
                                                Command_5.Parameters.Add(new SqlParameter("@UNITX_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["SelectedUnitX"] / 100;
                                                Command_5.Parameters.Add(new SqlParameter("@QUANTITY_IN_UNITS_" + j, SqlDbType.Int)).Value = QuantityInUnit;
                                                Command_5.Parameters.Add(new SqlParameter("@PRICE_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RPrice"];
                                                Command_5.Parameters.Add(new SqlParameter("@VAT_PERCENTAGE_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["VatPer"] / 100.0;
                                                Command_5.Parameters.Add(new SqlParameter("@GROSS_AMOUNT_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RCostBeforeDiscount"];
                                                Command_5.Parameters.Add(new SqlParameter("@VAT_AMOUNT_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RVatAfterOverall"];

                                                if (Command_5.Parameters.Count > 2000 || j == drDets.Length - 1)
                                                {
                                                    TempSlqCmd = new SpecifiedSlqCommand();
                                                    TempSlqCmd.Type = "InsertStockDocumentDetailCommand";
                                                    TempSlqCmd.Command = Command_5;
                                                    OrderInvoiceMergeObject.Add(TempSlqCmd);

                                                    Command_5 = new SqlCommand();
                                                }
                                            }
                                        }
                                    }
                                    Command_5.Dispose();
                                    #endregion
                                }
                                #endregion
                            }
                            else if (((int)drUnsyncDocuments[i]["Cancel"]) == 1)
                            {
                                #region <<     Cancelled Row     >>
                                // The server already has the document and the device has it
                                // cancelled. For goods invoices, this flags the invoice and stock
                                // headers as cancelled and adds reversing stock rows. Other types
                                // queue nothing.
                                if (LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_DAMAGED_RETURN ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_UNDAMAGED_RETURN ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_DAMAGED_RETURN ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_UNDAMAGED_RETURN ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS_DAMAGED_RETURN ||
                                    LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS_UNDAMAGED_RETURN)
                                {
                                    DataRow[] drDets = dtUnsyncDetails.Select("(OrderDetailType = 1 OR OrderDetailType = 20 OR OrderDetailType = 21) AND UniqueId = '" + UniqueCode + "'");

                                    #region <<     Update Price List     >>
                                    // Prices and line amounts are recomputed as for a new
                                    // document. The reversal therefore uses list prices valid at
                                    // this run's SessionTime, not values read back from the
                                    // server.
                                    for (int j = 0; j < drDets.Length; j++)
                                    {
                                        DataRow[] drSelectedPrices = dtPrices.Select("PRODUCT_ID = " + dtProducts.Select("MAIN_ID = " + drDets[j]["ProductId"])[0]["ID"] + " AND BEGIN_DATE <= '" + SessionTime.ToString() + "' AND END_DATE >= '" + SessionTime.ToString() + "'", "COMPANY_ID DESC, ID DESC");
                                        if (drSelectedPrices.Length > 0)
                                        {
                                            drDets[j]["RPrice"] = bravaNia.Utils.Common.Round(Convert.ToDouble(drSelectedPrices[0]["PRICE"]), PriceRoundingPrecision);
                                        }
                                        else
                                        {
                                            drSelectedPrices = dtPricesWithNoUniversalCodes.Select("PRODUCT_ID = " + dtProducts.Select("MAIN_ID = " + drDets[j]["ProductId"])[0]["ID"] + " AND BEGIN_DATE <= '" + SessionTime.ToString() + "' AND END_DATE >= '" + SessionTime.ToString() + "'", "COMPANY_ID DESC, ID DESC");
                                            if (drSelectedPrices.Length > 0)
                                            {
                                                drDets[j]["RPrice"] = drSelectedPrices[0]["PRICE"];
                                            }
                                            else
                                            {
                                                drDets[j]["RPrice"] = 0;
                                            }
                                        }
                                        drDets[j]["RCostBeforeDiscount"] = Common.Round((int)drDets[j]["SelectedUnitX"] * (double)drDets[j]["Amount"] / 10000 * (double)drDets[j]["RPrice"], CalculatingRoundingPrecision);
                                        drDets[j]["RVatAfterOverall"] = Common.Round((double)drDets[j]["RCostBeforeDiscount"] * (int)drDets[j]["VatPer"] / 10000, CalculatingRoundingPrecision);
                                    }
                                    #endregion

                                    #region <<     Update STOCK_DOCUMENT     >>

                                    SqlCommand Command_4 = new SqlCommand();

                                    // Both updates match by UNIQUE_CODE, so every server row with
                                    // that code is flagged.
                                    Command_4.CommandText = @"UPDATE INVOICE_LIST SET IS_CANCELLED = 1, CANCEL_TIME = @CANCEL_TIME WHERE UNIQUE_CODE = @DOCUMENT_UNIQUE_CODE; ";
                                    Command_4.CommandText += @"UPDATE STOCK_DOCUMENT SET IS_CANCELLED = 1, CANCEL_TIME = @CANCEL_TIME WHERE UNIQUE_CODE = @DOCUMENT_UNIQUE_CODE; ";

                                    Command_4.Parameters.Add(new SqlParameter("@DOCUMENT_UNIQUE_CODE", SqlDbType.NVarChar)).Value = UniqueCode;
                                    Command_4.Parameters.Add(new SqlParameter("@CANCEL_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["CancelDate"];

                                    TempSlqCmd = new SpecifiedSlqCommand();
                                    TempSlqCmd.Type = "InsertOrderInvoiceStockDocumentCancelledRowCommand";
                                    TempSlqCmd.Command = Command_4;
                                    OrderInvoiceMergeObject.Add(TempSlqCmd);

                                    // Replaced with an empty command, so the first loop iteration
                                    // below starts a new batch.
                                    Command_4 = new SqlCommand();
                                    #endregion

                                    #region <<     Update STOCK_DOCUMENT_TRANSACTION     >>

                                    // Normal Transactions
                                    for (int j = 0; j < drDets.Length; j++)
                                    {
                                        // Reversal of a sale is positive (350 gives +3). Returns
                                        // and buy invoices flip it to negative.
                                        int QuantityInUnit = (int)(double)drDets[j]["Amount"] / 100;

                                        if (LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_DAMAGED_RETURN ||
                                            LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_UNDAMAGED_RETURN ||
                                            LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS ||
                                            LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_UNDAMAGED_RETURN ||
                                            LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_DAMAGED_RETURN)
                                        {
                                            QuantityInUnit = QuantityInUnit * -1;
                                        }

                                        // Each batch starts by finding the newest STOCK_DOCUMENT
                                        // with this code and storing it in @D_ROW_ID, which every
                                        // row of the batch uses as DOCUMENT_ID. No @DOCUMENT_ID is
                                        // bound for this tag.
                                        if (Command_4.Parameters.Count == 0)
                                        {
                                            Command_4 = new SqlCommand();
                                            Command_4.Parameters.Add(new SqlParameter("@DOCUMENT_UNIQUE_CODE", SqlDbType.NVarChar)).Value = UniqueCode;

                                            Command_4.CommandText = @"DECLARE @D_ROW_ID AS INT;" + @"
";
                                            Command_4.CommandText += @"DECLARE @DOCUMENT_INSERTED_ROW_ID_TABLE AS TABLE (ID INT);" + @"
";
                                            Command_4.CommandText += @"SELECT TOP 1 @D_ROW_ID = ID FROM STOCK_DOCUMENT WHERE UNIQUE_CODE = @DOCUMENT_UNIQUE_CODE ORDER BY ID DESC;" + @"
";

                                            Command_4.Parameters.Add(new SqlParameter("@WAREHOUSE_ID", SqlDbType.Int)).Value = InvoiceWarehouseId;
                                            Command_4.Parameters.Add(new SqlParameter("@CANCEL_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["CancelDate"];
                                            Command_4.Parameters.Add(new SqlParameter("@INSERT_TIME", SqlDbType.DateTime)).Value = SessionTime;
                                        }

                                        Command_4.CommandText += @"INSERT INTO STOCK_DOCUMENT_TRANSACTION (DOCUMENT_ID, WAREHOUSE_ID, PRODUCT_ID, UNIT_ID, UNIT_INDEX, UNITX, QUANTITY_IN_UNITS, QUANTITY_IN_BASE_UNIT, PRICE, VAT_PERCENTAGE, GROSS_AMOUNT, VAT_AMOUNT, TOTAL_AMOUNT, IS_CANCEL_ROW, TRANSACTION_TIME, INSERT_TIME)" + @"
";
                                        Command_4.CommandText += @"VALUES (@D_ROW_ID, @WAREHOUSE_ID, @PRODUCT_ID_" + j + ", @UNIT_ID_" + j + ", @UNIT_INDEX_" + j + ", @UNITX_" + j + ", @QUANTITY_IN_UNITS_" + j + ",  @UNITX_" + j + " * @QUANTITY_IN_UNITS_" + j + " , @PRICE_" + j + ", @VAT_PERCENTAGE_" + j + ", @GROSS_AMOUNT_" + j + ", @VAT_AMOUNT_" + j + ",  @GROSS_AMOUNT_" + j + " + @VAT_AMOUNT_" + j + ", 1, @CANCEL_TIME, @INSERT_TIME);" + @"
";
                                        Command_4.Parameters.Add(new SqlParameter("@PRODUCT_ID_" + j, SqlDbType.Int)).Value = dtProducts.Select("MAIN_ID = " + drDets[j]["ProductId"])[0]["ID"];
                                        Command_4.Parameters.Add(new SqlParameter("@UNIT_ID_" + j, SqlDbType.Int)).Value = dtLocalServerUnit.Select("MAIN_ID = " + drDets[j]["UnitId"])[0]["ID"];
                                        Command_4.Parameters.Add(new SqlParameter("@UNIT_INDEX_" + j, SqlDbType.Int)).Value = drDets[j]["SelectedUnit"];
                                        Command_4.Parameters.Add(new SqlParameter("@UNITX_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["SelectedUnitX"] / 100;
                                        Command_4.Parameters.Add(new SqlParameter("@QUANTITY_IN_UNITS_" + j, SqlDbType.Int)).Value = QuantityInUnit;
                                        Command_4.Parameters.Add(new SqlParameter("@PRICE_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RPrice"];
                                        Command_4.Parameters.Add(new SqlParameter("@VAT_PERCENTAGE_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["VatPer"] / 100.0;
                                        Command_4.Parameters.Add(new SqlParameter("@GROSS_AMOUNT_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RCostBeforeDiscount"];
                                        Command_4.Parameters.Add(new SqlParameter("@VAT_AMOUNT_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RVatAfterOverall"];

                                        // With 4 shared parameters plus 9 per row, a batch flushes
                                        // after 222 rows (4 + 9 × 222 = 2002), or on the last row.
                                        if (Command_4.Parameters.Count > 2000 || j == drDets.Length - 1)
                                        {
                                            TempSlqCmd = new SpecifiedSlqCommand();
                                            TempSlqCmd.Type = "InsertOrderInvoiceStockDocumentCancelledRowCommand";
                                            TempSlqCmd.Command = Command_4;
                                            OrderInvoiceMergeObject.Add(TempSlqCmd);

                                            Command_4 = new SqlCommand();
                                        }
                                    }

                                    // Sub Transactions
                                    if (SubWarehouseId != null)
                                    {
                                        for (int j = 0; j < drDets.Length; j++)
                                        {
                                            // Mirrored reversal on SubWarehouseId, negative for a
                                            // sale.
                                            int QuantityInUnit = (int)(double)drDets[j]["Amount"] / 100 * -1;

                                            if (LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_DAMAGED_RETURN ||
                                                LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_UNDAMAGED_RETURN ||
                                                LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_BUY_GOODS ||
                                                LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_UNDAMAGED_RETURN ||
                                                LocalServerDocumentTypeID == LocalServerDocumentTypes.INVOICE_SELL_GOODS_ONE_TO_ONE_DAMAGED_RETURN)
                                            {
                                                QuantityInUnit = QuantityInUnit * -1;
                                            }

                                            if (Command_4.Parameters.Count == 0)
                                            {
                                                Command_4 = new SqlCommand();
                                                Command_4.Parameters.Add(new SqlParameter("@DOCUMENT_UNIQUE_CODE", SqlDbType.NVarChar)).Value = UniqueCode;

                                                Command_4.CommandText = @"DECLARE @D_ROW_ID AS INT;" + @"
";
                                                Command_4.CommandText += @"DECLARE @DOCUMENT_INSERTED_ROW_ID_TABLE AS TABLE (ID INT);" + @"
";
                                                Command_4.CommandText += @"SELECT TOP 1 @D_ROW_ID = ID FROM STOCK_DOCUMENT WHERE UNIQUE_CODE = @DOCUMENT_UNIQUE_CODE ORDER BY ID DESC;" + @"
";

                                                Command_4.Parameters.Add(new SqlParameter("@WAREHOUSE_ID", SqlDbType.Int)).Value = SubWarehouseId;
                                                Command_4.Parameters.Add(new SqlParameter("@CANCEL_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["CancelDate"];
                                                Command_4.Parameters.Add(new SqlParameter("@INSERT_TIME", SqlDbType.DateTime)).Value = SessionTime;
                                            }

                                            Command_4.CommandText += @"INSERT INTO STOCK_DOCUMENT_TRANSACTION (DOCUMENT_ID, WAREHOUSE_ID, PRODUCT_ID, UNIT_ID, UNIT_INDEX, UNITX, QUANTITY_IN_UNITS, QUANTITY_IN_BASE_UNIT, PRICE, VAT_PERCENTAGE, GROSS_AMOUNT, VAT_AMOUNT, TOTAL_AMOUNT, IS_CANCEL_ROW, TRANSACTION_TIME, INSERT_TIME)" + @"
";
                                            Command_4.CommandText += @"VALUES (@D_ROW_ID, @WAREHOUSE_ID, @PRODUCT_ID_" + j + ", @UNIT_ID_" + j + ", @UNIT_INDEX_" + j + ", @UNITX_" + j + ", @QUANTITY_IN_UNITS_" + j + ",  @UNITX_" + j + " * @QUANTITY_IN_UNITS_" + j + " , @PRICE_" + j + ", @VAT_PERCENTAGE_" + j + ", @GROSS_AMOUNT_" + j + ", @VAT_AMOUNT_" + j + ",  @GROSS_AMOUNT_" + j + " + @VAT_AMOUNT_" + j + ", 1, @CANCEL_TIME, @INSERT_TIME);" + @"
";
                                            Command_4.Parameters.Add(new SqlParameter("@PRODUCT_ID_" + j, SqlDbType.Int)).Value = dtProducts.Select("MAIN_ID = " + drDets[j]["ProductId"])[0]["ID"];
                                            Command_4.Parameters.Add(new SqlParameter("@UNIT_ID_" + j, SqlDbType.Int)).Value = dtLocalServerUnit.Select("MAIN_ID = " + drDets[j]["UnitId"])[0]["ID"];
                                            Command_4.Parameters.Add(new SqlParameter("@UNIT_INDEX_" + j, SqlDbType.Int)).Value = drDets[j]["SelectedUnit"];
                                            Command_4.Parameters.Add(new SqlParameter("@UNITX_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["SelectedUnitX"] / 100;
                                            Command_4.Parameters.Add(new SqlParameter("@QUANTITY_IN_UNITS_" + j, SqlDbType.Int)).Value = QuantityInUnit;
                                            Command_4.Parameters.Add(new SqlParameter("@PRICE_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RPrice"];
                                            Command_4.Parameters.Add(new SqlParameter("@VAT_PERCENTAGE_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["VatPer"] / 100.0;
                                            Command_4.Parameters.Add(new SqlParameter("@GROSS_AMOUNT_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RCostBeforeDiscount"];
                                            Command_4.Parameters.Add(new SqlParameter("@VAT_AMOUNT_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["RVatAfterOverall"];

                                            if (Command_4.Parameters.Count > 2000 || j == drDets.Length - 1)
                                            {
                                                TempSlqCmd = new SpecifiedSlqCommand();
                                                TempSlqCmd.Type = "InsertOrderInvoiceStockDocumentCancelledRowCommand";
                                                TempSlqCmd.Command = Command_4;
                                                OrderInvoiceMergeObject.Add(TempSlqCmd);

                                                Command_4 = new SqlCommand();
                                            }
                                        }
                                    }
                                    Command_4.Dispose();

                                    #endregion
                                }
                                #endregion
                            }

                            // One transaction per document. Commands run in this order: header,
                            // details, stock header, stock rows, cancellation batches. List Find
                            // and FindAll keep queue order, so batches of one tag run as they were
                            // queued, and a cancellation UPDATE runs before its reversing rows.
                            LocalServerCommand.Transaction = LocalServerConnection.BeginTransaction(IsolationLevel.ReadCommitted, "SYNC_TRANSACTION");
                            try
                            {
                                // ID_1 holds the invoice or order header ID, and ID_4 holds the
                                // stock document ID. Each stays null when its command was not
                                // queued.
                                int? ID_1 = null;
                                int? ID_4 = null;

                                #region <<     1. Insert Document     >>
                                SpecifiedSlqCommand SQLCommand_2 = OrderInvoiceMergeObject.Find(delegate(SpecifiedSlqCommand SC) { return SC.Type == "InsertOrderInvoiceDocumentCommand"; });
                                if (SQLCommand_2 != null)
                                {
                                    SqlCommand command_2 = SQLCommand_2.Command;
                                    // Parameters are copied into LocalServerCommand with
                                    // AddWithValue, so their SQL types are inferred from the
                                    // values rather than taken from the types declared when
                                    // queueing.
                                    SqlParameter[] Parameters = new SqlParameter[command_2.Parameters.Count];
                                    command_2.Parameters.CopyTo(Parameters, 0);
                                    command_2.Dispose();
                                    for (int j = 0; j < Parameters.Length; j++)
                                    {
                                        LocalServerCommand.Parameters.AddWithValue(Parameters[j].ParameterName, Parameters[j].Value);
                                    }
                                    LocalServerCommand.CommandText = command_2.CommandText;

                                    // The scalar is the new header ID, or -1 when the guard found
                                    // an existing row.
                                    ID_1 = (int)LocalServerCommand.ExecuteScalar();
                                    LocalServerCommand.Parameters.Clear();
                                }
                                #endregion

                                #region <<     2. Insert Document Detail     >>
                                List<SpecifiedSlqCommand> SQLCommand_3 = OrderInvoiceMergeObject.FindAll(delegate(SpecifiedSlqCommand SC) { return SC.Type == "InsertOrderInvoiceDetailCommand"; });
                                foreach (SpecifiedSlqCommand Command3_ in SQLCommand_3)
                                {
                                    SqlCommand command_3 = Command3_.Command;

                                    SqlParameter[] Parameters = new SqlParameter[command_3.Parameters.Count];
                                    command_3.Parameters.CopyTo(Parameters, 0);
                                    for (int j = 0; j < Parameters.Length; j++)
                                    {
                                        LocalServerCommand.Parameters.AddWithValue(Parameters[j].ParameterName, Parameters[j].Value);
                                    }
                                    // Every detail batch receives the header ID as @DOCUMENT_ID.
                                    LocalServerCommand.Parameters.Add(new SqlParameter("@DOCUMENT_ID", SqlDbType.Int)).Value = ID_1;
                                    LocalServerCommand.CommandText = command_3.CommandText;
                                    LocalServerCommand.ExecuteScalar();
                                    // Clearing is required because each batch reuses the same _0,
                                    // _1 … name suffixes. Leftover parameters would otherwise
                                    // collide with the next batch.
                                    LocalServerCommand.Parameters.Clear();
                                }
                                #endregion

                                #region <<     3. Insert Stock Document     >>
                                SQLCommand_2 = OrderInvoiceMergeObject.Find(delegate(SpecifiedSlqCommand SC) { return SC.Type == "InsertStockDocumentCommand"; });
                                if (SQLCommand_2 != null)
                                {
                                    SqlCommand command_4 = SQLCommand_2.Command;

                                    SqlParameter[] Parameters = new SqlParameter[command_4.Parameters.Count];
                                    command_4.Parameters.CopyTo(Parameters, 0);
                                    command_4.Dispose();
                                    for (int j = 0; j < Parameters.Length; j++)
                                    {
                                        LocalServerCommand.Parameters.AddWithValue(Parameters[j].ParameterName, Parameters[j].Value);
                                    }

                                    // The stock header is linked to the invoice header through
                                    // @INVOICE_DOCUMENT_ID.
                                    LocalServerCommand.Parameters.Add(new SqlParameter("@INVOICE_DOCUMENT_ID", SqlDbType.Int)).Value = ID_1;
                                    LocalServerCommand.CommandText = command_4.CommandText;
                                    ID_4 = (int)LocalServerCommand.ExecuteScalar();
                                    LocalServerCommand.Parameters.Clear();
                                }
                                #endregion

                                SQLCommand_3 = OrderInvoiceMergeObject.FindAll(delegate(SpecifiedSlqCommand SC) { return SC.Type == "InsertStockDocumentDetailCommand"; });
                                foreach (SpecifiedSlqCommand Command3_ in SQLCommand_3)
                                {
                                    #region <<     Insert Stock Document Transactions     >>
                                    SqlCommand command_5 = Command3_.Command;

                                    SqlParameter[] Parameters = new SqlParameter[command_5.Parameters.Count];
                                    command_5.Parameters.CopyTo(Parameters, 0);
                                    for (int j = 0; j < Parameters.Length; j++)
                                    {
                                        LocalServerCommand.Parameters.AddWithValue(Parameters[j].ParameterName, Parameters[j].Value);
                                    }
                                    // Stock rows, both normal and reversing, point at the new
                                    // stock header.
                                    LocalServerCommand.Parameters.Add(new SqlParameter("@DOCUMENT_ID", SqlDbType.Int)).Value = ID_4;
                                    LocalServerCommand.CommandText = command_5.CommandText;
                                    LocalServerCommand.ExecuteScalar();
                                    LocalServerCommand.Parameters.Clear();
                                    #endregion
                                }

                                // Cancellation batches bind no document ID. They locate the stock
                                // document themselves by UNIQUE_CODE.
                                SQLCommand_3 = OrderInvoiceMergeObject.FindAll(delegate(SpecifiedSlqCommand SC) { return SC.Type == "InsertOrderInvoiceStockDocumentCancelledRowCommand"; });
                                foreach (SpecifiedSlqCommand Command3_ in SQLCommand_3)
                                {
                                    #region <<     Insert Cancelled Row     >>
                                    SqlCommand command_5 = Command3_.Command;

                                    SqlParameter[] Parameters = new SqlParameter[command_5.Parameters.Count];
                                    command_5.Parameters.CopyTo(Parameters, 0);
                                    for (int j = 0; j < Parameters.Length; j++)
                                    {
                                        LocalServerCommand.Parameters.AddWithValue(Parameters[j].ParameterName, Parameters[j].Value);
                                    }
                                    LocalServerCommand.CommandText = command_5.CommandText;
                                    LocalServerCommand.ExecuteScalar();
                                    LocalServerCommand.Parameters.Clear();
                                    #endregion
                                }


                                // The device row is marked transferred only after commit. A failed
                                // or rolled-back document keeps state 2 or 3 and is retried on the
                                // next run.
                                LocalServerCommand.Transaction.Commit();
                                DB.ExecuteScalar("UPDATE tblOrderlist SET LocalServerTransferState = 1 WHERE ID = " + drUnsyncDocuments[i]["Id"]);
                            }
                            catch (Exception sqlEx)
                            {
                                Common.Log(LogType.Error, "Error: Document couldnt sync to local server!    Message: " + sqlEx.Message + "    StackTrace: " + sqlEx.StackTrace);
                                // Rolls back every command of this document, so the server never
                                // holds a partial header without its rows.
                                LocalServerCommand.Transaction.Rollback();
                                continue;
                            }
                        }
                        catch (Exception Ex)
                        {
                            // Errors raised while building the queue land here before any
                            // transaction exists, for example a missing mapping, an unparsable
                            // number or a failed cast. The document is skipped.
                            Common.Log(LogType.Error, "Error: Document couldnt sync to local server!    Message: " + Ex.Message + "    StackTrace: " + Ex.StackTrace);
                            continue;
                        }
                    }
                }
            }
        }
        #endregion

        #region <<     SyncDispatchDocuments     >>

        /// <summary>
        /// Uploads device dispatch documents as server STOCK_DOCUMENT rows with their stock
        /// transactions, following the same steps as SyncOrderInvoiceDocuments. It selects rows in
        /// transfer state 2 or 3, drops those already cancelled on the server, preloads mappings,
        /// queues tagged commands per document, runs them in one transaction, and marks the device
        /// row state 1 after commit.
        /// </summary>
        private void SyncDispatchDocuments()
        {
            DataTable dtUnsyncDocuments = DB.GetUnSynchronizedDispatchTable();
            DataRow[] drUnsyncDocuments = dtUnsyncDocuments.Select("LocalServerTransferState = 2 OR LocalServerTransferState = 3");

            string QueryStringUniqueCode = "";
            List<SqlParameter> UniqueCodeParameters = new List<SqlParameter>();
            if (drUnsyncDocuments.Length > 0)
            {
                int i;
                for (i = 0; i < drUnsyncDocuments.Length; i++)
                {
                    QueryStringUniqueCode = QueryStringUniqueCode + "@UNIQUE_CODE_" + i + ",";
                    SqlParameter UniqueCodeParameter = new SqlParameter("@UNIQUE_CODE_" + i, SqlDbType.NVarChar);
                    UniqueCodeParameter.Value = (string)drUnsyncDocuments[i]["UniqueId"];
                    UniqueCodeParameters.Add(UniqueCodeParameter);
                }
                QueryStringUniqueCode = QueryStringUniqueCode.Remove(QueryStringUniqueCode.Length - 1, 1);
                // Only STOCK_DOCUMENT is checked, since dispatches have no invoice or order
                // header.
                DataTable dt = GetDataTable("SELECT UNIQUE_CODE, IS_CANCELLED FROM STOCK_DOCUMENT WHERE UNIQUE_CODE IN (" + QueryStringUniqueCode + ")", UniqueCodeParameters);

                // ** Focus.Engine'da iptal olan belgeler yeniden aktarılmaya çalışılırsa, belgeleri FE iptal etmeli. ** //

                DataRow[] temp_drow = dt.Select("IS_CANCELLED = TRUE");
                string QueryStringAlreadyCancelled = "";
                if (temp_drow.Length > 0)
                {
                    for (int j = 0; j < temp_drow.Length; j++)
                    {
                        QueryStringAlreadyCancelled = QueryStringAlreadyCancelled + "'" + (string)temp_drow[j]["UNIQUE_CODE"] + "',";
                    }
                    QueryStringAlreadyCancelled = QueryStringAlreadyCancelled.Remove(QueryStringAlreadyCancelled.Length - 1, 1);

                    // Dispatches already cancelled on the server are marked transferred on the
                    // device and removed from the working list.
                    DB.ExecuteScalar("UPDATE tblDispatchList SET LocalServerTransferState = 1 WHERE UniqueId IN(" + QueryStringAlreadyCancelled + ")");

                    drUnsyncDocuments = dtUnsyncDocuments.Select("(LocalServerTransferState = 2 OR LocalServerTransferState = 3) AND UniqueId NOT IN (" + QueryStringAlreadyCancelled + ")");
                }

                if (drUnsyncDocuments.Length > 0)
                {
                    string QueryStringDocumentId = "";
                    for (i = 0; i < drUnsyncDocuments.Length; i++)
                    {
                        QueryStringDocumentId = QueryStringDocumentId + drUnsyncDocuments[i]["Id"] + ",";
                    }
                    QueryStringDocumentId = QueryStringDocumentId.Remove(QueryStringDocumentId.Length - 1, 1);
                    // Detail rows for every remaining dispatch, fetched in one device query.
                    DataTable dtUnsyncDetails = DB.GetUnSynchronizedDispatchDetailTable(QueryStringDocumentId);

                    string QueryStringProductId = "";
                    Hashtable htProductId = new Hashtable();
                    foreach (DataRow dr in dtUnsyncDetails.Select("ProductId IS NOT NULL"))
                    {
                        if (!htProductId.ContainsKey(dr["ProductId"]))
                        {
                            htProductId.Add(dr["ProductId"], string.Empty);
                            QueryStringProductId = QueryStringProductId + dr["ProductId"] + ",";
                        }
                    }
                    // An empty product list makes Substring throw outside the per-document try,
                    // which ends the run in StartSync's catch.
                    QueryStringProductId = QueryStringProductId.Substring(0, QueryStringProductId.Length - 1);

                    DataTable dtProducts = GetDataTable("SELECT ID, MAIN_ID FROM PRODUCT WHERE MAIN_ID IN (" + QueryStringProductId + ")");

                    if (dtLocalServerUnit == null)
                    {
                        dtLocalServerUnit = GetDataTable("SELECT ID, MAIN_ID FROM UNIT");
                    }

                    #region <<     Customer     >>

                    string QueryStringCustomerId = "";
                    Hashtable htCustomerId = new Hashtable();
                    foreach (DataRow dr in drUnsyncDocuments)
                    {
                        if (dr["CustomerMainId"] != DBNull.Value && !htCustomerId.ContainsKey(dr["CustomerMainId"]))
                        {
                            htCustomerId.Add(dr["CustomerMainId"], string.Empty);
                            QueryStringCustomerId = QueryStringCustomerId + dr["CustomerMainId"] + ",";
                        }
                    }

                    // Unlike the invoice path, the customer query is skipped when no dispatch has
                    // a customer, and the table stays empty. A dispatch without a customer then
                    // fails at its own lookup and is skipped.
                    DataTable dtCustomers = new DataTable();
                    if (QueryStringCustomerId.Length > 0)
                        dtCustomers = GetDataTable("SELECT ID, MAIN_ID FROM CUSTOMER WHERE MAIN_ID IN (" + QueryStringCustomerId.Substring(0, QueryStringCustomerId.Length - 1) + ")");
                    #endregion

                    #region <<     Warehouse     >>
                    
                    // Shared cache. When the invoice path has already loaded it, this query is not
                    // run again.
                    if (dtLocalServerWarehouse == null)
                    {
                        dtLocalServerWarehouse = GetDataTable("SELECT W.ID, TYPE = 0 FROM WAREHOUSE AS W WHERE W.TYPE = 0 UNION SELECT W.ID, TYPE = 1 FROM WAREHOUSE AS W INNER JOIN SALESMAN AS S ON S.WAREHOUSE_ID = W.ID WHERE S.MAIN_ID = " + SalesmanMainId + " UNION SELECT W.ID, TYPE = 11 FROM WAREHOUSE AS W INNER JOIN SALESMAN AS S ON S.BACK_ORDER_WAREHOUSE_ID = W.ID WHERE S.MAIN_ID = " + SalesmanMainId + " UNION SELECT W.ID, TYPE = 12 FROM WAREHOUSE AS W INNER JOIN SALESMAN AS S ON S.BACK_ORDER_SCRAP_WAREHOUSE_ID = W.ID WHERE S.MAIN_ID = " + SalesmanMainId);
                    }
                    #endregion

                    for (i = 0; i < drUnsyncDocuments.Length; i++)
                    {
                        System.GC.Collect();

                        SqlCommand LocalServerCommand = LocalServerConnection.CreateCommand();
                        List<SpecifiedSlqCommand> OrderInvoiceMergeObject = new List<SpecifiedSlqCommand>();

                        try
                        {
                            #region <<     1. TYPE ID     >>
                            string UniqueCode = (string)drUnsyncDocuments[i]["UniqueId"];

                            // DispatchTypeId values 8, 7, 9, 10, 11, 13, 15, 16 and 17 each select
                            // a server type. Any other value keeps STOCK_EXPORT_DISPATCH.
                            LocalServerDocumentTypes LocalServerDocumentTypeID = LocalServerDocumentTypes.STOCK_EXPORT_DISPATCH;
                            if ((int)drUnsyncDocuments[i]["DispatchTypeId"] == 8)
                            {
                                LocalServerDocumentTypeID = LocalServerDocumentTypes.STOCK_EXPORT_DISPATCH;
                            }
                            else if ((int)drUnsyncDocuments[i]["DispatchTypeId"] == 7)
                            {
                                LocalServerDocumentTypeID = LocalServerDocumentTypes.STOCK_IMPORT_DISPATCH;
                            }
                            else if ((int)drUnsyncDocuments[i]["DispatchTypeId"] == 9)
                            {
                                LocalServerDocumentTypeID = LocalServerDocumentTypes.STOCK_FREE_IMPORT_DISPATCH;
                            }
                            else if ((int)drUnsyncDocuments[i]["DispatchTypeId"] == 10)
                            {
                                LocalServerDocumentTypeID = LocalServerDocumentTypes.STOCK_FREE_EXPORT_DISPATCH;
                            }
                            else if ((int)drUnsyncDocuments[i]["DispatchTypeId"] == 11)
                            {
                                LocalServerDocumentTypeID = LocalServerDocumentTypes.STOCK_UNDAMAGED_RETURN_IMPORT_DISPATCH;
                            }
                            else if ((int)drUnsyncDocuments[i]["DispatchTypeId"] == 13)
                            {
                                LocalServerDocumentTypeID = LocalServerDocumentTypes.STOCK_DAMAGED_RETURN_IMPORT_DISPATCH;
                            }
                            else if ((int)drUnsyncDocuments[i]["DispatchTypeId"] == 15)
                            {
                                LocalServerDocumentTypeID = LocalServerDocumentTypes.STOCK_UNDAMAGED_RETURN_IMPORT_VAN_DISPATCH;
                            }
                            else if ((int)drUnsyncDocuments[i]["DispatchTypeId"] == 16)
                            {
                                LocalServerDocumentTypeID = LocalServerDocumentTypes.STOCK_ONE_TO_ONE_UNDAMAGED_RETURN_DISPATCH;
                            }
                            else if ((int)drUnsyncDocuments[i]["DispatchTypeId"] == 17)
                            {
                                LocalServerDocumentTypeID = LocalServerDocumentTypes.STOCK_ONE_TO_ONE_DAMAGED_RETURN_DISPATCH;
                            }

                            #endregion

                            #region <<     Document Number     >>

                            SpecifiedSlqCommand TempSlqCmd = new SpecifiedSlqCommand();

                            // Dispatch numbers use the DocumentPrefix and DocumentPostfix columns
                            // and are cut as in the invoice path.
                            string BeginDocumentPrefix = drUnsyncDocuments[i]["DocumentPrefix"] != DBNull.Value ? drUnsyncDocuments[i]["DocumentPrefix"].ToString() : null;
                            string BeginDocumentPostfix = drUnsyncDocuments[i]["DocumentPostfix"] != DBNull.Value ? drUnsyncDocuments[i]["DocumentPostfix"].ToString() : null;
                            int LengthOfBeginPrefix = BeginDocumentPrefix == null ? 0 : BeginDocumentPrefix.Length;
                            int LengthOfBeginPostfix = BeginDocumentPostfix == null ? 0 : BeginDocumentPostfix.Length;

                            int? DocumentBeginNo = null;
                            if (drUnsyncDocuments[i]["DocumentBeginNo"] != DBNull.Value)
                            {
                                DocumentBeginNo = Convert.ToInt32(drUnsyncDocuments[i]["DocumentBeginNo"].ToString().Remove(drUnsyncDocuments[i]["DocumentBeginNo"].ToString().Length - LengthOfBeginPostfix, LengthOfBeginPostfix).Remove(0, LengthOfBeginPrefix).Trim());
                            }

                            int? DocumentEndNo = null;
                            if (drUnsyncDocuments[i]["DocumentEndNo"] != DBNull.Value)
                            {
                                DocumentEndNo = Convert.ToInt32(drUnsyncDocuments[i]["DocumentEndNo"].ToString().Remove(drUnsyncDocuments[i]["DocumentEndNo"].ToString().Length - LengthOfBeginPostfix, LengthOfBeginPostfix).Remove(0, LengthOfBeginPrefix).Trim());
                            }
                            #endregion

                            #region <<     Warehouse     >>
                            // One warehouse per dispatch. No mirrored rows are written on this
                            // path.
                            int? DispatchWarehouseId = null;

                            int WarehouseType = (int)drUnsyncDocuments[i]["WarehouseType"];
                            if (WarehouseType < 0)
                            {
                                // Nothing
                            }
                            else if (WarehouseType == (int)WarehouseState.SELLER_SOLDABLE)
                            {
                                DataRow[] drS = dtLocalServerWarehouse.Select("TYPE = " + WarehouseType);
                                if (drS.Length > 0)
                                {
                                    DispatchWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Salesman warehouse can't find on local server");
                                    MessageBox.Show("Satıcı ürün deposu mevcut değil!");
                                    continue;
                                }
                            }
                            else if (WarehouseType == (int)WarehouseState.SELLER_SOLDABLE_SCRAP)
                            {
                                DataRow[] drS = dtLocalServerWarehouse.Select("TYPE = " + WarehouseType);
                                if (drS.Length > 0)
                                {
                                    DispatchWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Salesman damaged product warehouse can't find on local server");
                                    MessageBox.Show("Satıcı hasarlı ürün deposu mevcut değil!");
                                    continue;
                                }
                            }
                            else if (WarehouseType == (int)WarehouseState.SELLER_SOLD)
                            {
                                DataRow[] drS = dtLocalServerWarehouse.Select("TYPE = " + WarehouseType);
                                if (drS.Length > 0)
                                {
                                    DispatchWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Salesman nondamaged product warehouse can't find on local server");
                                    MessageBox.Show("Satıcı hasarsız ürün deposu mevcut değil!");
                                    continue;
                                }
                            }
                            else if (WarehouseType == (int)WarehouseState.MAIN)
                            {
                                DataRow[] drS = dtLocalServerWarehouse.Select("TYPE = " + WarehouseType);
                                if (drS.Length > 0)
                                {
                                    DispatchWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Main warehouse can't find on local server");
                                    MessageBox.Show("Merkez ürün deposu mevcut değil!");
                                    continue;
                                }
                            }
                            else if (WarehouseType == (int)WarehouseState.SELLER_SOLDABLE_SQUANDERED)
                            {
                                // For the combined types, the warehouse is chosen as in the
                                // invoice path. The SELLER_SOLDABLE lookup below only checks that
                                // it exists, and its ID is not used.
                                DataRow[] drS = dtLocalServerWarehouse.Select("TYPE = " + (int)WarehouseState.SELLER_SOLDABLE_SCRAP);
                                if (drS.Length > 0)
                                {
                                    DispatchWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Salesman damaged product warehouse can't find on local server");
                                    MessageBox.Show("Satıcı hasarlı ürün deposu mevcut değil!");
                                    continue;
                                }

                                drS = dtLocalServerWarehouse.Select("TYPE = " + (int)WarehouseState.SELLER_SOLDABLE);
                                if (drS.Length == 0)
                                {
                                    Common.Log(LogType.Error, "Error: Salesman warehouse can't find on local server");
                                    MessageBox.Show("Satıcı ürün deposu mevcut değil!");
                                    continue;
                                }

                            }
                            else if (WarehouseType == (int)WarehouseState.SELLER_SOLD_SCRAP)
                            {
                                DataRow[] drS = dtLocalServerWarehouse.Select("TYPE = " + (int)WarehouseState.SELLER_SOLD);
                                if (drS.Length > 0)
                                {
                                    DispatchWarehouseId = (int)drS[0]["ID"];
                                }
                                else
                                {
                                    Common.Log(LogType.Error, "Error: Salesman nondamaged product warehouse can't find on local server");
                                    MessageBox.Show("Satıcı hasarsız ürün deposu mevcut değil!");
                                    continue;
                                }

                                drS = dtLocalServerWarehouse.Select("TYPE = " + (int)WarehouseState.SELLER_SOLDABLE);
                                if (drS.Length == 0)
                                {
                                    Common.Log(LogType.Error, "Error: Salesman warehouse can't find on local server");
                                    MessageBox.Show("Satıcı ürün deposu mevcut değil!");
                                    continue;
                                }
                            }
                            #endregion

                            // A dispatch new to the server has its header and rows queued. One
                            // already there only queues a device-side cancellation.
                            if (dt.Select("UNIQUE_CODE = '" + drUnsyncDocuments[i]["UniqueId"] + "'").Length == 0)
                            {
                                #region <<     2. [STOCK_DOCUMENT]     >>
                                // The cast and [0] throw when CustomerMainId is null or unknown on
                                // the server, which skips the document.
                                DataRow drCustomer = dtCustomers.Select("MAIN_ID = " + (int)drUnsyncDocuments[i]["CustomerMainId"])[0];

                                SqlCommand Command_2 = new SqlCommand();

                                Command_2.CommandText = @"DECLARE @D_ROW_ID AS INT;" + @"
";
                                Command_2.CommandText += @"DECLARE @DOCUMENT_INSERTED_ROW_ID_TABLE AS TABLE (ID INT);" + @"
";
                                // Guards against a second header for the same code. The batch
                                // returns -1 when one already exists.
                                Command_2.CommandText += @"SELECT TOP 1 @D_ROW_ID = ID FROM STOCK_DOCUMENT WHERE UNIQUE_CODE = @DOCUMENT_UNIQUE_CODE ORDER BY ID DESC;" + @"
";
                                Command_2.CommandText += @"IF(@D_ROW_ID IS NULL)BEGIN" + @"
";
                                Command_2.CommandText += @"INSERT INTO STOCK_DOCUMENT (UNIQUE_CODE, DOCUMENT_TYPE_ID, DOCUMENT_CODE_PREFIX, DOCUMENT_CODE_BEGIN_NO, DOCUMENT_CODE_END_NO, DOCUMENT_CODE_POSTFIX, CUSTOMER_ID, IMPORT_WAREHOUSE_ID, EXPORT_WAREHOUSE_ID, DETAIL_COUNT, NOTE, DOCUMENT_TIME, IS_CANCELLED, CANCEL_TIME, GROSS_AMOUNT, VAT_AMOUNT, TOTAL_AMOUNT, INSERT_TIME, TRANSFER_STATE_ID, DATABASE_SYNC_STATE_ID, INSERT_SESSION_ID, CURRENT_STATE_ID) ";
                                Command_2.CommandText += @"OUTPUT inserted.ID INTO @DOCUMENT_INSERTED_ROW_ID_TABLE ";
                                Command_2.CommandText += @"VALUES (@DOCUMENT_UNIQUE_CODE, @DOCUMENT_TYPE, @DOCUMENT_CODE_PREFIX, @DOCUMENT_CODE_BEGIN_NO, @DOCUMENT_CODE_END_NO, @DOCUMENT_CODE_POSTFIX, @CUSTOMER_ID, @IMPORT_WAREHOUSE_ID, @EXPORT_WAREHOUSE_ID, @DETAIL_COUNT, @NOTE, @DOCUMENT_TIME, @IS_CANCELLED, @CANCEL_TIME, @GROSS_AMOUNT, @VAT_AMOUNT, @GROSS_AMOUNT + @VAT_AMOUNT, @INSERT_TIME, @TRANSFER_STATE_ID, @DATABASE_SYNC_STATE_ID, @INSERT_SESSION_ID, @CURRENT_STATE_ID);";

                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_UNIQUE_CODE", SqlDbType.NVarChar)).Value = UniqueCode;
                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_TYPE", SqlDbType.Int)).Value = (int)LocalServerDocumentTypeID;
                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_CODE_PREFIX", SqlDbType.NVarChar)).Value = BeginDocumentPrefix == null ? (object)DBNull.Value : (object)BeginDocumentPrefix;
                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_CODE_BEGIN_NO", SqlDbType.Int)).Value = DocumentBeginNo.HasValue ? (object)DocumentBeginNo : (object)DBNull.Value;
                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_CODE_END_NO", SqlDbType.Int)).Value = DocumentEndNo.HasValue ? (object)DocumentEndNo : (object)DBNull.Value;
                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_CODE_POSTFIX", SqlDbType.NVarChar)).Value = BeginDocumentPostfix == null ? (object)DBNull.Value : (object)BeginDocumentPostfix;
                                Command_2.Parameters.Add(new SqlParameter("@CUSTOMER_ID", SqlDbType.Int)).Value = drCustomer["ID"];
                                // Export types leave the import side null, and import types leave
                                // the export side null. Every other type puts the dispatch
                                // warehouse on both sides.
                                Command_2.Parameters.Add(new SqlParameter("@IMPORT_WAREHOUSE_ID", SqlDbType.Int)).Value = LocalServerDocumentTypeID == LocalServerDocumentTypes.STOCK_EXPORT_DISPATCH || LocalServerDocumentTypeID == LocalServerDocumentTypes.STOCK_FREE_EXPORT_DISPATCH ? DBNull.Value : (object)DispatchWarehouseId;
                                Command_2.Parameters.Add(new SqlParameter("@EXPORT_WAREHOUSE_ID", SqlDbType.Int)).Value = LocalServerDocumentTypeID == LocalServerDocumentTypes.STOCK_IMPORT_DISPATCH || LocalServerDocumentTypeID == LocalServerDocumentTypes.STOCK_FREE_IMPORT_DISPATCH ? DBNull.Value : (object)DispatchWarehouseId;
                                Command_2.Parameters.Add(new SqlParameter("@DETAIL_COUNT", SqlDbType.Int)).Value = drUnsyncDocuments[i]["DispatchDetailCount"];
                                Command_2.Parameters.Add(new SqlParameter("@NOTE", SqlDbType.NVarChar)).Value = drUnsyncDocuments[i]["DispatchNote"].ToString().Trim().Length > 0 ? drUnsyncDocuments[i]["DispatchNote"].ToString() : (object)DBNull.Value;
                                Command_2.Parameters.Add(new SqlParameter("@DOCUMENT_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["DispatchDate"];
                                // Cancel = -1 means active. Any other value is stored as
                                // cancelled.
                                Command_2.Parameters.Add(new SqlParameter("@IS_CANCELLED", SqlDbType.Bit)).Value = (int)drUnsyncDocuments[i]["Cancel"] == -1 ? false : true;
                                Command_2.Parameters.Add(new SqlParameter("@CANCEL_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["CancelDate"];
                                // Dispatch totals come straight from the device, without
                                // recalculation.
                                Command_2.Parameters.Add(new SqlParameter("@GROSS_AMOUNT", SqlDbType.Decimal)).Value = drUnsyncDocuments[i]["TotalCost"];
                                Command_2.Parameters.Add(new SqlParameter("@VAT_AMOUNT", SqlDbType.Decimal)).Value = drUnsyncDocuments[i]["TotalVat"];
                                Command_2.Parameters.Add(new SqlParameter("@INSERT_TIME", SqlDbType.DateTime)).Value = SessionTime;
                                Command_2.Parameters.Add(new SqlParameter("@TRANSFER_STATE_ID", SqlDbType.Int)).Value = -1;
                                Command_2.Parameters.Add(new SqlParameter("@DATABASE_SYNC_STATE_ID", SqlDbType.Int)).Value = 2;
                                Command_2.Parameters.Add(new SqlParameter("@INSERT_SESSION_ID", SqlDbType.Int)).Value = SessionId;
                                Command_2.Parameters.Add(new SqlParameter("@CURRENT_STATE_ID", SqlDbType.Int)).Value = -1;

                                Command_2.CommandText += @"SELECT @D_ROW_ID = ID FROM @DOCUMENT_INSERTED_ROW_ID_TABLE;" + @"
";
                                Command_2.CommandText += @"SELECT @D_ROW_ID;" + @"
";
                                Command_2.CommandText += @"END ELSE BEGIN SELECT -1 END;" + @"
";

                                // Reuses the holder created above. Its tag must match the Find in
                                // the transaction step.
                                TempSlqCmd.Type = "InsertStockDocumentCommand";
                                TempSlqCmd.Command = Command_2;
                                OrderInvoiceMergeObject.Add(TempSlqCmd);

                                Command_2.Dispose();
                                #endregion

                                #region <<     3. [STOCK_DOCUMENT_TRANSACTION]     >>

                                // All detail rows of the dispatch become stock rows; dispatch
                                // details are not filtered by type.
                                DataRow[] drDets = dtUnsyncDetails.Select("UniqueId = '" + UniqueCode + "'");

                                SqlCommand Command_3 = new SqlCommand();
                                for (int j = 0; j < drDets.Length; j++)
                                {
                                    // Quantity is truncated to int (3.7 gives 3) and made negative
                                    // for the two export types.
                                    int QuantityInUnit = (int)(double)drDets[j]["Quantity"];

                                    if (LocalServerDocumentTypeID == LocalServerDocumentTypes.STOCK_EXPORT_DISPATCH ||
                                        LocalServerDocumentTypeID == LocalServerDocumentTypes.STOCK_FREE_EXPORT_DISPATCH)
                                    {
                                        QuantityInUnit = QuantityInUnit * -1;
                                    }

                                    if (Command_3.Parameters.Count == 0)
                                    {
                                        Command_3.Parameters.Add(new SqlParameter("@WAREHOUSE_ID", SqlDbType.Int)).Value = DispatchWarehouseId;
                                        Command_3.Parameters.Add(new SqlParameter("@TRANSACTION_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["DispatchDate"];
                                        Command_3.Parameters.Add(new SqlParameter("@INSERT_TIME", SqlDbType.DateTime)).Value = SessionTime;
                                    }

                                    Command_3.CommandText += @"INSERT INTO STOCK_DOCUMENT_TRANSACTION (DOCUMENT_ID, WAREHOUSE_ID, PRODUCT_ID, UNIT_ID, UNIT_INDEX, UNITX, QUANTITY_IN_UNITS, QUANTITY_IN_BASE_UNIT, PRICE, VAT_PERCENTAGE, GROSS_AMOUNT, VAT_AMOUNT, TOTAL_AMOUNT,  IS_CANCEL_ROW, TRANSACTION_TIME, INSERT_TIME)" + @"
";
                                    Command_3.CommandText += @"VALUES (@DOCUMENT_ID , @WAREHOUSE_ID, @PRODUCT_ID_" + j + ", @UNIT_ID_" + j + ", @UNIT_INDEX_" + j + ", @UNITX_" + j + ", @QUANTITY_IN_UNITS_" + j + ",  @UNITX_" + j + " * @QUANTITY_IN_UNITS_" + j + " , @PRICE_" + j + ", @VAT_PERCENTAGE_" + j + ", @GROSS_AMOUNT_" + j + ", @VAT_AMOUNT_" + j + ",  @GROSS_AMOUNT_" + j + " + @VAT_AMOUNT_" + j + ", 0, @TRANSACTION_TIME, @INSERT_TIME);" + @"
";
                                    Command_3.Parameters.Add(new SqlParameter("@PRODUCT_ID_" + j, SqlDbType.Int)).Value = dtProducts.Select("MAIN_ID = " + drDets[j]["ProductId"])[0]["ID"];
                                    Command_3.Parameters.Add(new SqlParameter("@UNIT_ID_" + j, SqlDbType.Int)).Value = dtLocalServerUnit.Select("MAIN_ID = " + drDets[j]["UnitId"])[0]["ID"];
                                    Command_3.Parameters.Add(new SqlParameter("@UNIT_INDEX_" + j, SqlDbType.Int)).Value = drDets[j]["SelectedUnit"];
                                    Command_3.Parameters.Add(new SqlParameter("@UNITX_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["SelectedUnitX"] / 100;
                                    Command_3.Parameters.Add(new SqlParameter("@QUANTITY_IN_UNITS_" + j, SqlDbType.Int)).Value = QuantityInUnit;
                                    Command_3.Parameters.Add(new SqlParameter("@PRICE_" + j, SqlDbType.Decimal)).Value = drDets[j]["ProductPrice"];
                                    // VatPer is scaled by 100 (0.18 gives 18), unlike the invoice
                                    // path, which divides an integer stored ×100 by 100.
                                    Command_3.Parameters.Add(new SqlParameter("@VAT_PERCENTAGE_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["VatPer"] * 100.0;
                                    Command_3.Parameters.Add(new SqlParameter("@GROSS_AMOUNT_" + j, SqlDbType.Decimal)).Value = drDets[j]["TotalCost"];
                                    Command_3.Parameters.Add(new SqlParameter("@VAT_AMOUNT_" + j, SqlDbType.Decimal)).Value = drDets[j]["TotalVat"];

                                    // With 3 shared parameters plus 9 per row, a command flushes
                                    // after 222 rows, or on the last row.
                                    if (Command_3.Parameters.Count > 2000 || j == drDets.Length - 1)
                                    {
                                        TempSlqCmd = new SpecifiedSlqCommand();
                                        TempSlqCmd.Type = "InsertStockDocumentDetailCommand";
                                        TempSlqCmd.Command = Command_3;
                                        OrderInvoiceMergeObject.Add(TempSlqCmd);

                                        Command_3 = new SqlCommand();
                                    }
                                }

                                if (((int)drUnsyncDocuments[i]["Cancel"]) == 1)
                                {
                                    for (int j = 0; j < drDets.Length; j++)
                                    {
                                        // Reversing rows for a dispatch that arrives already
                                        // cancelled. The quantity is negated, then flipped back to
                                        // positive for export types, which is the opposite of the
                                        // normal rows.
                                        int QuantityInUnit = (int)(double)drDets[j]["Quantity"] * -1;

                                        if (LocalServerDocumentTypeID == LocalServerDocumentTypes.STOCK_EXPORT_DISPATCH ||
                                            LocalServerDocumentTypeID == LocalServerDocumentTypes.STOCK_FREE_EXPORT_DISPATCH)
                                        {
                                            QuantityInUnit = QuantityInUnit * -1;
                                        }

                                        if (Command_3.Parameters.Count == 0)
                                        {
                                            Command_3.Parameters.Add(new SqlParameter("@WAREHOUSE_ID", SqlDbType.Int)).Value = DispatchWarehouseId;
                                            Command_3.Parameters.Add(new SqlParameter("@CANCEL_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["CancelDate"];
                                            Command_3.Parameters.Add(new SqlParameter("@INSERT_TIME", SqlDbType.DateTime)).Value = SessionTime;
                                        }

                                        Command_3.CommandText += @"INSERT INTO STOCK_DOCUMENT_TRANSACTION (DOCUMENT_ID, WAREHOUSE_ID, PRODUCT_ID, UNIT_ID, UNIT_INDEX, UNITX, QUANTITY_IN_UNITS, QUANTITY_IN_BASE_UNIT, PRICE, VAT_PERCENTAGE, GROSS_AMOUNT, VAT_AMOUNT, TOTAL_AMOUNT, IS_CANCEL_ROW, TRANSACTION_TIME, INSERT_TIME)" + @"
";
                                        Command_3.CommandText += @"VALUES (@DOCUMENT_ID, @WAREHOUSE_ID, @PRODUCT_ID_" + j + ", @UNIT_ID_" + j + ", @UNIT_INDEX_" + j + ", @UNITX_" + j + ", @QUANTITY_IN_UNITS_" + j + ",  @UNITX_" + j + " * @QUANTITY_IN_UNITS_" + j + " , @PRICE_" + j + ", @VAT_PERCENTAGE_" + j + ", @GROSS_AMOUNT_" + j + ", @VAT_AMOUNT_" + j + ",  @GROSS_AMOUNT_" + j + " + @VAT_AMOUNT_" + j + ", 1, @CANCEL_TIME, @INSERT_TIME);" + @"
";
                                        Command_3.Parameters.Add(new SqlParameter("@PRODUCT_ID_" + j, SqlDbType.Int)).Value = dtProducts.Select("MAIN_ID = " + drDets[j]["ProductId"])[0]["ID"];
                                        Command_3.Parameters.Add(new SqlParameter("@UNIT_ID_" + j, SqlDbType.Int)).Value = dtLocalServerUnit.Select("MAIN_ID = " + drDets[j]["UnitId"])[0]["ID"];
                                        Command_3.Parameters.Add(new SqlParameter("@UNIT_INDEX_" + j, SqlDbType.Int)).Value = drDets[j]["SelectedUnit"];
                                        Command_3.Parameters.Add(new SqlParameter("@UNITX_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["SelectedUnitX"] / 100;
                                        Command_3.Parameters.Add(new SqlParameter("@QUANTITY_IN_UNITS_" + j, SqlDbType.Int)).Value = QuantityInUnit;
                                        Command_3.Parameters.Add(new SqlParameter("@PRICE_" + j, SqlDbType.Decimal)).Value = drDets[j]["ProductPrice"];
                                        Command_3.Parameters.Add(new SqlParameter("@VAT_PERCENTAGE_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["VatPer"] * 100.0;
                                        Command_3.Parameters.Add(new SqlParameter("@GROSS_AMOUNT_" + j, SqlDbType.Decimal)).Value = drDets[j]["TotalCost"];
                                        Command_3.Parameters.Add(new SqlParameter("@VAT_AMOUNT_" + j, SqlDbType.Decimal)).Value = drDets[j]["TotalVat"];

                                        if (Command_3.Parameters.Count > 2000 || j == drDets.Length - 1)
                                        {
                                            TempSlqCmd = new SpecifiedSlqCommand();
                                            TempSlqCmd.Type = "InsertStockDocumentDetailCommand";
                                            TempSlqCmd.Command = Command_3;
                                            OrderInvoiceMergeObject.Add(TempSlqCmd);

                                            Command_3 = new SqlCommand();
                                        }
                                    }
                                }
                                Command_3.Dispose();
                                #endregion
                            }
                            else if (((int)drUnsyncDocuments[i]["Cancel"]) == 1)
                            {
                                #region <<     Cancelling Row     >>

                                // The server already holds this dispatch. This flags it cancelled
                                // and adds reversing rows for every detail.
                                DataRow[] drDets = dtUnsyncDetails.Select("UniqueId = '" + UniqueCode + "'");

                                #region -- [STOCK_DOCUMENT_TRANSACTION] --
                                SqlCommand Command_3 = new SqlCommand();

                                // Queued first, under the same tag as the reversing batches, so
                                // FindAll runs it before them.
                                Command_3.CommandText = @"UPDATE STOCK_DOCUMENT SET IS_CANCELLED = 1, CANCEL_TIME = @CANCEL_TIME WHERE UNIQUE_CODE = @DOCUMENT_UNIQUE_CODE; ";
                                Command_3.Parameters.Add(new SqlParameter("@DOCUMENT_UNIQUE_CODE", SqlDbType.NVarChar)).Value = UniqueCode;
                                Command_3.Parameters.Add(new SqlParameter("@CANCEL_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["CancelDate"];

                                TempSlqCmd = new SpecifiedSlqCommand();
                                TempSlqCmd.Type = "InsertStockDocumentCancelledRowCommand";
                                TempSlqCmd.Command = Command_3;
                                OrderInvoiceMergeObject.Add(TempSlqCmd);

                                // An empty command, so the first row starts a batch with the
                                // @D_ROW_ID lookup.
                                Command_3 = new SqlCommand();

                                for (int j = 0; j < drDets.Length; j++)
                                {
                                    int QuantityInUnit = (int)(double)drDets[j]["Quantity"] * -1;

                                    if (LocalServerDocumentTypeID == LocalServerDocumentTypes.STOCK_EXPORT_DISPATCH ||
                                        LocalServerDocumentTypeID == LocalServerDocumentTypes.STOCK_FREE_EXPORT_DISPATCH)
                                    {
                                        QuantityInUnit = QuantityInUnit * -1;
                                    }

                                    if (Command_3.Parameters.Count == 0)
                                    {
                                        // Each batch finds the newest STOCK_DOCUMENT for this code
                                        // and uses it as DOCUMENT_ID.
                                        Command_3 = new SqlCommand();
                                        Command_3.Parameters.Add(new SqlParameter("@DOCUMENT_UNIQUE_CODE", SqlDbType.NVarChar)).Value = UniqueCode;

                                        Command_3.CommandText = @"DECLARE @D_ROW_ID AS INT;" + @"
";
                                        Command_3.CommandText += @"DECLARE @DOCUMENT_INSERTED_ROW_ID_TABLE AS TABLE (ID INT);" + @"
";
                                        Command_3.CommandText += @"SELECT TOP 1 @D_ROW_ID = ID FROM STOCK_DOCUMENT WHERE UNIQUE_CODE = @DOCUMENT_UNIQUE_CODE ORDER BY ID DESC;" + @"
";

                                        Command_3.Parameters.Add(new SqlParameter("@WAREHOUSE_ID", SqlDbType.Int)).Value = DispatchWarehouseId;
                                        Command_3.Parameters.Add(new SqlParameter("@CANCEL_TIME", SqlDbType.DateTime)).Value = drUnsyncDocuments[i]["CancelDate"];
                                        Command_3.Parameters.Add(new SqlParameter("@INSERT_TIME", SqlDbType.DateTime)).Value = SessionTime;
                                    }

                                    Command_3.CommandText += @"INSERT INTO STOCK_DOCUMENT_TRANSACTION (DOCUMENT_ID, WAREHOUSE_ID, PRODUCT_ID, UNIT_ID, UNIT_INDEX, UNITX, QUANTITY_IN_UNITS, QUANTITY_IN_BASE_UNIT, PRICE, VAT_PERCENTAGE, GROSS_AMOUNT, VAT_AMOUNT, TOTAL_AMOUNT, IS_CANCEL_ROW, TRANSACTION_TIME, INSERT_TIME)" + @"
";
                                    Command_3.CommandText += @"VALUES (@D_ROW_ID, @WAREHOUSE_ID, @PRODUCT_ID_" + j + ", @UNIT_ID_" + j + ", @UNIT_INDEX_" + j + ", @UNITX_" + j + ", @QUANTITY_IN_UNITS_" + j + ",  @UNITX_" + j + " * @QUANTITY_IN_UNITS_" + j + " , @PRICE_" + j + ", @VAT_PERCENTAGE_" + j + ", @GROSS_AMOUNT_" + j + ", @VAT_AMOUNT_" + j + ",  @GROSS_AMOUNT_" + j + " + @VAT_AMOUNT_" + j + ", 1, @CANCEL_TIME, @INSERT_TIME);" + @"
";
                                    Command_3.Parameters.Add(new SqlParameter("@PRODUCT_ID_" + j, SqlDbType.Int)).Value = dtProducts.Select("MAIN_ID = " + drDets[j]["ProductId"])[0]["ID"];
                                    Command_3.Parameters.Add(new SqlParameter("@UNIT_ID_" + j, SqlDbType.Int)).Value = dtLocalServerUnit.Select("MAIN_ID = " + drDets[j]["UnitId"])[0]["ID"];
                                    Command_3.Parameters.Add(new SqlParameter("@UNIT_INDEX_" + j, SqlDbType.Int)).Value = drDets[j]["SelectedUnit"];
                                    Command_3.Parameters.Add(new SqlParameter("@UNITX_" + j, SqlDbType.Decimal)).Value = (int)drDets[j]["SelectedUnitX"] / 100;
                                    Command_3.Parameters.Add(new SqlParameter("@QUANTITY_IN_UNITS_" + j, SqlDbType.Int)).Value = QuantityInUnit;
                                    Command_3.Parameters.Add(new SqlParameter("@PRICE_" + j, SqlDbType.Decimal)).Value = drDets[j]["ProductPrice"];
                                    Command_3.Parameters.Add(new SqlParameter("@VAT_PERCENTAGE_" + j, SqlDbType.Decimal)).Value = (double)drDets[j]["VatPer"] * 100.0;
                                    Command_3.Parameters.Add(new SqlParameter("@GROSS_AMOUNT_" + j, SqlDbType.Decimal)).Value = drDets[j]["TotalCost"];
                                    Command_3.Parameters.Add(new SqlParameter("@VAT_AMOUNT_" + j, SqlDbType.Decimal)).Value = drDets[j]["TotalVat"];

                                    if (Command_3.Parameters.Count > 2000 || j == drDets.Length - 1)
                                    {
                                        TempSlqCmd = new SpecifiedSlqCommand();
                                        TempSlqCmd.Type = "InsertStockDocumentCancelledRowCommand";
                                        TempSlqCmd.Command = Command_3;
                                        OrderInvoiceMergeObject.Add(TempSlqCmd);

                                        Command_3 = new SqlCommand();
                                    }
                                }
                                Command_3.Dispose();
                                #endregion

                                #endregion
                            }

                            // Runs the stock header, then its rows, then the cancellation batches,
                            // all in one transaction.
                            LocalServerCommand.Transaction = LocalServerConnection.BeginTransaction(IsolationLevel.ReadCommitted, "SYNC_TRANSACTION");
                            try
                            {
                                int? ID_1 = null;

                                #region <<     1. Insert Document     >>
                                SpecifiedSlqCommand SQLCommand = OrderInvoiceMergeObject.Find(delegate(SpecifiedSlqCommand SC) { return SC.Type == "InsertStockDocumentCommand"; });
                                if (SQLCommand != null)
                                {
                                    SqlCommand command_1 = SQLCommand.Command;
                                    SqlParameter[] Parameters = new SqlParameter[command_1.Parameters.Count];
                                    command_1.Parameters.CopyTo(Parameters, 0);
                                    command_1.Dispose();
                                    for (int j = 0; j < Parameters.Length; j++)
                                    {
                                        LocalServerCommand.Parameters.AddWithValue(Parameters[j].ParameterName, Parameters[j].Value);
                                    }
                                    LocalServerCommand.CommandText = command_1.CommandText;

                                    // The new STOCK_DOCUMENT ID, or -1 when the guard found an
                                    // existing one.
                                    ID_1 = (int)LocalServerCommand.ExecuteScalar();
                                    LocalServerCommand.Parameters.Clear();
                                }
                                #endregion

                                #region <<     2. Insert Document Detail     >>
                                List<SpecifiedSlqCommand> SQLCommand_List = OrderInvoiceMergeObject.FindAll(delegate(SpecifiedSlqCommand SC) { return SC.Type == "InsertStockDocumentDetailCommand"; });
                                foreach (SpecifiedSlqCommand SQLCommand_ in SQLCommand_List)
                                {
                                    SqlCommand Command = SQLCommand_.Command;

                                    SqlParameter[] Parameters = new SqlParameter[Command.Parameters.Count];
                                    Command.Parameters.CopyTo(Parameters, 0);
                                    for (int j = 0; j < Parameters.Length; j++)
                                    {
                                        LocalServerCommand.Parameters.AddWithValue(Parameters[j].ParameterName, Parameters[j].Value);
                                    }
                                    // Normal rows and creation-time reversing rows both use the
                                    // header ID as @DOCUMENT_ID.
                                    LocalServerCommand.Parameters.Add(new SqlParameter("@DOCUMENT_ID", SqlDbType.Int)).Value = ID_1;
                                    LocalServerCommand.CommandText = Command.CommandText;
                                    LocalServerCommand.ExecuteScalar();
                                    LocalServerCommand.Parameters.Clear();
                                }
                                #endregion

                                #region <<     Insert Cancelled Row     >>
                                SQLCommand_List = OrderInvoiceMergeObject.FindAll(delegate(SpecifiedSlqCommand SC) { return SC.Type == "InsertStockDocumentCancelledRowCommand"; });
                                foreach (SpecifiedSlqCommand SQLCommand_ in SQLCommand_List)
                                {
                                    SqlCommand Command = SQLCommand_.Command;

                                    SqlParameter[] Parameters = new SqlParameter[Command.Parameters.Count];
                                    Command.Parameters.CopyTo(Parameters, 0);
                                    for (int j = 0; j < Parameters.Length; j++)
                                    {
                                        LocalServerCommand.Parameters.AddWithValue(Parameters[j].ParameterName, Parameters[j].Value);
                                    }
                                    LocalServerCommand.CommandText = Command.CommandText;
                                    LocalServerCommand.ExecuteScalar();
                                    LocalServerCommand.Parameters.Clear();
                                }
                                #endregion


                                // The device row is marked transferred only after commit, so
                                // failed dispatches are retried on the next run.
                                LocalServerCommand.Transaction.Commit();
                                DB.ExecuteScalar("UPDATE tblDispatchList SET LocalServerTransferState = 1 WHERE ID = " + drUnsyncDocuments[i]["Id"]);
                            }
                            catch (Exception sqlEx)
                            {
                                Common.Log(LogType.Error, "Error: Document couldnt sync to local server!    Message: " + sqlEx.Message + "    StackTrace: " + sqlEx.StackTrace);
                                // Rolls back only when a transaction was actually begun, since
                                // BeginTransaction itself may be what threw.
                                if (LocalServerCommand.Transaction != null)
                                {
                                    LocalServerCommand.Transaction.Rollback();
                                }
                                continue;
                            }
                        }
                        catch (Exception Ex)
                        {
                            // Errors raised while building the queue skip the document before any
                            // transaction starts.
                            Common.Log(LogType.Error, "Error: Document couldnt sync to local server!    Message: " + Ex.Message + "    StackTrace: " + Ex.StackTrace);
                            continue;
                        }
                    }
                }
            }
        }
        #endregion


        #endregion

    }
}
