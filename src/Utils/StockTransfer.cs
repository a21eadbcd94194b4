/*
 * Runs one van-stock exchange with the operator's PC as a stage-driven state machine. Synch opens
 * the clsPacker connection, and each received string is then handled in OnReceive according to the
 * current Stage. Untransferred van movements go out one at a time, each only after the server
 * answers the previous one. The acknowledged IDs are marked as transferred in one call once all
 * are sent. Operator movements are then read and answered one by one until "endofstock". Finish
 * records the result and raises ConnectionIsFinished at most once.
 */
using System;
using System.Data;
using System.Globalization;
using System.Net.Sockets;
using bravaNia.DB;

namespace bravaNia.Utils
{
    /// <summary>
    /// Van-stock transfer with the operator's PC (Settings.StockSynchronizationServer, port
    /// Settings.serverPort), over clsPacker strings in lock-step:
    /// <code>
    /// S: "established"
    /// C: "stocktransfer" ConnectionVersion salesmanId
    /// S: "operator^operatorConnectionId^operatorVersion^operatorConnectionVersion"   (or "nosalesman" / "nowarehouse")
    /// C: "transaction" "ID^TimeStamp^ProductId^Amount^Factor^Type^DocumentCode^WarehouseTypeId"   S: "ID"   ...repeat...
    /// C: "endoftransactions"           (the acknowledged movements are marked transferred)
    /// S: "OperatorId^ProductId^Amount^Factor^TimeStamp^Type^DocumentCode^WarehouseTypeId"   C: "OperatorId" | "-OperatorId"   ...repeat...
    /// S: "endofstock"                  C: "exit"
    /// </code>
    /// Dates are yyyy-MM-dd HH:mm:ss. The caller logs the session in tblOperatorStockTransferConnection.
    /// </summary>
    public class StockTransfer
    {
        /// <summary>
        /// The stage decides how each received string is read; the same text means different things
        /// in different stages.
        /// </summary>
        private enum Stage { Connecting, WaitingOperator, SendingTransactions, ReceivingStock, Finished }

        public clsPacker Packer;
        public DateTime ConnectionTime;
        public int ConnectionId;
        public int ConnectionVersion = 1;
        public int OperatorConnectionId;
        public string OperatorVersion = "";
        public string OperatorConnectionVersion = "";
        /// <summary>
        /// Stays NotConnect until Finish sets the outcome, so a caller that reads it before the
        /// event sees NotConnect.
        /// </summary>
        public StockTransferResult ConnectionResult = StockTransferResult.NotConnect;

        public event EventHandler ConnectionIsFinished;
        public event EventHandler DataReceiveStart;

        private clsDB DB;
        private Stage stage = Stage.Connecting;
        /// <summary>
        /// Lets Finish run once only, so a later disconnect or error can neither overwrite the
        /// first result nor raise ConnectionIsFinished again.
        /// </summary>
        private bool finished = false;
        /// <summary>
        /// Re-entry guard: an overlapping call returns at once and leaves its packets to the
        /// running loop, which keeps reading while PacketAvailable is true.
        /// </summary>
        private bool inside = false;
        private DataTable transactions;
        private int transactionIndex;
        /// <summary>
        /// Comma-separated IDs the server has acknowledged, for example "12,15", handed to the
        /// database in one call.
        /// </summary>
        private string transferredIds = "";

        public StockTransfer(clsDB db)
        {
            DB = db;
        }

        public void Synch()
        {
            Packer = new clsPacker();
            Packer.OnReceive = new clsPacker.SocketHandler(OnReceive);
            Packer.OnDisconnect = new clsPacker.SocketHandler(OnDisconnect);
            // A failed connect ends at once with NotConnect; otherwise the outcome arrives later
            // through OnReceive or OnDisconnect.
            if (!Packer.Connect(Settings.StockSynchronizationServer, Convert.ToInt32(Settings.serverPort)))
            {
                Finish(StockTransferResult.NotConnect);
            }
        }

        private void OnDisconnect(Socket s)
        {
            // A drop before "established" counts as never connected; a drop at any later stage
            // short of Finished gives NotFinished.
            if (stage == Stage.Connecting)
            {
                Finish(StockTransferResult.NotConnect);
            }
            else if (stage != Stage.Finished)
            {
                Finish(StockTransferResult.NotFinished);
            }
        }

        private void Finish(StockTransferResult result)
        {
            if (finished)
            {
                return;
            }
            finished = true;
            stage = Stage.Finished;
            ConnectionResult = result;
            if (ConnectionIsFinished != null)
            {
                ConnectionIsFinished(this, EventArgs.Empty);
            }
        }

