/*
 * Builds fixed-width text reports on a PrintEngine page and sends them to the printer port or to a
 * preview. The report types are payments, sales per customer, van stock and customer balances. The
 * constructor opens the device, sets title, page size and the iPage row limit by report type, then
 * buildPrintOutPage draws the header and dispatches to one report method; the device is closed
 * afterwards. Each report method places text by column and row with WriteToLogicalPage and moves a
 * row counter. When a page fills or the report ends, the method prints the page or queues and
 * shows it, then calls NewPage and redraws the header. PageCounter, iPage and the MiddleCounter
 * field live for the whole instance and carry across report passes; the stock report turns
 * PageCounter into document numbers.
 */
using System;
using DTO=bravaNia.DTO;
using System.Collections;
using bravaNia.DB;
using bravaNia.GUI;

namespace bravaNia.Utils
{
   /// <summary>
   /// One instance produces one report: all building and output happen inside the constructor, so
   /// creating the object is what prints or previews.
   /// </summary>
   public class ReportPrinting
    {
       /// <summary>
       /// PrintOut sends each finished page to the device with Print; Preview queues it with
       /// AddToPreview and then calls Preview with previewForms, so a preview is shown as each page
       /// fills.
       /// </summary>
       public enum OutputType { PrintOut, Preview };

        clsDB DB;
        public DTO.clsPayment payment;
        private PrintingService.PrintEngine printEngine;
       /// <summary>
       /// Report-sized page by default; types 0 to 3 replace both values with the invoice size in
       /// the constructor, so only the balance report (type 4) keeps these.
       /// </summary>
       private int width = Settings.ReportWidth;
       private int height = Settings.ReportHeight;
       /// <summary>
       /// Counts page breaks taken while building; the stock report adds it to DocNo to get the
       /// last document number used, so it is never reset between pages.
       /// </summary>
       private int PageCounter;

       /// <summary>
       /// Record tally kept for the whole object, separate from the local MiddleCounter each report
       /// method declares. It is bumped once per record and compared with iPage to decide page
       /// breaks in the sales, stock and balance reports. It is never reset, so a second pass
       /// starts from the first pass's count.
       /// </summary>
       private int MiddleCounter;
       private int size;

        /// <summary>
        /// Every report method starts its body rows here, and every page break resets the local row
        /// counter to this row.
        /// </summary>
        private int BodyStart = Settings.ReportBodyLineStart;//START LINE OF BODY
        private int HeaderLeft = Settings.HeaderLetterStart;
        private int MiddleLeft = Settings.BodyLetterStart;
        private int MiddleRight = Settings.BodyLetterEnd;
        private int FooterStart = Settings.FooterTopStart;
        /// <summary>
        /// Header starts on row 2 of every page.
        /// </summary>
        private int HeaderTop = 2;
        private string Title = "";

        /// <summary>
        /// Record threshold for the page-break test: starts at ReportBodyLines, the constructor
        /// adds a per-type margin, and each break raises it by its starting value, so breaks fall
        /// at multiples of that value.
        /// </summary>
        private int iPage = Settings.ReportBodyLines;

        /// <summary>
        /// Taken from the daily-operations form when one is passed; with a null form it keeps the
        /// default 0.
        /// </summary>
        private int VanStockId;
        /// <summary>
        /// Current number of document series 3, read once in the constructor for type 2; the stock
        /// report derives the end and next numbers from it.
        /// </summary>
        private long DocNo;

