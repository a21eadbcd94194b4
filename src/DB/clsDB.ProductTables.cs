/*
 * Builds SQL text for product, company and price lookups and runs each through a
 * SqlCommonDataAdapter on the shared sqlConnection, returning the DataTable it fills. Most product
 * methods branch on Settings.ShowProductWithoutCustomerGroup. When it is false, groups and
 * products are filtered through tblCustomerGroupProduct rows, optionally only those of the given
 * customer groups. When it is true, the same flags are read from tblProduct instead. The price
 * methods first read the lowest CompanyID in tblProduct and accept price rows for that company,
 * for the logged-in salesman's company, or for no company. The parameterless
 * getOrderProductGroupTable keeps its result in OrderProductGroupTable and hands out copies.
 */
using System;
using bravaNia.SqlCommon;
using System.Data;
using bravaNia.DTO;
using bravaNia.Utils;

namespace bravaNia.DB
{
	public partial class clsDB
	{
    /// <summary>
    /// Returns distinct product groups (ID, Name, DisplayOrder) that hold at least one product with
    /// Passive = -1 whose brand belongs to the brand group selectedbrandid, sorted by DisplayOrder.
    /// Despite the parameter name, the value is compared with tblBrandGroup.ID, reached through
    /// tblProduct.BrandId and tblBrand.BrandGroupId.
    /// </summary>
    public  DataTable getOrderProductBrandGroupAndProductGroupComboBoxDataTable(int[] customerGroupIDs, int selectedbrandid)
    {
        string queryText = "";

        if (!Settings.ShowProductWithoutCustomerGroup)
        {
            // Turns the IDs into a parenthesised IN list, e.g. {4, 7} gives "(4,7)" and {9} gives
            // "(9)". An empty array gives "(0)", so the IN clause still has a value and stays
            // valid SQL.
            string cgList = "(";
            for (int i = 0; i < customerGroupIDs.Length; i++)
            {
                cgList += customerGroupIDs[i].ToString();
                if (i + 1 < customerGroupIDs.Length)
                    cgList += ",";
            }
            if(customerGroupIDs.Length==0)
                cgList += "0";
            cgList += ")";

            // Customer-group branch: IsOrder, IsForeign and Passive are read from the
            // tblCustomerGroupProduct row, not from the product, and only rows of the listed
            // customer groups count. DISTINCT collapses the repeats that the joins produce when a
            // group has many products or customer-group rows.
            queryText = "" +
               "SELECT DISTINCT " +
                    "tblProductGroup.ID, " +
                    "tblProductGroup.Name, " +
                    "tblProductGroup.DisplayOrder " +
               "FROM tblProductGroup " +
                   "RIGHT JOIN tblCustomerGroupProduct cgp ON cgp.ProductGroupId = tblProductGroup.ID " +
                   "INNER JOIN tblProduct P ON P.GroupId=tblProductGroup.ID " +
                   "INNER JOIN tblBrand B ON P.BrandId=B.ID " +
                   "INNER JOIN tblBrandGroup BG ON B.BrandGroupId=BG.ID " +
                "WHERE " +
                    "cgp.IsOrder = 1 " +
                    "AND cgp.IsForeign = 0 " +
                    "AND cgp.Passive = -1 " +
                    "AND P.Passive=-1 " +
                    "AND cgp.CustomerGroupID IN " + cgList +
                    " AND BG.ID=" +selectedbrandid.ToString() + "  ORDER BY tblProductGroup.DisplayOrder;";
        }
        else
        {
            // Without customer groups the order flags come from tblProduct, and the group itself
            // must also have Passive = -1.
            queryText = "" +
                "SELECT DISTINCT " +
                    "tblProductGroup.ID, " +
                    "tblProductGroup.Name, " +
                    "tblProductGroup.DisplayOrder " +
                "FROM tblProductGroup " +
                   "INNER JOIN tblProduct P ON P.GroupId=tblProductGroup.ID " +
                   "INNER JOIN tblBrand B ON P.BrandId=B.ID " +
                   "INNER JOIN tblBrandGroup BG ON B.BrandGroupId=BG.ID " +
                "WHERE " +
                    "P.IsOrder = 1 " +
                    "AND P.IsForeign = 0 " +
                    "AND tblProductGroup.Passive = -1 " +
                    "AND P.Passive=-1 " +
                    "AND BG.ID=" +selectedbrandid.ToString() + "  ORDER BY tblProductGroup.DisplayOrder;";
        }

        
        SqlCommonDataAdapter da = new SqlCommonDataAdapter(queryText, sqlConnection);
        DataSet ds = new DataSet();

        // The name given to Fill is the key used on the next line to fetch the table back, so the
        // two strings must change together.
        da.Fill(ds, "tblProductGroupBrandDataTable");
        DataTable table = ds.Tables["tblProductGroupBrandDataTable"];
        return table;
    }
    /// <summary>
    /// Same result shape as the brand-group version above, but selectedbrandid is matched directly
    /// against tblProduct.BrandId, so no brand or brand-group joins are needed.
    /// </summary>
    public  DataTable getOrderProductBrandAndProductGroupComboBoxDataTable(int[] customerGroupIDs, int selectedbrandid)
    {
        string queryText = "";

        if (!Settings.ShowProductWithoutCustomerGroup)
        {
            string cgList = "(";
            for (int i = 0; i < customerGroupIDs.Length; i++)
            {
                cgList += customerGroupIDs[i].ToString();
                if (i + 1 < customerGroupIDs.Length)
                    cgList += ",";
            }
            if(customerGroupIDs.Length==0)
                cgList += "0";
            cgList += ")";

            // Requires a tblCustomerGroupProduct row for the group that is orderable, not foreign,
            // has Passive = -1 and belongs to one of the listed customer groups, plus a product of
            // the chosen brand with Passive = -1.
            queryText = "" +
               "SELECT DISTINCT " +
                    "tblProductGroup.ID, " +
                    "tblProductGroup.Name, " +
                    "tblProductGroup.DisplayOrder " +
               "FROM tblProductGroup " +
                   "INNER JOIN tblCustomerGroupProduct cgp ON cgp.ProductGroupId = tblProductGroup.ID " +
                   "INNER JOIN tblProduct P ON P.GroupId=tblProductGroup.ID " +
                "WHERE " +
                    "cgp.IsOrder = 1 " +
                    "AND cgp.IsForeign = 0 " +
                    "AND cgp.Passive = -1 " +
                     "AND P.Passive=-1 " +
                    "AND cgp.CustomerGroupID IN " + cgList +
                    " AND P.BrandId=" +selectedbrandid.ToString() + "  ORDER BY tblProductGroup.DisplayOrder;";
        }
        else
        {
            queryText = "" +
                "SELECT DISTINCT " +
                    "tblProductGroup.ID, " +
                    "tblProductGroup.Name, " +
                    "tblProductGroup.DisplayOrder " +
                "FROM tblProductGroup " +
                   "INNER JOIN tblProduct P ON P.GroupId=tblProductGroup.ID " +
                "WHERE " +
                    "P.IsOrder = 1 " +
                    "AND P.IsForeign = 0 " +
                    "AND tblProductGroup.Passive = -1 " +
                    "AND P.Passive=-1 " +
                    "AND P.BrandId=" +selectedbrandid.ToString() + "  ORDER BY tblProductGroup.DisplayOrder;";
        }

        
        SqlCommonDataAdapter da = new SqlCommonDataAdapter(queryText, sqlConnection);
        DataSet ds = new DataSet();

        da.Fill(ds, "tblProductGroupBrandDataTable");
        DataTable table = ds.Tables["tblProductGroupBrandDataTable"];
        return table;
    }

