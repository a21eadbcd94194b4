/*
 * Runs read-only SQL lookups on the shared sqlConnection and hands back either open data readers
 * or filled DataTables for screens to bind to. Several queries store users in the same ID columns
 * as salesmen but with the sign flipped. The message queries match a user with FromID or ToID =
 * -MainID, and the recipient list hands out -MainID for the same reason. Most lookups keep only
 * rows with Passive = -1. Two brand lookups cache their first result in the OrderProductBrandTable
 * and OrderProductBrandGroupTable fields and return copies afterwards.
 */
using System;
using System.Resources;
using System.Data;
using bravaNia.SqlCommon;


namespace bravaNia.DB
{
	public partial class clsDB
	{
		/// <summary>
		/// Returns messages addressed to the active salesman, each with its sender's full name,
		/// oldest first. Two queries are needed because a sender is either a salesman (FromID = ID)
		/// or a user (FromID = -MainID), and UNION ALL joins the two lists. The caller owns the
		/// open reader and must close it before the connection runs another reader.
		/// </summary>
		public SqlCommonDataReader getFromMessageReader()
		{
			SqlCommonCommand tempCommand = sqlConnection.CreateCommand();
			tempCommand.CommandType = CommandType.Text;

            // Stays 0 when no salesman row has active = 1, so the queries below then look for
            // messages with ToID = 0.
            int curSalesmanID = 0;

            tempCommand.CommandText = "select ID from tblSalesMan where active = 1;";
            object scalarResult = tempCommand.ExecuteScalar();
            if (scalarResult != null)
            {
                curSalesmanID = (int)scalarResult;
            }

            // The leading minus in the second branch negates FromID: a user with MainID 12 sends
            // with FromID -12, so -(-12) = 12 matches.
            string commandString =
                "SELECT tblMessages.*, tblSalesman.Name + ' ' + tblSalesman.Surname as NAME FROM tblmessages,tblSalesman WHERE ( tblmessages.FromID = tblSalesman.ID AND tblmessages.ToID = " + curSalesmanID + ") " +
                "UNION ALL " +
                "SELECT tblMessages.*, tblUsers.Name + ' ' + tblUsers.Surname as NAME FROM tblmessages,tblUsers WHERE - tblmessages.FromID = tblUsers.MainID AND tblmessages.ToID = " + curSalesmanID + " " +
                "Order By MessageDate;";
            
            tempCommand.CommandText = commandString;
            SqlCommonDataReader tempReader = tempCommand.ExecuteReader();

            return tempReader;
        }
        /// <summary>
        /// Returns messages sent to anyone other than the active salesman, joined to the
        /// recipient's name, oldest first. The salesman branch matches ToID = ID; the user branch
        /// matches -ToID = MainID, as in getFromMessageReader.
        /// </summary>
        public SqlCommonDataReader getToMessageReader(bool isSent)
        {
            SqlCommonCommand tempCommand = sqlConnection.CreateCommand();
            tempCommand.CommandType = CommandType.Text;

            int curSalesmanID = 0;
            // The active salesman is looked up the same way as in getFromMessageReader, with 0
            // when no salesman row has active = 1.
            tempCommand.CommandText = "select ID from tblSalesMan where active = 1;";
            
            object scalarResult = tempCommand.ExecuteScalar();
            if (scalarResult != null)
            {
                curSalesmanID = (int)scalarResult;
            }

            string commandString = "";
            string commandAddString = "";
            
            // The salesman branch ends in ") " so the optional filter below can be appended to it
            // without a leading space.
            commandString = "SELECT tblMessages.*, tblSalesman.Name + ' ' + tblSalesman.Surname as NAME FROM tblmessages,tblSalesman WHERE (tblmessages.ToID = tblSalesman.ID AND tblmessages.ToID <> " + curSalesmanID + " ) ";
            commandAddString = "SELECT tblMessages.*, tblUsers.Name + ' ' + tblUsers.Surname as NAME FROM tblmessages,tblUsers WHERE - tblmessages.ToID = tblUsers.MainID AND tblmessages.ToID <> " + curSalesmanID;

            // With isSent true, both branches get the same isSent = 1 filter, so the two halves of
            // the UNION ALL stay consistent.
            if (isSent)
            {
                commandString += "AND isSent = 1";
                commandAddString += " AND isSent = 1";
            }

            // The ORDER BY comes after the second branch, so it sorts the combined rows rather
            // than only the user branch.
            tempCommand.CommandText = commandString + " UNION ALL " + commandAddString + " Order By MessageDate;";
            SqlCommonDataReader tempReader = tempCommand.ExecuteReader();

            return tempReader;
        }

        /// <summary>
        /// Returns every survey with Passive = -1 that is not a checklist (IsCheckList = 0); the
        /// caller closes the reader.
        /// </summary>
        public SqlCommonDataReader getSurveyReader()
        {
            SqlCommonCommand tempCommand = sqlConnection.CreateCommand();
            tempCommand.CommandType = CommandType.Text;

            tempCommand.CommandText = "Select * FROM tblSurvey WHERE Passive = -1 AND IsCheckList = 0;";
            SqlCommonDataReader tempReader = tempCommand.ExecuteReader();

            return tempReader;
        }

