/*
 * Reads and maintains campaign data through the shared sqlConnection. Some methods return lookups
 * as comma-separated ID strings. Others count how often a campaign, or its overall and overitem
 * links, appears in a given set of orders. Order-ID strings built by getOrdersInSelectedDates use
 * the same comma format that the counting methods accept, and those methods pass any such string
 * through sanitizeIdList before putting it into SQL. getReservedCampaignRuleDetailsDataTable
 * recomputes rule-detail quantities and ratios across tblCampaignRuleDetail and
 * tmpCampaignReservedQuantity in a fixed sequence of updates, then returns per-rule ratio
 * summaries. The delete methods can run on a caller's command, and then they work inside whatever
 * transaction that command carries.
 */
using System;
using bravaNia.SqlCommon;
using bravaNia.Utils;

namespace bravaNia.DB
{
	public partial class clsDB
	{
		/// <summary>
		/// Returns the ID and Name of customer groups whose Passive equals -1, with an extra first
		/// row added in memory so callers always get that entry at index 0.
		/// </summary>
		public System.Data.DataTable getCustomerGroupTable()
		{
			SqlCommonDataAdapter da = new SqlCommonDataAdapter ("SELECT ID,Name FROM tblCustomerGroupDef WHERE Passive =-1 ",sqlConnection);
			System.Data.DataSet ds = new System.Data.DataSet ();
			da.Fill (ds,"tblCustomerGroupDef");
			System.Data.DataTable dt = ds.Tables ["tblCustomerGroupDef"];
            
			// The inserted row has ID 0 and the fixed display text. dr[0] and dr[1] follow the
			// SELECT column order, ID then Name. The row exists only in the returned table and is
			// never written to the database.
			System.Data.DataRow dr = dt.NewRow ();   
			dr [0] = 0;
			dr[1] = " - TÜMÜ -";
			dt.Rows.InsertAt (dr,0);
			return dt;

		}

        /// <summary>
        /// Rebuilds a comma list that holds only the parts that parse as int, so the result can be
        /// put directly into an SQL IN list. A null input gives an empty string, and so does input
        /// where no part parses.
        /// </summary>
        private static string sanitizeIdList(string ids)
        {
            string result = "";
            if (ids == null)
                return result;
            foreach (string part in ids.Split(','))
            {
                int id;
                // Example: " 12, x,7 ," splits into " 12", " x", "7 " and " ". Only 12 and 7
                // parse, which builds "12,7,".
                if (int.TryParse(part.Trim(), out id))
                    result += id + ",";
            }
            // Dropping the trailing comma turns "12,7," into "12,7". When nothing parsed, the
            // result stays empty.
            return result.TrimEnd(new char[] { ',' });
        }

        /// <summary>
        /// Collects the tblCampaignOverall IDs of one campaign as a comma list such as "4,9", or an
        /// empty string when the campaign has none. The (int) cast needs the ID column to come back
        /// as int.
        /// </summary>
        public string getOverallIDs(int campaignID)
        {
            SqlCommonDataAdapter da = new SqlCommonDataAdapter("SELECT ID FROM tblCampaignOverall WHERE CampaignID = " + campaignID, sqlConnection);
            System.Data.DataSet ds = new System.Data.DataSet();
            da.Fill(ds, "tblOverallIDs");
            System.Data.DataTable dt = ds.Tables["tblOverallIDs"];
            string ids = "";
            // The guard matters because Remove on the last character would fail on an empty
            // string.
            if (dt.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in dt.Rows)
                    ids += (int)dr[0] + ",";
                //delete last ","
                ids = ids.Remove(ids.Length - 1, 1);
            }
            return ids;
        }