    /// <summary>
    /// Overload without customer groups. In the customer-group branch any matching
    /// tblCustomerGroupProduct row qualifies a group, whatever its CustomerGroupID. Unlike the
    /// array overload, neither branch filters on tblProductGroup.Passive.
    /// </summary>
    public  DataTable getOrderProductBrandAndProductGroupComboBoxDataTable(int selectedbrandid)
    {
        string queryText = "";

        if (!Settings.ShowProductWithoutCustomerGroup)
        {
            queryText = "" +
               "SELECT DISTINCT " +
                    "tblProductGroup.ID, " +
                    "tblProductGroup.Name, " +
                    "tblProductGroup.DisplayOrder " +
               "FROM tblProductGroup " +
                   "INNER JOIN tblCustomerGroupProduct cgp ON cgp.ProductGroupId = tblProductGroup.ID " +
                   "INNER JOIN tblProduct P ON P.GroupId=tblProductGroup.ID " +
                "WHERE " +
                    "cgp.IsOrder = 1 " +
                    "AND cgp.IsForeign = 0 " +
                    "AND cgp.Passive = -1 " +
                     "AND P.Passive=-1 " +
                    " AND P.BrandId=" +selectedbrandid.ToString() + "  ORDER BY tblProductGroup.DisplayOrder;";
        }
        else
        {
            queryText = "" +
                "SELECT DISTINCT " +
                    "tblProductGroup.ID, " +
                    "tblProductGroup.Name, " +
                    "tblProductGroup.DisplayOrder " +
                "FROM tblProductGroup " +
                   "INNER JOIN tblProduct P ON P.GroupId=tblProductGroup.ID " +
                "WHERE " +
                    "P.IsOrder = 1 " +
                    "AND P.IsForeign = 0 " +
                    "AND P.Passive=-1 " +
                    "AND P.BrandId=" +selectedbrandid.ToString() + "  ORDER BY tblProductGroup.DisplayOrder;";
        }

        
        SqlCommonDataAdapter da = new SqlCommonDataAdapter(queryText, sqlConnection);
        DataSet ds = new DataSet();

        da.Fill(ds, "tblProductGroupBrandDataTable");
        DataTable table = ds.Tables["tblProductGroupBrandDataTable"];
        return table;
    }