        /// <summary>
        /// Selects the extra header lines for type 2 and, together with PrintOut, whether the stock
        /// report writes document numbers.
        /// </summary>
        private int TypeOfReport;
        /// <summary>
        /// orderCount is set by the normal sales pass and read by the canceled pass, so the
        /// no-record message appears only when both order lists are empty.
        /// </summary>
        private int canceledOrders;
        private int orderCount;
        
        
        public ReportPrinting(clsDB DB, int Type, bool IsDailyEndReport, OutputType outputType, frmDailyOperations dailyOperations)
        {
            // Wait cursor stays up through device setup, building and closing, and is restored at
            // the end of the constructor.
            Common.PushCursor(System.Windows.Forms.Cursors.WaitCursor);
            this.DB = DB;
            TypeOfReport = Type;
            if (dailyOperations != null)
            {
                VanStockId = dailyOperations.VanStockId;
            }


            // Created before any page is built because every flush in Preview mode passes it to
            // printEngine.Preview.
            previewForms = new ArrayList();
            printEngine = new PrintingService.PrintEngine();
            // The device is opened on the payment port here and closed in the finally block below,
            // so all printing has to happen inside this constructor.
            printEngine.Port = Settings.PaymentPort.ToString();
            printEngine.CommDeviceInit();

            // Types: 0 payments, 1 sales per customer, 2 numbered stock report, 3 stock with no
            // title and no numbering, 4 customer balances; any other value keeps the defaults, and
            // buildPrintOutPage then draws only the header.
            switch (Type)
            {
                case 0:
                    // Day-end and interim reports differ in title prefix and in iPage (+9 versus
                    // +7); a day-end payment report ends with iPage = ReportBodyLines + 9 + 15 =
                    // ReportBodyLines + 24.
                    if (IsDailyEndReport)
                    {
                        Title = "GÜN SONU "; iPage = iPage + 9;
                    }
                    else
                    {
                        Title = "Geçici "; iPage = iPage + 7;
                    }
                    Title += "TAHSILAT RAPORU";
                    width = Settings.InvoiceWidth;
                    height = Settings.InvoiceHeight;

                    iPage = iPage + 15;
                    break;
                case 1:
                    if (IsDailyEndReport)
                    {
                        Title = "GÜN SONU "; iPage = iPage + 9;
                    }
                    else
                    {
                        Title = "Geçici "; iPage = iPage + 7;
                    }
                    Title += "MUSTERI BAZINDA SATIS RAPORU";
                    width = Settings.InvoiceWidth;
                    height = Settings.InvoiceHeight;
                    iPage = iPage + 20;
                    break;
                case 2:
                    Title = "STOK RAPORU";
                    DocNo = DB.GetDocumentCurrentNo(3);
                    width = Settings.InvoiceWidth;
                    height = Settings.InvoiceHeight;
                    // Stock pages use their own body-line count instead of ReportBodyLines, with
                    // 10 more rows for type 2.
                    iPage = Settings.StockBodyLines;
                    iPage += 10;
                    break;
                case 3:
                    width = Settings.InvoiceWidth;
                    height = Settings.InvoiceHeight;
                    iPage = Settings.StockBodyLines;
                    break;
                case 4:
                    Title = "MUSTERI BALANS RAPORU";
                    iPage = iPage + 10;
                    break;
                default: break;
            }




            // CreatePage sizes the logical page before anything is written; the finally block
            // closes the device even if building throws.
            try
            {
                printEngine.CreatePage(width, height);
                buildPrintOutPage(Type, outputType);
            }
            finally
            {
                printEngine.CommDeviceClose();
            }
            Common.PopCursor();


        }
       /// <summary>
       /// The header is drawn once before dispatch, and report methods redraw it only after
       /// NewPage. Types 0 and 1 can run a second pass with flag 1 that lists canceled records
       /// under a new title. When the first pass output anything it ended with NewPage, so the
       /// second pass starts on a fresh page.
       /// </summary>
       public void buildPrintOutPage(int type, OutputType outputType)
        {
            size = Header(HeaderLeft, HeaderTop, MiddleRight);
            switch (type)
            {
                case 0:
                    PaymentReport(outputType, -1);
                    // Canceled payments are listed only when DeletePayment is on, whereas the
                    // sales report always runs its canceled pass.
                    if (Settings.DeletePayment == true)
                    {
                        Title = "";
                        Title = "IPTAL TAHSILAT RAPORU";
                        // Title has to be set before Header is called, because Header centers and
                        // prints the current Title.
                        size = Header(HeaderLeft, HeaderTop, MiddleRight);
                        PaymentReport(outputType, 1);
                    }
                    break;
                case 1:
                    CustomerDependentSalesmanReport(outputType, -1);
                    Title = "";
                    Title = "IPTAL SATIŞ RAPORU";
                    size = Header(HeaderLeft, HeaderTop, MiddleRight);
                    CustomerDependentSalesmanReport(outputType, 1);
                    break;
                case 2:
                    StockReport(outputType);
                    break;
                case 3:
                    StockReport(outputType);
                    break;
                case 4:
                    BalanceReport(outputType);
                    break;
            }
        }