        private void OnReceive(Socket s)
        {
            if (inside)
            {
                return;
            }
            inside = true;
            try
            {
                while (Packer.PacketAvailable())
                {
                    string str = Packer.GetString();
                    string strlower = str.ToLower();

                    // Only the lower-cased copy is compared; the payload of a message is still
                    // parsed from the original str.
                    if (stage == Stage.Connecting && strlower == "established")
                    {
                        stage = Stage.WaitingOperator;
                        Packer.SendString("stocktransfer");
                        Packer.SendString(ConnectionVersion.ToString());
                        Packer.SendString(DB.getDBOwnerId().ToString());
                    }
                    else if (stage == Stage.WaitingOperator)
                    {
                        // Any string in this stage other than these two answers or an "operator^"
                        // line is ignored.
                        if (strlower == "nosalesman" || strlower == "nowarehouse")
                        {
                            Packer.SendString("exit");
                            Finish(strlower == "nosalesman" ? StockTransferResult.NoSalesman : StockTransferResult.NoWarehouse);
                        }
                        else if (strlower.StartsWith("operator^"))
                        {
                            // Substring(9) drops the 9-character "operator^" prefix, leaving the
                            // connection id, version and connection version in that order.
                            StringTokenizer st = new StringTokenizer(str.Substring(9));
                            OperatorConnectionId = st.NextInt();
                            OperatorVersion = st.Next();
                            OperatorConnectionVersion = st.Next();
                            if (DataReceiveStart != null)
                            {
                                DataReceiveStart(this, EventArgs.Empty);
                            }
                            // The movements are read only after the operator has accepted, right
                            // after DataReceiveStart has been raised.
                            transactions = DB.getUnTransferredVanStockTransactionDataTable();
                            transactionIndex = 0;
                            stage = Stage.SendingTransactions;
                            SendNextTransaction();
                        }
                    }
                    else if (stage == Stage.SendingTransactions)
                    {
                        // Every reply in this stage is taken as an acknowledged ID; a non-numeric
                        // reply throws and ends the session with Error.
                        transferredIds += (transferredIds.Length > 0 ? "," : "") + Convert.ToInt32(str);
                        SendNextTransaction();
                    }
                    else if (stage == Stage.ReceivingStock)
                    {
                        if (strlower == "endofstock")
                        {
                            Packer.SendString("exit");
                            Finish(StockTransferResult.SuccessfullyFinished);
                        }
                        else
                        {
                            Packer.SendString(ReceiveStock(str));
                        }
                    }
                }
            }
            catch
            {
                // Any parse or database exception ends the session with Error before
                // disconnecting; the finally block clears the guard either way.
                Finish(StockTransferResult.Error);
                Packer.Disconnect();
            }
            finally
            {
                inside = false;
            }
        }

        private void SendNextTransaction()
        {
            // Sends one movement per call; the next one goes out only when the server replies,
            // which keeps the exchange in lock-step.
            if (transactionIndex < transactions.Rows.Count)
            {
                DataRow dr = transactions.Rows[transactionIndex++];
                Packer.SendString("transaction");
                Packer.SendString(dr["ID"] + "^" + Convert.ToDateTime(dr["TimeStamp"]).ToString("yyyy-MM-dd HH:mm:ss") + "^" + dr["ProductId"] + "^" +
                    Convert.ToDouble(dr["Amount"]).ToString(CultureInfo.InvariantCulture) + "^" + dr["Factor"] + "^" + dr["Type"] + "^" +
                    dr["DocumentCode"] + "^" + dr["WarehouseTypeId"]);
                return;
            }
            // With no acknowledgements nothing is marked; an empty table goes straight to
            // "endoftransactions".
            if (transferredIds.Length > 0)
            {
                DB.MarkTransferredMobileStockTransaction(ConnectionId, transferredIds);
            }
            DB.DataTableVanStockTransactionTable();
            // The stage changes before "endoftransactions" is sent, so the server's first reply is
            // read as stock.
            stage = Stage.ReceivingStock;
            Packer.SendString("endoftransactions");
        }

        /// <summary>
        /// Logs one operator movement; a movement into or out of the van (warehouse 1) changes its
        /// stock. One already taken (same OperatorId) is acknowledged without a change.
        /// </summary>
        private string ReceiveStock(string line)
        {
            // Fields are read in the order the server sends them: OperatorId, ProductId, Amount,
            // Factor, TimeStamp, Type, DocumentCode, WarehouseTypeId.
            StringTokenizer st = new StringTokenizer(line);
            int operatorId = st.NextInt();
            int productId = st.NextInt();
            int amount = st.NextInt();
            int factor = st.NextInt();
            DateTime transferTime = st.NextDateTime();
            int type = st.NextInt();
            string documentCode = st.Next();
            int warehouseTypeId = st.NextInt();

            int result = DB.insertStockTransactionTable(productId, amount, factor, transferTime, 0, type, documentCode, 1, operatorId, ConnectionId, DateTime.Now, warehouseTypeId, 0);
            // A result of -1 is answered with the negated id, for example "-42" for operatorId 42.
            if (result == -1)
            {
                return "-" + operatorId;
            }
            // Any result other than -1 is acknowledged with the plain id, but only a result of 1
            // on warehouse 1 touches the stock.
            if (result == 1 && warehouseTypeId == 1)
            {
                // The sign of factor picks the direction: a factor of -1 passes "-", and a factor
                // of zero or more passes "+".
                DB.decrementStock(productId, amount, factor < 0 ? "-" : "+", null);
            }
            return operatorId.ToString();
        }
    }
}
