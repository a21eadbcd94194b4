/*
 * Reads and writes the application's local database through the shared sqlConnection field of the
 * partial clsDB class. It covers a price and van-stock lookup, in-store task lists, brand and
 * product pick lists, a GPS buffer table that is appended to, read back whole and cleared whole,
 * and the campaign queries that pick the campaigns a customer and payment term qualify for. The
 * two campaign queries build the same WHERE clause from pipe-delimited In/Out list columns. The
 * last two methods fill the tmpSelectedCampaigns and tmpCampaignReservedQuantity tables with the
 * chosen campaigns.
 */
using System;
using System.Data;
using System.Windows.Forms;

using bravaNia.SqlCommon;
using bravaNia.DTO;
using bravaNia.Utils;

namespace bravaNia.DB
{
    public partial class clsDB
    {
        #region Product

        /// <summary>
        /// Returns one row per price-list entry for in-stock products, with the price rounded, the
        /// van stock and the product ID. The rows are ordered by product, then by CompanyID and
        /// price-list ID descending, so a reader can take the first row per product.
        /// </summary>
        public DataTable getPriceVanStockTable()
        {
            // The lowest CompanyID present in tblProduct is fetched first, because the price
            // filter further down always admits price rows of that company.
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "SELECT MIN(CompanyID) FROM tblProduct;";
            object o = cmd.ExecuteScalar();
            int minCompanyId = 0;

            // An empty tblProduct gives NULL here, which leaves minCompanyId at 0, so only price
            // rows with a null or zero CompanyID can pass the company filter.
            if (o != null && o != DBNull.Value)
            {
                minCompanyId = Convert.ToInt32(o);
            }

            string query = "";
            // Stored prices are scaled by 0.000001 before rounding, so a stored 12500000 comes
            // back as 12.5. Every Pattern1 to Pattern7 column must be null, empty or '%', which
            // keeps only price rows with no pattern restriction. Because the WHERE clause also
            // tests PL.Passive and the PL dates, a product with no matching price-list row is
            // dropped despite the LEFT JOIN.
            query = "SELECT Round(PL.Price*0.000001, " + Settings.PriceRoundDigits + ") as R_PRICE, P.VanStock as VAN_STOCK, P.Id as PRODUCT_ID FROM tblProduct P LEFT JOIN tblPriceList PL ON PL.ProductId = P.Id WHERE (Pattern1 IS NULL OR Pattern1 = '%' OR Pattern1 = '') " +
                        " AND (Pattern2 IS NULL OR Pattern2 = '%' OR Pattern2 = '') " +
                        " AND (Pattern3 IS NULL OR Pattern3 = '%' OR Pattern3 = '') " +
                        " AND (Pattern4 IS NULL OR Pattern4 = '%' OR Pattern4 = '') " +
                        " AND (Pattern5 IS NULL OR Pattern5 = '%' OR Pattern5 = '') " +
                        " AND (Pattern6 IS NULL OR Pattern6 = '%' OR Pattern6 = '') " +
                        " AND (Pattern7 IS NULL OR Pattern7 = '%' OR Pattern7 = '') " +
                " AND P.Passive = -1 " +
                " AND PL.Passive = -1 " +
                " AND GetDate() Between PL.BeginDate AND PL.EndDate " +
                " AND P.VanStock > 0 ";

            // With a logged-in CompanyID of 3 and a minimum of 1, the filter becomes IN (1, 3).
            // With no positive CompanyID, only the minimum company and null-company prices are
            // allowed.
            if (SalesmanLogged.CompanyID > 0)
            {
                query = query + " AND (PL.CompanyID IS NULL OR PL.CompanyID IN (" + minCompanyId + ", "+ SalesmanLogged.CompanyID + "))";
            }
            else
            {
                query = query + " AND (PL.CompanyID IS NULL OR PL.CompanyID IN (" + minCompanyId + "))";
            }
            query += " Order By PL.ProductID, PL.CompanyID DESC, PL.ID DESC;";

            SqlCommonDataAdapter da = new SqlCommonDataAdapter(query, sqlConnection);
            DataSet ds = new DataSet();
            da.Fill(ds, "tblPriceVanStock");
            DataTable dt = ds.Tables["tblPriceVanStock"];

            return dt;
        }

        #endregion // Product

