/*
 * Loads a printer design template from XML, reads its page geometry, then fills the Printer's
 * shared fields (Salesman, Customer and a set of DataTables) with the rows for the one document or
 * report chosen by DocumentType. Each DocumentType branch queries the database through DB and ends
 * by working out PageCount from how many list rows fit between the header and footer lines. Most
 * branches first check that the template's OutType suits the document kind. When asked, the method
 * then builds the print lines, which happens only after these fields are set. Any exception ends
 * in a false return.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using bravaNia.DB;
using bravaNia.DTO;
using System.Drawing;
using System.Drawing.Printing;

namespace bravaNia.Utils {
    // ReSharper disable once InconsistentNaming
    internal partial class Printer {
        /// <summary>
        /// Returns true only when the template loads, its OutType suits DocumentType (for the
        /// branches that check it) and every step succeeds. A missing file, an unsuitable OutType
        /// or an unknown DocumentType shows a message and returns false, while any exception is
        /// swallowed and returns false with no message. fillDocumentLines decides whether
        /// PrintDocument_FillPrintlines runs at the end.
        /// </summary>
        public bool Prepare_ForPocketPc(bool fillDocumentLines) {
            try {
                // Forces a collection before the template and tables are loaded; the fields below
                // are reassigned, so objects from an earlier call become unreachable.
                GC.Collect();
                string designFileName = DesignFileName;
                var f = new FileInfo(designFileName);
                // Checked up front so a missing template gets its own message instead of falling
                // into the silent catch at the end.
                if (!f.Exists) {
                    MessageBox.Show(@"Yazıcı dizayn dosyası bulunamadı!", @"Hata");
                    return false;
                }
                XmlDoc = new XmlDocument();
                // XmlDocument.Load throws on malformed XML, and the outer catch turns that into
                // false.
                XmlDoc.Load(designFileName);
                if (XmlDoc == null) return false;
                // The template needs a root Template element with a PageProperties child; if it is
                // absent, SelectSingleNode gives null, the attribute reads below throw, and the
                // method returns false.
                PageProp = XmlDoc.DocumentElement.SelectSingleNode("/Template/PageProperties");
                // OutType names the kind of output the template was designed for; most branches
                // below compare it with DocumentType before loading any data.
                DesignFileOutType = PageProp.Attributes["OutType"].InnerText;
                // A missing attribute makes the indexer return null and InnerText throw, and
                // Convert.ToInt32 throws on non-numeric text; both end in a false return.
                RowCount = Convert.ToInt32(PageProp.Attributes["RowCount"].InnerText);
                ColumnCount = Convert.ToInt32(PageProp.Attributes["ColumnCount"].InnerText);
                try {
                    // The page font is fixed here rather than read from the template; if creating
                    // it throws, the error is ignored and PageFont keeps whatever it held before.
                    PageFont = new Font("Courier New", 8, FontStyle.Regular);
                }
                catch {
                    // ignored
                }
                // HeaderRowIndex and FooterRowIndex mark the template lines that enclose the
                // repeating list area on each page.
                HeaderLineIndex = Convert.ToInt32(PageProp.Attributes["HeaderRowIndex"].InnerText);
                FooterLineIndex = Convert.ToInt32(PageProp.Attributes["FooterRowIndex"].InnerText);
                // SelectNodes returns an empty list, not null, when the template has no
                // DynamicFields/Node elements.
                Nodes = XmlDoc.SelectNodes("/Template/DynamicFields/Node");
                // The list rows on one page are the lines strictly between header and footer:
                // header 5 and footer 16 give 16 - 5 - 1 = 10. Every PageCount below divides by
                // this value, so a footer directly after the header gives zero, the division
                // throws, and the method returns false.
                ListRowCountPerPage = FooterLineIndex - HeaderLineIndex - 1;

                // Invoice printing accepts a template whose OutType is either Invoice or Order.
                if (DocumentType == DocumentTypes.Invoice) {
                    if (DesignFileOutType == "Invoice" || DesignFileOutType == "Order") {
                        Salesman = DB.getActiveSalesMan();
                        // The order list object supplies the customer ID and the line collection
                        // that is counted for the page total below.
                        OrderList = DB.getOrderList(OrderListID);
                        Customer = DB.getCustomer(OrderList.customerID);
                        // dtSelectedOrder holds the single order header row; dtOrderDetail holds
                        // the order's lines joined with that header, in line ID order.
                        dtSelectedOrder = DB.getDataTable("Select * from tblOrderList where ID = " + OrderListID);
                        dtOrderDetail = DB.getDataTable("Select * from tblOrderDetails as OD inner join tblOrderList as OL on OD.OrderListID = OL.ID where OL.ID = " + OrderListID + " order by OD.ID");
                        dtVat = DB.getDataTable("Select * from tblVat order by ID");
                        // dtProduct holds each distinct product that appears on this order once,
                        // sorted by ID.
                        dtProduct = DB.getDataTable("SELECT * FROM tblProduct WHERE ID IN(SELECT DISTINCT P.ID from tblProduct AS P INNER JOIN tblOrderDetails AS OD ON OD.ProductId = P.ID WHERE OD.OrderListId = " + OrderListID + ") ORDER BY ID");
                        // Adds an empty text column that the loop below fills with the customer's
                        // own product code where one is stored.
                        dtProduct.Columns.Add("CustomerProductExtCode", Type.GetType("System.String"));

                        // Builds a comma-separated ID list for the IN clause: for product IDs 3, 8
                        // and 12 the loop gives "3,8,12," and TrimEnd drops the trailing comma.
                        string productIDs = "";
                        foreach (DataRow r in dtProduct.Rows) {
                            productIDs += (r["ID"]).ToString() + ",";
                        }
                        productIDs = productIDs.TrimEnd(',');
                        // Looks up the customer's product info by the customer's MainID,
                        // restricted to this order's products and sorted by ID descending.
                        var dtProductCustomer = DB.getDataTable("SELECT * FROM tblCustomerProductInfo WHERE CustomerID = " + Customer.MainID + " AND ProductID IN(" + productIDs + ") ORDER BY ID DESC");
                        foreach (DataRow r in dtProduct.Rows) {
                            // Only the first matching row is checked. If its code passes
                            // DB.NotNull it is copied; otherwise the product keeps DBNull in the
                            // new column, even when another matching row has a code.
                            DataRow[] row = dtProductCustomer.Select("ProductID = " + r["ID"]);
                            if (row.Length > 0 && DB.NotNull(row[0]["CustomerProductExtCode"])) {
                                r["CustomerProductExtCode"] = row[0]["CustomerProductExtCode"];
                            }
                        }

                        // dtProductSet is not limited to this order: it holds every set-content
                        // row whose Passive is not 1, joined with the content product's code, name
                        // and content amount.
                        dtProductSet = DB.getDataTable("SELECT PS.MainProductID, PS.ContentProductID, P.ExtCode, P.Name, P.ContentAmount, PS.UnitIndex, PS.Quantity, PS.IsPromotion FROM tblProductSet AS PS INNER JOIN tblProduct AS P ON PS.ContentProductId = P.Id WHERE PS.Passive <> 1 ORDER BY PS.ID");
                        // dtProductBarcode holds barcodes only for the product and unit-index
                        // pairs chosen on this order's lines, with PASSIVE equal to -1, sorted by
                        // product, unit index and ID.
                        dtProductBarcode = DB.getDataTable("SELECT * FROM tblProductUnitIndexBarcode WHERE ID IN (SELECT DISTINCT B.ID FROM tblProductUnitIndexBarcode AS B INNER JOIN tblOrderDetails AS OD ON OD.ProductId = B.ProductId AND OD.SelectedUnit = B.Unitindex where B.PASSIVE = -1 AND OD.OrderListId = " + OrderListID + ") ORDER BY ProductId, Unitindex, ID ");
                        dtUnit = DB.getDataTable("SELECT * FROM tblUnit ORDER BY ID");
                        // Only order lines whose OrderDetailType is 1, 20 or 21 count toward
                        // PageCount; other entries in OrderList.order are skipped.
                        int itemCount = 0;
                        for (int i = 0; i < OrderList.order.Count; i++) {
                            if (((clsOrderDetail)OrderList.order[i]).OrderDetailType == 1 || ((clsOrderDetail)OrderList.order[i]).OrderDetailType == 20 || ((clsOrderDetail)OrderList.order[i]).OrderDetailType == 21) {
                                itemCount++;
                            }
                        }
                        // This is ceiling division: 23 counted lines at 10 rows per page give (23
                        // - 1) / 10 + 1 = 3 pages. With no counted lines, (0 - 1) / 10 is 0
                        // because C# integer division truncates toward zero, so an empty order
                        // still gets one page.
                        PageCount = (itemCount - 1) / ListRowCountPerPage + 1;
                    }
                    else {
                        // Reached when the template was made for another kind of output; nothing
                        // further is loaded and the method stops with false.
                        MessageBox.Show(@"Yazıcı dizayn tipi uygun değil!");
                        return false;
                    }
                }
                else if (DocumentType == DocumentTypes.Dispatch || DocumentType == DocumentTypes.FreeDispatch) {
                    if (DesignFileOutType == "StockDocument") {
                        Salesman = DB.getActiveSalesMan();
                        // Mirrors the invoice branch on dispatch tables: the header row, the
                        // detail lines joined with their header, VAT rates, the products on the
                        // dispatch with the customer's own codes, product sets, barcodes and
                        // units.
                        DispatchList = DB.getDispatchList(DispatchListID);
                        Customer = DB.getCustomer(DispatchList.customerID);
                        dtSelectedDispatch = DB.getDataTable("SELECT * FROM tblDispatchList WHERE ID = " + DispatchListID);
                        dtDispatchDetail = DB.getDataTable("SELECT * FROM tblDispatchDetail AS DD INNER JOIN tblDispatchList AS DL ON DD.DispatchListID = DL.ID WHERE DL.ID = " + DispatchListID + " ORDER BY DD.ID");
                        dtVat = DB.getDataTable("SELECT * FROM tblVat ORDER BY ID");
                        dtProduct = DB.getDataTable("SELECT * FROM tblProduct WHERE ID IN(SELECT DISTINCT P.ID from tblProduct AS P INNER JOIN tblDispatchDetail AS DD ON DD.ProductId = P.ID WHERE DD.DispatchListId = " + DispatchListID + ") ORDER BY ID");
                        dtProduct.Columns.Add("CustomerProductExtCode", Type.GetType("System.String"));

                        string productIDs = "";
                        foreach (DataRow r in dtProduct.Rows) {
                            productIDs += (r["ID"]).ToString() + ",";
                        }
                        productIDs = productIDs.TrimEnd(',');
                        var dtProductCustomer = DB.getDataTable("SELECT * FROM tblCustomerProductInfo WHERE CustomerID = " + Customer.MainID + " AND ProductID IN(" + productIDs + ") ORDER BY ID DESC");
                        foreach (DataRow r in dtProduct.Rows) {
                            DataRow[] row = dtProductCustomer.Select("ProductID = " + r["ID"]);
                            if (row.Length > 0 && DB.NotNull(row[0]["CustomerProductExtCode"])) {
                                r["CustomerProductExtCode"] = row[0]["CustomerProductExtCode"];
                            }
                        }

                        dtProductSet = DB.getDataTable("SELECT PS.MainProductID, PS.ContentProductID, P.ExtCode, P.Name, P.ContentAmount, PS.UnitIndex, PS.Quantity, PS.IsPromotion FROM tblProductSet AS PS INNER JOIN tblProduct AS P ON PS.ContentProductId = P.Id WHERE PS.Passive <> 1 ORDER BY PS.ID");
                        dtProductBarcode = DB.getDataTable("SELECT * FROM tblProductUnitIndexBarcode WHERE ID IN (SELECT DISTINCT B.ID FROM tblProductUnitIndexBarcode AS B INNER JOIN tblDispatchDetail AS DD ON DD.ProductId = B.ProductId AND DD.SelectedUnit = B.Unitindex where B.PASSIVE = -1 AND DD.DispatchListId = " + DispatchListID + ") ORDER BY ProductId, Unitindex, ID ");
                        dtUnit = DB.getDataTable("SELECT * FROM tblUnit ORDER BY ID");
                        // Unlike the invoice branch, every entry in DispatchList.dispatch counts,
                        // with no filter by line type; zero entries still give one page.
                        PageCount = (DispatchList.dispatch.Count - 1) / ListRowCountPerPage + 1;
                    }
                    else {
                        MessageBox.Show(@"Yazıcı dizayn tipi uygun değil!");
                        return false;
                    }
                }
                else if (DocumentType == DocumentTypes.StockReport) {
                    if (DesignFileOutType == "StockReport") {
                        Salesman = DB.getActiveSalesMan();
                        // Only products with a non-zero VanStock and ProductTypeID 1 are listed,
                        // ordered by ExtCode; dtProduct below holds every product of that type
                        // whether stocked or not.
                        dtVanStock = DB.getDataTable("Select * From tblProduct Where VanStock <> 0 AND ProductTypeID =1 Order By ExtCode");
                        dtProduct = DB.getDataTable("Select * from tblProduct Where ProductTypeID = 1 Order By ExtCode");
                        dtUnit = DB.getDataTable("Select * from tblUnit Order By ID");
                        // Pages are counted from the van stock rows alone; an empty van stock
                        // still gives one page.
                        PageCount = (dtVanStock.Rows.Count - 1) / ListRowCountPerPage + 1;
                    }
                    else {
                        MessageBox.Show(@"Yazıcı dizayn tipi uygun değil!");
                        return false;
                    }
                }
                else if (DocumentType == DocumentTypes.Payment) {
                    if (DesignFileOutType == "Payment") {
                        Salesman = DB.getActiveSalesMan();
                        // The customer comes from the first row of the visit lookup; if no
                        // tblVisit row has PaymentVisitID, Rows[0] throws and the method returns
                        // false.
                        Customer = DB.getCustomer(int.Parse(DB.getDataTable("Select CustomerID from tblVisit Where ID = " + PaymentVisitID).Rows[0][0].ToString()));
                        // Only this visit's payment details with Cancel equal to -1 are loaded,
                        // sorted by document number, then payment type, then ID.
                        dtSelectedPayment = DB.getDataTable("Select * From tblPaymentDetail Where VisitId = " + PaymentVisitID + " And Cancel = -1 Order By DocumentBeginNo, PaymentTypeID, ID");
                        dtPaymentTypes = DB.getDataTable("Select * From tblPaymentTypes Order By ID");
                        PageCount = (dtSelectedPayment.Rows.Count - 1) / ListRowCountPerPage + 1;
                    }
                    else {
                        MessageBox.Show(@"Yazıcı dizayn tipi uygun değil!");
                        return false;
                    }
                }
                else if (DocumentType == DocumentTypes.VisitReport) {
                    // The visit report has no OutType check, so any template that loads is used.
                    Salesman = DB.getActiveSalesMan();
                    // Base query: every visit with isSent not 0 that both starts and finishes
                    // inside the report window, with its customer and any order joined through
                    // OrderListID or BOrderListID that passes the state, type and flag tests.
                    // Visits without such an order still appear with null order columns, and a
                    // visit whose two order IDs both match gives two rows.
                    var sqlQuery = @"SELECT 
                    V.ID, V.CustomerID, C.ExtCode AS CustomerExtCode, C.Name AS CustomerName, C.Balance AS CustomerBalance, V.OrderListID,
                    V.StartTime, V.FinishTime, V.Reason, 
                    OL.OrderState, OL.OrderTypeId, OL.DocumentBeginNo, OL.RCostBeforeDiscounts, OL.RCostAfterOverallDiscounts, 
                    OL.RVatBeforeDiscounts, OL.RVatAfterOverallDiscounts, OL.GrandTotal 
                    FROM tblVisit AS V 
                    INNER JOIN tblCustomer AS C ON C.ID = V.CustomerID 
                    LEFT JOIN tblOrderList AS OL ON ((OL.ID = V.OrderListID OR OL.ID = V.BOrderListID) AND (OL.OrderState = 1 OR (OL.OrderState IN (-1, 2) AND (OL.OrderTypeId IN ( 2, 3, 7, 8, 32) OR OL.OrderTypeId IS NULL))) AND OL.ReturnSentWait <> 1 AND OL.Cancel = -1 AND OL.PASSIVE = -1) 
                    WHERE V.isSent <> 0 AND V.StartTime >= '" + ReportStartTime.ToString("yyyy-MM-dd HH:mm:ss") + "' AND V.FinishTime <='" + ReportFinishTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    // VisitReportHasProcess keeps visits that have either a valid order or a
                    // payment detail with CANCEL and PASSIVE equal to -1; when it is set, the two
                    // separate flags below are ignored.
                    if (VisitReportHasProcess) {
                        sqlQuery += " AND (((V.OrderlistID > 0 OR V.BOrderlistID >0) AND V.isSent <> 0 AND OL.ReturnSentWait <> 1 AND OL.CANCEL = -1 AND OL.PASSIVE = -1) OR (V.ID IN (SELECT VisitID FROM tblPaymentDetail WHERE CANCEL = -1 AND PASSIVE = -1)))";
                    }
                    else {
                        // Without the process flag, each set flag adds its own AND condition, so
                        // HasOrder and HasPayment together keep only visits that have both an
                        // order and a payment.
                        if (VisitReportHasOrder) {
                            sqlQuery += " AND (V.OrderlistID > 0 OR V.BOrderlistID >0) AND V.isSent <> 0 AND OL.ReturnSentWait <> 1 AND OL.CANCEL = -1 AND OL.PASSIVE = -1 ";
                        }
                        if (VisitReportHasPayment) {
                            sqlQuery += @" AND V.ID IN (SELECT VisitID FROM tblPaymentDetail WHERE CANCEL = -1 AND PASSIVE = -1)";
                        }
                    }
                    // ReportAllOrOrderOrInvoice narrows by order state: 1 keeps OrderState 1, and
                    // 2 keeps -1 or 2; both also keep rows with no joined order. Any other value
                    // adds no filter.
                    if (ReportAllOrOrderOrInvoice == 1) {
                        sqlQuery += " AND (OL.OrderState IS NULL OR OL.OrderState = 1) ";
                    }
                    else if (ReportAllOrOrderOrInvoice == 2) {
                        sqlQuery += " AND (OL.OrderState IS NULL OR OL.OrderState = -1 OR OL.OrderState = 2) ";
                    }
                    sqlQuery += " ORDER BY V.ID";
                    dtVisit = DB.getDataTable(sqlQuery);

                    // This query loads the payment details of visits started in the same window,
                    // with BETWEEN making both ends inclusive. It ignores VisitReportHasProcess,
                    // VisitReportHasPayment and ReportAllOrOrderOrInvoice.
                    var sqlQuery2 = @"SELECT PD.ID, PD.DocumentBeginNo, PD.Amount, PD.VisitID, PD.PaymentTypeID
                                FROM tblPaymentDetail AS PD 
                                INNER JOIN tblVisit AS V ON V.ID = PD.VisitID
                                LEFT JOIN tblOrderList AS OL ON (OL.ID = V.OrderListID OR OL.ID = V.BOrderListID) AND OL.ReturnSentWait <> 1 AND OL.Cancel = -1 AND OL.PASSIVE = -1
                                WHERE PD.Cancel = -1 AND PD.PASSIVE = -1 
                                AND V.StartTime BETWEEN '" + ReportStartTime.ToString("yyyy-MM-dd HH:mm:ss") + "' AND '" + ReportFinishTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    // Only VisitReportHasOrder applies to the payments, restricting them to visits
                    // with a valid order.
                    if (VisitReportHasOrder) {
                        sqlQuery2 += " AND (V.OrderlistID > 0 OR V.BOrderlistID >0) AND V.isSent <> 0 AND OL.ReturnSentWait <> 1 AND OL.CANCEL = -1 AND OL.PASSIVE = -1 ";
                    }
                    sqlQuery2 += " ORDER BY V.ID, PD.ID";
                    dtPayment = DB.getDataTable(sqlQuery2);
                    // Pages are counted from visit rows only; the rows in dtPayment do not add to
                    // PageCount.
                    PageCount = (dtVisit.Rows.Count - 1) / ListRowCountPerPage + 1;
                }
                else if (DocumentType == DocumentTypes.InvoiceOrderProductReport) {
                    // 1 - Satis
                    // 2 - Iade
                    string documentTypeIdIn1 = "";
                    string documentTypeIdIn2 = "";
                    // Splits the pairs by their first element: pairs starting with 1 feed list 1,
                    // every other pair feeds list 2, and the second element is appended. For
                    // {1,5}, {2,7}, {1,6} the lists become "5,6" and "7".
                    foreach (int[] documentTypeId in InvoiceOrderDocumentTypeIdList) {
                        if (documentTypeId[0] == 1) { // Satis
                            if (String.IsNullOrEmpty(documentTypeIdIn1)) {
                                documentTypeIdIn1 += documentTypeId[1];
                            }
                            else {
                                documentTypeIdIn1 += "," + documentTypeId[1];
                            }
                        }
                        else if (String.IsNullOrEmpty(documentTypeIdIn2)) {
                            documentTypeIdIn2 += documentTypeId[1];
                        }
                        else {
                            documentTypeIdIn2 += "," + documentTypeId[1];
                        }
                    }

                    Salesman = DB.getActiveSalesMan();
                    // Returns one row per order and product, joining visit, customer, order header
                    // and payment term, with quantities and amounts summed over that product's
                    // order lines of type 1, 20 or 21.
                    string sqlQuery = "SELECT V.Id AS VisitId, C.ExtCode AS CustomerExtCode, C.Name AS CustomerName, C.LongName AS CustomerLongName, ";
                    sqlQuery += "OL.Id AS OrderListId, OL.OrderState, OL.OrderTypeId, OL.OrderDate, OL.ShipDate, OL.DocumentBeginNo, OL.RCostBeforeDiscounts AS OrderGrossAmount, OL.RVatBeforeDiscounts AS OrderVatAmountBeforeDiscounts, OL.RCostAfterOverAllDiscounts AS OrderNetAmount, OL.RVatAfterOveritemDiscounts AS OrderVatAmountAfterOveritemDiscounts, OL.RVatAfterOverallDiscounts AS OrderVatAmountAfterOverallDiscounts, OL.GrandTotal AS OrderTotalCost, ";
                    sqlQuery += "PT.Name AS OrderPaytermName, ";
                    sqlQuery += "P.ExtCode AS ProductExtCode, P.Name AS ProductName, P.LongName AS ProductLongName, ";
                    // Type 1 lines add SelectedUnitX * RQuantity / 100 and other lines add
                    // SelectedUnitX * (Amount / 100) / 100; for SelectedUnitX 12 and RQuantity
                    // 250, a type 1 line adds 12 * 250 / 100 = 30.
                    sqlQuery += "SUM(CASE WHEN OD.ORderDetailType = 1 THEN (OD.SelectedUnitX * OD.RQuantity / 100) ELSE (OD.SelectedUnitX * (OD.Amount/100) / 100) END) AS ProductQuantity, ";
                    sqlQuery += "AVG(OD.RPrice / OD.SelectedUnitX) AS ProductBasePrice, SUM(OD.RCostBeforeDiscount) AS ProductGrossAmount, SUM(OD.RCostAfterOverAll) AS ProductNetAmount, SUM(OD.RVatAfterOverAll) AS ProductVatAmountAfterOverAll, SUM(OD.VatAmount) AS ProductVatAmount ";
                    sqlQuery += "FROM tblVisit AS V INNER JOIN tblCustomer AS C ON C.Id = V.CustomerId ";
                    // Orders are filtered by OrderDate inside the report window, inclusive at both
                    // ends, and are joined only through V.OrderListId, not BOrderListID.
                    sqlQuery += "INNER JOIN tblOrderList AS OL ON OL.ReturnSentWait <> 1 AND OL.Cancel = -1 AND OL.Passive = -1 AND OL.Id = V.OrderListId AND OL.OrderDate >= '" + ReportStartTime.ToString("yyyy-MM-dd HH:mm:ss") + "' AND OL.OrderDate <='" + ReportFinishTime.ToString("yyyy-MM-dd HH:mm:ss") + "' ";
                    // If list 1 has any IDs, only those order types with OrderState 1 are reported
                    // and list 2 is ignored; list 2, with OrderState -1 or 2, is used only when
                    // list 1 is empty.
                    if (!String.IsNullOrEmpty(documentTypeIdIn1)) {
                        sqlQuery += "AND OL.OrderState = 1 AND OL.OrderTypeId IN (" + documentTypeIdIn1 + ") ";
                    }
                    else {
                        sqlQuery += "AND OL.OrderState IN (-1, 2) AND OL.OrderTypeId IN (" + documentTypeIdIn2 + ") ";
                    }
                    sqlQuery += "INNER JOIN tblPayterms AS PT ON PT.ID = OL.PaytermId ";
                    sqlQuery += "INNER JOIN tblOrderDetails AS OD ON OD.OrderListId = OL.Id AND OD.OrderDetailType IN (1,20,21) ";
                    sqlQuery += "INNER JOIN tblProduct AS P ON P.Id = OD.ProductId ";
                    sqlQuery += "GROUP BY ";
                    sqlQuery += "V.Id, ";
                    sqlQuery += "C.ExtCode, C.Name, C.LongName, ";
                    sqlQuery += "OL.Id, OL.OrderState, OL.OrderTypeId, OL.OrderDate, OL.ShipDate, OL.DocumentBeginNo, OL.RCostBeforeDiscounts, OL.RVatBeforeDiscounts, OL.RCostAfterOveritemDiscounts, OL.RCostAfterOverallDiscounts, OL.RVatAfterOveritemDiscounts, OL.RVatAfterOverallDiscounts, OL.GrandTotal, ";
                    sqlQuery += "PT.Name, ";
                    sqlQuery += "P.ExtCode, P.Name, P.LongName ";
                    // Sorting by date, then order, keeps all rows of one order together, and the
                    // item count below relies on that grouping.
                    sqlQuery += "ORDER BY OrderDate, OrderListId, ProductExtCode, ProductName";
                    dtInvoiceOrderProductReport = DB.getDataTable(sqlQuery);

                    // Collects the VisitId of every report row into an IN list; a visit repeats
                    // once per product row, which IN accepts. With no rows, the list is "0" so the
                    // IN clause still has a value.
                    string visitIdIn = String.Empty;
                    if (dtInvoiceOrderProductReport.Rows.Count > 0) {
                        foreach (DataRow dr in dtInvoiceOrderProductReport.Rows) {
                            if (String.IsNullOrEmpty(visitIdIn)) {
                                visitIdIn += dr["VisitId"];
                            }
                            else {
                                visitIdIn += "," + dr["VisitId"];
                            }
                        }
                    }
                    else {
                        visitIdIn = "0";
                    }
                    // dtPayment holds each distinct pair of visit and payment document number,
                    // with Passive and Cancel both -1, for the visits in the report.
                    dtPayment = DB.getDataTable("SELECT DISTINCT VisitId, DocumentBeginNo FROM tblPaymentDetail WHERE Passive = -1 AND Cancel = -1 AND VisitId IN (" + visitIdIn + ")");

                    // Counts one row per product plus one total row after the last product of each
                    // order, found when the next row has another OrderListId or this is the last
                    // row. Rows with OrderListId 5, 5, 7 give 3 product rows and 2 totals, so
                    // itemCount is 5.
                    int itemCount = 0;
                    for (int i = 0; i < dtInvoiceOrderProductReport.Rows.Count; i++) {
                        // urun
                        itemCount++;
                        // genel toplam
                        if ((i + 1 < dtInvoiceOrderProductReport.Rows.Count && (int)dtInvoiceOrderProductReport.Rows[i]["OrderListId"] != (int)dtInvoiceOrderProductReport.Rows[i + 1]["OrderListId"]) || (i + 1 == dtInvoiceOrderProductReport.Rows.Count)) {
                            itemCount++;
                        }
                    }
                    // An empty result gives itemCount 0 and still one page.
                    PageCount = (itemCount - 1) / ListRowCountPerPage + 1;
                }
                else if (DocumentType == DocumentTypes.InvoiceOrderProductTotalReport) {
                    // This report has no OutType check either.
                    Salesman = DB.getActiveSalesMan();
                    // Aggregates every qualifying order line in the window by product alone, so
                    // each product appears once however many orders it appeared on.
                    string sqlQuery = "SELECT P.Id AS ProductId, P.ExtCode AS ProductExtCode, P.Name AS ProductName, P.LongName AS ProductLongName, SUM(CASE WHEN OD.ORderDetailType = 1 THEN (OD.SelectedUnitX * OD.RQuantity / 100) ELSE (OD.SelectedUnitX * (OD.Amount/100) / 100) END) AS ProductQuantity, AVG(OD.RPrice / OD.SelectedUnitX) AS ProductBasePrice, SUM(OD.RCostBeforeDiscount) AS ProductGrossAmount, SUM(OD.RCostAfterOverAll) AS ProductNetAmount, SUM(OD.RVatAfterOverAll) AS ProductVatAmountAfterOverAll, SUM(OD.VatAmount) AS ProductVatAmount ";
                    sqlQuery += "FROM tblVisit AS V INNER JOIN tblCustomer AS C ON C.Id = V.CustomerId ";
                    sqlQuery += "INNER JOIN tblOrderList AS OL ON OL.ReturnSentWait <> 1 AND OL.Cancel = -1 AND OL.Passive = -1 AND OL.Id = V.OrderListId AND OL.OrderDate >= '" + ReportStartTime.ToString("yyyy-MM-dd HH:mm:ss") + "' AND OL.OrderDate <='" + ReportFinishTime.ToString("yyyy-MM-dd HH:mm:ss") + "' ";
                    sqlQuery += "INNER JOIN tblOrderDetails AS OD ON OD.OrderListId = OL.Id AND OD.OrderDetailType IN (1,20,21) ";
                    sqlQuery += "INNER JOIN tblProduct AS P ON P.Id = OD.ProductId ";
                    sqlQuery += "GROUP BY P.Id, P.ExtCode, P.Name, P.LongName ";
                    sqlQuery += "ORDER BY ProductExtCode, ProductName";
                    dtInvoiceOrderProductTotalReport = DB.getDataTable(sqlQuery);
                    // PageCount comes from product rows and is set before the payment query, whose
                    // rows do not change it.
                    PageCount = (dtInvoiceOrderProductTotalReport.Rows.Count - 1) / ListRowCountPerPage + 1;

                    // Per visit, spreads payment amounts into ten columns by PaymentTypeID 1 to
                    // 10, each divided by 100.0; a payment of another type fills none of them but
                    // still reduces UnPaidOrderAmount. For an order with net 100, VAT 18 and one
                    // payment row of Amount 5000, UnPaidOrderAmount is 118 - 50 = 68.
                    sqlQuery = "SELECT V.Id AS VisitId, SUM((PD.AMOUNT / 100.0) * (CASE WHEN(PD.PaymentTypeID = 1) THEN 1 ELSE 0 END)) AS PaymentAmountType1, SUM((PD.AMOUNT / 100.0) * (CASE WHEN(PD.PaymentTypeID = 2) THEN 1 ELSE 0 END)) AS PaymentAmountType2, SUM((PD.AMOUNT / 100.0) * (CASE WHEN(PD.PaymentTypeID = 3) THEN 1 ELSE 0 END)) AS PaymentAmountType3, SUM((PD.AMOUNT / 100.0) * (CASE WHEN(PD.PaymentTypeID = 4) THEN 1 ELSE 0 END)) AS PaymentAmountType4, SUM((PD.AMOUNT / 100.0) * (CASE WHEN(PD.PaymentTypeID = 5) THEN 1 ELSE 0 END)) AS PaymentAmountType5, SUM((PD.AMOUNT / 100.0) * (CASE WHEN(PD.PaymentTypeID = 6) THEN 1 ELSE 0 END)) AS PaymentAmountType6, SUM((PD.AMOUNT / 100.0) * (CASE WHEN(PD.PaymentTypeID = 7) THEN 1 ELSE 0 END)) AS PaymentAmountType7, SUM((PD.AMOUNT / 100.0) * (CASE WHEN(PD.PaymentTypeID = 8) THEN 1 ELSE 0 END)) AS PaymentAmountType8, SUM((PD.AMOUNT / 100.0) * (CASE WHEN(PD.PaymentTypeID = 9) THEN 1 ELSE 0 END)) AS PaymentAmountType9, SUM((PD.AMOUNT / 100.0) * (CASE WHEN(PD.PaymentTypeID = 10) THEN 1 ELSE 0 END)) AS PaymentAmountType10, (OL.RCostAfterOverallDiscounts + OL.RVatAfterOverallDiscounts) - COALESCE(SUM(PD.AMOUNT / 100.0), 0) AS UnPaidOrderAmount ";
                    sqlQuery += "FROM tblVisit AS V INNER JOIN tblCustomer AS C ON C.Id = V.CustomerId ";
                    sqlQuery += "INNER JOIN tblOrderList AS OL ON OL.ReturnSentWait <> 1 AND OL.Cancel = -1 AND OL.Passive = -1 AND OL.Id = V.OrderListId AND OL.OrderDate >= '" + ReportStartTime.ToString("yyyy-MM-dd HH:mm:ss") + "' AND OL.OrderDate <='" + ReportFinishTime.ToString("yyyy-MM-dd HH:mm:ss") + "' ";
                    // The LEFT JOIN keeps visits with no matching payment; their SUM is null, and
                    // COALESCE makes the unpaid amount subtract 0.
                    sqlQuery += "LEFT JOIN tblPaymentDetail AS PD ON PD.Passive = -1 AND PD.Cancel = -1 AND PD.VisitId = V.Id ";
                    // Grouping by the two order amounts as well lets them appear unaggregated in
                    // the UnPaidOrderAmount expression.
                    sqlQuery += "GROUP BY V.ID, OL.RCostAfterOverallDiscounts, OL.RVatAfterOverallDiscounts";
                    dtInvoiceOrderProductTotalReportPayment = DB.getDataTable(sqlQuery);
                }
                else if (DocumentType == DocumentTypes.InvoiceOrderReport) {
                    // There is no OutType check. The query is the visit report's base query, with
                    // the order conditions moved into the join and the window applied to
                    // OL.OrderDate.
                    Salesman = DB.getActiveSalesMan();
                    var sqlQuery = @"SELECT V.ID, V.CustomerID, C.ExtCode AS CustomerExtCode, C.Name AS CustomerName, C.Balance AS CustomerBalance, V.OrderListID, V.StartTime, V.FinishTime, V.Reason, OL.OrderState, OL.OrderTypeId, OL.DocumentBeginNo, OL.RCostBeforeDiscounts, OL.RCostAfterOverallDiscounts, OL.RVatBeforeDiscounts, OL.RVatAfterOverallDiscounts, OL.GrandTotal ";
                    sqlQuery += "FROM tblVisit AS V INNER JOIN tblCustomer AS C ON C.ID = V.CustomerID LEFT JOIN tblOrderList AS OL ON ((OL.ID = V.OrderListID OR OL.ID = V.BOrderListID) AND (OL.OrderState = 1 OR (OL.OrderState IN (-1, 2) AND (OL.OrderTypeId IN ( 2, 3, 7, 8, 32) OR OL.OrderTypeId IS NULL))) AND OL.ReturnSentWait <> 1 AND OL.Cancel = -1 AND OL.PASSIVE = -1) ";
                    // The date test sits in WHERE and compares OL.OrderDate, so visits whose LEFT
                    // JOIN found no order have a null date. The comparison is not true for them,
                    // and those visits drop out.
                    sqlQuery += "AND (V.OrderlistID > 0 OR V.BOrderlistID >0) AND V.isSent <> 0 AND OL.ReturnSentWait <> 1 AND OL.CANCEL = -1 AND OL.PASSIVE = -1 WHERE V.isSent <> 0 AND OL.OrderDate >= '" + ReportStartTime.ToString("yyyy-MM-dd HH:mm:ss") + "' AND OL.OrderDate <='" + ReportFinishTime.ToString("yyyy-MM-dd HH:mm:ss") + "' ";
                    // Uses the same state filter as the visit report: 1 keeps OrderState 1, 2
                    // keeps -1 or 2, and other values add none.
                    if (ReportAllOrOrderOrInvoice == 1) {
                        sqlQuery += " AND (OL.OrderState IS NULL OR OL.OrderState = 1) ";
                    }
                    else if (ReportAllOrOrderOrInvoice == 2) {
                        sqlQuery += " AND (OL.OrderState IS NULL OR OL.OrderState = -1 OR OL.OrderState = 2) ";
                    }
                    sqlQuery += " ORDER BY V.ID";
                    dtVisit = DB.getDataTable(sqlQuery);
                    PageCount = (dtVisit.Rows.Count - 1) / ListRowCountPerPage + 1;
                }
                else if (DocumentType == DocumentTypes.PaymentReport) {
                    if (DesignFileOutType == "PaymentReport") {
                        Salesman = DB.getActiveSalesMan();
                        // Gives one row per payment detail with PASSIVE and CANCEL equal to -1,
                        // with its visit, its customer, its payment type name and abbreviation,
                        // and the document number of the order joined through the visit's
                        // OrderListId when that order passes the flag tests.
                        var sqlQuery = @"SELECT V.ID, V.CustomerID, C.ExtCode AS CustomerExtCode, C.Name AS CustomerName, V.StartTime, V.FinishTime, V.Reason, OL.DocumentBeginNo AS InvoiceDocumentBeginNo, PD.ID, PD.DocumentBeginNo, PD.Amount,  PD.PaymentTypeID,PD.PaymentDate, PT.NAME AS TYPE_NAME ,PT.Abbr AS TYPE_SHORTNAME
                        FROM tblVisit AS V 
                        INNER JOIN tblCustomer as C ON V.CustomerId=C.ID
                        INNER JOIN tblPaymentDetail AS PD ON PD.VisitId=V.ID AND PD.PASSIVE = -1 AND PD.CANCEL = -1
                        INNER JOIN tblPaymentTypes AS PT ON PD.PaymentTypeId = PT.ID
                        LEFT JOIN tblOrderList AS OL ON OL.ReturnSentWait <> 1 AND OL.Cancel = -1 AND OL.Passive = -1 AND OL.Id = V.OrderListId
                        WHERE V.StartTime BETWEEN '" + ReportStartTime.ToString("yyyy-MM-dd HH:mm:ss") + "' AND '" + ReportFinishTime.ToString("yyyy-MM-dd HH:mm:ss") + "'" +
                                                 "ORDER BY V.ID ASC,PD.ID ASC";
                        // Pages are counted per payment row; the visit start window is inclusive
                        // at both ends.
                        dtPayment = DB.getDataTable(sqlQuery);
                        PageCount = (dtPayment.Rows.Count - 1) / ListRowCountPerPage + 1;
                    }
                    else {
                        MessageBox.Show(@"Yazıcı dizayn tipi uygun değil!");
                        return false;
                    }
                }
                else if (DocumentType == DocumentTypes.CustomerStatement) {
                    // Builds a statement of the selected customer's payment transactions between
                    // CustomerStatementStartTime and CustomerStatementFinishTime, with PASSIVE -1,
                    // in transaction ID order.
                    if (DesignFileOutType == "CustomerStatement") {
                        // These two values are declared outside the row loop and never reset, so a
                        // row that matches no branch below carries the values set by an earlier
                        // row.
                        var debtBalance = 0.0;
                        var creditBalance = 0.0;
                        Customer = DB.getCustomer(SelectedCustomerId);
                        // IndexNo, DebtAmount and CreditAmount come back as constant placeholders
                        // to be filled in C#, and Amount and Factor are rounded to four decimal
                        // places.
                        var tempCustomerStatement = DB.getDataTable("SELECT 0 AS IndexNo, ROUND(PT.Amount, 4) AS Amount, ROUND(PT.Factor, 4) AS Factor, Convert(NVARCHAR, TYPE) AS TYPE, DocumentType, 0 AS DebtAmount, 0 AS CreditAmount, PT.TimeStamp, PT.Ref2 AS DocumentNo FROM tblPaymentTransaction AS PT WHERE PT.CustomerId = " + SelectedCustomerId + " AND TimeStamp >= '" +
                                                                    CustomerStatementStartTime.ToString("yyyy-MM-dd HH:mm:ss") + "' AND TimeStamp <= '" + CustomerStatementFinishTime.ToString("yyyy-MM-dd HH:mm:ss") + "' AND PASSIVE = -1 ORDER BY PT.Id");

                        // Insert paymentTransaction rows to temp table.
                        dtCustomerStatement = tempCustomerStatement.Clone();
                        // Clone copies the columns but no rows, which is what allows DataType to
                        // be changed here; ADO.NET rejects a DataType change once a column holds
                        // data.
                        dtCustomerStatement.Columns["IndexNo"].DataType = Type.GetType("System.Int32");
                        dtCustomerStatement.Columns["Amount"].DataType = Type.GetType("System.Double");
                        dtCustomerStatement.Columns["Factor"].DataType = Type.GetType("System.Int32");
                        // The query aliases this column TYPE; looking it up as "Type" still finds
                        // it because DataColumnCollection falls back to a case-insensitive name
                        // match.
                        dtCustomerStatement.Columns["Type"].DataType = Type.GetType("System.String");
                        dtCustomerStatement.Columns["DocumentType"].DataType = Type.GetType("System.Int32");
                        dtCustomerStatement.Columns["DebtAmount"].DataType = Type.GetType("System.Double");
                        dtCustomerStatement.Columns["CreditAmount"].DataType = Type.GetType("System.Double");
                        dtCustomerStatement.Columns["TimeStamp"].DataType = Type.GetType("System.DateTime");
                        dtCustomerStatement.Columns["DocumentNo"].DataType = Type.GetType("System.String");
                        // iCounter numbers the rows from 0 in insertion order and is stored in
                        // IndexNo.
                        int iCounter = 0;

                        // For each transaction, picks a label for dc from DocumentType and Factor
                        // and copies Amount into debtBalance or creditBalance. Factor is compared
                        // as text, so only values whose text is exactly "1" or "-1" match, and any
                        // other combination leaves dc as "-".
                        for (int i = 0; i < tempCustomerStatement.Rows.Count; i++) {
                            string dc = "-";
                            // When DocumentType is DBNull, the Type column decides: for Type 1 and
                            // Type 2 alike, Factor 1 fills debtBalance and Factor -1 fills
                            // creditBalance.
                            if ((tempCustomerStatement.Rows[i]["DocumentType"]) == DBNull.Value) {
                                if (tempCustomerStatement.Rows[i]["Type"].ToString() == "1") { //fatura
                                    if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "1") {
                                        dc = "Fatura";
                                        debtBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                    }
                                    else if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "-1") {
                                        dc = "İpt.Fat";
                                        creditBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                    }
                                }
                                else if (tempCustomerStatement.Rows[i]["Type"].ToString() == "2") { //tahsilat
                                    if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "1") {
                                        dc = "İpt.Tah";
                                        debtBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                    }
                                    else if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "-1") {
                                        dc = "Tahsilat";
                                        creditBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                    }
                                }
                            }
                            else if (tempCustomerStatement.Rows[i]["DocumentType"].ToString() == "1") { //malalım faturası
                                if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "-1") {
                                    dc = "Mal.Al.Ftr";
                                    debtBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                                else if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "1") {
                                    dc = "Mal.Al.İp.Ftr";
                                    creditBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                            }
                            else if (tempCustomerStatement.Rows[i]["DocumentType"].ToString() == "6") { //malverme irsaliyesi faturalı
                                if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "1") {
                                    dc = "Mal.Al.İ.Ftr";
                                    debtBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                                else if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "-1") {
                                    dc = "Mal.Al.İ.İp.Ftr";
                                    creditBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                            }
                            else if (tempCustomerStatement.Rows[i]["DocumentType"].ToString() == "4") { //hizmetalım faturası
                                if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "-1") {
                                    dc = "Hizmet.Al.Ftr";
                                    debtBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                                else if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "1") {
                                    dc = "Hizmet.Al.İ.Ftr";
                                    creditBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                            }
                            else if (tempCustomerStatement.Rows[i]["DocumentType"].ToString() == "9") { //hizmetverme faturası
                                if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "1") {
                                    dc = "Hizmet.Ver.Ftr";
                                    debtBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                                else if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "-1") {
                                    dc = "Hizmet.Ver.İp.Ftr";
                                    creditBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                            }
                            else if (tempCustomerStatement.Rows[i]["DocumentType"].ToString() == "8") { //Mal.Sts.Ftr
                                if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "1") {
                                    dc = "Mal.Sts.Ftr";
                                    debtBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                                else if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "-1") {
                                    dc = "Mal.Sts.İp.Ftr";
                                    creditBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                            }
                            else if (tempCustomerStatement.Rows[i]["DocumentType"].ToString() == "3") { //Mal.Sts.İ
                                if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "-1") {
                                    dc = "Mal.Sts.İ.Ftr";
                                    debtBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                                else if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "1") {
                                    dc = "Mal.Sts.İ.İp.Ftr";
                                    creditBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                            }
                            else if (tempCustomerStatement.Rows[i]["DocumentType"].ToString() == "13") { //Fiyat.Frk.Alm.Ftr
                                if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "-1") {
                                    dc = "Fiyat.Frk.Alm.Ftr";
                                    debtBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                                else if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "1") {
                                    dc = "Fiyat.Frk.Alm.İp.Ftr";
                                    creditBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                            }
                            else if (tempCustomerStatement.Rows[i]["DocumentType"].ToString() == "14") { //Fiyat.Frk.Ver.Ftr
                                if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "1") {
                                    dc = "Fiyat.Frk.Ver.Ftr";
                                    debtBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                                else if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "-1") {
                                    dc = "Fiyat.Frk.Ver.İp.Ftr";
                                    creditBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                            }
                            else if (tempCustomerStatement.Rows[i]["DocumentType"].ToString() == "32") { //Mal.Sts.Has.İ.Ftr
                                if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "-1") {
                                    dc = "Mal.Sts.Has.İ.Ftr";
                                    debtBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                                else if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "1") {
                                    dc = "Mal.Sts.Has.İ.İp.Ftr";
                                    creditBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                            }
                            else if (tempCustomerStatement.Rows[i]["DocumentType"].ToString() == "101") { //tahsilat
                                if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "1") {
                                    dc = "İpt.Tah";
                                    debtBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                                else if (tempCustomerStatement.Rows[i]["Factor"].ToString() == "-1") {
                                    dc = "Tahsilat";
                                    creditBalance = double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString());
                                }
                            }
                            // Adds the row in the clone's column order: IndexNo, Amount, Factor,
                            // the label into TYPE, DocumentType, debt, credit, TimeStamp,
                            // DocumentNo. Factor is parsed as a double and stored into the Int32
                            // column, and a DBNull DocumentType stays DBNull instead of being
                            // cast.
                            dtCustomerStatement.Rows.Add(iCounter, double.Parse(tempCustomerStatement.Rows[i]["Amount"].ToString()), double.Parse(tempCustomerStatement.Rows[i]["Factor"].ToString()), dc, (tempCustomerStatement.Rows[i]["DocumentType"] == DBNull.Value ? DBNull.Value : (object)(int)tempCustomerStatement.Rows[i]["DocumentType"]), debtBalance, creditBalance, DateTime.Parse(tempCustomerStatement.Rows[i]["TimeStamp"].ToString()), tempCustomerStatement.Rows[i]["DocumentNo"].ToString());
                            iCounter++;
                        }

                        // This pass sets the columns from Factor alone: 1 puts Amount in
                        // DebtAmount and 0 in CreditAmount, and -1 does the reverse. It replaces
                        // the first pass's values for those rows, so those values remain only
                        // where Factor is neither 1 nor -1. For Amount 250 and Factor -1, the row
                        // ends with debt 0 and credit 250.
                        for (int i = 0; i < dtCustomerStatement.Rows.Count; i++) {
                            if (dtCustomerStatement.Rows[i]["Factor"].ToString() == "1") {
                                dtCustomerStatement.Rows[i]["DebtAmount"] = dtCustomerStatement.Rows[i]["Amount"];
                                dtCustomerStatement.Rows[i]["CreditAmount"] = 0;
                            }
                            else if (dtCustomerStatement.Rows[i]["Factor"].ToString() == "-1") {
                                dtCustomerStatement.Rows[i]["DebtAmount"] = 0;
                                dtCustomerStatement.Rows[i]["CreditAmount"] = dtCustomerStatement.Rows[i]["Amount"];
                            }
                        }

                        // Pages follow the statement rows; a customer with no transactions in the
                        // window still gets one page.
                        PageCount = (dtCustomerStatement.Rows.Count - 1) / ListRowCountPerPage + 1;
                    }
                    else {
                        MessageBox.Show(@"Yazıcı dizayn tipi uygun değil!");
                        return false;
                    }
                }
                else {
                    // Any DocumentType not handled above stops here without loading data.
                    MessageBox.Show(@"Yeterli yazıcı tanımlaması yapılmamış!");
                    return false;
                }
                if (fillDocumentLines) {
                    // Runs only after one branch has finished loading; an exception thrown inside
                    // it is caught below and also makes the result false.
                    PrintDocument_FillPrintlines();
                }
            }
            catch (Exception) {
                // Every exception from loading, parsing, querying or line filling lands here
                // without a message, and fields assigned before the failure keep their new values.
                GC.Collect();
                return false;
            }
            return true;
        }

    }
}
