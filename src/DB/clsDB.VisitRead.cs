/*
 * Reads visit data from the local database and changes the send state of visits. The reading
 * methods share one pattern: build a command on the shared sqlConnection, bind an Int parameter to
 * the single ? placeholder, read the columns by position, then close the reader and dispose the
 * command. The order-line readers call setOrderProductDetails for each row they keep, which fills
 * in the product name, unit and VAT. The activity, problem and task readers run a second query per
 * record to collect attached file names as "FileName" or "FileName|Reason". Send state is the
 * isSent column of tblVisit: SetIsSentVisit writes -1, SetVisitReadyToSend and both setUnsent
 * overloads write 1, and getVisit(0) picks a row whose value is above -1.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using bravaNia.Utils;
using bravaNia.DTO;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	public partial class clsDB
	{
		
		#region "Data Fetch Public Methods"
		
		#region GetOrderDetails
		/// <summary>
		/// Builds the lines of one order list in ID order. Columns are read by position from SELECT
		/// *, so the indexes here depend on the column order of tblOrderDetails, and any column the
		/// table adds or moves shifts them. A line whose unit multiplier is zero is reported and
		/// left out. A main-order line with a zero amount is also reported and left out. Every
		/// other line gets its product details and is added to the list.
		/// </summary>
		private System.Collections.ArrayList getOrderDetails(int orderListID)
		{
			ArrayList orderDetails = new ArrayList();
            
			// The parameter name is only a label; the command text uses a positional ?
			// placeholder, so the first parameter added is what binds to it.
			SqlCommonParameter param = new SqlCommonParameter("@ID", orderListID);
			param.SqlDbType = System.Data.SqlDbType.Int;
			param.Size = 4;
			
			SqlCommonCommand dbCommand = this.sqlConnection.CreateCommand();
			dbCommand.CommandType = System.Data.CommandType.Text;
			dbCommand.CommandText="Select * FROM tblOrderDetails WHERE OrderListID = ? ORDER BY ID;";
			dbCommand.Parameters.Add(param);
			
			SqlCommonDataReader  dbdr = dbCommand.ExecuteReader();
            // Counts rows modulo 10 for the Pocket PC collection below.
            int gcCount=0;
            
			while (dbdr.Read())
			{
				clsOrderDetail orderDetail = new clsOrderDetail();
				
				if (!dbdr.IsDBNull(0)) dbdr.GetInt32(0);
				if (!dbdr.IsDBNull(2)) orderDetail.ProductID = dbdr.GetInt32(2);
				if (!dbdr.IsDBNull(3)) orderDetail.UnitID = dbdr.GetInt32(3);
				if (!dbdr.IsDBNull(4)) orderDetail.SelectedUnit = dbdr.GetInt32(4);
				if (!dbdr.IsDBNull(5)) orderDetail.SelectedUnitName = dbdr.GetString(5);
				if (!dbdr.IsDBNull(6)) orderDetail.SelectedUnitX = dbdr.GetInt32(6);
				if (!dbdr.IsDBNull(7)) orderDetail.Amount = dbdr.GetDouble(7);
				if (!dbdr.IsDBNull(8)) orderDetail.VatPer = dbdr.GetInt32(8);
				if (!dbdr.IsDBNull(9)) orderDetail.TotalPrice = dbdr.GetInt64(9);
				if (!dbdr.IsDBNull(11)) orderDetail.TotalVat = dbdr.GetInt64(11);
				if (!dbdr.IsDBNull(12)) orderDetail.NetPrice = dbdr.GetInt64(12);
				if (!dbdr.IsDBNull(13)) orderDetail.ProductNdx = dbdr.GetInt32(13);
				if (!dbdr.IsDBNull(14)) orderDetail.ProductMainNdx = dbdr.GetInt32(14);
				if (!dbdr.IsDBNull(16)) orderDetail.ProductPrice = dbdr.GetInt64(16);
				if (!dbdr.IsDBNull(21)) orderDetail.PaytermID = dbdr.GetInt32(21);
				if (!dbdr.IsDBNull(22)) orderDetail.OrderDetailType = dbdr.GetInt32(22);
				if (!dbdr.IsDBNull(23)) orderDetail.CampaignOverallId = dbdr.GetInt32(23);
				if (!dbdr.IsDBNull(24)) orderDetail.CampaignOveritemId = dbdr.GetInt32(24);
				if (!dbdr.IsDBNull(25)) orderDetail.CampaignPromotionId = dbdr.GetInt32(25);
				if (!dbdr.IsDBNull(26)) orderDetail.PromotionFromProductId = dbdr.GetInt32(26);
				
				if (!dbdr.IsDBNull(27)) orderDetail.RPrice = dbdr.GetDouble(27);
				if (!dbdr.IsDBNull(28)) orderDetail.RQuantity = dbdr.GetDouble(28);
				if (!dbdr.IsDBNull(29)) orderDetail.RVatPer = dbdr.GetDouble(29);
				if (!dbdr.IsDBNull(30)) orderDetail.RCostBeforeDiscount = dbdr.GetDouble(30);
				if (!dbdr.IsDBNull(31)) orderDetail.RVatBeforeDiscount = dbdr.GetDouble(31);
				if (!dbdr.IsDBNull(32)) orderDetail.ROveritemDiscount = dbdr.GetDouble(32);
				if (!dbdr.IsDBNull(33)) orderDetail.RCostAfterOveritem = dbdr.GetDouble(33);
				if (!dbdr.IsDBNull(34)) orderDetail.RVatAfterOveritem = dbdr.GetDouble(34);
				if (!dbdr.IsDBNull(35)) orderDetail.ROverAllDiscount = dbdr.GetDouble(35);
				if (!dbdr.IsDBNull(36)) orderDetail.RCostAfterOverAll = dbdr.GetDouble(36);
				if (!dbdr.IsDBNull(37)) orderDetail.RVatAfterOverAll = dbdr.GetDouble(37);
				// Convert.ToBoolean takes the raw value, so a boolean column or a numeric one
				// (where any nonzero value means true) both work.
				if (!dbdr.IsDBNull(40)) orderDetail.VatIncluded = Convert.ToBoolean(dbdr.GetValue(40));
				if (!dbdr.IsDBNull(41)) orderDetail.VatAmount = Convert.ToDecimal(dbdr.GetDouble(41));

                if (!dbdr.IsDBNull(43)) orderDetail.VatAmountPart1 = Convert.ToDecimal(dbdr.GetDouble(43));

				if (!dbdr.IsDBNull(44)) orderDetail.CampaignAllocationUsed = dbdr.GetInt32(44);
                if (!dbdr.IsDBNull(45)) orderDetail.Uniqueid = dbdr.GetString(45);

				// These two checks run before the unit-price division below and keep its divisor
				// from being zero: SelectedUnitX and Amount are both factors of it.
				if (orderDetail.SelectedUnitX == 0) 
				{
					MessageBox.Show("Birim çarpanı sıfır ürün: " + orderDetail.ProductID, "Dikkat", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
				}
				else if ((orderDetail.Amount == 0) && (orderDetail.OrderDetailType == (int)clsOrderDetail.OrderDetailTypes.MainOrder))
					MessageBox.Show("Ürün miktarı sıfır seçilemez: " + orderDetail.ProductID, "Dikkat", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
			
				else 
				{
					// Only main-order lines get UnitPrice recomputed from the stored total. Other
					// line types keep the prices exactly as they were read.
					if (orderDetail.OrderDetailType == (int)clsOrderDetail.OrderDetailTypes.MainOrder)
					{
						// Amount is stored in hundredths. Example: TotalPrice 5000, SelectedUnitX
						// 12 and Amount 200 give a divisor of 12 * 200 / 100 = 24, then 500000 /
						// 24 = 20833.33, which Convert.ToInt64 rounds to 20833.
						orderDetail.UnitPrice = Convert.ToInt64(orderDetail.TotalPrice * 100 / (orderDetail.SelectedUnitX * orderDetail.Amount / 100));
						orderDetail.calculateTotal();
					}
					
					// Runs while this method's reader is still open on sqlConnection. Off the
					// Pocket PC, setOrderProductDetails therefore opens its own connection.
					setOrderProductDetails(orderDetail);

					orderDetails.Add(orderDetail);

					//Pdaya gönderirken gerekli 
					if (Settings.PocketPC)
					{
						try
						{
                            // A forced collection runs on the 1st kept row and on every 10th after
                            // it (the 11th, 21st and so on). Any exception from it is ignored.
                            if (gcCount == 0)
                            {
                                System.GC.Collect();
                                System.GC.WaitForPendingFinalizers();
                            }

                            gcCount++;
                            gcCount = gcCount % 10;

						}
						catch {}
					}
					
				}
			}
			dbdr.Close();
			dbCommand.Dispose();
			
			return orderDetails;
		}
		#endregion
		
		#region Get Suggester order details
		/// <summary>
		/// Suggests order lines for a customer from what the customer bought recently. It sums the
		/// main-order amounts per product and unit over the last checkDateDuration days, divides
		/// each sum by the customer's order count, and rounds the result down to whole
		/// hundredths-units. Products whose average comes out as zero are dropped.
		/// </summary>
		public System.Collections.ArrayList getSuggestedOrderDetails(int customerId, int checkDateDuration)
		{
            // A zero or negative window falls back to 30 days.
            if (checkDateDuration < 1)
				checkDateDuration = 30;
            
            ArrayList orderDetails = new ArrayList();
            
			SqlCommonParameter param = new SqlCommonParameter("@ID", customerId);
			param.SqlDbType = System.Data.SqlDbType.Int;
			param.Size = 4;
            
			SqlCommonCommand dbCommand = this.sqlConnection.CreateCommand();
			dbCommand.CommandType = System.Data.CommandType.Text;
            long divide = 0;
            // The count covers every order list of the customer, not only those inside the date
            // window, and becomes the divisor below. No parameter is bound yet, so the id is
            // written straight into the text.
            dbCommand.CommandText="SELECT COUNT(ID) FROM tblOrderList WHERE CustomerID = " + customerId;
            object resultOrderCount = dbCommand.ExecuteScalar();
            
            if(resultOrderCount != null)
            {
                divide = ((int)resultOrderCount);
            }
			// A customer with no orders gets an empty list. This also keeps the division below
			// from using zero.
			if (divide<1)
				return orderDetails;

			// The cutoff is midnight at the start of the day checkDateDuration days back, and only
			// orders dated after it count. Only MainOrder lines are summed.
			dbCommand.CommandText="Select ProductID, UnitID, SelectedUnit, SelectedUnitName, SelectedUnitX, SUM(Amount) AS X "
					  +"FROM tblOrderDetails  WHERE OrderListID IN (SELECT ID "
					  +"FROM tblOrderList WHERE CustomerID = ? AND OrderDate > '" 
					  + DateTime.Now.AddDays(-checkDateDuration).Date.ToString("yyyy-MM-dd HH:mm:ss")
					  +"')  AND OrderDetailType = "+((int)clsOrderDetail.OrderDetailTypes.MainOrder)+"  GROUP BY ProductID, UnitID, SelectedUnit, SelectedUnitName, SelectedUnitX;";
			// The same command object is reused. The parameter is added only now, after the count
			// query has already run, so it binds to the ? in CustomerID = ?.
			dbCommand.Parameters.Add(param);
			
			SqlCommonDataReader  dbdr = dbCommand.ExecuteReader();
            int gcCount=0;
			while (dbdr.Read())
			{
				clsOrderDetail orderDetail = new clsOrderDetail();

				if (!dbdr.IsDBNull(0)) orderDetail.ProductID = dbdr.GetInt32(0);
				if (!dbdr.IsDBNull(1)) orderDetail.UnitID = dbdr.GetInt32(1);
				if (!dbdr.IsDBNull(2)) orderDetail.SelectedUnit = dbdr.GetInt32(2);
				if (!dbdr.IsDBNull(3)) orderDetail.SelectedUnitName = dbdr.GetString(3);
				if (!dbdr.IsDBNull(4)) orderDetail.SelectedUnitX = dbdr.GetInt32(4);
				// The summed amount is truncated to an int before it is averaged.
				if (!dbdr.IsDBNull(5)) orderDetail.Amount = (int)dbdr.GetDouble(5);
				orderDetail.OrderDetailType = (int)clsOrderDetail.OrderDetailTypes.MainOrder;
				// Example: a sum of 1250 over 3 orders gives 416.67, times 0.01 is 4.17, truncated
				// to 4, times 100 is 400, meaning four whole units in hundredths.
				orderDetail.Amount = ((int)((orderDetail.Amount/divide)*0.01))*100;
				// After rounding, the amount is always a multiple of 100, so this test only drops
				// rows whose average was below 100.
				if (orderDetail.Amount< (double)2)
					continue;
	
				setOrderProductDetails(orderDetail);

				orderDetails.Add(orderDetail);

				//Pdaya gönderirken gerekli 
				if (Settings.PocketPC)
				{
					try
					{
                        if (gcCount == 0)
                        {
                            System.GC.Collect();
                            System.GC.WaitForPendingFinalizers();
                        }

                        gcCount++;
                        gcCount = gcCount % 10;
					}
					catch {}
				}
			}
				
			dbdr.Close();
			dbCommand.Dispose();
			return orderDetails;
		}
		#endregion
	
		#region GetActivities
		/// <summary>
		/// Loads the in-store activities of a visit, then fills each activity's Filenames from
		/// tblInstoreFile rows linked to that activity.
		/// </summary>
		public ArrayList getActivities(int visitID) 
		{
            ArrayList activities = new ArrayList();

            SqlCommonParameter param = new SqlCommonParameter("@VisitID", visitID);
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.Size = 4;

            SqlCommonCommand dbCommand = this.sqlConnection.CreateCommand();
            dbCommand.CommandType = System.Data.CommandType.Text;
            dbCommand.CommandText = "Select ID, VisitID, ProductID, BrandID, InstoreActivityTypeId, InstoreActivityTypeDetailId, Text , ProductGroupId FROM tblInstoreActivity WHERE VisitID = ?;";
            dbCommand.Parameters.Add(param);

            SqlCommonDataReader dbdr = dbCommand.ExecuteReader();

            clsInstoreActivity Activity;
            while (dbdr.Read())
            {
                Activity = new clsInstoreActivity();

                if (!dbdr.IsDBNull(0)) Activity.ID = dbdr.GetInt32(0);
                if (!dbdr.IsDBNull(1)) Activity.VisitID = dbdr.GetInt32(1);
                if (!dbdr.IsDBNull(2)) Activity.ProductID = dbdr.GetInt32(2);
                if (!dbdr.IsDBNull(3)) Activity.BrandID = dbdr.GetInt32(3);
                if (!dbdr.IsDBNull(4)) Activity.InstoreActivityTypeID = dbdr.GetInt32(4);
                if (!dbdr.IsDBNull(5)) Activity.InstoreActivityTypeDetailID = dbdr.GetInt32(5);
                if (!dbdr.IsDBNull(6)) Activity.Text = dbdr.GetString(6);
                if (!dbdr.IsDBNull(7)) Activity.ProductGroupID = dbdr.GetInt32(7);
                activities.Add(Activity);
            }
            dbdr.Close();
            // The first reader is already closed here. Each activity then gets a fresh command and
            // reader on the same connection, one query per activity.
            for (int i = 0; i < activities.Count;i++ )
            {//Activite file name getiriliyor
                Activity = (clsInstoreActivity)activities[i];
                param = new SqlCommonParameter("@InstoreActivityId", Activity.ID);
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.Size = 4;

                dbCommand.Dispose();
                dbCommand = this.sqlConnection.CreateCommand();
                dbCommand.CommandType = System.Data.CommandType.Text;
                dbCommand.CommandText = "Select FileName, Reason FROM tblInstoreFile WHERE InstoreActivityId = ?;";
                dbCommand.Parameters.Add(param);

                dbdr = dbCommand.ExecuteReader();

                while (dbdr.Read())
                {
                    // A file with reason "broken" becomes "a.jpg|broken". A NULL or empty reason
                    // leaves just "a.jpg".
                    Activity.Filenames.Add(dbdr.GetString(0) + (!dbdr.IsDBNull(1) ? (dbdr.GetString(1).Equals("") ? "" : "|" + dbdr.GetString(1)) : ""));
                }
                dbdr.Close();
            }
            dbCommand.Dispose();
            return activities;
        }

        /// <summary>
        /// Returns the visit's photos that have a category (InstorePhotoCategoryId not 0) as a
        /// DataTable named tblInstoreCategoryPhotos, with columns FileName, InstorePhotoCategoryId
        /// and Reason. getVisitPhotos returns the uncategorised ones.
        /// </summary>
        public DataTable getInstoreCategoryPhotos(int visitId)
        {
            SqlCommonDataAdapter dataAdapter = new SqlCommonDataAdapter(
                                @"Select FileName, InstorePhotoCategoryId, Reason FROM tblInstoreFile WHERE VisitId = " + visitId + " AND InstorePhotoCategoryId != 0;",
                                sqlConnection
                                );

            DataSet dataSet = new DataSet();
            dataAdapter.Fill(dataSet, "tblInstoreCategoryPhotos");
            DataTable instorePhotos = dataSet.Tables["tblInstoreCategoryPhotos"];

            return instorePhotos;
        }

        /// <summary>
        /// Lists the IDs of photo categories that have a name and whose Passive value is -1.
        /// </summary>
        public ArrayList getInstoreCategoryIDs()
        {
            ArrayList categoryIds = new ArrayList();
            clsVisit visit = new clsVisit();

            SqlCommonCommand dbCommand = this.sqlConnection.CreateCommand();
            dbCommand.CommandType = System.Data.CommandType.Text;

            dbCommand = this.sqlConnection.CreateCommand();
            dbCommand.CommandText = "Select ID FROM tblInstorePhotoCategory WHERE NAME IS NOT NULL AND Passive = -1;";

            SqlCommonDataReader dbdr = dbCommand.ExecuteReader();
            while (dbdr.Read())
            {
                categoryIds.Add(dbdr.GetInt32(0));
            }
            dbdr.Close();
            dbCommand.Dispose();
            return categoryIds;
        }

		/// <summary>
		/// Returns the visit's uncategorised photos (category 0) as strings in the same
		/// "FileName|Reason" form the activity, problem and task readers use.
		/// </summary>
		public ArrayList getVisitPhotos(int visitID) 
		{
			ArrayList Photos = new ArrayList();
            clsVisit visit = new clsVisit();
			
			SqlCommonCommand dbCommand = this.sqlConnection.CreateCommand();
			dbCommand.CommandType = System.Data.CommandType.Text;
			dbCommand = this.sqlConnection.CreateCommand();
			dbCommand.CommandText = "Select FileName,Reason FROM tblInstoreFile WHERE VisitId = " + visitID + " AND InstorePhotoCategoryId = 0;";

			SqlCommonDataReader dbdr = dbCommand.ExecuteReader();
			while (dbdr.Read()) 
			{
				// A NULL reason on an uncategorised photo is read as an empty comment.
				string comment = dbdr.IsDBNull(1) ? "" : dbdr.GetString(1);
				Photos.Add(dbdr.GetString(0) + (comment.Length > 0 ? "|" + dbdr.GetString(1) : ""));
			}
			dbdr.Close();
			dbCommand.Dispose();
			return Photos;
		}
		
		/// <summary>
		/// Loads the problems recorded for a visit, then attaches each problem's files by
		/// ProblemId, in the same two-phase way as getActivities.
		/// </summary>
		public ArrayList getProblems(int visitID) 
		{
            ArrayList problems = new ArrayList();

            SqlCommonParameter param = new SqlCommonParameter("@VisitID", visitID);
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.Size = 4;

            SqlCommonCommand dbCommand = this.sqlConnection.CreateCommand();
            dbCommand.CommandType = System.Data.CommandType.Text;
            dbCommand.CommandText = "Select ID, VisitID, ProblemTypeId, Note FROM tblProblem WHERE VisitID = ?;";
            dbCommand.Parameters.Add(param);

            SqlCommonDataReader dbdr = dbCommand.ExecuteReader();

            clsProblem problem;
            while (dbdr.Read())
            {
                problem = new clsProblem();

                if (!dbdr.IsDBNull(0)) problem.ID = dbdr.GetInt32(0);
                if (!dbdr.IsDBNull(1)) problem.VisitID = dbdr.GetInt32(1);
                if (!dbdr.IsDBNull(2)) problem.ProblemTypeId = dbdr.GetInt32(2);
                if (!dbdr.IsDBNull(3)) problem.Note = dbdr.GetString(3);
                problems.Add(problem);
            }
            dbdr.Close();
            for (int i = 0; i < problems.Count; i++) 
			{
                problem = (clsProblem)problems[i];
                param = new SqlCommonParameter("@ProblemId", problem.ID);
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.Size = 4;

                dbCommand.Dispose();
                dbCommand = this.sqlConnection.CreateCommand();
                dbCommand.CommandType = System.Data.CommandType.Text;
                dbCommand.CommandText = "Select FileName, Reason FROM tblInstoreFile WHERE ProblemId = ?;";
                dbCommand.Parameters.Add(param);

                dbdr = dbCommand.ExecuteReader();

                while (dbdr.Read())
                {
                    // Same entry format as the activity files: "FileName|Reason" when there is a
                    // non-empty reason, else just the file name.
                    problem.filenames.Add(dbdr.GetString(0) + (!dbdr.IsDBNull(1) ? (dbdr.GetString(1).Equals("") ? "" : "|" + dbdr.GetString(1)) : ""));
                }
                dbdr.Close();
            }
            dbCommand.Dispose();
            return problems;
        }

		/// <summary>
		/// Loads the task results of a visit and attaches files linked through InstoreTaskResultId.
		/// Column ID of tblInstoreTaskResult is what is stored as InstoreTaskResultId.
		/// </summary>
		public ArrayList getTasks(int visitID) 
		{
            ArrayList Tasks = new ArrayList();

            SqlCommonParameter param = new SqlCommonParameter("@VisitID", visitID);
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.Size = 4;

            SqlCommonCommand dbCommand = this.sqlConnection.CreateCommand();
            dbCommand.CommandType = System.Data.CommandType.Text;
            dbCommand.CommandText = "Select InstoreTaskAssignmentId, StateId, Note,ID FROM tblInstoreTaskResult WHERE VisitID = ?;";
            dbCommand.Parameters.Add(param);

            SqlCommonDataReader dbdr = dbCommand.ExecuteReader();

            clsTask task;
            while (dbdr.Read())
            {
                task = new clsTask();

                if (!dbdr.IsDBNull(0)) task.InstoreTaskAssignmentId = dbdr.GetInt32(0);
                if (!dbdr.IsDBNull(1)) task.StateId = dbdr.GetInt32(1);
                if (!dbdr.IsDBNull(2)) task.Note = dbdr.GetString(2);
                if (!dbdr.IsDBNull(3)) task.InstoreTaskResultId = dbdr.GetInt32(3);
                Tasks.Add(task);
            }
            dbdr.Close();
            // A task whose ID column was NULL keeps the default InstoreTaskResultId, and its file
            // query uses that value.
            for (int i = 0; i < Tasks.Count; i++)
            {
                task = (clsTask)Tasks[i];
                param = new SqlCommonParameter("@InstoreTaskResultId", task.InstoreTaskResultId);
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.Size = 4;

                dbCommand.Dispose();
                dbCommand = this.sqlConnection.CreateCommand();
                dbCommand.CommandType = System.Data.CommandType.Text;
                dbCommand.CommandText = "Select FileName, Reason FROM tblInstoreFile WHERE InstoreTaskResultId = ?;";
                dbCommand.Parameters.Add(param);

                dbdr = dbCommand.ExecuteReader();

                while (dbdr.Read())
                {
                    task.Filenames.Add(dbdr.GetString(0) + (!dbdr.IsDBNull(1) ? (dbdr.GetString(1).Equals("") ? "" : "|" + dbdr.GetString(1)) : ""));
                }
                dbdr.Close();
            }
            dbCommand.Dispose();
            return Tasks;
        }
        /// <summary>
        /// Collects the task-result IDs of a visit that carry something: either files whose names
        /// hold the visit marker, or results with a note or a StateId other than 50.
        /// </summary>
        public ArrayList getRequiredTasks(int visitID)
        {
            ArrayList RequiredTasks = new ArrayList();
            string visitSt = "[_]" + visitID + "[_]t";
            SqlCommonParameter param = new SqlCommonParameter("@VisitID", visitID);
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.Size = 4;

            SqlCommonCommand dbCommand = this.sqlConnection.CreateCommand();
            dbCommand.CommandType = System.Data.CommandType.Text;
            // Task files are found by the text "_" + visitID + "_t" inside the file name
            // (salesman_visit_tN). Each underscore is bracketed, as LIKE reads a bare one as any
            // character, so visit 1 does not match names holding 11_t or 21_t.
            dbCommand.CommandText = "select InstoreTaskResultId from tblInstoreFile where FileName LIKE '%" + visitSt + "%';";
            SqlCommonDataReader dbdr = dbCommand.ExecuteReader();

            // This first pass adds one entry per matching file, so a task with two files appears
            // twice. Rows with a NULL InstoreTaskResultId are skipped.
            while (dbdr.Read())
            {
                if (!dbdr.IsDBNull(0)) RequiredTasks.Add(dbdr.GetInt32(0));
            }
            dbdr.Close();
            // A NULL Note fails Note <> '' in SQL, so such a row matches only through its StateId.
            dbCommand.CommandText = "select ID from tblInstoreTaskResult where VisitId = " + visitID + " and ( Note<> '' or StateId <> 50);";
            dbdr = dbCommand.ExecuteReader();
            while (dbdr.Read())
            {
                // The Contains check keeps this second pass from adding an ID already found
                // through the files.
                if (!dbdr.IsDBNull(0)&&!RequiredTasks.Contains(dbdr.GetInt32(0)) ) RequiredTasks.Add(dbdr.GetInt32(0));
            }
            dbdr.Close();

            dbCommand.Dispose();
            return RequiredTasks;
		}
		
		#endregion
				
		#endregion
		#region private methods
		
		#region setOrderProductDetails
		/// <summary>
		/// Fills ProductName, UnitID and VatPer of an order line from tblProduct and tblVat. If the
		/// price list holds a VAT entry for the product with the same rate as the line's current
		/// VatPer, that entry is kept. Otherwise the product's default VatID is used.
		/// </summary>
		private void setOrderProductDetails(clsOrderDetail orderDetail) 
		{
			SqlCommonConnection dbConnection = new SqlCommonConnection(Settings.ConnectionString);
			// Off the Pocket PC, a separate connection is opened because the caller still has a
			// reader open on sqlConnection. On the Pocket PC, the shared connection is used and is
			// left open afterwards.
			if(!Settings.PocketPC)
			{
				if(dbConnection.State == System.Data.ConnectionState.Closed)
					dbConnection.Open();
			}
			else
				dbConnection = this.sqlConnection;
			
			SqlCommonCommand dbCommand = dbConnection.CreateCommand();
			dbCommand.CommandType = System.Data.CommandType.Text;

			int forcedVatId = -1;
	        // Only VAT rows whose Passive value is -1 count. ExecuteScalar takes the first
	        // matching VatId if there are several.
	        dbCommand.CommandText = "Select VatId FROM tblPriceList WHERE ProductID = " + orderDetail.ProductID + 
                " AND VatID IN (select ID from tblVat where Passive = -1 and Value = " + orderDetail.VatPer + ")";

			object tmpObj = dbCommand.ExecuteScalar();
			
			// A VatId of 0 or below is treated the same as no match by the forcedVatId > 0 test
			// that follows.
			if (tmpObj != DBNull.Value && tmpObj != null)
			{
				forcedVatId = (int) tmpObj;
			}
			//using VatId
			dbCommand.CommandText = "Select P.Name, P.UnitID, V.Value FROM tblProduct P, tblVat V WHERE P.ID = " + orderDetail.ProductID + " AND V.ID = " + (forcedVatId>0 ? forcedVatId.ToString() : "P.VatID;");

            SqlCommonDataReader dbdr = null;
            try
            {
                dbdr= dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

			// Example: a line with VatPer 8 and a price-list VatId 3 whose Value is 8 is read
			// against V.ID = 3 and keeps 8. Without such a row, VatPer becomes the rate of the
			// product's own VatID.
			if (dbdr.Read()) {
				if (!dbdr.IsDBNull(0)) orderDetail.ProductName = dbdr.GetString(0);
				if (!dbdr.IsDBNull(1)) orderDetail.UnitID = dbdr.GetInt32(1);
				if (!dbdr.IsDBNull(2)) orderDetail.VatPer = dbdr.GetInt32(2);
			}
			dbdr.Close();
			dbCommand.Dispose();
			
			// Only the connection opened here is closed. The shared one stays open.
			if(!Settings.PocketPC)
			{
				if(dbConnection.State == System.Data.ConnectionState.Open)
					dbConnection.Close();
			}
		}
		#endregion
		#endregion
		
		#region "Set"
		
		#region Visit
		/// <summary>
		/// returns visit. if id = 0 next visit
		/// </summary>
		/// <param name="Id"></param>
		/// <returns></returns>
		public clsVisit getVisit(int Id) 
		{
			// With Id 0 the query takes whichever row with isSent above -1 the database returns
			// first, since there is no ORDER BY. If no row matches, the visit keeps all its
			// default values and BoolSent is left unset.
			clsVisit visit = new clsVisit();
			SqlCommonCommand dbCommand = this.sqlConnection.CreateCommand();
			dbCommand.CommandType = System.Data.CommandType.Text;
			dbCommand.CommandText = "Select * FROM tblVisit Where ";
			if (Id == 0) 
			{
				dbCommand.CommandText += "isSent > -1";
			}
			else 
			{
				dbCommand.CommandText += "Id = " + Id;
			}
			
			SqlCommonDataReader dbdr = dbCommand.ExecuteReader();
			if (dbdr.Read()) 
			{
				if (!dbdr.IsDBNull(0)) visit.ID = dbdr.GetInt32(0);

				if (!dbdr.IsDBNull(1)) visit.OrderListID = dbdr.GetInt32(1);
				if (!dbdr.IsDBNull(2)) visit.BOrderListID = dbdr.GetInt32(2);
				if (!dbdr.IsDBNull(3)) visit.CustomerMainID = dbdr.GetInt32(3);
				if (!dbdr.IsDBNull(4)) visit.StartTime = dbdr.GetDateTime(4).ToString("yyyy-MM-dd HH:mm:ss");
				if (!dbdr.IsDBNull(5)) visit.FinishTime = dbdr.GetDateTime(5).ToString("yyyy-MM-dd HH:mm:ss");
				if (!dbdr.IsDBNull(6)) visit.Reason = dbdr.GetString(6);
				if (!dbdr.IsDBNull(7)) visit.CustomerOutOfRoute = dbdr.GetInt32(7);
				if (!dbdr.IsDBNull(8)) visit.CustomerID = dbdr.GetInt32(8);
				// These flags are true only when the column holds exactly 1. HasGPS and IsSigned
				// below accept any positive value.
				if (!dbdr.IsDBNull(10)) visit.boolHasBorder = dbdr.GetInt32(10) == 1;
				if (!dbdr.IsDBNull(11)) visit.boolHasOrder = dbdr.GetInt32(11) == 1;
				if (!dbdr.IsDBNull(12)) visit.boolHasCustomerChange = dbdr.GetInt32(12) == 1;
				if (!dbdr.IsDBNull(13)) visit.boolHasSurvey = dbdr.GetInt32(13) == 1;
				if (!dbdr.IsDBNull(14)) visit.boolRouteChanged = dbdr.GetInt32(14) == 1;
				if (!dbdr.IsDBNull(16)) visit.RouteID = dbdr.GetInt32(16);
				if (!dbdr.IsDBNull(17)) visit.orderReasonsID = dbdr.GetInt32(17);
				if (!dbdr.IsDBNull(18)) visit.RouteType = dbdr.GetInt32(18);
				if (!dbdr.IsDBNull(19)) visit.Latitude = dbdr.GetDouble(19);
				if (!dbdr.IsDBNull(20)) visit.Longitude = dbdr.GetDouble(20);
				if (!dbdr.IsDBNull(21)) visit.GPSTime = dbdr.GetDateTime(21);
				if (!dbdr.IsDBNull(22)) visit.HasGPS = (dbdr.GetInt32(22) > 0 ? 1 : 0) == 1;
				if (!dbdr.IsDBNull(23)) visit.IsSigned = (dbdr.GetInt32(23) > 0 ? 1 : 0) == 1;
				if (!dbdr.IsDBNull(24)) visit.SignedData = dbdr.GetString(24);
				if (!dbdr.IsDBNull(25)) visit.SignHashCode = dbdr.GetString(25);
				if (!dbdr.IsDBNull(26)) visit.SigningPhone = dbdr.GetString(26);
				if (!dbdr.IsDBNull(28)) visit.SalesmanId = dbdr.GetInt32(28);
				//The visit unique ID
				if (!dbdr.IsDBNull(29)) visit.UniqueId = dbdr.GetString(29);
				if (!dbdr.IsDBNull(30)) visit.Orderinstorelistid = dbdr.GetInt32(30);
				if (!dbdr.IsDBNull(33)) visit.DispatchListID = dbdr.GetInt32(33);
				if (!dbdr.IsDBNull(38)) visit.BackDispatchListID = dbdr.GetInt32(38);

				//The visit GPS timers are read here
				if (!dbdr.IsDBNull(39)) visit.TimerVisitFindGPS = dbdr.GetInt32(39);
				if (!dbdr.IsDBNull(40)) visit.TimerOrderGridLoad = dbdr.GetInt32(40);
				if (!dbdr.IsDBNull(41)) visit.TimerOrderGridApplyCampaign = dbdr.GetInt32(41);

		        // Example: OrderListID 57 with the has-order column at 0 means an order list was
		        // saved without the visit being marked as having an order.
		        visit.boolHasSavedOrder = !visit.boolHasOrder && visit.OrderListID > 0;
		        visit.BoolSent = true;
			}
			dbdr.Close();
			dbCommand.Dispose();
			
			return visit;
			
		}
		
		/// <summary>
		/// Writing -1 takes the visit out of getVisit(0)/getNextVisit, which only select isSent
		/// above -1.
		/// </summary>
		public void SetIsSentVisit(int visitid)
		{
			SqlCommonCommand dbCommand = this.sqlConnection.CreateCommand();
			dbCommand.CommandType = System.Data.CommandType.Text;
            dbCommand.CommandText = "UPDATE tblVisit SET isSent = -1 WHERE ID = " + visitid;
			dbCommand.ExecuteNonQuery();
			dbCommand.Dispose();
		}

		/// <summary>
		/// Gives the visit's order list its document number from document type 4, refreshes the
		/// order document numbers, then marks the visit with isSent 1 and clears ReturnSentWait on
		/// the order list. A visit ID with no row does nothing.
		/// </summary>
		public void SetVisitReadyToSend(int visitid)
		{
			DataTable tblVisit = getDataTable("select ID,OrderListID from tblVisit WHERE ID=" + visitid);
			if (tblVisit != null && tblVisit.Rows.Count > 0)
			{
				//oluşan siparişler icin cıkış noları diger bazı xmller alındıktan sonra değiştiriliyor
				//bu yuzden sipariş oluştukdan hemen sonra kontrol edilip ayarlanıyor
				if (GetDocumentCurrentNo(4) > GetDocumentCurrentEndNo(4))
					UpdateDocumentCurrentNo(4, int.Parse(GetDocumentCurrentNo(4).ToString())+1 );

				// Read again after the optional bump above, so the bumped value is the one used.
				long documentCurrentNo = GetDocumentCurrentNo(4);
				// The visit must have an OrderListID: a NULL becomes an empty string here, which
				// Convert.ToInt32 rejects.
				int orderListID = Convert.ToInt32(tblVisit.Rows[0]["OrderListID"].ToString());
				
				// The number text is prefix + current number + postfix. For example, prefix "A",
				// number 1205 and an empty postfix give "A1205". The prefix and postfix are also
				// passed on separately.
				UpdateDocumentBeginNo("tblOrderList", "ID", GetDocumentPrePostFix(4, "Prefix").ToString() + documentCurrentNo.ToString() +
					GetDocumentPrePostFix(4, "Postfix").ToString(), orderListID, GetDocumentPrePostFix(4, "Prefix").ToString(), GetDocumentPrePostFix(4, "Postfix").ToString());
				
				UpdateDocumentNumbers(1, orderListID, clsDB.MainOrderType.Order);

				SqlCommonCommand dbCommandvisit = this.sqlConnection.CreateCommand();
				dbCommandvisit.CommandType = System.Data.CommandType.Text;
				// isSent 1 keeps the visit selectable by getVisit(0), unlike the -1 written by
				// SetIsSentVisit.
				dbCommandvisit.CommandText = "UPDATE tblVisit SET isSent = 1 WHERE ID = " + visitid;
				dbCommandvisit.ExecuteNonQuery();
				dbCommandvisit = this.sqlConnection.CreateCommand();
				dbCommandvisit.CommandType = System.Data.CommandType.Text;
				dbCommandvisit.CommandText = "UPDATE tblOrderList SET ReturnSentWait = 0 WHERE ID = " + orderListID;
				dbCommandvisit.ExecuteNonQuery();
				dbCommandvisit.Dispose();
			}
		}
		
		/// <summary>
		/// Same as getVisit(0): the first visit whose isSent is above -1.
		/// </summary>
		public clsVisit getNextVisit() 
		{
			return getVisit(0);
		}

		/// <summary>
		/// Writes isSent = 1 for the given ID, the same value SetVisitReadyToSend writes, so
		/// getVisit(0) can select the visit again.
		/// </summary>
		public void setUnsent(int visitId) 
		{
			SqlCommonCommand dbCommand = this.sqlConnection.CreateCommand();
			dbCommand.CommandType = System.Data.CommandType.Text;
			dbCommand.CommandText = "UPDATE tblVisit SET isSent = 1 WHERE ID = " + visitId;
			dbCommand.ExecuteNonQuery();
			dbCommand.Dispose();
		}

		/// <summary>
		/// Same as the ID overload, but matches the visit by its UniqueId through a bound
		/// parameter.
		/// </summary>
		public void setUnsent(string visituniqueid)
		{
			SqlCommonCommand dbCommand = this.sqlConnection.CreateCommand();
			dbCommand.CommandType = System.Data.CommandType.Text;
            dbCommand.CommandText = "UPDATE tblVisit SET isSent = 1 WHERE UniqueId = ?";
			dbCommand.Parameters.Add(new SqlCommonParameter("@UniqueId", visituniqueid));
			dbCommand.ExecuteNonQuery();
			dbCommand.Dispose();
		}

		// for send again stockloading demand
		public void setUnSentStockLoadinDemand(string stockloadingdemanduniqueid)
		{
			// Sets Send back to 0 for the demand with this unique code, then rebuilds its
			// load-order XML.
			SqlCommonCommand dbCommand = this.sqlConnection.CreateCommand();
			dbCommand.CommandType = System.Data.CommandType.Text;
			dbCommand.CommandText = "UPDATE tblStockLoadingDemand SET Send = 0 WHERE UniqueCode = ?";
			dbCommand.Parameters.Add(new SqlCommonParameter("@UniqueCode", stockloadingdemanduniqueid));
			dbCommand.ExecuteNonQuery();
			dbCommand.Dispose();
            //xml load order olusturma
            dbCommand = this.sqlConnection.CreateCommand();
            dbCommand.CommandType = System.Data.CommandType.Text;
            // The demand's ID is what is passed on as the dispatch list ID for the XML.
            dbCommand.CommandText = "Select ID FROM tblStockLoadingDemand Where UniqueCode = ?;";
            dbCommand.Parameters.Add(new SqlCommonParameter("@UniqueCode", stockloadingdemanduniqueid));
            SqlCommonDataReader dbdr = dbCommand.ExecuteReader();
            int DispatchListID = 0;
            // If no demand matches, the ID stays 0 and the XML generation below still runs with 0.
            if (dbdr.Read() && !dbdr.IsDBNull(0))
            {
               DispatchListID = dbdr.GetInt32(0);
            }
            dbdr.Close();
            dbCommand.Dispose();
            // Depends on GUI.frmMain.self and its salesMan already being set, and writes under
            // frmMain.codePath.
            clsXmlGenerator cxg = new clsXmlGenerator(GUI.frmMain.codePath, this, GUI.frmMain.self.salesMan.ID);
            cxg.CreateLoadOrderXml(DispatchListID);
           
		}
		#endregion
		#endregion
	}

}
