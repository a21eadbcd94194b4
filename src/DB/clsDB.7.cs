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
        /// Writes one discount row per entry in DiscountPer, then one row per entry in
        /// DiscountProPer marked with Type 1. Empty lists write nothing.
        /// </summary>
        private void saveOrderDiscount(clsOrderDetail discounts, int OrderListID, int OrderDetailID)
        {
            SqlCommonCommand sqlCreateCommand5 = sqlConnection.CreateCommand();
            sqlCreateCommand5.CommandType = CommandType.Text;
            sqlCreateCommand5.CommandText = "INSERT INTO tblOrderDetailDiscount( " +
            "OrderListID, " +
            "OrderDetailID, " +
            "DiscountPer) ";
            sqlCreateCommand5.CommandText += "VALUES (?, ?, ?);";

            for (int j = 0; j < discounts.DiscountPer.Count; j++)
            {
                sqlCreateCommand5.Parameters.Add(new SqlCommonParameter("OrderListID", SqlDbType.Int)).Value = OrderListID;
                sqlCreateCommand5.Parameters.Add(new SqlCommonParameter("OrderDetailID", SqlDbType.Int)).Value = OrderDetailID;
                // The parameter names here do not match the column names; only the order of the
                // parameters matters for the placeholders.
                sqlCreateCommand5.Parameters.Add(new SqlCommonParameter("Amount", SqlDbType.Int)).Value = discounts.DiscountPer[j];

                sqlCreateCommand5.ExecuteNonQuery();

                sqlCreateCommand5.Parameters.Clear();
            }

            // A second command is created for the typed discount rows because the column list
            // differs; the first command is not disposed before it is replaced.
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
                sqlCreateCommand5.Parameters.Add(new SqlCommonParameter("OrderDetailDiscountType", SqlDbType.Int)).Value = 1;

                sqlCreateCommand5.ExecuteNonQuery();

                sqlCreateCommand5.Parameters.Clear();
            }

            sqlCreateCommand5.Dispose();
        }

        /// <summary>
        /// Saves only rows whose IsNew is 1. Each one inserts a payment that closes an earlier
        /// payment and then adds its amount to that payment's ClosedAmount.
        /// </summary>
        public void saveClosingPayments(DataTable dataTable, clsVisit visit)
        {
            SqlCommonCommand sqlCreateCommand = sqlConnection.CreateCommand();
            sqlCreateCommand.CommandType = CommandType.Text;
            // One reference prefix is shared by all rows of this call; the running counter makes
            // each RefCode distinct, e.g. prefix_1, prefix_2.
            string referenceCodePrefix = visit.SalesmanId + "_closedpayment_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            int i = 0;
            foreach (DataRow row in dataTable.Rows)
            {
                if (NotNull(row["IsNew"]) && (int)row["IsNew"] == 1)
                {
                    // The counter only increases for saved rows, so the numbering has no gaps for
                    // skipped rows.
                    i = i + 1;
                    bool isImmediatelyEffectable = false;
                    if (NotNull(row["EffectBalance"]) && (int)row["EffectBalance"] == 1)
                    {
                        isImmediatelyEffectable = true;
                    }

                    double amount = (double)row["Amount"];
                    double fAmount = 100 * amount;
                    DateTime transDate = (DateTime)row["PaymentDate"];

                    sqlCreateCommand.CommandText = "INSERT INTO tblPaymentDetail(VisitID, PaymentTypeID, PaymentDate, Amount, DocumentBeginNo, RefCode, ClosedPaymentDetailRefCode, ClosedAmount, CustomerMainId, EffectBalance,UniqueId) ";
                    sqlCreateCommand.CommandText += "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?,?);";

                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("VisitID", SqlDbType.Int)).Value = visit.ID;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PaymentTypeID", SqlDbType.Int)).Value = row["PaymentTypeID"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PaymentDate", SqlDbType.DateTime)).Value = transDate;
                    // Amount is stored as hundredths, while ClosedAmount keeps the unscaled value
                    // from the row.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("Amount", SqlDbType.NVarChar)).Value = (int)fAmount;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("DocumenBeginNo", SqlDbType.NVarChar)).Value = referenceCodePrefix;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RefCode", SqlDbType.NVarChar)).Value = referenceCodePrefix + "_" + i;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ClosedPaymentDetailRefCode", SqlDbType.NVarChar)).Value = row["ClosedPaymentDetailRefCode"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ClosedAmount", SqlDbType.Float)).Value = row["Amount"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("CustomerMainId", SqlDbType.Int)).Value = visit.CustomerMainID;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("EffectBalance", SqlDbType.Int)).Value = isImmediatelyEffectable;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();

                    sqlCreateCommand.ExecuteNonQuery();
                    sqlCreateCommand.Parameters.Clear();

                    // Adds the closing amount to the earlier payment found by its RefCode; if no
                    // row matches, nothing is updated and no error is raised.
                    sqlCreateCommand.CommandText = "UPDATE tblPaymentDetail SET ClosedAmount = ClosedAmount + ? WHERE RefCode = ?";
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ClosedAmount", SqlDbType.Float)).Value = row["Amount"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RefCode", SqlDbType.NVarChar)).Value = row["ClosedPaymentDetailRefCode"];
                    sqlCreateCommand.ExecuteNonQuery();
                    sqlCreateCommand.Parameters.Clear();

                    // The customer's balance and transaction table are only touched when the row
                    // affects the balance and Settings.OrderState is -1.
                    if (isImmediatelyEffectable && Settings.OrderState == -1)
                    {
                        clsCustomer customer = getCustomer(visit.CustomerID);
                        string refcode = referenceCodePrefix;
                        // The new balance recorded is the customer's stored balance minus this
                        // amount, e.g. a balance of 500 and a payment of 120 records 380, before
                        // UpdateBalance subtracts it from the customer.
                        insertPaymentTransactionTable(visit.CustomerID, this.getBalance(customer.ID), amount, -1, customer.Balance - amount, visit.ID, 2, refcode, visit == null ? 0 : visit.ID, null, DocumentTypesForPaymentTransaction.PaymentTake);
                        UpdateBalance(visit.CustomerID, amount, "-", null);
                    }
                }
            }
            sqlCreateCommand.Dispose();
        }
    }
}
