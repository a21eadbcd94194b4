using System;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using bravaNia.SqlCommon;
using bravaNia.GUI;
using bravaNia.Utils;
using static bravaNia.Utils.Common;

namespace bravaNia.DB
{
    /// <summary>
    /// The dispatch-note saves of clsDB (moved here from clsDB.4 and clsDB.5): they take
    /// frmDispatch, so they stay out of the build until that form is in.
    /// </summary>
    public partial class clsDB
    {
        /// <summary>
        /// Saves a return dispatch note. Like saveOrder, an edit deletes the old note and inserts a
        /// new one, and the form receives the new DispatchListId.
        /// </summary>
        public int saveBackDispatch(frmDispatch form, SqlCommonCommand sqlCommonCommand)
		{
            SqlCommonCommand cmd;
            if (sqlCommonCommand == null)
                cmd = sqlConnection.CreateCommand();
            else
            {
                cmd = sqlCommonCommand;
                // Clears the caller's positional parameters before this method's own are bound in
                // column order.
                cmd.Parameters.Clear();
            }

            try
            {
                string progressMsgFirst = "İade İrsaiiye";
                string progressMsgSecond = "saklanıyor";

                if (form.IsSent())
                    progressMsgSecond = "kaydediliyor";
                Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 15);
                cmd.CommandType = CommandType.Text;
                int tmpid = form.DispatchListId;

                if (tmpid > 0) // Modify an existing order
                {
                    // Delete OrderDetails
                    cmd.CommandText = "DELETE FROM tblDispatchDetail WHERE DispatchListId = " + tmpid.ToString();
                    cmd.ExecuteNonQuery();

                    // Delete OrderList row
                    cmd.CommandText = "DELETE FROM tblDispatchList WHERE ID = " + tmpid.ToString();
                    cmd.ExecuteNonQuery();
                }

				Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 20);
                cmd.CommandText = "INSERT INTO tblDispatchList(UniqueId,CustomerId,DispatchTypeId,DocumentPrefix,DocumentPostfix,WarehouseType,DispatchDetailCount,DispatchNote,ReturnSentWait,Cancel,DispatchDate,TotalCost,TotalVat,NetCost,CurrencyID,Printed,PrintCount";
                
                // The DocumentBeginNo column, placeholder and parameter are all conditional on
                // ReturnSentWait == 0 and must stay in step.
                if (form.ReturnSentWait == 0) 
                    cmd.CommandText += ",DocumentBeginNo";
                
                cmd.CommandText += ") ";

                // There are 17 positional placeholders, matching the 17 columns before the
                // optional DocumentBeginNo.
                cmd.CommandText += "VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?";

                if (form.ReturnSentWait == 0) 
                    cmd.CommandText += ",?";

