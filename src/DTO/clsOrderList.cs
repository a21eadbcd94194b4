/*
 * Holds one order's header data and its line items, and computes the order totals from those
 * items. Lines are clsOrderDetail objects in the untyped order list. calculateTotal walks them
 * and, for each index, calls getOrderVat and getOrderNet, which apply the order-level discountPer
 * and payTermPer before VAT. Rates are scaled integers where 10000 means 100%, and every step uses
 * integer division, so results truncate. The totals are stored fields that change only when
 * calculateTotal runs, so it must be called again after lines or rates change. The flag methods
 * pack yes/no facts into OrderType as bits.
 */
using System;
using System.Collections;
using bravaNia.Utils;

namespace bravaNia.DTO
{
	public class clsOrderList
	{
		/// <summary>
		/// ReturnSentWait values: 0 sent, 1 open for sending, 2 read only. InvoiceState is the
		/// Settings.OrderState of invoice mode.
		/// </summary>
		public const int Sent = 0;
		public const int OpenForSend = 1;
		public const int ReadOnly = 2;
		public const int InvoiceState = -1;

		/// <summary>
		/// Items are cast to clsOrderDetail on every read, so any other object in this list makes
		/// the total methods throw InvalidCastException.
		/// </summary>
		public ArrayList order;
		private int m_selectedCampaignId=-1;

		public clsOrderList()
		{
			order = new ArrayList(10);
			m_ID = -1;
			m_totalprice = 0;
			m_discountPer = 0;
			m_payTermPer = 0;
			m_orderType = 0;
			// A new order starts as OpenForSend (1), with ID -1 and all rates at zero.
			m_returnSentWait = 1;
		}

		public void calculateTotal()
		{

			// All five totals are reset first, so repeated calls recompute from the lines instead
			// of accumulating.
			m_netPrice = 0;
			m_totalDiscount = 0;
			m_totalVat = 0;
			m_totalprice = 0;
            m_totalCase = 0;
      		for (int i=0;i<order.Count;i++)
			{
				m_totalprice+=System.Convert.ToInt64(((clsOrderDetail)order[i]).TotalPrice);	
				m_totalVat+=getOrderVat(i);
				m_netPrice+=getOrderNet(i);
                // Each line's case count is Amount times SelectedUnitX divided by 10000, truncated
                // per line. Amount 24 with SelectedUnitX 834 gives 20016 / 10000 = 2.
                m_totalCase += System.Convert.ToInt32(((clsOrderDetail)order[i]).Amount) * ((clsOrderDetail)order[i]).SelectedUnitX / 10000; 
			}
			// For non-negative values getOrderNet is exactly the discounted pre-VAT amount plus
			// getOrderVat, so totalDiscount is the sum of TotalPrice minus the sum of discounted
			// pre-VAT amounts. For one line with TotalPrice 10000, VAT 1539 and net 10089, that
			// gives 1450.
			m_totalDiscount=m_totalprice+m_totalVat-m_netPrice;

		}
		/// <summary>
		/// The line's NetPrice is reduced by the order discount, then by the payment-term rate, and
		/// VAT is taken from what remains. NetPrice 10000, discountPer 1000, payTermPer 500 and
		/// VatPer 1800 give 9000, then 8550, then VAT 1539. Ndx must be a valid index into order.
		/// </summary>
		public long getOrderVat(int Ndx)
		{
			long total =System.Convert.ToInt64(((clsOrderDetail)order[Ndx]).NetPrice)*(10000-m_discountPer)/10000L;
			long total2 =total*(10000-m_payTermPer)/10000L;
			long totalvat = total2*((clsOrderDetail)order[Ndx]).VatPer/10000L;
			
			return  totalvat;
			
		}