        /// <summary>
        /// Builds the same comma list as getOverallIDs, but from tblCampaignOveritem. It also
        /// returns an empty string when no rows match.
        /// </summary>
        public string getOveritemIDs(int campaignID)
        {
            SqlCommonDataAdapter da = new SqlCommonDataAdapter("SELECT ID FROM tblCampaignOveritem WHERE CampaignID = " + campaignID, sqlConnection);
            System.Data.DataSet ds = new System.Data.DataSet();
            da.Fill(ds, "tblOveritemIDs");
            System.Data.DataTable dt = ds.Tables["tblOveritemIDs"];
            string ids = "";
            if (dt.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in dt.Rows)
                    ids += (int)dr[0] + ",";
                //delete last ","
                ids = ids.Remove(ids.Length - 1, 1);
            }
            return ids;
        }

        /// <summary>
        /// Returns each distinct combination of overitem, overall and promotion link IDs used by
        /// the detail lines of one order. Lines with OrderDetailType 1 are excluded.
        /// </summary>
        public System.Data.DataTable getCampaignDetailRows(int orderID)
        {
            SqlCommonDataAdapter da = new SqlCommonDataAdapter("select DISTINCT campaignOveritemID, campaignOverallID, campaignPromotionID from tblOrderDEtails where OrderListID = " + orderID + " and OrderDetailType != 1", sqlConnection);
            System.Data.DataSet ds = new System.Data.DataSet();
            da.Fill(ds, "tblOrderDetails");
            System.Data.DataTable dt = ds.Tables["tblOrderDetails"];
            return dt;
        }
        /// <summary>
        /// Counts how many of the listed orders have Cancel equal to -1 and selected this campaign.
        /// The ID list is filtered first, so only numeric parts reach the query.
        /// </summary>
        public int getCampaignCountInOrders(string orderListIDs, int campaignId)
        {
            SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
            sqlCommonCommand.CommandType = System.Data.CommandType.Text;
            string ids = sanitizeIdList(orderListIDs);
            // An input with no usable ID returns 0 without running a query, because an empty IN ()
            // list would not be valid SQL.
            if (ids.Length == 0)
                return 0;
            // Because of the SelectedCampaignId > 0 condition, a campaignId of 0 or less always
            // counts 0.
            sqlCommonCommand.CommandText = "SELECT COUNT(SelectedCampaignId) FROM tblOrderList WHERE ID IN (" + ids + ") AND Cancel = -1 AND SelectedCampaignId > 0 AND SelectedCampaignId = " + campaignId + ";";
            Object campaignCountInOrders = sqlCommonCommand.ExecuteScalar();
            if (NotNull(campaignCountInOrders))
            {
                // COUNT always produces one row, so the 0 fallback only applies if the helper
                // rejects the scalar.
                return (int)campaignCountInOrders;
            }
            return 0;
        }

        /// <summary>
        /// Looks up the campaign that owns one tblCampaignOveritem row. Returns 0 when no row has
        /// that ID.
        /// </summary>
        public int getOveritemCampaignID(int overitemID)
        {
            SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
            sqlCommonCommand.CommandType = System.Data.CommandType.Text;
            sqlCommonCommand.CommandText = "SELECT CampaignId FROM tblCampaignOveritem WHERE ID = " + overitemID + ";";
            Object o = sqlCommonCommand.ExecuteScalar();
            if (NotNull(o))
            {
                return (int)o;
            }
            return 0;
        }

      
        /// <summary>
        /// Looks up the campaign that owns one tblCampaignOverall row. Returns 0 when no row has
        /// that ID.
        /// </summary>
        public int getOverallCampaignID(int overallID)
        {
            SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
            sqlCommonCommand.CommandType = System.Data.CommandType.Text;
            sqlCommonCommand.CommandText = "SELECT CampaignId FROM tblCampaignOverall WHERE ID = " + overallID + ";";
            Object o = sqlCommonCommand.ExecuteScalar();
            if (NotNull(o))
            {
                return (int)o;
            }
            return 0;
        }


        /// <summary>
        /// The argument is matched against tblCampaignPromotion.ID, whatever its name says. The
        /// method returns that row's CampaignId, or 0 when no row matches.
        /// </summary>
        public int getPromotionCampaignID(int overallID)
        {
            SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
            sqlCommonCommand.CommandType = System.Data.CommandType.Text;
            sqlCommonCommand.CommandText = "SELECT CampaignId FROM tblCampaignPromotion WHERE ID = " + overallID + ";";
            Object o = sqlCommonCommand.ExecuteScalar();
            if (NotNull(o))
            {
                return (int)o;
            }
            return 0;
        }


        /// <summary>
        /// Counts the order-detail lines, across the filtered order IDs, that point at this overall
        /// link. An empty or non-numeric list short-circuits to 0 before any command is created.
        /// </summary>
        public int getOverallCountInOrderDetails(string orderListIDs, int overallID)
        {
            string ids = sanitizeIdList(orderListIDs);
            if (ids.Length == 0)
                return 0;
            SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
            sqlCommonCommand.CommandText = "SELECT COUNT(CampaignOverallID) FROM tblOrderDetails WHERE OrderListID IN (" + ids + ") AND CampaignOverallID = " + overallID + ";";
            sqlCommonCommand.CommandType = System.Data.CommandType.Text;
            Object overallCountInOrderDetails = sqlCommonCommand.ExecuteScalar();
            if (NotNull(overallCountInOrderDetails))
            {
                return (int)overallCountInOrderDetails;
            }
            return 0;
        }


        /// <summary>
        /// Counts detail lines referencing this overitem link across the listed orders. It uses the
        /// same filtering and empty-list short-circuit as the overall counter.
        /// </summary>
        public int getOveritemCountInOrderDetails(string orderListIDs, int overitemID)
        {
            string ids = sanitizeIdList(orderListIDs);
            if (ids.Length == 0)
                return 0;
            SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
            sqlCommonCommand.CommandText = "SELECT COUNT(CampaignOveritemID) FROM tblOrderDetails WHERE OrderListID IN (" + ids + ") AND CampaignOveritemID = " + overitemID + ";";
            sqlCommonCommand.CommandType = System.Data.CommandType.Text;
            Object overitemCountInOrderDetails = sqlCommonCommand.ExecuteScalar();
            if (NotNull(overitemCountInOrderDetails))
            {
                return (int)overitemCountInOrderDetails;
            }
            return 0;
        }


        /// <summary>
        /// Returns one customer's orders as a comma list in the format the counting methods take.
        /// Only orders with Passive and Cancel equal to -1 and ReturnSentWait 0 are included, and
        /// both date bounds are exclusive. The result is empty when nothing matches.
        /// </summary>
        public string getOrdersInSelectedDates(DateTime beginDate, DateTime endDate, int customerId)
        {

            SqlCommonDataAdapter da = new SqlCommonDataAdapter("SELECT ID FROM tblOrderList WHERE Passive= -1 AND Cancel = -1 AND ReturnSentWait = 0 AND CustomerID = ? AND OrderDate > ? AND OrderDate < ?", sqlConnection);
            // The ? placeholders are unnamed, so the parameters are bound in the order they are
            // added: customer, then begin date, then end date. Reordering these lines would swap
            // the values.
            da.AddParameter(new SqlCommonParameter("CustomerID", System.Data.SqlDbType.Int)).Value = customerId;
            da.AddParameter(new SqlCommonParameter("BeginDate", System.Data.SqlDbType.DateTime)).Value = beginDate;
            da.AddParameter(new SqlCommonParameter("EndDate", System.Data.SqlDbType.DateTime)).Value = endDate;
            System.Data.DataSet ds = new System.Data.DataSet();
            da.Fill(ds, "tblOrdersInSelectedDates");
            System.Data.DataTable dt = ds.Tables["tblOrdersInSelectedDates"];
            string orderListIDs = "";
            if (dt.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in dt.Rows)
                    orderListIDs += (int)dr[0] + ",";
                //delete last ","
                orderListIDs = orderListIDs.Remove(orderListIDs.Length - 1, 1);
            }
            return orderListIDs;
        }


        /// <summary>
        /// Returns the BeginDate, EndDate and ApplyCountLimit of the campaign with this ID, but
        /// only if Passive and Active both equal -1 and a limit is set. Otherwise the table is
        /// empty.
        /// </summary>
        public System.Data.DataTable getCampaignApplyCountDetails(int campaignId)
        {
            SqlCommonDataAdapter da = new SqlCommonDataAdapter ("SELECT BeginDate,EndDate,ApplyCountLimit FROM tblCampaign WHERE Passive =-1 AND Active =-1 AND ApplyCountLimit IS NOT NULL AND ID = "+campaignId,sqlConnection);
            System.Data.DataSet ds = new System.Data.DataSet ();
            da.Fill (ds,"tblCampaignApplyCountDetails");
            System.Data.DataTable dt = ds.Tables ["tblCampaignApplyCountDetails"];
            return dt;
            
        }

        

        /// <summary>
        /// Sets CurrentRatio on every reserved-quantity row whose CampaignRuleID matches id. The
        /// value is written as a literal rounded to three decimals.
        /// </summary>
        public void updateReservedCampaignRatio(int id, double ratio)
        {
            SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
            // ToString("0.000") follows the current culture, so a culture that uses a comma
            // decimal separator would output "1,235" for 1.23456. The Replace turns that into
            // "1.235", which SQL reads as a number.
            sqlCommonCommand.CommandText = "UPDATE tmpCampaignReservedQuantity SET CurrentRatio = " + ratio.ToString("0.000").Replace(',', '.') + " WHERE CampaignRuleID = " + id.ToString() + ";";
            sqlCommonCommand.CommandType = System.Data.CommandType.Text;
            sqlCommonCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads the stored Ratio of one rule detail and converts it to double. When no row has
        /// that ID, the scalar is null and the method returns 0.
        /// </summary>
        public double getReservedOldRatio(int campaignRuleDetailId)
        {
            SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
            sqlCommonCommand.CommandText = "SELECT Ratio FROM tblCampaignRuleDetail WHERE ID = " + campaignRuleDetailId;
            sqlCommonCommand.CommandType = System.Data.CommandType.Text;
            Object o = sqlCommonCommand.ExecuteScalar();
            if (o != null)
                return System.Convert.ToDouble(o);
            else
                return 0;
        }



       

        

        /// <summary>
        /// Recomputes reservations for one campaign rule, then returns a summary over all rules.
        /// The steps run in this order: trim OR-group duplicates, add each reserved row's scaled
        /// quantity to QuantityTemp of every matching detail, and subtract it from the reservation.
        /// After that it recalculates Ratio, overrides it with stored query results, and copies
        /// Ratio into ItemRatio. dtProducts must have a primary key on the product ID, because
        /// Rows.Find needs one.
        /// </summary>
        public System.Data.DataTable getReservedCampaignRuleDetailsDataTable(System.Data.DataTable dtProducts, int campaignRuleId)
        {


            SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
            sqlCommonCommand.CommandType = System.Data.CommandType.Text;
            System.Data.DataTable dt = getDataTable("select ID from tblCampaignRuleDetail where CampaignRuleID = " + campaignRuleId);
            string ruleDetailIds = "";
            foreach (System.Data.DataRow dr in dt.Rows)
                ruleDetailIds += dr["ID"].ToString() + ",";
            ruleDetailIds = ruleDetailIds.TrimEnd(new char[] { ',' });
            string SQL = "";


            // Sorting by OrGroupID first and ItemRatio descending puts the highest-ratio row of
            // each group first. The loop below keeps exactly that row.
            System.Data.DataTable dtReservedCampaignRuleDetail = getDataTable("select * from tmpCampaignReservedQuantity where CampaignRuleDetailID IN (select ID from tblCampaignRuleDetail where CampaignRuleID = " + campaignRuleId + ") ORDER BY OrGroupID, ItemRatio DESC;");

            
            //aynı Or grubundan birkere alınabilmeli
            int oldOrGroupId = -1;
            int orGroupId = -1;
            // Keeps one row per nonzero OrGroupID, while rows with group 0 all stay. Example:
            // groups [0,0,3,3,5] keep both zeros because orGroupId 0 skips removal. The second 3
            // is removed and the scan restarts, ending with [0,0,3,5]. The (int) cast needs
            // OrGroupID to be non-null.
            for (int i = 0; i < dtReservedCampaignRuleDetail.Rows.Count; i++)
            {
                orGroupId = (int)dtReservedCampaignRuleDetail.Rows[i]["OrGroupID"];
                if (oldOrGroupId != orGroupId)
                {
                    oldOrGroupId = orGroupId;
                }
                else if (orGroupId != 0)
                {
                    // Setting i to -1 makes the loop continue from index 0 after i++, and the
                    // trackers are reset so the first row is treated as new. Each removal
                    // therefore rescans the table from the top.
                    dtReservedCampaignRuleDetail.Rows.RemoveAt(i);
                    //recount items
                    i = -1;
                    oldOrGroupId = -1;
                    orGroupId = -1;

                }
            }


            // canMultiple stays -1 when the rule has no promotion row. Only a stored value of 0
            // changes the quantity calculation below.
            object o = ExecuteScalar("SELECT CanMultiple FROM tblCampaignPromotion WHERE CampaignRuleID = " + campaignRuleId + ";");
            int canMultiple = -1;
            if (NotNull(o))
            {
                canMultiple = (int)o;
            }

            string matchedRuleDetailIds = "";
            foreach (System.Data.DataRow dr in dtReservedCampaignRuleDetail.Rows)
            {
                // currentRatio comes from the rule detail, and newRatio is the ratio held on the
                // reserved row. When canMultiple is 0, newRatio is forced to 1, so exactly one
                // multiple is applied.
                double currentRatio = getReservedOldRatio((int)dr["CampaignRuleDetailId"]);
                double newRatio = System.Convert.ToDouble(dr["CurrentRatio"]);
                double overallQuantity = System.Convert.ToDouble(dr["Quantity"]);
                if (canMultiple == 0)
                    newRatio = 1;
                // Only newRatio is truncated to int before the division. Example: newRatio 2.7,
                // currentRatio 1.5 and Quantity 3 give 2 / 1.5 * 3 = 4.0. It is rounded to two
                // decimals on the next line.
                double quantity = (int)newRatio / currentRatio * overallQuantity;
                quantity = System.Math.Round(quantity, 2);
                int productId = (int)dr["ProductID"];
                System.Data.DataRow drProduct = dtProducts.Rows.Find(productId);
                int groupId = (int)drProduct["GROUP_ID"];

                //get product code values
                string extCode = "";
                string speCode = "";
                string cyphCode = "";
                // Missing product codes become empty strings, and missing brand IDs become 0.
                // These are the values the rule-matching query tests against.
                if (NotNull(drProduct["CODE"]))
                    extCode = (string)drProduct["CODE"];
                if (NotNull(drProduct["SPECODE"]))
                    speCode = (string)drProduct["SPECODE"];
                if (NotNull(drProduct["CYPHCODE"]))
                    cyphCode = (string)drProduct["CYPHCODE"];

                int brandId = 0;
                int brandGroupId = 0;
                if (NotNull(drProduct["BRAND_ID"]))
                    brandId = (int)drProduct["BRAND_ID"];
                if (NotNull(drProduct["BRAND_GROUP_ID"]))
                    brandGroupId = (int)drProduct["BRAND_GROUP_ID"];

                SQL = "";
                SQL += "SELECT ID FROM tblCampaignRuleDetail ";
                // The In and Out columns hold pipe-delimited ID lists such as "|3|5|12|". The
                // pattern '%|5|%' matches 5 there, but an ID 1 does not match because "|1|" is
                // absent. A NULL column places no restriction.
                SQL += "WHERE (ProductIn IS NULL OR ProductIn LIKE '%|" + productId + "|%') ";
                SQL += "AND (ProductOut IS NULL OR ProductOut NOT LIKE '%|" + productId + "|%') ";
                SQL += "AND (ProductGroupIn IS NULL OR ProductGroupIn LIKE '%|" + groupId + "|%') ";
                SQL += "AND (ProductGroupOut IS NULL OR ProductGroupOut NOT LIKE '%|" + groupId + "|%') ";
                // Here the product's code is the value tested and the stored column is the LIKE
                // pattern, so each detail defines which codes it accepts.
                SQL += "AND (ExtCodePattern IS NULL OR ? LIKE ExtCodePattern) ";
                SQL += "AND (SpecodePattern IS NULL OR ? LIKE SpecodePattern) ";
                SQL += "AND (CyphcodePattern IS NULL OR ? LIKE CyphcodePattern) ";
                SQL += "AND (BrandIn IS NULL OR BrandIn LIKE '%|" + brandId + "|%') ";
                SQL += "AND (BrandOut IS NULL OR BrandOut NOT LIKE '%|" + brandId + "|%') ";
                SQL += "AND (BrandGroupIn IS NULL OR BrandGroupIn LIKE '%|" + brandGroupId + "|%') ";
                SQL += "AND (BrandGroupOut IS NULL OR BrandGroupOut NOT LIKE '%|" + brandGroupId + "|%') ";
                SQL += "AND Passive = -1;";

                sqlCommonCommand.CommandText = SQL;
                // These three parameters fill the three ? marks in order: code, special code, then
                // cyph code.
                sqlCommonCommand.Parameters.Add(new SqlCommonParameter("extCode", System.Data.SqlDbType.NVarChar)).Value = extCode;
                sqlCommonCommand.Parameters.Add(new SqlCommonParameter("speCode", System.Data.SqlDbType.NVarChar)).Value = speCode;
                sqlCommonCommand.Parameters.Add(new SqlCommonParameter("cyphCode", System.Data.SqlDbType.NVarChar)).Value = cyphCode;
                SqlCommonDataReader dr2 = sqlCommonCommand.ExecuteReader();
                // Clearing after ExecuteReader lets the same command object be reused for the
                // updates that follow.
                sqlCommonCommand.Parameters.Clear();
                matchedRuleDetailIds = "";
                while (dr2.Read())
                {
                    matchedRuleDetailIds += dr2["ID"].ToString() + ",";
                }
                matchedRuleDetailIds = matchedRuleDetailIds.TrimEnd(new char[] { ',' });
                // The reader is closed before the next command runs on the same connection.
                // Otherwise that connection would still be busy with the open reader.
                dr2.Close();

                SQL = "";
                // When no detail matched, IN (0) stands in for an empty list, so the statement
                // stays valid. It then touches only rows whose ID is 0.
                SQL += "UPDATE tblCampaignRuleDetail SET QuantityTemp = QuantityTemp + ? WHERE ID IN (" + ((matchedRuleDetailIds.Length > 0) ? matchedRuleDetailIds : "0") + ")";
                sqlCommonCommand.CommandText = SQL;
                sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Increment", System.Data.SqlDbType.Float)).Value = quantity;
                sqlCommonCommand.ExecuteNonQuery();
                sqlCommonCommand.Parameters.Clear();

                SQL = "";
                // The same scaled quantity is taken off this product's reservation in each matched
                // detail, mirroring the QuantityTemp increase just applied.
                SQL += "UPDATE tmpCampaignReservedQuantity SET Quantity =  Quantity - ? " +
                    "WHERE ProductId = " + productId + " AND CampaignRuleDetailID IN (" +
                    ((matchedRuleDetailIds.Length > 0) ? matchedRuleDetailIds : "0") + ")";
                sqlCommonCommand.CommandText = SQL;
                sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Increment", System.Data.SqlDbType.Float)).Value = quantity;
                sqlCommonCommand.ExecuteNonQuery();
                sqlCommonCommand.Parameters.Clear();

            }

            // matchedRuleDetailIds is reset for each reserved row. After the loop it holds only
            // the last row's matches, or is empty when there were no rows or no matches. When it
            // is empty, the update is not limited by ID.
            SQL = "";
            // Example: QuantityRealized 10, QuantityTemp 4 and Quantity 2 give a Ratio of (10 - 4)
            // / 2 = 3. Rows with Quantity 0 or less keep their old Ratio.
            SQL += "UPDATE tblCampaignRuleDetail SET Ratio = (QuantityRealized - QuantityTemp) / Quantity WHERE Quantity > 0 ";
            SQL += "AND Passive = -1 ";
            SQL += "AND (QuantityLimit IS NULL OR QuantityLimit = 0 OR (QuantityLimit > 0 AND QuantityRealized <= QuantityLimit)) ";
            // With CheckFactor 1, a detail is only updated when its realized quantity is a whole
            // multiple of Quantity. For example, 10 % 2 = 0 passes but 9 % 2 does not.
            SQL += "AND (CheckFactor IS NULL OR CheckFactor = 0 OR (CheckFactor = 1 AND (CONVERT(int,QuantityRealized) % CONVERT(int,Quantity) = 0))) ";
            if (matchedRuleDetailIds.Length > 0)
                SQL += "AND ID IN (" + matchedRuleDetailIds + ")";
            sqlCommonCommand.CommandText = SQL;
            sqlCommonCommand.ExecuteNonQuery();

            System.GC.Collect();


            //QUERY SORGULARINDA GELEN DEＭER RATIO YA ATANIR
            System.Data.DataTable tempDT = getDataTable("SELECT D.ID AS ID, D.Query AS QUERY FROM tblCampaignRuleDetail D " +
                "LEFT JOIN tblCampaignRule R ON D.CampaignRuleId = R.ID " +
                "WHERE " + ((matchedRuleDetailIds.Length > 0) ? ("D.ID IN (" + matchedRuleDetailIds + ") AND ") : "") +
                "R.Passive = -1 " +
                "AND D.Passive = -1 AND D.Query IS NOT NULL AND DATALENGTH(D.Query) > 0;");
            // The query above is limited to the matched IDs only when that list is non-empty.
            // Otherwise it covers every active detail with non-empty Query text under an active
            // rule.
            if (tempDT != null && tempDT.Rows != null && tempDT.Rows.Count > 0)
            {
                System.GC.Collect();
                
                foreach (System.Data.DataRow dr in tempDT.Rows)
                {
                    double ratio = 0;
                    // The stored Query text runs as its own SQL on this command. Its scalar result
                    // replaces Ratio, and a null result writes 0.
                    sqlCommonCommand.CommandText = dr["QUERY"].ToString();
                    Object queryValue = sqlCommonCommand.ExecuteScalar();
                    if (NotNull(queryValue))
                    {
                        ratio = Common.ParseDouble(queryValue.ToString());
                    }
                    sqlCommonCommand.CommandText = "UPDATE tblCampaignRuleDetail SET Ratio = ? WHERE ID = ?;";
                    sqlCommonCommand.Parameters.Add(new SqlCommonParameter("ratio", System.Data.SqlDbType.Float)).Value = ratio;
                    sqlCommonCommand.Parameters.Add(new SqlCommonParameter("id", System.Data.SqlDbType.Int)).Value = (int)dr["ID"];
                    sqlCommonCommand.ExecuteNonQuery();
                    sqlCommonCommand.Parameters.Clear();
                }
            }

            // ItemRatio is refreshed from Ratio for every detail with Passive equal to -1, not
            // just those of this rule. It is the ordering key used when the reserved rows are
            // loaded above.
            System.Data.DataTable tempdt = getDataTable("SELECT * FROM tblCampaignRuleDetail WHERE Passive = -1;");
            foreach (System.Data.DataRow dr in tempdt.Rows)
            {
                sqlCommonCommand.CommandText = "UPDATE tmpCampaignReservedQuantity SET ItemRatio = ? WHERE CampaignRuleDetailID = ?;";
                sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Ratio", System.Data.SqlDbType.Float)).Value = dr["Ratio"];
                sqlCommonCommand.Parameters.Add(new SqlCommonParameter("CampaignRuleDetailID", System.Data.SqlDbType.Int)).Value = (int)dr["ID"];
                sqlCommonCommand.ExecuteNonQuery();
                sqlCommonCommand.Parameters.Clear();
            }
            
            // The command is no longer needed, and the summary below is read through a new adapter
            // on the same connection.
            sqlCommonCommand.Dispose();
            
            // For each rule, details inside an OR group contribute their group's highest Ratio.
            // Details without a group are gathered into one NULL group per rule, which contributes
            // its lowest Ratio. Rows come back ordered by rule, then by ascending Ratio.
            string orSQL = "";
            orSQL += "(SELECT CampaignRuleId, OrGroupId, MAX(Ratio) AS Ratio  ";
            orSQL += "FROM tblCampaignRuleDetail  ";
            orSQL += "WHERE Passive = -1 AND OrGroupId IS NOT NULL ";
            orSQL += "GROUP BY CampaignRuleId, OrGroupId) ";
            orSQL += "UNION ";
            orSQL += "(SELECT CampaignRuleId, OrGroupId, MIN(Ratio) AS Ratio  ";
            orSQL += "FROM tblCampaignRuleDetail  ";
            orSQL += "WHERE Passive = -1 AND OrGroupId IS NULL ";
            orSQL += "GROUP BY CampaignRuleId, OrGroupId) ";
            orSQL += "ORDER BY CampaignRuleId, Ratio; ";
            SqlCommonDataAdapter da = new SqlCommonDataAdapter(orSQL, sqlConnection);

            System.Data.DataSet ds = new System.Data.DataSet();
            da.Fill(ds, "tblCampaignRuleDetail");
            System.Data.DataTable campaignRule = ds.Tables["tblCampaignRuleDetail"];
            return campaignRule;

        }



        /// <summary>
        /// Deletes every campaign whose end date is more than day days before the current server
        /// time, together with its rules, links and conflicts. Example: day 30 removes campaigns
        /// that ended before now minus 30 days.
        /// </summary>
        public void deleteCampaignLastDays(int day,SqlCommonCommand sqlCommonCommand)
        {
       
            SqlCommonCommand command;
            // With no command passed in, the method creates its own and disposes it in finally. A
            // command passed in keeps its transaction and is left to the caller, but its
            // parameters are cleared first.
            if (sqlCommonCommand == null)
            {
                command = sqlConnection.CreateCommand();
            }
            else
            {
                command = sqlCommonCommand;
                command.Parameters.Clear();
            }
            command.CommandType = System.Data.CommandType.Text;

            try
            {

                // Rule details are found through the link tables and tblcampaign, so they go
                // first. Deleting links or campaigns earlier would leave these subqueries with
                // nothing to find.
                command.CommandText = "DELETE from tblcampaignruledetail where campaignruleID IN(select campaignruleID from tblCampaignOveritem where campaignID IN(select ID from tblcampaign where enddate < DATEADD (D,-" + day + ",GETDATE())))";
                command.ExecuteNonQuery();

                command.CommandText = "DELETE from tblcampaignruledetail where campaignruleID IN(select campaignruleID from tblCampaignOverall where campaignID IN(select ID from tblcampaign where enddate < DATEADD (D,-" + day + ",GETDATE())))";
                command.ExecuteNonQuery();

                command.CommandText = "DELETE from tblcampaignruledetail where campaignruleID IN(select campaignruleID from tblCampaignPromotion where campaignID IN(select ID from tblcampaign where enddate < DATEADD (D,-" + day + ",GETDATE())))";
                command.ExecuteNonQuery();

                // Rules are deleted after their details and before the link rows that identify
                // them.
                command.CommandText = "DELETE from tblcampaignrule where ID IN(select campaignruleID from tblCampaignOveritem where campaignID IN(select ID from tblcampaign where enddate < DATEADD (D,-" + day + ",GETDATE())))";
                command.ExecuteNonQuery();

                command.CommandText = "DELETE from tblcampaignrule where ID IN(select campaignruleID from tblCampaignOverall where campaignID IN(select ID from tblcampaign where enddate < DATEADD (D,-" + day + ",GETDATE())))";
                command.ExecuteNonQuery();

                command.CommandText = "DELETE from tblcampaignrule where ID IN(select campaignruleID from tblCampaignPromotion where campaignID IN(select ID from tblcampaign where enddate < DATEADD (D,-" + day + ",GETDATE())))";
                command.ExecuteNonQuery();

                // The link and conflict rows are removed once nothing else needs them to locate
                // rule IDs.
                command.CommandText = "DELETE from tblcampaignpromotion where campaignID IN(select ID from tblcampaign where enddate < DATEADD (D,-" + day + ",GETDATE()))";
                command.ExecuteNonQuery();
                
                command.CommandText = "DELETE from tblcampaignoveritem where campaignID IN(select ID from tblcampaign where enddate < DATEADD (D,-" + day + ",GETDATE()))";
                command.ExecuteNonQuery();

                command.CommandText = "DELETE from tblcampaignoverall where campaignID IN(select ID from tblcampaign where enddate < DATEADD (D,-" + day + ",GETDATE()))";
                command.ExecuteNonQuery();

                command.CommandText = "DELETE from tblcampaignconflict where campaignID IN(select ID from tblcampaign where enddate < DATEADD (D,-" + day + ",GETDATE()))";
                command.ExecuteNonQuery();

                // Campaign rows go last, because every earlier statement filters by their end
                // date.
                command.CommandText = "DELETE from tblcampaign where enddate < DATEADD (D,-" + day + ",GETDATE())";
                command.ExecuteNonQuery();

            }
            catch
            {
                // Under a transaction it is rolled back first. With or without one, the error is
                // rethrown; without one, the steps already executed stay applied.
                if (command._base.Transaction != null)
                {
                    command._base.Transaction.Rollback();
                    throw;
                }
                throw;
            }
            finally
            {
                // Only a command created here is disposed.
                if (sqlCommonCommand == null)
                    command.Dispose();
            }
        }



        /// <summary>
        /// Deletes one campaign and everything linked to it, unless a row with that ID has an
        /// EndDate after the current server time. In that case nothing is deleted and no error is
        /// raised. Command ownership works as in deleteCampaignLastDays.
        /// </summary>
        public void deleteCampaign(int campaignId, SqlCommonCommand sqlCommonCommand)
        {
            SqlCommonCommand command;
            if (sqlCommonCommand == null)
            {
                command = sqlConnection.CreateCommand();
            }
            else
            {
                command = sqlCommonCommand;
                command.Parameters.Clear();
            }
            command.CommandType = System.Data.CommandType.Text;

            try
            {
                // The scalar is null when the ID is missing or the campaign has already ended.
                // Only then do the deletes run.
                command.CommandText = "SELECT ID from tblCampaign where ID = " + campaignId + " AND EndDate > GETDATE()";
                Object o = command.ExecuteScalar();
                if (!NotNull(o))
                {
                    // As in the time-based delete, details go first, then rules, while the link
                    // rows are still there to identify them.
                    command.CommandText = "DELETE from tblcampaignruledetail where campaignruleID IN(select campaignruleID from tblCampaignOveritem where campaignID = " + campaignId + ")";
                    command.ExecuteNonQuery();

                    command.CommandText = "DELETE from tblcampaignruledetail where campaignruleID IN(select campaignruleID from tblCampaignOverall where campaignID = " + campaignId + ")";
                    command.ExecuteNonQuery();

                    command.CommandText = "DELETE from tblcampaignruledetail where campaignruleID IN(select campaignruleID from tblCampaignPromotion where campaignID = " + campaignId + ")";
                    command.ExecuteNonQuery();

                    command.CommandText = "DELETE from tblCampaignRule where ID IN(select campaignruleID from tblCampaignOveritem where campaignID = " + campaignId + ")";
                    command.ExecuteNonQuery();

                    command.CommandText = "DELETE from tblCampaignRule where ID IN(select campaignruleID from tblCampaignOverall where campaignID = " + campaignId + ")";
                    command.ExecuteNonQuery();

                    command.CommandText = "DELETE from tblCampaignRule where ID IN(select campaignruleID from tblCampaignPromotion where campaignID = " + campaignId + ")";
                    command.ExecuteNonQuery();

                    command.CommandText = "DELETE from tblcampaignpromotion where campaignID = " + campaignId;
                    command.ExecuteNonQuery();

                    command.CommandText = "DELETE from tblcampaignoveritem where campaignID = " + campaignId;
                    command.ExecuteNonQuery();

                    command.CommandText = "DELETE from tblcampaignoverall where campaignID = " + campaignId;
                    command.ExecuteNonQuery();

                    // Unlike the time-based delete, conflicts are removed after the campaign row.
                    // They filter on campaignID directly, so the order does not affect which rows
                    // go.
                    command.CommandText = "DELETE from tblcampaign where ID = " + campaignId;
                    command.ExecuteNonQuery();

                    command.CommandText = "DELETE from tblcampaignconflict where campaignID = " + campaignId;
                    command.ExecuteNonQuery();

                }
            }
            catch (Exception ex)
            {

                // Under a transaction, the user sees the transactionfailed message after the
                // rollback. With or without one, the exception is rethrown.
                if (command._base.Transaction != null)
                {
                    command._base.Transaction.Rollback();
                    System.Windows.Forms.MessageBox.Show(Resource.Get("transactionfailed"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    throw;
                }
                throw;
            }
            finally 
            {
                if (sqlCommonCommand == null)
                    command.Dispose();
            }
        }



        /// <summary>
        /// Returns, as a comma list, the IDs of details with Passive equal to -1 that belong to
        /// rules linked through overall, overitem or promotion rows of the listed campaigns. Only
        /// links with Passive equal to -1 count.
        /// </summary>
        public string getActiveCampaignRuleDetailIDs(string activeCampaigns)
        {
            SqlCommonCommand command = sqlConnection.CreateCommand();
            command.CommandType = System.Data.CommandType.Text;
            // The campaign list is reduced to numeric IDs before it is put into all three IN
            // clauses.
            activeCampaigns = sanitizeIdList(activeCampaigns);
            string SQL = "";
            SQL = SQL + "( select ID from " +
                      "tblCampaignRuleDetail where Passive = -1 and CampaignRuleID IN " +
                      "(select CampaignRuleID from tblCampaignOverall where Passive = -1 and CampaignID IN (" + activeCampaigns + ") ) GROUP BY ID " +
                      ") ";
            // UNION removes IDs that appear under more than one link type, and GROUP BY ID does
            // the same within each branch.
            SQL += "UNION ";

            SQL = SQL + "( select ID from " +
                      "tblCampaignRuleDetail where Passive = -1 and CampaignRuleID IN " +
                      "(select CampaignRuleID from tblCampaignOveritem where Passive = -1 and CampaignID IN (" + activeCampaigns + ") ) GROUP BY ID " +
                      ") ";
            SQL += "UNION ";

            SQL = SQL + "( select ID from " +
                      "tblCampaignRuleDetail where Passive = -1 and CampaignRuleID IN " +
                      "(select CampaignRuleID from tblCampaignPromotion where Passive = -1 and CampaignID IN (" + activeCampaigns + ") ) GROUP BY ID " +
                      ") ";


            SqlCommonDataAdapter da = new SqlCommonDataAdapter(SQL, sqlConnection);

            System.Data.DataSet ds = new System.Data.DataSet();
            da.Fill(ds, "tblCampaignRuleDetail");
            System.Data.DataTable campaignRule = ds.Tables["tblCampaignRuleDetail"];


            // The IDs are joined with commas and the trailing comma is trimmed. With no matches
            // the result is an empty string.
            string ruleDetailIds = "";
            foreach (System.Data.DataRow dr in campaignRule.Rows)
                ruleDetailIds += dr["ID"].ToString() + ",";
            ruleDetailIds = ruleDetailIds.TrimEnd(new char[] { ',' });

            return ruleDetailIds;
        }
   
    }
}