    /// <summary>
    /// Brand-group overload without customer groups. Groups are kept when one of their products
    /// belongs to a brand whose BrandGroupId equals selectedbrandid, and any customer group's
    /// orderable row qualifies them.
    /// </summary>
    public  DataTable getOrderProductBrandGroupAndProductGroupComboBoxDataTable(int selectedbrandid)
    {
        string queryText = "";

        if (!Settings.ShowProductWithoutCustomerGroup)
        {
            queryText = "" +
               "SELECT DISTINCT " +
                    "tblProductGroup.ID, " +
                    "tblProductGroup.Name, " +
                    "tblProductGroup.DisplayOrder " +
               "FROM tblProductGroup " +
                   "INNER JOIN tblCustomerGroupProduct cgp ON cgp.ProductGroupId = tblProductGroup.ID " +
                   "INNER JOIN tblProduct P ON P.GroupId=tblProductGroup.ID " +
                   "INNER JOIN tblBrand brnd ON brnd.ID=P.BrandID " + 
                   "INNER JOIN tblBrandGroup BG on brnd.BrandGroupId = BG.Id " +
                "WHERE " +
                    "cgp.IsOrder = 1 " +
                    "AND cgp.IsForeign = 0 " +
                    "AND cgp.Passive = -1 " +
                    "AND P.Passive=-1 " +
                    " AND BG.Id=" +selectedbrandid.ToString() + "  ORDER BY tblProductGroup.DisplayOrder;";
        }
        else
        {
            queryText = "" +
                "SELECT DISTINCT " +
                    "tblProductGroup.ID, " +
                    "tblProductGroup.Name, " +
                    "tblProductGroup.DisplayOrder " +
                "FROM tblProductGroup " +
                   "INNER JOIN tblProduct P ON P.GroupId=tblProductGroup.ID " +
                   "INNER JOIN tblBrand brnd ON brnd.ID=P.BrandID " + 
                   "INNER JOIN tblBrandGroup BG on brnd.BrandGroupId = BG.Id " +
                "WHERE " +
                    "P.IsOrder = 1 " +
                    "AND P.IsForeign = 0 " +
                    "AND P.Passive=-1 " +
                    "AND BG.Id=" +selectedbrandid.ToString() + "  ORDER BY tblProductGroup.DisplayOrder;";
        }

        
        SqlCommonDataAdapter da = new SqlCommonDataAdapter(queryText, sqlConnection);
        DataSet ds = new DataSet();

        da.Fill(ds, "tblProductGroupBrandDataTable");
        DataTable table = ds.Tables["tblProductGroupBrandDataTable"];
        return table;
    }

		/// <summary>
		/// Lists companies that have a parent company. A companyId above 0 narrows the list to the
		/// direct children of that company, e.g. 3 returns the rows whose ParentCompanyID is 3. A
		/// companyId of 0 or below returns every sub-company. The "-" placeholder is replaced on
		/// both paths before the query runs.
		/// </summary>
		public DataTable getSubCompanyTable(int companyId)
		{
			string queryText = "-";

			if (companyId > 0)
			{
				queryText = "SELECT Id, Name FROM tblCompany WHERE ParentCompanyID IS NOT NULL AND";
				queryText += " ParentCompanyID = " + companyId.ToString();
			}
			else
				queryText = "SELECT Id, Name FROM tblCompany WHERE ParentCompanyID IS NOT NULL";

			SqlCommonDataAdapter da = new SqlCommonDataAdapter(queryText, sqlConnection);
			DataSet ds = new DataSet();

			da.Fill(ds, "tblCustomerSubCompany");
			DataTable table = ds.Tables["tblCustomerSubCompany"];
			return table;
		}

		/// <summary>
		/// Lists top-level companies, i.e. those with a NULL ParentCompanyID. A subCompanyId above
		/// 0 keeps only the parent of that company: if company 12 has ParentCompanyID 3, the row
		/// for company 3 comes back. If 12 is itself top-level, the subquery yields NULL, IN
		/// matches nothing and the table is empty.
		/// </summary>
		public DataTable getCompanyTable(int subCompanyId)
		{
			string queryText = "-";

			if (subCompanyId > 0)
			{
				queryText = "SELECT Id, Name FROM tblCompany WHERE ParentCompanyID IS NULL AND";
				queryText += " ID IN (SELECT ParentCompanyID FROM tblCompany WHERE ID = " + subCompanyId + ")";
			}
			else
				queryText = "SELECT Id, Name FROM tblCompany WHERE ParentCompanyID IS NULL";

			SqlCommonDataAdapter da = new SqlCommonDataAdapter(queryText, sqlConnection);
			DataSet ds = new DataSet();

			da.Fill(ds, "tblCustomerCompany");
			DataTable table = ds.Tables["tblCustomerCompany"];
			return table;
		}

