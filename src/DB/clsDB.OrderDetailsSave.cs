/*
 * Writes a finished order's cart lines, an order line's discount percentages and a visit's
 * collected or closing payments into their database tables, one INSERT per item through a command
 * from the shared sqlConnection. Each method walks its DataTable or list row by row, scales or
 * converts the values, binds them in column order to anonymous "?" markers, executes, then clears
 * the parameters before the next row. saveOrderDetails can reuse a command handed in by the
 * caller, and when it fails it rolls back that command's transaction and throws
 * SaveOrderDetailsException. saveClosingPayments also adds each new amount to the earlier payment
 * it closes, and may post a balance movement for the customer.
 */
using System;
using System.Data;
using bravaNia.Utils;
using bravaNia.GUI;
using System.Windows.Forms;
using System.Globalization;
using bravaNia.DTO;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
    /// <summary>
    /// DataBase class
    /// </summary>
    public partial class clsDB
    {
        /// <summary>
        /// Inserts one tblOrderDetails row per cart row of the form and moves the shared progress
        /// form from 30 towards 90 as it goes. When sqlCommonCommand is given, it is reused and
        /// left open, so it can carry the caller's transaction; when it is null, a command is
        /// created here and disposed at the end.
        /// </summary>
        private void saveOrderDetails(frmOrderGrid form, SqlCommonCommand sqlCommonCommand)
        {
            // The cart table is read once, and every row index below refers to it; VAT details
            // come from form.dtProducts, matched on the cart row's ID.
            DataTable usedTable = form.getCart();
            string orderOrInvoice = "Sipariş";
            string savingOrSending = "saklanıyor";
            // An OrderState of -1 swaps the first word of the progress label, and a sent form
            // swaps the second; neither changes what is written.
            if (Settings.OrderState == -1)
            {
                orderOrInvoice = "Faturanız ";
            }
            if (form.IsSent())
            {
                savingOrSending = "kaydediliyor";
            }

            SqlCommonCommand sqlCreateCommand;
            if (sqlCommonCommand == null)
            {
                sqlCreateCommand = sqlConnection.CreateCommand();
            }
            else
            {
                sqlCreateCommand = sqlCommonCommand;
                // A reused command may still hold parameters from the caller's earlier statements,
                // and these would shift the anonymous markers, so they are cleared before the
                // first row.
                sqlCreateCommand.Parameters.Clear();
            }

            sqlCreateCommand.CommandType = CommandType.Text;
            try
            {
                for (int i = 0; i < usedTable.Rows.Count; i++)
                {
                    // The progress value is 30 + i*60/rowCount, worked in double and cut to int:
                    // with 4 rows it shows 30, 45, 60 and 75, so it stays below 90 for the caller
                    // to finish.
                    Common.ProgressForm.SetValues(orderOrInvoice + " " + savingOrSending, "...", (int)(30d + i * 60d / usedTable.Rows.Count));
                    // The markers are bound by position, so the parameters added below must follow
                    // this column list exactly, CampaignOverallId after OrderDetailType and so on.
                    // The last four values are written as literals: VatIncluded, VatAmount and
                    // VatAmountPart1 come from the dtProducts row with the same ID, or 0 when the
                    // cart ID is "0" or null, and a fresh GUID goes into UniqueId. Commas are
                    // replaced with dots so that a number formatted as 18,5 reaches SQL as 18.5.
                    // If no product has that ID, Select returns an empty array, indexing [0]
                    // throws, and the catch below handles it.
                    sqlCreateCommand.CommandText = "INSERT INTO tblOrderDetails( " +
                    "OrderListID, " +
                    "ProductID, " +
                    "UnitID, " +
                    "SelectedUnit, " +
                    "SelectedUnitName, " +
                    "SelectedUnitX, " +
                    "Amount, " +
                    "VatPer, " +
                    "TotalCost, " +
                    "TotalDiscount, " +
                    "TotalVAT, " +
                    "NetCost, " +
                    "ProductNdx, " +
                    "ProductMainNdx, " +
                    "ProductPrice, " +
                    "PaytermID, " +
                    "OrderDetailType, " +
                    "CampaignOverallId, " +
                    "CampaignOveritemId, " +
                    "CampaignPromotionId, " +
                    "PromotionFromProductId, " +
                    "RPrice, " +
                    "RQuantity, " +
                    "RVatPer, " +
                    "RCostBeforeDiscount, " +
                    "RVatBeforeDiscount, " +
                    "ROveritemDiscount, " +
                    "RCostAfterOveritem, " +
                    "RVatAfterOveritem, " +
                    "ROverallDiscount, " +
                    "RCostAfterOverall, " +
                    "RVatAfterOverall," +
                    "CampaignAllocationUsed," +
                    "VatIncluded," +
                    "VatAmount," +
                    "VatAmountPart1," +
                    "UniqueId) " +
                    "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                        ((usedTable.Rows[i]["ID"]).ToString() == "0" || usedTable.Rows[i].IsNull("ID") ? "0" : (form.dtProducts.Select("ID=" + usedTable.Rows[i]["ID"].ToString())[0]["VATINCLUDED"])) + ", " +
                        ((usedTable.Rows[i]["ID"]).ToString() == "0" || usedTable.Rows[i].IsNull("ID") ? "0" : Common.ParseDouble(((form.dtProducts.Select("ID=" + usedTable.Rows[i]["ID"].ToString())[0]["VATAMOUNT"] == DBNull.Value) ? "0" : form.dtProducts.Select("ID=" + usedTable.Rows[i]["ID"].ToString())[0]["VATAMOUNT"]).ToString()).ToString().Replace(',', '.')) + ", " +
                        ((usedTable.Rows[i]["ID"]).ToString() == "0" || usedTable.Rows[i].IsNull("ID") || form.dtProducts.Select("ID=" + usedTable.Rows[i]["ID"].ToString())[0].IsNull("VATAMOUNTPART1") ? "0 " : Common.ParseDouble(form.dtProducts.Select("ID=" + usedTable.Rows[i]["ID"].ToString())[0]["VATAMOUNTPART1"].ToString()).ToString().Replace(',', '.')) + ", " +
                        "'" + Guid.NewGuid().ToString() + "');";

                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("OrderListID", SqlDbType.Int)).Value = form.OrderListId;
                    // A null cart ID stores a null ProductID; any other value must parse as an
                    // integer or the row fails.
                    if (usedTable.Rows[i]["ID"] == DBNull.Value)
                    {
                        sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ProductID", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ProductID", SqlDbType.Int)).Value = Convert.ToInt32(usedTable.Rows[i]["ID"].ToString());
                    }
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("UnitID", SqlDbType.Int)).Value = Convert.ToInt32(usedTable.Rows[i]["UNIT_ID"].ToString());
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("SelectedUnit", SqlDbType.Int)).Value = Convert.ToInt32(usedTable.Rows[i]["UNIT_INDEX"].ToString());
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("SelectedUnitName", SqlDbType.NVarChar)).Value = usedTable.Rows[i]["UNIT_NAME"].ToString();
                    // Unit multipliers are stored in hundredths as an int: a UNITX of 1.5 becomes
                    // 150.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("SelectedUnitX", SqlDbType.Int)).Value = Convert.ToInt32(100 * Convert.ToDouble(usedTable.Rows[i]["UNITX"].ToString()));

                    // Quantity is scaled by 100 but kept as a float, so 2.5 is stored as 250 and
                    // finer fractions survive.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("Amount", SqlDbType.Float)).Value = 100 * Convert.ToDouble(usedTable.Rows[i]["QUANTITY"].ToString());
                    // VAT rate is stored in ten-thousandths: 0.18 becomes 1800, and
                    // Convert.ToInt32 rounds any remaining fraction.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("VatPer", SqlDbType.Int)).Value = Convert.ToInt32(10000 * Convert.ToDouble(usedTable.Rows[i]["VAT_PER"].ToString()));
                    // Money columns are scaled by 1,000,000 and cut to long, which truncates
                    // toward zero: a COST of 2.5 becomes 2500000. The direct (double) unbox needs
                    // the column to hold a double and not null; anything else throws.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("TotalCost", SqlDbType.BigInt)).Value = (long)((double)(usedTable.Rows[i]["COST"]) * 1000000);
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("TotalDiscount", SqlDbType.BigInt)).Value = (long)((double)(usedTable.Rows[i]["TOTAL_DISCOUNT"]) * 1000000);
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("TotalVAT", SqlDbType.BigInt)).Value = (long)((double)(usedTable.Rows[i]["VAT"]) * 1000000);
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("NetCost", SqlDbType.BigInt)).Value = (long)((double)(usedTable.Rows[i]["NET_COST"]) * 1000000);
                    // Both index columns are written as 0 for every line.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ProductNdx", SqlDbType.Int)).Value = 0;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ProductMainNdx", SqlDbType.Int)).Value = 0;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ProductPrice", SqlDbType.BigInt)).Value = (long)((double)(usedTable.Rows[i]["PRICE"]) * 1000000);
                    // PAYTERM and TYPE are unboxed as int, so these cart columns must be int-typed
                    // and non-null.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PaytermID", SqlDbType.Int)).Value = (int)(usedTable.Rows[i]["PAYTERM"]);
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("OrderDetailType", SqlDbType.Int)).Value = (int)(usedTable.Rows[i]["TYPE"]);

                    // The campaign and "R" columns pass through unscaled, and a null cell stays a
                    // database null.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("CampaignOverallId", SqlDbType.Int)).Value = usedTable.Rows[i].IsNull("OVERALL_ID") ? DBNull.Value : usedTable.Rows[i]["OVERALL_ID"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("CampaignOveritemId", SqlDbType.Int)).Value = usedTable.Rows[i].IsNull("OVERITEM_ID") ? DBNull.Value : usedTable.Rows[i]["OVERITEM_ID"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("CampaignPromotionId", SqlDbType.Int)).Value = usedTable.Rows[i].IsNull("PROMOTION_ID") ? DBNull.Value : usedTable.Rows[i]["PROMOTION_ID"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PromotionFromProductId", SqlDbType.Int)).Value = usedTable.Rows[i].IsNull("PROMOTION_FROM_PRODUCT_ID") ? DBNull.Value : usedTable.Rows[i]["PROMOTION_FROM_PRODUCT_ID"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RPrice", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_PRICE") ? DBNull.Value : usedTable.Rows[i]["R_PRICE"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RQuantity", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_QUANTITY") ? DBNull.Value : usedTable.Rows[i]["R_QUANTITY"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RVatPer", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_VATPER") ? DBNull.Value : usedTable.Rows[i]["R_VATPER"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RCostBeforeDiscount", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_COST_BEFORE_DISCOUNT") ? DBNull.Value : usedTable.Rows[i]["R_COST_BEFORE_DISCOUNT"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RVatBeforeDiscount", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_VAT_BEFORE_DISCOUNT") ? DBNull.Value : usedTable.Rows[i]["R_VAT_BEFORE_DISCOUNT"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ROveritemDiscount", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_OVERITEM_DISCOUNT") ? DBNull.Value : usedTable.Rows[i]["R_OVERITEM_DISCOUNT"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RCostAfterOveritem", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_COST_AFTER_OVERITEM") ? DBNull.Value : usedTable.Rows[i]["R_COST_AFTER_OVERITEM"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RVatAfterOveritem", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_VAT_AFTER_OVERITEM") ? DBNull.Value : usedTable.Rows[i]["R_VAT_AFTER_OVERITEM"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ROverallDiscount", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_OVERALL_DISCOUNT") ? DBNull.Value : usedTable.Rows[i]["R_OVERALL_DISCOUNT"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RCostAfterOverall", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_COST_AFTER_OVERALL") ? DBNull.Value : usedTable.Rows[i]["R_COST_AFTER_OVERALL"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RVatAfterOverall", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_VAT_AFTER_OVERALL") ? DBNull.Value : usedTable.Rows[i]["R_VAT_AFTER_OVERALL"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("CampaignAllocationUsed", SqlDbType.Int)).Value = usedTable.Rows[i].IsNull("CAMPAIGN_ALLOCATION_USED") ? DBNull.Value : usedTable.Rows[i]["CAMPAIGN_ALLOCATION_USED"];

                    // Each row is executed on its own; a failure part-way leaves earlier rows
                    // written unless the transaction rollback below undoes them.
                    sqlCreateCommand.ExecuteNonQuery();
                    // Clearing after each execute keeps the next row's parameters starting at the
                    // first marker.
                    sqlCreateCommand.Parameters.Clear();
                }
            }
            catch (Exception e)
            {
                // The user sees the failure message before the rollback. The caller always
                // receives SaveOrderDetailsException, whatever the original exception was.
                MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                // Any failure on a row rolls back the whole transaction of the command, if it has
                // one, so rows already inserted in this loop are undone as well, and the caller is
                // told through SaveOrderDetailsException.
                if (sqlCreateCommand._base.Transaction != null)
                    sqlCreateCommand._base.Transaction.Rollback();
                throw new SaveOrderDetailsException();
            }
            finally
            {
                // Only a command created in this method is disposed; one passed in belongs to the
                // caller and stays usable.
                if (sqlCommonCommand == null)
                    sqlCreateCommand.Dispose();
            }
        }

        /// <summary>
        /// Stores the discount percentages of one order line in tblOrderDetailDiscount. Entries of
        /// DiscountPer are written without a Type value, and entries of DiscountProPer are written
        /// with Type 1. Empty lists insert nothing, though both commands are still created.
        /// </summary>
        private void saveOrderDiscount(clsOrderDetail discounts, int OrderListID, int OrderDetailID)
        {
            SqlCommonCommand sqlCreateCommand5 = sqlConnection.CreateCommand();
            sqlCreateCommand5.CommandType = CommandType.Text;
            sqlCreateCommand5.CommandText = "INSERT INTO tblOrderDetailDiscount( " +
            "OrderListID, " +
            "OrderDetailID, " +
            "DiscountPer) ";
            // Three markers match the three columns; the values are bound in the order they are
            // added, whatever the parameter names are.
            sqlCreateCommand5.CommandText += "VALUES (?, ?, ?);";

            for (int j = 0; j < discounts.DiscountPer.Count; j++)
            {
                sqlCreateCommand5.Parameters.Add(new SqlCommonParameter("OrderListID", SqlDbType.Int)).Value = OrderListID;
                sqlCreateCommand5.Parameters.Add(new SqlCommonParameter("OrderDetailID", SqlDbType.Int)).Value = OrderDetailID;
                // Each list entry becomes its own row, with the same OrderListID and OrderDetailID
                // on every row.
                sqlCreateCommand5.Parameters.Add(new SqlCommonParameter("Amount", SqlDbType.Int)).Value = discounts.DiscountPer[j];

                sqlCreateCommand5.ExecuteNonQuery();

                sqlCreateCommand5.Parameters.Clear();
            }

            // A second statement with a fourth column is needed for the Type value, so a new
            // command is created for the DiscountProPer pass.
            sqlCreateCommand5 = sqlConnection.CreateCommand();
            sqlCreateCommand5.CommandType = CommandType.Text;
            sqlCreateCommand5.CommandText = "INSERT INTO tblOrderDetailDiscount( " +
            "OrderListID, " +
            "OrderDetailID, " +
            "DiscountPer, " +
            "Type) ";
            sqlCreateCommand5.CommandText += "VALUES (?, ?, ?, ?);";

            for (int j = 0; j < discounts.DiscountProPer.Count; j++)
            {
                sqlCreateCommand5.Parameters.Add(new SqlCommonParameter("OrderListID", SqlDbType.Int)).Value = OrderListID;
                sqlCreateCommand5.Parameters.Add(new SqlCommonParameter("OrderDetailID", SqlDbType.Int)).Value = OrderDetailID;
                sqlCreateCommand5.Parameters.Add(new SqlCommonParameter("Amount", SqlDbType.Int)).Value = discounts.DiscountProPer[j];
                // Type 1 marks a row as coming from DiscountProPer; rows from the first loop leave
                // this column to its default.
                sqlCreateCommand5.Parameters.Add(new SqlCommonParameter("OrderDetailDiscountType", SqlDbType.Int)).Value = 1;

                sqlCreateCommand5.ExecuteNonQuery();

                sqlCreateCommand5.Parameters.Clear();
            }

            // Only the command of the second pass is disposed here.
            sqlCreateCommand5.Dispose();
        }

        /// <summary>
        /// To save collected payments
        /// </summary>
        /// <param name="paymentForm">To be saved payment details object</param>
        /// <param name="visit">To be saved visit object</param>
        public void savePayment(frmPaymentGrid paymentForm, clsVisit visit)
        {
            // One command serves every payment row; its text is rebuilt for each row because the
            // column list depends on that row's subtype.
            SqlCommonCommand sqlCreateCommand = sqlConnection.CreateCommand();
            sqlCreateCommand.CommandType = CommandType.Text;

            for (int i = 0; i < paymentForm.dtPaymentDetails.Rows.Count; i++)
            {
                DataRow row = paymentForm.dtPaymentDetails.Rows[i];

                // Amount is turned into hundredths, passed through text once more, and cut to int
                // at the parameter: an amount of 12.5 is stored as 1250.
                double fAmount = 100 * Common.ParseDouble(row["Amount"].ToString());
                double nAmount = Common.ParseDouble(fAmount.ToString());
                // This rounded amount is only used for ClosedAmount, at
                // Settings.CalculatingRoundDigits places.
                double roundedAmount = Common.Round(Convert.ToDouble(row["Amount"]), Settings.CalculatingRoundDigits);
                DateTime nTransDate = DateTime.Now;
                int numberOfInstallments = 0;
                // The optional columns default to 0, the current time or an empty string when
                // NotNull reports the cell as empty. PaymentTypeId has no such check and must be a
                // non-null int.
                if (NotNull(row["NumberOfInstallments"]))
                    numberOfInstallments = Convert.ToInt32(row["NumberOfInstallments"].ToString());
                if (NotNull(row["PaymentDate"]))
                    nTransDate = (DateTime)row["PaymentDate"];
                int nDocumentTypeId = (int)row["PaymentTypeId"];
                int nSubDocumentTypeId = 0;
                if (NotNull(row["PaymentSubTypeId"]))
                    nSubDocumentTypeId = (int)row["PaymentSubTypeId"];
                // All rows of one call share the form's DocumentNo.
                string nDocumentBeginNo = paymentForm.DocumentNo;
                int nWasOpen = 0;
                if (NotNull(row["WasOpen"]))
                    nWasOpen = (int)row["WasOpen"];
                int nEffectBalance = 0;
                if (NotNull(row["EffectBalance"]))
                    nEffectBalance = (int)row["EffectBalance"];

                sqlCreateCommand.CommandText = "INSERT INTO tblPaymentDetail(VisitID, PaymentTypeID, ";

                // A subtype above 0 adds a column here, a marker below and a parameter after
                // PaymentTypeID. All three must change together, or the values shift into the
                // wrong columns.
                if (nSubDocumentTypeId > 0)
                    sqlCreateCommand.CommandText += "PaymentSubTypeId, ";

                sqlCreateCommand.CommandText += "PaymentDate, Amount, DocumentBeginNo, RefCode, WasOpen, ClosedAmount, CustomerMainId, EffectBalance,DocumentSerialNo,OwnerName,BankName,UniqueId,BeginDocumentPostfix,BeginDocumentPrefix,EndDocumentPostfix,EndDocumentPrefix,NumberInstallment) ";

                sqlCreateCommand.CommandText += "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?";

                if (nSubDocumentTypeId > 0)
                    sqlCreateCommand.CommandText += ", ?";

                // The instalment count is written as an integer literal, so it needs no parameter;
                // it is 0 when the cell is null.
                sqlCreateCommand.CommandText += ",?,?,?,?,?,?,?,?," + numberOfInstallments.ToString() + ");";

                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("VisitID", SqlDbType.Int)).Value = visit.ID;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PaymentTypeID", SqlDbType.Int)).Value = nDocumentTypeId;
                if (nSubDocumentTypeId > 0)
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PaymentSubTypeID", SqlDbType.Int)).Value = nSubDocumentTypeId;
                string documentSerialNo = "";
                if (NotNull(row["DocumentSerialNo"]))
                    documentSerialNo = (string)row["DocumentSerialNo"];
                string ownerName = "";
                if (NotNull(row["OwnerName"]))
                    ownerName = (string)row["OwnerName"];
                string bankName = "";
                if (NotNull(row["BankName"]))
                    bankName = (string)row["BankName"];
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PaymentDate", SqlDbType.DateTime)).Value = nTransDate;
                // The amount in hundredths is cut to int; 12.5 is stored as 1250, as traced above.
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("Amount", SqlDbType.NVarChar)).Value = (int)nAmount;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("DocumenBeginNo", SqlDbType.NVarChar)).Value = nDocumentBeginNo;
                // RefCode joins the salesman id, the row index and a millisecond timestamp, so
                // rows saved within the same millisecond still get different codes.
                // saveClosingPayments later finds a payment by this code.
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RefCode", SqlDbType.NVarChar)).Value = visit.SalesmanId + "_" + i + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("WasOpen", SqlDbType.Int)).Value = nWasOpen;
                // A payment with WasOpen 1 starts with nothing closed; any other value counts the
                // whole rounded amount as closed.
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ClosedAmount", SqlDbType.Float)).Value = (nWasOpen == 1 ? 0 : roundedAmount);
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("CustomerMainId", SqlDbType.Int)).Value = visit.CustomerMainID;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("EffectBalance", SqlDbType.Int)).Value = nEffectBalance;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("DocumentSerialNo", SqlDbType.NVarChar)).Value = documentSerialNo;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("OwnerName", SqlDbType.NVarChar)).Value = ownerName;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("BankName", SqlDbType.NVarChar)).Value = bankName;

                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();
                // Prefixing "" turns a null form value into an empty string and keeps a string
                // unchanged.
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("BeginDocumentPostfix", SqlDbType.NVarChar)).Value = "" + paymentForm.BeginDocumentPostfix;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("BeginDocumentPrefix", SqlDbType.NVarChar)).Value = "" + paymentForm.BeginDocumentPrefix;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("EndDocumentPostfix", SqlDbType.NVarChar)).Value = "" + paymentForm.EndDocumentPostfix;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("EndDocumentPrefix", SqlDbType.NVarChar)).Value = "" + paymentForm.EndDocumentPrefix;

                // Each row is executed as soon as it is bound; a later failure does not undo
                // earlier rows here.
                sqlCreateCommand.ExecuteNonQuery();
                sqlCreateCommand.Parameters.Clear();
            }
            sqlCreateCommand.Dispose();
        }

        /// <summary>
        /// Saves closing payments from dataTable, but only for rows with IsNew equal to 1. Each new
        /// row is inserted as a payment that refers to the payment it closes through
        /// ClosedPaymentDetailRefCode, and its amount is then added to that payment's ClosedAmount.
        /// </summary>
        public void saveClosingPayments(DataTable dataTable, clsVisit visit)
        {
            SqlCommonCommand sqlCreateCommand = sqlConnection.CreateCommand();
            sqlCreateCommand.CommandType = CommandType.Text;
            // All rows of one call share this prefix as DocumentBeginNo; the counter i is appended
            // to make each RefCode distinct.
            string referenceCodePrefix = visit.SalesmanId + "_closedpayment_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            int i = 0;
            foreach (DataRow row in dataTable.Rows)
            {
                if (NotNull(row["IsNew"]) && (int)row["IsNew"] == 1)
                {
                    // i counts only the new rows, so with three rows of which the first and third
                    // are new, the suffixes are _1 and _2.
                    i = i + 1;
                    bool isImmediatelyEffectable = false;
                    if (NotNull(row["EffectBalance"]) && (int)row["EffectBalance"] == 1)
                    {
                        isImmediatelyEffectable = true;
                    }

                    // Amount must be a non-null double and PaymentDate a non-null DateTime, or the
                    // unbox throws.
                    double amount = (double)row["Amount"];
                    double fAmount = 100 * amount;
                    DateTime transDate = (DateTime)row["PaymentDate"];

                    sqlCreateCommand.CommandText = "INSERT INTO tblPaymentDetail(VisitID, PaymentTypeID, PaymentDate, Amount, DocumentBeginNo, RefCode, ClosedPaymentDetailRefCode, ClosedAmount, CustomerMainId, EffectBalance,UniqueId) ";
                    sqlCreateCommand.CommandText += "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?,?);";

                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("VisitID", SqlDbType.Int)).Value = visit.ID;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PaymentTypeID", SqlDbType.Int)).Value = row["PaymentTypeID"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PaymentDate", SqlDbType.DateTime)).Value = transDate;
                    // Here the amount in hundredths is rounded, not truncated: 3.75 becomes 375.
                    // ClosedAmount below takes the unscaled value.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("Amount", SqlDbType.NVarChar)).Value = (int)Math.Round(fAmount);
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("DocumenBeginNo", SqlDbType.NVarChar)).Value = referenceCodePrefix;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RefCode", SqlDbType.NVarChar)).Value = referenceCodePrefix + "_" + i;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ClosedPaymentDetailRefCode", SqlDbType.NVarChar)).Value = row["ClosedPaymentDetailRefCode"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ClosedAmount", SqlDbType.Float)).Value = row["Amount"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("CustomerMainId", SqlDbType.Int)).Value = visit.CustomerMainID;
                    // The flag is bound as a bool to an int column, so it carries the
                    // EffectBalance check as true or false.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("EffectBalance", SqlDbType.Int)).Value = isImmediatelyEffectable;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();

                    sqlCreateCommand.ExecuteNonQuery();
                    sqlCreateCommand.Parameters.Clear();

                    // The update runs after the insert and raises the closed amount of the earlier
                    // payment found by RefCode. If no payment has that code, it changes nothing
                    // and raises no error here.
                    sqlCreateCommand.CommandText = "UPDATE tblPaymentDetail SET ClosedAmount = ClosedAmount + ? WHERE RefCode = ?";
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ClosedAmount", SqlDbType.Float)).Value = row["Amount"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RefCode", SqlDbType.NVarChar)).Value = row["ClosedPaymentDetailRefCode"];
                    sqlCreateCommand.ExecuteNonQuery();
                    sqlCreateCommand.Parameters.Clear();

                    // The balance is only moved right away when the row takes effect at once and
                    // OrderState is -1. The transaction row records the current balance, the
                    // amount and the balance less the amount, under the shared prefix, before
                    // UpdateBalance subtracts the amount.
                    if (isImmediatelyEffectable && Settings.OrderState == -1)
                    {
                        clsCustomer customer = getCustomer(visit.CustomerID);
                        string refcode = referenceCodePrefix;
                        insertPaymentTransactionTable(visit.CustomerID, this.getBalance(customer.ID), amount, -1, customer.Balance - amount, visit.ID, 2, refcode, visit == null ? 0 : visit.ID, null, DocumentTypesForPaymentTransaction.PaymentTake);
                        UpdateBalance(visit.CustomerID, amount, "-", null);
                    }
                }
            }
            // The command is disposed once, after the last row.
            sqlCreateCommand.Dispose();
        }
    }
}