        #region Task
        /// <summary>
        /// Lists the in-store task assignments that target this customer or one of its groups and
        /// have no result row with StateId 51 for the customer. The result has columns ID, the
        /// assignment ID, and Task, ordered by assignment ID.
        /// </summary>
        public DataTable getInstoreTasksTable(clsCustomer customer)
        {
            string query = "SELECT ita.ID as ID, it.Task as Task FROM tblInstoreTask it, tblInstoreTaskAssignment ita ";
            query += " WHERE it.ID = ita.InstoreTaskId " +
                " AND it.Passive = -1 " +
                " AND ita.Passive = -1 ";
            // CustomerId holds a pipe-delimited list, so '%|5|%' matches a stored "|3|5|9|" but
            // not "|15|". This opens a parenthesis that the group clauses extend with OR and that
            // is closed after the loop.
            query += " AND ((ita.CustomerId LIKE  '%|" + customer.MainID + "|%' ) ";

            // With no group IDs, only the direct customer match can select an assignment.
            if (customer.GroupIDs != null)
            {
                foreach (int groupID in customer.GroupIDs)
                {
                    query += "  OR ( CustomerGroupId LIKE '%|" + groupID + "|%' ) ";
                }
            }

            query += " ) ";
            // The exclusion uses customer.ID while the inclusion above uses customer.MainID, so
            // the two IDs are compared against different columns.
            query += " AND ita.ID NOT IN (select InstoreTaskAssignmentId from tblInstoreTaskResult where StateId=51 and CustomerId= " + customer.ID + ") "; 
            query += " ORDER BY ita.ID";

            SqlCommonDataAdapter da = new SqlCommonDataAdapter(query, sqlConnection);
            DataSet ds = new DataSet();
            da.Fill(ds, "tblTasks");
            DataTable dtCustomersReduce = ds.Tables["tblTasks"];

            return dtCustomersReduce;
        }

        /// <summary>
        /// Loads full task details for the given assignment IDs into an ArrayList of clsTask. The
        /// input array must not be null, since its Length is read first.
        /// </summary>
        public System.Collections.ArrayList getInstoreTasks(int[] instoreTaskAssignmentArray)
        {
            System.Collections.ArrayList arrTask = new System.Collections.ArrayList();
            // An empty array returns an empty list without a query, which also avoids an invalid
            // "IN ()" clause.
            if (instoreTaskAssignmentArray.Length < 1)
                return arrTask;

            // Builds the IN list text, for example { 3, 8, 11 } becomes " (3,8,11) ". A comma is
            // added only when another element follows.
            string IdArray = " (";
            for (int i = 0; i < instoreTaskAssignmentArray.Length; i++)
            {
                IdArray += instoreTaskAssignmentArray[i].ToString();
                if (i + 1 < instoreTaskAssignmentArray.Length)
                    IdArray += ",";
            }
            IdArray += ") ";

            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // Columns by position are the assignment ID, deadline, task text, product name, brand
            // name and product group tree name. The reads below use these indexes, so reordering
            // the SELECT breaks them.
            cmd.CommandText = "Select ita.Id, ita.Deadline, it.Task, p.Name ,b.Name,pgt.Name FROM tblInstoreTask it INNER JOIN tblInstoreTaskAssignment ita ON it.Id = ita.InstoreTaskId " + 
                "LEFT JOIN tblProduct p ON p.ID = it.ProductId left join tblBrand b  on it.BrandId  = b.Id " +
                "left join tblProductGroup pg on it.ProductGroupId=pg.ID left join tblProductGroupTree pgt on it.ProductGroupTreeId=pgt.Id " +
                "where ita.Id IN " + IdArray + "  ORDER BY ita.ID;";
            SqlCommonDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                clsTask tsk = new clsTask();
                // The task is added before its fields are set. A NULL column leaves that field at
                // its default value.
                arrTask.Add(tsk);
                if (!dr.IsDBNull(0))
                    tsk.InstoreTaskAssignmentId = dr.GetInt32(0);
                if (!dr.IsDBNull(1))
                    tsk.Deadline = dr.GetDateTime(1).ToString();
                if (!dr.IsDBNull(2))
                    tsk.Task = dr.GetString(2);
                if (!dr.IsDBNull(3))
                    tsk.ProductName = dr.GetString(3);
                if (!dr.IsDBNull(4))
                    tsk.BrandName = dr.GetString(4);
                if (!dr.IsDBNull(5))
                    tsk.ProductGroupTreeName = dr.GetString(5);

            }
            dr.Close();
            cmd.Dispose();
            return arrTask;
        }
        #endregion // Task