		/// <summary>
		/// Product groups available for ordering, with no brand filter, sorted by DisplayOrder. The
		/// customer-group list is built the same way as in the brand methods, with "(0)" for an
		/// empty array.
		/// </summary>
		public DataTable getOrderProductGroupTable(int[] customerGroupIDs)
		{
			string queryText = "";

			if (!Settings.ShowProductWithoutCustomerGroup)
			{
				string cgList = "(";
				for (int i = 0; i < customerGroupIDs.Length; i++)
				{
					cgList += customerGroupIDs[i].ToString();
					if (i + 1 < customerGroupIDs.Length)
						cgList += ",";
				}
				if (customerGroupIDs.Length == 0)
					cgList += "0";
				cgList += ")";

				// Only the customer-group row is checked here. Products are not joined, so a group
				// qualifies through an orderable row even if none of its products has Passive =
				// -1.
				queryText = "" +
				   "SELECT DISTINCT " +
						"tblProductGroup.ID, " +
						"tblProductGroup.Name, " +
						"tblProductGroup.DisplayOrder " +
				   "FROM tblProductGroup " +
					   "INNER JOIN tblCustomerGroupProduct cgp ON cgp.ProductGroupId = tblProductGroup.ID " +
					"WHERE " +
						"cgp.IsOrder = 1 " +
						"AND cgp.IsForeign = 0 " +
						"AND cgp.Passive = -1 " +
						"AND cgp.CustomerGroupID IN " + cgList + " ORDER BY tblProductGroup.DisplayOrder;";
			}
			else
			{
				// A group qualifies when it has Passive = -1 and at least one product that is
				// orderable, not foreign and has Passive = -1.
				queryText = "" +
					"SELECT DISTINCT " +
						"tblProductGroup.ID, " +
						"tblProductGroup.Name, " +
						"tblProductGroup.DisplayOrder " +
					"FROM tblProductGroup " +
                    "INNER JOIN tblProduct ON tblProduct.GroupID=tblProductGroup.ID " +
					"WHERE " +
						"tblProductGroup.Passive = -1 AND tblProduct.IsOrder = 1 " +
						"AND tblProduct.IsForeign = 0 AND tblProduct.Passive = -1 ORDER BY tblProductGroup.DisplayOrder;";
			}

			SqlCommonDataAdapter da = new SqlCommonDataAdapter(queryText, sqlConnection);
			DataSet ds = new DataSet();

			da.Fill(ds, "tblProductGroup");
			DataTable table = ds.Tables["tblProductGroup"];
			return table;
		}

		/// <summary>
		/// Built once and kept in OrderProductGroupTable. Later calls skip the database and return
		/// a copy of the stored table, so Settings.ShowProductWithoutCustomerGroup is read only on
		/// the first call. Customer groups are not restricted in either branch.
		/// </summary>
		public DataTable getOrderProductGroupTable()
		{
            if (OrderProductGroupTable == null)
            {
		    string queryText = "";

		    if (!Settings.ShowProductWithoutCustomerGroup)
		    {
		        queryText = "" +
		                    "SELECT DISTINCT " +
		                    "tblProductGroup.ID, " +
		                    "tblProductGroup.Name, " +
		                    "tblProductGroup.DisplayOrder " +
		                    "FROM tblProductGroup " +
		                    "INNER JOIN tblCustomerGroupProduct cgp ON cgp.ProductGroupId = tblProductGroup.ID " +
		                    "WHERE " +
		                    "cgp.IsOrder = 1 " +
		                    "AND cgp.IsForeign = 0 " +
		                    "AND cgp.Passive = -1 ORDER BY tblProductGroup.DisplayOrder;";
		    }
		    else
		    {
		        queryText = "" +
		                    "SELECT DISTINCT " +
		                    "tblProductGroup.ID, " +
		                    "tblProductGroup.Name, " +
		                    "tblProductGroup.DisplayOrder " +
		                    "FROM tblProductGroup " +
                            "INNER JOIN tblProduct ON tblProduct.GroupID=tblProductGroup.ID " +
		                    "WHERE " +
		                    "tblProductGroup.Passive = -1 AND tblProduct.IsOrder = 1 " +
		                    "AND tblProduct.IsForeign = 0 AND tblProduct.Passive = -1 ORDER BY tblProductGroup.DisplayOrder;";
		    }

		    SqlCommonDataAdapter da = new SqlCommonDataAdapter(queryText, sqlConnection);
		    DataSet ds = new DataSet();

		    da.Fill(ds, "tblProductGroup");
            OrderProductGroupTable = ds.Tables["tblProductGroup"];
            
            // Adds a first row with ID -1 and the localized "all" text from Resource.Get. Columns
            // are set by position, 0 being ID and 1 being Name as in the SELECT, and DisplayOrder
            // is left empty. The row is part of the cached table, so every copy starts with it.
            DataRow newRow = OrderProductGroupTable.NewRow();
            newRow[0] = -1;
            newRow[1] = Resource.Get("frmOrderGrid.allcombo");
            OrderProductGroupTable.Rows.InsertAt(newRow, 0);        
           
            // A copy is returned so that callers who change their table, such as binding it to a
            // combo box and editing it, leave the cached table untouched.
            return OrderProductGroupTable.Copy();
            }
            else
            {
                return OrderProductGroupTable.Copy();
            }
		}

