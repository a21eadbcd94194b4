/*
 * Reads and writes campaign, payment and order data through the shared sqlConnection of the
 * partial clsDB class. getCampaignRuleDetailsDataTable runs an ordered chain of statements on
 * tblCampaignRuleDetail: it resets the counters, adds each cart product's amount to every detail
 * that matches it, records the matches in tmpCampaignReservedQuantity, derives ratios, and returns
 * one ratio per rule and or-group. Each step reads columns that an earlier step wrote, so the
 * statements must run in this order. getCampaignPromotionTable filters the promotions of the
 * campaigns joined from tmpSelectedCampaigns against the customer's address, groups, ids and
 * codes. The other methods read payment types, daily payments, a visit's customer and order lists
 * into DTOs; getOrderLists also loads each order's lines through getOrderDetails.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;

using bravaNia.Utils;
using bravaNia.DTO;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
    public partial class clsDB
    {
        /// <summary>
        /// Returns null when activeCampaigns is empty or the cart has no TYPE = 1 rows. When the
        /// cart has no product rows, the reset of the detail counters still runs before the method
        /// returns null. Otherwise it returns rows of CampaignRuleId, OrGroupId and Ratio, ordered
        /// by rule and then by ratio.
        /// </summary>
        public DataTable getCampaignRuleDetailsDataTable(DataTable dtProducts, DataTable dtCart, string activeCampaigns)
        {
            // An empty campaign string skips all database work.
            if (activeCampaigns.Length > 0)
            {
                // Only cart rows whose TYPE is 1 count as products. DataTable.Select returns an
                // empty array when nothing matches.
                DataRow[] cartProductRows = dtCart.Select("TYPE = 1");
                // The returned ID list is spliced into every "ID IN (...)" clause below. When it
                // is empty, no ID filter is added and every detail whose Passive is -1 takes part.
                string activeCampaignRuleDetailIDs = this.getActiveCampaignRuleDetailIDs(activeCampaigns);
                SqlCommonCommand sqlCommonCommand = this.sqlConnection.CreateCommand();
                sqlCommonCommand.CommandType = CommandType.Text;
                // Sets Ratio to -1 on every affected detail. A detail that fails the ratio
                // conditions later in this method keeps this -1.
                string resetSql = "UPDATE tblCampaignRuleDetail SET QuantityRealized = 0, Ratio = -1, QuantityTemp = 0 " + "WHERE Passive = -1";
                if (activeCampaignRuleDetailIDs.Length > 0)
                    resetSql = resetSql + " AND ID IN (" + activeCampaignRuleDetailIDs + ")";
                sqlCommonCommand.CommandText = resetSql;
                sqlCommonCommand.ExecuteNonQuery();
                // The steps from here on run only when the cart has at least one product row.
                if (cartProductRows != null && cartProductRows.Length != 0)
                {
                    // Empties the reservation table so that it holds only matches from this cart.
                    sqlCommonCommand.CommandText = "DELETE FROM tmpCampaignReservedQuantity;";
                    sqlCommonCommand.ExecuteNonQuery();
                    foreach (DataRow dataRow in cartProductRows)
                    {
                        double multipliedQuantity = (double)dataRow["MULTIPLIED_QUANTITY"];
                        double costBeforeDiscount = (double)dataRow["R_COST_BEFORE_DISCOUNT"];
                        // Cost and VAT are added as decimals and then converted to double, so
                        // 10.10 + 1.82 gives 11.92 before the conversion.
                        double vatIncludedCostAfterOverall = Convert.ToDouble(Convert.ToDecimal(dataRow["R_COST_AFTER_OVERALL"]) + Convert.ToDecimal(dataRow["R_VAT_AFTER_OVERALL"]));
                        int productId = (int)dataRow["ID"];
                        int productGroupId = (int)dataRow["GROUP_ID"];
                        // Rows.Find looks the product up by the primary key of dtProducts.
                        DataRow productRow = dtProducts.Rows.Find(productId);
                        string extCode = "";
                        string speCode = "";
                        string cyphCode = "";
                        // A null code becomes an empty string, so the code patterns below are
                        // tested against "".
                        if (NotNull(productRow["CODE"]))
                            extCode = (string)productRow["CODE"];
                        if (NotNull(productRow["SPECODE"]))
                            speCode = (string)productRow["SPECODE"];
                        if (NotNull(productRow["CYPHCODE"]))
                            cyphCode = (string)productRow["CYPHCODE"];
                        // A null brand or brand group becomes 0, so an In or Out list matches it
                        // only if the list contains |0|.
                        int brandId = 0;
                        int brandGroupId = 0;
                        if (NotNull(productRow["BRAND_ID"]))
                            brandId = (int)productRow["BRAND_ID"];
                        if (NotNull(productRow["BRAND_GROUP_ID"]))
                            brandGroupId = (int)productRow["BRAND_GROUP_ID"];
                        // The In and Out columns hold pipe-delimited ids such as |12|34|, so LIKE
                        // '%|12|%' matches id 12 exactly and not 112. A NULL list places no limit.
                        // Calculation type 2 adds the cost before discount, type 3 adds the
                        // VAT-included cost after overall discounts, and any other type adds the
                        // multiplied quantity. Each value is formatted to three decimals and any
                        // comma becomes a dot, so 2.5 is always written as 2.500. Every cart row
                        // adds to the same detail rows, so QuantityRealized becomes a total over
                        // the whole cart.
                        string realizeSql = "UPDATE tblCampaignRuleDetail SET QuantityRealized = QuantityRealized + " + "CASE " + "    WHEN (CampaignRuleDetailCalculationTypeID = 2) THEN " + costBeforeDiscount.ToString("0.000").Replace(',', '.') + "    WHEN (CampaignRuleDetailCalculationTypeID = 3) THEN " + vatIncludedCostAfterOverall.ToString("0.000").Replace(',', '.') + "    ELSE " + multipliedQuantity.ToString("0.000").Replace(',', '.') + " " + "END " + ("WHERE (ProductIn IS NULL OR ProductIn LIKE '%|" + productId + "|%') ") + ("AND (ProductOut IS NULL OR ProductOut NOT LIKE '%|" + productId + "|%') ") + ("AND (ProductGroupIn IS NULL OR ProductGroupIn LIKE '%|" + productGroupId + "|%') ") + ("AND (ProductGroupOut IS NULL OR ProductGroupOut NOT LIKE '%|" + productGroupId + "|%') ") + "AND (ExtCodePattern IS NULL OR @extCode LIKE ExtCodePattern) " + "AND (SpecodePattern IS NULL OR @speCode LIKE SpecodePattern) " + "AND (CyphcodePattern IS NULL OR @cyphCode LIKE CyphcodePattern) " + ("AND (BrandIn IS NULL OR BrandIn LIKE '%|" + brandId + "|%') ") + ("AND (BrandOut IS NULL OR BrandOut NOT LIKE '%|" + brandId + "|%') ") + ("AND (BrandGroupIn IS NULL OR BrandGroupIn LIKE '%|" + brandGroupId + "|%') ") + ("AND (BrandGroupOut IS NULL OR BrandGroupOut NOT LIKE '%|" + brandGroupId + "|%') ") + "AND Passive = -1";
                        if (activeCampaignRuleDetailIDs.Length > 0)
                            realizeSql = realizeSql + " AND ID IN (" + activeCampaignRuleDetailIDs + ")";
                        sqlCommonCommand.CommandText = realizeSql;
                        // These named parameters supply the code values for the LIKE tests. They
                        // are cleared after the update so that the insert and update commands
                        // below start with no parameters.
                        sqlCommonCommand.Parameters.Add(new SqlCommonParameter("@extCode", SqlDbType.VarChar)).Value = extCode;
                        sqlCommonCommand.Parameters.Add(new SqlCommonParameter("@speCode", SqlDbType.VarChar)).Value = speCode;
                        sqlCommonCommand.Parameters.Add(new SqlCommonParameter("@cyphCode", SqlDbType.VarChar)).Value = cyphCode;
                        sqlCommonCommand.ExecuteNonQuery();
                        sqlCommonCommand.Parameters.Clear();
                        // Uses the same match filter as the update, but keeps only details that
                        // have both a CampaignRuleID and an OrGroupID. The three ? placeholders
                        // are positional, so the parameters must be added in the order extCode,
                        // speCode, cyphCode.
                        string matchingDetailsSql = "SELECT * FROM tblCampaignRuleDetail " + ("WHERE (ProductIn IS NULL OR ProductIn LIKE '%|" + productId + "|%') ") + ("AND (ProductOut IS NULL OR ProductOut NOT LIKE '%|" + productId + "|%') ") + ("AND (ProductGroupIn IS NULL OR ProductGroupIn LIKE '%|" + productGroupId + "|%') ") + ("AND (ProductGroupOut IS NULL OR ProductGroupOut NOT LIKE '%|" + productGroupId + "|%') ") + "AND (ExtCodePattern IS NULL OR ? LIKE ExtCodePattern) " + "AND (SpecodePattern IS NULL OR ? LIKE SpecodePattern) " + "AND (CyphcodePattern IS NULL OR ? LIKE CyphcodePattern) " + ("AND (BrandIn IS NULL OR BrandIn LIKE '%|" + brandId + "|%') ") + ("AND (BrandOut IS NULL OR BrandOut NOT LIKE '%|" + brandId + "|%') ") + ("AND (BrandGroupIn IS NULL OR BrandGroupIn LIKE '%|" + brandGroupId + "|%') ") + ("AND (BrandGroupOut IS NULL OR BrandGroupOut NOT LIKE '%|" + brandGroupId + "|%') ") + "AND CampaignRuleID IS NOT NULL " + "AND OrGroupID IS NOT NULL " + "AND Passive = -1";
                        if (activeCampaignRuleDetailIDs.Length > 0)
                            matchingDetailsSql = matchingDetailsSql + " AND ID IN (" + activeCampaignRuleDetailIDs + ")";
                        SqlCommonDataAdapter sqlCommonDataAdapter = new SqlCommonDataAdapter(matchingDetailsSql, this.sqlConnection);
                        sqlCommonDataAdapter.AddParameter(new SqlCommonParameter("extCode", SqlDbType.VarChar)).Value = extCode;
                        sqlCommonDataAdapter.AddParameter(new SqlCommonParameter("speCode", SqlDbType.VarChar)).Value = speCode;
                        sqlCommonDataAdapter.AddParameter(new SqlCommonParameter("cyphCode", SqlDbType.VarChar)).Value = cyphCode;
                        DataSet dataSet = new DataSet();
                        sqlCommonDataAdapter.Fill(dataSet, "tblX");
                        foreach (DataRow detailRow in dataSet.Tables["tblX"].Rows)
                        {
                            // Writes one reservation row for each matching detail of each product.
                            // Quantity always holds the multiplied quantity with two decimals,
                            // whatever the calculation type. ItemRatio is filled in later from the
                            // detail's final Ratio.
                            sqlCommonCommand.CommandText = "INSERT INTO tmpCampaignReservedQuantity (CampaignRuleDetailID, CampaignRuleID, ProductID, Quantity, OrGroupID) VALUES (" + detailRow["ID"].ToString() + ", " + detailRow["CampaignRuleID"].ToString() + ", " + productId + ", " + multipliedQuantity.ToString("0.00").Replace(',', '.') + ", " + detailRow["OrGroupID"].ToString() + ");";
                            sqlCommonCommand.ExecuteNonQuery();
                        }
                    }
                    // Ratio becomes QuantityRealized / Quantity only for details with a positive
                    // Quantity that pass both checks. The first check: when QuantityLimit is
                    // positive, QuantityRealized must not exceed it. The second check: when
                    // CheckFactor is 1, QuantityRealized must be a whole multiple of Quantity
                    // after both values are converted to int. Example: Quantity 6 and realized 18
                    // gives a ratio of 3. With CheckFactor 1, realized 20 fails because 20 % 6 =
                    // 2, and with QuantityLimit 12, realized 18 fails. A detail that fails keeps
                    // the -1 from the reset.
                    string ratioSql = "UPDATE tblCampaignRuleDetail SET Ratio = QuantityRealized / Quantity WHERE Quantity > 0 " + "AND Passive = -1 " + "AND (QuantityLimit IS NULL OR QuantityLimit = 0 OR (QuantityLimit > 0 AND QuantityRealized <= QuantityLimit)) " + "AND (CheckFactor IS NULL OR CheckFactor = 0 OR (CheckFactor = 1 AND (CONVERT(int,QuantityRealized) % CONVERT(int,Quantity) = 0)))";
                    if (activeCampaignRuleDetailIDs.Length > 0)
                        ratioSql = ratioSql + " AND ID IN (" + activeCampaignRuleDetailIDs + ")";
                    sqlCommonCommand.CommandText = ratioSql;
                    sqlCommonCommand.ExecuteNonQuery();
                    GC.Collect();
                    // Picks details that carry a non-empty Query and whose rule row has Passive
                    // -1. Because the filter is on R.Passive, details with no matching rule row
                    // are left out even though the join is a LEFT JOIN.
                    DataTable queryDetails = this.getDataTable("SELECT D.ID AS ID, D.Query AS QUERY FROM tblCampaignRuleDetail D LEFT JOIN tblCampaignRule R ON D.CampaignRuleId = R.ID WHERE " + (activeCampaignRuleDetailIDs.Length > 0 ? "D.ID IN (" + activeCampaignRuleDetailIDs + ") AND " : "") + "R.Passive = -1 AND D.Passive = -1 AND D.Query IS NOT NULL AND DATALENGTH(D.Query) > 0;");
                    if (queryDetails != null && queryDetails.Rows != null && queryDetails.Rows.Count > 0)
                    {
                        GC.Collect();
                        // The cart is saved only when at least one stored query exists, and it is
                        // saved before any of the queries run.
                        this.SaveDataTable(dtCart);
                        foreach (DataRow dataRow in queryDetails.Rows)
                        {
                            double ratio = 0.0;
                            sqlCommonCommand.CommandText = dataRow["QUERY"].ToString();
                            // Runs the detail's own SQL text as a scalar query. Its result
                            // replaces the ratio computed above.
                            object queryResult = sqlCommonCommand.ExecuteScalar();
                            // A null result leaves the ratio at 0, not -1. A result of "2" is
                            // parsed to 2.0.
                            if (this.NotNull(queryResult))
                                ratio = Common.ParseDouble(queryResult.ToString());
                            // The placeholders are positional, so ratio must be added before id.
                            sqlCommonCommand.CommandText = "UPDATE tblCampaignRuleDetail SET Ratio = ? WHERE ID = ?;";
                            sqlCommonCommand.Parameters.Add(new SqlCommonParameter("ratio", SqlDbType.Decimal)).Value = ratio;
                            sqlCommonCommand.Parameters.Add(new SqlCommonParameter("id", SqlDbType.Int)).Value = (int)dataRow["ID"];
                            sqlCommonCommand.ExecuteNonQuery();
                            sqlCommonCommand.Parameters.Clear();
                        }
                    }
                    // Copies each active detail's final Ratio, including -1 for unmet details,
                    // onto every reservation row of that detail. A detail with no reservations
                    // updates no rows.
                    DataTable activeDetails = this.getDataTable("SELECT * FROM tblCampaignRuleDetail WHERE Passive = -1 " + (activeCampaignRuleDetailIDs.Length > 0 ? "AND ID IN (" + activeCampaignRuleDetailIDs + ")" : ""));
                    foreach (DataRow dataRow in activeDetails.Rows)
                    {
                        sqlCommonCommand.CommandText = "UPDATE tmpCampaignReservedQuantity SET ItemRatio = ? WHERE CampaignRuleDetailID = ?;";
                        sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Ratio", SqlDbType.Decimal)).Value = dataRow["Ratio"];
                        sqlCommonCommand.Parameters.Add(new SqlCommonParameter("CampaignRuleDetailID", SqlDbType.Int)).Value = (int)dataRow["ID"];
                        sqlCommonCommand.ExecuteNonQuery();
                        sqlCommonCommand.Parameters.Clear();
                    }
                    // The adapter below runs on the connection directly, so the command is no
                    // longer needed.
                    sqlCommonCommand.Dispose();
                    // Details inside an or-group count through their best (MAX) ratio per rule and
                    // group. Details with no or-group count through the worst (MIN) ratio per
                    // rule. Example: for rule 5, or-group 1 with ratios 2 and -1 yields 2, and
                    // ungrouped ratios 3 and 1 yield 1. UNION joins both sets into one table.
                    string orGroupMaxSql = "(SELECT CampaignRuleId, OrGroupId, MAX(Ratio) AS Ratio  " + "FROM tblCampaignRuleDetail  " + "WHERE Passive = -1 AND OrGroupId IS NOT NULL ";
                    if (activeCampaignRuleDetailIDs.Length > 0)
                        orGroupMaxSql = orGroupMaxSql + " AND ID IN (" + activeCampaignRuleDetailIDs + ")";
                    string ruleMinSql = orGroupMaxSql + "GROUP BY CampaignRuleId, OrGroupId) " + "UNION " + "(SELECT CampaignRuleId, OrGroupId, MIN(Ratio) AS Ratio  " + "FROM tblCampaignRuleDetail  " + "WHERE Passive = -1 AND OrGroupId IS NULL ";
                    if (activeCampaignRuleDetailIDs.Length > 0)
                        ruleMinSql = ruleMinSql + " AND ID IN (" + activeCampaignRuleDetailIDs + ")";
                    // Within each rule the rows are sorted by ratio, smallest first.
                    string ruleRatioSql = ruleMinSql + "GROUP BY CampaignRuleId, OrGroupId) " + "ORDER BY CampaignRuleId, Ratio; ";
                    SqlCommonDataAdapter ratioAdapter = new SqlCommonDataAdapter(ruleRatioSql, this.sqlConnection);
                    DataSet ratioDataSet = new DataSet();
                    ratioAdapter.Fill(ratioDataSet, "tblCampaignRuleDetail");
                    return ratioDataSet.Tables["tblCampaignRuleDetail"];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns promotions of the campaigns joined from tmpSelectedCampaigns whose Passive is -1
        /// and whose every In and Out list admits this customer. tmpSelectedCampaigns must be
        /// filled before this call, because the inner join drops promotions of campaigns not listed
        /// there. Rows are ordered by selected-campaign priority, promotion priority, campaign and
        /// xor group.
        /// </summary>
        public DataTable getCampaignPromotionTable(clsCustomer customer)
        {
            StringBuilder stringBuilder = new StringBuilder(500);
            stringBuilder.Append("SELECT CP.ID, CP.XorGroupId, CP.CampaignId, CP.CampaignRuleId, CP.Product, CP.ProductQuantity, CP.ProductGroup, CP.ProductGroupQuantity, CP.MaxApply, CP.LeftApply, CP.SelectedUnit, CP.CanMultiple, CP.ReserveUsed ");
            stringBuilder.Append("FROM tblCampaignPromotion CP ");
            stringBuilder.Append("INNER JOIN tmpSelectedCampaigns SC ON CP.CampaignId = SC.ID ");
            stringBuilder.Append("WHERE Passive = -1 ");
            // Region and city use the same pipe-delimited lists, where a NULL list admits every
            // customer.
            stringBuilder.Append("AND (CP.RegionIn IS NULL OR CP.RegionIn LIKE '%|" + customer.ShipAddress.RegionID + "|%') ");
            stringBuilder.Append("AND (CP.RegionOut IS NULL OR CP.RegionOut NOT LIKE '%|" + customer.ShipAddress.RegionID + "|%') ");
            stringBuilder.Append("AND (CP.CityIn IS NULL OR CP.CityIn LIKE '%|" + customer.ShipAddress.CityID + "|%') ");
            stringBuilder.Append("AND (CP.CityOut IS NULL OR CP.CityOut NOT LIKE '%|" + customer.ShipAddress.CityID + "|%') ");
            // Passes when the list is NULL or contains any of the customer's groups. With no
            // GroupIDs, only a NULL list passes.
            stringBuilder.Append("AND (CP.CustomerGroupIn IS NULL");
            if (customer.GroupIDs != null)
            {
                foreach (int objGroup in customer.GroupIDs)
                    stringBuilder.Append(" OR CP.CustomerGroupIn LIKE '%|" + objGroup + "|%' ");
            }
            stringBuilder.Append(") ");
            // The 1=1 seed lets each group add an AND NOT LIKE term. With no groups, any exclusion
            // list passes. With groups 3 and 7, a list |7| excludes the customer.
            stringBuilder.Append("AND (CP.CustomerGroupOut IS NULL OR (1=1");
            if (customer.GroupIDs != null)
            {
                foreach (int objGroup in customer.GroupIDs)
                    stringBuilder.Append(" AND CP.CustomerGroupOut NOT LIKE '%|" + objGroup + "|%' ");
            }
            stringBuilder.Append("))");
            stringBuilder.Append("AND (CP.CustomerIn IS NULL OR CP.CustomerIn LIKE '%|" + customer.MainID + "|%') ");
            stringBuilder.Append("AND (CP.CustomerOut IS NULL OR CP.CustomerOut NOT LIKE '%|" + customer.MainID + "|%') ");
            // A customer with a positive ParentCustomerID is checked against the parent lists by
            // its parent's id. Otherwise it is checked by its own MainID.
            if (customer.ParentCustomerID > 0)
            {
                stringBuilder.Append("AND (ParentCustomerIn IS NULL OR ParentCustomerIn LIKE '%|" + customer.ParentCustomerID + "|%') ");
                stringBuilder.Append("AND (ParentCustomerOut IS NULL OR ParentCustomerOut NOT LIKE '%|" + customer.ParentCustomerID + "|%') ");
            }
            else
            {
                stringBuilder.Append("AND (ParentCustomerIn IS NULL OR ParentCustomerIn LIKE '%|" + customer.MainID + "|%') ");
                stringBuilder.Append("AND (ParentCustomerOut IS NULL OR ParentCustomerOut NOT LIKE '%|" + customer.MainID + "|%') ");
            }
            // A pattern of '%' or NULL admits every code. The three ? placeholders are bound in
            // order from ExtCode, SpeCode and CyphCode, with null codes sent as empty strings.
            stringBuilder.Append("AND (CP.CustomerExtCodePattern IS NULL OR CP.CustomerExtCodePattern = '%' OR ? LIKE CP.CustomerExtCodePattern) ");
            stringBuilder.Append("AND (CP.CustomerSpecodePattern IS NULL OR CP.CustomerSpecodePattern = '%' OR ? LIKE CP.CustomerSpecodePattern) ");
            stringBuilder.Append("AND (CP.CustomerCyphcodePattern IS NULL OR CP.CustomerCyphcodePattern = '%' OR ? LIKE CP.CustomerCyphcodePattern) ");
            // Only group codes greater than zero add an OR term. When none are positive, only a
            // NULL list passes.
            stringBuilder.Append("AND (CP.CustomerGroupCodeDetailIn IS NULL");
            if (customer.GroupCode1 > 0)
                stringBuilder.Append(" OR CP.CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode1 + "|%'  ");
            if (customer.GroupCode2 > 0)
                stringBuilder.Append(" OR CP.CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode2 + "|%'  ");
            if (customer.GroupCode3 > 0)
                stringBuilder.Append(" OR CP.CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode3 + "|%'  ");
            if (customer.GroupCode4 > 0)
                stringBuilder.Append(" OR CP.CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode4 + "|%'  ");
            if (customer.GroupCode5 > 0)
                stringBuilder.Append(" OR CP.CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode5 + "|%'  ");
            if (customer.GroupCode6 > 0)
                stringBuilder.Append(" OR CP.CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode6 + "|%'  ");
            if (customer.GroupCode7 > 0)
                stringBuilder.Append(" OR CP.CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode7 + "|%'  ");
            if (customer.GroupCode8 > 0)
                stringBuilder.Append(" OR CP.CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode8 + "|%'  ");
            if (customer.GroupCode9 > 0)
                stringBuilder.Append(" OR CP.CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode9 + "|%'  ");
            if (customer.GroupCode10 > 0)
                stringBuilder.Append(" OR CP.CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode10 + "|%'  ");
            stringBuilder.Append(")");
            stringBuilder.Append("ORDER BY SC.Priority, CP.Priority, CP.CampaignId, CP.XorGroupId ");
            stringBuilder.Append(";");
            SqlCommonDataAdapter sqlCommonDataAdapter = new SqlCommonDataAdapter(stringBuilder.ToString(), this.sqlConnection);
            sqlCommonDataAdapter.AddParameter(new SqlCommonParameter("p1", SqlDbType.VarChar)).Value = (customer.ExtCode != null ? customer.ExtCode : "");
            sqlCommonDataAdapter.AddParameter(new SqlCommonParameter("p2", SqlDbType.VarChar)).Value = (customer.SpeCode != null ? customer.SpeCode : "");
            sqlCommonDataAdapter.AddParameter(new SqlCommonParameter("p3", SqlDbType.VarChar)).Value = (customer.CyphCode != null ? customer.CyphCode : "");
            DataSet dataSet = new DataSet();
            sqlCommonDataAdapter.Fill(dataSet, "tblCampaignPromotion");
            DataTable dataTable = dataSet.Tables["tblCampaignPromotion"];
            return dataTable;
        }

        /// <summary>
        /// Builds a clsPaymentTypes object for each payment type whose Passive is -1. A NULL column
        /// leaves that field at its default.
        /// </summary>
        public ArrayList getPaymentTypes()
        {
            ArrayList arrayList = new ArrayList();
            SqlCommonCommand sqlCommonCommand = this.sqlConnection.CreateCommand();
            sqlCommonCommand.CommandType = CommandType.Text;
            sqlCommonCommand.CommandText = "select ID,NAME from tblPaymentTypes WHERE Passive = -1;";
            SqlCommonDataReader sqlCommonDataReader = sqlCommonCommand.ExecuteReader();
            while (sqlCommonDataReader.Read())
            {
                clsPaymentTypes clsPaymentTypes = new clsPaymentTypes();
                if (!sqlCommonDataReader.IsDBNull(0))
                    clsPaymentTypes.id = sqlCommonDataReader.GetInt32(0);
                if (!sqlCommonDataReader.IsDBNull(1))
                    clsPaymentTypes.name = sqlCommonDataReader.GetString(1);
                arrayList.Add(clsPaymentTypes);
            }
            sqlCommonDataReader.Close();
            sqlCommonCommand.Dispose();
            return arrayList;
        }

        /// <summary>
        /// Counts every payment type row with no Passive filter. Any failure while reading the
        /// result, such as an empty table, returns 1. Errors thrown by getDataTable itself are not
        /// caught here.
        /// </summary>
        public int GetCountPaymentTypes()
        {
            DataTable dataTable = this.getDataTable("SELECT COUNT(*) FROM tblPaymentTypes");
            try
            {
                return Convert.ToInt32(dataTable.Rows[0][0]);
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>
        /// Returns payments with the given Cancel flag whose visit finished on the working day.
        /// Style 20 converted to 10 characters gives the visit's finish date as yyyy-mm-dd.
        /// </summary>
        public ArrayList getDailyPaymentDetail(int cancel)
        {
            ArrayList arrayList = new ArrayList();
            SqlCommonCommand sqlCommonCommand = this.sqlConnection.CreateCommand();
            sqlCommonCommand.CommandType = CommandType.Text;
            sqlCommonCommand.CommandText = "select PD.ID,PD.PaymentDate,PD.Amount,PD.VisitID,PD.PaymentTypeID,PD.DocumentBeginNo,PD.Cancel from tblPaymentDetail PD INNER JOIN tblVisit V ON PD.VisitId = V.ID WHERE PD.Passive = -1 and PD.Cancel = " + cancel + " and CONVERT(nvarchar(10),V.FinishTime, 20 ) = '";
            // In HotSell mode the day comes from the daily operation begin date. Otherwise it is
            // today's date.
            if (Settings.HotSell)
                sqlCommonCommand.CommandText = sqlCommonCommand.CommandText + this.getDailyOperationBeginDate() + "';";
            else
                sqlCommonCommand.CommandText = sqlCommonCommand.CommandText + DateTime.Today.ToString("yyyy-MM-dd ") + "'; ";
            SqlCommonDataReader sqlCommonDataReader = sqlCommonCommand.ExecuteReader();
            while (sqlCommonDataReader.Read())
            {
                clsPaymentDetail clsPaymentDetail = new clsPaymentDetail();
                if (!sqlCommonDataReader.IsDBNull(0))
                    clsPaymentDetail.ID = sqlCommonDataReader.GetInt32(0);
                if (!sqlCommonDataReader.IsDBNull(1))
                    clsPaymentDetail.PaymentDate = sqlCommonDataReader.GetDateTime(1);
                if (!sqlCommonDataReader.IsDBNull(2))
                    clsPaymentDetail.Amount = sqlCommonDataReader.GetInt64(2);
                if (!sqlCommonDataReader.IsDBNull(3))
                    clsPaymentDetail.VisitID = sqlCommonDataReader.GetInt32(3);
                if (!sqlCommonDataReader.IsDBNull(4))
                    clsPaymentDetail.PaymentType = sqlCommonDataReader.GetInt32(4);
                if (!sqlCommonDataReader.IsDBNull(5))
                    clsPaymentDetail.DocumenBeginNo = sqlCommonDataReader.GetString(5);
                if (!sqlCommonDataReader.IsDBNull(6))
                    clsPaymentDetail.cancel = sqlCommonDataReader.GetInt32(6);
                arrayList.Add(clsPaymentDetail);
            }
            sqlCommonDataReader.Close();
            sqlCommonCommand.Dispose();
            return arrayList;
        }

        /// <summary>
        /// Returns the CustomerID of the visit, or 0 when no visit has that ID or the column is
        /// NULL.
        /// </summary>
        public int Visit(int Id)
        {
            int customerId = 0;
            SqlCommonCommand sqlCommonCommand = this.sqlConnection.CreateCommand();
            sqlCommonCommand.CommandType = CommandType.Text;
            sqlCommonCommand.CommandText = "select CustomerID from tblVisit where ID = " + Id + ";";
            SqlCommonDataReader sqlCommonDataReader = sqlCommonCommand.ExecuteReader();
            if (sqlCommonDataReader.Read() && !sqlCommonDataReader.IsDBNull(0))
                customerId = sqlCommonDataReader.GetInt32(0);
            sqlCommonDataReader.Close();
            sqlCommonCommand.Dispose();
            return customerId;
        }

        /// <summary>
        /// Returns orders with the given Cancel flag and ReturnSentWait 0 whose OrderDate falls in
        /// the working-day window. Columns are read by ordinal from SELECT *, so the mapping
        /// depends on the column order of tblOrderList.
        /// </summary>
        public ArrayList getOrderLists(int cancel)
        {
            ArrayList arrayList = new ArrayList();
            SqlCommonCommand sqlCommonCommand = this.sqlConnection.CreateCommand();
            sqlCommonCommand.CommandType = CommandType.Text;
            string begineDate = this.getDailyOperationBeginDate();
            string endDate = this.theNextDay.ToString("yyyy-MM-dd");
            // An empty begin date, or any OrderState other than -1, switches the window to today
            // through tomorrow. Otherwise it runs from the operation begin date to theNextDay.
            // BETWEEN includes both ends, so an order stamped exactly at midnight at the start of
            // the end day is included.
            if (begineDate == "" || Settings.OrderState != -1)
            {
                DateTime now = DateTime.Now;
                begineDate = now.ToString("yyyy-MM-dd");
                now = DateTime.Now;
                DateTime dateTime2 = now.AddDays(1.0);
                endDate = dateTime2.ToString("yyyy-MM-dd");
            }
            sqlCommonCommand.CommandText = "Select * FROM tblOrderList WHERE (OrderDate BETWEEN '" + begineDate + "' AND '" + endDate + "') and ReturnSentWait=0 and Cancel = " + cancel + ";";
            SqlCommonDataReader sqlCommonDataReader = sqlCommonCommand.ExecuteReader();
            while (sqlCommonDataReader.Read())
            {
                clsOrderList clsOrderList = new clsOrderList();
                if (!sqlCommonDataReader.IsDBNull(1))
                    clsOrderList.customerID = sqlCommonDataReader.GetInt32(1);
                if (!sqlCommonDataReader.IsDBNull(2))
                    clsOrderList.discountPer = sqlCommonDataReader.GetInt32(2);
                if (!sqlCommonDataReader.IsDBNull(3))
                    clsOrderList.totalPrice = sqlCommonDataReader.GetInt64(3);
                if (!sqlCommonDataReader.IsDBNull(4))
                    clsOrderList.totalDiscount = sqlCommonDataReader.GetInt64(4);
                if (!sqlCommonDataReader.IsDBNull(5))
                    clsOrderList.totalVat = sqlCommonDataReader.GetInt64(5);
                if (!sqlCommonDataReader.IsDBNull(6))
                    clsOrderList.netPrice = sqlCommonDataReader.GetInt64(6);
                if (!sqlCommonDataReader.IsDBNull(8))
                    clsOrderList.orderDate = sqlCommonDataReader.GetDateTime(8).ToString("yyyy-MM-dd HH:mm:ss");
                if (!sqlCommonDataReader.IsDBNull(9))
                    clsOrderList.ShipDate = sqlCommonDataReader.GetDateTime(9).ToString("yyyy-MM-dd HH:mm:ss");
                if (!sqlCommonDataReader.IsDBNull(10))
                    clsOrderList.PayTermID = sqlCommonDataReader.GetInt32(10);
                if (!sqlCommonDataReader.IsDBNull(11))
                    clsOrderList.payTermPer = sqlCommonDataReader.GetInt32(11);
                if (!sqlCommonDataReader.IsDBNull(12))
                    clsOrderList.OrderType = sqlCommonDataReader.GetInt32(12);
                if (!sqlCommonDataReader.IsDBNull(13))
                    clsOrderList.ReturnSentWait = sqlCommonDataReader.GetInt32(13);
                if (!sqlCommonDataReader.IsDBNull(16))
                    clsOrderList.SelectedCampaignId = sqlCommonDataReader.GetInt32(16);
                if (!sqlCommonDataReader.IsDBNull(20))
                    clsOrderList.DocumentBeginNo = sqlCommonDataReader.GetString(20);
                if (!sqlCommonDataReader.IsDBNull(22))
                    clsOrderList.OrderTypeId = sqlCommonDataReader.GetInt32(22);
                if (!sqlCommonDataReader.IsDBNull(24))
                    clsOrderList.rCostBeforeDiscounts = sqlCommonDataReader.GetDouble(24);
                if (!sqlCommonDataReader.IsDBNull(25))
                    clsOrderList.rVatBeforeDiscounts = sqlCommonDataReader.GetDouble(25);
                if (!sqlCommonDataReader.IsDBNull(26))
                    clsOrderList.rRCostAfterOveritemDiscounts = sqlCommonDataReader.GetDouble(26);
                if (!sqlCommonDataReader.IsDBNull(27))
                    clsOrderList.rRVatAfterOveritemDiscounts = sqlCommonDataReader.GetDouble(27);
                if (!sqlCommonDataReader.IsDBNull(28))
                    clsOrderList.rCostAfterOverAll = sqlCommonDataReader.GetDouble(28);
                if (!sqlCommonDataReader.IsDBNull(29))
                    clsOrderList.rVatAfterOverAll = sqlCommonDataReader.GetDouble(29);
                if (!sqlCommonDataReader.IsDBNull(34))
                    clsOrderList.Uniqueid = sqlCommonDataReader.GetString(34);
                // Runs one more query for each order to load its lines, keyed on column 0. This
                // happens while the reader is still open.
                clsOrderList.order = this.getOrderDetails(sqlCommonDataReader.GetInt32(0));
                arrayList.Add(clsOrderList);
            }
            sqlCommonDataReader.Close();
            sqlCommonCommand.Dispose();
            return arrayList;
        }
    }
}
