/*
 * Runs the customer-related read queries for the partial class `clsDB` on its shared
 * `sqlConnection`. It loads payments, checklist surveys, survey answers and promotion percentages,
 * and builds customer lists filtered by route type, route day, city, customer group tree, group
 * and salesman. Most methods build SQL text by concatenation. Integers are inserted directly, and
 * strings go through `escapeSqlText` first. Methods that return a `SqlCommonDataReader` hand it
 * back still open, so the caller reads it and closes it. Methods returning a `DataTable` or
 * `ArrayList` read everything before they return.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;

using bravaNia.SqlCommon;
using bravaNia.DTO;
using bravaNia;


namespace bravaNia.DB
{
	public partial class clsDB
	{
        /// <summary>
        /// Loads at most one payment row for the order and copies its non-null columns into a new
        /// `clsPayment`. If no row matches, the returned object keeps its default field values
        /// rather than being null.
        /// </summary>
        public clsPayment getPayment(int orderID)
        {
            clsPayment payment = new clsPayment();
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            
            // The order ID is an int, so it is concatenated straight into the SQL. When several
            // rows match, only the first one is read.
            sqlCommand.CommandText = "Select * FROM tblPaymentList Where OrderID = " + orderID + ";";

            SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();
            if (sqlReader.Read())
            {
                // Columns are read by ordinal position from `SELECT *`, so this mapping depends on
                // the table's column order. Column 1 is not copied into the payment.
                if (!sqlReader.IsDBNull(0))
                    payment.ID = sqlReader.GetInt32(0);
                
                if (!sqlReader.IsDBNull(2))
                    payment.BankID = sqlReader.GetInt32(2);

                if (!sqlReader.IsDBNull(3))
                    payment.Branch = sqlReader.GetString(3);
                
                if (!sqlReader.IsDBNull(4))
                    payment.CheckCreditCardNo = sqlReader.GetString(4);
                
                if (!sqlReader.IsDBNull(5))
                    payment.Owner = sqlReader.GetString(5);
                
                if (!sqlReader.IsDBNull(6))
                    payment.LicenseTypeID = sqlReader.GetInt32(6);
                
                if (!sqlReader.IsDBNull(7))
                    payment.LicenseNo = sqlReader.GetString(7);
                
                if (!sqlReader.IsDBNull(8))
                    payment.CardTypeID = sqlReader.GetInt32(8);
            }

            // The reader is closed and the command disposed before returning, so the connection
            // has no open reader when the next query runs.
            sqlReader.Close();
            sqlCommand.Dispose();

            getPaymentDetails(payment);
            
            return payment;
        }

        private void getPaymentDetails(clsPayment payment)
        { 
        }
        
        /// <summary>
        /// Returns the ID and Name of checklist surveys with Passive = -1 that either have no
        /// customer group or whose group list contains the given text. The result is filled into a
        /// `DataSet` table named `tblSurvey`.
        /// </summary>
        public DataTable getCheckListDataTable(string CustomerGroupIds)
        {
            // A survey matches if CUSTOMERGROUPID is NULL, '' or '0', or contains the argument
            // wrapped in pipes. For example, passing "5" matches a stored value of "|2|5|9|" but
            // not "|15|". Passing "2|5" matches only where 2 and 5 are stored next to each other
            // in that order.
            SqlCommonDataAdapter sqlDA = new SqlCommonDataAdapter("SELECT ID, Name FROM tblSurvey as S WHERE Passive = -1 AND IsCheckList = 1 AND (S.CUSTOMERGROUPID IS NULL OR S.CUSTOMERGROUPID='' OR S.CUSTOMERGROUPID='0' OR  S.CUSTOMERGROUPID LIKE '%|" + escapeSqlText(CustomerGroupIds) + "|%')", sqlConnection);
            DataSet dataSet = new DataSet();
            sqlDA.Fill(dataSet, "tblSurvey");
            DataTable surveyDataTable = dataSet.Tables["tblSurvey"];
            return surveyDataTable;
        }

        /// <summary>
        /// Returns the detail rows (ID, SurveyID, Type, Text) of the same checklist surveys
        /// selected by `getCheckListDataTable`, with both the survey and the detail at Passive =
        /// -1. Duplicate rows are removed before the table is returned.
        /// </summary>
        public DataTable getCheckListDetailDataTable(string CustomerGroupIds)
        {
            SqlCommonDataAdapter sqlDA = new SqlCommonDataAdapter("SELECT SD.ID, SD.SurveyID, SD.Type, SD.Text FROM tblSurveyDetails SD, tblSurvey S WHERE S.ID = SD.SurveyID AND S.IsCheckList = 1 AND S.Passive = -1 AND SD.Passive = -1  AND (S.CUSTOMERGROUPID IS NULL OR S.CUSTOMERGROUPID='' OR S.CUSTOMERGROUPID='0' OR S.CUSTOMERGROUPID LIKE '%|" + escapeSqlText(CustomerGroupIds) + "|%')", sqlConnection);
            DataSet dataSet = new DataSet();            
            sqlDA.Fill(dataSet, "tblSurveyDetails");
            DataTable surveyDetailsDataTable = dataSet.Tables["tblSurveyDetails"];
            
            // Collects every column name so that `ToTable` can compare rows on all columns
            // together.
            string[] names = new string[surveyDetailsDataTable.Columns.Count];
            for (int i = 0; i < surveyDetailsDataTable.Columns.Count; i++)
            {
                names[i] = surveyDetailsDataTable.Columns[i].ColumnName;
            }

            // With distinct = true, `ToTable` keeps one copy of each row whose values are equal in
            // every listed column. The result is a new table built from the view.
            DataTable uniqueRecords = surveyDetailsDataTable.DefaultView.ToTable(true, names);

            return uniqueRecords;
        }
        
        /// <summary>
        /// Reads every survey answer row stored for the visit into a list of `clsSurveyDetail`, one
        /// entry per row. If the visit has no rows, the list is empty.
        /// </summary>
        public ArrayList getSurveyTrans(int visitID)
        {
            ArrayList surveyList = new ArrayList();
            
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            // `SELECT *` is read by ordinal below, so the mapping of columns 1, 2 and 4 depends on
            // the column order of tblSurveyTrans.
            sqlCommand.CommandText = "SELECT * FROM tblSurveyTrans WHERE VisitID =" + visitID;

            SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();
            while (sqlReader.Read())
            {
                clsSurveyDetail surveyDetail = new clsSurveyDetail();
                // The ID comes from column 1, not column 0. Null columns leave the detail's
                // default value in place.
                if (!sqlReader.IsDBNull(1))
                    surveyDetail.ID = sqlReader.GetInt32(1);

                if (!sqlReader.IsDBNull(2))
                    surveyDetail.Reply = sqlReader.GetString(2);

                if (!sqlReader.IsDBNull(4))
                    surveyDetail.Type = sqlReader.GetInt32(4);

                surveyList.Add(surveyDetail);
            }

            sqlReader.Close();
            sqlCommand.Dispose();

            return surveyList;
        }

        /// <summary>
        /// Returns the Percentage of every promotion that is active today and matches the customer,
        /// the product and the pay term. It runs three queries in a row on one command: the
        /// customer's three codes, then the product's three codes, then the promotion lookup. A
        /// customer or product that is not found leaves its codes null.
        /// </summary>
        public ArrayList getPromotionDiscounts(int customerID, int productID, int paytermID)
        {
            ArrayList promotionList = new ArrayList();
            string sqlSelect = null;
            string customerExtCode = null;
            string customerSpeCode = null;
            string customerCyphCode = null;
            string productExtCode = null;
            string productSpeCode = null;
            string productCyphCode = null;

            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            // These three customer codes are later matched against the patterns stored in each
            // promotion row.
            sqlCommand.CommandText = "SELECT ExtCode, SpeCode, CyphCode FROM tblCustomer WHERE ID =" + customerID;

            SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();
            if (sqlReader.Read())
            {
                if (!sqlReader.IsDBNull(0))
                    customerExtCode = sqlReader.GetString(0);
                if (!sqlReader.IsDBNull(1))
                    customerSpeCode = sqlReader.GetString(1);
                if (!sqlReader.IsDBNull(2))
                    customerCyphCode = sqlReader.GetString(2);
            }
            // The reader is closed before the command text changes and `ExecuteReader` runs again
            // on the same command.
            sqlReader.Close();

            // Same three-code lookup for the product. The codes stay null when no product has this
            // ID.
            sqlCommand.CommandText = "SELECT ExtCode, SpeCode, CyphCode FROM tblProduct WHERE ID =" + productID;

            sqlReader = sqlCommand.ExecuteReader();
            if (sqlReader.Read())
            {
                if (!sqlReader.IsDBNull(0))
                    productExtCode = sqlReader.GetString(0);
                if (!sqlReader.IsDBNull(1))
                    productSpeCode = sqlReader.GetString(1);
                if (!sqlReader.IsDBNull(2))
                    productCyphCode = sqlReader.GetString(2);
            }
            sqlReader.Close();

            try
            {                
                sqlSelect = "Select Percentage FROM tblPromotion ";
                // Builds today's date as year-month-day without zero padding. For example, the
                // third day of March gives a string ending in "-3-3". The promotion must have
                // BeginDate and EndDate around that value, with both ends included by BETWEEN.
                sqlSelect = sqlSelect + "WHERE '" + System.DateTime.Now.Year + "-" + System.DateTime.Now.Month + "-" + System.DateTime.Now.Day + "' BETWEEN BeginDate AND EndDate ";
                // A NULL PaytermID on the promotion means it applies to any pay term. Otherwise
                // the promotion's PaytermID must equal the argument.
                sqlSelect = sqlSelect + "  AND (PaytermID IS NULL OR PaytermID = " + paytermID + ")";
                // Each promotion code column is a pattern, and PATINDEX returns its 1-based match
                // position in the customer's or product's code, or 0. For example, a pattern
                // '%AB%' against a code 'XAB1' gives 2, so the row passes. A NULL pattern column
                // skips the test. A null code from `escapeSqlText` concatenates as an empty
                // string, giving ''.
                sqlSelect = sqlSelect + "  AND (CustomerCode IS NULL OR PATINDEX(CustomerCode, '" + escapeSqlText(customerExtCode) + "') > 0) ";
                sqlSelect = sqlSelect + "  AND (CustomerSpeCode IS NULL OR PATINDEX(CustomerSpeCode, '" + escapeSqlText(customerSpeCode) + "') > 0) ";
                sqlSelect = sqlSelect + "  AND (CustomerCyphCode IS NULL OR PATINDEX(CustomerCyphCode, '" + escapeSqlText(customerCyphCode) + "') > 0) ";
                sqlSelect = sqlSelect + "  AND (ProductCode IS NULL OR PATINDEX(ProductCode, '" + escapeSqlText(productExtCode) + "') > 0) ";
                sqlSelect = sqlSelect + "  AND (ProductSpeCode IS NULL OR PATINDEX(ProductSpeCode, '" + escapeSqlText(productSpeCode) + "') > 0) ";
                sqlSelect = sqlSelect + "  AND (ProductCyphCode IS NULL OR PATINDEX(ProductCyphCode, '" + escapeSqlText(productCyphCode) + "') > 0) ";
                // The integer -1 is concatenated, giving the text "Passive = -1".
                sqlSelect = sqlSelect + "  AND Passive = " + -1;

                sqlCommand.CommandText = sqlSelect;

                sqlReader = sqlCommand.ExecuteReader();
                while (sqlReader.Read())
                {
                    // Each non-null Percentage is read as an Int32 and added to the list as a
                    // boxed int. Every matching promotion adds one entry, so a customer can get
                    // several.
                    if (!sqlReader.IsDBNull(0))
                        promotionList.Add(sqlReader.GetInt32(0));
                }
            }
            catch (Exception)
            {               
            }
            finally
            {
                // Runs on both the success path and the exception path, closing the last reader
                // and disposing the command.
                sqlReader.Close();
                sqlCommand.Dispose();
            }
            return promotionList;
        }

        /// <summary>
        /// Returns an open reader over all rows of tblCustomerGroupDef ordered by Name. The caller
        /// is responsible for closing it.
        /// </summary>
        public SqlCommonDataReader getCustomerGroupReader()
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandText = "Select * FROM tblCustomerGroupDef Order By Name;";

            SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();

            return sqlReader;
        }
        
        /// <summary>
        /// Returns an open reader of customers that have Status 0 and Passive -1 and that sit on at
        /// least one route entry with Passive -1 whose type shares a bit with `routeType`.
        /// </summary>
        public SqlCommonDataReader getCustomerReader(int routeType)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            
            // `(CR.RouteType & routeType) > 0` is a bit test. For example, with routeType 3, a
            // RouteType of 2 matches (2 & 3 = 2) and a RouteType of 4 does not (4 & 3 = 0). EXISTS
            // keeps each customer at most once no matter how many route rows match.
            sqlCommand.CommandText = "Select DISTINCT C.ID, C.Name, A.Address1, A.Phone1, A.SubCity, C.ExtCode " +
                                     "FROM tblCustomer AS C, tblAddress AS A " +
                                     "WHERE C.ShipAddressID = A.ID AND C.Status = 0 AND C.Passive = -1 AND EXISTS (SELECT * FROM tblCustomerOnRoute AS CR WHERE ((CR.RouteType & " + routeType + ") > 0) AND CR.CustomerID = C.ID AND CR.Passive = -1) " +
                                     " Order By C.Name;";

            SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();

            return sqlReader;
        }

        /// <summary>
        /// Same column set as the one-argument overload, built with joins, and narrowed by city and
        /// group tree when those arguments are above 0. This query does not test C.Status or
        /// C.Passive.
        /// </summary>
        public SqlCommonDataReader getCustomerReader(int routeType,int CityId,int CustomerTreeId)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
             string customerGroupIds ="";

             // A tree ID above 0 first collects the IDs of every group definition in that tree
             // with Passive -1. These IDs become a comma-separated list for the IN clause that
             // follows.
             if (CustomerTreeId >0)
             {
                 sqlCommand.CommandText ="Select ID from tblCustomerGroupDef where Passive =-1 and CustomerGroupTreeId= " +CustomerTreeId +" ";
                  SqlCommonDataReader cityDefReader = sqlCommand.ExecuteReader();
                  while (cityDefReader.Read())
                  {
                      // Each ID is prefixed with a comma. For example, IDs 3 and 7 build ",3,7",
                      // and removing the first character leaves "3,7".
                      customerGroupIds = customerGroupIds + "," + (int)cityDefReader["ID"];
                  }
                  cityDefReader.Close();
                  if (customerGroupIds.Length > 0)
                  {
                      customerGroupIds = customerGroupIds.Remove(0, 1);
                  }
                  else
                  {
                      // An empty tree becomes "0", so the later IN ( ) clause still has a value to
                      // compare against.
                      customerGroupIds = "0";
                  }
             }

            sqlCommand.CommandText = "Select DISTINCT C.ID, C.Name, A.Address1, A.Phone1, A.SubCity, C.ExtCode " +
                                     "FROM tblCustomer C ";
            sqlCommand.CommandText += " INNER JOIN tblAddress A ON C.ShipAddressID=A.ID ";
            sqlCommand.CommandText += " INNER JOIN tblCustomerOnRoute CR ON C.ID = CR.CustomerID ";
            if (CustomerTreeId >0)
            {
                // Joining tblCustomerGroups yields one row per group membership. DISTINCT folds
                // these back together because only customer and address columns are selected.
                sqlCommand.CommandText += " INNER JOIN tblCustomerGroups CG ON CG.CustomerID=C.ID";
            } 
            // Only the route type and CR.Passive are tested here. Whether a customer's route rows
            // are on any particular route is not checked.
            sqlCommand.CommandText += " where ((CR.RouteType & " + routeType + ") > 0) " +
                                      " AND CR.Passive = -1 ";
            if (CustomerTreeId >0)
            {
                sqlCommand.CommandText += " and  CG.CustomerGroupId IN ( " + customerGroupIds + ")  ";
            }
            // Values of 0 or below for CityId, and likewise for CustomerTreeId, turn that filter
            // off.
            if (CityId >0)
            {
                sqlCommand.CommandText += " AND  A.CityId = " + CityId + " ";    
            }
            sqlCommand.CommandText += "  Order By C.Name;";

            SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();

            return sqlReader;
        }
        /// <summary>
        /// Like the city and tree overload, but limited to the route that the calendar assigns to
        /// `day`.
        /// </summary>
        public SqlCommonDataReader getCustomerReader(string day, int routeType,int CityId,int CustomerTreeId)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;

            int routeID = -1;
            // `ExecuteScalar` returns the first column of the first row. If no calendar row has
            // this routeDay, it returns null and routeID stays -1.
            sqlCommand.CommandText = "Select RouteID FROM tblRouteCalendar AS RDay where RDay.routeDay = '" + escapeSqlText(day) + "';";
            Object obj = sqlCommand.ExecuteScalar();
            // With routeID -1, the final query asks for CR.RouteID = -1.
            if (obj != null)
            {
                routeID = (int)obj;
            }

            string customerGroupIds = "";

            if (CustomerTreeId > 0)
            {
                sqlCommand.CommandText = "Select ID from tblCustomerGroupDef where Passive =-1 and CustomerGroupTreeId= " + CustomerTreeId + " ";
                SqlCommonDataReader cityDefReader = sqlCommand.ExecuteReader();
                while (cityDefReader.Read())
                {
                    customerGroupIds = customerGroupIds + "," + (int)cityDefReader["ID"];
                }
                cityDefReader.Close();
                if (customerGroupIds.Length > 0)
                {
                    customerGroupIds = customerGroupIds.Remove(0, 1);
                }
                else
                {
                    customerGroupIds = "0";
                }
            }
            // The day is resolved to a route before this text is built, so the command's earlier
            // text has already been replaced.
            sqlCommand.CommandText = "Select DISTINCT C.ID, C.Name, A.Address1, A.Phone1,  A.SubCity, C.ExtCode " +
                                    "FROM tblCustomer C ";
            sqlCommand.CommandText += " INNER JOIN tblAddress A ON C.ShipAddressID=A.ID ";
            sqlCommand.CommandText += " INNER JOIN tblCustomerOnRoute CR ON C.ID = CR.CustomerID ";
            if (CustomerTreeId > 0)
            {
                sqlCommand.CommandText += " INNER JOIN tblCustomerGroups CG ON CG.CustomerID=C.ID";
            } 
            // The route filter takes the ID found in the calendar, or -1 when none was found.
            sqlCommand.CommandText += " where  ((CR.RouteType & " + routeType + ") > 0) " +
                                      " AND CR.Passive = -1 AND CR.RouteID=" + routeID + " ";
             if (CustomerTreeId > 0)
             {
                 sqlCommand.CommandText += " and  CG.CustomerGroupId IN ( " + customerGroupIds + ")  ";
             }
             if (CityId > 0)
             {
                 sqlCommand.CommandText += " AND  A.CityId = " + CityId + " ";
             }
        
             // Sorts by customer name even though a route is chosen. The (day, routeType) overload
             // sorts by route position instead.
             sqlCommand.CommandText += "  Order By C.Name;";


            SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();

            return sqlReader;
        }

        /// <summary>
        /// Returns the active customers (Status 0, Passive -1) on the calendar route for `day`
        /// whose route type shares a bit with `routeType`, ordered by their position on that route.
        /// </summary>
        public SqlCommonDataReader getCustomerReader(string day, int routeType)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;

            int routeID = -1;
            sqlCommand.CommandText = "Select RouteID FROM tblRouteCalendar AS RDay where RDay.routeDay = '" + escapeSqlText(day) + "';";
            Object obj = sqlCommand.ExecuteScalar();
            if (obj != null)
            {
                routeID = (int)obj;
            }

            // CR.CustomerPosition is selected, so a customer with several matching route rows at
            // different positions can come back more than once despite DISTINCT.
            sqlCommand.CommandText = "Select DISTINCT C.ID, C.Name, A.Address1, CR.CustomerPosition, A.Phone1, A.SubCity, C.ExtCode " +
                                     "FROM tblCustomer AS C, tblAddress AS A, tblCustomerOnRoute AS CR " +
                                     "WHERE C.ShipAddressID = A.ID AND C.Status = 0 AND ((CR.RouteType & " + routeType + ") > 0) AND C.ID = CR.CustomerID AND CR.RouteID=" + routeID + " AND C.Passive = -1 AND CR.Passive = -1 " +
                                     "Order By CR.CustomerPosition;";

            SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();

            return sqlReader;
        }

        /// <summary>
        /// Active customers on any route of the given type whose name or ship address matches
        /// `filter`, ordered by name.
        /// </summary>
        public SqlCommonDataReader getCustomerFilteredReader(string filter, int routeType)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;

            // `filter` is used as a LIKE pattern, and only quotes are escaped, so any % or _ the
            // caller includes acts as a wildcard. For example, "%bank%" matches any name or
            // address containing "bank", while "bank" matches only an exact value.
            sqlCommand.CommandText = "Select DISTINCT C.ID, C.Name, A.Address1, A.Phone1, A.SubCity, C.ExtCode " +
                                     "FROM tblCustomer AS C, tblAddress AS A, tblCustomerOnRoute AS CR " +
                                     "WHERE C.ShipAddressID = A.ID AND ((CR.RouteType & " + routeType + ") > 0) AND C.ID = CR.CustomerID AND CR.Passive = -1 AND C.Status = 0 AND C.Passive = -1 " +
                                     "AND ( C.Name LIKE '" + escapeSqlText(filter) + "' OR A.Address1 LIKE '" + escapeSqlText(filter) + "' ) " +
                                     "Order By C.Name;";

            SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();

            return sqlReader;
        }

        /// <summary>
        /// Combines the name and address filter with the optional city and group tree filters, in
        /// the joined form used by the other overloads that take those arguments.
        /// </summary>
        public SqlCommonDataReader getCustomerFilteredReader(string filter, int routeType, int CityId, int CustomerTreeId)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
             string customerGroupIds ="";

             if (CustomerTreeId >0)
             {
                 sqlCommand.CommandText ="Select ID from tblCustomerGroupDef where Passive =-1 and CustomerGroupTreeId= " +CustomerTreeId +" ";
                  SqlCommonDataReader cityDefReader = sqlCommand.ExecuteReader();
                  while (cityDefReader.Read())
                  {
                      customerGroupIds = customerGroupIds + "," + (int)cityDefReader["ID"];
                  }
                  cityDefReader.Close();
                  if (customerGroupIds.Length > 0)
                  {
                      customerGroupIds = customerGroupIds.Remove(0, 1);
                  }
                  else
                  {
                      customerGroupIds = "0";
                  }
             }
            sqlCommand.CommandText = "Select DISTINCT C.ID, C.Name, A.Address1, A.Phone1, A.SubCity, C.ExtCode " +
                                     "FROM tblCustomer C ";
            sqlCommand.CommandText += " INNER JOIN tblAddress A ON C.ShipAddressID=A.ID ";
            sqlCommand.CommandText += " INNER JOIN tblCustomerOnRoute CR ON C.ID = CR.CustomerID ";
            if (CustomerTreeId >0)
            {
                sqlCommand.CommandText += " INNER JOIN tblCustomerGroups CG ON CG.CustomerID=C.ID";
            } 
            // Unlike the city and tree overload of `getCustomerReader`, this one also requires
            // C.Status 0 and C.Passive -1.
            sqlCommand.CommandText += " where ((CR.RouteType & " + routeType + ") > 0) " +
                                      " AND CR.Passive = -1 AND C.Status = 0 AND C.Passive = -1 " +
                                      "AND ( C.Name LIKE '" + escapeSqlText(filter) + "' OR A.Address1 LIKE '" + escapeSqlText(filter) + "' )";
          
            if (CustomerTreeId >0)
            {
                sqlCommand.CommandText += " and  CG.CustomerGroupId IN ( " + customerGroupIds + ")  ";
            }
             if (CityId >0)
             {
                 sqlCommand.CommandText += " AND  A.CityId = " + CityId + " ";
             }
            sqlCommand.CommandText += "  Order By C.Name;";

            SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();

            return sqlReader;
        }

        /// <summary>
        /// Filters the customers on the calendar route for `day` by name or address pattern,
        /// ordered by route position. When the day is not found, the route stays -1.
        /// </summary>
        public SqlCommonDataReader getCustomerFilteredReader(string day, string filter, int routeType)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;

            int routeID = -1;
            sqlCommand.CommandText = "Select RouteID FROM tblRouteCalendar AS RDay where RDay.routeDay = '" + escapeSqlText(day) + "';";
            Object obj = sqlCommand.ExecuteScalar();
            if (obj != null)
            {
                routeID = (int)obj;
            }

            sqlCommand.CommandText = "Select DISTINCT C.ID, C.Name, A.Address1, CR.CustomerPosition, A.Phone1, A.SubCity, C.ExtCode " +
                                     "FROM tblCustomer AS C, tblAddress AS A, tblCustomerOnRoute AS CR " +
                                     "WHERE ((CR.RouteType & " + routeType + ") > 0) AND C.ShipAddressID = A.ID AND C.Status = 0 AND C.ID = CR.CustomerID AND CR.Passive = -1 AND CR.RouteID=" + routeID + " AND C.Passive = -1 AND CR.Passive = -1 " +
                                     "AND ( C.Name LIKE '" + escapeSqlText(filter) + "' OR A.Address1 LIKE '" + escapeSqlText(filter) + "' ) " +
                                     "Order By CR.CustomerPosition;";

            SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();

            return sqlReader;
        }

        /// <summary>
        /// Combines the day's route, the name or address pattern, and the optional city and tree
        /// filters, and sorts by position on the route.
        /// </summary>
        public SqlCommonDataReader getCustomerFilteredReader(string day, string filter, int routeType,int CityId,int CustomerTreeId)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;

            int routeID = -1;
            sqlCommand.CommandText = "Select RouteID FROM tblRouteCalendar AS RDay where RDay.routeDay = '" + escapeSqlText(day) + "';";
            Object obj = sqlCommand.ExecuteScalar();
            if (obj != null)
            {
                routeID = (int)obj;
            }
            string customerGroupIds = "";

            if (CustomerTreeId > 0)
            {
                sqlCommand.CommandText = "Select ID from tblCustomerGroupDef where Passive =-1 and CustomerGroupTreeId= " + CustomerTreeId + " ";
                SqlCommonDataReader cityDefReader = sqlCommand.ExecuteReader();
                while (cityDefReader.Read())
                {
                    customerGroupIds = customerGroupIds + "," + (int)cityDefReader["ID"];
                }
                cityDefReader.Close();
                if (customerGroupIds.Length > 0)
                {
                    customerGroupIds = customerGroupIds.Remove(0, 1);
                }
                else
                {
                    customerGroupIds = "0";
                }
            }

            sqlCommand.CommandText = "Select DISTINCT C.ID, C.Name, A.Address1, CR.CustomerPosition, A.Phone1, A.SubCity, C.ExtCode " +
                                     "FROM tblCustomer C ";
            sqlCommand.CommandText += " INNER JOIN tblAddress A ON C.ShipAddressID=A.ID ";
            sqlCommand.CommandText += " INNER JOIN tblCustomerOnRoute CR ON C.ID = CR.CustomerID ";
            if (CustomerTreeId > 0)
            {
                sqlCommand.CommandText += " INNER JOIN tblCustomerGroups CG ON CG.CustomerID=C.ID";
            } 
            // The route filter uses the ID from the calendar lookup above, and `filter` again acts
            // as a LIKE pattern on the name or Address1.
            sqlCommand.CommandText += " where  ((CR.RouteType & " + routeType + ") > 0) " +
                                      " AND CR.Passive = -1 AND CR.RouteID=" + routeID + " AND C.Passive = -1 AND CR.Passive = -1 " +
                                      "AND ( C.Name LIKE '" + escapeSqlText(filter) + "' OR A.Address1 LIKE '" + escapeSqlText(filter) + "' )";
             if (CustomerTreeId >0)
             {
                 sqlCommand.CommandText += " and  CG.CustomerGroupId IN ( " + customerGroupIds + ")  ";
             }
             if (CityId >0)
             {
                 sqlCommand.CommandText += " AND  A.CityId = " + CityId + " ";
             }
            // Results come out in route order. Customers with several positions on the route
            // appear once per position.
            sqlCommand.CommandText += "  Order By CR.CustomerPosition;";

            SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();

            return sqlReader;
        }

        /// <summary>
        /// Builds the customer list as a DataTable named "ROUTE" without any route or day. The
        /// optional city, tree, group and salesman filters each apply only when their argument is
        /// above 0.
        /// </summary>
        public DataTable getCustomerDataTable(int CityId, int CustomerTreeId, int CustomerGroupId,int SalesmanId)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
            string customerGroupIds ="";

             if (CustomerTreeId >0)
             {
                 sqlCommand.CommandText ="Select ID from tblCustomerGroupDef where Passive =-1 and CustomerGroupTreeId= " +CustomerTreeId +" ";
                  SqlCommonDataReader cityDefReader = sqlCommand.ExecuteReader();
                  while (cityDefReader.Read())
                  {
                      customerGroupIds = customerGroupIds + "," + (int)cityDefReader["ID"];
                  }
                  cityDefReader.Close();
                  if (customerGroupIds.Length > 0)
                  {
                      customerGroupIds = customerGroupIds.Remove(0, 1);
                  }
                  else
                  {
                      customerGroupIds = "0";
                  }
             }
            // ROUTE_ID, TYPE_PATTERN, TYPE_NAME and TYPE are constants here. The day overload
            // fills ROUTE_ID and TYPE from CR and adds CUSTOMER_POSITION.
            sqlCommand.CommandText = "Select DISTINCT C.ID AS ID, C.Name AS NAME, A.Address1 AS ADDRESS, A.Phone1 AS PHONE, A.SubCity AS SUBCITY, C.ExtCode AS CODE, " +
                                     "NULL AS ROUTE_ID, " +
                                     "'' AS TYPE_PATTERN, " +
                                     "'' AS TYPE_NAME, " +
                                     "0 AS TYPE," +
                                     "C.SigningPhone as MOBILESIGN," +
                                     "C.Balance as BALANCE, " +
                                     "C.DisplayOrder, " +
                                     "A.Phone2 AS CLASS, " +
                                     "A.Latitude, " +
                                     "A.Longitude " +
                                     "FROM tblCustomer C ";
            sqlCommand.CommandText += " INNER JOIN tblAddress A ON C.ShipAddressID = A.ID ";
            sqlCommand.CommandText += " INNER JOIN tblCustomerOnRoute CR ON C.ID = CR.CustomerID ";
            // The group join is needed by both the tree filter and the single-group filter. When
            // both are given, one CG row must satisfy both conditions.
            if (CustomerTreeId >0 || CustomerGroupId >0)
            {
                sqlCommand.CommandText += " INNER JOIN tblCustomerGroups CG ON CG.CustomerID=C.ID";
            } 
            // Only customers with C.MainID above 0 are included, along with the Passive tests on
            // the customer and the route row.
            sqlCommand.CommandText += " where CR.Passive = -1 AND C.Passive = -1 AND C.MainID > 0 ";
            if (CustomerTreeId >0)
            {
                sqlCommand.CommandText += " AND  CG.CustomerGroupId IN ( " + customerGroupIds + ")  ";
            }
             if (CityId >0)
             {
                 sqlCommand.CommandText += " AND  A.CityId = " + CityId + " ";
             }
             // When a tree is also given, the group must belong to that tree as well, or no rows
             // come back.
             if (CustomerGroupId >0)
             {
                 sqlCommand.CommandText += " AND  CG.CustomerGroupId = " + CustomerGroupId + " ";
             }
             // Narrows the list to customers whose DefaultSalesmanId equals the argument.
             if (SalesmanId >0)
             {
                 sqlCommand.CommandText += " AND  C.DefaultSalesmanId = " + SalesmanId + " ";
             }
            // DisplayOrder takes priority over the name when ordering.
            sqlCommand.CommandText += "  Order By C.DisplayOrder, C.Name;";

            SqlCommonDataAdapter sqlReader = new SqlCommonDataAdapter();
            DataSet set = new DataSet();

            // Sets the wrapped adapter's SelectCommand to the wrapped command, so that `Fill` runs
            // the text built above on this connection.
            sqlReader._base.SelectCommand = sqlCommand._base;
            sqlReader.Fill(set, "ROUTE");
            DataTable table = set.Tables["ROUTE"];

            return table;
        }

        /// <summary>
        /// Same as the filtered customer table, but restricted to the route the calendar assigns to
        /// `day`. It fills the route columns from tblCustomerOnRoute.
        /// </summary>
        public DataTable getCustomerDataTable(string day, int CityId, int CustomerTreeId, int CustomerGroupId,int SalesmanId)
        {
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;

            int routeID = -1;
            sqlCommand.CommandText = "Select RouteID FROM tblRouteCalendar AS RDay where RDay.routeDay = '" + escapeSqlText(day) + "';";
            Object obj = sqlCommand.ExecuteScalar();
            if (obj != null)
            {
                routeID = (int)obj;
            }
            string customerGroupIds ="";

            if (CustomerTreeId >0)
            {
                sqlCommand.CommandText ="Select ID from tblCustomerGroupDef where Passive =-1 and CustomerGroupTreeId= " +CustomerTreeId +" ";
                SqlCommonDataReader cityDefReader = sqlCommand.ExecuteReader();
                while (cityDefReader.Read())
                {
                    customerGroupIds = customerGroupIds + "," + (int)cityDefReader["ID"];
                }
                cityDefReader.Close();
                if (customerGroupIds.Length > 0)
                {
                    customerGroupIds = customerGroupIds.Remove(0, 1);
                }
                else
                {
                    customerGroupIds = "0";
                }
            }

            // CR.RouteType and CR.CustomerPosition are selected, so DISTINCT keeps one row per
            // distinct route type and position combination for a customer.
            sqlCommand.CommandText = "Select DISTINCT C.ID AS ID, C.Name AS NAME, A.Address1 AS ADDRESS, A.Phone1 AS PHONE, A.SubCity AS SUBCITY, C.ExtCode AS CODE, " +
                                     "CR.RouteID AS ROUTE_ID, " +
                                     "'' AS TYPE_PATTERN, " +
                                     "'' AS TYPE_NAME, " +
                                     "CR.RouteType AS TYPE, " +
                                     "C.SigningPhone AS MOBILESIGN, " +
                                     "CR.CustomerPosition AS CUSTOMER_POSITION," +
                                     "C.Balance AS BALANCE, " +
                                     "C.DisplayOrder, " +
                                     "A.Phone2 AS CLASS, " +
                                     "A.Latitude, " +
                                     "A.Longitude " +
                                     "FROM tblCustomer C ";
            sqlCommand.CommandText += " INNER JOIN tblAddress A ON C.ShipAddressID=A.ID ";
            sqlCommand.CommandText += " INNER JOIN tblCustomerOnRoute CR ON C.ID = CR.CustomerID ";
            if (CustomerTreeId >0 || CustomerGroupId >0)
            {
                sqlCommand.CommandText += " INNER JOIN tblCustomerGroups CG ON CG.CustomerID=C.ID";
            } 
            // The route ID comes from the calendar lookup and stays -1 when the day is not found.
            sqlCommand.CommandText += " where CR.Passive = -1 AND C.Passive = -1 AND CR.RouteID=" + routeID + " AND C.MainID > 0 ";
             if (CustomerTreeId >0)
             {
                 sqlCommand.CommandText += " and  CG.CustomerGroupId IN ( " + customerGroupIds + ")  ";
             }
             if (CityId >0)
             {
                 sqlCommand.CommandText += " AND  A.CityId = " + CityId + " ";
             }
             if (CustomerGroupId >0)
             {
                 sqlCommand.CommandText += " AND  CG.CustomerGroupId = " + CustomerGroupId + " ";
             }
             if (SalesmanId >0)
             {
                 sqlCommand.CommandText += " AND  C.DefaultSalesmanId = " + SalesmanId + " ";
             }
            // Sorts by DisplayOrder first, then by position on the route.
            sqlCommand.CommandText += "  Order By C.DisplayOrder, CR.CustomerPosition;";

            SqlCommonDataAdapter sqlReader = new SqlCommonDataAdapter();
            DataSet set = new DataSet();
                      
            sqlReader._base.SelectCommand = sqlCommand._base;
            sqlReader.Fill(set ,"ROUTE");
            DataTable table = set.Tables["ROUTE"];
                      
            return table;
        }

		/// <summary>
		/// Returns an open reader of the customer IDs with Passive -1 on the given route whose
		/// route type shares a bit with `routeType`. There is no DISTINCT, so a customer with
		/// several matching rows appears several times.
		/// </summary>
		public SqlCommonDataReader getCustomersOnTodaysRouteReader(int routeID, int routeType)
		{
			SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
			sqlCommand.CommandType = CommandType.Text;

			// Concatenating the integer -1 produces "Passive = -1".
			sqlCommand.CommandText = "Select CustomerID FROM tblCustomerOnRoute " +
				"WHERE Passive = " + -1 + " AND ((RouteType & " + routeType + ") > 0) AND RouteID = " + routeID;

			SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();

			return sqlReader;
		}
		
		/// <summary>
		/// Returns an open reader of the CustomerIDs from tblVisit that have CustomerMainID above 0
		/// and a StartTime between local midnight today and midnight tomorrow.
		/// </summary>
		public SqlCommonDataReader getCustomerVisitedTodayReader()
		{
			SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandType = CommandType.Text;
			// `DateTime.Today` is local midnight, and `AddDays(1)` moves to the next midnight,
			// even across a month or year end.
			DateTime today =  DateTime.Today;
			DateTime tomorrow =  today.AddDays(1);
			String todayStr = today.ToString("yyyyMMdd");
			String tomorrowStr = tomorrow.ToString("yyyyMMdd");
			// Both bounds are inclusive, so a StartTime exactly at tomorrow's midnight also
			// matches. A customer with several visits appears once per visit.
			sqlCommand.CommandText = "Select CustomerID FROM tblVisit " +
				"WHERE CustomerMainID > 0 AND StartTime >= '" +todayStr + "' AND StartTime <= '"+ tomorrowStr + "';";
			SqlCommonDataReader sqlReader = sqlCommand.ExecuteReader();

			return sqlReader;
		}

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal. For
        /// example, O'Neil becomes O''Neil. Null stays null, and a null concatenated into a string
        /// becomes empty.
        /// </summary>
        private static string escapeSqlText(string value)
        {
            if (value == null)
                return null;
            return value.Replace("'", "''");
        }
	}
}
