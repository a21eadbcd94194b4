/*
 * Reads and updates the local database for order entry and visits. It loads customer-specific
 * price lists, products sold this month, in-store products and headings, payment details, route
 * length and order notes. It also records vehicle meter readings and hands them out one by one as
 * XML, tracks in-store files, and deletes sent visits with their dependent rows. Every query runs
 * on the partial class's sqlConnection; most are built by string concatenation, with numbers
 * inlined and single quotes doubled in text values. saveVehicleMeter queues rows with isSent 0
 * that getNextVehicleMeterXml later flags 1, and markInstoreFile sets Passive 1 so the two file
 * queries that read Passive = -1 skip that row.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using System.IO;

using bravaNia.Utils;
using bravaNia.DTO;

using bravaNia.SqlCommon;

#pragma warning disable 1591
namespace bravaNia.DB
{
    public partial class clsDB
    {
        #region "Sipariş Ekranı Load Fonksiyonları"


        /// <summary>
        /// Müşteri puontajından ürün listesi gerektiğinde,
        /// kullanıcı satış elemanı değiştirdiğinde falan bu fonkssiyonu çağırıyoruz.
        /// Fiyat listesi, parçalanıp tekrar toplanmayacak ve PriceGroup alanı olmayacak.
        /// Daha iyi sonuç, performans için Order by ı bilerek sıralı yaptık.
        /// En üste patern öncelikli fiyatları, en alta ise geçerli olabilecek standart fiyatı topluyoruz.
        /// bunu recorder ile gezerken en üstteki fiyatı seçiyoruz. Sonraki kayıt başka ürünün fiyatı gibi davranıyoruz.
        /// </summary>
        /// <param name="extCode">Müşterinin muhasebe kodu,  Belli standartlara göre Müşteri grubu belirlemek için caller bu fonksiyonu kullanıyor</param>
        /// <param name="speCode"> Müşterinin özel kodu, Belli standartlara göre Müşteri grubu belirlemek için caller bu fonksiyonu kullanıyor</param>
        /// <param name="paytermId">Seçiliyorsa seçili paytermid nin döndüğü fiyatdan, o pay term id taşıyanları alıyoruz..</param>
        /// <param name="tradingGroup">Müşterinin ticari grubu, 3. patern ile karşılaştırılıyor</param>
        /// <param name="speCode2">Müşterinin özel kodu, Belli standartlara göre Müşteri grubu belirlemek için caller bu fonksiyonu kullanıyor</param> 
        /// <param name="speCode3">Müşterinin özel kodu, Belli standartlara göre Müşteri grubu belirlemek için caller bu fonksiyonu kullanıyor</param> 
        /// <param name="speCode4">Müşterinin özel kodu, Belli standartlara göre Müşteri grubu belirlemek için caller bu fonksiyonu kullanıyor</param> 
        /// <param name="speCode5">Müşterinin özel kodu, Belli standartlara göre Müşteri grubu belirlemek için caller bu fonksiyonu kullanıyor</param> 
        /// <returns>Yukardaki şartlara uyan tüm fiyat listesi</returns>
        public DataTable getPriceTableForLoadOrder(string extCode, string speCode, int paytermId, string tradingGroup, string speCode2, string speCode3, string speCode4, string speCode5)
        {
            // Null codes become empty strings so the Replace calls below do not throw; the other
            // five codes get the same treatment inline with ??.
            extCode = extCode == null ? "" : extCode;
            speCode = speCode == null ? "" : speCode;

            var cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // MIN over tblProduct gives the lowest company id, which the company filter further
            // down always accepts next to the salesman's own company.
            cmd.CommandText = "SELECT MIN(CompanyID) FROM tblProduct;";
            var companyMIN = cmd.ExecuteScalar();
            var companyID = 0;

            // An empty tblProduct, or one whose CompanyID values are all NULL, returns NULL or
            // DBNull and leaves companyID at 0.
            if (companyMIN != null && companyMIN != System.DBNull.Value)
            {
                companyID = System.Convert.ToInt32(companyMIN);
            }

            // Price is scaled down by a million, rounded to Settings.PriceRoundDigits places and
            // scaled back, so it keeps its integer scale but loses extra precision; with 2 digits
            // 12345678 becomes 12.345678, then 12.35, then 12350000. Only price rows whose date
            // range contains the server's current time and that have an active unit are kept, and
            // the unit columns follow the fixed columns by position.
            String query =
               " SELECT ProductID, Round(Price*0.000001, " + Settings.PriceRoundDigits + ")*1000000, CurrencyId, PaytermID,VatIncluded,VatAmount,VatAmountPart1,VatAmountPart2,tblUnit.* " +
               " from tblPriceList,tblUnit,tblProduct" +
               " WHERE tblProduct.UnitID=tblUnit.ID and tblPriceList.ProductID=tblProduct.ID and tblPriceList.Passive = -1  AND tblUnit.Passive=-1 AND   tblPriceList.Passive = -1 AND GetDate() Between tblPriceList.BeginDate AND tblPriceList.EndDate ";

            // Each pattern column filters on one customer value: Pattern1 on extCode, Pattern2 on
            // speCode, Pattern3 on tradingGroup and Pattern4 to Pattern7 on speCode2 to speCode5.
            // A row passes when its pattern is NULL, '%' or empty, or when patindex matches the
            // value; for example, '12%' accepts '120.01' and rejects '340.01'.
            query += " AND (tblPriceList.Pattern1 IS NULL OR tblPriceList.Pattern1 = '%' OR tblPriceList.Pattern1 = '' OR patindex(tblPriceList.Pattern1, '" + extCode.Replace("'", "''") + "') > 0)";
            query += " AND (tblPriceList.Pattern2 IS NULL OR tblPriceList.Pattern2 = '%' OR tblPriceList.Pattern2 = '' OR patindex(tblPriceList.Pattern2, '" + speCode.Replace("'", "''") + "') > 0)";
            query += " AND (tblPriceList.Pattern3 IS NULL OR tblPriceList.Pattern3 = '%' OR tblPriceList.Pattern3 = '' OR patindex(tblPriceList.Pattern3, '" + (tradingGroup ?? "").Replace("'", "''") + "') > 0)";
            query += " AND (tblPriceList.Pattern4 IS NULL OR tblPriceList.Pattern4 = '%' OR tblPriceList.Pattern4 = '' OR patindex(tblPriceList.Pattern4, '" + (speCode2 ?? "").Replace("'", "''") + "') > 0)";
            query += " AND (tblPriceList.Pattern5 IS NULL OR tblPriceList.Pattern5 = '%' OR tblPriceList.Pattern5 = '' OR patindex(tblPriceList.Pattern5, '" + (speCode3 ?? "").Replace("'", "''") + "') > 0)";
            query += " AND (tblPriceList.Pattern6 IS NULL OR tblPriceList.Pattern6 = '%' OR tblPriceList.Pattern6 = '' OR patindex(tblPriceList.Pattern6, '" + (speCode4 ?? "").Replace("'", "''") + "') > 0)";
            query += " AND (tblPriceList.Pattern7 IS NULL OR tblPriceList.Pattern7 = '%' OR tblPriceList.Pattern7 = '' OR patindex(tblPriceList.Pattern7, '" + (speCode5 ?? "").Replace("'", "''") + "') > 0)";

            // A paytermId of 0 or less adds no filter; otherwise only rows with no payment term or
            // exactly that term remain.
            if (paytermId > 0)
            {
                query += " AND (tblPriceList.PaytermID IS NULL OR tblPriceList.PaytermID = " + paytermId + ")";
            }

            // When the logged salesman has no company id above 0, the IN list holds only the
            // minimum company id.
            if (SalesmanLogged.CompanyID > 0) {
                query += " AND (tblPriceList.CompanyID IS NULL OR tblPriceList.CompanyID IN (" + companyID + ", "  + SalesmanLogged.CompanyID + "))";
            } else {
                query += " AND (tblPriceList.CompanyID IS NULL OR tblPriceList.CompanyID IN (" + companyID + "))";
            }
          
            // Rows are grouped by product. Within a product, the descending pattern sort puts
            // filled patterns before empty ones, and before NULL ones when NULL sorts lowest as in
            // SQL Server; higher company ids, higher payterm ids and newer IDs follow. A caller
            // that keeps the first row per ProductID therefore gets the most specific price.
            query += " Order By tblPriceList.ProductID, tblPriceList.Pattern1 DESC, tblPriceList.Pattern2 DESC, tblPriceList.Pattern3 DESC, tblPriceList.Pattern4 DESC, tblPriceList.Pattern5 DESC, tblPriceList.Pattern6 DESC, tblPriceList.Pattern7 DESC, tblPriceList.CompanyID DESC, tblPriceList.PaytermID DESC, tblPriceList.ID DESC;";

            SqlCommonDataAdapter dataAdapter = new SqlCommonDataAdapter(query, sqlConnection);
            DataSet dataSet = new DataSet();

            dataAdapter.Fill(dataSet, "tblPrice");

            DataTable dataTable = dataSet.Tables["tblPrice"];

            return dataTable;

        }//end function getPriceTableForLoadOrder() 
        #endregion


        #region "Mal Özeti Loadları"

        #region "Load Bu Ay Satılanlar Tablosu"
        /// <summary>
        /// Cari açıldığında çağrılan mal özeti içindeki pasta çizelgeden
        /// sebep olarak bu ay satılanlar tablosunun sadece o aya a´t ve bu müşteriye olanlar
        /// şeklinde terüyapma fonksiyonu
        /// </summary>
        /// <param name="customerId">Siparişin girildiği müşteri id</param>
        /// <returns></returns>
        public DataTable getSoldThisMonthTable(int customerId)
        {

            var cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            string query =
                "SELECT DISTINCT D.ProductId FROM tblOrderDetails D LEFT JOIN tblOrderList L ON L.ID = D.OrderListId ";
            // The literal is the first day of the current month in yyyyMMdd form, taken from the
            // device clock. Because the WHERE tests columns of L, detail rows without an order
            // list drop out and the LEFT JOIN acts as an inner join. DISTINCT returns each product
            // id once, however often it was ordered.
            query += " WHERE L.OrderDate >= '" + System.DateTime.Now.ToString("yyyyMM") + "01' AND L.CustomerID = " +
                     customerId + " AND D.Passive = -1 AND L.Passive = -1 AND D.OrderDetailType = 1 ";
            {
                SqlCommonDataAdapter dataAdapter = new SqlCommonDataAdapter(query, sqlConnection);
                DataSet dataSet = new DataSet();

                dataAdapter.Fill(dataSet, "tblSoldThisMonth");

                DataTable soldthisMonth = dataSet.Tables["tblSoldThisMonth"];
                {
                    return soldthisMonth;
                }
            }

        }//end function getSoldThisMonthTable() 
        #endregion

        #region "Selected Queried Data Table Load Fonksiyonu"
        /// <summary>
        /// Tum arayüzlerde hazır olan gelişmiş query kullanılarak elde edilen her hangi bir datatable load fonksiyonu
        /// </summary>
        /// <param name="query">Kullanılacak query</param>
        /// <returns></returns>
        public DataTable getDataTable(string query)
        {
            var cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // Runs the caller's query text unchanged and returns the filled table named tblX.
            SqlCommonDataAdapter dataAdapter = new SqlCommonDataAdapter(query, sqlConnection);
            DataSet dataSet = new DataSet();

            dataAdapter.Fill(dataSet, "tblX");

            DataTable returnTable = dataSet.Tables["tblX"];
            return returnTable;

        }//end function getDataTable()  
        #endregion

        #region "Dont Use getDataTableWithKeyIndex() Fonksiyonu"
        /// <summary>
        /// getDAtaTabel() adlı fonksiyonun sondaki kolone pk a göre arttırmasına yarayan varyasyonudur.
        /// </summary>
        /// <param name="query">Kullanılacak query</param>
        /// <param name="keyindex">pk yapılacak kolonun index i</param>
        /// <returns></returns>
        public DataTable getDataTableWithKeyIndex(string query, int keyindex)
        {
            var cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            SqlCommonDataAdapter dataAdapter = new SqlCommonDataAdapter(query, sqlConnection);
            DataSet dataSet = new DataSet();

            dataAdapter.Fill(dataSet, "tblX");

            DataTable returnTable = dataSet.Tables["tblX"];
            DataColumn[] myDataColumn = new DataColumn[1];
            // Columns[keyindex] throws for an index outside the column range, and the PrimaryKey
            // assignment throws if that column holds duplicates or nulls; once it is set, callers
            // can look rows up with Rows.Find.
            myDataColumn[0] = returnTable.Columns[keyindex];
            returnTable.PrimaryKey = myDataColumn;

            return returnTable;

        }//end function getDataTableWithKeyIndex()  
        #endregion

        #region "instore form row rendering fonksiyonu"

        /// <summary>
        /// Builds one of two eight-column queries for the in-store product list, depending on
        /// Settings.ShowProductWithoutCustomerGroup, and returns the filled table named tblProduct.
        /// </summary>
        public DataTable getInstoreProductsTable(clsCustomer customer)
        {
            string sql = "";
            // Unless the setting allows products without a customer group, only active in-store
            // products linked through an active in-store entry to one of the customer's groups are
            // listed, ordered by product display order and then name.
            if (!Settings.ShowProductWithoutCustomerGroup)
            {
                sql =
                     "SELECT DISTINCT CGP.ProductName, CGP.ProductID, CGP.ProductGroupID, CGP.IsForeign, P.BrandId, P.ExtCode, CGP.DisplayOrder,P.DisplayOrder " +
                     "FROM tblCustomerGroupProduct CGP INNER JOIN tblProduct P ON P.Id = CGP.ProductId WHERE P.Passive = -1 AND P.IsInstore = 1 AND CGP.Passive = -1 AND CGP.IsInstore = 1 AND CGP.CustomerGroupId IN (";

                // Group ids are joined with commas into the IN list; for example, ids 3 and 7 give
                // "IN (3,7)".
                var i = 0;
                while (i < customer.GroupIDs.Length)
                {
                    sql += customer.GroupIDs[i].ToString();
                    if (i + 1 < customer.GroupIDs.Length)
                    {
                        sql += ",";
                    }
                    i++;
                }

                // With no groups the list becomes IN (0), which keeps the SQL valid and matches
                // only a group whose id is 0.
                if (customer.GroupIDs.Length == 0)
                {
                    sql += "0";
                }
                sql += ")";
                sql += " ORDER BY P.DisplayOrder,CGP.ProductName;";
            }
            else
            {
                // DisplayOrder appears twice so the column count matches the customer-group
                // branch. The third and seventh columns differ from that branch, so callers that
                // read columns by position see the same layout either way.
                sql =
                    "SELECT DISTINCT P.Name, P.ID, P.GroupId, P.IsForeign,P.BrandId, P.ExtCode, P.DisplayOrder,P.DisplayOrder FROM tblProduct P "+
                    " WHERE P.Passive = -1 AND P.IsInstore = 1 " +
                    " ORDER BY P.DisplayOrder,P.Name;";

            }

            SqlCommonDataAdapter dataAdapter = new SqlCommonDataAdapter(sql, sqlConnection);
            DataSet dataSet = new DataSet();

            dataAdapter.Fill(dataSet, "tblProduct");
            DataTable products = dataSet.Tables["tblProduct"];
            return products;
        }
        /// <summary>
        /// tblInstoreList tablosundan verilen id li kaydı okuyan reader döndürür.
        /// SqlCommonDataReader life zaman bitene kadar yaşıyacağından method dataReader objesi döndürmeli.
        /// </summary>
        /// <param name="instoreListId">Load edilecek olan instore listesinin id si</param>
        /// <returns></returns>
        public SqlCommonDataReader getOrderInstoreList(int instoreListId)
        {
            var cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // The reader is returned still open on the shared connection; the caller reads the
            // matching row and closes it.
            cmd.CommandText = "Select * FROM tblInstoreList WHERE  Id = " + instoreListId;
            SqlCommonDataReader reader = cmd.ExecuteReader();
            return reader;
        }

        public SqlCommonDataReader getOrderInstoreHeading()
        {
            var cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // Returns only those of the two listed heading ids that are linked through an active
            // tblInstoreFormHeading row to an active form; DISTINCT keeps each id once even when
            // several forms use it.
            cmd.CommandText =
                "SELECT DISTINCT tblInstoreHeading.ID FROM tblInstoreForm,tblInstoreFormHeading,tblInstoreHeading WHERE tblInstoreForm.ID=tblInstoreFormHeading.InstoreFormId " +
                "AND  tblInstoreFormHeading.InstoreHeadingId=tblInstoreHeading.ID and tblInstoreForm.Passive=-1 and tblInstoreFormHeading.Passive=-1 " +
                "AND (tblInstoreHeading.ID=10001 OR tblInstoreHeading.ID=10002) ";
            SqlCommonDataReader reader = cmd.ExecuteReader();
            return reader;
        }

        /// <summary>
        /// tblInstoreDetails tablosundan verilen instore listesine ait detayları ürün sırasıyla okuyan reader döndürür.
        /// SqlCommonDataReader life zaman bitene kadar yaşıyacağından method dataReader objesi döndürmeli.
        /// </summary>
        /// <param name="instoreListId">Detayları load edilecek olan instore listesinin id si</param>
        /// <returns></returns>
        public SqlCommonDataReader getOrderInstoreListDetail(int instoreListId)
        {
            var cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // Details come back sorted by ascending ProductId, on an open reader that the caller
            // must read and close.
            cmd.CommandText = "Select * FROM tblInstoreDetails WHERE  InstoreListId = " + instoreListId + " ORDER BY ProductId asc";
            SqlCommonDataReader reader = cmd.ExecuteReader();
            return reader;
        }

        public SqlCommonDataReader getPaymentDetails(int visitID)
        {
            var cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // Returns every payment row of one visit, ordered by the reference it closes and then
            // by ID, on an open reader. Amount is returned as stored here, while the two table
            // methods below multiply it by 0.01.
            cmd.CommandText = "Select PaymentTypeID, PaymentDate, Amount, DocumentBeginNo, DocumentEndNo, Cancel, RefCode, WasOpen, ClosedAmount, ClosedPaymentDetailRefCode, EffectBalance, DocumentSerialNo, " +
            "PaymentSubTypeId, OwnerName,BankName,UniqueId,BeginDocumentPrefix,BeginDocumentPostfix,EndDocumentPrefix,EndDocumentPostfix,NumberInstallment " +
            "FROM tblPaymentDetail WHERE VisitID = " + visitID + " ORDER BY ClosedPaymentDetailRefCode, ID";
            SqlCommonDataReader reader = cmd.ExecuteReader();
            return reader;
        }

        public DataTable getOpenedPaymentDetails(int customerMainId)
        {
            // Amount is converted to float and multiplied by 0.01, so a stored 12345 comes back as
            // 123.45; the joined payment type's Name is returned as TypeName.
            string query =
                " Select VisitID, PaymentTypeID, Name AS TypeName, PaymentDate, CONVERT(FLOAT, Amount) * 0.01 AS Amount, DocumentBeginNo, DocumentEndNo, ";
            query += " Cancel, RefCode, COALESCE(ClosedAmount, 0) AS ClosedAmount, ClosedPaymentDetailRefCode, tblPaymentDetail.EffectBalance ";
            query += " FROM tblPaymentDetail INNER JOIN tblPaymentTypes ON tblPaymentDetail.PaymentTypeId = tblPaymentTypes.ID ";
            // A payment belongs to the customer when it carries the customer main id itself or was
            // taken during one of that customer's visits.
            query += " WHERE (CustomerMainId = " + customerMainId + " OR VisitId IN (SELECT ID FROM tblVisit WHERE CustomerMainId = " + customerMainId + ")) ";
            // Only active, not cancelled, open payments that do not themselves close another
            // payment are listed.
            query += " AND ClosedPaymentDetailRefCode IS NULL AND tblPaymentDetail.Passive = -1 AND Cancel = -1 AND IsOpen=1";
            // The sort key is ClosedAmount times 100, rounded, minus the stored Amount. Amount
            // 10000 with ClosedAmount 40 gives -6000, and Amount 5000 with nothing closed gives
            // -5000, so the payment with the larger unclosed remainder comes first.
            query += " ORDER BY ROUND(COALESCE(ClosedAmount, 0) * 100, 0) - Amount";

            SqlCommonDataAdapter dataAdapter = new SqlCommonDataAdapter(query, sqlConnection);
            DataSet dataSet = new DataSet();

            dataAdapter.Fill(dataSet, "tblPaymentDetail");

            DataTable dataTable = dataSet.Tables["tblPaymentDetail"];

            return dataTable;
        }

        public DataTable getClosingPaymentDetails(int customerMainId)
        {
            // Lists the customer's payments that close another payment, with no filter on Passive,
            // Cancel or IsOpen. Amount is scaled by 0.01, ClosedAmount is left as stored, and
            // every row gets a constant IsNew of 0.
            string query =
                        " Select VisitID, PaymentTypeID, PaymentDate, CONVERT(FLOAT, Amount) * 0.01 AS Amount, DocumentBeginNo, DocumentEndNo, ";
            query += " Cancel, RefCode, ClosedAmount, ClosedPaymentDetailRefCode, EffectBalance, 0 AS IsNew ";
            query += " FROM tblPaymentDetail ";
            query += " WHERE (CustomerMainId = " + customerMainId + " OR VisitId IN (SELECT ID FROM tblVisit WHERE CustomerMainId = " + customerMainId + ")) ";
            query += " AND ClosedPaymentDetailRefCode IS NOT NULL ";

            SqlCommonDataAdapter dataAdapter = new SqlCommonDataAdapter(query, sqlConnection);
            DataSet dataSet = new DataSet();

            dataAdapter.Fill(dataSet, "tblPaymentDetail");
            DataTable dataTable = dataSet.Tables["tblPaymentDetail"];
            return dataTable;
        }
        #endregion

        public void Clear(DateTime serverTime, SqlCommonCommand transactionCommand)
        {
            // When the caller passes a command, every statement runs on it after its old
            // parameters are cleared; otherwise a new command is created here and disposed in
            // finally.
            var cmd = transactionCommand == null ? sqlConnection.CreateCommand() : transactionCommand;
            if (transactionCommand != null)
            {
                cmd.Parameters.Clear();
            }

            cmd.CommandType = CommandType.Text;

            // daysToKeep is used only as the argument to deleteCampaignLastDays at the end.
            var daysToKeep = 60;

            try
            {
                // Groups visits by the calendar day of FinishTime (the DATEADD/DATEDIFF pair
                // removes the time), takes each day's highest visit ID and sorts the days by that
                // ID, newest first. This adapter runs on sqlConnection, not on cmd.
                var visitAdapter =
                    new SqlCommonDataAdapter(
                        "SELECT DATEADD(dd, 0, DATEDIFF(dd, 0, FinishTime)) AS FTime, MAX(ID) AS MAXID from tblVisit group by DATEADD(dd, 0, DATEDIFF(dd, 0, FinishTime)) ORDER BY MAXID DESC;",
                        sqlConnection);
                DataSet visitSet = new DataSet();
                // Start 0 and maximum 30 keep at most the 30 newest visit days.
                visitAdapter.Fill(visitSet, 0, 30, "tblDistinctVisit");

                DataTable visitTable = visitSet.Tables["tblDistinctVisit"];
                // If any fetched day lies before serverTime, the method returns without changing
                // anything. Cleanup therefore goes on only when every fetched day is at or after
                // serverTime, or when there are no visits.
                DataRow[] rows = visitTable.Select("FTime < '" + serverTime + "'");

                if (rows.Length > 0)
                {
                    return;
                }

                // Visits that started before serverTime and still have isSent = -1 are flagged -2
                // for deletion, with serverTime bound as the only parameter.
                cmd.CommandText = @"UPDATE tblVisit SET isSent=-2 WHERE StartTime < ? AND isSent=-1";
                cmd.Parameters.Add(new SqlCommonParameter("getdate", SqlDbType.DateTime)).Value = serverTime;
                cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();


                cmd.CommandText = @"SELECT COUNT(ID) FROM tblVisit WHERE isSent=-2";
                var countO = cmd.ExecuteScalar();
                // The -2 flags stay set even when the method stops here. With 50 or fewer flagged
                // visits, or a count that NotNull rejects, nothing is deleted; 51 or more starts
                // the purge.
                if (!NotNull(countO) || int.Parse(countO.ToString()) <= 50)
                {
                    return;
                }

                // Rows in tables keyed by VisitID are deleted while the flagged visits still
                // exist, because each statement finds its rows through a subquery on tblVisit;
                // deleting the visits first would leave these rows unmatched.
                cmd.CommandText = @"DELETE FROM tblInstoreFile WHERE VisitID IN ( SELECT ID FROM tblVisit WHERE isSent = -2 )";
                cmd.ExecuteNonQuery();

                cmd.CommandText = @"DELETE FROM tblVisitFile WHERE VisitID IN ( SELECT ID FROM tblVisit WHERE isSent = -2 )";
                cmd.ExecuteNonQuery();

                cmd.CommandText = @"DELETE FROM tblPaymentDetail WHERE VisitID IN ( SELECT ID FROM tblVisit WHERE isSent = -2 )";
                cmd.ExecuteNonQuery();

                cmd.CommandText = @"DELETE FROM tblInstoreTaskResult WHERE VisitID IN ( SELECT ID FROM tblVisit WHERE isSent = -2 )";
                cmd.ExecuteNonQuery();

                cmd.CommandText = @"DELETE FROM tblProblem WHERE VisitID IN ( SELECT ID FROM tblVisit WHERE isSent = -2 )";
                cmd.ExecuteNonQuery();

                cmd.CommandText = @"DELETE FROM tblInstoreActivity WHERE VisitID IN ( SELECT ID FROM tblVisit WHERE isSent = -2 )";
                cmd.ExecuteNonQuery();

                cmd.CommandText = @"DELETE FROM tblSurveyTrans WHERE VisitID IN ( SELECT ID FROM tblVisit WHERE isSent = -2 )";
                cmd.ExecuteNonQuery();

                cmd.CommandText = @"DELETE FROM tblVisit WHERE isSent = -2";
                cmd.ExecuteNonQuery();

                // With the visits gone, order details and order lists are deleted when no
                // remaining visit refers to their list through OrderListId or BOrderListId; this
                // also removes lists that no visit ever referred to.
                cmd.CommandText =
                    @"DELETE FROM tblOrderDetails WHERE ID IN (SELECT O.ID FROM tblOrderDetails O LEFT JOIN tblVisit V ON O.OrderListId IN (V.OrderListId, V.BOrderListId) WHERE V.Id IS NULL)";
                cmd.ExecuteNonQuery();
                cmd.CommandText =
                    @"DELETE FROM tblOrderList WHERE ID IN (SELECT O.ID FROM tblOrderList O LEFT JOIN tblVisit V ON O.Id IN (V.OrderListId, V.BOrderListId) WHERE V.Id IS NULL)";
                cmd.ExecuteNonQuery();

                // Dispatch details and dispatch lists are removed the same way, through
                // DispatchListId and BDispatchListId.
                cmd.CommandText =
                    @"DELETE FROM tblDispatchDetail WHERE ID IN (SELECT D.ID FROM tblDispatchDetail D LEFT JOIN tblVisit V ON D.DispatchListId IN (V.DispatchListId, V.BDispatchListId) WHERE V.Id IS NULL)";
                cmd.ExecuteNonQuery();
                cmd.CommandText =
                    @"DELETE FROM tblDispatchList WHERE ID IN (SELECT D.ID FROM tblDispatchList D LEFT JOIN tblVisit V ON D.Id IN (V.DispatchListId, V.BDispatchListId) WHERE V.Id IS NULL)";
                cmd.ExecuteNonQuery();

                // Runs on the same command, and so under the same transaction when the command has
                // one.
                deleteCampaignLastDays(daysToKeep, cmd);
            }
            catch
            {
                // When the command has a transaction, the work is rolled back and the exception
                // rethrown; without one the exception is swallowed and the statements already run
                // stay applied.
                if (cmd._base.Transaction != null)
                {
                    cmd._base.Transaction.Rollback();
                    throw;
                }
            }
            finally
            {
                // Only a command created here is disposed, so a command passed in by the caller
                // stays usable.
                if (transactionCommand == null)
                {
                    cmd.Dispose();
                }
            }
        }
        #endregion

        #region "Compact Database"
        /// <summary>
        /// Compacts the database at Settings.DatabasePath into tempdb.tmp, a path relative to the
        /// current directory, and then replaces the original file with it; a missing database file
        /// makes the method return at once.
        /// </summary>
        public static void Compact()
        {
            try
            {
                string pathGeneral = Settings.DatabasePath;
                string pathTemp = "tempdb.tmp";
                
                if (!File.Exists(pathGeneral))
                {
                    return;
                }

                // A leftover temp file from an earlier run is removed so the compacted copy is
                // written to a fresh file.
                if (File.Exists(pathTemp))
                {
                    File.Delete(pathTemp);
                }

                // The engine is disposed before the files are swapped. Every exception in the
                // method is swallowed, so the caller cannot tell whether compaction took place.
                SqlCommonEngine engine = new SqlCommonEngine("Data Source = " + pathGeneral);
                engine.Compact("Data Source = " + pathTemp);
                engine.Dispose();

                File.Delete(pathGeneral);
                File.Move(pathTemp, pathGeneral);
            }
            catch
            {
            }
        }
        #endregion


        /// <summary>
        /// Müşteri puontajı route length için
        /// </summary>
        /// <returns></returns>
        public int getRouteLength()
        {
            try
            {

                var cmd = sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The route length is the highest RoutePosition; positions 1 to 12 give 12. On an
                // empty table MAX returns DBNull, whose ToString is empty, so Int32.Parse throws
                // and the catch returns 0.
                cmd.CommandText = "SELECT MAX (RoutePosition) as RouteLength FROM tblRoutePattern;";
                object RouteLengthObject = cmd.ExecuteScalar();

                if (RouteLengthObject != null)
                {
                    return Int32.Parse(RouteLengthObject.ToString());
                }

                return 0; //length olmayacağı için
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// giren id deki siparişin CustomerDocumentBeginNo su
        /// </summary>
        /// <param name="orderListId"></param>
        /// <returns></returns>
        public string GetOrderCustomerDocumentBeginNo(int orderListId)
        {
            try
            {

                var cmd = sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "SELECT CustomerDocumentBeginNo FROM tblOrderlist WHERE ID = " + orderListId + ";";
                // A missing order gives null, and a NULL column gives DBNull whose ToString is
                // empty, so both end as an empty string, as does any exception.
                object orderIdO = cmd.ExecuteScalar();

                if (orderIdO != null)
                {
                    return orderIdO.ToString();
                }

            }
            catch
            {
            }
            return "";
        }


        public string GetOrderNote(int orderListId)
        {

            try
            {
                var cmd = sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The visit is found through either its OrderListID or its BOrderListID, and
                // ExecuteScalar returns the Reason of the first matching row.
                cmd.CommandText = "SELECT Reason FROM tblVisit WHERE OrderListID = " + orderListId + " OR BOrderListID = " + orderListId + ";";
                object orderIdO = cmd.ExecuteScalar();

                if (orderIdO != null)
                {
                    return orderIdO.ToString();
                }
            }
            catch
            {
            }

            return "";
        }

        #region "Vehicle Meter"

        public void saveVehicleMeter(int meter, DateTime date)
        {
            var cmd = sqlConnection.CreateCommand();

            cmd.CommandType = CommandType.Text;
            
            string query =
               "INSERT INTO tblVehicleMeter(Meter, ServiceDate, RecordDate, isSent) VALUES (";

            // Only the date part of date is stored, in yyyy-MM-dd form. RecordDate takes the
            // database clock, and isSent 0 queues the row for getNextVehicleMeterXml.
            query += meter.ToString() + ", '" + date.ToString("yyyy-MM-dd") + "', GETDATE(), 0);";

            cmd.CommandText = query;

            cmd.ExecuteNonQuery();

            cmd.Dispose();
        }

        public DateTime getLastVehicleMeterTime()
        {
            var cmd = sqlConnection.CreateCommand();

            try
            {
                cmd.CommandType = CommandType.Text;
                // ExecuteScalar returns the first row, so ordering by ID descending yields the
                // most recently inserted reading; with no readings the method returns the date ten
                // years before today.
                string query = "SELECT RecordDate FROM tblVehicleMeter ORDER BY ID DESC;";
                cmd.CommandText = query;

                object lastResultObject = cmd.ExecuteScalar();

                if (lastResultObject != null)
                {
                    return (DateTime)lastResultObject;
                }
                
                return DateTime.Today.AddYears(-10);
            }
            finally
            {
                cmd.Dispose();
            }
        }

        public DateTime getLastVehicleMeterServiceDate()
        {
            var cmd = sqlConnection.CreateCommand();
           
            try
            {
                cmd.CommandType = CommandType.Text;
                // Uses the same newest-row lookup; with no readings today's date is returned.
                string query = "SELECT ServiceDate FROM tblVehicleMeter ORDER BY ID DESC;";
                cmd.CommandText = query;

                object lastResultObject = cmd.ExecuteScalar();

                if (lastResultObject != null)
                {
                    return (DateTime)lastResultObject;
                }
                return DateTime.Today;
            }
            finally
            {
                cmd.Dispose();
            }
        }

        public int getLastVehicleMeterMeter()
        {
            var cmd = sqlConnection.CreateCommand();

            try
            {
                cmd.CommandType = CommandType.Text;
                // The unboxing cast requires Meter to come back as an Int32; with no readings 0 is
                // returned.
                string query = "SELECT Meter FROM tblVehicleMeter ORDER BY ID DESC;";
                cmd.CommandText = query;

                object lastResultObject = cmd.ExecuteScalar();

                if (lastResultObject != null)
                {
                    return (int)lastResultObject;
                }
                return 0;
            }
            finally
            {
                cmd.Dispose();
            }
        }

        public string getNextVehicleMeterXml()
        {
            var cmd = sqlConnection.CreateCommand();

            cmd.CommandType = CommandType.Text;
            // Takes the oldest unsent reading (isSent 0, lowest ID). Repeated calls hand out the
            // readings one at a time until none is left, and then null is returned.
            string query = "SELECT Id, Meter, ServiceDate, RecordDate, KmBegin, KmEnd, KmPersonal FROM tblVehicleMeter WHERE isSent = 0 ORDER BY ID;";
            cmd.CommandText = query;

            string id = "";
            string xml = "";

            SqlCommonDataReader reader = cmd.ExecuteReader();
            
            try
            {
                if (reader.Read())
                {
                    // The Id is captured before the other columns are read, so the finally block
                    // flags the row as sent whenever the Id was read, even if a later read throws
                    // and null is returned.
                    id = reader[0].ToString();

                    string meter = reader[1].ToString();

                    DateTime serviceDate = reader.GetDateTime(2);
                    // Both dates use the yyyyMMdd HH:mm:ss form; a ServiceDate stored by
                    // saveVehicleMeter has no time, so its time part is midnight.
                    string pServiceDate = serviceDate.ToString("yyyyMMdd HH:mm:ss");

                    DateTime recordDate = reader.GetDateTime(3);
                    string pRecordDate = recordDate.ToString("yyyyMMdd HH:mm:ss");

                    // saveVehicleMeter does not write the kilometre columns; a NULL there reads as
                    // DBNull, whose ToString gives an empty element.
                    string kmBegin = reader[4].ToString();
                    string kmEnd = reader[5].ToString();
                    string kmPersonal = reader[6].ToString();

                    StringBuilder sb = new StringBuilder();

                    // Each value goes into its own element on a CRLF-ended line; a meter of 15230
                    // gives a tab followed by "<METER>15230</METER>".
                    sb.Append("<VEHICLE_METER>\r\n");
                    sb.Append("\t<METER>").Append(meter);
                    sb.Append("</METER>\r\n");
                    sb.Append("\t<SERVICE_DATE>").Append(pServiceDate);
                    sb.Append("</SERVICE_DATE>\r\n");
                    sb.Append("\t<RECORD_DATE>").Append(pRecordDate);
                    sb.Append("</RECORD_DATE>\r\n");
                    sb.Append("\t<KM_BEGIN>").Append(kmBegin);
                    sb.Append("</KM_BEGIN>\r\n");
                    sb.Append("\t<KM_END>").Append(kmEnd);
                    sb.Append("</KM_END>\r\n");
                    sb.Append("\t<KM_PERSONAL>").Append(kmPersonal);
                    sb.Append("</KM_PERSONAL>\r\n");
                    sb.Append("</VEHICLE_METER>\r\n");
                    xml = sb.ToString();
                } 
                else 
                {
                    xml = null;
                }
                
            }
            catch
            {
                xml = null;
            }
            finally
            {
                try
                {
                    // The reader is closed before the same command is reused for the UPDATE.
                    reader.Close();
                }
                catch
                {
                }
                if (id != "")
                {
                    try
                    {
                        // Setting isSent = 1 takes the row out of the isSent = 0 query. Failures
                        // of this update are ignored, and in that case the same reading is
                        // returned again on the next call.
                        query = "UPDATE tblVehicleMeter SET isSent = 1 WHERE Id = " + id;
                        cmd.CommandText = query;
                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                    }
                }

            }

            

            cmd.Dispose();

            return xml;


        }
        #endregion


        #region "Instore Function"

        public ArrayList getInstoreHeadings()
        {
            var instoreHeadings = new ArrayList();
            var cmd = sqlConnection.CreateCommand();

            cmd.CommandType = CommandType.Text;

            // SELECT * is read by position, so the mapping depends on tblInstoreHeading's column
            // order: 0 id, 1 name, 2 data type, and 4 to 7 the activity type, activity detail,
            // problem and data field ids. Column 3 is not read, and a NULL column leaves that
            // field as the new object has it.
            cmd.CommandText = "Select * FROM tblInstoreHeading WHERE Passive = -1;";

            SqlCommonDataReader reader = cmd.ExecuteReader();

            while (reader.Read())
            {
                clsInstoreHeading heading = new clsInstoreHeading();
                
                if (!reader.IsDBNull(0))
                    heading.id = reader.GetInt32(0);
                
                if (!reader.IsDBNull(1))
                    heading.name = reader.GetString(1);
                
                if (!reader.IsDBNull(2))
                    heading.dataType = reader.GetInt32(2);

                if (!reader.IsDBNull(4))
                    heading.ActivityTypeId = reader.GetInt32(4);
                
                if (!reader.IsDBNull(5))
                    heading.ActivityTypeDetailId = reader.GetInt32(5);

                if (!reader.IsDBNull(6))
                    heading.ProblemId = reader.GetInt32(6);
                
                if (!reader.IsDBNull(7))
                    heading.InstoreDataFieldId = reader.GetInt32(7);

                instoreHeadings.Add(heading);
            }

            reader.Close();
            cmd.Dispose();

            return instoreHeadings;
        }

        public int getInstoreFileSizes()
        {
            int totalLength = 0;
            try
            {
                var cmd = sqlConnection.CreateCommand();

                cmd.CommandType = CommandType.Text;

                // Adds up the sizes of the active files that still exist on disk; any exception
                // ends the loop and returns the total gathered so far.
                cmd.CommandText = "Select FileName FROM tblInstoreFile WHERE Passive = -1;";

                SqlCommonDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    FileInfo fileInfo = new FileInfo(reader.GetString(0));
                    if (fileInfo.Exists)
                    {
                        totalLength += (int)fileInfo.Length;
                    }
                }

                reader.Close();
                cmd.Dispose();
            }
            catch 
            { 
            }

            return totalLength;
        }

        public string getFirstInstoreFile()
        {
            var cmd = sqlConnection.CreateCommand();

            cmd.CommandType = CommandType.Text;

            // The loop stops at the first active file that exists on disk. If none exists,
            // fileName holds the last row's name, or null when there are no rows.
            cmd.CommandText = "Select FileName FROM tblInstoreFile WHERE Passive = -1;";
            String fileName = null;

            SqlCommonDataReader reader = cmd.ExecuteReader();

            while (reader.Read())
            {
                fileName = reader.GetString(0);
                if (File.Exists(fileName))
                {
                    break;
                }
            }

            reader.Close();

            // That missing file is marked passive and null is returned. If rows A and B are both
            // missing, B is marked on this call and A on the next, while missing files listed
            // before an existing one stay active. File.Exists(null) is false, so with no rows
            // markInstoreFile receives null and turns it into an empty name.
            if (!File.Exists(fileName))
            {
                markInstoreFile(fileName);
                fileName = null;
            }

            cmd.Dispose();

            return fileName;
        }

        public void markInstoreFile(string filename)
        {
            var cmd = sqlConnection.CreateCommand();

            cmd.CommandType = CommandType.Text;

            // Passive = 1 removes the file from the Passive = -1 queries of getInstoreFileSizes
            // and getFirstInstoreFile; every row with that file name is updated.
            cmd.CommandText = "UPDATE tblInstoreFile SET Passive = 1 WHERE FileName = '" + (filename ?? "").Replace("'", "''") + "';";

            cmd.ExecuteNonQuery();

            cmd.Dispose();
        }


        public DataTable getInstoreActivityTypeTable()
        {

            // Returns every activity type sorted by name, with no Passive filter.
            SqlCommonDataAdapter dataAdapter = new SqlCommonDataAdapter("SELECT ID, Name FROM tblInstoreActivityType ORDER BY NAME", sqlConnection);
            DataSet dataSet = new DataSet();

            dataAdapter.Fill(dataSet, "tblInstoreActivityType");
            DataTable products = dataSet.Tables["tblInstoreActivityType"];

            return products;
        }


        /// <summary>
        /// detail blogģu deki cmbolarda tüm detaylar negöüterilmesi gerektir
        /// </summary>
        /// <returns></returns>
        public DataTable getInstoreActivityTypeDetailTable()
        {

            // Returns the active details of all types together with their parent type id, so a
            // caller can filter them locally.
            SqlCommonDataAdapter dataAdapter = new SqlCommonDataAdapter("SELECT ID, Name, InstoreActivityTypeId FROM tblInstoreActivityTypeDetail WHERE Passive = -1", sqlConnection);
            DataSet dataSet = new DataSet();

            dataAdapter.Fill(dataSet, "tblInstoreActivityTypeDetail");
            DataTable products = dataSet.Tables["tblInstoreActivityTypeDetail"];

            return products;
        }

        /// <summary>
        /// detail blokundaki cmboların parent olan
        /// typeid ye göre filtre edilerek getirilmesi gerekir farklı şeyler görmesinler parent un bunun ile filitrelenmesi lazım
        /// </summary>
        /// <returns></returns>
        public DataTable getInstoreActivityTypeDetailTable(int instoreActivityTypeId)
        {

            // Returns the details of one type only, with no Passive filter; a type id without
            // details gives an empty table.
            SqlCommonDataAdapter dataAdapter = new SqlCommonDataAdapter("SELECT ID, Name FROM tblInstoreActivityTypeDetail WHERE InstoreActivityTypeId = " + instoreActivityTypeId, sqlConnection);
            DataSet dataSet = new DataSet();

            dataAdapter.Fill(dataSet, "tblInstoreActivityTypeDetail");
            DataTable products = dataSet.Tables["tblInstoreActivityTypeDetail"];

            return products;
        }


        #endregion

        #region "Problem Type Table"

        public DataTable getProblemTypeTable()
        {

            // Returns every problem type's ID and Name, with no filter and no set order.
            SqlCommonDataAdapter dataAdapter = new SqlCommonDataAdapter("SELECT ID, Name FROM tblProblemType", sqlConnection);
            DataSet dataSet = new DataSet();

            dataAdapter.Fill(dataSet, "tblProblemType");
            DataTable products = dataSet.Tables["tblProblemType"];

            return products;
        }

        #endregion

    }//End Class clsDB
}//End Namespace bravaNia.DB