        #region Location
        /// <summary>
        /// Returns the non-passive brands sorted by name, with an extra first row of ID 0 and a
        /// fixed label inserted at index 0, so the list always starts with that entry even when it
        /// has no brands.
        /// </summary>
        public DataTable getBrandTable()
        {
            SqlCommonDataAdapter da = new SqlCommonDataAdapter("SELECT ID, Name FROM tblBrand WHERE Passive = -1 ORDER BY Name", sqlConnection);
            DataSet ds = new DataSet();
            da.Fill(ds, "tblBrand");
            DataTable dtBrand = ds.Tables["tblBrand"];
            DataRow dr = dtBrand.NewRow();
            dr[0] = 0;
            dr[1] = " - TÜMÜ -";
            dtBrand.Rows.InsertAt(dr, 0);

            return dtBrand;
        }

        /// <summary>
        /// Returns ID and Name of every product with the given brand, without any Passive filter.
        /// An unknown brand ID gives an empty table.
        /// </summary>
        public DataTable getBrandsProductTable(int brandId)
        {
            SqlCommonDataAdapter da = new SqlCommonDataAdapter("SELECT ID, Name FROM tblProduct WHERE BrandId = " + brandId, sqlConnection);
            DataSet ds = new DataSet();
            da.Fill(ds, "tblProduct");
            DataTable dt = ds.Tables["tblProduct"];

            return dt;
        }

        #endregion // Location

        #region GPS
        /// <summary>
        /// Appends one GPS fix to tblGPS. The six ? markers are bound in the order the parameters
        /// are added, which matches the column list, so the two must change together.
        /// </summary>
        public void saveGPSData(double latitude, double longitude, double altitude, double speed, double bearing, DateTime dt)
        {
            SqlCommonCommand cmdp = sqlConnection.CreateCommand();
            cmdp.CommandType = CommandType.Text;
            cmdp.CommandText = "INSERT INTO tblGPS(Latitude, Longitude, Altitude, Speed, Bearing, AtTime)";
            cmdp.CommandText += "VALUES (?, ?, ?, ?, ?, ?);";
           
            cmdp.Parameters.Add(new SqlCommonParameter("Latitude", SqlDbType.Float)).Value = latitude;
            cmdp.Parameters.Add(new SqlCommonParameter("Longitude", SqlDbType.Float)).Value = longitude;
            cmdp.Parameters.Add(new SqlCommonParameter("Altitude", SqlDbType.Float)).Value = altitude;
            cmdp.Parameters.Add(new SqlCommonParameter("Speed", SqlDbType.Float)).Value = speed;
            cmdp.Parameters.Add(new SqlCommonParameter("Bearing", SqlDbType.Float)).Value = bearing;
            cmdp.Parameters.Add(new SqlCommonParameter("AtTime", SqlDbType.DateTime)).Value = dt;

            cmdp.ExecuteNonQuery();            
            cmdp.Dispose();
        }