		/// <summary>
		/// Selects one survey detail by both its survey and its own ID; no row comes back if the
		/// pair does not match or the detail is passive.
		/// </summary>
		public SqlCommonDataReader getSurveyDetailReader(int surveyID, int ID)
		{
			SqlCommonCommand tempCommand = sqlConnection.CreateCommand();
			tempCommand.CommandType = CommandType.Text;

            tempCommand.CommandText = "SELECT * FROM tblSurveyDetails WHERE SurveyID = " + surveyID + " AND ID = " + ID + " AND Passive = -1 ORDER BY ID;";
			SqlCommonDataReader tempReader = tempCommand.ExecuteReader();

			return tempReader;
		}
        /// <summary>
        /// Returns the details of a survey whose ID is above nextOf, in ascending ID order, so the
        /// first row read is the detail that follows nextOf. With details 3, 5 and 9 and nextOf 5,
        /// the reader yields 9 first; with nextOf 9 it yields nothing.
        /// </summary>
        public SqlCommonDataReader getNextSurveyDetailReader(int surveyID, int nextOf)
        {
            SqlCommonCommand tempCommand = sqlConnection.CreateCommand();
            tempCommand.CommandType = CommandType.Text;

            tempCommand.CommandText = "SELECT * FROM tblSurveyDetails WHERE SurveyID = " + surveyID + " AND ID > " + nextOf  + " AND Passive = -1 ORDER BY ID;";
            SqlCommonDataReader tempReader = tempCommand.ExecuteReader();

            return tempReader;
        }
		/// <summary>
		/// Lists orders with their customer name, ship address line and visit reason, newest first.
		/// The comma joins drop any order that has no visit row or whose customer has no ship
		/// address. One order with two visits appears twice.
		/// </summary>
		public SqlCommonDataReader getOrderReader(bool unsentOnly)
		{
			SqlCommonCommand tempCommand = sqlConnection.CreateCommand();
			tempCommand.CommandType = CommandType.Text;

			string whereAdd = "";

			// Only orders with ReturnSentWait = 1 are kept when unsentOnly is true; otherwise the
			// flag is ignored.
			if (unsentOnly)
			{
				whereAdd = " AND O.ReturnSentWait = 1 ";
			}

			tempCommand.CommandText = "" +
				"Select O.ID AS ID, C.Name AS Name, O.OrderDate AS OrderDate, V.ID AS VisitID, A.Address1 as Address, V.Reason as Reason FROM tblOrderList AS O, tblCustomer AS C, tblVisit AS V, tblAddress AS A  " +
				"WHERE C.ShipAddressID = A.ID AND V.OrderListID = O.ID AND O.CustomerID = C.ID" + whereAdd + " ORDER BY O.OrderDate DESC;";

			SqlCommonDataReader tempReader = tempCommand.ExecuteReader();

			return tempReader;
		}

        /// <summary>
        /// Reads all of tblDefaults unfiltered; the caller closes the reader.
        /// </summary>
        public SqlCommonDataReader getDefaultsReader()
        {
            SqlCommonCommand tempCommand = sqlConnection.CreateCommand();
            tempCommand.CommandType = CommandType.Text;

            tempCommand.CommandText = "Select * FROM tblDefaults;";
            SqlCommonDataReader tempReader = tempCommand.ExecuteReader();

            return tempReader;
        }

		/// <summary>
		/// Reads all of tblReports unfiltered.
		/// </summary>
		public SqlCommonDataReader getTargets()
		{
			SqlCommonCommand tempCommand = sqlConnection.CreateCommand();
			tempCommand.CommandType = CommandType.Text;

			tempCommand.CommandText = "Select * FROM tblReports;";
			SqlCommonDataReader tempReader = tempCommand.ExecuteReader();

			return tempReader;
		}