                cmd.CommandText += ");";
				cmd.Parameters.Add( new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();
                cmd.Parameters.Add(new SqlCommonParameter("CustomerID", SqlDbType.Int)).Value = form.customer.ID;
				cmd.Parameters.Add( new SqlCommonParameter("DispatchTypeId", SqlDbType.Int)).Value = form.DispatchTypeId;
                cmd.Parameters.Add(new SqlCommonParameter("DocumentPrefix", SqlDbType.NVarChar)).Value = form.dispatchBeginDocumentPrefix;
                cmd.Parameters.Add(new SqlCommonParameter("DocumentPostfix", SqlDbType.NVarChar)).Value = form.dispatchBeginDocumentPostfix;
				cmd.Parameters.Add( new SqlCommonParameter("WarehouseType", SqlDbType.Int)).Value = form.warehouseType;
				cmd.Parameters.Add( new SqlCommonParameter("DispatchDetailCount", SqlDbType.Int)).Value = form.dtCart.Rows.Count;
				cmd.Parameters.Add( new SqlCommonParameter("DispatchNote", SqlDbType.NVarChar)).Value = form.GetNote();
				cmd.Parameters.Add( new SqlCommonParameter("ReturnSentWait", SqlDbType.Int)).Value = form.ReturnSentWait;
                // A new dispatch note is always stored with Cancel = -1.
                cmd.Parameters.Add(new SqlCommonParameter("Cancel", SqlDbType.Int)).Value = -1;
				cmd.Parameters.Add( new SqlCommonParameter("DispatchDate", SqlDbType.DateTime)).Value = form.GetDispatchDate();
				// Unlike orders, dispatch totals are stored as unscaled floats, with no factor of
				// 1,000,000.
				cmd.Parameters.Add( new SqlCommonParameter("TotalCost", SqlDbType.Float)).Value = form.totalCost;
				cmd.Parameters.Add( new SqlCommonParameter("TotalVaT", SqlDbType.Float)).Value = form.totalVat;
				cmd.Parameters.Add( new SqlCommonParameter("NetCost", SqlDbType.Float)).Value = form.totalNet;
                cmd.Parameters.Add(new SqlCommonParameter("CurrencyID", SqlDbType.Int)).Value = form.currencyID;

                cmd.Parameters.Add(new SqlCommonParameter("Printed", SqlDbType.Int)).Value = form.printed ? 1 : 0;
                cmd.Parameters.Add(new SqlCommonParameter("PrintCount", SqlDbType.Int)).Value = form.printCount;

                if (form.ReturnSentWait == 0) 
                    cmd.Parameters.Add( new SqlCommonParameter("DocumentBeginNo", SqlDbType.NVarChar)).Value = ((object)form.docNo).ToString();

                cmd.ExecuteNonQuery();
                Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 25);

                // The new ID is read back as MAX(ID) and must be set on the form before
                // saveDispatchDetails runs.
                cmd.CommandText = "SELECT MAX(ID) FROM tblDispatchList";
                object result = cmd.ExecuteScalar();

                if (result != null)
                {
                    form.DispatchListId = Int32.Parse(result.ToString());
                    Application.DoEvents();
                    saveDispatchDetails(form, cmd);
                }
                Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 95);
                Application.DoEvents();

