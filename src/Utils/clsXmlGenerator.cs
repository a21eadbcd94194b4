using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.SqlCommon;
using CustomerOnRoute = bravaNia.DB.CustomerOnRoute;

namespace bravaNia.Utils
{
    /// <summary>
    /// Writes the upload files: every record the server has not had yet goes as an XML file into
    /// codePath\toBeSend\, which the sync uploads and then deletes. A file holds the rows of the tables
    /// it carries (DataSet.WriteXml). File names are Kind_Key_SalesmanID_..._Date.xml; a visit file is
    /// VisitID_OrderID_SalesmanID_VisitUniqueId_Date.xml and a load demand file
    /// StockLoadingDemand_UniqueCode_SalesmanID_Date.xml, because the sync reads the fourth and the second
    /// part back to queue an empty file's record again (setUnsent, setUnSentStockLoadinDemand).
    /// </summary>
    public class clsXmlGenerator
    {
        public static int salesmanID;

        private string codePath;
        private clsDB db;
        private int salesmanId;

        public clsXmlGenerator(string codePath, clsDB db, int salesmanId)
        {
            this.codePath = codePath;
            this.db = db;
            this.salesmanId = salesmanId;
        }

        /// <summary>
        /// Writes every visit queued for sending (isSent = 1) with its orders, returns, dispatches,
        /// payments, problems, surveys, photos, activities and instore form and marks it sent (-1); then the
        /// GPS points, which are deleted once written, and the load demands not sent yet.
        /// </summary>
        public void CreateXmlDocuments()
        {
            // The sync lists toBeSend before anything is written to it.
            Directory.CreateDirectory(Path.Combine(codePath, "toBeSend"));
            DataTable visits = db.getDataTable("SELECT * FROM tblVisit WHERE isSent = 1");
            foreach (DataRow visit in visits.Rows)
            {
                int visitId = Convert.ToInt32(visit["ID"]);
                DataSet set = new DataSet("Visit");
                DataTable visitTable = visits.Clone();
                visitTable.TableName = "tblVisit";
                visitTable.ImportRow(visit);
                set.Tables.Add(visitTable);
                set.Tables.Add(Select("tblOrderList", "SELECT O.* FROM tblOrderList O, tblVisit V WHERE V.ID = ? AND (O.ID = V.OrderListID OR O.ID = V.BOrderListID)", visitId));
                set.Tables.Add(Select("tblOrderDetails", "SELECT D.* FROM tblOrderDetails D, tblVisit V WHERE V.ID = ? AND (D.OrderListID = V.OrderListID OR D.OrderListID = V.BOrderListID)", visitId));
                set.Tables.Add(Select("tblDispatchList", "SELECT L.* FROM tblDispatchList L, tblVisit V WHERE V.ID = ? AND (L.ID = V.DispatchListID OR L.ID = V.BDispatchListID)", visitId));
                set.Tables.Add(Select("tblDispatchDetail", "SELECT D.* FROM tblDispatchDetail D, tblVisit V WHERE V.ID = ? AND (D.DispatchListID = V.DispatchListID OR D.DispatchListID = V.BDispatchListID)", visitId));
                set.Tables.Add(Select("tblPaymentDetail", "SELECT * FROM tblPaymentDetail WHERE VisitID = ?", visitId));
                set.Tables.Add(Select("tblProblem", "SELECT * FROM tblProblem WHERE VisitID = ?", visitId));
                set.Tables.Add(Select("tblInstoreActivity", "SELECT * FROM tblInstoreActivity WHERE VisitID = ?", visitId));
                set.Tables.Add(Select("tblInstoreTaskResult", "SELECT * FROM tblInstoreTaskResult WHERE VisitID = ?", visitId));
                set.Tables.Add(Select("tblInstoreList", "SELECT L.* FROM tblInstoreList L, tblVisit V WHERE V.ID = ? AND L.ID = V.InstoreListID", visitId));
                set.Tables.Add(Select("tblInstoreDetails", "SELECT D.* FROM tblInstoreDetails D, tblVisit V WHERE V.ID = ? AND D.InstoreListID = V.InstoreListID", visitId));

                DataTable surveys = set.Tables.Add("tblSurveyTrans");
                surveys.Columns.Add("SurveyDetailID", typeof(int));
                surveys.Columns.Add("Reply", typeof(string));
                surveys.Columns.Add("Type", typeof(int));
                foreach (clsSurveyDetail survey in db.getSurveyTrans(visitId))
                {
                    surveys.Rows.Add(survey.ID, survey.Reply, survey.Type);
                }

                DataTable photos = set.Tables.Add("tblInstoreFile");
                photos.Columns.Add("FileName", typeof(string));
                photos.Columns.Add("Reason", typeof(string));
                foreach (string photo in db.getVisitPhotos(visitId))
                {
                    string[] parts = photo.Split(new char[] { '|' }, 2);
                    photos.Rows.Add(parts[0], parts.Length > 1 ? parts[1] : "");
                }

                Write(codePath, set, visitId + "_" + visit["OrderListID"] + "_" + salesmanId + "_" + visit["UniqueId"]);
                db.SetIsSentVisit(visitId);
            }

            DataSet gps = new DataSet("GPS");
            DataTable points = gps.Tables.Add("tblGPS");
            foreach (string column in new string[] { "Latitude", "Longitude", "Altitude", "Speed", "Bearing" })
            {
                points.Columns.Add(column, typeof(double));
            }
            points.Columns.Add("AtTime", typeof(DateTime));
            SqlCommonDataReader reader = db.getGPSDataReader();
            while (reader.Read())
            {
                object[] values = new object[points.Columns.Count];
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = reader.GetValue(i);
                }
                points.Rows.Add(values);
            }
            reader.Close();
            if (points.Rows.Count > 0)
            {
                Write(codePath, gps, "GPS_" + salesmanId);
                db.deleteGPSData();
            }