        /// <summary>
        /// Builds a grouped sales or back-order report over an inclusive date range. type picks the
        /// grouping: 0 by product group, 1 by product, 2 by customer. source 0 takes orders without
        /// a back-order reason and only detail rows with OrderDetailType = 1; any other source
        /// takes orders that have a reason. Each row sums Amount * SelectedUnitX / 10000 as a float
        /// and the cost plus VAT after overall discount.
        /// </summary>
        public SqlCommonDataReader getReportsDetail(DateTime from, DateTime to, int source, int type, int backOrderReasonId)
        {
            // Moving the upper bound forward one day lets BETWEEN include orders timed during the
            // last selected day: a range ending on day 5 is sent as ending on day 6.
            to = to.AddDays(1);
            string groupBy = "";
            string orderBy = "";
            // groupBy and orderBy feed the GROUP BY and also the ID and Name columns, so the joins
            // added below must supply the alias they name (PG, P or C).
            if (type == 0)
            {
                groupBy = "PG.ID";
                orderBy = "PG.Name";
            }
            if (type == 1)
            {
                groupBy = "P.ID";
                orderBy = "P.Name";
            }
            if (type == 2)
            {
                groupBy = "C.ID";
                orderBy = "C.Name";
            }

            SqlCommonCommand tempCommand = sqlConnection.CreateCommand();
            tempCommand.CommandType = CommandType.Text;

            tempCommand.CommandText = "";
            // The two branches differ only in whether BackOrderReasonTypeId must be null or set.
            // The date, cancel, ReturnSentWait and detail filters sit inside the join's ON clause.
            if (source == 0)
            {
                tempCommand.CommandText += "Select CONVERT(FLOAT, Sum((OD.Amount*OD.SelectedUnitX)/10000)) As Amount, Sum(OD.RCostAfterOverAll + RVatAfterOverAll) As Cost, " + groupBy + " AS ID, " + orderBy + " AS Name ";
                tempCommand.CommandText += "From tblOrderList OL ";
                tempCommand.CommandText += "INNER JOIN tblOrderDetails OD ";
                // Dates are written as year-month-day without zero padding. A from of the 3rd of
                // May becomes "YYYY-5-3", which SQL Server still reads as a date.
                tempCommand.CommandText += "  ON ((OL.OrderDate BETWEEN '" + from.Year + "-" + from.Month + "-" + from.Day + "' AND  '" + to.Year + "-" + to.Month + "-" + to.Day + "' AND OL.CANCEL = -1) ";
                tempCommand.CommandText += "     AND OL.ReturnSentWait = 0 ";
                tempCommand.CommandText += "     AND OD.OrderListId = OL.ID)  AND OD.Passive = -1";
                tempCommand.CommandText += "     AND OL.BackOrderReasonTypeId IS NULL ";
            }
            else
            {
                tempCommand.CommandText += "Select CONVERT(FLOAT, Sum((OD.Amount*OD.SelectedUnitX)/10000)) As Amount, Sum(OD.RCostAfterOverAll + RVatAfterOverAll) As Cost, " + groupBy + " AS ID, " + orderBy + " AS Name ";
                tempCommand.CommandText += "From tblOrderList OL ";
                tempCommand.CommandText += "INNER JOIN tblOrderDetails OD ";
                tempCommand.CommandText += "  ON ((OL.OrderDate BETWEEN '" + from.Year + "-" + from.Month + "-" + from.Day + "' AND  '" + to.Year + "-" + to.Month + "-" + to.Day + "' AND OL.CANCEL = -1) ";
                tempCommand.CommandText += "     AND OL.ReturnSentWait = 0 ";
                tempCommand.CommandText += "     AND OD.OrderListId = OL.ID)  AND OD.Passive = -1";
                tempCommand.CommandText += "     AND OL.BackOrderReasonTypeId IS NOT NULL ";
            }

            // A customer grouping needs only the order header, so only tblCustomer is joined.
            if (type == 2)
            {
                tempCommand.CommandText += "INNER JOIN tblCustomer C ";
                tempCommand.CommandText += "    ON OL.CustomerID = C.ID ";
            }

            // Product and product group groupings both need the product row; the group grouping
            // then needs the product group joined through P.GroupId below.
            if (type == 0 || type == 1)
            {
                tempCommand.CommandText += "INNER JOIN tblProduct P ";
                tempCommand.CommandText += "  ON OD.ProductId = P.ID ";
            }

            if (type == 0)
            {
                tempCommand.CommandText += "INNER JOIN tblProductGroup PG ";
                tempCommand.CommandText += "  ON P.GroupId = PG.ID ";
            }

            // Only the source 0 query gets a WHERE clause.
            if (source == 0)
            {
                tempCommand.CommandText += " WHERE OD.OrderDetailType = 1";
            }

            // A reason ID of 0 or less skips this filter, leaving every reason the earlier branch
            // allows.
            if (backOrderReasonId > 0)
            {
                tempCommand.CommandText += " AND OL.BackOrderReasonTypeId = " + backOrderReasonId + " ";
            }

            // Grouping by both ID and name lets Name appear in the select list without an
            // aggregate.
            tempCommand.CommandText += " GROUP BY " + groupBy + ", " + orderBy + ";";

            SqlCommonDataReader tempReader = tempCommand.ExecuteReader();

            return tempReader;
        }

		/// <summary>
		/// Lists every salesman's ID and username with no Passive filter, in a table named
		/// tblSalesMan.
		/// </summary>
		public DataTable getSalesManDataTable()
		{
			SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, Username FROM tblSalesMan",sqlConnection);
			DataSet tempDataSet = new DataSet();
			adapter.Fill(tempDataSet,"tblSalesMan");
			DataTable tempDataTable = tempDataSet.Tables["tblSalesMan"];
			return tempDataTable;
		}

        /// <summary>
        /// Builds the recipient list for new messages: passive-free salesmen other than the active
        /// one, then users with their MainID negated. A user with MainID 12 is listed as ID -12,
        /// which is the form the message queries expect in ToID.
        /// </summary>
        public DataTable getMessageToDataTable()
        {
            string command = "SELECT ID, NAME + ' ' + SURNAME  as NameSurname FROM tblSalesMan WHERE Passive = -1 AND ID <> ";
            // Here the active salesman comes from getActiveSalesMan rather than the scalar query
            // the message readers use.
            int ID = this.getActiveSalesMan().ID;
            
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(command + ID.ToString() + " UNION ALL SELECT -MainID as ID,  NAME + ' ' + SURNAME AS NameSurname FROM tblUsers  WHERE Passive = -1",sqlConnection);
            DataSet tempDataSet = new DataSet();
            adapter.Fill(tempDataSet,"tblSalesMan");
            DataTable tempDataTable = tempDataSet.Tables["tblSalesMan"];
            return tempDataTable;
        }