                return form.DispatchListId;
            }
            catch (Exception ex)
            {
                // Inside a transaction, the note rolls back, warns the user and rethrows.
                // Otherwise only SaveDispatchDetailsException propagates, and other errors return
                // -1.
                if (cmd._base.Transaction != null)
                {
                    cmd._base.Transaction.Rollback();
                    MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                    throw;
                }
                if (ex is SaveDispatchDetailsException)
                    throw;
                else
                    return -1;
            }
            finally
            {
                if (sqlCommonCommand == null)
                    cmd.Dispose();
            }
		}

        /// <summary>
        /// Saves the delivery note header and its cart lines. It returns the new header ID, or -1
        /// when a header step fails and there is no transaction. A command passed in stays owned by
        /// the caller and is only cleared. A command created here is disposed here.
        /// </summary>
        public int saveDispatch(frmDispatch form, SqlCommonCommand sqlCommonCommand)
        {
            SqlCommonCommand sqlCommand;
            if (sqlCommonCommand == null)
            {
                sqlCommand = sqlConnection.CreateCommand();
            }
            else
            {
                sqlCommand = sqlCommonCommand;
                // A command passed in may still hold parameters from an earlier statement. These
                // would shift the positional markers.
                sqlCommand.Parameters.Clear();
            }
            try
            {
                string saveOrPost = "İrsaliye";

                string savingOrPosting = "saklanıyor";
                // The progress caption changes depending on whether the note has been sent.
                if (form.IsSent())
                {
                    savingOrPosting = "kaydediliyor";
                }

                ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", 15);
                sqlCommand.CommandType = CommandType.Text;
                int importedDispatchId = form.DispatchListId;
                // An ID above 0 means this delivery note was saved before. Its details are deleted
                // before its header, and a new header is then inserted, so a save always replaces
                // the earlier copy rather than updating it.
                if (importedDispatchId > 0)
                {
                    sqlCommand.CommandText = "DELETE FROM tblDispatchDetail WHERE DispatchListId = " + importedDispatchId.ToString();
                    sqlCommand.ExecuteNonQuery();
                    sqlCommand.CommandText = "DELETE FROM tblDispatchList WHERE ID = " + importedDispatchId.ToString();
                    sqlCommand.ExecuteNonQuery();
                }
                ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", 20);
                // The column list and the "?" markers are filled by position, so the order of the
                // parameters added below must match it exactly. DocumentBeginNo is added to both
                // lists only when ReturnSentWait is 0.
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
                sqlCommand.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();
                sqlCommand.Parameters.Add(new SqlCommonParameter("CustomerID", SqlDbType.Int)).Value = form.customer.ID;
                sqlCommand.Parameters.Add(new SqlCommonParameter("DispatchTypeId", SqlDbType.Int)).Value = form.DispatchTypeId;
                sqlCommand.Parameters.Add(new SqlCommonParameter("DocumentPrefix", SqlDbType.NVarChar)).Value = form.dispatchBeginDocumentPrefix;
                sqlCommand.Parameters.Add(new SqlCommonParameter("DocumentPostfix", SqlDbType.NVarChar)).Value = form.dispatchBeginDocumentPostfix;
                sqlCommand.Parameters.Add(new SqlCommonParameter("WarehouseType", SqlDbType.Int)).Value = 1;
                // The detail count is taken from the cart rows at save time.
                sqlCommand.Parameters.Add(new SqlCommonParameter("DispatchDetailCount", SqlDbType.Int)).Value = form.dtCart.Rows.Count;
                sqlCommand.Parameters.Add(new SqlCommonParameter("DispatchNote", SqlDbType.NVarChar)).Value = form.GetNote();
                sqlCommand.Parameters.Add(new SqlCommonParameter("ReturnSentWait", SqlDbType.Int)).Value = form.ReturnSentWait;
                // New headers always start with Cancel set to -1.
                sqlCommand.Parameters.Add(new SqlCommonParameter("Cancel", SqlDbType.Int)).Value = -1;
                sqlCommand.Parameters.Add(new SqlCommonParameter("DispatchDate", SqlDbType.DateTime)).Value = form.GetDispatchDate();
                sqlCommand.Parameters.Add(new SqlCommonParameter("TotalCost", SqlDbType.Money)).Value = form.totalCost;
                sqlCommand.Parameters.Add(new SqlCommonParameter("TotalVaT", SqlDbType.Money)).Value = form.totalVat;
                sqlCommand.Parameters.Add(new SqlCommonParameter("NetCost", SqlDbType.Money)).Value = form.totalNet;
                sqlCommand.Parameters.Add(new SqlCommonParameter("CurrencyID", SqlDbType.Int)).Value = form.currencyID;
                sqlCommand.Parameters.Add(new SqlCommonParameter("Printed", SqlDbType.Int)).Value = form.printed ? 1 : 0;
                sqlCommand.Parameters.Add(new SqlCommonParameter("PrintCount", SqlDbType.Int)).Value = form.printCount;
                if (form.ReturnSentWait == 0)
                {
                    sqlCommand.Parameters.Add(new SqlCommonParameter("DocumentBeginNo", SqlDbType.NVarChar)).Value = form.docNo.ToString();
                }

                sqlCommand.ExecuteNonQuery();

                ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", 25);

                // The new header's ID is taken as the highest ID in tblDispatchList. This must run
                // straight after the insert, before another header is written, because the detail
                // rows are linked to this ID.
                sqlCommand.CommandText = @"SELECT MAX(ID) FROM tblDispatchList";
                object maxResult = sqlCommand.ExecuteScalar();
                if (maxResult != null)
                {
                    form.DispatchListId = int.Parse(maxResult.ToString());
                    // Lets the progress form repaint before the longer detail loop starts.
                    Application.DoEvents();
                    saveDispatchDetails(form, sqlCommand);  
                }
                ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", 95);
                Application.DoEvents();
                return form.DispatchListId;
            }
            catch (Exception exc)
            {
                // With a transaction in progress, every step since it began is undone and the
                // exception is passed on to the caller.
                if (sqlCommand._base.Transaction != null)
                {
                    sqlCommand._base.Transaction.Rollback();
                    MessageBox.Show(Utils.Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    throw;
                }
                else
                {
                    // Without a transaction, a failure while saving details is passed on to the
                    // caller, but a failure in the header steps returns -1.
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
                    sqlCommand.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts one tblDispatchDetail row for each cart row, under form.DispatchListId. This
        /// must be set before the call.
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
                    // Detail rows fill the progress bar from 30 to 90. For example, with 4 rows it
                    // shows 30, 45, 60 and 75. An empty cart skips the loop, so the division is
                    // never reached.
                    ProgressForm.SetValues(saveOrPost + " " + savingOrPosting, "...", (int)(30d + ((double)i) * 60 / cart.Rows.Count));
                    sqlCommand.CommandText = @"INSERT INTO tblDispatchDetail(DispatchlistId,ProductId,UnitId,SelectedUnit,SelectedUnitName,SelectedUnitX,Quantity,TotalCost,TotalVat,NetCost,ProductPrice,DispatchDetailType,UniqueId,CurrencyId,VatPer) ";
                    sqlCommand.CommandText += "VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)";

                    sqlCommand.Parameters.Add(new SqlCommonParameter("DispatchlistId", SqlDbType.Int)).Value = form.DispatchListId;
                    // A row without a product ID is saved with a database null instead of failing
                    // the integer conversion.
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
                    // The unit multiplier is stored times 100 as an integer, so 2.5 becomes 250.
                    sqlCommand.Parameters.Add(new SqlCommonParameter("SelectedUnitX", SqlDbType.Int)).Value = (System.Convert.ToInt32(100 * System.Convert.ToDouble(cart.Rows[i]["UNITX"].ToString())));
                    sqlCommand.Parameters.Add(new SqlCommonParameter("Quantity", SqlDbType.Money)).Value = (System.Convert.ToDouble(cart.Rows[i]["QUANTITY"].ToString()));
                    sqlCommand.Parameters.Add(new SqlCommonParameter("TotalCost", SqlDbType.Money)).Value = (System.Convert.ToDouble(cart.Rows[i]["COST"]));
                    sqlCommand.Parameters.Add(new SqlCommonParameter("TotalVat", SqlDbType.Money)).Value = (System.Convert.ToDouble(cart.Rows[i]["VAT"]));
                    sqlCommand.Parameters.Add(new SqlCommonParameter("NetCost", SqlDbType.Money)).Value = (System.Convert.ToDouble(cart.Rows[i]["NET_COST"]));
                    sqlCommand.Parameters.Add(new SqlCommonParameter("ProductPrice", SqlDbType.Money)).Value = (System.Convert.ToDouble(cart.Rows[i]["PRICE"]));
                    sqlCommand.Parameters.Add(new SqlCommonParameter("DispatchDetailType", SqlDbType.Int)).Value = (int)cart.Rows[i]["TYPE"];
                    sqlCommand.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();
                    sqlCommand.Parameters.Add(new SqlCommonParameter("CurrencyId", SqlDbType.Int)).Value = form.currencyID;
                    sqlCommand.Parameters.Add(new SqlCommonParameter("VatPer", SqlDbType.Money)).Value = System.Convert.ToDouble(cart.Rows[i]["VAT_PER"]);
                    sqlCommand.ExecuteNonQuery();
                    // The same command is reused for every row, so the parameters must be cleared
                    // before the next row adds its own.
                    sqlCommand.Parameters.Clear();
                }
            }
            catch 
            {
                MessageBox.Show(Utils.Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                sqlCommand._base.Transaction.Rollback();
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
    }
}
