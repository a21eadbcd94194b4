/*
 * Keeps the local database connection and the hooks that clean up records as the DB* table classes
 * parse, insert or update them. The constructor stores the instance in the static self, binds its
 * private handlers into static delegate slots on those classes, and then calls Prepare. Each
 * handler reads the current record from the static fields of its DB* class and changes those
 * fields in place: it maps MainID references to local IDs, rescales numbers, or turns '*' patterns
 * into '%'. Other handlers write to related tables, and the allocation handlers recompute what is
 * left of a quantity or cost from order totals. Reset deletes and rebuilds the database file, then
 * restores the logged-in salesman and the saved permission values.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;
using System.IO;

using bravaNia.GUI;
using bravaNia.Utils;
using bravaNia.SqlCommon;


namespace bravaNia.DB
{
	public partial class clsDB	
	{
		/// <summary>
		/// Reset disposes this engine's _base and then calls Prepare again before any new command
		/// is built.
		/// </summary>
		SqlCommonEngine SQLEngine;
		/// <summary>
		/// Every handler in this file builds its commands on this one connection, so a handler can
		/// only run while it is assigned. Reset closes it and sets it to null before deleting the
		/// database file.
		/// </summary>
		public SqlCommonConnection sqlConnection = null;

		string dbTxt = "";
		public int referencedProgresbar;
		public int referencedMaxProgresbar;
		DateTime theNextDay = new DateTime();	
		/// <summary>
		/// Reset sets this back to false before it calls Prepare to rebuild the database.
		/// </summary>
		public bool forceUTF8 = false;

	
		/// <summary>
		/// The most recently constructed instance. The constructor sets it before it binds the
		/// handlers, and AfterProductUpdate calls through it instead of through this.
		/// </summary>
		public static clsDB self;

		public static Thread MainThreadJob;

		
		public DataTable dataTableVanStockTransactionTable = null;

		private bool MessageShowed;

		/// <summary>
		/// The order matters: self first, then the handler delegates, then Prepare. The handlers
		/// are bound to this instance, so a later construction rebinds every slot to the newer
		/// object.
		/// </summary>
		public clsDB()
		{
			self = this;
			SetDBEventHandlers();
			// construct db stuff
			this.Prepare();
		}

		/// <summary>
		/// After creating each DB* object, assigns the static AfterParse, AfterInsert, AfterUpdate
		/// and WhereClauseOverride slots. Plain assignment replaces any handler that was already
		/// there, so each slot holds exactly one delegate from this class.
		/// </summary>
		private void SetDBEventHandlers()
		{
			// define all database events
			new bravaNia.DB.DBAddress();
			new bravaNia.DB.DBCity();
			new bravaNia.DB.DBCountry();
			new bravaNia.DB.DBCustomer();
			new bravaNia.DB.DBCustomerGroup();
			new bravaNia.DB.DBCustomerGroupProduct();
			new bravaNia.DB.DBCustomerCustomerGroup();
			new bravaNia.DB.DBCustomerOnRoute();
			new bravaNia.DB.DBCustomerRisk();
			new bravaNia.DB.DBCustomerTax();
			new bravaNia.DB.DBPriceList();
			new bravaNia.DB.DBProduct();
			new bravaNia.DB.DBProductGroup();
			new bravaNia.DB.DBRoute();
			new bravaNia.DB.DBSalesmanRouteCalendar();
			new bravaNia.DB.DBSalesman();
			new bravaNia.DB.DBSalesmanSetting();
			new bravaNia.DB.DBUnit();
			new bravaNia.DB.DBVat();
			new bravaNia.DB.DBMeasure();
			new bravaNia.DB.DBMeasureDetail();
			new bravaNia.DB.DBLanguage();
			new bravaNia.DB.DBPayterm();
			new bravaNia.DB.DBCompany();
			new bravaNia.DB.DBBank();
			new bravaNia.DB.DBCreditCardType();
			new bravaNia.DB.DBIdentityType();
			new bravaNia.DB.DBCurrencyParity();
			new bravaNia.DB.DBInvoiceList();
			new bravaNia.DB.DBInvoiceDetail();
			new bravaNia.DB.DBUsers();
			new bravaNia.DB.DBManufacturer();
			new bravaNia.DB.DBBrand();
			new bravaNia.DB.DBInstoreHeading();
			new bravaNia.DB.DBInstoreActivityType();
			new bravaNia.DB.DBInstoreActivityTypeDetail();
			new bravaNia.DB.DBInstoreTask();
			new bravaNia.DB.DBInstoreTaskAssignment();
			new bravaNia.DB.DBProblemType();
			new bravaNia.DB.DBCustomerGroupTree();
			new bravaNia.DB.DBProductGroupTree();
			new bravaNia.DB.DBProductUnitindexBarcode();
			new bravaNia.DB.DBCategoryGroupCode();
			new bravaNia.DB.DBGroupCode();
			new bravaNia.DB.DBGroupCodeDetail();
			new bravaNia.DB.DBCampaignSalesman();
			new bravaNia.DB.DBCampaign();
			new bravaNia.DB.DBCampaignRule();
			new bravaNia.DB.DBCampaignRuleDetail();
			new bravaNia.DB.DBCampaignOveritem();
			new bravaNia.DB.DBCampaignOverall();
			new bravaNia.DB.DBCampaignPromotion();
			new bravaNia.DB.DBCampaignConflict();
			new bravaNia.DB.DBAllocation();
			new bravaNia.DB.DBAllocationSalesman();
			new bravaNia.DB.DBAllocationCustomer();
			new bravaNia.DB.DBPaytermSalesmanGroup();
			new bravaNia.DB.DBPaytermCustomerGroup();
			new bravaNia.DB.DBPaytermCustomer();
			new bravaNia.DB.DBCampaignRelation();
			new bravaNia.DB.DBInstoreForm();
			new bravaNia.DB.DBInstoreFormHeading();
			new bravaNia.DB.DBInstoreProductGroupForm();
			new bravaNia.DB.DBVisitReason();
			new bravaNia.DB.DBInstoreActivityOption();
			new bravaNia.DB.DBInstoreActivityOptionDetail();
			new bravaNia.DB.DBProductSet();
			new bravaNia.DB.DBCustomerContact();
			new bravaNia.DB.DBInstoreTaskResult();
			new bravaNia.DB.DBBrandGroup();
			new bravaNia.DB.DBSalesTarget();
			new bravaNia.DB.DBSalesTargetSalesman();
			new bravaNia.DB.DBSalesTargetType();
			new bravaNia.DB.DBCustomerProductInfo();
			new bravaNia.DB.DBInstoreFormCustomerGroup();
			new bravaNia.DB.DBPaytermPaymentType();
			new bravaNia.DB.DBBackOrderType();
			new bravaNia.DB.DBBackOrderReason();
			new bravaNia.DB.DBCustomerGroupProductInfo();
			new bravaNia.DB.DBCustomerBrand();
			new bravaNia.DB.DBCompanyProductInfo();
			new bravaNia.DB.DBInstorePhotoCategory();
			new bravaNia.DB.DBCampaignRuleDetailCalculationType();
			new bravaNia.DB.DBOrderList();
			new bravaNia.DB.DBOrderDetail();
			new bravaNia.DB.DBVisit();
			new bravaNia.DB.DBOrderPaymentDetail();
			
			//SET EVENTS

			// after DBCustomerOnRoute parse
			bravaNia.DB.DBCustomerOnRoute.AfterParse = new bravaNia.DB.DBEventHandler(AfterDBCustomerOnRouteParse);
			
			// after DBCustomer parse
			bravaNia.DB.DBCustomer.AfterParse = new bravaNia.DB.DBEventHandler(AfterDBCustomerParse);
            			
			// after DBCustomerGroupProduct insert
			bravaNia.DB.DBCustomerGroupProduct.AfterInsert = new bravaNia.DB.DBEventHandler(AfterDBCustomerGroupProductInsert);
			
			// after DBCustomerCustomerGroup parse
			bravaNia.DB.DBCustomerCustomerGroup.AfterParse = new bravaNia.DB.DBEventHandler(AfterDBCustomerCustomerGroupParse);

			// after DBPriceList parse
			bravaNia.DB.DBPriceList.AfterParse = new bravaNia.DB.DBEventHandler(AfterDBPriceListParse);
			
			// after DBProduct update
			bravaNia.DB.DBProduct.AfterUpdate = new bravaNia.DB.DBEventHandler(AfterProductUpdate);

			// after DBProduct insert
			bravaNia.DB.DBProduct.AfterInsert = new bravaNia.DB.DBEventHandler(AfterProductUpdate);
			
			// after DBProduct parse
			bravaNia.DB.DBProduct.AfterParse = new bravaNia.DB.DBEventHandler(AfterProductParse);
			
			// after dBVat parse
			bravaNia.DB.DBVat.AfterParse = new bravaNia.DB.DBEventHandler(AfterVatParse);

			// when SalesmanRouteCalendar is loaded
			bravaNia.DB.DBSalesmanRouteCalendar.WhereClauseOverride = new bravaNia.DB.WhereClauseHandler(DBSalesmanRouteCalendarWhereClauseOverride);

			// after DBInvoiceList parse
			bravaNia.DB.DBInvoiceList.AfterParse = new bravaNia.DB.DBEventHandler(AfterDBInvoiceListParse);

			// after DBAllocationSalesman insert or update
			bravaNia.DB.DBAllocationSalesman.AfterInsert = new bravaNia.DB.DBEventHandler(AfterDBAllocationSalesmanChange);
			// The same handler serves both insert and update, so QuantityLeft and CostLeft are
			// recomputed whenever an allocation salesman row is written.
			bravaNia.DB.DBAllocationSalesman.AfterUpdate = new bravaNia.DB.DBEventHandler(AfterDBAllocationSalesmanChange);

			// after DBAllocationCustomer insert or update
			bravaNia.DB.DBAllocationCustomer.AfterInsert = new bravaNia.DB.DBEventHandler(AfterDBAllocationCustomerChange);
			// As with the salesman allocation, an insert and an update both lead to the same
			// recalculation of the left-over values.
			bravaNia.DB.DBAllocationCustomer.AfterUpdate = new bravaNia.DB.DBEventHandler(AfterDBAllocationCustomerChange);

			// after DBCustomerContact parse
			bravaNia.DB.DBCustomerContact.AfterParse = new bravaNia.DB.DBEventHandler(AfterDBCustomerContactParse);
			
			// after dbinstoreasktask parse
			bravaNia.DB.DBInstoreTaskResult.AfterParse = new bravaNia.DB.DBEventHandler(AfterDBInstoreTaskResultParse);
		}

		/// <summary>
		/// Registered for both AfterInsert and AfterUpdate of DBProduct. Int32.MinValue is the "not
		/// supplied" marker, so the call runs whenever the incoming record carries any Passive
		/// value, -1 included. UpdateCustomerGroupProductPassive decides what that value means for
		/// the product's customer group rows.
		/// </summary>
		private void AfterProductUpdate()
		{
			if(bravaNia.DB.DBProduct.Passive != Int32.MinValue)
			{
				// if new product is passive,clear all cgp for that product
				self.UpdateCustomerGroupProductPassive(bravaNia.DB.DBProduct.ID);
			}
		}

		// Allocation Salesman
		private void AfterDBAllocationSalesmanChange()
		{
			// execute a command
			SqlCommonCommand command = sqlConnection.CreateCommand();
			// First resets the left values from the stored totals, then loads the row and counts
			// the orders placed since its reference date. The command object is reused for every
			// statement in turn.
			command.CommandType = CommandType.Text;
						
			// update quantityleft
			command.CommandText = "UPDATE tblAllocationSalesman SET QuantityLeft = Quantity - COALESCE(QuantityRealized, 0) "
				+ "WHERE Quantity > 0 AND ID = " + bravaNia.DB.DBAllocationSalesman.ID;
			// Rows with Quantity of zero or less are left as they are. Example: Quantity 100 with
			// QuantityRealized NULL gives QuantityLeft 100.
			command.ExecuteNonQuery();

			// update costleft
			command.CommandText = "UPDATE tblAllocationSalesman SET CostLeft = Cost - COALESCE(CostRealized, 0) "
				+ "WHERE Cost > 0 AND ID = " + bravaNia.DB.DBAllocationSalesman.ID;
			// Works the same way for cost; COALESCE treats a missing CostRealized as 0.
			command.ExecuteNonQuery();

			// try to calculate quantity/cost realized from order
			command.CommandText = "SELECT ALS.*, A.BeginDate, A.EndDate " 
				+ "FROM tblAllocationSalesman ALS "
				+ "INNER JOIN tblAllocation A ON A.ID = ALS.AllocationID "
				+ "WHERE ALS.ID = " + bravaNia.DB.DBAllocationSalesman.ID;

			// Declared outside the try so that the finally block can close a reader that an
			// exception left open.
			SqlCommonDataReader dr = null;
			try
			{
				dr = command.ExecuteReader();

				// If no row matches the ID, the method throws, and the two UPDATE statements above
				// have already run.
				if(dr.Read())
				{
					object productValue = dr["Product"];

					object productGroupValue = dr["ProductGroup"];

					object quantityValue = dr["Quantity"];

					object quantityRealizedValue = dr["QuantityRealized"];

					object costValue = dr["Cost"];

					object costRealizedValue = dr["CostRealized"];
					
					object passiveValue = dr["Passive"];

					object calculationDate = dr["CalculationDate"];

					object lastOrderDate = dr["LastOrderDate"];

					object beginDate = dr["BeginDate"];

					object endDate = dr["EndDate"];

					// read end

					dr.Close();
					// Every needed column is copied into a local before the reader is closed,
					// because the same command must run the order query next. Setting dr to null
					// keeps the finally block from closing it a second time.
					dr = null;
					
					// select suitable date as order date
					DateTime fromDate;

					// LastOrderDate takes precedence over the allocation's BeginDate. If NotNull
					// rejects both, the method throws before any order is counted.
					if(NotNull(lastOrderDate))
					{
						fromDate = (DateTime)lastOrderDate;
					}
					else if(NotNull(beginDate))
					{
						fromDate = (DateTime)beginDate;
					}
					else
					{
						throw new Exception("No suitable date found for allocation salesman calculation!");
					}

					// throw exception if no product and no group is defined
					if(!NotNull(productValue) && !NotNull(productGroupValue))
					{
						// With neither a product list nor a group list there is nothing to filter
						// orders by, so the method throws instead of summing every order.
						throw new Exception("No product or group found for allocation salesman calculation!");
					}

					// select orders				
					string orderSQLString = "";

					// Both sums are divided back down from stored scaled integers. Example:
					// SelectedUnitX 200 and Amount 300 give 200*300/10000 = 6 toward QUANTITY.
					orderSQLString += "SELECT SUM(OD.SelectedUnitX * OD.Amount / 10000) AS QUANTITY, SUM(OD.TotalCost / 1000000) AS COST ";
					orderSQLString += "FROM tblOrderList OL  ";
					orderSQLString += "	INNER JOIN tblOrderDetails OD  ";
					// Only orders strictly after fromDate are counted, and only where both the
					// order list row and the detail row have Passive = -1.
					orderSQLString += "		ON OL.OrderDate > '" + fromDate.ToString("yyyy-MM-dd HH:mm:ss") + "'  ";
					orderSQLString += "		AND OD.Passive = -1 AND OL.Passive = -1 ";
					orderSQLString += "		AND OD.OrderListID = OL.ID ";

					// if only product is defined use it
					if(NotNull(productValue))
					{
						// ToIdList returns ",5,7" for "5|7", so the clause becomes IN (0,5,7,0).
						// An empty list still gives the valid IN (0,0), which matches no product
						// with an ID other than 0.
						orderSQLString += "        AND OD.ProductId IN (0" + ToIdList(productValue) + ",0) ";
					}

					// if group is defined use it
					if(NotNull(productGroupValue))
					{
						// Added after the product condition, so when both lists are set an order
						// detail must match both the product IDs and the group IDs.
						orderSQLString += "	INNER JOIN tblProduct P ";
						orderSQLString += "		ON OD.ProductID = P.ID ";
						orderSQLString += "        AND P.GroupId IN (0" + ToIdList(productGroupValue) + ",0) ";
					}
					
					command.CommandText = orderSQLString;

					dr = command.ExecuteReader();

					// An aggregate query with no GROUP BY returns one row even when nothing
					// matches, with NULL sums. The NotNull checks below then skip the update,
					// leaving the values the first UPDATE statements wrote.
					if(dr.Read())
					{
						object quantityToAdd = dr["QUANTITY"];

						object costToAdd = dr["COST"];

						// read end

						dr.Close();
						dr = null;

						if(NotNull(quantityValue) && NotNull(quantityToAdd))
						{
							double currentQuantityRealized = 0;
							if(NotNull(quantityRealizedValue))
							{
								currentQuantityRealized = (double)quantityRealizedValue;
							}
							// Example: Quantity 100, QuantityRealized 20 and 30 newly ordered give
							// QuantityLeft 50. The unboxing casts require the reader to return
							// these columns as double.
							double newQuantityLeft = (double)quantityValue - currentQuantityRealized - (double)quantityToAdd;
							
							// Only the chosen left column of this allocation row is written;
							// QuantityRealized itself is not changed here.
							updateAllocation("tblAllocationSalesman", bravaNia.DB.DBAllocationSalesman.ID, "QuantityLeft", newQuantityLeft);
						}

						if(NotNull(costValue) && NotNull(costToAdd))
						{
							double currentCostRealized = 0;
							if(NotNull(costRealizedValue))
							{
								currentCostRealized = (double)costRealizedValue;
							}
							
							double newCostLeft = (double)costValue - currentCostRealized - (double)costToAdd;
							
							updateAllocation("tblAllocationSalesman", bravaNia.DB.DBAllocationSalesman.ID, "CostLeft", newCostLeft);
						}
					}
				}
				else
				{
					throw new Exception("Allocation salesman not found!");
				}
			}
            finally
            {
                // Runs on success and on every throw above. It closes any reader that is still
                // open and always disposes the command.
                if (dr != null)
                {
                    dr.Close();
                }

                command.Dispose();
            }
		}
		
		// Allocation Customer
		private void AfterDBAllocationCustomerChange()
		{
			// execute a command
			SqlCommonCommand command = sqlConnection.CreateCommand();
			// Follows the same steps as the salesman version. It also maps the row's
			// CustomerMainId to a local customer ID and limits the orders to that customer.
			command.CommandType = CommandType.Text;
			
			// update quantityleft
			command.CommandType = CommandType.Text;
			command.CommandText = "UPDATE tblAllocationCustomer SET QuantityLeft = Quantity - COALESCE(QuantityRealized, 0) "
				+ "WHERE Quantity > 0 AND ID = " + bravaNia.DB.DBAllocationCustomer.ID;
			command.ExecuteNonQuery();

			// update costleft
			command.CommandText = "UPDATE tblAllocationCustomer SET CostLeft = Cost - COALESCE(CostRealized, 0) "
				+ "WHERE Cost > 0 AND ID = " + bravaNia.DB.DBAllocationCustomer.ID;
			command.ExecuteNonQuery();
			
			// try to calculate quantity/cost realized from order
			command.CommandText = "SELECT AC.*, A.BeginDate, A.EndDate " 
				+ "FROM tblAllocationCustomer AC "
				+ "INNER JOIN tblAllocation A ON A.ID = AC.AllocationID "
				+ "WHERE AC.ID = " + bravaNia.DB.DBAllocationCustomer.ID;
			
			SqlCommonDataReader dr = null;
			try
			{
				dr = command.ExecuteReader();
				
				// When no allocation customer row has this ID, the method throws after the two
				// UPDATE statements have already changed it.
				if(dr.Read())
				{
					object productValue = dr["Product"];

					object productGroupValue = dr["ProductGroup"];

					object quantityValue = dr["Quantity"];

					object quantityRealizedValue = dr["QuantityRealized"];

					object costValue = dr["Cost"];

					object costRealizedValue = dr["CostRealized"];

					object passiveValue = dr["Passive"];
								
					object calculationDate = dr["CalculationDate"];

					object lastOrderDate = dr["LastOrderDate"];

					object beginDate = dr["BeginDate"];

					object endDate = dr["EndDate"];
					
					object customerMainId = dr["CustomerMainId"];

					// read end

					dr.Close();
					// The reader is closed here so that getCustomerIdFromMainId and the order
					// query can use the connection; null marks it as already closed for the
					// finally block.
					dr = null;

					// get customerId
					int customerId = getCustomerIdFromMainId((int)customerMainId);

					// A negative result from getCustomerIdFromMainId is treated as "no local
					// customer". The (int) cast before it needs CustomerMainId to be a non-null
					// integer.
					if(customerId < 0)
					{
						throw new Exception("No customer found for allocation customer calculation!");
					}
					
					// select suitable date as order date
					DateTime fromDate;
					// The date choice is the same as for salesmen: LastOrderDate first, then the
					// allocation's BeginDate, otherwise an exception.
					if(NotNull(lastOrderDate))
					{
						fromDate = (DateTime)lastOrderDate;
					}
					else if(NotNull(beginDate))
					{
						fromDate = (DateTime)beginDate;
					}
					else
					{
						throw new Exception("No suitable date found for allocation customer calculation!");
					}

					// throw exception if no product and no group is defined
					if(!NotNull(productValue) && !NotNull(productGroupValue))
					{
						throw new Exception("No product or group found for allocation customer calculation!");
					}
					
					// select orders				
					string orderSQLString = "";

					orderSQLString += "SELECT SUM(OD.SelectedUnitX * OD.Amount / 10000) AS QUANTITY, SUM(OD.TotalCost / 1000000) AS COST ";
					orderSQLString += "FROM tblOrderList OL  ";
					orderSQLString += "	INNER JOIN tblOrderDetails OD  ";
					orderSQLString += "		ON OL.OrderDate > '" + fromDate.ToString("yyyy-MM-dd HH:mm:ss") + "'  ";
					orderSQLString += "		AND OD.OrderListID = OL.ID ";
					// Added to the join condition, so only orders whose list row belongs to this
					// customer are summed.
					orderSQLString += "		AND OL.CustomerID = " + customerId + " ";
					orderSQLString += "		AND OD.Passive = -1 AND OL.Passive = -1 ";
					
					// if only product is defined use it
					if(NotNull(productValue))
					{
						// Builds the same IN (0,...,0) form as in the salesman version; an empty
						// list leaves IN (0,0).
						orderSQLString += "        AND OD.ProductId IN (0" + ToIdList(productValue) + ",0) ";
					}

					// if group is defined use it
					if(NotNull(productGroupValue))
					{
						orderSQLString += "	INNER JOIN tblProduct P ";
						orderSQLString += "		ON OD.ProductID = P.ID ";
						orderSQLString += "        AND P.GroupId IN (0" + ToIdList(productGroupValue) + ",0) ";
					}
					
					command.CommandText = orderSQLString;
					
					dr = command.ExecuteReader();
					
					// One row always comes back; NULL sums mean no matching orders, and the left
					// values stay as the first UPDATE statements set them.
					if(dr.Read())
					{
						object quantityToAdd = dr["QUANTITY"];
						
						object costToAdd = dr["COST"];
						
						// read end
						
						dr.Close();
						dr = null;
											
						if(NotNull(quantityValue) && NotNull(quantityToAdd))
						{
							double currentQuantityRealized = 0;
							if(NotNull(quantityRealizedValue))
							{
								currentQuantityRealized = (double)quantityRealizedValue;
							}
							
							// Example: Quantity 40, QuantityRealized NULL (counted as 0) and 15
							// ordered give QuantityLeft 25.
							double newQuantityLeft = (double)quantityValue - currentQuantityRealized - (double)quantityToAdd;
							
							updateAllocation("tblAllocationCustomer", bravaNia.DB.DBAllocationCustomer.ID, "QuantityLeft", newQuantityLeft);
						}
						
						if(NotNull(costValue) && NotNull(costToAdd))
						{
							double currentCostRealized = 0;
							if(NotNull(costRealizedValue))
							{
								currentCostRealized = (double)costRealizedValue;
							}
							
							double newCostLeft = (double)costValue - currentCostRealized - (double)costToAdd;
							
							updateAllocation("tblAllocationCustomer", bravaNia.DB.DBAllocationCustomer.ID, "CostLeft", newCostLeft);
						}
					}
				}
				else
				{
					throw new Exception("Allocation customer not found!");
				}
			}
			finally
			{
				// Releases the reader if an exception came before it was closed, and disposes the
				// command on every path.
				if(dr != null)
				{
					dr.Close();
				}

				command.Dispose();
			}
		}

		// turns a '|' separated id list into ",id1,id2" of numeric ids
		private static string ToIdList(object value)
		{
			// Splits on ',' as well as '|'. Each token is trimmed, empty tokens are skipped, and
			// long.Parse rewrites each one in canonical form. Example: " 12 |, 7" gives ",12,7"
			// and an empty value gives "". A non-numeric token throws FormatException and an
			// out-of-range one throws OverflowException.
			string result = "";
			foreach(string part in value.ToString().Split('|', ','))
			{
				string token = part.Trim();
				if(token.Length == 0)
				{
					continue;
				}
				result += "," + long.Parse(token).ToString();
			}
			return result;
		}

        private void AfterDBInvoiceListParse()
        {
            // On arrival CustomerId holds the customer's MainID; it is replaced with the local
            // tblCustomer.ID before the invoice row is stored.
            SqlCommonCommand command = sqlConnection.CreateCommand();
			command.CommandType = CommandType.Text;

            //////////////////////////////////////////////////
            ///////////UPDATE CUSTOMER ID ////////////////////
            /////////////////////////////////////////////////
            command.CommandText = "SELECT (ID) FROM tblCustomer WHERE MainID = " + bravaNia.DB.DBInvoiceList.CustomerId;
            object value = command.ExecuteScalar();
            // ExecuteScalar returns null when no row matches, so an invoice for an unknown
            // customer stops with an exception.
            if (value != null)
            {
                DBInvoiceList.CustomerId = int.Parse(value.ToString());
            }
            else
            {
                // customer not found
                throw new Exception("Customer not found!");
            }

            command.Dispose();

        }

        string DBSalesmanRouteCalendarWhereClauseOverride()
        {
            // Filters the calendar load to the current RouteDay. Doubling each quote keeps a value
            // such as a'b inside the literal as 'a''b'.
            return " WHERE RouteDay = '" + ("" + DBSalesmanRouteCalendar.RouteDay).Replace("'", "''") + "'";
        }

		private void AfterVatParse()
		{
			// float.MinValue marks an absent rate. Any other rate is stored multiplied by 100, so
			// 18 becomes 1800.
			if(bravaNia.DB.DBVat.Value != float.MinValue)
			{
				bravaNia.DB.DBVat.Value *= 100;
			}
		}

        /// <summary>
        /// <XA> transfer as defined form (required fields)
        /// </summary>
		private void AfterProductParse()
		{
			// -1 means there is no alternative product, so the product points to itself.
			if(bravaNia.DB.DBProduct.AltProductID == -1)
			{
				bravaNia.DB.DBProduct.AltProductID = bravaNia.DB.DBProduct.ID;
			}

			// f0r each x value multiply x 100
			if(bravaNia.DB.DBProduct.Unit2X != float.MinValue && bravaNia.DB.DBProduct.Unit2X != float.MaxValue)
			{
				bravaNia.DB.DBProduct.Unit2X *= 100;
			}
			if(bravaNia.DB.DBProduct.Unit3X != float.MinValue && bravaNia.DB.DBProduct.Unit3X != float.MaxValue)
			{
				bravaNia.DB.DBProduct.Unit3X *= 100;
			}
			if(bravaNia.DB.DBProduct.Unit4X != float.MinValue && bravaNia.DB.DBProduct.Unit4X != float.MaxValue)
			{
				bravaNia.DB.DBProduct.Unit4X *= 100;
			}
			if(bravaNia.DB.DBProduct.Unit5X != float.MinValue && bravaNia.DB.DBProduct.Unit5X != float.MaxValue)
			{
				bravaNia.DB.DBProduct.Unit5X *= 100;
			}
			if(bravaNia.DB.DBProduct.Quota != Int32.MinValue && bravaNia.DB.DBProduct.Quota != Int32.MaxValue)
			{
				bravaNia.DB.DBProduct.Quota *= 100;
			}

            SqlCommonCommand command = null;

            // Copies changed product fields into the denormalized columns of
            // tblCustomerGroupProduct. The update runs only if at least one field carries a real
            // value, which ensures at least one SET clause below.
            if ((bravaNia.DB.DBProduct.GroupID != Int32.MinValue && bravaNia.DB.DBProduct.GroupID != Int32.MaxValue)
                || (bravaNia.DB.DBProduct.Name != null && bravaNia.DB.DBProduct.Name.Length != 0)
                || (bravaNia.DB.DBProduct.DisplayOrder != Int32.MinValue && bravaNia.DB.DBProduct.DisplayOrder != Int32.MaxValue)
                || (bravaNia.DB.DBProduct.StockAlert != Int32.MinValue && bravaNia.DB.DBProduct.StockAlert != Int32.MaxValue)
                || (bravaNia.DB.DBProduct.IsForeign != Int32.MinValue && bravaNia.DB.DBProduct.IsForeign != Int32.MaxValue))
            {

                //CUSTOMERGROUP PRODUCTS TABLE MANUAL UPDATE
                try
                {
                    // connect
                    command = sqlConnection.CreateCommand();
                    command.CommandType = CommandType.Text;

                    // The ? markers are filled by position, so each parameter is added right after
                    // its own clause, in the same order. Int32.MaxValue in a field becomes SQL
                    // NULL, and Int32.MinValue leaves the column out.
                    string querystring = " UPDATE tblCustomerGroupProduct SET ";

                    // check and update
                    if (bravaNia.DB.DBProduct.GroupID != Int32.MinValue)
                    {
                        querystring += " ProductGroupID = ?,";
                        if (bravaNia.DB.DBProduct.GroupID == Int32.MaxValue)
                        {
                            command.Parameters.Add(new SqlCommonParameter("@ProductGroupId", SqlDbType.Int)).Value = DBNull.Value;
                        }
                        else
                        {
                            command.Parameters.Add(new SqlCommonParameter("@ProductGroupId", SqlDbType.Int)).Value = bravaNia.DB.DBProduct.GroupID;
                        }

                    }

                    if (bravaNia.DB.DBProduct.Name != null && bravaNia.DB.DBProduct.Name.Length != 0)
                    {

                        querystring += " ProductName = ?,";
                        // The literal text "null" stands for clearing the name, so it is written
                        // as DBNull instead of as the word.
                        if (bravaNia.DB.DBProduct.Name.Equals("null"))
                        {
                            command.Parameters.Add(new SqlCommonParameter("@ShortName", SqlDbType.NVarChar)).Value = DBNull.Value;
                        }
                        else
                        {
                            command.Parameters.Add(new SqlCommonParameter("@ShortName", SqlDbType.NVarChar)).Value = bravaNia.DB.DBProduct.Name;
                        }

                    }

                    if (DBProduct.DisplayOrder != Int32.MinValue)
                    {
                        querystring += " DisplayOrder = ?,";
                        if (DBProduct.DisplayOrder == Int32.MaxValue)
                        {
                            command.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DBNull.Value;
                        }
                        else
                        {
                            command.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = bravaNia.DB.DBProduct.DisplayOrder;
                        }
                    }

                    if (DBProduct.StockAlert != Int32.MinValue)
                    {
                        querystring += " StockAlert = ?,";
                        if (DBProduct.StockAlert == Int32.MaxValue)
                        {
                            command.Parameters.Add(new SqlCommonParameter("@StockAlert", SqlDbType.Int)).Value = DBNull.Value;
                        }
                        else
                        {
                            command.Parameters.Add(new SqlCommonParameter("@StockAlert", SqlDbType.Int)).Value = bravaNia.DB.DBProduct.StockAlert;
                        }
                    }

                    if (DBProduct.IsForeign != Int32.MinValue)
                    {
                        querystring += " IsForeign = ?,";
                        if (DBProduct.IsForeign == Int32.MaxValue)
                        {
                            command.Parameters.Add(new SqlCommonParameter("@IsForeign", SqlDbType.Int)).Value = DBNull.Value;
                        }
                        else
                        {
                            command.Parameters.Add(new SqlCommonParameter("@IsForeign", SqlDbType.Int)).Value = DBProduct.IsForeign;
                        }
                    }

                    // remove last ,
                    querystring = querystring.Substring(0, querystring.Length - 1);

                    //complete
                    querystring = querystring + " WHERE ProductID = " + DBProduct.ID;
                    // execute update sqls
                    command.CommandText = querystring;
                    command.ExecuteNonQuery();
                }
                finally
                {
                    //clear all
                    if (command != null)
                        command.Dispose();
                }
            }
        
        }

		private void AfterDBPriceListParse()
		{
			// Each of the seven patterns has '*' turned into the SQL LIKE wildcard '%', so "AB*"
			// becomes "AB%". Null patterns are skipped.
			if(bravaNia.DB.DBPriceList.Pattern1 != null)
			{
				bravaNia.DB.DBPriceList.Pattern1 = bravaNia.DB.DBPriceList.Pattern1.Replace('*', '%');
			}
			
			if(bravaNia.DB.DBPriceList.Pattern2 != null)
			{
				bravaNia.DB.DBPriceList.Pattern2 = bravaNia.DB.DBPriceList.Pattern2.Replace('*', '%');
			}

			if(bravaNia.DB.DBPriceList.Pattern3 != null)
			{
				bravaNia.DB.DBPriceList.Pattern3 = bravaNia.DB.DBPriceList.Pattern3.Replace('*', '%');
			}

			if(bravaNia.DB.DBPriceList.Pattern4 != null)
			{
				bravaNia.DB.DBPriceList.Pattern4 = bravaNia.DB.DBPriceList.Pattern4.Replace('*', '%');
			}

			if(bravaNia.DB.DBPriceList.Pattern5 != null)
			{
				bravaNia.DB.DBPriceList.Pattern5 = bravaNia.DB.DBPriceList.Pattern5.Replace('*', '%');
			}

			if(bravaNia.DB.DBPriceList.Pattern6 != null)
			{
				bravaNia.DB.DBPriceList.Pattern6 = bravaNia.DB.DBPriceList.Pattern6.Replace('*', '%');
			}

			if(bravaNia.DB.DBPriceList.Pattern7 != null)
			{
				bravaNia.DB.DBPriceList.Pattern7 = bravaNia.DB.DBPriceList.Pattern7.Replace('*', '%');
			}

			if(bravaNia.DB.DBPriceList.Price != null)
			{
				// Accepts a comma as the decimal mark. Example: "12,5" becomes "12.5" and then
				// "12500000", because the price is stored multiplied by 1000000 and truncated to a
				// long.
				bravaNia.DB.DBPriceList.Price = bravaNia.DB.DBPriceList.Price.Replace(",",".");
				// x 1000000
				try
				{
					bravaNia.DB.DBPriceList.Price = ((long)(bravaNia.Utils.StrTokenizer.ParseDouble(bravaNia.DB.DBPriceList.Price)*1000000)).ToString();
				}catch(Exception)
				{
					// ignore
				}
			}
		}

		private void AfterDBCustomerCustomerGroupParse()
		{
			// :D read from db
			SqlCommonCommand command = sqlConnection.CreateCommand();
			command.CommandType = CommandType.Text;
			// CustomerID arrives as a MainID and is replaced with the matching local
			// tblCustomer.ID.
			command.CommandText = "SELECT ID FROM tblCustomer WHERE MainID = "+bravaNia.DB.DBCustomerCustomerGroup.CustomerID;

			object o = command.ExecuteScalar();
			// No matching customer means the link row cannot be stored, so the method throws.
			if(o != null)
			{
				bravaNia.DB.DBCustomerCustomerGroup.CustomerID = int.Parse(o.ToString());
			}
			else
			{
				// error
				throw new Exception("CustomerID not found in AfterDBCustomerCustomerGroupParse!");
			}

			command.Dispose();
		}

		private void AfterDBCustomerGroupProductInsert()
		{
			// read CGP info from PRODUCT
			SqlCommonCommand command = sqlConnection.CreateCommand();
			command.CommandType = CommandType.Text;
			// The new customer group product row was inserted without its product fields; they are
			// read from tblProduct and written into it.
			command.CommandText = " SELECT GroupID, Name, DisplayOrder, StockAlert, Passive, IsForeign, SGPPassive FROM tblProduct WHERE ID = "+bravaNia.DB.DBCustomerGroupProduct.ProductID;
			// These defaults are kept for NULL columns and for a missing product row, so the
			// UPDATE below still runs with zeros and an empty name.
			int groupID = 0;
			string name = "";
			int displayOrder = 0;
			int stockAlert = 0;
			int passive = 0;
			int isForeign = 0;
			int sgpPassive = 0;

			SqlCommonDataReader dr = command.ExecuteReader();
			if(dr.Read())
			{
				// :D is null check
				if(!dr.IsDBNull(0)){
					groupID = dr.GetInt32(0);
				}
				if(!dr.IsDBNull(1)){
					name = dr.GetString(1);
				}
				if(!dr.IsDBNull(2)){
					displayOrder = dr.GetInt32(2);
				}
				if(!dr.IsDBNull(3)){
					stockAlert = dr.GetInt32(3);
				}
				if(!dr.IsDBNull(4)){
					passive = dr.GetInt32(4);
				}
				if(!dr.IsDBNull(5)){
					isForeign = dr.GetInt32(5);
				}
				if(!dr.IsDBNull(6)){
					sgpPassive = dr.GetInt32(6);
				}
			}
			dr.Close();

			int passiveFinal = 0;

			// Status becomes 1 only when both Passive and SGPPassive are -1; in every other case
			// it is 0.
			if(passive == -1 && sgpPassive == -1)
			{

				// also set cgp passive if both product and productgroup are passive
				passiveFinal = 1;
			}
			
			// complete insert by updating what's happened during insert :) second iteration for XA
			command.CommandText = "UPDATE tblCustomerGroupProduct SET ProductGroupID = ?, ProductName = ?, DisplayOrder = ?, StockAlert = ?, Status = ?, IsForeign = ? WHERE ID = "+bravaNia.DB.DBCustomerGroupProduct.ID;
			// The parameter names differ from the column names, but binding follows the order of
			// the ? markers, which this order matches.
			command.Parameters.Add(new SqlCommonParameter("GroupID", SqlDbType.Int)).Value = groupID;
			command.Parameters.Add(new SqlCommonParameter("Name", SqlDbType.NVarChar)).Value = name;
			command.Parameters.Add(new SqlCommonParameter("DisplayOrder", SqlDbType.Int)).Value = displayOrder;
			command.Parameters.Add(new SqlCommonParameter("StockAlert", SqlDbType.Int)).Value = stockAlert;
			command.Parameters.Add(new SqlCommonParameter("Passive", SqlDbType.Int)).Value = passiveFinal;
			command.Parameters.Add(new SqlCommonParameter("IsForeign", SqlDbType.Int)).Value = isForeign;
			command.ExecuteNonQuery();

			// clear
			command.Dispose();
		}

        private void AfterDBCustomerOnRouteParse()
        {
            // get id values for route and customer
            SqlCommonCommand command = sqlConnection.CreateCommand();
			// Both foreign keys arrive as MainIDs and are replaced in place with local IDs.
			command.CommandType = CommandType.Text;

            //////////////////////////////////////////////////
            ///////////UPDATE ROUTE ID ////////////////////
            /////////////////////////////////////////////////
            command.CommandText = "SELECT (ID) FROM tblRoute WHERE MainID = " + bravaNia.DB.DBCustomerOnRoute.RouteID;
                        
            object value = command.ExecuteScalar();
            // The route is resolved first, so a missing route throws before the customer lookup
            // runs.
            if (value != null)
            {
                bravaNia.DB.DBCustomerOnRoute.RouteID = int.Parse(value.ToString());
            }
            else
            {
                // route not found
                throw new Exception("Route not found!");
            }
            
            //////////////////////////////////////////////////
            ///////////UPDATE CUSTOMER ID ////////////////////
            /////////////////////////////////////////////////
            command.CommandText = "SELECT (ID) FROM tblCustomer WHERE MainID = " + bravaNia.DB.DBCustomerOnRoute.CustomerID;
            // The command is reused with new text; it has no parameters, so nothing needs clearing
            // between the two lookups.
            value = command.ExecuteScalar();
            if (value != null)
            {
                bravaNia.DB.DBCustomerOnRoute.CustomerID = int.Parse(value.ToString());
            }
            else
            {
                // customer not found
                throw new Exception("Customer not found!");
            }

            command.Dispose();

        }
		
		/// <summary>
		/// update DBCustomer FIELDS to Match Added rows
		/// </summary>
		private void AfterDBCustomerParse()
		{
			// get id values for address1, address2, tax, risk
			SqlCommonCommand command = sqlConnection.CreateCommand();
			// Bill address, ship address, tax and risk IDs are mapped from MainID to local ID in
			// that order.
			command.CommandType = CommandType.Text;
            			
			object value = null;
			// Int32.MinValue means the field was not supplied, and it is left unchanged. If a
			// later lookup throws, the IDs already mapped stay replaced on DBCustomer.
			if(DBCustomer.BillAddressID != Int32.MinValue)
			{
				command.CommandText = "SELECT (ID) FROM tblAddress  WHERE MainID = " + bravaNia.DB.DBCustomer.BillAddressID;
			
				value = command.ExecuteScalar();
				if (value != null)
				{
					DBCustomer.BillAddressID = int.Parse(value.ToString());
				}
				else
				{
					throw new Exception("BillAddress not found!");
				}
			}

			// The ship address uses the same tblAddress lookup as the bill address; both can map
			// to the same row.
			if(DBCustomer.ShipAddressID != Int32.MinValue)
			{
			//////////////////////////////////////////////////
			///////////UPDATE ADDRESS2 ID ////////////////////
			/////////////////////////////////////////////////
				command.CommandText = "SELECT (ID) FROM tblAddress WHERE MainID = " + bravaNia.DB.DBCustomer.ShipAddressID;
				value = command.ExecuteScalar();
				if (value != null)
				{
					bravaNia.DB.DBCustomer.ShipAddressID = int.Parse(value.ToString());
				}
				else
				{
					throw new Exception("ShipAddress not found!");
				}
			}

			// The tax reference is mapped through tblCustomerTax by MainID.
			if(DBCustomer.TaxID != Int32.MinValue)
			{
			//////////////////////////////////////////////////
			///////////UPDATE TAX ID ////////////////////
			/////////////////////////////////////////////////
				command.CommandText = "SELECT (ID) FROM tblCustomerTax WHERE MainID = " + bravaNia.DB.DBCustomer.TaxID;
				value = command.ExecuteScalar();
				if (value != null)
				{
					DBCustomer.TaxID = int.Parse(value.ToString());
				}
				else
				{
					throw new Exception("TaxID not found!");
				}
			}
			// The risk reference is mapped through tblCustomerRisk by MainID.
			if(DBCustomer.RiskID != Int32.MinValue)
			{
			//////////////////////////////////////////////////
			///////////UPDATE RISK ID ////////////////////
			/////////////////////////////////////////////////
				command.CommandText = "SELECT (ID) FROM tblCustomerRisk WHERE MainID = " + DBCustomer.RiskID;
				value = command.ExecuteScalar();
				if (value != null)
				{
					DBCustomer.RiskID = int.Parse(value.ToString());
				}
				else
				{
					throw new Exception("RiskID not found!");
				}
			}

			command.Dispose();
		}

		private void AfterDBCustomerContactParse()
		{
			// get id values for customer
			SqlCommonCommand command = sqlConnection.CreateCommand();
            // The contact's CustomerId arrives as a MainID and is swapped for the local customer
            // ID.
            command.CommandType = CommandType.Text;

            //////////////////////////////////////////////////
            ///////////UPDATE CUSTOMER ID ////////////////////
            /////////////////////////////////////////////////
            command.CommandText = "SELECT (ID) FROM tblCustomer WHERE MainID = " + bravaNia.DB.DBCustomerContact.CustomerId;
            object value = command.ExecuteScalar();
            // The method throws when no local customer has this MainID, so the contact cannot be
            // linked to a missing customer.
            if (value != null)
            {
                DBCustomerContact.CustomerId = int.Parse(value.ToString());
            }
            else
            {
                // customer not found
                throw new Exception("Customer not found!");
            }

            command.Dispose();
		}
		
		/// <summary>
		/// SET MainID to customerId
		/// </summary>
		private void AfterDBInstoreTaskResultParse()
		{
			// instore task volatile, clear id
			DBInstoreTaskResult.ID = Int32.MinValue;
			
			// The incoming ID was already set to the Int32.MinValue marker above, so the stored
			// row does not take the sender's ID. Only the customer reference is mapped to a local
			// ID.
			SqlCommonCommand command = sqlConnection.CreateCommand();
			command.CommandType = CommandType.Text;
			
			//////////////////////////////////////////////////
			///////////UPDATE CUSTOMER ID ////////////////////
			/////////////////////////////////////////////////
			command.CommandText = "SELECT (ID) FROM tblCustomer WHERE MainID = "+bravaNia.DB.DBInstoreTaskResult.CustomerId;
			
			object value = command.ExecuteScalar();
			// ExecuteScalar gives null when no customer has this MainID, and the task result is
			// then rejected with an exception.
			if (value != null)
			{
				DBInstoreTaskResult.CustomerId = int.Parse(value.ToString());
			}
			else
			{
				// customer not found
				throw new Exception("Customer not found!");
			}
			
			command.Dispose();
		}



		/// <summary>
		/// Returns the ID and Name of sub types with Passive = -1 for one payment type. Each call
		/// fills a new DataSet, so the caller gets a fresh table.
		/// </summary>
		public DataTable getPaymentSubTypesTable(int paymentTypeId)
		{
			string query= " SELECT ID, Name FROM tblPaymentSubType WHERE Passive = -1 AND PaymentTypeId = "+paymentTypeId;

			SqlCommonDataAdapter adap= new SqlCommonDataAdapter(query, sqlConnection);

			DataSet ds = new DataSet();
			adap.Fill(ds, "tblPaymentSubType");
			
			DataTable dtbl = ds.Tables["tblPaymentSubType"];

			return dtbl;
		}



		public void Reset()
		{
            // The current permission values are kept in permissionsTable so they can be written
            // back after the rebuild; the settings get an empty table meanwhile.
            Hashtable permissionsTable = bravaNia.Utils.Settings.PermissionsTable;
            bravaNia.Utils.Settings.PermissionsTable = new Hashtable();
            this.updatePermissionsTable();

			// The connection is closed and the engine disposed before the database file is
			// deleted.
			if(sqlConnection != null)
			{
				sqlConnection.Close();
				sqlConnection = null;
			}

			SQLEngine._base.Dispose();

			try
			{
				if(System.IO.File.Exists(bravaNia.Utils.Settings.DatabasePath))
				{
					System.IO.File.Delete(bravaNia.Utils.Settings.DatabasePath);
				}
			}
			catch
			{
				// If the file cannot be checked or deleted, Prepare is run again so the object has
				// an engine, and the exception is then passed on to the caller.
				this.Prepare();
				throw;
			}
			
			forceUTF8 = false;
			
			// Recreates the engine and an empty schema in the new file before anything is written
			// to it.
			this.Prepare();
			CreateDbStructure();

			// handle user with no name
			if(frmMain.self.salesMan != null && frmMain.self.salesMan.ID > 0)
			{
				
				// add self again
				try
				{
					// The logged-in salesman is written back with Passive -1 and marked active, so
					// the rebuilt database still knows the current user. Any failure here is
					// ignored.
					bravaNia.DB.DBSalesman.ID = frmMain.self.salesMan.ID;
					bravaNia.DB.DBSalesman.Name = frmMain.self.salesMan.Name;
					bravaNia.DB.DBSalesman.Passive = -1;
					bravaNia.DB.DBSalesman.Password = frmMain.self.salesMan.Password;
					bravaNia.DB.DBSalesman.Surname = frmMain.self.salesMan.Surname;
					bravaNia.DB.DBSalesman.UserName = frmMain.self.salesMan.UserName;
					bravaNia.DB.DBSalesman.Update();
					updateSalesmanActive(frmMain.self.salesMan.ID, 1);
				}
				catch{}
			}

            // restore permissions so that salemans isSpecific (becomes true after salesman SPECODE) do not become false

            SqlCommonCommand command = sqlConnection.CreateCommand();
            command.CommandType = CommandType.Text;

            // Each saved key is cast to int as a row ID and written back to
            // tblSalesmanPermissions. A row that fails is skipped.
            foreach (object obj in permissionsTable.Keys)
            {
                command.CommandText = "UPDATE tblSalesmanPermissions set Value = ? where ID = ?;";
                command.Parameters.Add(new SqlCommonParameter("@Value", SqlDbType.NVarChar)).Value = permissionsTable[obj];
                command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = (int)obj;

                try
                {
                    command.ExecuteNonQuery();
                }
                catch
                { 
                }
                
                // Clearing keeps each statement at exactly two parameters, so the two ? markers
                // always bind to the current key's values.
                command.Parameters.Clear();
            }

            command.Dispose();

            // Reloads the in-memory permissions from the table that now holds the restored values.
            updatePermissionsTable();
		}
	}
}