            foreach (DataRow demand in db.getDataTable("SELECT ID FROM tblStockLoadingDemand WHERE Send = 0 AND Passive = -1").Rows)
            {
                CreateLoadOrderXml(Convert.ToInt32(demand["ID"]));
            }

            // The messages written on the device (isSent = 1); once written they count as sent (0).
            DataTable messages = db.getDataTable("SELECT * FROM tblMessages WHERE isSent = 1").Copy();
            if (messages.Rows.Count > 0)
            {
                DataSet set = new DataSet("Message");
                messages.TableName = "tblMessages";
                set.Tables.Add(messages);
                Write(codePath, set, "Message_0_" + salesmanId);
                db.updateMessagesSent(0);
            }
        }

        /// <summary>
        /// Writes the load demand with its detail rows and marks it sent (Send = 1).
        /// </summary>
        public void CreateLoadOrderXml(int dispatchListId)
        {
            DataSet set = new DataSet("StockLoadingDemand");
            DataTable demand = Select("tblStockLoadingDemand", "SELECT * FROM tblStockLoadingDemand WHERE ID = ?", dispatchListId);
            set.Tables.Add(demand);
            DataTable details = db.GetStockLoadingDemandDetailsFromId(dispatchListId).Copy();
            details.TableName = "tblStockLoadingDemandDetail";
            set.Tables.Add(details);
            string uniqueCode = demand.Rows.Count > 0 ? demand.Rows[0]["UniqueCode"].ToString() : "";
            Write(codePath, set, "StockLoadingDemand_" + uniqueCode + "_" + salesmanId);
            db.UpdateLoadDemand(dispatchListId);
        }