		/// <summary>
		/// Runs the same two reductions as getOrderVat, then adds VAT in one multiplication by
		/// VatPer + 10000. The example there yields 8550 * 11800 / 10000 = 10089.
		/// </summary>
		public long getOrderNet(int Ndx)
            {
                long total = System.Convert.ToInt64(((clsOrderDetail)order[Ndx]).NetPrice) * (10000 - m_discountPer) / 10000L;
                long total2 = total * (10000 - m_payTermPer) / 10000L;

                long totalvat = total2 * (((clsOrderDetail)order[Ndx]).VatPer + 10000) / 10000L;
                return totalvat;
            }


		/// <summary>
		/// The total properties have public setters, but the next calculateTotal overwrites
		/// whatever was set.
		/// </summary>
		private long m_netPrice;
		public long netPrice
		{
			get{return m_netPrice;}
			set{m_netPrice = value;}
		}

		private long m_totalDiscount;
		public long totalDiscount
		{
			get{return m_totalDiscount;}
			set{m_totalDiscount = value;}
		}

		private long m_totalVat;
		public long totalVat
		{
			get{return m_totalVat;}
			set{m_totalVat = value;}
		}

		private long m_totalprice;
		public long totalPrice
		{
			get{return m_totalprice;}
			set{m_totalprice = value;}
		}

		private int m_totalCase;
		public int totalCase
		{
			get{return m_totalCase;}
			set{m_totalCase = value;}
		}

		private int m_discountPer;
		public int discountPer
		{
			get{return m_discountPer;}
			set{m_discountPer = value;}
		}

		private int m_payTermPer;
		public int payTermPer
		{
			get{return m_payTermPer;}
			set{m_payTermPer = value;}
		}

		private string m_orderDate;
		public string orderDate
		{
			get{return m_orderDate;}
			set{m_orderDate = value;}
		}

		private string m_shipDate;
		public string ShipDate
		{
			get{return m_shipDate;}
			set{m_shipDate = value;}
		}

		private int m_customerID;
		public int customerID
		{
			get{return m_customerID;}
			set{m_customerID = value;}
		}

		private int m_ID;
		public int ID
		{
			get{return m_ID;}
			set{m_ID = value;}
		}

		private int m_payTermID;
		public int PayTermID
		{
			get{return m_payTermID;}
			set{m_payTermID = value;}
		}

		private int m_returnSentWait;
		public int ReturnSentWait
		{
			get{return m_returnSentWait;}
			set{m_returnSentWait = value;}
		}

		private int m_orderType;
		public int OrderType
		{
			get{return m_orderType;}
			set{m_orderType = value;}
		}

		private int m_currencyID;
		public int CurrencyID
		{
			get{return m_currencyID;}
			set{m_currencyID = value;}
		}

		public int SelectedCampaignId
		{
			get{return m_selectedCampaignId;}
			set{m_selectedCampaignId = value;}
		}
		
		private int m_orderState;
		public int orderState
		{
			get{return m_orderState;}
			set{m_orderState = value;}
		}

		private string m_doc_begin_no;
		public string DocumentBeginNo
		{
			get{return m_doc_begin_no;}
			set{m_doc_begin_no = value;}
		}

		private string m_doc_end_no;
		public string DocumentEndNo
		{
			get{return m_doc_end_no;}
			set{m_doc_end_no = value;}
		}

		private int m_cancel;
		public int Cancel
		{
			get{return m_cancel;}
			set{m_cancel = value;}
		}

		private int m_orderTypeId;
		public int OrderTypeId
		{
			get{return m_orderTypeId;}
			set{m_orderTypeId = value;}
		}
        /// <summary>
        /// Warehousetype, the group codes, the selected company and sub-company, dueDay and
        /// BackOrderReasonTypeID start at -1. Their siblings without initializers start at 0 or
        /// null.
        /// </summary>
        private int m_warehousetype = -1;
	        
		public int Warehousetype
		{
			get{return m_warehousetype;}
			set{m_warehousetype = value;}
		}

		private int m_wareHouseId;
		public int wareHouseId
		{
			get{return m_wareHouseId;}
			set{m_wareHouseId = value;}
		}