		/// <summary>
		/// Returns the product rows used by the order grid, with highlighted products first and
		/// then by display order. The customer-group IDs become a plain comma list that goes inside
		/// the query's own parentheses, e.g. {5, 8} gives "5,8"; an empty array gives "0".
		/// </summary>
		public DataTable getGridProductsTable(int[] customerGroupsID)
		{
			string customerGroups = string.Empty;
			if (customerGroupsID.Length > 0)
			{
				foreach (int cust in customerGroupsID)
				{
					// The first ID is appended without a leading comma and later ones with one, so
					// {5, 8, 2} builds "5", then "5,8", then "5,8,2".
					if (string.IsNullOrEmpty(customerGroups))
					{
						customerGroups += cust.ToString();
					}
					else
					{
						customerGroups += "," + cust.ToString();
					}
				}
			}
			else
			{
				customerGroups = "0";
			}

			string query = string.Empty;
			if (!Settings.ShowProductWithoutCustomerGroup)
			{
				// Customer-group branch: ID, group, name, stock alert and display order come from
				// tblCustomerGroupProduct. Rows repeated across the listed customer groups
				// collapse in GROUP BY when the grouped columns agree. IS_HIGHLIGHT is the MAX of
				// the bitwise OR of the product and customer-group flags, so with 0/1 flags a
				// product highlighted in either place in any collapsed row gets 1. DISPLAY_ORDER
				// is the largest order among the collapsed rows.
				query = "SELECT DISTINCT CGP.ProductID AS ID, CGP.ProductGroupID AS GROUP_ID, CGP.ProductName AS NAME, ";
				query += "P.ExtCode AS CODE, CGP.StockAlert AS STOCK_ALERT, CONVERT(INT, MAX(P.IsHighLight | CGP.IsHighLight)) AS IS_HIGHLIGHT, MAX(CGP.DisplayOrder) as DISPLAY_ORDER, ";
				query += "P.ContentAmount as CONTENT_AMOUNT,VanStock as VAN_STOCK,FirmStock as FIRM_STOCK, P.Specode AS SPECODE, P.CyphCode AS CYPHCODE, P.BrandId AS BRAND_ID, BG.Id AS BRAND_GROUP_ID, ";
				query += "P.MinimumOrderQuantity as MINIMUM_ORDER_QUANTITY, P.OrderQuantityFactor as ORDER_QUANTITY_FACTOR, CPI.IsFavorited AS IS_FAVORITED ";
				query += "FROM tblCustomerGroupProduct CGP LEFT JOIN tblProduct P ON P.ID = CGP.ProductID ";
				query += "LEFT JOIN tblBrand B on P.BrandId = B.Id ";
				query += "LEFT JOIN tblBrandGroup BG on B.BrandGroupId = BG.Id ";
				query += "LEFT JOIN tblCompanyProductInfo CPI on P.ID = CPI.ProductID ";
				query += "WHERE CGP.Status = 1 AND CGP.Passive = -1 AND CGP.IsOrder = 1 AND CGP.IsForeign = 0 AND CGP.CustomerGroupId IN ( " + customerGroups + " ) AND ProductTypeID=1 AND P.Passive = -1 ";
				// Sales window: the product is kept when the current server time lies between
				// SalesBeginDate and SalesEndDate, or when both dates are NULL. If only one date
				// is NULL, BETWEEN is unknown and the product is dropped.
				query += "AND ((Getdate() BETWEEN P.SalesBeginDate AND P.SalesEndDate) OR (P.SalesBeginDate IS NULL AND P.SalesEndDate IS NULL)) ";
				query += "GROUP BY CGP.ProductID, CGP.ProductGroupID, CGP.ProductName, P.ExtCode, CGP.StockAlert, CPI.IsFavorited, ";
				query += "P.ContentAmount,VanStock,FirmStock,P.Specode,P.CyphCode,P.BrandId,P.MinimumOrderQuantity,P.OrderQuantityFactor,BG.Id ";
				query += "ORDER BY IS_HIGHLIGHT DESC, DISPLAY_ORDER;";
			}
			else
			{
				// Without customer groups every field comes from tblProduct, and customerGroups
				// plays no part in the query. Both branches return the same column aliases, so
				// callers can read either result the same way.
				query = "SELECT DISTINCT P.ID, P.GroupId AS GROUP_ID, P.Name AS NAME, ";
				query += "P.ExtCode AS CODE, P.StockAlert AS STOCK_ALERT, CONVERT(INT, P.IsHighLight) AS IS_HIGHLIGHT, P.DisplayOrder as DISPLAY_ORDER, ";
				query += "P.ContentAmount as CONTENT_AMOUNT,VanStock as VAN_STOCK,FirmStock as FIRM_STOCK, P.Specode AS SPECODE, P.CyphCode AS CYPHCODE, P.BrandId AS BRAND_ID, BG.Id AS BRAND_GROUP_ID, ";
				query += "P.MinimumOrderQuantity as MINIMUM_ORDER_QUANTITY, P.OrderQuantityFactor as ORDER_QUANTITY_FACTOR, CPI.IsFavorited AS IS_FAVORITED ";
				query += "FROM tblProduct P ";
				query += "LEFT JOIN tblBrand B on P.BrandId = B.Id ";
				query += "LEFT JOIN tblBrandGroup BG on B.BrandGroupId = BG.Id ";
				query += "LEFT JOIN tblCompanyProductInfo CPI on P.ID = CPI.ProductID ";
				query += "WHERE  ProductTypeID=1 AND P.Passive = -1 ";
				query += "AND ((Getdate() BETWEEN P.SalesBeginDate AND P.SalesEndDate) OR (P.SalesBeginDate IS NULL AND P.SalesEndDate IS NULL)) ";
				query += "GROUP BY P.ID, P.GroupId, P.Name, P.ExtCode, P.StockAlert,P.IsHighlight, CPI.IsFavorited, ";
				query += "P.DisplayOrder,P.ContentAmount,VanStock,FirmStock,P.Specode,P.CyphCode,P.BrandId,P.MinimumOrderQuantity,P.OrderQuantityFactor,BG.Id ORDER BY IS_HIGHLIGHT DESC, DISPLAY_ORDER;";
			}

			SqlCommonDataAdapter da = new SqlCommonDataAdapter(query, sqlConnection);
			DataSet ds = new DataSet();

			da.Fill(ds, "tblProduct");
			DataTable table = ds.Tables["tblProduct"];

			return table;
		}

