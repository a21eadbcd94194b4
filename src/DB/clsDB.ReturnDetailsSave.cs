/*
 * Writes order lines into tblOrderDetails with one INSERT per DataTable row, either from the
 * back-order form's cart or from a supplied order-details table. Both methods bind positional
 * parameters in column order. Before binding, they scale unit factors, quantities, VAT rates and
 * money amounts to integers, and pass optional campaign and extra values through unchanged or as
 * DBNull. Parameters are cleared after every row, so one command object serves the whole loop and
 * can also be a caller's transaction-enlisted command. On any failure both methods show a message,
 * roll back an attached transaction and throw, so the caller abandons the rest of the save.
 */
using System.Data;
using System.Windows.Forms;
using System;
using bravaNia.SqlCommon;
using bravaNia.src.GUI;
using static bravaNia.Utils.Common;
using bravaNia.Utils;

namespace bravaNia.DB
{
    public partial class clsDB
    {
        /// <summary>
        /// Inserts one row per cart line, all tied to form.OrderListId, and advances the progress
        /// form from 30 toward 90 percent as rows are written. Rows already inserted before a
        /// failure are undone only when the command carries a transaction.
        /// </summary>
        private void saveBackOrderDetails(frmBackOrder form, SqlCommonCommand sqlCommonCommand)
        {
            // The cart must supply COST, TOTAL_DISCOUNT, VAT, NET_COST and PRICE as double-typed
            // columns, because they are unboxed with a direct (double) cast that throws
            // InvalidCastException for any other stored type.
            DataTable dt = form.getCart();
            string word = Resource.Get("frmBackOrder.BackOrder");
            // The second label word only changes the progress text: one value when IsSent() is
            // false, the other when it is true.
            string word2 = "saklanıyor";
            if (form.IsSent())
            {
                word2 = "kaydediliyor";
            }

            SqlCommonCommand cmd;
            // With no command passed in, this method creates and owns its own command and disposes
            // it in finally. A passed command stays owned by the caller, keeps its transaction and
            // is only reused here.
            if (sqlCommonCommand == null)
            {
                cmd = sqlConnection.CreateCommand();
            }
            else
            {
                cmd = sqlCommonCommand;
                // A reused command may still hold parameters from the caller's earlier statement,
                // and positional binding would misalign if they stayed.
                cmd.Parameters.Clear();
            }
            cmd.CommandType = CommandType.Text;

            try
            {
                //###################################
                // Order listesi
                //###################################
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The integer division keeps the value between 30 and below 90: with 4 rows, i
                    // = 0..3 gives 30, 45, 60, 75. An empty cart never enters the loop, so there
                    // is no division by zero.
                    ProgressForm.SetValues(word + " " + word2, "...", (int)(30 + i * 60 / dt.Rows.Count));

                    // The placeholders are positional, so the Add calls below must stay in exactly
                    // the column order listed here; inserting or moving one parameter shifts every
                    // later value into the wrong column.
                    cmd.CommandText = "INSERT INTO tblOrderDetails( OrderListID, ProductID, UnitID, SelectedUnit, SelectedUnitName, SelectedUnitX, Amount, VatPer, TotalCost, TotalDiscount, TotalVAT, NetCost, ProductNdx, ProductMainNdx, ProductPrice, PaytermID, OrderDetailType, CampaignOverallId, CampaignOveritemId, CampaignPromotionId, PromotionFromProductId, RPrice, RQuantity, RVatPer, RCostBeforeDiscount, RVatBeforeDiscount, ROveritemDiscount, RCostAfterOveritem, RVatAfterOveritem, ROverallDiscount, RCostAfterOverall, RVatAfterOverall, UniqueId) ";
                    cmd.CommandText += "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?);";

                    cmd.Parameters.Add(new SqlCommonParameter("OrderListID", SqlDbType.Int)).Value = form.OrderListId;
                    // Only ProductID accepts a null here. The other integer columns go through
                    // ToString and Convert.ToInt32, so a DBNull in UNIT_ID, UNIT_INDEX, PAYTERM or
                    // TYPE becomes an empty string and throws FormatException.
                    if (dt.Rows[i]["ID"] == DBNull.Value) cmd.Parameters.Add(new SqlCommonParameter("ProductID", SqlDbType.Int)).Value = DBNull.Value;
                    else cmd.Parameters.Add(new SqlCommonParameter("ProductID", SqlDbType.Int)).Value = Convert.ToInt32(dt.Rows[i]["ID"].ToString());

                    cmd.Parameters.Add(new SqlCommonParameter("UnitID", SqlDbType.Int)).Value = Convert.ToInt32(dt.Rows[i]["UNIT_ID"].ToString());
                    cmd.Parameters.Add(new SqlCommonParameter("SelectedUnit", SqlDbType.Int)).Value = Convert.ToInt32(dt.Rows[i]["UNIT_INDEX"].ToString());
                    cmd.Parameters.Add(new SqlCommonParameter("SelectedUnitName", SqlDbType.NVarChar)).Value = dt.Rows[i]["UNIT_NAME"].ToString();
                    // Unit factors are stored as hundredths: UNITX 1.5 becomes 150.
                    // Convert.ToInt32 rounds to the nearest integer, with halves to even, rather
                    // than truncating.
                    cmd.Parameters.Add(new SqlCommonParameter("SelectedUnitX", SqlDbType.Int)).Value = Convert.ToInt32(100 * Convert.ToDouble(dt.Rows[i]["UNITX"].ToString()));
                    // Quantity is also scaled by 100, for example 2.5 becomes 250, but it is
                    // passed as a double into a Decimal parameter, not converted to an integer.
                    cmd.Parameters.Add(new SqlCommonParameter("Amount", SqlDbType.Decimal)).Value = 100 * Convert.ToDouble(dt.Rows[i]["QUANTITY"].ToString());
                    // VAT rates are stored in ten-thousandths: 0.18 becomes 1800.
                    cmd.Parameters.Add(new SqlCommonParameter("VatPer", SqlDbType.Int)).Value = Convert.ToInt32(10000 * Convert.ToDouble(dt.Rows[i]["VAT_PER"].ToString()));
                    // Money amounts are scaled by 1,000,000 and cast to long, which truncates
                    // toward zero: 12.345 becomes 12345000.
                    cmd.Parameters.Add(new SqlCommonParameter("TotalCost", SqlDbType.Money)).Value = (long)(1000000 * (double)dt.Rows[i]["COST"]);
                    cmd.Parameters.Add(new SqlCommonParameter("TotalDiscount", SqlDbType.Money)).Value = (long)(1000000 * (double)dt.Rows[i]["TOTAL_DISCOUNT"]);
                    cmd.Parameters.Add(new SqlCommonParameter("TotalVAT", SqlDbType.Money)).Value = (long)(1000000 * (double)dt.Rows[i]["VAT"]);
                    cmd.Parameters.Add(new SqlCommonParameter("NetCost", SqlDbType.Money)).Value = (long)(1000000 * (double)dt.Rows[i]["NET_COST"]);
                    // Both index columns are written as 0 for every row from this path.
                    cmd.Parameters.Add(new SqlCommonParameter("ProductNdx", SqlDbType.Int)).Value = 0;
                    cmd.Parameters.Add(new SqlCommonParameter("ProductMainNdx", SqlDbType.Int)).Value = 0;
                    cmd.Parameters.Add(new SqlCommonParameter("ProductPrice", SqlDbType.Money)).Value = (long)(1000000 * (double)dt.Rows[i]["PRICE"]);
                    cmd.Parameters.Add(new SqlCommonParameter("PaytermID", SqlDbType.Int)).Value = Convert.ToInt32(dt.Rows[i]["PAYTERM"].ToString());
                    cmd.Parameters.Add(new SqlCommonParameter("OrderDetailType", SqlDbType.Int)).Value = Convert.ToInt32(dt.Rows[i]["TYPE"].ToString());
                    // Campaign and promotion ids are copied as stored when present and sent as
                    // DBNull otherwise, so they need no conversion.
                    cmd.Parameters.Add(new SqlCommonParameter("CampaignOverallId", SqlDbType.Int)).Value = dt.Rows[i].IsNull("OVERALL_ID") ? DBNull.Value : dt.Rows[i]["OVERALL_ID"];
                    cmd.Parameters.Add(new SqlCommonParameter("CampaignOveritemId", SqlDbType.Int)).Value = dt.Rows[i].IsNull("OVERITEM_ID") ? DBNull.Value : dt.Rows[i]["OVERITEM_ID"];
                    cmd.Parameters.Add(new SqlCommonParameter("CampaignPromotionId", SqlDbType.Int)).Value = dt.Rows[i].IsNull("PROMOTION_ID") ? DBNull.Value : dt.Rows[i]["PROMOTION_ID"];
                    cmd.Parameters.Add(new SqlCommonParameter("PromotionFromProductId", SqlDbType.Int)).Value = dt.Rows[i].IsNull("PROMOTION_FROM_PRODUCT_ID") ? DBNull.Value : dt.Rows[i]["PROMOTION_FROM_PRODUCT_ID"];
                    // The R_ values are passed through unscaled, unlike the main amounts above, so
                    // they keep whatever units the cart holds.
                    cmd.Parameters.Add(new SqlCommonParameter("RPrice", SqlDbType.Decimal)).Value = dt.Rows[i].IsNull("R_PRICE") ? DBNull.Value : dt.Rows[i]["R_PRICE"];
                    cmd.Parameters.Add(new SqlCommonParameter("RQuantity", SqlDbType.Decimal)).Value = dt.Rows[i].IsNull("R_QUANTITY") ? DBNull.Value : dt.Rows[i]["R_QUANTITY"];
                    cmd.Parameters.Add(new SqlCommonParameter("RVatPer", SqlDbType.Decimal)).Value = dt.Rows[i].IsNull("R_VATPER") ? DBNull.Value : dt.Rows[i]["R_VATPER"];
                    cmd.Parameters.Add(new SqlCommonParameter("RCostBeforeDiscount", SqlDbType.Decimal)).Value = dt.Rows[i].IsNull("R_COST_BEFORE_DISCOUNT") ? DBNull.Value : dt.Rows[i]["R_COST_BEFORE_DISCOUNT"];
                    cmd.Parameters.Add(new SqlCommonParameter("RVatBeforeDiscount", SqlDbType.Decimal)).Value = dt.Rows[i].IsNull("R_VAT_BEFORE_DISCOUNT") ? DBNull.Value : dt.Rows[i]["R_VAT_BEFORE_DISCOUNT"];
                    cmd.Parameters.Add(new SqlCommonParameter("ROveritemDiscount", SqlDbType.Decimal)).Value = dt.Rows[i].IsNull("R_OVERITEM_DISCOUNT") ? DBNull.Value : dt.Rows[i]["R_OVERITEM_DISCOUNT"];
                    cmd.Parameters.Add(new SqlCommonParameter("RCostAfterOveritem", SqlDbType.Decimal)).Value = dt.Rows[i].IsNull("R_COST_AFTER_OVERITEM") ? DBNull.Value : dt.Rows[i]["R_COST_AFTER_OVERITEM"];
                    cmd.Parameters.Add(new SqlCommonParameter("RVatAfterOveritem", SqlDbType.Decimal)).Value = dt.Rows[i].IsNull("R_VAT_AFTER_OVERITEM") ? DBNull.Value : dt.Rows[i]["R_VAT_AFTER_OVERITEM"];
                    cmd.Parameters.Add(new SqlCommonParameter("ROverallDiscount", SqlDbType.Decimal)).Value = dt.Rows[i].IsNull("R_OVERALL_DISCOUNT") ? DBNull.Value : dt.Rows[i]["R_OVERALL_DISCOUNT"];
                    cmd.Parameters.Add(new SqlCommonParameter("RCostAfterOverall", SqlDbType.Decimal)).Value = dt.Rows[i].IsNull("R_COST_AFTER_OVERALL") ? DBNull.Value : dt.Rows[i]["R_COST_AFTER_OVERALL"];
                    cmd.Parameters.Add(new SqlCommonParameter("RVatAfterOverall", SqlDbType.Decimal)).Value = dt.Rows[i].IsNull("R_VAT_AFTER_OVERALL") ? DBNull.Value : dt.Rows[i]["R_VAT_AFTER_OVERALL"];
                    // Each inserted row gets a newly generated GUID string, so no two rows written
                    // here share a UniqueId.
                    cmd.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();

                    cmd.ExecuteNonQuery();
                    // Add appends, so without clearing the second row would carry its
                    // predecessor's parameters as well.
                    cmd.Parameters.Clear();
                }
            }
            catch
            {
                // A command enlisted in a transaction is rolled back; the exception is
                // rethrown afterwards so the caller stops the rest of the save.
                if (cmd._base.Transaction != null)
                    cmd._base.Transaction.Rollback();
                // The message comes after the rollback, so the transaction is already undone while
                // the dialog is open.
                MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                throw;
            }
            finally
            {
                // Only a command created in this method is disposed; a caller's command must
                // survive for its later statements and commit.
                if (sqlCommonCommand == null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// Inserts every row of dtOrderDetails under testvar as OrderListID. The command, its
        /// connection and its transaction belong to the caller, and this method never disposes
        /// them.
        /// </summary>
        private void saveWebOrderDetails(int testvar, SqlCommonCommand sqlInsertion, DataTable dtOrderDetails)
        {
            // Leftover parameters from the caller's previous statement are dropped before the
            // first row binds.
            sqlInsertion.Parameters.Clear();
            sqlInsertion.CommandType = CommandType.Text;

            try
            {
                //###################################
                // Order listesi
                //###################################
                for (int i = 0; i < dtOrderDetails.Rows.Count; i++)
                {
                    // This statement lists 25 columns against 25 placeholders. It adds
                    // CampaignAllocationUsed, VatIncluded and VatAmount and omits the R_ columns
                    // of the back-order insert, so the Add calls must follow this order.
                    sqlInsertion.CommandText = "INSERT INTO tblOrderDetails" +
                                               "( OrderListID, ProductID, UnitID, SelectedUnit, SelectedUnitName, " +
                                               "SelectedUnitX, Amount, VatPer, TotalCost, TotalDiscount, TotalVAT, " +
                                               "NetCost, ProductNdx, ProductMainNdx, ProductPrice, PaytermID, " +
                                               "OrderDetailType, CampaignOverallId, CampaignOveritemId, " +
                                               "CampaignPromotionId, PromotionFromProductId, CampaignAllocationUsed,VatIncluded,VatAmount,UniqueId) ";
                    sqlInsertion.CommandText += "VALUES " +
                                                "(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                                                "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                                                "?, ?, ?);";
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("OrderListID", SqlDbType.Int)).Value = testvar;
                    if (dtOrderDetails.Rows[i]["PRODUCT_ID"] == DBNull.Value)
                        sqlInsertion.Parameters.Add(new SqlCommonParameter("ProductID", SqlDbType.Int)).Value = DBNull.Value;
                    else
                        sqlInsertion.Parameters.Add(new SqlCommonParameter("ProductID", SqlDbType.Int)).Value = Convert.ToInt32(dtOrderDetails.Rows[i]["PRODUCT_ID"].ToString());
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("UnitID", SqlDbType.Int)).Value = Convert.ToInt32(dtOrderDetails.Rows[i]["UNIT_ID"].ToString());
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("SelectedUnit", SqlDbType.Int)).Value = Convert.ToInt32(dtOrderDetails.Rows[i]["SELECTED_UNIT"].ToString());
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("SelectedUnitName", SqlDbType.NVarChar)).Value = dtOrderDetails.Rows[i]["SELECTED_UNIT_NAME"].ToString();
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("SelectedUnitX", SqlDbType.Int)).Value = Convert.ToInt32(100 * Convert.ToDouble(dtOrderDetails.Rows[i]["SELECTED_UNITX"].ToString()));
                    // The same scalings as the back-order path apply: hundredths for unit factor
                    // and quantity, ten-thousandths for VAT rate, and millionths truncated to long
                    // for money.
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("Amount", SqlDbType.Decimal)).Value = 100 * Convert.ToDouble(dtOrderDetails.Rows[i]["QUANTITY"].ToString());
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("VatPer", SqlDbType.Int)).Value = Convert.ToInt32(10000 * Convert.ToDouble(dtOrderDetails.Rows[i]["VAT_PER"].ToString()));
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("TotalCost", SqlDbType.Money)).Value = (long)(1000000 * (double)dtOrderDetails.Rows[i]["TOTAL_COST"]);
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("TotalDiscount", SqlDbType.Money)).Value = (long)(1000000 * (double)dtOrderDetails.Rows[i]["TOTAL_DISCOUNT"]);
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("TotalVAT", SqlDbType.Money)).Value = (long)(1000000 * (double)dtOrderDetails.Rows[i]["TOTAL_VAT"]);
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("NetCost", SqlDbType.Money)).Value = (long)(1000000 * (double)dtOrderDetails.Rows[i]["NET_COST"]);
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("ProductNdx", SqlDbType.Int)).Value = 0;
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("ProductMainNdx", SqlDbType.Int)).Value = 0;
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("ProductPrice", SqlDbType.Money)).Value = (long)(1000000 * (double)dtOrderDetails.Rows[i]["PRODUCT_PRICE"]);
                    // PAYTERM_ID and ORDER_DETAIL_TYPE_ID are unboxed with a direct (int) cast.
                    // These columns must therefore be Int32-typed and non-null, whereas the
                    // back-order path converts through strings.
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("PaytermID", SqlDbType.Int)).Value = (int)dtOrderDetails.Rows[i]["PAYTERM_ID"];
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("OrderDetailType", SqlDbType.Int)).Value = (int)dtOrderDetails.Rows[i]["ORDER_DETAIL_TYPE_ID"];
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("CampaignOverallId", SqlDbType.Int)).Value = dtOrderDetails.Rows[i].IsNull("CAMPAIGN_OVERALL_ID") ? DBNull.Value : dtOrderDetails.Rows[i]["CAMPAIGN_OVERALL_ID"];
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("CampaignOveritemId", SqlDbType.Int)).Value = dtOrderDetails.Rows[i].IsNull("CAMPAIGN_OVERITEM_ID") ? DBNull.Value : dtOrderDetails.Rows[i]["CAMPAIGN_OVERITEM_ID"];
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("CampaignPromotionId", SqlDbType.Int)).Value = dtOrderDetails.Rows[i].IsNull("CAMPAIGN_PROMOTION_ID") ? DBNull.Value : dtOrderDetails.Rows[i]["CAMPAIGN_PROMOTION_ID"];
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("PromotionFromProductId", SqlDbType.Int)).Value = dtOrderDetails.Rows[i].IsNull("PROMOTION_FROM_PRODUCT_ID") ? DBNull.Value : dtOrderDetails.Rows[i]["PROMOTION_FROM_PRODUCT_ID"];
                    // The allocation flag, the VAT-included flag and the VAT amount are optional
                    // and go through unchanged or as DBNull.
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("CampaignAllocationUsed", SqlDbType.Int)).Value = dtOrderDetails.Rows[i].IsNull("CAMPAIGN_ALLOCATION_USED") ? DBNull.Value : dtOrderDetails.Rows[i]["CAMPAIGN_ALLOCATION_USED"];
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("VatIncluded", SqlDbType.Int)).Value = dtOrderDetails.Rows[i].IsNull("VAT_INCLUDED") ? DBNull.Value : dtOrderDetails.Rows[i]["VAT_INCLUDED"];
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("VatAmount", SqlDbType.Decimal)).Value = dtOrderDetails.Rows[i].IsNull("VAT_AMOUNT") ? DBNull.Value : dtOrderDetails.Rows[i]["VAT_AMOUNT"];
                    // UniqueId is carried over from the source row instead of being generated, so
                    // rows keep the identifier they arrived with.
                    sqlInsertion.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = dtOrderDetails.Rows[i].IsNull("UNIQUE_ID") ? "null" : dtOrderDetails.Rows[i]["UNIQUE_ID"].ToString();

                    sqlInsertion.ExecuteNonQuery();
                    sqlInsertion.Parameters.Clear();
                }
            }
            catch (Exception)
            {
                // The dialog appears before the rollback here. The new SaveOrderDetailsException
                // is created without the caught exception, so callers can catch that one type,
                // while the original error details stay behind.
                MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                if (sqlInsertion._base.Transaction != null)
                    sqlInsertion._base.Transaction.Rollback();

                throw new SaveOrderDetailsException();
            }
        }
    }
}