        /// <summary>
        /// Lists countries with Passive = -1 as ID and Name pairs for a picker.
        /// </summary>
        public DataTable getCountryDataTable()
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, Name FROM tblCountry WHERE Passive = -1",sqlConnection);
            DataSet tempDataSet = new DataSet();
            adapter.Fill(tempDataSet,"tblCountry");
            DataTable tempDataTable = tempDataSet.Tables["tblCountry"];
            return tempDataTable;
        }

        /// <summary>
        /// Lists the active cities of one country. The numeric ID is appended directly, so the
        /// query text always holds a plain integer.
        /// </summary>
        public DataTable getCityDataTable(int countryID)
        {
            string commandString = "SELECT ID, Name FROM tblCity WHERE Passive = -1 AND CountryID =" + countryID.ToString();
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(commandString,sqlConnection);
            DataSet tempDataSet = new DataSet();
            adapter.Fill(tempDataSet,"tblCity");
            DataTable tempDataTable = tempDataSet.Tables["tblCity"];
            return tempDataTable;
        }

        /// <summary>
        /// Lists only cities that at least one address points to; DISTINCT collapses the repeats
        /// when many addresses share a city.
        /// </summary>
        public DataTable getCityDataTable()
        {
            string commandString = "SELECT DISTINCT C.ID AS ID, C.Name AS Name FROM tblCity C INNER JOIN tblAddress A ON C.ID = A.CityId WHERE C.Passive = -1 ";
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(commandString, sqlConnection);
            DataSet tempDataSet = new DataSet();
            adapter.Fill(tempDataSet,"tblCity");
            DataTable tempDataTable = tempDataSet.Tables["tblCity"];
            // A catch-all row with ID 0 goes in at index 0, so it appears first in a bound list
            // and is not one of the fetched city IDs.
            DataRow allRow = tempDataTable.NewRow();
            allRow[0] = 0;
            allRow[1] = " - TÜMÜ -";
            tempDataTable.Rows.InsertAt(allRow, 0);
            return tempDataTable;
        }