		/// <summary>
		/// Doubles each single quote so the text can be placed inside a '...' SQL literal, e.g.
		/// O'Neil becomes O''Neil. Null becomes an empty string.
		/// </summary>
		private static string EscapeSqlLiteral(string value)
		{
			if (value == null)
				return "";
			return value.Replace("'", "''");
		}
		
		/// <summary>
		/// Returns the price rows that apply to a product whose attributes are extCode, speCode,
		/// tradingGroup and speCode2 to speCode5. Each PatternN column is a patindex pattern tested
		/// against one of these values. A NULL, '%' or empty pattern matches anything, and patindex
		/// &gt; 0 means the value matches, e.g. Pattern1 'AB%' accepts extCode "AB12".
		/// </summary>
		public DataTable getPriceTable(string extCode, string speCode, int paytermId, string tradingGroup, string speCode2, string speCode3, string speCode4, string speCode5)
		{
			if (extCode == null) extCode = "";
			if (speCode == null) speCode = "";

			SqlCommonCommand c = sqlConnection.CreateCommand();
			c.CommandType = CommandType.Text;
			// ExecuteScalar gives null when there are no rows and DBNull when MIN finds no
			// non-null CompanyID. Both cases leave parentCompanyId at 0.
			c.CommandText = "SELECT MIN(CompanyID) FROM tblProduct;";
			object iObj = c.ExecuteScalar();
			int parentCompanyId = 0;
			if (iObj != null && iObj != System.DBNull.Value)
				parentCompanyId = Convert.ToInt32(iObj);

			// Price is scaled down by one million, rounded to Settings.PriceRoundDigits decimals
			// and scaled back up. With 2 digits, 1234567890 becomes 1234.56789, then 1234.57, then
			// 1234570000.
			string queryText = "SELECT ProductID, Round(Price*0.000001, " + Settings.PriceRoundDigits + ")*1000000, CurrencyId, PaytermID,VatIncluded,VatAmount,VatAmountPart1,VatAmountPart2 FROM tblPriceList WHERE Passive = -1 ";
			queryText += " AND (Pattern1 IS NULL OR Pattern1 = '%' OR Pattern1 = '' OR patindex(Pattern1, '" + EscapeSqlLiteral(extCode) + "') > 0)";
			queryText += " AND (Pattern2 IS NULL OR Pattern2 = '%' OR Pattern2 = '' OR patindex(Pattern2, '" + EscapeSqlLiteral(speCode) + "') > 0)";
			queryText += " AND (Pattern3 IS NULL OR Pattern3 = '%' OR Pattern3 = '' OR patindex(Pattern3, '" + EscapeSqlLiteral(tradingGroup) + "') > 0)";
			queryText += " AND (Pattern4 IS NULL OR Pattern4 = '%' OR Pattern4 = '' OR patindex(Pattern4, '" + EscapeSqlLiteral(speCode2) + "') > 0)";
			queryText += " AND (Pattern5 IS NULL OR Pattern5 = '%' OR Pattern5 = '' OR patindex(Pattern5, '" + EscapeSqlLiteral(speCode3) + "') > 0)";
			queryText += " AND (Pattern6 IS NULL OR Pattern6 = '%' OR Pattern6 = '' OR patindex(Pattern6, '" + EscapeSqlLiteral(speCode4) + "') > 0)";
			queryText += " AND (Pattern7 IS NULL OR Pattern7 = '%' OR Pattern7 = '' OR patindex(Pattern7, '" + EscapeSqlLiteral(speCode5) + "') > 0)";
			// A paytermId of 0 or below adds no payterm filter. Otherwise only rows for that
			// payterm or with no payterm are kept.
			if (paytermId > 0)
				queryText += " AND (PaytermID IS NULL OR PaytermID = " + paytermId + ")";
			// Company filter: rows without a company, rows for the lowest product CompanyID, and
			// rows for the salesman's own company when it is above 0.
			if (SalesmanLogged.CompanyID > 0)
				queryText += " AND (CompanyID IS NULL OR CompanyID IN (" + parentCompanyId + ", " + SalesmanLogged.CompanyID + "))";
			else
				queryText += " AND (CompanyID IS NULL OR CompanyID IN (" + parentCompanyId + "))";
			// Rows are sorted by product, then by the pattern columns, CompanyID and PaytermID
			// descending, with the highest ID last among ties. In SQL Server, descending order
			// places NULLs after non-null values, so rows that set these columns come first within
			// each product.
			queryText += " AND Passive = -1 AND GetDate() Between BeginDate AND EndDate Order By ProductID, Pattern1 DESC, Pattern2 DESC, Pattern3 DESC, Pattern4 DESC, Pattern5 DESC, Pattern6 DESC, Pattern7 DESC, CompanyID DESC, PaytermID DESC, ID DESC;";

			SqlCommonDataAdapter da = new SqlCommonDataAdapter(queryText, sqlConnection);
			DataSet ds = new DataSet();

			da.Fill(ds, "tblPrice");
			DataTable table = ds.Tables["tblPrice"];
			return table;
		}

