/*
 * Builds one of three tabular reports over a date range (visits, payments or orders) and sends it
 * to a PrintEngine page by page, printing each page or adding it to a preview. The constructor
 * picks the title from the type code, opens the printer's communication device, creates the page
 * and builds the report, closing the device in finally. buildPrintOutPage writes the header and
 * dispatches to one report method. Each method writes column headings and one row per record,
 * flushes a page when the row counter reaches the page threshold and more records follow, and on
 * the last record writes a totals block and flushes the final page. MiddleCounter, iPage and
 * PageCounter are instance state shared across these steps.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Collections;
using bravaNia.DB;
using System.Collections.Generic;

namespace bravaNia.Utils
{
    public class VisitReportPrinting
    {
        #region Variables
        private bravaNia.DB.clsDB DB;
        public bravaNia.DTO.clsPayment payment;
        private PrintingService.PrintEngine printEngine;
        /// <summary>
        /// Rows written so far by the running report, never reset between pages; the page-break
        /// test compares it with the growing threshold iPage.
        /// </summary>
        private int MiddleCounter = 0;
        public bool warehouse = false;

        public int TypeOfReport;

        /// <summary>
        /// Page size in character cells for CreatePage; width also places the page number and
        /// bounds the underline rules.
        /// </summary>
        private int width = Settings.InvoiceWidth;
        private int height = Settings.InvoiceHeight;

        /// <summary>
        /// Row of the column headings, with their underlines on the next row; after a page break
        /// the next data row is written at BodyStart + 1.
        /// </summary>
        private int BodyStart = 4;

        private int size = 0;
        /// <summary>
        /// Left edge of all report text; every column is an offset from it, such as +15 for the
        /// customer in the order and visit reports.
        /// </summary>
        private int MiddleLeft = Settings.BodyLetterStart - 3;
        /// <summary>
        /// Used only in arithmetic: MiddleRight + 42 is the column for totals values, and width -
        /// MiddleRight - MiddleLeft bounds the rules.
        /// </summary>
        private int MiddleRight = Settings.BodyLetterEnd;
        private int PageCounter = 1;
        public string Title = "";

        /// <summary>
        /// Payment types from the database, loaded by PaymentReport and read again when it prints
        /// the per-type totals.
        /// </summary>
        ArrayList paymentsType = null;

        /// <summary>
        /// Rows per page before a break; the constructor adds 47, so a setting of 3 gives 50. Each
        /// report copies this first value into pageCheck and raises iPage by it after every break,
        /// giving thresholds 50, 100, 150 as MiddleCounter keeps growing.
        /// </summary>
        private int iPage = Settings.ReportBodyLines;

        private ArrayList previewForms;
        #endregion


        /// <summary>
        /// Date range handed unchanged to each report's database query.
        /// </summary>
        public DateTime from1, to1;

        public VisitReportPrinting(DB.clsDB DB, int type, oOutputType outputType, DateTime from, DateTime to)
        {
            this.DB = DB;

            TypeOfReport = type;
            previewForms = new ArrayList();
            printEngine = new PrintingService.PrintEngine();
            from1 = from;
            to1 = to;
            // Runs once per instance, so the first threshold is ReportBodyLines + 47.
            iPage += 47;

            printEngine.Port = Settings.PaymentPort.ToString();
            // Opened before the try and closed in its finally, so the device is released even if
            // building the report throws.
            printEngine.CommDeviceInit();

            // Type codes 1 to 3 pick a title; any other code leaves Title empty, and
            // buildPrintOutPage then writes only the header and flushes no page.
            switch (type)
            {
                case 2: // payment report
                    {
                        Title = "TAHSILAT RAPORU";
                        break;
                    }
                case 1: // visit report
                    {
                        Title = "ZİYARET RAPORU";
                        break;
                    }
                case 3: // order report
                    {
                        Title = "SİPARİŞ RAPORU";
                        break;
                    }
            }

            try
            {
                // The page must exist before buildPrintOutPage writes the header onto it.
                printEngine.CreatePage(width, height);

                buildPrintOutPage(type, outputType);
            }
            finally
            {
                printEngine.CommDeviceClose();
            }
        }

        public void buildPrintOutPage(int type, oOutputType outputType)
        {
            // Header always returns 2, the last header row.
            size = Header(MiddleLeft, Title);
           
            // Dispatches on TypeOfReport, which the constructor set from the same code; -1 is
            // passed as the cancel value, which only PaymentReport forwards to its query.
            switch (TypeOfReport)
            {
                case 1: // visit report
                    VisitReport(outputType, -1);
                    break;
                case 2: // payment report
                    PaymentReport(outputType, -1);
                    break;
                case 3: // order report
                    OrderReport(outputType, -1);
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Writes the title and salesman name on row 1 and the date, time and page number on row 2:
        /// the x++ in the name write moves to row 2, and the method returns 2. The page number
        /// comes from PageCounter, so callers increment it before rewriting the header on a new
        /// page.
        /// </summary>
        private int Header(int MiddleLeft, string Title)
        {
            int x = 1;
            printEngine.WriteToLogicalPage(MiddleLeft, x, Title);
            printEngine.WriteToLogicalPage(MiddleLeft + 16, x++, "_ " + bravaNia.DB.clsDB.SalesmanLogged.Name + " " + bravaNia.DB.clsDB.SalesmanLogged.Surname);
            printEngine.WriteToLogicalPage(MiddleLeft, x, "Tarih : ");
            printEngine.WriteToLogicalPage(MiddleLeft + 8, x, DateTime.Today.ToShortDateString());
            printEngine.WriteToLogicalPage(MiddleLeft + 16, x, " Saat : ");
            // TimeOfDay prints as hours:minutes:seconds followed by any fractional seconds.
            printEngine.WriteToLogicalPage(MiddleLeft + 24, x, DateTime.Now.TimeOfDay.ToString());
            // The label starts 11 columns from the right edge and the number 3 columns from it,
            // leaving room for three digits.
            printEngine.WriteToLogicalPage(width - 11, x, "S. No : ");
            printEngine.WriteToLogicalPage(width - 3, x, PageCounter.ToString());
            return x;
        }

        /// <summary>
        /// Prints one row per order in from1..to1 with date, time, customer, amount and a
        /// payment-type code, summing amounts and up to three unit quantities for the totals block
        /// after the last row. With no orders the loop never runs, so only headings are written and
        /// no page is printed or previewed.
        /// </summary>
        private void OrderReport(oOutputType outputType, int cancel)
        {
            // page ayarı
            int pageCheck = iPage;
            // TOPLAMLARIN ALINACAĞI DEĞİŞKENLER
            double order = 0.0;
            // Quantity totals per unit column; how many are filled depends on how many rows
            // getUnit returns.
            int unit0 = 0;
            int unit1 = 0;
            int unit2 = 0;
            // TOPLAMLARIN ALINACAĞI DEĞİŞKENLER
            // DATATABLE
            DataTable dt = this.DB.populateOrderReportTable(from1, to1);
            // DATATABLE
            DataTable dtUnit = this.DB.getUnit();
            // YAZI TABLESI
            int j = BodyStart;
            // Headings go on row BodyStart and underlines on the row below; the alternating j++
            // and j-- leave j at BodyStart + 1, so the first order lands on BodyStart + 2.
            printEngine.WriteToLogicalPage(MiddleLeft, j++, "Tarih");
            printEngine.WriteToLogicalPage(MiddleLeft, j--, "______________");
            printEngine.WriteToLogicalPage((MiddleLeft) + 15, j++, "Müşteri");
            printEngine.WriteToLogicalPage((MiddleLeft) + 15, j--, "______________________________");
            printEngine.WriteToLogicalPage((MiddleLeft) + 48, j++, "Tutar");
            printEngine.WriteToLogicalPage((MiddleLeft) + 48, j--, "_____");
            printEngine.WriteToLogicalPage((MiddleLeft) + 55, j++, "Tip");
            printEngine.WriteToLogicalPage((MiddleLeft) + 55, j, "___");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string type = "K";
                string name = "";
                string min = "";
                int paymentType = 0;

                DataRow dr = dt.Rows[i];

                // ORDER DATE & ORDER TIME
                DateTime temp = (DateTime)dr[0];
                // dr[0] must hold a DateTime or the cast above throws; its text is cut to the
                // first 8 characters below, which throws if shorter.
                min = temp.Minute.ToString();
                // ROW OLUŞTURULDUĞU KISIM
                j = j + 1;

                // SATIR 1.COLUN ORDER DATE
                printEngine.WriteToLogicalPage(MiddleLeft, j, dr[0].ToString().Substring(0, 8));

                // SATIR 2.COLUM ORDER TIME
                printEngine.WriteToLogicalPage((MiddleLeft) + 9, j, temp.Hour.ToString());

                // Pads single-digit minutes, so hour 9 minute 5 prints as 9 then .05.
                if (int.Parse(min) < 10)
                {
                    min = "0" + min;
                }
                printEngine.WriteToLogicalPage((MiddleLeft) + 11, j, "." + min);

                // SATIR 3.COLUM CUSTOMER TITLE
                // NAME
                name = dr[1].ToString().ToUpper() + " " + dr[3].ToString().ToUpper();

                // Cut to 30 characters so the name, starting at +15, ends before the amount column
                // at +48.
                if (name.Length > 30)
                {
                    name = name.Substring(0, 30).ToString();
                }
                printEngine.WriteToLogicalPage((MiddleLeft) + 15, j, name);
                // TOPLAM SONUCU
                double iOrder = double.Parse(dr[6].ToString());
                // The rounded value feeds the total, while the amount column prints dr[6]'s text
                // as stored.
                iOrder = Common.Round(iOrder, 2);
                printEngine.WriteToLogicalPage((MiddleLeft) + 48, j, dr[6].ToString());
                // TOPLAM SONUCU
                paymentType = (int)dr[7];
                // dr[7] must be a boxed int; values other than -1, 0 and 1 keep the default K.
                switch (paymentType)
                {
                    case -1: type = "İp";
                        break;
                    case 0: type = "Gö";
                        break;
                    case 1: type = "Ka";
                        break;
                }

                // With n unit rows, columns 8 to 7 + n hold quantities and column 8 + n is a flag
                // whose text -1 appends + to the type. With two units, dr[8] and dr[9] go into
                // unit0 and unit1 and dr[10] is checked; with none or more than three units
                // nothing is summed and no + is added.
                if (dtUnit.Rows.Count == 1)
                {
                    unit0 = unit0 + System.Convert.ToInt32(dr[8]);

                    if (dr[9].ToString() == "-1")
                    {
                        type = type + "+";
                    }
                }
                else if (dtUnit.Rows.Count == 2)
                {
                    unit0 = unit0 + System.Convert.ToInt32(dr[8]);
                    unit1 = unit1 + System.Convert.ToInt32(dr[9]);
                    if (dr[10].ToString() == "-1")
                    {
                        type = type + "+";
                    }
                }
                else if (dtUnit.Rows.Count == 3)
                {
                    unit0 = unit0 + System.Convert.ToInt32(dr[8]);
                    unit1 = unit1 + System.Convert.ToInt32(dr[9]);
                    unit2 = unit2 + System.Convert.ToInt32(dr[10]);
                    if (dr[11].ToString() == "-1")
                    {
                        type = type + "+";
                    }
                }

                printEngine.WriteToLogicalPage((MiddleLeft) + 55, j, type);

                // MiddleCounter is i + 1 here, so a break follows row iPage only when iPage <=
                // Count - 1, meaning at least one more order follows. With a threshold of 50 and
                // 120 orders, breaks follow rows 50 and 100, and the last 20 rows share a page
                // with the totals.
                MiddleCounter++;
                order = order + iOrder;

                // PAGE KONTROL
                if (MiddleCounter == iPage && iPage <= (dt.Rows.Count - 1))
                {
                    PageCounter++;
                    iPage = iPage + pageCheck;

                    // Any value other than PrintOut adds the page to the preview; Preview also
                    // shows previewForms on each flush.
                    if (outputType == oOutputType.PrintOut)
                    {
                        printEngine.Print();
                    }
                    else
                    {
                        printEngine.AddToPreview();
                    }

                    if (outputType == oOutputType.Preview)
                    {
                        printEngine.Preview(previewForms);
                    }

                    // The new page gets a fresh header with the incremented page number; rows
                    // continue from BodyStart + 1 without repeating the column headings.
                    printEngine.NewPage();

                    j = BodyStart;
                    size = Header(MiddleLeft, Title);
                }
                // PAGE KONTROL
                // YAZI TABLESI
                // GENEL TOPLAM
                if (i == (dt.Rows.Count - 1))
                {
                    // The totals block uses rows j + 2 to j + 5, so it moves to a new page when
                    // fewer than 6 rows remain before row 60: at j = 55 it breaks, at j = 54 it
                    // fits on rows 56 to 59.
                    if ((60 - (j)) < 6)
                    {
                        PageCounter++;
                        iPage = iPage + pageCheck;

                        if (outputType == oOutputType.PrintOut)
                        {
                            printEngine.Print();
                        }
                        else
                        {
                            printEngine.AddToPreview();
                        }

                        if (outputType == oOutputType.Preview)
                        {
                            printEngine.Preview(previewForms);
                        }

                        printEngine.NewPage();

                        j = BodyStart;
                        size = Header(MiddleLeft, Title);
                    }
                    // 1.COLUM
                    j = j + 2;
                    // The rule runs from MiddleLeft to width - MiddleRight - MiddleLeft + 1
                    // inclusive.
                    for (int z = (MiddleLeft); z < width - (MiddleRight) - (MiddleLeft) + 2; z++)
                    {
                        printEngine.WriteToLogicalPage(z, j, "_");
                    }
                    j++;
                    printEngine.WriteToLogicalPage(MiddleLeft, j, "GENEL TOPLAM");
                    printEngine.WriteToLogicalPage((MiddleLeft) + 20, j, "= ");
                    printEngine.WriteToLogicalPage((MiddleRight) + 42, j++, Common.Round(order, 2).ToString() + " TL");

                    // 2.COLUM
                    printEngine.WriteToLogicalPage(MiddleLeft, j, "ADET TOPLAM");
                    printEngine.WriteToLogicalPage((MiddleLeft) + 20, j, "= ");
                    printEngine.WriteToLogicalPage((MiddleRight) + 42, j++, unit0.ToString());

                    // 3.COLUM
                    printEngine.WriteToLogicalPage(MiddleLeft, j, "PAKET TOPLAM");
                    printEngine.WriteToLogicalPage((MiddleLeft) + 20, j, "= ");
                    printEngine.WriteToLogicalPage((MiddleRight) + 42, j++, unit1.ToString());

                    // 4.COLUM
                    printEngine.WriteToLogicalPage(MiddleLeft, j, "KOLİ TOPLAM");
                    printEngine.WriteToLogicalPage((MiddleLeft) + 20, j, "= ");
                    printEngine.WriteToLogicalPage((MiddleRight) + 42, j, unit2.ToString());

                    // Flushes the last page, which the in-loop break test leaves to this block.
                    if (outputType == oOutputType.PrintOut)
                    {
                        printEngine.Print();
                    }
                    else
                    {
                        printEngine.AddToPreview();
                    }

                    if (outputType == oOutputType.Preview)
                    {
                        printEngine.Preview(previewForms);
                    }

                    printEngine.NewPage();
                }
                // GENEL TOPLAM
            }
        }

        /// <summary>
        /// Prints one row per payment returned for the cancel value and date range, then per-type
        /// sums and a grand total after the last row. Amounts are scaled by 0.01 and rounded, so a
        /// stored 12345 prints as 123.45.
        /// </summary>
        private void PaymentReport(oOutputType outputType, int cancel)
        {
            // page ayarı
            int pageCheck = iPage;
            // PAYMENT TYPES
            ArrayList paymentNames = null;
            // PAYMENT TYPE COUNT
            int count = this.DB.GetCountPaymentTypes();
            // TYPESORT YAPIP PUT EDEN
            double[] sum = new double[count];
            // İNİTİAL
            int i;
            for (i = 0; i < count; i++)
            {
                sum[i] = 0.0;
            }
            // TOTAL
            double total = 0.0;
            // ROW
            bravaNia.DTO.clsPaymentTypes row0 = null;
            // DETAIL
            bravaNia.DTO.clsPaymentDetail row1 = null;
            // DATATABLE
            ArrayList List = this.DB.getPaymentReportDetail(cancel, from1, to1);
            // TYPE OF PAYMENT
            paymentsType = new ArrayList();
            paymentNames = new ArrayList();
            paymentsType = this.DB.getPaymentTypes();
            int j;
            // paymentNames follows the order of getPaymentTypes, and rows look names up by
            // PaymentType - 1, so that order maps a type id to its name.
            for (j = 0; j < paymentsType.Count; j++)
            {
                row0 = (bravaNia.DTO.clsPaymentTypes)paymentsType[j];
                paymentNames.Add(row0.name);
            }
            // YAZI TABLESI
            int siraY = BodyStart;
            // The last heading write here uses siraY++, leaving siraY at BodyStart + 2, so the
            // first payment lands on BodyStart + 3 with a blank row under the headings.
            printEngine.WriteToLogicalPage(MiddleLeft, siraY++, "Tarih");
            printEngine.WriteToLogicalPage(MiddleLeft, siraY--, "________");
            printEngine.WriteToLogicalPage((MiddleLeft) + 9, siraY++, "Müşteri");
            printEngine.WriteToLogicalPage((MiddleLeft) + 9, siraY--, "______________________________");
            printEngine.WriteToLogicalPage((MiddleLeft) + 42, siraY++, "Tutar");
            printEngine.WriteToLogicalPage((MiddleLeft) + 42, siraY--, "_____");
            printEngine.WriteToLogicalPage((MiddleLeft) + 49, siraY++, "Tip");
            printEngine.WriteToLogicalPage((MiddleLeft) + 49, siraY++, "___");

            for (int i1 = 0; i1 < List.Count; i1++)
            {
                string name = "";
                double sResult = 0.0;

                row1 = (bravaNia.DTO.clsPaymentDetail)List[i1];

                sResult = (double)Common.Round((row1.Amount * 0.01), 2);
                // VISIT VE CUSTOMER BİLGİ ÇEK
                bravaNia.DTO.clsCustomer row2 = null;
                // Two database lookups per row: the payment's visit, then that visit's customer.
                row2 = this.DB.getCustomer(this.DB.Visit(row1.VisitID));
                name = row2.ExtCode.ToString().ToUpper() + " " + row2.Name.ToString().ToUpper();
                // SATIR 1.COLUN DATE
                siraY = siraY + 1;
                // First 8 characters of PaymentDate's text; throws if that text is shorter.
                printEngine.WriteToLogicalPage(MiddleLeft, siraY, row1.PaymentDate.ToString().Substring(0, 8));
                // SATIR 2.COLUM CUSTOMER TITLE
                // NAME
                if (name.Length > 30)
                {
                    name = name.Substring(0, 30).ToString();
                }
                printEngine.WriteToLogicalPage((MiddleLeft) + 9, siraY, name);
                printEngine.WriteToLogicalPage((MiddleLeft) + 42, siraY, sResult.ToString());
                // Only the first letter of the type name is printed, one column right of the Tip
                // heading.
                printEngine.WriteToLogicalPage((MiddleLeft) + 50, siraY, paymentNames[row1.PaymentType - 1].ToString().Substring(0, 1));

                // Adds the same rounded amount shown in the row, so each per-type sum matches the
                // printed figures.
                sum[row1.PaymentType - 1] = sum[row1.PaymentType - 1] + Common.Round((row1.Amount * 0.01), 2);

                MiddleCounter++;

                // PAGE KONTROL
                if (MiddleCounter == iPage && iPage <= (List.Count - 1))
                {
                    PageCounter++;
                    iPage = iPage + pageCheck;

                    if (outputType == oOutputType.PrintOut)
                    {
                        printEngine.Print();
                    }
                    else
                    {
                        printEngine.AddToPreview();
                    }

                    if (outputType == oOutputType.Preview)
                    {
                        printEngine.Preview(previewForms);
                    }

                    printEngine.NewPage();

                    siraY = BodyStart;
                    size = Header(this.MiddleLeft, Title);
                }
                // PAGE KONTROL

                // GENEL TOPLAM
                if (i1 == List.Count - 1)
                {
                    // For n payment types the block spans siraY + 2 to siraY + 4 + n; it moves to
                    // a new page when fewer than 11 rows remain before row 60.
                    if ((60 - siraY) < (11))
                    {
                        PageCounter++;
                        iPage = iPage + pageCheck;

                        if (outputType == oOutputType.PrintOut)
                        {
                            printEngine.Print();
                        }
                        else
                        {
                            printEngine.AddToPreview();
                        }

                        if (outputType == oOutputType.Preview)
                        {
                            printEngine.Preview(previewForms);
                        }

                        printEngine.NewPage();

                        siraY = BodyStart;
                        size = Header(this.MiddleLeft, Title);
                    }
                    siraY = siraY + 2;
                    for (int k = (MiddleLeft); k < width - (MiddleRight) - (MiddleLeft) + 2; k++)
                    {
                        printEngine.WriteToLogicalPage(k, siraY, "_");
                    }
                    siraY = siraY + 1;
                    for (int i2 = 0; i2 < paymentsType.Count; i2++)
                    {

                        row0 = (bravaNia.DTO.clsPaymentTypes)paymentsType[i2];
                        printEngine.WriteToLogicalPage(MiddleLeft, siraY, row0.name + " TOPLAMI ");
                        printEngine.WriteToLogicalPage((MiddleLeft) + 20, siraY, "= ");
                        // The label comes from the type list and the value from sum[id - 1],
                        // right-aligned in 10 characters and cut to 10: 123.45 prints as four
                        // spaces then 123.45.
                        printEngine.WriteToLogicalPage((MiddleRight) + 42, siraY++, sum[row0.id - 1].ToString().PadLeft(10).Substring(0, 10) + " TL");
                        // The grand total adds sum by list position i2, while the line above reads
                        // it by id.
                        total = total + sum[i2];
                    }

                    // This rule stops two columns short of the first one.
                    for (int i2 = (MiddleLeft); i2 < (width - MiddleRight) - (MiddleLeft); i2++)
                    {
                        printEngine.WriteToLogicalPage(i2, siraY, "_");
                    }
                    siraY++;
                    printEngine.WriteToLogicalPage(MiddleLeft, siraY, "GENEL TOPLAM");
                    printEngine.WriteToLogicalPage((MiddleLeft) + 20, siraY, "= ");
                    printEngine.WriteToLogicalPage((MiddleRight) + 42, siraY, Common.Round(total, 2).ToString().PadLeft(10).Substring(0, 10) + " TL");

                    if (outputType == oOutputType.PrintOut)
                    {
                        printEngine.Print();
                    }
                    else
                    {
                        printEngine.AddToPreview();
                    }

                    if (outputType == oOutputType.Preview)
                    {
                        printEngine.Preview(previewForms);
                    }

                    printEngine.NewPage();

                }
                // GENEL TOPLAM
            }
        }

        /// <summary>
        /// Prints one row per visit with date, time, customer, order amount and collected payment,
        /// then grand totals of both after the last row. The order amount dr[8] is used as stored,
        /// while the payment dr[9] is scaled by 0.01 as in PaymentReport, so 2500 prints as 25.
        /// </summary>
        private void VisitReport(oOutputType outputType, int cancel)
        {
            // page ayarı
            int pageCheck = iPage;

            // stotal sums order amounts and ctotal payments, both from the rounded per-row values.
            double stotal = 0.0;
            double ctotal = 0.0;
            double sResult = 0;
            double cResult = 0;

            DataTable dt = this.DB.populateVisitReportTable(from1, to1);

            // Same heading layout as OrderReport: headings on BodyStart, underlines below, i left
            // at BodyStart + 1.
            int i = BodyStart;
            printEngine.WriteToLogicalPage(MiddleLeft, i++, "Tarih");
            printEngine.WriteToLogicalPage(MiddleLeft, i--, "______________");
            printEngine.WriteToLogicalPage((MiddleLeft) + 15, i++, "Müşteri");
            printEngine.WriteToLogicalPage((MiddleLeft) + 15, i--, "________________________");
            printEngine.WriteToLogicalPage((MiddleLeft) + 42, i++, "Sip");
            printEngine.WriteToLogicalPage((MiddleLeft) + 42, i--, "_____");
            printEngine.WriteToLogicalPage((MiddleLeft) + 50, i++, "Tah");
            printEngine.WriteToLogicalPage((MiddleLeft) + 50, i, "_____");

            for (int j = 0; j < dt.Rows.Count; j++)
            {
                // Reset per row, so a column that fails the NotNull check prints 0 and adds
                // nothing instead of repeating the previous row's value.
                sResult = 0;
                cResult = 0;

                DataRow dr = dt.Rows[j];

                i = i + 1;

                // dr[3] must hold a DateTime or the cast throws.
                DateTime temp = (DateTime)dr[3];
                string min = temp.Minute.ToString();
                // SATIR 1.COLUN ORDER DATE
                printEngine.WriteToLogicalPage(MiddleLeft, i, dr[3].ToString().Substring(0, 8));

                // SATIR 2.COLUM ORDER TIME
                printEngine.WriteToLogicalPage((MiddleLeft) + 9, i, temp.Hour.ToString());
                if (int.Parse(min) < 10)
                {
                    min = "0" + min;
                }
                printEngine.WriteToLogicalPage((MiddleLeft) + 11, i, "." + min);

                // SATIR 3.COLUM CUSTOMER TITLE
                // NAME

                string name = dr[0].ToString().ToUpper() + " " + dr[2].ToString().ToUpper();

                // Cut to 24 characters so the name, starting at +15, ends before the order column
                // at +42.
                if (name.Length > 24)
                {
                    name = name.Substring(0, 24).ToString();
                }
                printEngine.WriteToLogicalPage((MiddleLeft) + 15, i, name);
                // SATIR 4
                // TOTAL AMOUNT
                if (this.DB.NotNull(dr[8]))
                {
                    sResult = double.Parse(dr[8].ToString());
                    sResult = Common.Round(sResult, 2);
                }
                printEngine.WriteToLogicalPage((MiddleLeft) + 42, i, sResult.ToString());

                // SATIR 5
                // PAYMENT AMOUNT
                if (this.DB.NotNull(dr[9]))
                {
                    cResult = double.Parse(dr[9].ToString());
                    cResult = cResult * 0.01;
                    cResult = Common.Round(cResult, 2);
                }
                // Right-aligned in 9 characters; longer text is cut to its first 9.
                printEngine.WriteToLogicalPage((MiddleLeft) + 50, i, cResult.ToString().PadLeft(9).Substring(0, 9));

                MiddleCounter++;
                stotal = stotal + sResult;
                ctotal = ctotal + cResult;

                // PAGE KONTROL
                if (MiddleCounter == iPage && iPage <= (dt.Rows.Count - 1))
                {
                    // Same break rule as the other reports: only when more visits follow, leaving
                    // the last page for the totals.
                    PageCounter++;
                    iPage = iPage + pageCheck;

                    if (outputType == oOutputType.PrintOut)
                    {
                        printEngine.Print();
                    }
                    else
                    {
                        printEngine.AddToPreview();
                    }

                    if (outputType == oOutputType.Preview)
                    {
                        printEngine.Preview(previewForms);
                    }
                    printEngine.NewPage();

                    i = BodyStart;
                    size = Header(this.MiddleLeft, Title);
                }
                // PAGE KONTROL
                // YAZI TABLESI

                // GENEL TOPLAM
                if (j == (dt.Rows.Count - 1))
                {
                    // The totals block uses rows i + 2 to i + 4, so it moves to a new page when
                    // fewer than 4 rows remain before row 60: at i = 57 it breaks, at i = 56 it
                    // fits on rows 58 to 60.
                    if ((60 - i) < 4)
                    {
                        PageCounter++;
                        iPage = iPage + pageCheck;

                        if (outputType == oOutputType.PrintOut)
                        {
                            printEngine.Print();
                        }
                        else
                        {
                            printEngine.AddToPreview();
                        }

                        if (outputType == oOutputType.Preview)
                        {
                            printEngine.Preview(previewForms);
                        }

                        printEngine.NewPage();

                        i = BodyStart;
                        size = Header(this.MiddleLeft, Title);
                    }
                    i = i + 2;
                    for (int l = (MiddleLeft); l < width - (MiddleRight) - (MiddleLeft) + 2; l++)
                    {
                        printEngine.WriteToLogicalPage(l, i, "_");
                    }
                    i++;
                    printEngine.WriteToLogicalPage(MiddleLeft, i, "GENEL SİPARİŞ TOPLAM");
                    printEngine.WriteToLogicalPage((MiddleLeft) + 20, i, "= ");
                    // The value is right-aligned in 10 characters and cut to 10, then followed by
                    // TL.
                    printEngine.WriteToLogicalPage((MiddleRight) + 42, i++, Common.Round(stotal, 2).ToString().PadLeft(10).Substring(0, 10) + " TL");

                    printEngine.WriteToLogicalPage(MiddleLeft, i, "GENEL TAHSİLAT TOPLAM");
                    // The = sits at +21 because this 21-character label would be overwritten at
                    // +20; the order label above is exactly 20 characters.
                    printEngine.WriteToLogicalPage((MiddleLeft) + 21, i, "= ");
                    printEngine.WriteToLogicalPage((MiddleRight) + 42, i, Common.Round(ctotal, 2).ToString().PadLeft(10).Substring(0, 10) + " TL");

                    if (outputType == oOutputType.PrintOut)
                    {
                        printEngine.Print();
                    }
                    else
                    {
                        printEngine.AddToPreview();
                    }

                    if (outputType == oOutputType.Preview)
                    {
                        printEngine.Preview(previewForms);
                    }

                    printEngine.NewPage();
                }
                // GENEL TOPLAM
            }
        }

        #region Public Enum

        /// <summary>
        /// PrintOut prints each finished page; Preview adds each page to the preview and shows
        /// previewForms.
        /// </summary>
        public enum oOutputType { PrintOut, Preview };

        #endregion
    }
}