		private string m_ExtDocumentNo;
		public string ExtDocumentNo
		{
			get{return m_ExtDocumentNo;}
			set{m_ExtDocumentNo = value;}
		}

		private string m_PartyNo;
		public string PartyNo
		{
			get{return m_PartyNo;}
			set{m_PartyNo = value;}
		}
		
		private double m_rCostBeforeDiscounts;
		public double rCostBeforeDiscounts
		{
			get{return m_rCostBeforeDiscounts;}
			set{m_rCostBeforeDiscounts=value;}
		}

		private double m_rVatBeforeDiscounts;
		public double rVatBeforeDiscounts
		{
			get{return m_rVatBeforeDiscounts;}
			set{m_rVatBeforeDiscounts=value;}
		}

		private double m_rRCostAfterOveritemDiscounts;
		public double rRCostAfterOveritemDiscounts
		{
			get{return m_rRCostAfterOveritemDiscounts;}
			set{m_rRCostAfterOveritemDiscounts=value;}
		}

		private double m_rRVatAfterOveritemDiscounts;
		public double rRVatAfterOveritemDiscounts
		{
			get{return m_rRVatAfterOveritemDiscounts;}
			set{m_rRVatAfterOveritemDiscounts=value;}
		}

		private double m_rCostAfterOverAll;
		public double rCostAfterOverAll
		{
			get{return m_rCostAfterOverAll;}
			set{m_rCostAfterOverAll=value;}
		}

		private double m_rVatAfterOverAll;
		public double rVatAfterOverAll
		{
			get{return m_rVatAfterOverAll;}
			set{m_rVatAfterOverAll=value;}
		}

		private double m_grandtotal;
		public double Grandtotal
        {
            get {
                return m_grandtotal; }
			set
			{
				m_grandtotal=value;
				
			}
		}

        private double m_myGrandTotal;
       
        /// <summary>
        /// dueDay reads m_dueDay, which is declared further down with a default of -1.
        /// </summary>
        public int dueDay
        {
            get { return m_dueDay; }
            set { m_dueDay = value; }
        }

        private int m_shipType;
        public int ShipType
        {
            get { return m_shipType; }
            set { m_shipType = value; }
        }

        private string m_dueDate;
        public string dueDate
        {
            get { return m_dueDate; }
            set { m_dueDate = value; }
        }


        private double _grandtotalwithoutvatincludepricecalculation;

        /// <summary>
        /// The getter sums rCostAfterOverAll and rVatAfterOverAll and stores the sum in the backing
        /// field on every read. With no setter, the value always follows those two properties.
        /// </summary>
        public double Grandtotalwithoutvatincludepricecalculation
        {
            get {
                return _grandtotalwithoutvatincludepricecalculation=this.m_rCostAfterOverAll + this.m_rVatAfterOverAll;
            }
        }
        private string m_customerDocumentBeginNo = "";
        public string CustomerDocumentBeginNo
        {
            get { return m_customerDocumentBeginNo; }
            set { m_customerDocumentBeginNo = value; }
        }

        private int m_groupCode1 = -1;
        public int GroupCode1
        {
            get { return m_groupCode1; }
            set { m_groupCode1 = value; }
        }

        private int m_groupCode2 = -1;
        public int GroupCode2
        {
            get { return m_groupCode2; }
            set { m_groupCode2 = value; }
        }

        private int m_groupCode3 = -1;
        public int GroupCode3
        {
            get { return m_groupCode3; }
            set { m_groupCode3 = value; }
        }

        private int m_groupCode4 = -1;
        public int GroupCode4
        {
            get { return m_groupCode4; }
            set { m_groupCode4 = value; }
        }

        private int m_groupCode5 = -1;
        public int GroupCode5
        {
            get { return m_groupCode5; }
            set { m_groupCode5 = value; }
        }

        private int m_groupCode6 = -1;
        public int GroupCode6
        {
            get { return m_groupCode6; }
            set { m_groupCode6 = value; }
        }