        /// <summary>
        /// Price rows for all products, joined to each product's unit so that every tblUnit column
        /// comes back alongside the price. Only rows whose seven patterns are all NULL, '%', empty
        /// or '*' qualify, so attribute-specific prices are left out, and no payterm filter is
        /// applied.
        /// </summary>
        public  DataTable getPriceTableForLoadOrder()
        {
            SqlCommonCommand c = sqlConnection.CreateCommand();
            c.CommandType = CommandType.Text;
            c.CommandText = "SELECT MIN(CompanyID) FROM tblProduct;";
            object iObj = c.ExecuteScalar();
            int parentCompanyId = 0;
            if (iObj != null && iObj != System.DBNull.Value)
                parentCompanyId = Convert.ToInt32(iObj);

            // tblPriceList, tblUnit and tblProduct are joined by the WHERE conditions. Price is
            // rounded with the same scale-round-rescale step as getPriceTable, and the price row
            // and the unit must both have Passive = -1.
            string queryText = "SELECT ProductID, Round(Price*0.000001, " + Settings.PriceRoundDigits + ")*1000000, CurrencyId, PaytermID,VatIncluded,VatAmount,VatAmountPart1,VatAmountPart2,tblUnit.* from tblPriceList,tblUnit,tblProduct WHERE tblProduct.UnitID=tblUnit.ID and tblPriceList.ProductID=tblProduct.ID and tblPriceList.Passive = -1  AND tblUnit.Passive=-1 AND   tblPriceList.Passive = -1 AND GetDate() Between tblPriceList.BeginDate AND tblPriceList.EndDate ";
            queryText += " AND (Pattern1 IS NULL OR Pattern1 = '%' OR Pattern1 = '' OR Pattern1 ='*')";
            queryText += " AND (Pattern2 IS NULL OR Pattern2 = '%' OR Pattern2 = '' OR Pattern2 ='*')";
            queryText += " AND (Pattern3 IS NULL OR Pattern3 = '%' OR Pattern3 = '' OR Pattern3 ='*')";
            queryText += " AND (Pattern4 IS NULL OR Pattern4 = '%' OR Pattern4 = '' OR Pattern4 ='*')";
            queryText += " AND (Pattern5 IS NULL OR Pattern5 = '%' OR Pattern5 = '' OR Pattern5 ='*')";
            queryText += " AND (Pattern6 IS NULL OR Pattern6 = '%' OR Pattern6 = '' OR Pattern6 ='*')";
            queryText += " AND (Pattern7 IS NULL OR Pattern7 = '%' OR Pattern7 = '' OR Pattern7 ='*')";
            if (SalesmanLogged.CompanyID > 0)
                queryText += " AND (tblPriceList.CompanyID IS NULL OR tblPriceList.CompanyID IN (" + parentCompanyId + ", " + SalesmanLogged.CompanyID + "))";
            else
                queryText += " AND (tblPriceList.CompanyID IS NULL OR tblPriceList.CompanyID IN (" + parentCompanyId + "))";
            // Within each product, rows for a higher CompanyID come first, then rows with a higher
            // price-list ID. Rows without a company sort last.
            queryText += " Order By tblPriceList.ProductID, tblPriceList.CompanyID DESC, tblPriceList.ID DESC;";

            SqlCommonDataAdapter da = new SqlCommonDataAdapter(queryText, sqlConnection);
            DataSet ds = new DataSet();

            da.Fill(ds, "tblPrice");
            DataTable table = ds.Tables["tblPrice"];
            return table;
        }