        /// <summary>
        /// Writes the centered title, then label and value lines one row apart, and returns the row
        /// after the last label line, HeaderTop + 4 for most types. Centering example: HeaderLeft
        /// 2, width 40 and a 15-character title give x = 2 + (38/2 - 15/2) = 2 + (19 - 7) = 14.
        /// Type 2 adds an actual-date line and a centered text written on the returned row itself.
        /// </summary>
        private int Header(int HeaderLeft, int HeaderTop, int MiddleRight)
        {
            string type = "Muhtelif Müşterilere Sevk Edilmek Üzere";
            int SizeOfHeader = HeaderTop;
            printEngine.WriteToLogicalPage(HeaderLeft + ((width - HeaderLeft) / 2 - Title.Length / 2), SizeOfHeader++, Title);
            printEngine.WriteToLogicalPage(HeaderLeft, SizeOfHeader, "Tarih      : "); printEngine.WriteToLogicalPage(HeaderLeft + 13, SizeOfHeader++, DateTime.Today.ToShortDateString());
            if (TypeOfReport == 2)
            {
                printEngine.WriteToLogicalPage(HeaderLeft, SizeOfHeader, "Fiili Tarih: "); printEngine.WriteToLogicalPage(HeaderLeft + 13, SizeOfHeader++, DateTime.Today.ToShortDateString());
            }
            printEngine.WriteToLogicalPage(HeaderLeft, SizeOfHeader, "Saat       : "); printEngine.WriteToLogicalPage(HeaderLeft + 13, SizeOfHeader++, DateTime.Now.TimeOfDay.ToString());
            // Name comes from the salesman currently logged in, held statically on clsDB.
            printEngine.WriteToLogicalPage(HeaderLeft, SizeOfHeader, "St         : "); printEngine.WriteToLogicalPage(HeaderLeft + 13, SizeOfHeader++, clsDB.SalesmanLogged.Name + " " + clsDB.SalesmanLogged.Surname);
            if (TypeOfReport == 2)
            {
                printEngine.WriteToLogicalPage(HeaderLeft + ((width - HeaderLeft) / 2 - type.Length / 2), SizeOfHeader, type);
            }
            return SizeOfHeader;
        }
        /// <summary>
        /// cancel is passed straight to getDailyPaymentDetail: -1 for the normal pass, 1 for
        /// canceled payments. Amounts are held in hundredths, and payment types are numbered from 1
        /// to match positions in the type-name list and in Total.
        /// </summary>
        private void PaymentReport(OutputType outputType, int cancel)
        {
            ArrayList PaymentDetail = null;
            // One total slot per payment type; each detail's PaymentType must lie in 1..Count,
            // because PaymentType - 1 indexes this array and the name list.
            int Count = DB.GetCountPaymentTypes();
            double[] Total = new double[Count];
            for (int type = 0; type < Count; type++)
            {
                Total[type] = 0;
            }
            double GT = 0;
            DTO.clsPaymentTypes otemp = null;
            DTO.clsPaymentDetail oresult = null;
            PaymentDetail = DB.getDailyPaymentDetail(cancel);
            // With no records, a message is shown (a second one on the canceled pass) and the
            // method returns before writing rows or outputting a page.
            if (PaymentDetail.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Herhangi bir tahsilat yoktur.");
                if (cancel == 1)
                {
                    System.Windows.Forms.MessageBox.Show("İptal Edilen Tahsilat Bulunamadı.");
                }
                return;
            }
            // paymentsType keeps the type objects for the subtotal block; paymentTypeList keeps
            // just their names, so a detail's PaymentType - 1 picks its name.
            paymentsType = new ArrayList();
            ArrayList paymentTypeList = new ArrayList();
            paymentsType = DB.getPaymentTypes();
            for (int x = 0; x < paymentsType.Count; x++)
            {
                otemp = (DTO.clsPaymentTypes)paymentsType[x];
                paymentTypeList.Add(otemp.name);
            }

            int MiddleCounter = BodyStart;
            // Each heading is written on one row and underlined on the next. The ++ then -- keeps
            // the counter on the heading row, and only the last pair advances twice, leaving the
            // counter at BodyStart + 2 for the first record.
            printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter++, "T"); printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter--, "_");
            printEngine.WriteToLogicalPage(MiddleLeft + 3, MiddleCounter++, "Vade"); printEngine.WriteToLogicalPage(MiddleLeft + 3, MiddleCounter--, "__________");
            printEngine.WriteToLogicalPage(MiddleLeft + 15, MiddleCounter++, "Tutar"); printEngine.WriteToLogicalPage(MiddleLeft + 15, MiddleCounter--, "_______________");
            printEngine.WriteToLogicalPage(width - MiddleRight - (MiddleLeft + 15), MiddleCounter++, "Belge No");
            printEngine.WriteToLogicalPage(width - MiddleRight - (MiddleLeft + 15), MiddleCounter++, "_______________");

            for (int k = 0; k < PaymentDetail.Count; k++)
            {
                // Each payment takes two rows, a name line and a detail line. The check asks for
                // one extra row and breaks when MiddleCounter + 1 reaches height, so both rows
                // land on the same page. After a break only the header is redrawn, not the column
                // headings.
                CheckIfNeedToCreateForNewPage(ref MiddleCounter, height, BodyStart, outputType,1);
                int no = k + 1;
                oresult = (DTO.clsPaymentDetail)PaymentDetail[k];
                bravaNia.DTO.clsCustomer customer = null;
                // Customer is found through the payment's visit: VisitID is resolved with DB.Visit
                // and that result is passed to getCustomer.
                customer = DB.getCustomer(DB.Visit(oresult.VisitID));
              

                // Row number sits three columns left of MiddleLeft, a column the detail line
                // reuses for the payment-type initial.
                printEngine.WriteToLogicalPage(MiddleLeft - 3, MiddleCounter, no.ToString());

                printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter, customer.ExtCode.ToString().ToUpper());
                // With width 40, MiddleLeft 4, MiddleRight 2, row number 7 and ExtCode A123, the
                // test is Length < 40 - 9 - 2 + 1 = 30. Names of up to 29 characters print whole;
                // longer ones are cut to 29.
                if (customer.Name.ToString().Length < width - (MiddleLeft + no.ToString().Length + customer.ExtCode.ToString().Length) - MiddleRight + 1)
                {
                    printEngine.WriteToLogicalPage(MiddleLeft + customer.ExtCode.ToString().Length + 1, MiddleCounter++, customer.Name.ToString().ToUpper());
                }
                else
                {
                    printEngine.WriteToLogicalPage(MiddleLeft + customer.ExtCode.ToString().Length + no.ToString().Length + 1, MiddleCounter++, customer.Name.ToString().Substring(0, width - (MiddleLeft + customer.ExtCode.ToString().Length + no.ToString().Length) - MiddleRight).ToUpper());
                }


                

