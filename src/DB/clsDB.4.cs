#region

using System;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using System.Security.Cryptography;
using System.Security;
using System.Runtime.InteropServices;
using bravaNia.SqlCommon;
using bravaNia.GUI;
using bravaNia.Utils;

using Microsoft.WindowsCE.Forms;

using bravaNia; 

#endregion

namespace bravaNia.DB 
{
    public partial class clsDB 
    {

        #region Save functions
		/// <summary>
		/// Saves only the first row of dtOrderList as one tblOrderList header, then its line items.
		/// Returns the new header ID, or -1 on a failure that is neither inside a transaction nor a
		/// SaveOrderDetailsException.
		/// </summary>
		public int saveWebOrder(DataTable dtOrderList, DataTable dtOrderDetails, OrderType whichordertype)
        {
			SqlCommonCommand cmd = sqlConnection.CreateCommand();            
			try
            {
				// Save OrderList
				cmd.CommandType = CommandType.Text;
				DataRow row = dtOrderList.Rows[0];
                // The "?" placeholders are positional, so parameters must be added in exactly the
                // column order listed here. The names given to SqlCommonParameter do not pick the
                // column.
                cmd.CommandText = "INSERT INTO tblOrderList(CustomerID, DiscountPer, TotalCost, TotalDiscount, TotalVAT, NetCost, OrderDetailCount, OrderDate, ShipDate, PayTermID, PayTermDiscountPer, OrderType, ReturnSentWait, SelectedCampaignId, OrderState, OrderTypeId,UniqueId,ShipCompanyId,ShipSubCompanyId,ShipType,GroupCode1,GroupCode2,GroupCode3,GroupCode4,GroupCode5,GroupCode6,GroupCode7,GroupCode8,GroupCode9,GroupCode10";               
                cmd.CommandText += ") ";
                cmd.CommandText += "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?";
                cmd.CommandText += ", ?, ?, ?, ?, ?, ?, ?, ?, ?, ?";
                cmd.CommandText += ");";

				// The row holds the main customer ID, which is mapped to the local customer ID
				// before it is stored.
				cmd.Parameters.Add( new SqlCommonParameter("CustomerID", SqlDbType.Int)).Value = getCustomerIdFromMainId(((int)row["CUSTOMER_ID"]));
				cmd.Parameters.Add( new SqlCommonParameter("DiscountPer", SqlDbType.Int)).Value = row.IsNull("DISCOUNT_PER") ? 0 : ((int)row["DISCOUNT_PER"]);
				// Money goes into BigInt columns scaled by 1,000,000, and the cast truncates. For
				// example, 12.5 is stored as 12500000.
				cmd.Parameters.Add( new SqlCommonParameter("TotalCost", SqlDbType.BigInt)).Value = (long)(1000000*(double)row["TOTAL_COST"]);
				cmd.Parameters.Add( new SqlCommonParameter("TotalDiscount", SqlDbType.BigInt)).Value = (long)(1000000*(double)row["TOTAL_DISCOUNT"]);
				cmd.Parameters.Add( new SqlCommonParameter("TotalVAT", SqlDbType.BigInt)).Value = (long)(1000000*(double)row["TOTAL_VAT"]);
				cmd.Parameters.Add( new SqlCommonParameter("NetCost", SqlDbType.BigInt)).Value = (long)(1000000*(double)row["NET_COST"]);
				cmd.Parameters.Add( new SqlCommonParameter("OrderDetailCount", SqlDbType.Int)).Value = (int)row["ORDER_DETAIL_COUNT"];
				cmd.Parameters.Add( new SqlCommonParameter("OrderDate", SqlDbType.DateTime)).Value = (DateTime)row["ORDER_DATE"];
				cmd.Parameters.Add( new SqlCommonParameter("ShipDate", SqlDbType.DateTime)).Value = (DateTime)row["SHIP_DATE"];
				cmd.Parameters.Add( new SqlCommonParameter("PayTermID", SqlDbType.Int)).Value = (int)row["PAYTERM_ID"];
				cmd.Parameters.Add( new SqlCommonParameter("PayTermDiscountPer", SqlDbType.Int)).Value = Convert.ToInt32(row["PAYTERM_EFFECT_PER"]);
				cmd.Parameters.Add( new SqlCommonParameter("OrderType", SqlDbType.Int)).Value = (int)row["ORDER_TYPE"];
				// Web orders are always stored with ReturnSentWait = 1, whatever the row says.
				cmd.Parameters.Add( new SqlCommonParameter("ReturnSentWait", SqlDbType.Int)).Value = 1;
				cmd.Parameters.Add( new SqlCommonParameter("SelectedCampaignId", SqlDbType.Int)).Value = row.IsNull("SELECTED_CAMPAIGN_ID") ? DBNull.Value : row["SELECTED_CAMPAIGN_ID"];
				cmd.Parameters.Add( new SqlCommonParameter("OrderState", SqlDbType.Int)).Value = bravaNia.Utils.Settings.OrderState;

				// OrderTypeId comes from a lookup by its Turkish name, so Rows[0] requires that
				// row to exist in the local tables.
				if(whichordertype==OrderType.ColdSale)
				{
					DataTable idtable=getDataTable("select ID from tblOrderType WHERE Name='Sipariş'");
					cmd.Parameters.Add( new SqlCommonParameter("OrderTypeId", SqlDbType.Int)).Value= ((object)idtable.Rows[0][0]).ToString();
				}
				else if(whichordertype==OrderType.Hotsale)
				{
					DataTable idtable=getDataTable("select ID from tblInvoiceType WHERE Name='Toptan satış faturası'");
					cmd.Parameters.Add( new SqlCommonParameter("OrderTypeId", SqlDbType.Int)).Value = ((object)idtable.Rows[0][0]).ToString();
				}

				cmd.Parameters.Add( new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = ((object)row["UNIQUE_ID"]).ToString();
				cmd.Parameters.Add( new SqlCommonParameter("ShipCompanyId", SqlDbType.Int)).Value = row.IsNull("SHIP_COMPANY_ID") ? DBNull.Value : row["SHIP_COMPANY_ID"];
				cmd.Parameters.Add( new SqlCommonParameter("ShipSubCompanyId", SqlDbType.Int)).Value = row.IsNull("SHIP_SUB_COMPANY_ID") ? DBNull.Value : row["SHIP_SUB_COMPANY_ID"];
				cmd.Parameters.Add( new SqlCommonParameter("ShipType", SqlDbType.Int)).Value = row.IsNull("SHIP_TYPE_ID") ? DBNull.Value : row["SHIP_TYPE_ID"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode1", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE1") ? DBNull.Value : row["GROUP_CODE1"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode2", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE2") ? DBNull.Value : row["GROUP_CODE2"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode3", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE3") ? DBNull.Value : row["GROUP_CODE3"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode4", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE4") ? DBNull.Value : row["GROUP_CODE4"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode5", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE5") ? DBNull.Value : row["GROUP_CODE5"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode6", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE6") ? DBNull.Value : row["GROUP_CODE6"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode7", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE7") ? DBNull.Value : row["GROUP_CODE7"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode8", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE8") ? DBNull.Value : row["GROUP_CODE8"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode9", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE9") ? DBNull.Value : row["GROUP_CODE9"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode10", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE10") ? DBNull.Value : row["GROUP_CODE10"];

				// The new ID is read back as MAX(ID) on the same command, so it assumes the row
				// just inserted holds the highest ID.
				cmd.ExecuteNonQuery();
                cmd.CommandText = "SELECT MAX(ID) FROM tblOrderList";
                object result = cmd.ExecuteScalar();
                if (result != null)
                {
                    saveWebOrderDetails(Convert.ToInt32(result), cmd, dtOrderDetails);
                }
                return Convert.ToInt32(result);
            }
            catch(Exception ex)
            {
                // Inside a transaction, any failure rolls back everything, warns the user and
                // rethrows. Without a transaction, only detail-save failures propagate, and
                // everything else becomes -1.
                if (cmd._base.Transaction != null)
                {
                    cmd._base.Transaction.Rollback();
                    MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                    throw;
                }
                if (ex is SaveOrderDetailsException)
                    throw;
                else
                    return -1;
            }
            finally
            {
                // This method always creates its own command, so it always disposes it.
                cmd.Dispose();
            }
            
		}

        #endregion
    }

	
}