        /// <summary>
        /// Returns an open reader over every buffered GPS row, with columns in the order Latitude,
        /// Longitude, Altitude, Speed, Bearing, AtTime. The caller must read and close it, because
        /// neither the reader nor its command is closed here.
        /// </summary>
        public SqlCommonDataReader getGPSDataReader()
        {
            try
            {
                SqlCommonCommand cmdp = sqlConnection.CreateCommand();
                cmdp.CommandType = CommandType.Text;
                cmdp.CommandText = "Select Latitude, Longitude, Altitude, Speed, Bearing, AtTime FROM tblGPS;";
                
                SqlCommonDataReader dr = cmdp.ExecuteReader();
                
                return dr;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Empties tblGPS completely, including any rows saved after the last read, so anything not
        /// yet read is lost.
        /// </summary>
        public void deleteGPSData()
        {
            SqlCommonCommand cmdp = sqlConnection.CreateCommand();
            cmdp.CommandType = CommandType.Text;
            cmdp.CommandText = "DELETE FROM tblGPS;";
            cmdp.ExecuteNonQuery();
            cmdp.Dispose();
        }
        #endregion // GPS

        #region Campaign
        /// <summary>
        /// Returns the IDs of the campaigns that apply to this customer and payment term as one
        /// comma-joined string. Its WHERE clause is the same as in getCampaignTable, so a filter
        /// change must be made in both methods to keep the ID list and the table consistent.
        /// </summary>
        public string getActiveCampaignIDs(clsCustomer customer, int paytermId, int paytermGroupId, string paytermExtCode)
        {
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder(500);

            sbSql.Append("SELECT ID ");
            sbSql.Append("FROM tblCampaign ");
            sbSql.Append("WHERE  ");
            // Each In column is a pipe-delimited list of allowed IDs and each Out column is a list
            // of excluded IDs. A NULL column places no limit in either direction.
            sbSql.Append("(Passive = -1) AND (Active = -1) ");
            sbSql.Append("AND (BeginDate IS NULL OR BeginDate <= GETDATE()) ");
            sbSql.Append("AND (EndDate IS NULL OR EndDate >= GETDATE()) ");

            sbSql.Append("AND (RegionIn IS NULL OR RegionIn LIKE '%|" + customer.ShipAddress.RegionID + "|%') ");
            sbSql.Append("AND (RegionOut IS NULL OR RegionOut NOT LIKE '%|" + customer.ShipAddress.RegionID + "|%') ");

            sbSql.Append("AND (CityIn IS NULL OR CityIn LIKE '%|" + customer.ShipAddress.CityID + "|%') ");
            sbSql.Append("AND (CityOut IS NULL OR CityOut NOT LIKE '%|" + customer.ShipAddress.CityID + "|%') ");

            // If any of the customer's groups appears in CustomerGroupIn, the campaign passes.
            // With no groups, only campaigns whose CustomerGroupIn is NULL can pass.
            sbSql.Append("AND (CustomerGroupIn IS NULL");
            if (customer.GroupIDs != null)
            {
                foreach (int customerGroupID in customer.GroupIDs)
                {
                    sbSql.Append(" OR CustomerGroupIn LIKE '%|" + customerGroupID + "|%' ");
                }
            }
            sbSql.Append(") ");

            // The 1=1 seed lets each group add an AND NOT LIKE term. Every group must be absent
            // from CustomerGroupOut, and with no groups the test reduces to 1=1 and excludes
            // nothing.
            sbSql.Append("AND (CustomerGroupOut IS NULL OR (1=1");
            if (customer.GroupIDs != null)
            {
                foreach (int customerGroupID in customer.GroupIDs)
                {
                    sbSql.Append(" AND CustomerGroupOut NOT LIKE '%|" + customerGroupID + "|%' ");
                }
            }
            sbSql.Append("))");

            sbSql.Append("AND (CustomerIn IS NULL OR CustomerIn LIKE '%|" + customer.MainID + "|%') ");
            sbSql.Append("AND (CustomerOut IS NULL OR CustomerOut NOT LIKE '%|" + customer.MainID + "|%') ");
            // A customer with a positive ParentCustomerID is matched on its parent. Otherwise its
            // own MainID is tested against the ParentCustomer lists.
            if (customer.ParentCustomerID > 0)
            {
                sbSql.Append("AND (ParentCustomerIn IS NULL OR ParentCustomerIn LIKE '%|" + customer.ParentCustomerID + "|%') ");
                sbSql.Append("AND (ParentCustomerOut IS NULL OR ParentCustomerOut NOT LIKE '%|" + customer.ParentCustomerID + "|%') ");
            }
            else
            {
                sbSql.Append("AND (ParentCustomerIn IS NULL OR ParentCustomerIn LIKE '%|" + customer.MainID + "|%') ");
                sbSql.Append("AND (ParentCustomerOut IS NULL OR ParentCustomerOut NOT LIKE '%|" + customer.MainID + "|%') ");
            }
            // A campaign of Type 8 is kept only when its ID appears as an ApplyCampaignID in
            // tblCampaignRelation. Every other type passes this test.
            sbSql.Append("AND NOT (Type = 8 AND ID NOT IN (Select ApplyCampaignID from tblCampaignRelation) )");

            sbSql.Append("AND (PaytermGroupIn IS NULL OR PaytermGroupIn LIKE '%|" + paytermGroupId + "|%') ");
            sbSql.Append("AND (PaytermGroupOut IS NULL OR PaytermGroupOut NOT LIKE '%|" + paytermGroupId + "|%') ");

            sbSql.Append("AND (PaytermIn IS NULL OR PaytermIn LIKE '%|" + paytermId + "|%') ");
            sbSql.Append("AND (PaytermOut IS NULL OR PaytermOut NOT LIKE '%|" + paytermId + "|%') ");

            // The four ? markers are positional values tested against LIKE patterns stored on the
            // campaign. A pattern of '%' or NULL accepts any value.
            sbSql.Append("AND (CustomerExtCodePattern IS NULL OR CustomerExtCodePattern = '%' OR ? LIKE CustomerExtCodePattern) ");
            sbSql.Append("AND (CustomerSpecodePattern IS NULL OR CustomerSpecodePattern = '%' OR ? LIKE CustomerSpecodePattern) ");
            sbSql.Append("AND (CustomerCyphcodePattern IS NULL OR CustomerCyphcodePattern = '%' OR ? LIKE CustomerCyphcodePattern) ");
            sbSql.Append("AND (PaytermExtCodePattern IS NULL OR PaytermExtCodePattern = '%' OR ? LIKE PaytermExtCodePattern) ");

            // Only group codes above zero are tested. If all ten are zero, only campaigns with a
            // NULL CustomerGroupCodeDetailIn pass, and any one listed code is enough.
            sbSql.Append("AND (CustomerGroupCodeDetailIn IS NULL");
            if (customer.GroupCode1 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode1 + "|%'  ");
            }
            if (customer.GroupCode2 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode2 + "|%'  ");
            }
            if (customer.GroupCode3 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode3 + "|%'  ");
            }
            if (customer.GroupCode4 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode4 + "|%'  ");
            }
            if (customer.GroupCode5 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode5 + "|%'  ");
            }
            if (customer.GroupCode6 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode6 + "|%'  ");
            }
            if (customer.GroupCode7 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode7 + "|%'  ");
            }
            if (customer.GroupCode8 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode8 + "|%'  ");
            }
            if (customer.GroupCode9 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode9 + "|%'  ");
            }
            if (customer.GroupCode10 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode10 + "|%'  ");
            }
            sbSql.Append(")");

            sbSql.Append(";");

            SqlCommonDataAdapter da = new SqlCommonDataAdapter(sbSql.ToString(), sqlConnection);

            // These values fill the ? markers in the order the pattern clauses were appended:
            // customer ext code, special code, cyph code, then payterm ext code. Null becomes an
            // empty string, so a pattern such as 'A%' fails while '%' still passes.
            da.AddParameter(new SqlCommonParameter("p1", SqlDbType.NVarChar)).Value = (customer.ExtCode != null ? customer.ExtCode : "");
            da.AddParameter(new SqlCommonParameter("p2", SqlDbType.NVarChar)).Value = (customer.SpeCode != null ? customer.SpeCode : "");
            da.AddParameter(new SqlCommonParameter("p3", SqlDbType.NVarChar)).Value = (customer.CyphCode != null ? customer.CyphCode : "");
            da.AddParameter(new SqlCommonParameter("p4", SqlDbType.NVarChar)).Value = (paytermExtCode != null ? paytermExtCode : "");

            DataSet ds = new DataSet();
            da.Fill(ds, "tblCampaign");

            DataTable dtCampaign = ds.Tables["tblCampaign"];

            // Rows with IDs 4 and 7 first give "4,7," and the trim turns that into "4,7". With no
            // rows the result is an empty string.
            string activeCampaignIDs = "";
            foreach (DataRow dr in dtCampaign.Rows)
            {
                activeCampaignIDs += dr["ID"].ToString() + ",";
            }
            activeCampaignIDs = activeCampaignIDs.TrimEnd(new char[] {','});

            return activeCampaignIDs;
        }

        /// <summary>
        /// Returns the full rows (ID, Name, Type, Description, Priority, dates and ApplyCountLimit)
        /// for the same set of campaigns that getActiveCampaignIDs selects.
        /// </summary>
        public DataTable getCampaignTable(clsCustomer customer, int paytermId, int paytermGroupId, string paytermExtCode)
        {
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder(500);

            sbSql.Append("SELECT ID, Name, Type, Description, Priority, BeginDate, EndDate, ApplyCountLimit ");
            sbSql.Append("FROM tblCampaign ");
            sbSql.Append("WHERE  ");
            sbSql.Append("(Passive = -1) AND (Active = -1) ");
            sbSql.Append("AND (BeginDate IS NULL OR BeginDate <= GETDATE()) ");
            sbSql.Append("AND (EndDate IS NULL OR EndDate >= GETDATE()) ");

            sbSql.Append("AND (RegionIn IS NULL OR RegionIn LIKE '%|" + customer.ShipAddress.RegionID + "|%') ");
            sbSql.Append("AND (RegionOut IS NULL OR RegionOut NOT LIKE '%|" + customer.ShipAddress.RegionID + "|%') ");

            sbSql.Append("AND (CityIn IS NULL OR CityIn LIKE '%|" + customer.ShipAddress.CityID + "|%') ");
            sbSql.Append("AND (CityOut IS NULL OR CityOut NOT LIKE '%|" + customer.ShipAddress.CityID + "|%') ");

            // A customer with no groups matches only campaigns whose CustomerGroupIn is NULL.
            sbSql.Append("AND (CustomerGroupIn IS NULL");
            if (customer.GroupIDs != null)
            {
                foreach (int customerGroupID in customer.GroupIDs)
                {
                    sbSql.Append(" OR CustomerGroupIn LIKE '%|" + customerGroupID + "|%' ");
                }
            }
            sbSql.Append(") ");

            // Every group of the customer must be absent from CustomerGroupOut. With no groups the
            // test is just 1=1.
            sbSql.Append("AND (CustomerGroupOut IS NULL OR (1=1");
            if (customer.GroupIDs != null)
            {
                foreach (int customerGroupID in customer.GroupIDs)
                {
                    sbSql.Append(" AND CustomerGroupOut NOT LIKE '%|" + customerGroupID + "|%' ");
                }
            }
            sbSql.Append("))");

            sbSql.Append("AND (CustomerIn IS NULL OR CustomerIn LIKE '%|" + customer.MainID + "|%') ");
            sbSql.Append("AND (CustomerOut IS NULL OR CustomerOut NOT LIKE '%|" + customer.MainID + "|%') ");
            // The parent's ID is used when one is set, otherwise the customer's own MainID.
            if (customer.ParentCustomerID > 0)
            {
                sbSql.Append("AND (ParentCustomerIn IS NULL OR ParentCustomerIn LIKE '%|" + customer.ParentCustomerID + "|%') ");
                sbSql.Append("AND (ParentCustomerOut IS NULL OR ParentCustomerOut NOT LIKE '%|" + customer.ParentCustomerID + "|%') ");
            }
            else
            {
                sbSql.Append("AND (ParentCustomerIn IS NULL OR ParentCustomerIn LIKE '%|" + customer.MainID + "|%') ");
                sbSql.Append("AND (ParentCustomerOut IS NULL OR ParentCustomerOut NOT LIKE '%|" + customer.MainID + "|%') ");
            }
            // Type 8 campaigns are kept only when tblCampaignRelation lists them as an
            // ApplyCampaignID.
            sbSql.Append("AND NOT (Type = 8 AND ID NOT IN (Select ApplyCampaignID from tblCampaignRelation) )");

            sbSql.Append("AND (PaytermGroupIn IS NULL OR PaytermGroupIn LIKE '%|" + paytermGroupId + "|%') ");
            sbSql.Append("AND (PaytermGroupOut IS NULL OR PaytermGroupOut NOT LIKE '%|" + paytermGroupId + "|%') ");

            sbSql.Append("AND (PaytermIn IS NULL OR PaytermIn LIKE '%|" + paytermId + "|%') ");
            sbSql.Append("AND (PaytermOut IS NULL OR PaytermOut NOT LIKE '%|" + paytermId + "|%') ");

            sbSql.Append("AND (CustomerExtCodePattern IS NULL OR CustomerExtCodePattern = '%' OR ? LIKE CustomerExtCodePattern) ");
            sbSql.Append("AND (CustomerSpecodePattern IS NULL OR CustomerSpecodePattern = '%' OR ? LIKE CustomerSpecodePattern) ");
            sbSql.Append("AND (CustomerCyphcodePattern IS NULL OR CustomerCyphcodePattern = '%' OR ? LIKE CustomerCyphcodePattern) ");
            sbSql.Append("AND (PaytermExtCodePattern IS NULL OR PaytermExtCodePattern = '%' OR ? LIKE PaytermExtCodePattern) ");

            // Only positive group codes add an OR term, so a customer with no codes matches only a
            // NULL CustomerGroupCodeDetailIn.
            sbSql.Append("AND (CustomerGroupCodeDetailIn IS NULL");
            if (customer.GroupCode1 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode1 + "|%'  ");
            }
            if (customer.GroupCode2 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode2 + "|%'  ");
            }
            if (customer.GroupCode3 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode3 + "|%'  ");
            }
            if (customer.GroupCode4 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode4 + "|%'  ");
            }
            if (customer.GroupCode5 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode5 + "|%'  ");
            }
            if (customer.GroupCode6 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode6 + "|%'  ");
            }
            if (customer.GroupCode7 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode7 + "|%'  ");
            }
            if (customer.GroupCode8 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode8 + "|%'  ");
            }
            if (customer.GroupCode9 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode9 + "|%'  ");
            }
            if (customer.GroupCode10 > 0)
            {
                sbSql.Append(" OR CustomerGroupCodeDetailIn LIKE '%|" + customer.GroupCode10 + "|%'  ");
            }
            sbSql.Append(")");

            sbSql.Append(";");

            SqlCommonDataAdapter da = new SqlCommonDataAdapter(sbSql.ToString(), sqlConnection);

            // Bound in the same order as the four ? pattern markers. A null source value is sent
            // as an empty string.
            da.AddParameter(new SqlCommonParameter("p1", SqlDbType.NVarChar)).Value = (customer.ExtCode != null ? customer.ExtCode : "");
            da.AddParameter(new SqlCommonParameter("p2", SqlDbType.NVarChar)).Value = (customer.SpeCode != null ? customer.SpeCode : "");
            da.AddParameter(new SqlCommonParameter("p3", SqlDbType.NVarChar)).Value = (customer.CyphCode != null ? customer.CyphCode : "");
            da.AddParameter(new SqlCommonParameter("p4", SqlDbType.NVarChar)).Value = (paytermExtCode != null ? paytermExtCode : "");

            DataSet ds = new DataSet();
            da.Fill(ds, "tblCampaign");
            DataTable dt = ds.Tables["tblCampaign"];

            return dt;
        }

        /// <summary>
        /// Writes one tmpCampaignReservedQuantity row per detail of the given campaign rule,
        /// copying each detail's Ratio into CurrentRatio under the given campaign ID. A rule with
        /// no details writes nothing.
        /// </summary>
        public void setCurrentCampaignToReserve(int campaignID, int campaignRuleID, DataTable dtCart)
        {
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;

            cmd.CommandText = "SELECT * FROM tblCampaignRuleDetail where CampaignRuleID = " + campaignRuleID;
            SqlCommonDataReader dr = cmd.ExecuteReader();
            // The INSERT texts are collected first and run only after the reader is closed,
            // because the same command object is reused for them.
            System.Collections.ArrayList inserts = new System.Collections.ArrayList();
            while (dr.Read())
            {
                string sql = "INSERT INTO tmpCampaignReservedQuantity(CampaignID, CampaignRuleDetailID, CurrentRatio) VALUES (" + campaignID + ", " + dr["ID"] + ", " + dr["Ratio"] + ");";
                inserts.Add(sql);
            }

            dr.Close();
            foreach (string sql in inserts)
            {
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
            cmd.Dispose();
        }

        /// <summary>
        /// Replaces the contents of tmpSelectedCampaigns with the given campaigns. The table is
        /// emptied first, so a null argument or an empty table leaves it empty.
        /// </summary>
        public void setSelectedCampaignsTable(DataTable campaigns)
        {
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;

            cmd.CommandText = "DELETE FROM tmpSelectedCampaigns;";
            cmd.ExecuteNonQuery();

            if (campaigns != null)
            {
                foreach (DataRow dr in campaigns.Rows)
                {
                    // Each row needs an ID value. A Priority that NotNull rejects is written as 0,
                    // so a row with ID 12 and no priority inserts (12, 0).
                    string sql = "INSERT INTO tmpSelectedCampaigns(ID, Priority) VALUES (" + dr["ID"] + ", " + (NotNull(dr["Priority"]) ? dr["Priority"].ToString() : "0") + ");";
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }

            cmd.Dispose();
        }
            #endregion // Campaign
    }
}