                // Amount is stored in hundredths: 12345 becomes 123.45, and the same rounded value
                // is added to the type's total below.
                double TMP = Common.Round(oresult.Amount * 0.01, 2);
                // Only the first letter of the type name is shown, the date text is cut to nine
                // characters, and document numbers longer than 13 characters are cut to 12.
                printEngine.WriteToLogicalPage(MiddleLeft - 3, MiddleCounter, paymentTypeList[oresult.PaymentType - 1].ToString().Substring(0, 1));
                printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter, oresult.PaymentDate.ToString().Substring(0, 9));
                printEngine.WriteToLogicalPage((width / 2) - (MiddleRight / 2) - 2, MiddleCounter, TMP.ToString());
                printEngine.WriteToLogicalPage(width - MiddleRight - (MiddleLeft + 2), MiddleCounter++, oresult.DocumenBeginNo.ToString().Length > 13 ? oresult.DocumenBeginNo.ToString().Substring(0, 12) : oresult.DocumenBeginNo.ToString());
                Total[(oresult.PaymentType) - 1] += Common.Round(oresult.Amount * 0.01, 2);
                // The shared field is advanced here too, even though this report breaks pages by
                // the local counter and height; the count carries into later passes.
                this.MiddleCounter++;
            }
            // Two blank rows before the totals; a check with zero extra rows breaks only when the
            // counter has already reached height.
            MiddleCounter += 2;
            CheckIfNeedToCreateForNewPage(ref MiddleCounter, height, BodyStart, outputType, 0);
            for (int signCounter = MiddleLeft; signCounter < width - MiddleRight - MiddleLeft; signCounter++)
            {
                printEngine.WriteToLogicalPage(signCounter, MiddleCounter, "_");
            }
            MiddleCounter++;
            // Asks for room for every subtotal line at once, so the per-type totals are not split
            // across pages.
            CheckIfNeedToCreateForNewPage(ref MiddleCounter, height, BodyStart, outputType, paymentsType.Count);
            for (int i = 0; i < paymentsType.Count; i++)
            {
                otemp = (DTO.clsPaymentTypes)paymentsType[i];
                printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter, otemp.name + " TOPLAMI ");
                printEngine.WriteToLogicalPage(MiddleLeft + 20, MiddleCounter, "= ");
                // Subtotals are right-aligned: the text starts at width - MiddleRight minus its
                // length, so its last character sits at column width - MiddleRight - 1.
                printEngine.WriteToLogicalPage(width - MiddleRight - Total[(otemp.id) - 1].ToString().Length, MiddleCounter++, Total[(otemp.id) - 1].ToString());
                GT += Total[i];
            }
            // Room for the closing rule before the grand total line.
            CheckIfNeedToCreateForNewPage(ref MiddleCounter, height, BodyStart, outputType, 1);
            for (int signCounter = MiddleLeft; signCounter < width - MiddleRight - MiddleLeft; signCounter++)
            {
                printEngine.WriteToLogicalPage(signCounter, MiddleCounter, "_");
            }
            printEngine.WriteToLogicalPage(MiddleLeft, ++MiddleCounter, "GENEL TOPLAM");
            printEngine.WriteToLogicalPage(MiddleLeft + 20, MiddleCounter, "= ");
            printEngine.WriteToLogicalPage(width - MiddleRight - GT.ToString().Length, MiddleCounter++, GT.ToString());


            // Last page of this pass is printed, or queued and shown in the preview; NewPage then
            // clears the logical page for whatever pass follows.
            if (outputType == OutputType.PrintOut)
            {
                printEngine.Print();
            }
            else
            {
                printEngine.AddToPreview();

            }
            if (outputType == OutputType.Preview)
            {

                printEngine.Preview(previewForms);
            }
            printEngine.NewPage();
        }
        /// <summary>
        /// Flushes the page when CurrentMiddleCount + AddColumnCount &gt;= PageHeightRowCount.
        /// Example: height 60, counter 58 and 2 rows wanted give 60 &gt;= 60. The page is output, a
        /// new one started, the counter reset to BodyStart through ref and the header redrawn. The
        /// caller then keeps writing on the new page with the updated counter.
        /// </summary>
        private void CheckIfNeedToCreateForNewPage(ref int CurrentMiddleCount, int PageHeightRowCount, int BodyStart, OutputType WhichOutType,int AddColumnCount)
        {
            if (CurrentMiddleCount + AddColumnCount >= PageHeightRowCount)
            {
                PageCounter++;
                if (WhichOutType == OutputType.PrintOut)
                {
                    printEngine.Print();
                }
                else
                {
                    printEngine.AddToPreview();
                }
                if (WhichOutType == OutputType.Preview)
                {
                    printEngine.Preview(previewForms);
                }
                printEngine.NewPage();
                CurrentMiddleCount = BodyStart;
                size = Header(HeaderLeft, HeaderTop, MiddleRight);
            }
        }
        ArrayList paymentsType;
        ArrayList previewForms;
        public bool warehouse;

        #region DEPO DETAYLI
        /// <summary>
        /// Lists one two-row entry per order: a customer line, then discount, net and document
        /// number. Net amounts are summed by pay term. Cancel goes to getOrderLists as -1 for
        /// normal and 1 for canceled orders. Page breaks and the totals block both run inside the
        /// loop, so an empty list writes only the headings and outputs no page.
        /// </summary>
        private void CustomerDependentSalesmanReport(OutputType outputType, int Cancel)
        {
            int MiddleCounter = BodyStart;
            // Keeps iPage's value at entry as the step added at every break.
            int HowManyTime = iPage;
            double OnlyCash = 0, OnlyCredit = 0;
            ArrayList Orders = null;
            Orders = DB.getOrderLists(Cancel);
            // The normal pass records its count; the canceled pass adds its own and stops with a
            // message only when both are zero.
            if (Cancel == -1)
            {
                orderCount = Orders.Count;
            }
            else if (Cancel == 1)
            {
                canceledOrders = Orders.Count;
                if(orderCount+canceledOrders==0)
                {
                 System.Windows.Forms.MessageBox.Show("Rapor kaydı bulunamadı.");
                 return;
                }
            }

            printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter++, "Iskonto");
            printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter--, "_______________");
            printEngine.WriteToLogicalPage(MiddleLeft + 13, MiddleCounter++, "Net");
            printEngine.WriteToLogicalPage(MiddleLeft + 13, MiddleCounter--, "_______________");
            printEngine.WriteToLogicalPage(width - MiddleRight - MiddleLeft - 15, MiddleCounter++, "Belge");
            printEngine.WriteToLogicalPage(width - MiddleRight - MiddleLeft - 15, MiddleCounter++, "_______________");
            for (int i = 0; i < Orders.Count; i++)
            {
                int no = i + 1;
                string noS = no.ToString() + ".";
                DTO.clsOrderList order = (DTO.clsOrderList)Orders[i];
                bravaNia.DTO.clsCustomer customer = null;
                customer = DB.getCustomer(order.customerID);

                printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter, noS);
                printEngine.WriteToLogicalPage(MiddleLeft + noS.Length, MiddleCounter, customer.ExtCode.ToString());
                // The limit here is width - (MiddleLeft + noS length + ExtCode length +
                // MiddleRight). With width 40, MiddleLeft 4, MiddleRight 2, "7." and A123 that
                // gives 40 - 12 = 28: names shorter than 28 print whole, others are cut to 28
                // characters.
                if (customer.Name.ToString().Length < width - (MiddleLeft + noS.Length + customer.ExtCode.ToString().Length + MiddleRight))
                {
                    printEngine.WriteToLogicalPage(MiddleLeft + customer.ExtCode.ToString().Length + noS.Length + 1, MiddleCounter++, customer.Name.ToString().ToUpper());
                }
                else
                {
                    printEngine.WriteToLogicalPage(MiddleLeft + customer.ExtCode.ToString().Length + noS.Length +1 , MiddleCounter++, customer.Name.ToString().Substring(0, width - (MiddleLeft + noS.Length + customer.ExtCode.ToString().Length + MiddleRight)).ToUpper());
                }
                
                double discounts = 0;
                double rPrice = 0;
                double rVat = 0;
                string[] rtempoverall = { "","","","","","","",""};
                int rTemp = 0;
                double rOverTemp = 0;
                double rDiscounts = 0;
                double rOverAllVat = 0;
                double lastresult = 0;
                double Balance = 0;

                // Net is the cost after overall discounts plus its VAT, and the discount column
                // shows cost before discounts minus cost after overall discounts; both are rounded
                // to two places before printing.
                Balance = Convert.ToDouble(order.rCostAfterOverAll) + Convert.ToDouble(order.rVatAfterOverAll);
                rVat = Convert.ToDouble(order.rCostBeforeDiscounts) - Convert.ToDouble(order.rCostAfterOverAll);
                for (int k = 0; k < order.order.Count; k++)
                {
                    DTO.clsOrderDetail orderDetail = (DTO.clsOrderDetail)order.order[k];
                    if (orderDetail.OrderDetailType == 1 
                     || orderDetail.OrderDetailType == 20 
                     || orderDetail.OrderDetailType == 21)
                    {
                        rPrice = rPrice + orderDetail.Amount * 0.01 * Common.Round(orderDetail.ProductPrice * 0.000001, 2);
                        discounts = discounts + orderDetail.Amount * 0.01 * Common.Round(orderDetail.ProductPrice * 0.000001, 2) * ((orderDetail.VatPer * 0.01) / 100);
                    }
                    else
                    {
                        double _x = Common.Round(orderDetail.TotalPrice * 1e-06 / (orderDetail.ProductPrice * 1e-06), 3);
                        double _temp = _x * 100;
                        double result = Common.Round(orderDetail.ProductPrice * 1e-06, 2);
                        double last = Common.Round(_temp * 0.01 * result, 2) * -1;
                        if (orderDetail.ProductID != 0)
                        {
                            rOverTemp = rOverTemp + last;
                            rOverAllVat = rOverAllVat + (last * ((orderDetail.VatPer * 0.01) / 100));
                        }
                        else
                        {
                            rtempoverall[rTemp] = orderDetail.Amount.ToString();
                            rTemp++;
                        }
                    }
                }
                double before = rPrice;
                double[] result2 = new double[8];
                for (int i2 = 0; i2 < rTemp; i2++)
                {
                    result2[i2] = (before) * (double.Parse(rtempoverall[i2]) / 100);
                    before = before * ((100 - double.Parse(rtempoverall[i2])) / 100);
                    discounts = discounts - (discounts * (double.Parse(rtempoverall[i2]) / 100));
                    lastresult = lastresult + result2[i2];
                }
                rDiscounts = Common.Round(rOverAllVat, 2) + Common.Round(rOverTemp, 2);
                lastresult = Common.Round(lastresult, 2);
                double r2eski = Common.Round((rPrice - lastresult), 2);
                double r1 = Common.Round(discounts, 2);
                double rOver = Common.Round(rOverTemp, 2);
                Balance = Common.Round(Balance, 2);
                rVat = Common.Round(rVat, 2);


                printEngine.WriteToLogicalPage(MiddleLeft + 5, MiddleCounter, rVat.ToString());
                printEngine.WriteToLogicalPage(MiddleLeft + 13, MiddleCounter, Balance.ToString());
                printEngine.WriteToLogicalPage(width - MiddleRight - MiddleLeft - 15, MiddleCounter++, order.DocumentBeginNo.ToString());

                if (order.PayTermID == 1)
                {
                    OnlyCash += Balance;//ÖDEME ŞEKLİ PEŞİN İSE
                }
                if (order.PayTermID == 5)
                {
                    OnlyCredit += Balance;//ÖDEME ŞEKLİ VADELİ İSE
                }
                this.MiddleCounter++;

                // The field tally, not the local row counter, drives the break. Starting from zero
                // with iPage 30 and 50 orders, the break comes after the 30th order and iPage
                // becomes 60. With 20 orders the test 30 <= 19 fails and no break is taken.
                if (this.MiddleCounter == iPage && iPage <= Orders.Count - 1)
                {
                    PageCounter++;
                    iPage += HowManyTime;
                    if (outputType == OutputType.PrintOut)
                    {
                        printEngine.Print();
                    }
                    else
                    {
                        printEngine.AddToPreview();

                    }
                    if (outputType == OutputType.Preview)
                    {
                        printEngine.Preview(previewForms);

                    }
                    printEngine.NewPage();
                    MiddleCounter = BodyStart;
                    size = Header(HeaderLeft, HeaderTop, MiddleRight);
                }
                // After the last order the method writes two blank rows, a rule, the cash and
                // credit subtotals, another rule and their sum, then outputs the page. These rows
                // are not checked against the page height.
                if (i == Orders.Count - 1)
                {
                    PageCounter++;
                    MiddleCounter = MiddleCounter + 2;
                    for (int signCounter = MiddleLeft; signCounter < width - MiddleRight; signCounter++)
                    {
                        printEngine.WriteToLogicalPage(signCounter, MiddleCounter, "_");
                    }
                    MiddleCounter++;
                    printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter, "PESIN SATIS TOPLAMI");
                    printEngine.WriteToLogicalPage(width - MiddleRight - 14, MiddleCounter++, OnlyCash.ToString());
                    printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter, "VADELI SATIS TOPLAMI");
                    printEngine.WriteToLogicalPage(width - MiddleRight - 14, MiddleCounter++, OnlyCredit.ToString());
                    for (int signCounter = MiddleLeft; signCounter < width - MiddleRight; signCounter++)
                    {
                        printEngine.WriteToLogicalPage(signCounter, MiddleCounter, "_");
                    }
                    MiddleCounter++;
                    // The overall sales total is cash plus credit only; orders with any other
                    // PayTermID add to neither subtotal.
                    rPrice = OnlyCash + OnlyCredit;
                    rPrice = Common.Round(rPrice, 2);
                    printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter, "SATIS TOPLAMI");
                    printEngine.WriteToLogicalPage(width - MiddleRight - 14, MiddleCounter++, rPrice.ToString());
                    if (outputType == OutputType.PrintOut)
                    {
                        printEngine.Print();
                    }
                    else
                    {
                        printEngine.AddToPreview();

                    }
                    if (outputType == OutputType.Preview)
                    {
                        printEngine.Preview(previewForms);

                    }
                    printEngine.NewPage();
                }
            }


        }
        #endregion
        #region // STOK RAPORU
        /// <summary>
        /// Lists each van product with its stock split into packs and loose units, and totals the
        /// stock's value at current prices. Serves both type 2 and type 3; only type 2 gets the
        /// extra header lines and document numbering.
        /// </summary>
        private void StockReport(OutputType outputType)
        {
            int MiddleCounter = BodyStart;
            int HowManyTime = iPage;
            int QuantityTotal = 0;
            double StatusTotal = 0;
            double ManStatusTotal = 0;
            ArrayList products = DB.getVanProducts();
            if (products.Count == 0)
            {
                // An empty product list shows a message and returns before any heading or page
                // output.
                System.Windows.Forms.MessageBox.Show("Rapor kaydı bulunamadı.");
                return;
            }

            printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter++, "URUN ADI");
            printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter--, "_______________");
            printEngine.WriteToLogicalPage(width - MiddleRight - 14, MiddleCounter++, "YUKLENEN");
            printEngine.WriteToLogicalPage(width - MiddleRight - 14, MiddleCounter++, "_________________");
            for (int i = 0; i < products.Count; i++)
            {
                DTO.clsProduct product = (DTO.clsProduct)products[i];
                int Quantity = DB.getVanStock(product.ID);
                double PackK = Common.Round(product.ContentAmount,2);
                string ProdName = product.Name + " " + PackK.ToString();
                int k = 0;
                int m = 0;
                // Unit2X holds units per pack times 100, so Unit2X/100 is the pack size in whole
                // units. Example: Unit2X 1200 and Quantity 30 give pack size 12, k = 2 packs and m
                // = 6 units. With Unit2X 0, k stays 0 and m is the whole quantity.
                if (product.Unit2X != 0)
                {
                    k = Quantity / (product.Unit2X/100);
                }
                m = Quantity - k * (product.Unit2X/100);
                printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter, ProdName);
                printEngine.WriteToLogicalPage(width - MiddleRight - 14, MiddleCounter, k.ToString());
                printEngine.WriteToLogicalPage(width - MiddleRight - 10, MiddleCounter, "Packet");
                printEngine.WriteToLogicalPage(width - MiddleRight - 3, MiddleCounter, m.ToString());
                printEngine.WriteToLogicalPage(width - MiddleRight, MiddleCounter++, "Adet");

                // Packs and loose units are summed separately and never converted into each other,
                // so the total line can show more loose units than one pack holds.
                QuantityTotal += m;
                StatusTotal += k;
                // Price is held in millionths: it is scaled by 0.000001, rounded to five places
                // and multiplied by the full unit quantity; the sum is rounded to two places only
                // at the end.
                ManStatusTotal += Common.Round(DB.getPrice(product.ID) * 0.000001, 5) * Quantity;
                this.MiddleCounter++;
                // Same break rule as the sales report, counting one per product.
                if (this.MiddleCounter == iPage && iPage <= products.Count - 1)
                {

                    PageCounter++;
                    iPage += HowManyTime;
                    if (outputType == OutputType.PrintOut)
                    {
                        printEngine.Print();
                    }
                    else
                    {
                        printEngine.AddToPreview();

                    }
                    if (outputType == OutputType.Preview)
                    {
                        printEngine.Preview(previewForms);
                    }
                    printEngine.NewPage();
                    MiddleCounter = BodyStart;
                    size = Header(HeaderLeft, HeaderTop, MiddleRight);
                }
                if (i == products.Count - 1)
                {
                    MiddleCounter++;
                    ManStatusTotal = Common.Round(ManStatusTotal, 2);
                    printEngine.WriteToLogicalPage(width - MiddleRight - 30, MiddleCounter, "TOPLAM :");
                    printEngine.WriteToLogicalPage(width - MiddleRight - 14, MiddleCounter++, StatusTotal.ToString() + " Pk " + QuantityTotal.ToString() + " Ad.");
                    printEngine.WriteToLogicalPage(width - MiddleRight - 30, MiddleCounter, "TOPLAM FIYAT  : ");
                    printEngine.WriteToLogicalPage(width - MiddleRight - 14, MiddleCounter, ManStatusTotal.ToString());
                    printEngine.WriteToLogicalPage(width - MiddleRight - 5, MiddleCounter, "TL");
                    
                    
                    // Only a real print of a type 2 report consumes document numbers; a preview
                    // leaves them untouched.
                    if (outputType == OutputType.PrintOut)
                    {
                        printEngine.Print();
                        if (TypeOfReport == 2)
                        {
                            // End number = DocNo + PageCounter, and PageCounter counts breaks
                            // only. A one-page report with DocNo 100 records 100 as its end number
                            // and sets the current number to 101; after two breaks it records 102
                            // and sets 103. The prefixed and postfixed text is passed with
                            // tblVanStock, the ID column and VanStockId.
                            long x = DocNo + PageCounter;
                            DB.UpdateDocumentEndNo("tblVanStock", "ID", DB.GetDocumentPrePostFix(3, "Prefix").ToString() + x.ToString() + DB.GetDocumentPrePostFix(3, "Postfix").ToString(), VanStockId, DB.GetDocumentPrePostFix(3, "Prefix").ToString(), DB.GetDocumentPrePostFix(3, "Postfix").ToString());
                            DB.UpdateDocumentCurrentNo(3, DocNo + (PageCounter + 1));
                        }
                    }
                    else
                    {
                        printEngine.AddToPreview();

                    }
                    if (outputType == OutputType.Preview)
                    {
                        printEngine.Preview(previewForms);

                    }
                    printEngine.NewPage();
                    
                }
            }


        }
        #endregion
        #region // BALANCE REPORT
        /// <summary>
        /// Lists each customer whose rounded balance is at least 0.05 either way and totals the
        /// printed balances.
        /// </summary>
        private void BalanceReport(OutputType outputType)
        {
            int MiddleCounter = BodyStart;
            int HowManyTime = iPage;
            double BalanceTotal = 0;
            ArrayList customers = DB.getCustomers();
            bool nojump = false;
            if (customers.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Rapor kaydı bulunamadı.");
                return;
            }
            printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter, "MUSTERI KOD");
            printEngine.WriteToLogicalPage(MiddleLeft + 15, MiddleCounter, "MUSTERI");
            printEngine.WriteToLogicalPage(width - MiddleRight - 5, MiddleCounter++, "BALANS");
            // Heading rule runs from MiddleLeft through width - MiddleRight - MiddleLeft
            // inclusive.
            for (int j = MiddleLeft; j <= width - MiddleRight - MiddleLeft; j++)
            {
                printEngine.WriteToLogicalPage(j, MiddleCounter, "_");
            }
            MiddleCounter++;
            for (int i = 0; i < customers.Count; i++)
            {
                DTO.clsCustomer customer = (DTO.clsCustomer)customers[i];
                double Balance = Common.Round(customer.Balance,2) ;
                // The test uses the rounded balance, so 0.05 and -0.05 are printed and 0.04 is
                // skipped. A near-zero last customer is not printed, but nojump lets the loop
                // reach the closing block so the total still appears.
                if (Balance > -0.05 && Balance < 0.05)
                {
                    if (i == customers.Count - 1)
                    {
                        nojump = true;
                    }
                    else
                    {
                        continue;
                    }
                    
                }
                if (!nojump)
                {
                    BalanceTotal += Balance;
                    printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter, customer.ExtCode.ToString());

                    // Names are cut to leave room for the balance text and one space. With width
                    // 40, MiddleLeft 4, MiddleRight 2 and balance "123.45", the limit is 40 - (4 +
                    // 15 + 2 + 6 + 1) = 12 characters.
                    if(customer.Name.Length<=width-(MiddleLeft+15+MiddleRight+Balance.ToString().Length+1))
                    {
                        printEngine.WriteToLogicalPage(MiddleLeft + 15, MiddleCounter, customer.Name.ToString());
                    }
                    else
                    {
                        int n = Balance.ToString().Length;
                        printEngine.WriteToLogicalPage(MiddleLeft + 15, MiddleCounter , customer.Name.Substring(0,width-(MiddleLeft+15+MiddleRight+n+1)).ToString());
                    }
                    printEngine.WriteToLogicalPage(width - MiddleRight - 5, MiddleCounter++, Balance.ToString());
                    this.MiddleCounter++;
                    // Same break rule as the other reports, counting only customers that were
                    // printed.
                    if (this.MiddleCounter == iPage && iPage <= customers.Count - 1)
                    {
                        PageCounter++;
                        iPage += HowManyTime;
                        if (outputType == OutputType.PrintOut)
                        {
                            printEngine.Print();
                        }
                        else
                        {
                            printEngine.AddToPreview();

                        }
                        if (outputType == OutputType.Preview)
                        {
                            printEngine.Preview(previewForms);

                        }
                        printEngine.NewPage();
                        MiddleCounter = BodyStart;
                        size = Header(HeaderLeft, HeaderTop, MiddleRight);
                    }
                }
                // Runs on the last customer whether or not it was printed; the total line is
                // written without checking the page height.
                if (i == customers.Count - 1)
                {
                    MiddleCounter++;
                    for (int j = MiddleLeft; j < width - MiddleRight; j++)
                    {
                        printEngine.WriteToLogicalPage(j, MiddleCounter, "_");
                    }
                    MiddleCounter++;
                    printEngine.WriteToLogicalPage(MiddleLeft, MiddleCounter, "TOPLAM BALANS: " + BalanceTotal.ToString());
                    if (outputType == OutputType.PrintOut)
                    {
                        printEngine.Print();
                    }
                    else
                    {
                        printEngine.AddToPreview();

                    }
                    if (outputType == OutputType.Preview)
                    {
                        printEngine.Preview(previewForms);

                    }
                    printEngine.NewPage();
                }
            }
        }
        #endregion
    }
}
