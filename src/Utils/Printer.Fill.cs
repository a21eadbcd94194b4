using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace bravaNia.Utils
{
    partial class Printer
    {
        /// <summary>
        /// Lays out the document from the template nodes and the tables Prepare_ForPocketPc loaded,
        /// page by page, into PrintLines: each row's text, then "\r", and "@" after the last row of
        /// a page.
        /// A node is &lt;Node Field="Source.Column" Row="r" Column="c" Width="w" Align="Left|Right"
        /// Format="..." Divide="n"/&gt;, or &lt;Node Text="fixed text" Row="r" Column="c"/&gt;;
        /// fields joined by "+" ("Order.RCostAfterOverallDiscounts+Order.RVatAfterOverallDiscounts")
        /// print their sum.
        /// Rows and columns count from 1. A node on a row up to HeaderRowIndex or from
        /// FooterRowIndex is printed on every page at its row. A node on a row between them is a
        /// list field: the page's list lines go one per row, the first line on the node's row.
        /// Sources: Customer, Salesman (their members, e.g. Customer.BillAddress.Street), Order and
        /// Dispatch (the document's row), Line (the list line's column), Product, Unit and
        /// PaymentType (the row of the line's ProductID, UnitID, PaymentTypeID), Sum (a column
        /// summed over all lines), Page, PageCount, LineNo, Date, StartDate, FinishDate.
        /// Format is a .NET format string, or "Words" for the amount in words; Divide divides a
        /// number first (amounts stored in hundredths).
        /// </summary>
        private void PrintDocument_FillPrintlines()
        {
            // Prepare_ForPocketPc(true) fills the lines and Print_ForPocketPc fills them again.
            PrintLines.Clear();
            List<DataRow> lines = DocumentLines();
            for (int page = 1; page <= PageCount; page++)
            {
                char[][] rows = new char[RowCount][];
                for (int r = 0; r < RowCount; r++)
                {
                    rows[r] = new string(' ', ColumnCount).ToCharArray();
                }
                foreach (XmlNode node in Nodes)
                {
                    int row = Convert.ToInt32(node.Attributes["Row"].InnerText);
                    if (row > HeaderLineIndex && row < FooterLineIndex)
                    {
                        for (int k = 0; k < ListRowCountPerPage; k++)
                        {
                            int lineIndex = (page - 1) * ListRowCountPerPage + k;
                            if (lineIndex >= lines.Count) break;
                            Put(rows, row + k, node, NodeText(node, lines[lineIndex], lines, page, lineIndex + 1));
                        }
                    }
                    else
                    {
                        Put(rows, row, node, NodeText(node, null, lines, page, 0));
                    }
                }
                for (int r = 0; r < RowCount; r++)
                {
                    Append(PageFont, new string(rows[r]).TrimEnd());
                    Append(PageFont, r < RowCount - 1 ? "\r" : "@");
                }
            }
        }

        /// <summary>
        /// The list lines of the document, in the order the tables were loaded. An invoice lists
        /// only the detail types 1, 20 and 21 that its page count counts.
        /// </summary>
        private List<DataRow> DocumentLines()
        {
            DataTable table = null;
            switch (DocumentType)
            {
                case DocumentTypes.Invoice: table = dtOrderDetail; break;
                case DocumentTypes.Dispatch:
                case DocumentTypes.FreeDispatch: table = dtDispatchDetail; break;
                case DocumentTypes.StockReport: table = dtVanStock; break;
                case DocumentTypes.Payment: table = dtSelectedPayment; break;
                case DocumentTypes.VisitReport:
                case DocumentTypes.InvoiceOrderReport: table = dtVisit; break;
                case DocumentTypes.InvoiceOrderProductReport: table = dtInvoiceOrderProductReport; break;
                case DocumentTypes.InvoiceOrderProductTotalReport: table = dtInvoiceOrderProductTotalReport; break;
                case DocumentTypes.PaymentReport: table = dtPayment; break;
                case DocumentTypes.CustomerStatement: table = dtCustomerStatement; break;
            }
            List<DataRow> lines = new List<DataRow>();
            if (table == null) return lines;
            foreach (DataRow r in table.Rows)
            {
                if (DocumentType == DocumentTypes.Invoice)
                {
                    string type = r["OrderDetailType"].ToString();
                    if (type != "1" && type != "20" && type != "21") continue;
                }
                lines.Add(r);
            }
            return lines;
        }

        private string NodeText(XmlNode node, DataRow line, List<DataRow> lines, int page, int lineNo)
        {
            if (node.Attributes["Text"] != null) return node.Attributes["Text"].InnerText;
            // Fields joined by "+" print their sum (an invoice's net plus VAT).
            object value = null;
            foreach (string field in node.Attributes["Field"].InnerText.Split('+'))
            {
                object part = FieldValue(field.Trim(), line, lines, page, lineNo);
                value = value == null ? part : Convert.ToDouble(value) + Convert.ToDouble(part);
            }
            if (value == null || value == DBNull.Value) return "";
            if (node.Attributes["Divide"] != null)
            {
                value = Convert.ToDouble(value) / Convert.ToDouble(node.Attributes["Divide"].InnerText, CultureInfo.InvariantCulture);
            }
            if (node.Attributes["Format"] == null) return value.ToString();
            string format = node.Attributes["Format"].InnerText;
            if (format == "Words")
            {
                return ConvertNumericValue.Yaz(Common.Round(Convert.ToDouble(value), 2).ToString("0.00", CultureInfo.InvariantCulture));
            }
            IFormattable formattable = value as IFormattable;
            return formattable == null ? value.ToString() : formattable.ToString(format, Common.culture);
        }

        private object FieldValue(string field, DataRow line, List<DataRow> lines, int page, int lineNo)
        {
            int dot = field.IndexOf('.');
            string source = dot < 0 ? field : field.Substring(0, dot);
            string member = dot < 0 ? "" : field.Substring(dot + 1);
            switch (source)
            {
                case "Page": return page;
                case "PageCount": return PageCount;
                case "LineNo": return lineNo;
                case "Date": return DateTime.Now;
                case "StartDate": return DocumentType == DocumentTypes.CustomerStatement ? CustomerStatementStartTime : ReportStartTime;
                case "FinishDate": return DocumentType == DocumentTypes.CustomerStatement ? CustomerStatementFinishTime : ReportFinishTime;
                case "Customer": return Member(Customer, member);
                case "Salesman": return Member(Salesman, member);
                case "Order": return dtSelectedOrder.Rows[0][member];
                case "Dispatch": return dtSelectedDispatch.Rows[0][member];
                case "Line": return line[member];
                case "Product": return Lookup(dtProduct, line["ProductID"], member);
                case "Unit": return Lookup(dtUnit, line["UnitID"], member);
                case "PaymentType": return Lookup(dtPaymentTypes, line["PaymentTypeID"], member);
                case "Sum":
                    double sum = 0;
                    foreach (DataRow r in lines)
                    {
                        if (r[member] != DBNull.Value) sum += Convert.ToDouble(r[member]);
                    }
                    return sum;
            }
            throw new ArgumentException("Unknown field " + field);
        }

        /// <summary>The column of the table's row whose ID is id; null when there is none.</summary>
        private static object Lookup(DataTable table, object id, string column)
        {
            foreach (DataRow r in table.Rows)
            {
                if (r["ID"].ToString() == id.ToString()) return r[column];
            }
            return null;
        }

        /// <summary>A property or field of the object, following a dotted path.</summary>
        private static object Member(object o, string path)
        {
            foreach (string name in path.Split('.'))
            {
                if (o == null) return null;
                PropertyInfo p = o.GetType().GetProperty(name);
                o = p != null ? p.GetValue(o, null) : o.GetType().GetField(name).GetValue(o);
            }
            return o;
        }

        /// <summary>
        /// Writes the text into the row at the node's column, cut to its Width, right aligned
        /// within it for Align="Right". What runs past the page's edge is cut.
        /// </summary>
        private void Put(char[][] rows, int row, XmlNode node, string text)
        {
            if (row < 1 || row > RowCount) return;
            int column = Convert.ToInt32(node.Attributes["Column"].InnerText);
            int width = node.Attributes["Width"] == null ? text.Length : Convert.ToInt32(node.Attributes["Width"].InnerText);
            if (text.Length > width) text = text.Substring(0, width);
            if (node.Attributes["Align"] != null && node.Attributes["Align"].InnerText == "Right") text = text.PadLeft(width);
            for (int i = 0; i < text.Length && column - 1 + i < ColumnCount; i++)
            {
                if (column - 1 + i >= 0) rows[row - 1][column - 1 + i] = text[i];
            }
        }
    }
}