        /// <summary>
        /// Single-product version of the method above. ProductID is parsed with int.TryParse, and
        /// text that is not a number leaves productId at 0, so the query looks for product ID 0.
        /// Unlike the all-products version, the VAT columns are not selected.
        /// </summary>
        public  DataTable getPriceTableForLoadOrder(string ProductID)
        {
            SqlCommonCommand c = sqlConnection.CreateCommand();
            c.CommandType = CommandType.Text;
            c.CommandText = "SELECT MIN(CompanyID) FROM tblProduct;";
            object iObj = c.ExecuteScalar();
            int parentCompanyId = 0;
            if (iObj != null && iObj != System.DBNull.Value)
                parentCompanyId = Convert.ToInt32(iObj);

            int productId;
            int.TryParse(ProductID, out productId);

            string queryText = "SELECT ProductID, Round(Price*0.000001, " + Settings.PriceRoundDigits + ")*1000000, CurrencyId, PaytermID,tblUnit.* from tblPriceList,tblUnit,tblProduct WHERE tblProduct.ID=" + productId + " and tblProduct.UnitID=tblUnit.ID and tblPriceList.ProductID=tblProduct.ID and tblPriceList.Passive = -1  AND tblUnit.Passive=-1 AND   tblPriceList.Passive = -1 AND GetDate() Between tblPriceList.BeginDate AND tblPriceList.EndDate ";
            queryText += " AND (Pattern1 IS NULL OR Pattern1 = '%' OR Pattern1 = '' OR Pattern1 ='*')";
            queryText += " AND (Pattern2 IS NULL OR Pattern2 = '%' OR Pattern2 = ''  OR Pattern2 ='*')";
            queryText += " AND (Pattern3 IS NULL OR Pattern3 = '%' OR Pattern3 = '' OR Pattern3 ='*')";
            queryText += " AND (Pattern4 IS NULL OR Pattern4 = '%' OR Pattern4 = '' OR Pattern4 ='*')";
            queryText += " AND (Pattern5 IS NULL OR Pattern5 = '%' OR Pattern5 = '' OR Pattern5 ='*')";
            queryText += " AND (Pattern6 IS NULL OR Pattern6 = '%' OR Pattern6 = '' OR Pattern6 ='*')";
            queryText += " AND (Pattern7 IS NULL OR Pattern7 = '%' OR Pattern7 = '' OR Pattern7 ='*')";
            if (SalesmanLogged.CompanyID > 0)
                queryText += " AND (tblPriceList.CompanyID IS NULL OR tblPriceList.CompanyID IN (" + parentCompanyId + ", " + SalesmanLogged.CompanyID + "))";
            else
                queryText += " AND (tblPriceList.CompanyID IS NULL OR tblPriceList.CompanyID IN (" + parentCompanyId + "))";
            
            // Same order as the all-products version. With one product, it ranks the
            // company-specific and newer price rows first.
            queryText += " Order By tblPriceList.ProductID, tblPriceList.CompanyID DESC, tblPriceList.ID DESC;";

            SqlCommonDataAdapter da = new SqlCommonDataAdapter(queryText, sqlConnection);
            DataSet ds = new DataSet();

            da.Fill(ds, "tblPrice");
            DataTable table = ds.Tables["tblPrice"];
            return table;
        }

	}
}