        private int m_groupCode7 = -1;
        public int GroupCode7
        {
            get { return m_groupCode7; }
            set { m_groupCode7 = value; }
        }

        private int m_groupCode8 = -1;
        public int GroupCode8
        {
            get { return m_groupCode8; }
            set { m_groupCode8 = value; }
        }

        private int m_groupCode9 = -1;
        public int GroupCode9
        {
            get { return m_groupCode9; }
            set { m_groupCode9 = value; }
        }

        private int m_groupCode10 = -1;
        public int GroupCode10
        {
            get { return m_groupCode10; }
            set { m_groupCode10 = value; }
        }

        private string m_uniqueid = "";
        public string Uniqueid
        {
            get { return m_uniqueid; }
            set { m_uniqueid = value; }
        }

        private int m_backOrderReasonTypeId = -1;
        public int BackOrderReasonTypeID
        {
            get { return m_backOrderReasonTypeId; }
            set { m_backOrderReasonTypeId = value; }
        }

        private int m_dueDay = -1;

        private string m_enddocumentprefix = "";
        public string Enddocumentprefix
        {
            get { return m_enddocumentprefix; }
            set { m_enddocumentprefix = value; }
        }

        private string m_enddocumentpostfix = "";
        public string Enddocumentpostfix
        {
            get { return m_enddocumentpostfix; }
            set { m_enddocumentpostfix = value; }
        }

        private string m_begindocumentpostfix = "";
        public string BeginDocumentPostfix
        {
            get { return m_begindocumentpostfix; }
            set { m_begindocumentpostfix = value; }
        }

        private string m_begindocumentprefix = "";
        public string BeginDocumentPrefix
        {
            get { return m_begindocumentprefix; }
            set { m_begindocumentprefix = value; }
        }

        private int m_selectedCompanyId = -1;
        public int SelectedCompanyID
        {
            get { return m_selectedCompanyId; }
            set { m_selectedCompanyId = value; }
        }

        private int m_selectedSubCompanyId = -1;
        public int SelectedSubCompanyID
        {
            get { return m_selectedSubCompanyId; }
            set { m_selectedSubCompanyId = value; }
        }


        #region order flag encode
        // **************************************************************
        // Bilgi kodlama başlangıç

        public void setHasNewCustomer()
        {
            // Rounding down to an even number and adding 1 sets bit 0 while keeping every higher
            // bit, so repeated calls leave the value unchanged.
            m_orderType = m_orderType / 2 * 2 + 1; // new customer flag on
        }

        public void setOutOfRouteCustomer()
        {
            // The quotient step keeps bits 2 and up, % 2 keeps bit 0, and + 2 sets bit 1. From 5
            // this gives 4 + 1 + 2 = 7, and calling it again on 7 still gives 7.
            m_orderType = m_orderType / 4 * 4 + m_orderType % 2 + 2; // out of route customer flag on
        }

        public void setHasRiskLimit()
        {
            // Same pattern one bit higher: the quotient keeps bits 3 and up, % 4 keeps bits 0 and
            // 1, and + 4 sets bit 2.
            m_orderType = m_orderType / 8 * 8 + m_orderType % 4 + 4; // risk limit flag on
        }
        
        public void setHasStokWarning()
        {
            // Sets bit 3. From 7 this gives 0 + 7 + 8 = 15.
            m_orderType = m_orderType / 16 * 16 + m_orderType % 8 + 8; // stokflag on
        }

        public void setHasFree()
        {
            m_orderType = m_orderType / 32 * 32 + m_orderType % 16 + 16; // free product is in the order
        }

        public void setHasDiscount()
        {
            // Sets bit 5. For a non-negative OrderType, each of these setters equals OR-ing in its
            // power of two.
            m_orderType = m_orderType / 64 * 64 + m_orderType % 32 + 32; // discount flag on
        }

        // Bilgi kodlama Bitiş
        // **************************************************************
        #endregion

    }
}