        /// <summary>
        /// Writes a customer made on the device: its row, addresses, tax and risk rows and its routes.
        /// </summary>
        public void WriteCustomerDetail(int customerId)
        {
            DataSet set = new DataSet("Customer");
            set.Tables.Add(Select("tblCustomer", "SELECT * FROM tblCustomer WHERE ID = ?", customerId));
            set.Tables.Add(Select("tblAddress", "SELECT A.* FROM tblAddress A, tblCustomer C WHERE C.ID = ? AND (A.ID = C.BillAddressID OR A.ID = C.ShipAddressID)", customerId));
            set.Tables.Add(Select("tblCustomerTax", "SELECT T.* FROM tblCustomerTax T, tblCustomer C WHERE C.ID = ? AND T.ID = C.TaxID", customerId));
            set.Tables.Add(Select("tblCustomerRisk", "SELECT R.* FROM tblCustomerRisk R, tblCustomer C WHERE C.ID = ? AND R.ID = C.RiskID", customerId));
            set.Tables.Add(Select("tblCustomerOnRoute", "SELECT * FROM tblCustomerOnRoute WHERE CustomerID = ?", customerId));
            Write(codePath, set, "Customer_" + customerId + "_" + salesmanId);
        }

        /// <summary>
        /// Writes the customer's route days as the list gives them (an empty list takes the customer off
        /// every route), with the replace flag the caller gives.
        /// </summary>
        public void saveCustomerOnRoute(int customerMainId, List<CustomerOnRoute> list, bool replace)
        {
            DataSet set = new DataSet("CustomerOnRoute");
            DataTable customer = set.Tables.Add("Customer");
            customer.Columns.Add("CustomerMainID", typeof(int));
            customer.Columns.Add("Replace", typeof(bool));
            customer.Rows.Add(customerMainId, replace);
            DataTable routes = set.Tables.Add("tblCustomerOnRoute");
            routes.Columns.Add("RouteMainID", typeof(int));
            routes.Columns.Add("RouteType", typeof(int));
            foreach (CustomerOnRoute route in list)
            {
                routes.Rows.Add(route.RouteMainId, route.RouteType);
            }
            Write(codePath, set, "CustomerOnRoute_" + customerMainId + "_" + salesmanId);
        }

        /// <summary>
        /// Sends an error text to the server. It is called from error handlers, so it never throws.
        /// </summary>
        public static void SaveError(string error)
        {
            try
            {
                DataSet set = new DataSet("Error");
                DataTable table = set.Tables.Add("Error");
                table.Columns.Add("Message", typeof(string));
                table.Columns.Add("Time", typeof(DateTime));
                table.Rows.Add(error, DateTime.Now);
                Write(GUI.frmMain.codePath, set, "Error_0_" + salesmanID);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends the result of a query the server asked for, with the query text.
        /// </summary>
        public static void SaveQueryResult(string query, DataTable result)
        {
            DataSet set = new DataSet("Query");
            DataTable text = set.Tables.Add("Query");
            text.Columns.Add("Text", typeof(string));
            text.Rows.Add(query);
            DataTable rows = result.Copy();
            rows.TableName = "Result";
            set.Tables.Add(rows);
            Write(GUI.frmMain.codePath, set, "Query_0_" + salesmanID);
        }

        /// <summary>
        /// Sends all route rows (DB.getCustomerOnRoutes), as the server asks with SaveCustomerOnRoutes.
        /// </summary>
        public static void SaveCustomerOnRoutes(DataTable routes)
        {
            DataSet set = new DataSet("CustomerOnRoutes");
            DataTable rows = routes.Copy();
            rows.TableName = "CustomerOnRoutes";
            set.Tables.Add(rows);
            Write(GUI.frmMain.codePath, set, "CustomerOnRoutes_0_" + salesmanID);
        }

        private static void Write(string codePath, DataSet set, string name)
        {
            string dir = Path.Combine(codePath, "toBeSend");
            Directory.CreateDirectory(dir);
            set.WriteXml(Path.Combine(dir, name + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xml"));
        }

        // Runs a select whose values are given as positional parameters.
        private DataTable Select(string tableName, string query, params object[] values)
        {
            SqlCommonCommand command = db.sqlConnection.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = query;
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.Add(new SqlCommonParameter("@p" + i, values[i]));
            }
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter();
            adapter._base.SelectCommand = command._base;
            DataSet set = new DataSet();
            adapter.Fill(set, tableName);
            command.Dispose();
            DataTable table = set.Tables[tableName];
            set.Tables.Remove(table);
            return table;
        }
    }
}
