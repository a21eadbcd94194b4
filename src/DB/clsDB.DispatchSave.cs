/*
 * Saves a dispatch document and a back order from their forms into header and detail tables. Any
 * previously stored copy is deleted first and fresh rows are inserted. saveDispatch writes the
 * tblDispatchList header, reads back the newest header ID, stores it on the form and passes the
 * same command to saveDispatchDetails, which inserts one tblDispatchDetail row per cart row.
 * saveOrder follows the same steps for tblOrderList (delete, insert header, read MAX(ID), insert
 * details) and adjusts salesman counters around them; deleteOrder removes an order's discount,
 * detail and header rows. Each save method either uses a command from the caller, clearing its
 * parameters and leaving it open, or creates and disposes its own; on failure it rolls back the
 * command's transaction when one is attached.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Xml;
using static bravaNia.Utils.Common;
using bravaNia.SqlCommon;
using bravaNia.GUI;

namespace bravaNia.DB
{
    public partial class clsDB
    {
        /// <summary>
        /// Returns the new header ID on success. If the command carries a transaction, an error is
        /// shown, rolled back and rethrown. Without one, a SaveDispatchDetailsException is rethrown
        /// and any other failure returns -1.
        /// </summary>
        public int saveDispatch(frmDispatch form, SqlCommonCommand sqlCommonCommand)
        {
            SqlCommonCommand sqlCommand;
            // The argument decides who owns the command. A command passed in, and any transaction
            // on it, belongs to the caller, so only its parameter list is reset. A null argument
            // makes this method create the command and dispose it in finally.
            if (sqlCommonCommand == null)
            {
                sqlCommand = sqlConnection.CreateCommand();
            }
            else
            {
                sqlCommand = sqlCommonCommand;
                // Clearing is needed because placeholders are positional, so parameters left from
                // an earlier use would come first and shift every value into the wrong column.
                sqlCommand.Parameters.Clear();
            }
            try
            {
                string saveOrPost = "İrsaliye";

                // The progress caption uses the first wording for an unsent form and switches to
                // the second when IsSent() is true; saveDispatchDetails builds the same pair
                // again.
                string savingOrPosting = "saklanıyor";
                if (form.IsSent())
                {
                    savingOrPosting = "kaydediliyor";
                }

                ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", 15);
                sqlCommand.CommandType = CommandType.Text;
                int importedDispatchId = form.DispatchListId;
                // A positive DispatchListId means the form was loaded from a stored dispatch. Its
                // detail rows are deleted before its header, then everything is inserted again
                // below under a new ID.
                if (importedDispatchId > 0)
                {
                    sqlCommand.CommandText = "DELETE FROM tblDispatchDetail WHERE DispatchListId = " + importedDispatchId.ToString();
                    sqlCommand.ExecuteNonQuery();
                    sqlCommand.CommandText = "DELETE FROM tblDispatchList WHERE ID = " + importedDispatchId.ToString();
                    sqlCommand.ExecuteNonQuery();
                }
                ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", 20);
                // The column list, placeholders and parameters are built in step: 17 fixed
                // columns, plus DocumentBeginNo only when ReturnSentWait is 0, giving 18. Because
                // the placeholders are positional "?" markers, parameters must be added in exactly
                // this column order.
                sqlCommand.CommandText = @"INSERT INTO tblDispatchList(UniqueId,CustomerId,DispatchTypeId,DocumentPrefix,DocumentPostfix,WarehouseType,DispatchDetailCount,DispatchNote,ReturnSentWait,Cancel,DispatchDate,TotalCost,TotalVat,NetCost,CurrencyID,Printed,PrintCount";
                if (form.ReturnSentWait == 0)
                {
                    sqlCommand.CommandText += ",DocumentBeginNo";
                }
                sqlCommand.CommandText += ") ";
                sqlCommand.CommandText += "VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?";
                if (form.ReturnSentWait == 0)
                {
                    sqlCommand.CommandText += ",?";
                }
                sqlCommand.CommandText += ");";
                // Each save generates a new GUID, so a re-saved dispatch gets a different UniqueId
                // as well as a different ID.
                sqlCommand.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();
                sqlCommand.Parameters.Add(new SqlCommonParameter("CustomerID", SqlDbType.Int)).Value = form.customer.ID;
                sqlCommand.Parameters.Add(new SqlCommonParameter("DispatchTypeId", SqlDbType.Int)).Value = form.DispatchTypeId;
                sqlCommand.Parameters.Add(new SqlCommonParameter("DocumentPrefix", SqlDbType.NVarChar)).Value = form.dispatchBeginDocumentPrefix;
                sqlCommand.Parameters.Add(new SqlCommonParameter("DocumentPostfix", SqlDbType.NVarChar)).Value = form.dispatchBeginDocumentPostfix;
                // WarehouseType is fixed at 1 and Cancel at -1 for every dispatch header written
                // here.
                sqlCommand.Parameters.Add(new SqlCommonParameter("WarehouseType", SqlDbType.Int)).Value = 1;
                // DispatchDetailCount records how many rows form.dtCart holds at save time.
                sqlCommand.Parameters.Add(new SqlCommonParameter("DispatchDetailCount", SqlDbType.Int)).Value = form.dtCart.Rows.Count;
                sqlCommand.Parameters.Add(new SqlCommonParameter("DispatchNote", SqlDbType.NVarChar)).Value = form.GetNote();
                sqlCommand.Parameters.Add(new SqlCommonParameter("ReturnSentWait", SqlDbType.Int)).Value = form.ReturnSentWait;
                sqlCommand.Parameters.Add(new SqlCommonParameter("Cancel", SqlDbType.Int)).Value = -1;
                sqlCommand.Parameters.Add(new SqlCommonParameter("DispatchDate", SqlDbType.DateTime)).Value = form.GetDispatchDate();
                sqlCommand.Parameters.Add(new SqlCommonParameter("TotalCost", SqlDbType.Money)).Value = form.totalCost;
                sqlCommand.Parameters.Add(new SqlCommonParameter("TotalVaT", SqlDbType.Money)).Value = form.totalVat;
                sqlCommand.Parameters.Add(new SqlCommonParameter("NetCost", SqlDbType.Money)).Value = form.totalNet;
                sqlCommand.Parameters.Add(new SqlCommonParameter("CurrencyID", SqlDbType.Int)).Value = form.currencyID;
                // The boolean printed flag is stored as 1 or 0 in an integer column.
                sqlCommand.Parameters.Add(new SqlCommonParameter("Printed", SqlDbType.Int)).Value = form.printed ? 1 : 0;
                sqlCommand.Parameters.Add(new SqlCommonParameter("PrintCount", SqlDbType.Int)).Value = form.printCount;
                if (form.ReturnSentWait == 0)
                {
                    // The document number is stored as text through docNo.ToString().
                    sqlCommand.Parameters.Add(new SqlCommonParameter("DocumentBeginNo", SqlDbType.NVarChar)).Value = form.docNo.ToString();
                }

                sqlCommand.ExecuteNonQuery();

                ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", 25);

                // The new header's ID is read as the highest ID in tblDispatchList straight after
                // the insert, through the same command and so under any transaction it carries.
                sqlCommand.CommandText = @"SELECT MAX(ID) FROM tblDispatchList";
                object maxResult = sqlCommand.ExecuteScalar();
                // When the scalar is null, no detail rows are written and the method returns
                // whatever DispatchListId the form already held.
                if (maxResult != null)
                {
                    form.DispatchListId = int.Parse(maxResult.ToString());
                    // DoEvents lets the UI thread handle pending messages, such as repainting the
                    // progress form, before the detail loop starts.
                    Application.DoEvents();
                    // The same command is passed on, so detail inserts run under whatever
                    // transaction it carries. The header's 17 or 18 parameters are still attached,
                    // and saveDispatchDetails clears them first.
                    saveDispatchDetails(form, sqlCommand);  
                }
                ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", 95);
                Application.DoEvents();
                return form.DispatchListId;
            }
            catch (Exception exc)
            {
                // Rollback, message and rethrow happen only when the command carries a
                // transaction. Without one, a detail failure, already reported by
                // saveDispatchDetails, is rethrown, and any other error becomes -1.
                if (sqlCommand._base.Transaction != null)
                {
                    sqlCommand._base.Transaction.Rollback();
                    MessageBox.Show(Utils.Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    throw;
                }
                else
                {
                    if (exc is SaveDispatchDetailsException)
                    {
                        throw ;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
            finally
            {
                // Clean up
                if (sqlCommonCommand == null)
                {
                    // Only a command created in this method is disposed; a caller's command stays
                    // usable for later steps.
                    sqlCommand.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts one tblDispatchDetail row per cart row under form.DispatchListId, which must
        /// already hold the new header ID. Any failure shows the error message, rolls back an
        /// attached transaction and surfaces as SaveDispatchDetailsException.
        /// </summary>
        private void saveDispatchDetails(frmDispatch form, SqlCommonCommand sqlCommonCommand)
        {
            DataTable cart = form.getCart();

            string saveOrPost = "İrsaliye";

            string savingOrPosting = "saklanıyor";
            if (form.IsSent())
            {
                savingOrPosting = "kaydediliyor";
            }

            SqlCommonCommand sqlCommand;

            if (sqlCommonCommand == null)
            {
                sqlCommand = sqlConnection.CreateCommand();
            }
            else
            {
                sqlCommand = sqlCommonCommand;
                sqlCommand.Parameters.Clear();
            }
            sqlCommand.CommandType = CommandType.Text;
            try
            {
                for (int i = 0; i < cart.Rows.Count; i++)
                {
                    // Progress runs from 30 toward 90 across the rows: with 4 rows, i = 0 to 3
                    // gives 30, 45, 60 and 75. An empty cart skips the loop, so the division by
                    // Rows.Count never runs.
                    ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", (int)(30d + ((double)i) * 60 / cart.Rows.Count));
                    // The command text is rebuilt on every pass; its 15 placeholders match the 15
                    // parameters added below, in the same order.
                    sqlCommand.CommandText = @"INSERT INTO tblDispatchDetail(DispatchlistId,ProductId,UnitId,SelectedUnit,SelectedUnitName,SelectedUnitX,Quantity,TotalCost,TotalVat,NetCost,ProductPrice,DispatchDetailType,UniqueId,CurrencyId,VatPer) ";
                    sqlCommand.CommandText += "VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)";

                    sqlCommand.Parameters.Add(new SqlCommonParameter("DispatchlistId", SqlDbType.Int)).Value = form.DispatchListId;
                    // A DBNull product ID is passed through as a database null. The other columns
                    // are converted without such a check, so a DBNull there throws and the catch
                    // block takes over.
                    if (cart.Rows[i]["ID"] == DBNull.Value)
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("ProductId", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("ProductId", SqlDbType.Int)).Value = (System.Convert.ToInt32(cart.Rows[i]["ID"].ToString()));
                    }
                    sqlCommand.Parameters.Add(new SqlCommonParameter("UnitId", SqlDbType.Int)).Value = (System.Convert.ToInt32(cart.Rows[i]["UNIT_ID"].ToString()));
                    sqlCommand.Parameters.Add(new SqlCommonParameter("SelectedUnit", SqlDbType.Int)).Value = (System.Convert.ToInt32(cart.Rows[i]["UNIT_INDEX"].ToString()));
                    sqlCommand.Parameters.Add(new SqlCommonParameter("SelectedUnitName", SqlDbType.NVarChar)).Value = cart.Rows[i]["UNIT_NAME"].ToString();
                    // UNITX is stored times 100 as an integer. Convert.ToInt32 rounds to nearest
                    // (ties to even) rather than truncating, so "2.5" becomes 250 and a product of
                    // 12.5 becomes 12.
                    sqlCommand.Parameters.Add(new SqlCommonParameter("SelectedUnitX", SqlDbType.Int)).Value = (System.Convert.ToInt32(100 * System.Convert.ToDouble(cart.Rows[i]["UNITX"].ToString())));
                    // Quantity is parsed from the row's text through ToString, so parsing follows
                    // the current culture; the money columns below are converted straight from the
                    // stored object.
                    sqlCommand.Parameters.Add(new SqlCommonParameter("Quantity", SqlDbType.Money)).Value = (System.Convert.ToDouble(cart.Rows[i]["QUANTITY"].ToString()));
                    sqlCommand.Parameters.Add(new SqlCommonParameter("TotalCost", SqlDbType.Money)).Value = (System.Convert.ToDouble(cart.Rows[i]["COST"]));
                    sqlCommand.Parameters.Add(new SqlCommonParameter("TotalVat", SqlDbType.Money)).Value = (System.Convert.ToDouble(cart.Rows[i]["VAT"]));
                    sqlCommand.Parameters.Add(new SqlCommonParameter("NetCost", SqlDbType.Money)).Value = (System.Convert.ToDouble(cart.Rows[i]["NET_COST"]));
                    sqlCommand.Parameters.Add(new SqlCommonParameter("ProductPrice", SqlDbType.Money)).Value = (System.Convert.ToDouble(cart.Rows[i]["PRICE"]));
                    // TYPE is unboxed with a direct int cast, so the cart table must hold it as an
                    // int and not as another numeric type.
                    sqlCommand.Parameters.Add(new SqlCommonParameter("DispatchDetailType", SqlDbType.Int)).Value = (int)cart.Rows[i]["TYPE"];
                    sqlCommand.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();
                    sqlCommand.Parameters.Add(new SqlCommonParameter("CurrencyId", SqlDbType.Int)).Value = form.currencyID;
                    sqlCommand.Parameters.Add(new SqlCommonParameter("VatPer", SqlDbType.Money)).Value = System.Convert.ToDouble(cart.Rows[i]["VAT_PER"]);
                    sqlCommand.ExecuteNonQuery();
                    // Parameters are cleared after each row so the next row's 15 values start from
                    // an empty list.
                    sqlCommand.Parameters.Clear();
                }
            }
            catch 
            {
                // The message is shown before the rollback. The original exception is replaced by
                // SaveDispatchDetailsException, which saveDispatch uses to tell a detail failure
                // apart from other errors.
                MessageBox.Show(Utils.Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                if (sqlCommand._base.Transaction != null)
                {
                    sqlCommand._base.Transaction.Rollback();
                }
                throw new SaveDispatchDetailsException();
            }
            finally
            {
                // Clean up
                if (sqlCommonCommand == null)
                {
                    sqlCommand.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes an order from child to parent: discount rows, then detail rows, then the header,
        /// all through one new command with no transaction set here.
        /// </summary>
        public void deleteOrder(int orderListID)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandText = "DELETE FROM tblOrderDetailDiscount WHERE OrderListID = " + orderListID.ToString();
            sqlCommand.ExecuteNonQuery();
            sqlCommand.CommandText = "DELETE FROM tblOrderDetails WHERE OrderListID = " + orderListID.ToString();
            sqlCommand.ExecuteNonQuery();
            sqlCommand.CommandText = "DELETE FROM tblOrderList WHERE ID = " + orderListID.ToString();
            sqlCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns the new tblOrderList ID. If the command carries a transaction, an error is
        /// shown, rolled back and rethrown; without one, any failure returns -1. OrderTypeId is
        /// taken from the OrderTypeId argument for ColdSale and from InvoiceTypeId for SalesOrder.
        /// </summary>
        public int saveOrder(src.GUI.frmBackOrder form, OrderType whichordertype, int DamageType, int Whichwarehouse, int OrderTypeId, int InvoiceTypeId, SqlCommonCommand sqlCommonCommand)
        {
            SqlCommonCommand sqlCommand;
            if (sqlCommonCommand == null)
            {
                sqlCommand = sqlConnection.CreateCommand();
            }
            else
            {
                sqlCommand = sqlCommonCommand;
                sqlCommand.Parameters.Clear();
            }
            try
            {
                // Rounded values and totals are computed first so the header parameters below read
                // current figures from the form.
                form.calculateRoundedValues();

                string saveOrPost = Utils.Resource.Get("frmBackOrder.BackOrder");

                string savingOrPosting = "saklanıyor";
                form.Compute();
                if (form.IsSent())
                {
                    savingOrPosting = "kaydediliyor";
                }

                ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", 15);

                sqlCommand.CommandType = CommandType.Text;

                int importedOrderId = form.OrderListId;
                if (importedOrderId > 0)
                {
                    // The stored order's case value is read before the rows are deleted, because
                    // the header it comes from is gone afterwards. It is passed to
                    // updateSalesmanDecrementOrder only when ReturnSentWait is not -1.
                    int storedCase = getStoredOrderCase(importedOrderId, sqlCommand);

                    sqlCommand.CommandText = "DELETE FROM tblOrderDetailDiscount WHERE OrderListID = " + importedOrderId.ToString();
                    sqlCommand.ExecuteNonQuery();
                    sqlCommand.CommandText = "DELETE FROM tblOrderDetails WHERE OrderListID = " + importedOrderId.ToString();
                    sqlCommand.ExecuteNonQuery();
                    sqlCommand.CommandText = "DELETE FROM tblOrderList WHERE ID = " + importedOrderId.ToString();
                    sqlCommand.ExecuteNonQuery();

                    if (form.ReturnSentWait != -1)
                    {
                        updateSalesmanDecrementOrder(storedCase, sqlCommand);
                    }
                }
                ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", 20);

                // The list has 30 columns. BackOrderReasonTypeID gets the selected value of
                // cmbBackOrderType written directly into the SQL text, so VALUES holds 29 "?"
                // markers matched by 29 parameters, or 30 of each when ReturnSentWait is 0 adds
                // DocumentBeginNo.
                sqlCommand.CommandText = @"INSERT INTO tblOrderList(CustomerID, DiscountPer, TotalCost, TotalDiscount, TotalVAT, NetCost, OrderDetailCount, OrderDate, ShipDate, PayTermID, PayTermDiscountPer, OrderType, ReturnSentWait, SelectedCampaignId, OrderState, OrderTypeId, RCostBeforeDiscounts, RVatBeforeDiscounts, RCostAfterOveritemDiscounts, RVatAfterOveritemDiscounts, RCostAfterOverallDiscounts, RVatAfterOverallDiscounts,OrderNote,WarehouseType,UniqueId,BackOrderReasonTypeID,BeginDocumentPrefix,BeginDocumentPostfix,EndDocumentPrefix,EndDocumentPostfix";
                if (form.ReturnSentWait == 0)
                {
                    sqlCommand.CommandText += ",DocumentBeginNo";
                }
                sqlCommand.CommandText += ") ";
                // The selected value is cast to int before concatenation, so a SelectedValue that
                // is not a boxed int throws before any insert.
                sqlCommand.CommandText += "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?,?,?,?," + (int)form.cmbBackOrderType.SelectedValue + ", ?,?,?,?";
                if (form.ReturnSentWait == 0)
                {
                    sqlCommand.CommandText += ",?";
                }
                sqlCommand.CommandText += ");";

                sqlCommand.Parameters.Add(new SqlCommonParameter("CustomerID", SqlDbType.Int)).Value = form.customer.ID;
                // Percentages are stored times 100 as integers and amounts times 1,000,000 as
                // longs, both truncated toward zero: a discountPer of 12.5 becomes 1250 and a
                // totalCost of 3.75 becomes 3750000.
                sqlCommand.Parameters.Add(new SqlCommonParameter("DiscountPer", SqlDbType.Int)).Value = (int)(100 * form.discountPer);
                sqlCommand.Parameters.Add(new SqlCommonParameter("TotalCost", SqlDbType.BigInt)).Value = (long)(1000000 * form.totalCost);
                sqlCommand.Parameters.Add(new SqlCommonParameter("TotalDiscount", SqlDbType.BigInt)).Value = (long)(1000000 * (form.totalDiscountOverAlls + form.totalDiscountOverItems));
                sqlCommand.Parameters.Add(new SqlCommonParameter("TotalVAT", SqlDbType.BigInt)).Value = (long)(1000000 * form.totalVat);
                sqlCommand.Parameters.Add(new SqlCommonParameter("NetCost", SqlDbType.BigInt)).Value = (long)(1000000 * form.totalNet);
                sqlCommand.Parameters.Add(new SqlCommonParameter("OrderDetailCount", SqlDbType.Int)).Value = form.dtLoaded.Rows.Count;
                sqlCommand.Parameters.Add(new SqlCommonParameter("OrderDate", SqlDbType.DateTime)).Value = form.GetOrderDate();
                // ShipDate receives the same value as OrderDate.
                sqlCommand.Parameters.Add(new SqlCommonParameter("ShipDate", SqlDbType.DateTime)).Value = form.GetOrderDate();
                sqlCommand.Parameters.Add(new SqlCommonParameter("PayTermID", SqlDbType.Int)).Value = form.GetPaytermId();
                sqlCommand.Parameters.Add(new SqlCommonParameter("PayTermDiscountPer", SqlDbType.Int)).Value = (int)(100 * form.GetPayTermPer());
                // The OrderType column receives the value returned by form.setWarnings().
                sqlCommand.Parameters.Add(new SqlCommonParameter("OrderType", SqlDbType.Int)).Value = form.setWarnings();
                sqlCommand.Parameters.Add(new SqlCommonParameter("ReturnSentWait", SqlDbType.Int)).Value = form.ReturnSentWait;
                sqlCommand.Parameters.Add(new SqlCommonParameter("SelectedCampaignId", SqlDbType.Int)).Value = -1;
                sqlCommand.Parameters.Add(new SqlCommonParameter("OrderState", SqlDbType.Int)).Value = Utils.Settings.OrderState;
                    
                  // For both order types, the DamageType 0 and 1 branches add the same value, so
                  // DamageType does not change what is stored.
                  if (whichordertype == OrderType.ColdSale)
                {
                    if (DamageType == 0)
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("OrderTypeId", SqlDbType.Int)).Value = OrderTypeId;

                    }
                    else if (DamageType == 1)
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("OrderTypeId", SqlDbType.Int)).Value = OrderTypeId;

                    }
                }
                else if (whichordertype == OrderType.SalesOrder)
                {
                    if (DamageType == 0)
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("OrderTypeId", SqlDbType.Int)).Value = InvoiceTypeId;

                    }
                    else if (DamageType == 1)
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("OrderTypeId", SqlDbType.Int)).Value = InvoiceTypeId;

                    }
                }
                sqlCommand.Parameters.Add(new SqlCommonParameter("RCostBeforeDiscounts", SqlDbType.Money)).Value = form.roundedCostBeforeDiscounts;
                sqlCommand.Parameters.Add(new SqlCommonParameter("RVatBeforeDiscounts", SqlDbType.Money)).Value = form.roundedVatBeforeDiscounts;
                sqlCommand.Parameters.Add(new SqlCommonParameter("RCostAfterOveritemDiscounts", SqlDbType.Money)).Value = form.roundedCostAfterOveritemDiscounts;
                sqlCommand.Parameters.Add(new SqlCommonParameter("RVatAfterOveritemDiscounts", SqlDbType.Money)).Value = form.roundedVatAfterOveritemDiscounts;
                sqlCommand.Parameters.Add(new SqlCommonParameter("RCostAfterOverallDiscounts", SqlDbType.Money)).Value = form.roundedCostAfterOverallDiscounts;
                sqlCommand.Parameters.Add(new SqlCommonParameter("RVatAfterOverallDiscounts", SqlDbType.Money)).Value = form.roundedVatAfterOverallDiscounts;
                sqlCommand.Parameters.Add(new SqlCommonParameter("OrderNote", SqlDbType.NVarChar)).Value = form.GetNote();
                sqlCommand.Parameters.Add(new SqlCommonParameter("WarehouseType", SqlDbType.Int)).Value = Whichwarehouse;
                sqlCommand.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();
                // Null document prefixes and postfixes are stored as empty strings.
                sqlCommand.Parameters.Add(new SqlCommonParameter("BeginDocumentPrefix", SqlDbType.NVarChar)).Value = form.BeginDocumentPrefix ?? "";
                sqlCommand.Parameters.Add(new SqlCommonParameter("BeginDocumentPostfix", SqlDbType.NVarChar)).Value = form.BeginDocumentPostfix ?? "";
                sqlCommand.Parameters.Add(new SqlCommonParameter("EndDocumentPrefix", SqlDbType.NVarChar)).Value = form.EndDocumentPrefix ?? "";
                sqlCommand.Parameters.Add(new SqlCommonParameter("EndDocumentPostfix", SqlDbType.NVarChar)).Value = form.EndDocumentPostfix ?? "";
                if (form.ReturnSentWait == 0)
                {
                    // The document number comes from the lbDocNo label's text.
                    sqlCommand.Parameters.Add(new SqlCommonParameter("DocumentBeginNo", SqlDbType.NVarChar)).Value = form.lbDocNo.Text.ToString();
                }

                sqlCommand.ExecuteNonQuery();

                ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", 25);

                // As in saveDispatch, the new ID is the highest ID after the insert. A null result
                // skips saveBackOrderDetails and returns the form's previous OrderListId.
                sqlCommand.CommandText = @"SELECT MAX(ID) FROM tblOrderList";
                object maxResult = sqlCommand.ExecuteScalar();
                if (maxResult != null)
                {
                    form.OrderListId = int.Parse(maxResult.ToString()); 
                    // The command is passed along so detail writes share its transaction; it still
                    // carries the header's parameters at this point.
                    saveBackOrderDetails(form, sqlCommand); 
                }
                ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", 95);

              // The salesman increment runs after the details are written and receives
              // form.totalCount cast to int. Like the decrement, it is skipped when ReturnSentWait
              // is -1, and it is not given the command.
              if (form.ReturnSentWait != -1)
                {
                    updateSalesmanIncrementOrder((int)form.totalCount);
                }
                
              return form.OrderListId;
            }
            catch
            {
                // Unlike saveDispatch, any exception raised while no transaction is attached,
                // including one from saveBackOrderDetails, returns -1 without rethrowing.
                if (sqlCommand._base.Transaction != null)
                {
                    sqlCommand._base.Transaction.Rollback();
                    MessageBox.Show(Utils.Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    throw;
                }
                else
                {
                    return -1;
                }
            }
            finally
            {
                // Clean up
                if (sqlCommonCommand == null)
                {
                    // Only a command created here is disposed; a caller's command is left open for
                    // its transaction.
                    sqlCommand.Dispose();
                }
            }
        }
    }
}