        /// <summary>
        /// Lists the active sub-cities of one city, in the same ID and Name shape as the city
        /// lookups.
        /// </summary>
        public DataTable getSubCityDataTable(int cityID)
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, Name FROM tblSubCity WHERE Passive = -1 AND CityID =" + cityID.ToString(),sqlConnection);
            DataSet tempDataSet = new DataSet();
            adapter.Fill(tempDataSet,"tblSubCity");
            DataTable tempDataTable = tempDataSet.Tables["tblSubCity"];
            return tempDataTable;
        }

        /// <summary>
        /// Lists active languages as ID and Name pairs.
        /// </summary>
        public DataTable getLanguageDataTable()
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, Name FROM tblLanguage WHERE Passive = -1",sqlConnection);
            DataSet tempDataSet = new DataSet();
            adapter.Fill(tempDataSet,"tblLanguage");
            DataTable tempDataTable = tempDataSet.Tables["tblLanguage"];
            return tempDataTable;
        }

        /// <summary>
        /// Collects a customer's ship-address phone numbers into one column, then prunes rows with
        /// the NotNull helper before returning the table.
        /// </summary>
        public DataTable getPhoneNumberCustomer(int CustomerId)
        {         
            // UNION, not UNION ALL, merges Phone1 and Phone2 and drops a duplicate, so a customer
            // with the same number in both fields gets one row.
            DataTable numbersTable = getDataTable("SELECT Phone1 from tblAddress,tblCustomer WHERE tblAddress.Id=tblCustomer.ShipAddressId and tblCustomer.Id=" + CustomerId + " UNION SELECT Phone2 from tblAddress,tblCustomer WHERE tblAddress.Id=tblCustomer.ShipAddressId and tblCustomer.Id=" + CustomerId);

            for(int i=0 ; i < numbersTable.Rows.Count ; i++)
            {
                if(!NotNull(numbersTable.Rows[i][0]))
                {
                    numbersTable.Rows.RemoveAt(i);
                    i = 0;
                }
            }
            return numbersTable;
        }


        /// <summary>
        /// Lists active ID card types as ID and Name pairs.
        /// </summary>
        public DataTable getIDCardTypesTable()
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, Name FROM tblIDCard WHERE Passive = -1",sqlConnection);
            DataSet tempDataSet = new DataSet();
            adapter.Fill(tempDataSet,"tblIDCard");
            DataTable tempDataTable = tempDataSet.Tables["tblIDCard"];
            return tempDataTable;
        }

        /// <summary>
        /// Lists active credit card types as ID and Name pairs.
        /// </summary>
        public DataTable getCreditCardTypesTable()
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, Name FROM tblCreditCard WHERE Passive = -1",sqlConnection);
            DataSet tempDataSet = new DataSet();
            adapter.Fill(tempDataSet,"tblCreditCard");
            DataTable tempDataTable = tempDataSet.Tables["tblCreditCard"];
            return tempDataTable;
        }

        /// <summary>
        /// Same as calling the overload with false, so types are not limited to visible ones.
        /// </summary>
        public DataTable getPaymentTypesTable()
        {
            return this.getPaymentTypesTable(false);
        }

        /// <summary>
        /// Lists active payment types with their IsOpen and EffectBalance flags, narrowed by a
        /// setting and by the visibility flag.
        /// </summary>
        public DataTable getPaymentTypesTable(bool onlyVisibleTypes)
        {
            string commandString = " SELECT DISTINCT ID, Name, IsOpen, EffectBalance FROM tblPaymentTypes WHERE Passive = -1 ";
            // Without the partial bond setting, open payment types (IsOpen other than 0) are left
            // out.
            if (!bravaNia.Utils.Settings.HasPartialBond)
            {
                commandString += " AND IsOpen = 0 ";
            }
            //Görünebilir tiplerin seçilmesi, GrossKar için.
            if (onlyVisibleTypes)
            {
                commandString += " AND IsVisible = 1 ";
            }
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(commandString, sqlConnection);
            DataSet tempDataSet = new DataSet();
            adapter.Fill(tempDataSet, "tblPaymentTypes");
            DataTable tempDataTable = tempDataSet.Tables["tblPaymentTypes"];
            return tempDataTable;
        }

        /// <summary>
        /// Lists active order reasons as ID and Name pairs.
        /// </summary>
        public DataTable getOrderReasonsTable()
        {
            string commandString = "SELECT ID, Name FROM tblOrderReasons WHERE Passive = -1";
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(commandString, sqlConnection);
            DataSet tempDataSet = new DataSet();
            adapter.Fill(tempDataSet, "tblOrderReasons");
            DataTable tempDataTable = tempDataSet.Tables["tblOrderReasons"];
            return tempDataTable;
        }

        /// <summary>
        /// Returns a customer's visits that carry a reason, newest finish time first, in a table
        /// named tblOrderReasons.
        /// </summary>
        public DataTable getVisitReasons(int customerId)
        {
            // DATALENGTH > 0 drops empty-string reasons that IS NOT NULL alone would keep.
            string commandString = "Select V.ID AS ID, V.FinishTime AS VisitDate, V.Reason as Reason FROM tblVisit AS V WHERE V.Reason IS NOT NULL AND DATALENGTH(V.Reason) > 0 AND V.CustomerID = " + customerId + " ORDER BY V.FinishTime DESC;";
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(commandString, sqlConnection);
            DataSet tempDataSet = new DataSet();
            adapter.Fill(tempDataSet, "tblOrderReasons");
            DataTable tempDataTable = tempDataSet.Tables["tblOrderReasons"];
            return tempDataTable;
        }

        /// <summary>
        /// Lists a customer's payments for one document begin number, newest visit first, with the
        /// payment type's name. documentno is passed through escapeSqlText before it is placed
        /// between quotes.
        /// </summary>
        public SqlCommonDataReader getPayments(int customerId,string documentno)
        {
            SqlCommonCommand tempCommand = sqlConnection.CreateCommand();
            tempCommand.CommandType = CommandType.Text;

            // P.Cancel <> 1 also drops rows whose Cancel is NULL, because a comparison with NULL
            // is not true in SQL.
            tempCommand.CommandText = "Select V.ID, V.StartTime, P.Amount, P.PaymentTypeID, P.PaymentDate ,PT.Name " +
                "FROM tblPaymentDetail P, tblVisit V ,tblPaymentTypes PT " +
                "WHERE P.VisitID = V.ID AND P.PaymentTypeId = PT.ID AND P.Cancel <> 1 " +
                " AND V.CustomerID = " + customerId +
                " AND P.DocumentBeginNo='" + escapeSqlText(documentno) +
                "' Order By V.ID DESC;";
                               
            SqlCommonDataReader tempReader = tempCommand.ExecuteReader();
            return tempReader;
        }
        /// <summary>
        /// Same query as the overload above without the document filter, so every uncancelled
        /// payment of the customer is returned.
        /// </summary>
        public SqlCommonDataReader getPayments(int customerId)
        {
            SqlCommonCommand tempCommand = sqlConnection.CreateCommand();
            tempCommand.CommandType = CommandType.Text;

            tempCommand.CommandText = "Select V.ID, V.StartTime, P.Amount, P.PaymentTypeID, P.PaymentDate ,PT.Name " +
                "FROM tblPaymentDetail P, tblVisit V ,tblPaymentTypes PT " +
                "WHERE P.VisitID = V.ID AND P.PaymentTypeId = PT.ID AND P.Cancel <> 1 " +
                " AND V.CustomerID = " + customerId +
                " Order By V.ID DESC;";
           
            SqlCommonDataReader tempReader = tempCommand.ExecuteReader();
            return tempReader;
        }

        /// <summary>
        /// Lists active banks as ID and Name pairs.
        /// </summary>
        public DataTable getBanksTable()
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, Name FROM tblBanks WHERE Passive = -1",sqlConnection);
            DataSet tempDataSet = new DataSet();
            adapter.Fill(tempDataSet,"tblBanks");
            DataTable tempDataTable = tempDataSet.Tables["tblBanks"];
            return tempDataTable;
        }
        /// <summary>
        /// Picks payment terms through four tiers and returns the first tier that yields rows. The
        /// tiers are terms linked to the customer that fit its codes, then terms of the customer's
        /// groups, then terms linked to any salesman group, then every active term. Each tier
        /// returns NAME, TERMEFFECTPER, ID and GROUP_ID in the same order, so callers see one shape
        /// whichever tier wins.
        /// </summary>
        public DataTable getPayTermsTable(int customerId,string extCode,string speCode,string tradingGroup)
        {
            // An empty, NULL or '%' pattern accepts any code; otherwise PATINDEX must find the
            // pattern in the code. Pattern1 'A%' matches extCode 'ABC' (position 1) but not 'XA'
            // (0), since without a leading % the match must start at the first character.
            SqlCommonDataAdapter adapterPayTerm = new SqlCommonDataAdapter("SELECT DISTINCT P.NAME, P.TERMEFFECTPER, P.ID, P.PaytermGroupID AS GROUP_ID FROM tblPayTerms P, tblPayTermCustomer PC " +
                                                                    "WHERE P.NAME <> 'NULL' " +
                "AND P.ID = PC.PaytermId  " +
                "AND (P.Pattern1 IS NULL OR P.Pattern1 = '%' OR P.Pattern1 = '' OR patindex(P.Pattern1, '" + escapeSqlText(extCode) + "') > 0)  " + 
                "AND (P.Pattern2 IS NULL OR P.Pattern2 = '%' OR P.Pattern2 = '' OR patindex(P.Pattern2, '" + escapeSqlText(speCode) + "') > 0)  " +
                "AND (P.Pattern3 IS NULL OR P.Pattern3 = '%' OR P.Pattern3 = '' OR patindex(P.Pattern3, '" + escapeSqlText(tradingGroup) + "') > 0)  " + 
                "AND P.Passive = -1 AND PC.Passive = -1 " +
                                  "AND PC.CustomerID = " + customerId	,sqlConnection);
            DataSet tempDataSet = new DataSet();
            adapterPayTerm.Fill(tempDataSet,"tblPayTerms");
            DataTable tempDataTable = tempDataSet.Tables["tblPayTerms"];
            // A fresh DataSet and adapter are used per tier, so a non-empty result returns at once
            // and later tiers never run.
            if(tempDataTable.Rows.Count > 0)
            {
                return tempDataTable;
            }
            // The group tier ignores the three code patterns and follows the customer into its
            // groups through tblCustomerGroups.
            adapterPayTerm = new SqlCommonDataAdapter("SELECT DISTINCT P.NAME, P.TERMEFFECTPER, P.ID, P.PaytermGroupID AS GROUP_ID FROM tblPayTerms P, tblPayTermCustomerGroup PCG, tblCustomerGroups CG WHERE P.NAME <> 'NULL' AND CG.CustomerGroupID = PCG.CustomerGroupID AND P.ID = PCG.PaytermId AND P.Passive = -1 AND PCG.Passive = -1 AND CG.CustomerID = " + customerId, sqlConnection);
            tempDataSet = new DataSet();
            adapterPayTerm.Fill(tempDataSet, "tblPayTerms");
            tempDataTable = tempDataSet.Tables["tblPayTerms"];
            if (tempDataTable.Rows.Count > 0)
            {
                return tempDataTable;
            }
            // This tier does not depend on customerId at all: any term with an active salesman
            // group link qualifies.
            adapterPayTerm = new SqlCommonDataAdapter("SELECT DISTINCT P.NAME, P.TERMEFFECTPER, P.ID, P.PaytermGroupID AS GROUP_ID FROM tblPayTerms P, tblPayTermSalesmanGroup PS WHERE P.NAME <> 'NULL' AND P.ID = PS.PaytermId AND P.Passive = -1 AND PS.Passive = -1", sqlConnection);
            tempDataSet = new DataSet();
            adapterPayTerm.Fill(tempDataSet, "tblPayTerms");
            tempDataTable = tempDataSet.Tables["tblPayTerms"];
            if (tempDataTable.Rows.Count > 0)
            {
                return tempDataTable;
            }
            // The last tier has no row check, so its table is returned even when empty.
            adapterPayTerm = new SqlCommonDataAdapter("SELECT DISTINCT NAME, TERMEFFECTPER, ID, PaytermGroupID AS GROUP_ID FROM tblPayTerms WHERE NAME <> 'NULL' AND Passive = -1",sqlConnection);            
            tempDataSet = new DataSet();
            adapterPayTerm.Fill(tempDataSet,"tblPayTerms");
            tempDataTable = tempDataSet.Tables["tblPayTerms"];
            return tempDataTable;
        }

        
        /// <summary>
        /// Returns the brand groups that have orderable, non-foreign, active products. Unless
        /// ShowProductWithoutCustomerGroup is set, each product must also be linked to one of the
        /// given customer groups.
        /// </summary>
        public DataTable getOrderProductBrandGroupTable(int[] customerGroupIDs)
        {
            // Builds the IN list from the IDs: {4, 7} becomes "(4,7)".
            string custGrpIds = "(";
            for (int i = 0; i < customerGroupIDs.Length; i++)
            {
                custGrpIds += customerGroupIDs[i].ToString();
                if (i + 1 < customerGroupIDs.Length)
                    custGrpIds += ",";
            }
            // An empty array gives "(0)", so the IN clause stays valid SQL instead of becoming
            // "()".
            if (customerGroupIDs.Length == 0)
                custGrpIds += "0";
            custGrpIds += ")";
            string commandString = "";

            // When ShowProductWithoutCustomerGroup is false, brand groups come only from products
            // linked through tblCustomerGroupProduct to the listed groups.
            if (!bravaNia.Utils.Settings.ShowProductWithoutCustomerGroup)
            {
                commandString =
                     "SELECT DISTINCT brndgrp.ID,brndgrp.Name FROM tblBrandGroup brndgrp " +
                     "WHERE ID IN (SELECT DISTINCT brnd.BrandGroupId FROM tblCustomerGroupProduct cgp " +
                     "INNER JOIN tblProduct p ON p.ID=cgp.ProductId INNER JOIN tblBrand brnd ON brnd.ID=p.BrandID " +
                     "WHERE cgp.IsOrder = 1 AND cgp.IsForeign = 0 AND cgp.Passive = -1 AND cgp.CustomerGroupID IN " + custGrpIds + " AND p.IsOrder=1 AND p.IsForeign=0 AND p.Passive=-1 AND brnd.Passive=-1) " +
                     "ORDER BY brndgrp.Name";
            }
            else
            {
                // With the setting on, the customer group list is built but not used, and any
                // orderable product counts.
                commandString =
                     "SELECT DISTINCT brndgrp.ID,brndgrp.Name FROM tblBrandGroup brndgrp " +
                     "WHERE ID IN (SELECT DISTINCT brnd.BrandGroupId FROM tblProduct p " +
                     "INNER JOIN tblBrand brnd ON brnd.ID=p.BrandID " +
                     "WHERE p.IsOrder = 1 AND p.IsForeign = 0 AND p.Passive = -1 AND p.IsOrder=1 AND p.IsForeign=0 AND p.Passive=-1 AND brnd.Passive=-1) " +
                     "ORDER BY brndgrp.Name";
            }
            SqlCommonDataAdapter adapterProductGrp = new SqlCommonDataAdapter(commandString, sqlConnection);

            DataSet tempDataSet = new DataSet();
            adapterProductGrp.Fill(tempDataSet, "tblProductBrandGroup");
            DataTable tempDataTable = tempDataSet.Tables["tblProductBrandGroup"];
            return tempDataTable;
        }
        /// <summary>
        /// Returns brands, by the same rules and IN-list handling as the brand group lookup above,
        /// ordered by brand name.
        /// </summary>
        public DataTable getOrderProductBrandTable(int[] customerGroupIDs)
        {
            string custGrpIds = "(";
            for (int i = 0; i < customerGroupIDs.Length; i++)
            {
                custGrpIds += customerGroupIDs[i].ToString();
                if (i + 1 < customerGroupIDs.Length)
                    custGrpIds += ",";
            }
            if (customerGroupIDs.Length == 0)
                custGrpIds += "0";
            custGrpIds += ")";
            string commandString = "";

            // Brands reach a customer group only through one of their products in
            // tblCustomerGroupProduct.
            if (!bravaNia.Utils.Settings.ShowProductWithoutCustomerGroup)
            {
                commandString =
                     "SELECT DISTINCT brnd.ID,brnd.Name " +
                     "FROM tblCustomerGroupProduct cgp INNER JOIN tblProduct p ON p.ID=cgp.ProductId INNER JOIN tblBrand brnd ON brnd.ID=p.BrandID " +
                     "WHERE cgp.IsOrder = 1 AND cgp.IsForeign = 0 AND cgp.Passive = -1 AND cgp.CustomerGroupID IN " + custGrpIds + " AND p.IsOrder=1 AND p.IsForeign=0 AND p.Passive=-1 AND brnd.Passive=-1 " +
                     "ORDER BY brnd.Name";
            }
            else
            {
                // With the setting on, the customer group IDs play no part in the query.
                commandString =
                     "SELECT DISTINCT brnd.ID,brnd.Name " +
                     "FROM tblProduct p INNER JOIN tblBrand brnd ON brnd.ID=p.BrandID " +
                     "WHERE p.IsOrder = 1 AND p.IsForeign = 0 AND p.Passive = -1 AND brnd.Passive=-1 " +
                     "ORDER BY brnd.Name";
            }
            SqlCommonDataAdapter adapterBrand = new SqlCommonDataAdapter(commandString, sqlConnection);

            DataSet tempDataSet = new DataSet();
            adapterBrand.Fill(tempDataSet, "tblProductBrand");
            DataTable tempDataTable = tempDataSet.Tables["tblProductBrand"];
            return tempDataTable;
        }
        /// <summary>
        /// Cached brand list for pickers. The first call queries and stores the result in
        /// OrderProductBrandTable, and later calls skip the database.
        /// </summary>
        public DataTable getOrderProductBrandTable()
        {
            // Unlike the overload taking IDs, this query accepts a product linked to any customer
            // group, not a chosen set.
            if (OrderProductBrandTable == null)
            {
                string commandString = "";

                if (!bravaNia.Utils.Settings.ShowProductWithoutCustomerGroup)
                {
                    commandString =
                         "SELECT DISTINCT brnd.ID,brnd.Name " +
                         "FROM tblCustomerGroupProduct cgp INNER JOIN tblProduct p ON p.ID=cgp.ProductId INNER JOIN tblBrand brnd ON brnd.ID=p.BrandID " +
                         "WHERE cgp.IsOrder = 1 AND cgp.IsForeign = 0 AND cgp.Passive = -1 AND p.IsOrder=1 AND p.IsForeign=0 AND p.Passive=-1 AND brnd.Passive=-1 " +
                         "ORDER BY brnd.Name";
                }
                else
                {
                    commandString =
                         "SELECT DISTINCT brnd.ID,brnd.Name " +
                         "FROM  tblProduct p INNER JOIN tblBrand brnd ON brnd.ID=p.BrandID " +
                         "WHERE p.IsOrder = 1 AND p.IsForeign = 0 AND p.Passive = -1 AND p.IsOrder=1 AND p.IsForeign=0 AND p.Passive=-1 AND brnd.Passive=-1 " +
                         "ORDER BY brnd.Name";
                }
                SqlCommonDataAdapter adapterBrand = new SqlCommonDataAdapter(commandString, sqlConnection);
                DataSet tempDataSet = new DataSet();
                adapterBrand.Fill(tempDataSet, "tblProductBrand");
                DataTable tempDataTable = tempDataSet.Tables["tblProductBrand"];
                // The cache is filled before the catch-all row is added, so the stored table
                // already contains that row.
                OrderProductBrandTable = tempDataTable;
                // The catch-all row uses ID -1 and a localized label from the
                // frmOrderGrid.allcombo resource, and sits at index 0.
                DataRow allRow = OrderProductBrandTable.NewRow();
                allRow[0] = -1;
                allRow[1] = Utils.Resource.Get("frmOrderGrid.allcombo");
                OrderProductBrandTable.Rows.InsertAt(allRow, 0);
                // Callers get a copy, so adding, removing or sorting rows on the returned table
                // leaves the cache unchanged.
                return OrderProductBrandTable.Copy();
            }
            else
                return OrderProductBrandTable.Copy();
        }
        /// <summary>
        /// Cached brand group list, built like getOrderProductBrandTable. It also requires the
        /// brand group itself to have Passive = -1, and it stores the result in
        /// OrderProductBrandGroupTable.
        /// </summary>
        public DataTable getOrderProductBrandGroupTable()
        {
            // Once OrderProductBrandGroupTable is set, later calls return copies of it without
            // querying again. A change to ShowProductWithoutCustomerGroup or to the data is
            // therefore not picked up by this method.
            if (OrderProductBrandGroupTable == null)
            {
                string commandString = "";

                if (!bravaNia.Utils.Settings.ShowProductWithoutCustomerGroup)
                {
                    commandString =
                         "SELECT DISTINCT BG.ID,BG.Name " +
                         "FROM tblCustomerGroupProduct cgp INNER JOIN tblProduct p ON p.ID=cgp.ProductId INNER JOIN tblBrand brnd ON brnd.ID=p.BrandID INNER JOIN tblBrandGroup BG on brnd.BrandGroupId = BG.Id " +
                         "WHERE cgp.IsOrder = 1 AND cgp.IsForeign = 0 AND cgp.Passive = -1 AND p.IsOrder=1 AND p.IsForeign=0 AND p.Passive=-1 AND brnd.Passive=-1 AND BG.Passive=-1 " +
                         "ORDER BY BG.Name";
                }
                else
                {
                    commandString =
                         "SELECT DISTINCT BG.ID,BG.Name " +
                         "FROM  tblProduct p INNER JOIN tblBrand brnd ON brnd.ID=p.BrandID INNER JOIN tblBrandGroup BG on brnd.BrandGroupId = BG.Id " +
                         "WHERE p.IsOrder = 1 AND p.IsForeign = 0 AND p.Passive = -1 AND p.IsOrder=1 AND p.IsForeign=0 AND p.Passive=-1 AND brnd.Passive=-1 AND BG.Passive=-1 " +
                         "ORDER BY BG.Name";
                }
                SqlCommonDataAdapter adapterProductGrp = new SqlCommonDataAdapter(commandString, sqlConnection);
                DataSet tempDataSet = new DataSet();
                adapterProductGrp.Fill(tempDataSet, "tblProductBrandGroup");
                DataTable tempDataTable = tempDataSet.Tables["tblProductBrandGroup"];
                // The catch-all row with ID -1 is added to the cached table itself, so every later
                // copy already has it at index 0.
                OrderProductBrandGroupTable = tempDataTable;
                DataRow allRow = OrderProductBrandGroupTable.NewRow();
                allRow[0] = -1;
                allRow[1] = Utils.Resource.Get("frmOrderGrid.allcombo");
                OrderProductBrandGroupTable.Rows.InsertAt(allRow, 0);
                return OrderProductBrandGroupTable.Copy();
            }
            else
                return OrderProductBrandGroupTable.Copy();
        }

	}
}
