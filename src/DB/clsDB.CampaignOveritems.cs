/*
 * Reads campaign rule rows (per item, overall, conflict, related campaigns) and in-store heading
 * IDs from the database, and keeps lists of chosen rule IDs in the tmpSelectedCampaignOveritems,
 * tmpSelectedCampaignOveralls and tmpSelectedCampaignPromotions tables, which getConflictTable
 * later matches against. The customer and overall queries only see campaigns whose IDs are already
 * in tmpSelectedCampaigns. getCampaignOveritemTable(customer) loads the item rules that fit the
 * customer once, and getCampaignOveritemRows then narrows that in-memory table for each product
 * line. Membership rules are stored as pipe-delimited text and matched with LIKE, and a NULL rule
 * column means no restriction. Every method works through the shared sqlConnection.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using bravaNia.SqlCommon;
using bravaNia.DTO;
namespace bravaNia.DB
{
	public partial class clsDB
	{
		// field
		
        public DataTable getCampaignOveritemTable(clsCustomer customer)
        {
            // Loads the tblCampaignOveritem rows that fit the customer, the current date and the
            // campaigns in tmpSelectedCampaigns. Product and amount rules are not checked here, so
            // getCampaignOveritemRows can filter this one table per product in memory. An empty
            // tmpSelectedCampaigns makes the IN subquery match nothing, and the table comes back
            // empty.
            StringBuilder queryBuilder = new StringBuilder(500);
            queryBuilder.Append("SELECT * ");
            queryBuilder.Append("FROM tblCampaignOveritem ");
            queryBuilder.Append("WHERE  ");
            // Only rows whose Passive equals -1 are read; every SELECT in this class applies the
            // same test to the tables it reads.
            queryBuilder.Append("(Passive = -1) ");
            queryBuilder.Append("AND (CampaignId IN (SELECT ID FROM tmpSelectedCampaigns)) ");
            // Both date bounds are inclusive and are compared with the database server's clock
            // through GETDATE(), not the client's.
            queryBuilder.Append("AND (BeginDate IS NULL OR BeginDate <= GETDATE()) ");
            queryBuilder.Append("AND (EndDate IS NULL OR EndDate >= GETDATE()) ");
            // Lists such as RegionIn are pipe-delimited text, and the id is wrapped in pipes so it
            // only matches a whole entry. With RegionIn '|3|15|', RegionID 15 matches '%|15|%',
            // but RegionID 5 does not, because '%|5|%' needs a pipe right before the 5. The In
            // columns admit listed ids and the Out columns reject them.
            queryBuilder.Append("AND (RegionIn IS NULL OR RegionIn LIKE '%|" + customer.ShipAddress.RegionID + "|%') ");
            queryBuilder.Append("AND (RegionOut IS NULL OR RegionOut NOT LIKE '%|" + customer.ShipAddress.RegionID + "|%') ");
            queryBuilder.Append("AND (CityIn IS NULL OR CityIn LIKE '%|" + customer.ShipAddress.CityID + "|%') ");
            queryBuilder.Append("AND (CityOut IS NULL OR CityOut NOT LIKE '%|" + customer.ShipAddress.CityID + "|%') ");
            // Group inclusion is an OR over all of the customer's groups, so one listed group is
            // enough. When GroupIDs is null or empty, only rows with CustomerGroupIn NULL survive.
            queryBuilder.Append("AND (CustomerGroupIn IS NULL");
            if (customer.GroupIDs != null)
                    foreach (int grupid in customer.GroupIDs)
                    {
                        queryBuilder.Append(" OR CustomerGroupIn LIKE '%|" + grupid + "|%' ");
                    }
            queryBuilder.Append(") ");
            // Group exclusion starts from 1=1 and ANDs one NOT LIKE per group, so any listed group
            // rejects the row. With no groups, the inner term stays true and nothing is excluded.
            queryBuilder.Append("AND (CustomerGroupOut IS NULL OR (1=1");
            if (customer.GroupIDs != null)
                foreach (int grupid in customer.GroupIDs)
                {
                    queryBuilder.Append(" AND CustomerGroupOut NOT LIKE '%|" + grupid + "|%' ");
                }
            queryBuilder.Append("))");
            queryBuilder.Append("AND (CustomerIn IS NULL OR CustomerIn LIKE '%|" + customer.MainID + "|%') ");
            queryBuilder.Append("AND (CustomerOut IS NULL OR CustomerOut NOT LIKE '%|" + customer.MainID + "|%') ");
            // When ParentCustomerID is above zero, the parent lists are tested with it. Otherwise
            // the customer's own MainID is used, so a customer without a parent is matched as its
            // own parent.
            if (customer.ParentCustomerID > 0)
            {
                queryBuilder.Append("AND (ParentCustomerIn IS NULL OR ParentCustomerIn LIKE '%|" + customer.ParentCustomerID + "|%') ");
                queryBuilder.Append("AND (ParentCustomerOut IS NULL OR ParentCustomerOut NOT LIKE '%|" + customer.ParentCustomerID + "|%') ");
            }
            else
            {
                queryBuilder.Append("AND (ParentCustomerIn IS NULL OR ParentCustomerIn LIKE '%|" + customer.MainID + "|%') ");
                queryBuilder.Append("AND (ParentCustomerOut IS NULL OR ParentCustomerOut NOT LIKE '%|" + customer.MainID + "|%') ");
            }
            // The three code filters take the customer's codes through ? markers instead of inline
            // text, and a pattern of exactly '%' is accepted without evaluating LIKE. These are
            // the query's only three markers, and they are filled by the three parameters added
            // below, in the same order.
            queryBuilder.Append("AND (CustomerExtCodePattern IS NULL OR CustomerExtCodePattern = '%' OR ? LIKE CustomerExtCodePattern) ");
            queryBuilder.Append("AND (CustomerSpecodePattern IS NULL OR CustomerSpecodePattern = '%' OR ? LIKE CustomerSpecodePattern) ");
            queryBuilder.Append("AND (CustomerCyphcodePattern IS NULL OR CustomerCyphcodePattern = '%' OR ? LIKE CustomerCyphcodePattern) ");
            // Only group codes above zero add an OR term. If all ten are zero or less, only rows
            // whose CustomerGroupCodeDetailIn is NULL pass. Example: GroupCode2 = 7 with the rest
            // 0 adds one term for '%|7|%'.
            queryBuilder.Append("AND (CustomerGroupCodeDetailIn IS NULL");    
            if (customer.GroupCode1 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode1 + "|%'  ");
            if (customer.GroupCode2 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode2 + "|%'  ");
            if (customer.GroupCode3 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode3 + "|%'  ");
            if (customer.GroupCode4 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode4 + "|%'  ");
            if (customer.GroupCode5 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode5 + "|%'  ");
            if (customer.GroupCode6 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode6 + "|%'  ");
            if (customer.GroupCode7 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode7 + "|%'  ");
            if (customer.GroupCode8 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode8 + "|%'  ");
            if (customer.GroupCode9 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode9 + "|%'  ");
            if (customer.GroupCode10 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode10 + "|%'  ");
            queryBuilder.Append(")");

            queryBuilder.Append(";");

            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(queryBuilder.ToString(), sqlConnection);

            // Null codes are sent as empty strings. A row with pattern 'A%' then rejects the
            // customer, while a NULL or '%' pattern accepts it. The order ExtCode, SpeCode,
            // CyphCode follows the order of the ? markers above.
            adapter.AddParameter(new SqlCommonParameter("p1", SqlDbType.NVarChar)).Value = customer.ExtCode != null ? customer.ExtCode : "";
            adapter.AddParameter(new SqlCommonParameter("p2", SqlDbType.NVarChar)).Value = customer.SpeCode != null ? customer.SpeCode : "";
            adapter.AddParameter(new SqlCommonParameter("p3", SqlDbType.NVarChar)).Value = customer.CyphCode != null ? customer.CyphCode : "";
      
            DataSet dataSet = new DataSet();

            adapter.Fill(dataSet, "tblCampaignOveritem");

            DataTable dtCampaignOveritems = dataSet.Tables["tblCampaignOveritem"];

            // ID is made the primary key so callers can locate rows of the returned table with
            // Rows.Find.
            dtCampaignOveritems.PrimaryKey = new DataColumn[] { dtCampaignOveritems.Columns["ID"] };

            return dtCampaignOveritems;
        }

        public DataTable getCampaignOveritemRows(DataTable dtOveritems, clsProduct product, double cost, double quantity, DataTable dtProducts)
        {
            // Filters an already loaded item-rule table for one product line through
            // DefaultView.RowFilter, applying the product, brand, code and amount rules the SQL
            // load left out. Numbers are written into the filter text, where DataView expressions
            // need '.' as the decimal point. Under a culture with comma decimals, 12.5 prints as
            // "12,5" and becomes "12.5" here.
            string sCost = cost.ToString().Replace(',', '.');
            string sQuantity = quantity.ToString().Replace(',', '.');

            // dtProducts needs a primary key and a row for product.ID. Otherwise Find returns null
            // and indexing productRow below throws.
            DataRow productRow = dtProducts.Rows.Find(product.ID);
            int brand = 0;
            int brandGroup = 0;
            // A NULL brand or brand group leaves the value at 0, so such a product is tested as
            // brand 0. It then passes a non-NULL BrandIn only if that list holds |0|.
            if (NotNull(productRow["BRAND_ID"]))
                brand = (int)productRow["BRAND_ID"];
            if (NotNull(productRow["BRAND_GROUP_ID"]))
                brandGroup = (int)productRow["BRAND_GROUP_ID"];

            StringBuilder queryBuilder = new StringBuilder(500);
            // The 1 = 1 seed lets every later condition begin with AND.
            queryBuilder.Append("1 = 1 ");
            queryBuilder.Append("AND (ProductIn IS NULL OR ProductIn LIKE '%|" + product.ID + "|%') ");
            queryBuilder.Append("AND (ProductOut IS NULL OR ProductOut NOT LIKE '%|" + product.ID + "|%') ");
            queryBuilder.Append("AND (ProductGroupIn IS NULL OR ProductGroupIn LIKE '%|" + product.GroupID + "|%') ");
            queryBuilder.Append("AND (ProductGroupOut IS NULL OR ProductGroupOut NOT LIKE '%|" + product.GroupID + "|%') ");

            // Product codes go in as quoted literals with each apostrophe doubled so the literal
            // stays well-formed, and a null code becomes ''. Unlike the customer code filters
            // there is no '%' shortcut, though '' LIKE '%' is still true.
            queryBuilder.Append("AND (ExtCodePattern IS NULL OR '" + (product.ExtCode ?? "").Replace("'", "''") + "' LIKE ExtCodePattern) ");
            queryBuilder.Append("AND (SpecodePattern IS NULL OR '" + (product.SpeCode ?? "").Replace("'", "''") + "' LIKE SpecodePattern) ");
            queryBuilder.Append("AND (CyphcodePattern IS NULL OR '" + (product.CyphCode ?? "").Replace("'", "''") + "' LIKE CyphcodePattern) ");

            queryBuilder.Append("AND (BrandIn IS NULL OR BrandIn LIKE '%|" + brand + "|%') ");
            queryBuilder.Append("AND (BrandOut IS NULL OR BrandOut NOT LIKE '%|" + brand + "|%') ");
            queryBuilder.Append("AND (BrandGroupIn IS NULL OR BrandGroupIn LIKE '%|" + brandGroup + "|%') ");
            queryBuilder.Append("AND (BrandGroupOut IS NULL OR BrandGroupOut NOT LIKE '%|" + brandGroup + "|%') ");

            // Cost and quantity ranges are half-open. With MinCost 100 and MaxCost 200, a cost of
            // 100 passes and 200 does not. A NULL bound leaves that side open.
            queryBuilder.Append("AND (MinCost IS NULL OR " + sCost + " >= MinCost) ");
            queryBuilder.Append("AND (MaxCost IS NULL OR " + sCost + " <  MaxCost) ");
            queryBuilder.Append("AND (MinQuantity IS NULL OR " + sQuantity + " >= MinQuantity) ");
            queryBuilder.Append("AND (MaxQuantity IS NULL OR " + sQuantity + " <  MaxQuantity) ");

            queryBuilder.Append("AND (ProductGroupCodeDetailIn IS NULL");
            if (product.GroupCode1 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode1 + "|%'  ");
            if (product.GroupCode2 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode2 + "|%'  ");
            if (product.GroupCode3 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode3 + "|%'  ");
            if (product.GroupCode4 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode4 + "|%'  ");
            if (product.GroupCode5 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode5 + "|%'  ");
            if (product.GroupCode6 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode6 + "|%'  ");
            if (product.GroupCode7 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode7 + "|%'  ");
            if (product.GroupCode8 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode8 + "|%'  ");
            if (product.GroupCode9 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode9 + "|%'  ");
            if (product.GroupCode10 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode10 + "|%'  ");
            queryBuilder.Append(")");

            // Setting RowFilter changes the DefaultView shared by everyone holding dtOveritems,
            // and this product's filter stays on it after the call. ToTable copies only the
            // matching rows into a new table, while dtOveritems itself keeps all its rows.
            dtOveritems.DefaultView.RowFilter = queryBuilder.ToString();

            return dtOveritems.DefaultView.ToTable();
        }

        public DataTable getCampaignOveritemTable(clsProduct product, double cost, double quantity)
        {
            // Reads item rules straight from the database for one product line. It checks
            // campaign, dates, product, product group, group codes and amount, but no customer
            // rules. Only ID, DiscountPer and DiscountValue are returned, and no primary key is
            // set.
            StringBuilder queryBuilder = new StringBuilder(500);
            queryBuilder.Append("SELECT ID, DiscountPer, DiscountValue ");
            queryBuilder.Append("FROM tblCampaignOveritem ");
            queryBuilder.Append("WHERE  ");
            queryBuilder.Append("(Passive = -1) ");
            queryBuilder.Append("AND (CampaignId IN (SELECT ID FROM tmpSelectedCampaigns)) ");
            queryBuilder.Append("AND (BeginDate IS NULL OR BeginDate <= GETDATE()) ");
            queryBuilder.Append("AND (EndDate IS NULL OR EndDate >= GETDATE()) ");
            queryBuilder.Append("AND (ProductIn IS NULL OR ProductIn LIKE '%|" + product.ID + "|%') ");
            queryBuilder.Append("AND (ProductOut IS NULL OR ProductOut NOT LIKE '%|" + product.ID + "|%') ");
            queryBuilder.Append("AND (ProductGroupIn IS NULL OR ProductGroupIn LIKE '%|" + product.GroupID + "|%') ");
            queryBuilder.Append("AND (ProductGroupOut IS NULL OR ProductGroupOut NOT LIKE '%|" + product.GroupID + "|%') ");
            // These four ? markers are filled by the parameters added below in the same order:
            // cost for the two cost bounds, then quantity for the two quantity bounds.
            queryBuilder.Append("AND (MinCost IS NULL OR ? >= MinCost) ");
            queryBuilder.Append("AND (MaxCost IS NULL OR ? <  MaxCost) ");
            queryBuilder.Append("AND (MinQuantity IS NULL OR ? >= MinQuantity) ");
            queryBuilder.Append("AND (MaxQuantity IS NULL OR ? <  MaxQuantity) ");
            queryBuilder.Append("AND (ProductGroupCodeDetailIn IS NULL"); 
            if (product.GroupCode1 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode1 + "|%'  ");
            if (product.GroupCode2 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode2 + "|%'  ");
            if (product.GroupCode3 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode3 + "|%'  ");
            if (product.GroupCode4 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode4 + "|%'  ");
            if (product.GroupCode5 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode5 + "|%'  ");
            if (product.GroupCode6 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode6 + "|%'  ");
            if (product.GroupCode7 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode7 + "|%'  ");
            if (product.GroupCode8 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode8 + "|%'  ");
            if (product.GroupCode9 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode9 + "|%'  ");
            if (product.GroupCode10 > 0)
                queryBuilder.Append(" OR ProductGroupCodeDetailIn LIKE '%|" + product.GroupCode10 + "|%'  ");
            queryBuilder.Append(")");

            queryBuilder.Append(";");

            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(queryBuilder.ToString(), sqlConnection);

            adapter.AddParameter(new SqlCommonParameter("p1", SqlDbType.Float)).Value = cost;
            adapter.AddParameter(new SqlCommonParameter("p2", SqlDbType.Float)).Value = cost;
            adapter.AddParameter(new SqlCommonParameter("p3", SqlDbType.Float)).Value = quantity;
            adapter.AddParameter(new SqlCommonParameter("p4", SqlDbType.Float)).Value = quantity;

            DataSet dataSet = new DataSet();

            adapter.Fill(dataSet, "tblCampaignOveritem");

            DataTable dtCampaignOveritems = dataSet.Tables["tblCampaignOveritem"];

            return dtCampaignOveritems;
        }

        public void resetSelectedCampaignOveritemsTable()
        {
            // Empties tmpSelectedCampaignOveritems. setSelectedCampaignOveritemsTable only
            // inserts, so this clear is what keeps a new selection from mixing with the previous
            // one.
            SqlCommonCommand command = this.sqlConnection.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = "DELETE FROM tmpSelectedCampaignOveritems;";
            command.ExecuteNonQuery();
            command.Dispose();
        }

        public void updateOverItemLeftApply(int maxApply, int overItemID)
        {
            SqlCommonCommand command = this.sqlConnection.CreateCommand();
            command.CommandType = CommandType.Text;
            // Writes maxApply as the new LeftApply of the item rule with that ID. Both ints are
            // placed directly in the statement text.
            command.CommandText = "UPDATE tblCampaignOveritem SET LeftApply = " + maxApply + " WHERE ID = " + overItemID + ";";
            command.ExecuteNonQuery();
            command.Dispose();
        }

        public void updateOverAllLeftApply(int maxApply, int overAllID)
        {
            SqlCommonCommand command = this.sqlConnection.CreateCommand();
            command.CommandType = CommandType.Text;
            // Same LeftApply update as for item rules, applied to one row of tblCampaignOverall.
            command.CommandText = "UPDATE tblCampaignOverall SET LeftApply = " + maxApply + " WHERE ID = " + overAllID + ";";
            command.ExecuteNonQuery();
            command.Dispose();
        }

        public void updatePromotionLeftApply(int maxApply, int promotionID)
        {
            SqlCommonCommand command = this.sqlConnection.CreateCommand();
            command.CommandType = CommandType.Text;
            // Same LeftApply update, applied to one row of tblCampaignPromotion.
            command.CommandText = "UPDATE tblCampaignPromotion SET LeftApply = " + maxApply + " WHERE ID = " + promotionID + ";";
            command.ExecuteNonQuery();
            command.Dispose();
        }

        public void setSelectedCampaignOveritemsTable(DataTable campaignOveritems)
        {
            // Inserts one row per ID of campaignOveritems into tmpSelectedCampaignOveritems,
            // reusing one command whose text is replaced on each pass, so there is one round trip
            // per row. Unlike the promotion and overall setters, existing rows are not deleted
            // first, so two calls without resetSelectedCampaignOveritemsTable leave repeated IDs.
            // An empty table inserts nothing.
            SqlCommonCommand command = this.sqlConnection.CreateCommand();
            command.CommandType = CommandType.Text;

            foreach (DataRow row in campaignOveritems.Rows)
            {
                string sql = "INSERT INTO tmpSelectedCampaignOveritems(" +
                    "ID" +
                    ") VALUES (" +
                    row["ID"].ToString() +
                    ");";
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
            command.Dispose();
        }

        public DataTable getCampaignOverallTable(clsCustomer customer, double cost, double quantity, int totalKind)
        {
            // Reads overall rules from tblCampaignOverall for the customer, date, selected
            // campaigns and the totals passed in. It combines the customer tests of the customer
            // item query with the amount tests of the product item query. A MinType test against
            // totalKind is added on top.
            StringBuilder queryBuilder = new StringBuilder(500);
            queryBuilder.Append("SELECT ID, DiscountPer, DiscountValue, MaxApply, LeftApply, MinType, CampaignRuleID ");
            queryBuilder.Append("FROM tblCampaignOverall ");
            queryBuilder.Append("WHERE  ");
            queryBuilder.Append("(Passive = -1) ");
            queryBuilder.Append("AND (CampaignId IN (SELECT ID FROM tmpSelectedCampaigns)) ");
            queryBuilder.Append("AND (BeginDate IS NULL OR BeginDate <= GETDATE()) ");
            queryBuilder.Append("AND (EndDate IS NULL OR EndDate >= GETDATE()) ");
            // A row passes when totalKind is at least MinType. For example, totalKind 3 passes
            // MinType 2 and fails MinType 4.
            queryBuilder.Append("AND (MinType IS NULL OR ? >= MinType) ");
            queryBuilder.Append("AND (MinCost IS NULL OR ? >= MinCost) ");
            queryBuilder.Append("AND (MaxCost IS NULL OR ? <  MaxCost) ");
            queryBuilder.Append("AND (MinQuantity IS NULL OR ? >= MinQuantity) ");
            queryBuilder.Append("AND (MaxQuantity IS NULL OR ? <  MaxQuantity) ");

            queryBuilder.Append("AND (RegionIn IS NULL OR RegionIn LIKE '%|" + customer.ShipAddress.RegionID + "|%') ");
            queryBuilder.Append("AND (RegionOut IS NULL OR RegionOut NOT LIKE '%|" + customer.ShipAddress.RegionID + "|%') ");
            queryBuilder.Append("AND (CityIn IS NULL OR CityIn LIKE '%|" + customer.ShipAddress.CityID + "|%') ");
            queryBuilder.Append("AND (CityOut IS NULL OR CityOut NOT LIKE '%|" + customer.ShipAddress.CityID + "|%') ");
            queryBuilder.Append("AND (CustomerGroupIn IS NULL");
            if (customer.GroupIDs != null)
                foreach (int grupid in customer.GroupIDs)
                {
                    queryBuilder.Append(" OR CustomerGroupIn LIKE '%|" + grupid + "|%' ");
                }
            queryBuilder.Append(") ");
            queryBuilder.Append("AND (CustomerGroupOut IS NULL OR (1=1");
            if (customer.GroupIDs != null)
                foreach (int grupid in customer.GroupIDs)
                {
                    queryBuilder.Append(" AND CustomerGroupOut NOT LIKE '%|" + grupid + "|%' ");
                }
            queryBuilder.Append("))");
            queryBuilder.Append("AND (CustomerIn IS NULL OR CustomerIn LIKE '%|" + customer.MainID + "|%') ");
            queryBuilder.Append("AND (CustomerOut IS NULL OR CustomerOut NOT LIKE '%|" + customer.MainID + "|%') ");
            if (customer.ParentCustomerID > 0)
            {
                queryBuilder.Append("AND (ParentCustomerIn IS NULL OR ParentCustomerIn LIKE '%|" + customer.ParentCustomerID + "|%') ");
                queryBuilder.Append("AND (ParentCustomerOut IS NULL OR ParentCustomerOut NOT LIKE '%|" + customer.ParentCustomerID + "|%') ");
            }
            else
            {
                queryBuilder.Append("AND (ParentCustomerIn IS NULL OR ParentCustomerIn LIKE '%|" + customer.MainID + "|%') ");
                queryBuilder.Append("AND (ParentCustomerOut IS NULL OR ParentCustomerOut NOT LIKE '%|" + customer.MainID + "|%') ");
            }
            queryBuilder.Append("AND (CustomerExtCodePattern IS NULL OR CustomerExtCodePattern = '%' OR ? LIKE CustomerExtCodePattern) ");
            queryBuilder.Append("AND (CustomerSpecodePattern IS NULL OR CustomerSpecodePattern = '%' OR ? LIKE CustomerSpecodePattern) ");
            queryBuilder.Append("AND (CustomerCyphcodePattern IS NULL OR CustomerCyphcodePattern = '%' OR ? LIKE CustomerCyphcodePattern) ");
            queryBuilder.Append("AND (CustomerGroupCodeDetailIn IS NULL");
            if (customer.GroupCode1 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode1 + "|%'  ");
            if (customer.GroupCode2 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode2 + "|%'  ");
            if (customer.GroupCode3 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode3 + "|%'  ");
            if (customer.GroupCode4 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode4 + "|%'  ");
            if (customer.GroupCode5 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode5 + "|%'  ");
            if (customer.GroupCode6 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode6 + "|%'  ");
            if (customer.GroupCode7 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode7 + "|%'  ");
            if (customer.GroupCode8 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode8 + "|%'  ");
            if (customer.GroupCode9 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode9 + "|%'  ");
            if (customer.GroupCode10 > 0)
                queryBuilder.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode10 + "|%'  ");
            queryBuilder.Append(")");

            queryBuilder.Append(";");

            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(queryBuilder.ToString(), sqlConnection);

            // Eight parameters follow the order of the ? markers: totalKind for MinType, cost
            // twice, quantity twice, then ExtCode, SpeCode and CyphCode, with null codes sent as
            // empty strings. Moving a condition above means moving its parameter here to the same
            // position.
            adapter.AddParameter(new SqlCommonParameter("p1", SqlDbType.Int)).Value = totalKind;
            adapter.AddParameter(new SqlCommonParameter("p2", SqlDbType.Float)).Value = cost;
            adapter.AddParameter(new SqlCommonParameter("p3", SqlDbType.Float)).Value = cost;
            adapter.AddParameter(new SqlCommonParameter("p4", SqlDbType.Float)).Value = quantity;
            adapter.AddParameter(new SqlCommonParameter("p5", SqlDbType.Float)).Value = quantity;
	    adapter.AddParameter(new SqlCommonParameter("p6", SqlDbType.NVarChar)).Value = customer.ExtCode != null ? customer.ExtCode : "";
            adapter.AddParameter(new SqlCommonParameter("p7", SqlDbType.NVarChar)).Value = customer.SpeCode != null ? customer.SpeCode : "";
            adapter.AddParameter(new SqlCommonParameter("p8", SqlDbType.NVarChar)).Value = customer.CyphCode != null ? customer.CyphCode : "";

            DataSet dataSet = new DataSet();

            adapter.Fill(dataSet, "tblCampaignOverall");

            DataTable dtCampaignOverall = dataSet.Tables["tblCampaignOverall"];

            return dtCampaignOverall;
        }

        public void setSelectedCampaignPromotionsTable(DataTable campaignPromotions)
        {
            SqlCommonCommand command = this.sqlConnection.CreateCommand();
            command.CommandType = CommandType.Text;

            // The table is cleared first, so afterwards tmpSelectedCampaignPromotions holds
            // exactly the IDs in campaignPromotions, or none if it has no rows.
            command.CommandText = "DELETE FROM tmpSelectedCampaignPromotions;";
            command.ExecuteNonQuery();

            foreach (DataRow row in campaignPromotions.Rows)
            {
                string sql = "INSERT INTO tmpSelectedCampaignPromotions(" +
                    "ID" +
                    ") VALUES (" +
                    row["ID"].ToString() +
                    ");";
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
            command.Dispose();
        }

        public void setSelectedCampaignOverallsTable(DataTable campaignOveralls)
        {
            SqlCommonCommand command = this.sqlConnection.CreateCommand();
            command.CommandType = CommandType.Text;

            // The same clear-then-insert applies to overall rules, so tmpSelectedCampaignOveralls
            // ends up matching campaignOveralls.
            command.CommandText = "DELETE FROM tmpSelectedCampaignOveralls;";
            command.ExecuteNonQuery();

            foreach (DataRow row in campaignOveralls.Rows)
            {
                string sql = "INSERT INTO tmpSelectedCampaignOveralls(" +
                    "ID" +
                    ") VALUES (" +
                    row["ID"].ToString() +
                    ");";
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
            command.Dispose();
        }

        public DataTable getConflictTable(bool overitem, bool overall, bool promotion)
        {
            // Returns conflict rows whose item, overall or promotion ID is in the matching
            // tmpSelected table, each kind only when its flag is true. The selection tables are
            // read as they stand, so they need filling through the setters before this call.
            StringBuilder queryBuilder = new StringBuilder(500);
            queryBuilder.Append("SELECT ID, CampaignOverallID, CampaignOveritemID, CampaignPrommotionID, Priority, CampaignConflictGroupID ");
            queryBuilder.Append("FROM tblCampaignConflict ");
            queryBuilder.Append("WHERE  ");
            // The OR group starts from 1=0, so with all three flags false it stays false and no
            // rows return. Each true flag adds one OR branch.
            queryBuilder.Append("(Passive = -1) AND (1=0  ");
            if (overitem)
            {
                queryBuilder.Append("OR (CampaignOveritemID IN (SELECT ID FROM tmpSelectedCampaignOveritems)) ");
            }
            if (overall)
            {
                queryBuilder.Append("OR (CampaignOverallID IN (SELECT ID FROM tmpSelectedCampaignOveralls)) ");
            }
            if (promotion)
            {
                queryBuilder.Append("OR (CampaignPrommotionID IN (SELECT ID FROM tmpSelectedCampaignPromotions)) ");
            }
            queryBuilder.Append(") ");
            // Sorting by CampaignConflictGroupID, then Priority, keeps each conflict group's rows
            // together, in ascending Priority within the group.
            queryBuilder.Append("ORDER BY CampaignConflictGroupID, Priority; ");

            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(queryBuilder.ToString(), sqlConnection);

            DataSet dataSet = new DataSet();

            adapter.Fill(dataSet, "tblCampaignConflict");

            DataTable dtCampaignConflict = dataSet.Tables["tblCampaignConflict"];

            return dtCampaignConflict;
        }

        public DataTable getRelatedCampaignIdsTable(int campaignId)
        {
            // Returns IDs of campaigns with Passive -1 that an active tblCampaignRelation row of
            // campaignId names as ApplyCampaignId. A relation pointing at a campaign with another
            // Passive value is dropped by the outer filter. The result is empty when no relation
            // exists.
            StringBuilder queryBuilder = new StringBuilder(500);
            queryBuilder.Append("SELECT ID ");
            queryBuilder.Append("FROM tblCampaign ");
            queryBuilder.Append("WHERE Passive = -1 ");
            queryBuilder.Append("AND ID IN ( ");
            queryBuilder.Append("SELECT ApplyCampaignId ");
            queryBuilder.Append("FROM tblCampaignRelation ");
            queryBuilder.Append("WHERE  ");
            queryBuilder.Append("CampaignId = " + campaignId);
            queryBuilder.Append(" AND Passive = -1");
            queryBuilder.Append(") ");

            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(queryBuilder.ToString(), sqlConnection);
            DataSet dataSet = new DataSet();
            adapter.Fill(dataSet, "tblRelatedCampaignIds");
            DataTable dtRelatedIds = dataSet.Tables["tblRelatedCampaignIds"];

            return dtRelatedIds;
        }

        public ArrayList getInstoreFormHeadingIds(int InstoreFormId)
        {
            // Collects InstoreHeadingID values for the given form's rows with Passive -1, ordered
            // by DisplayOrder, into an ArrayList.
            ArrayList al = new ArrayList();
            SqlCommonCommand command = this.sqlConnection.CreateCommand();
            command.CommandType = CommandType.Text;
            
            command.CommandText = "select InstoreHeadingID from tblInstoreFormHeading where Passive = -1 and InstoreFormID = " + InstoreFormId + " ORDER BY DisplayOrder ;";
            
            SqlCommonDataReader dr = command.ExecuteReader();

            while (dr.Read())
            {
                clsInstoreHeading ih = new clsInstoreHeading();

                // A NULL column leaves ih.id at the value a fresh clsInstoreHeading starts with.
                // That value is still added, so the list holds one entry per row read.
                if (!dr.IsDBNull(0)) ih.id = dr.GetInt32(0); //InstoreHeadingID

                al.Add(ih.id);
            }
            dr.Close();
            command.Dispose();
            return al;
        }
    }
 }
