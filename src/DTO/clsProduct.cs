/*
 * Describes one product as plain properties over private fields: identity and codes, VAT settings,
 * five units with paired int values for units 2 to 5, price limits, ten group codes and order
 * quantities. Nothing here validates, converts or computes a value; each getter returns its field
 * as last set. The field defaults decide what an untouched object reports, so callers that fill
 * only some properties need to know them.
 */
namespace bravaNia.DTO
{
	/// <summary>
    /// Summary description for Product.
	/// </summary>
	public class clsProduct
	{
		public clsProduct()
		{
		}

        /// <summary>
        /// CurrencyID is the only int field that starts at 1, so callers that never set it get 1
        /// rather than 0.
        /// </summary>
        private int m_CurrencyID = 1; // burası default 1 olmalı.
        /// <summary>
        /// VatAmount is a decimal and Price is a long. No member converts between them or derives
        /// either one from VatPer or VatIncluded.
        /// </summary>
        public decimal VatAmount
        {
            get { return m_vatAmount; }
            set { m_vatAmount = value; }
        }

        public bool VatIncluded
        {
            get { return m_VatIncluded; }
            set { m_VatIncluded = value; }
        }

        /// <summary>
        /// The down and up limits are stored as given. Nothing checks that the down limit is below
        /// the up limit or relates either limit to Price.
        /// </summary>
        public decimal PriceModifyDownLimit
        {
            get
            {
                return m_priceModifyDownLimit;
            }
            set
            {
                m_priceModifyDownLimit = value;
            }
        }

        public decimal PriceModifyUpLimit
        {
            get
            {
                return m_priceModifyUpLimit;
            }
            set
            {
                m_priceModifyUpLimit = value;
            }
        }


        private int m_ID;
        private string m_ExtCode;
        private string m_SpeCode;
        private string m_CyphCode;
        private int m_GroupID;
        private int m_AlternativeID;
        private string m_Name;
        private int m_VatID;
        private int m_VatPer;

        /// <summary>
        /// Units 2 to 5 each pair a string field with an int field of the same number, while Unit1
        /// has no int partner. All of them start at null or 0.
        /// </summary>
        private int m_UnitID;
        private string m_Unit1;
        private string m_Unit2;
        private int m_Unit2X;
        private string m_Unit3;
        private int m_Unit3X;
        private string m_Unit4;
        private int m_Unit4X;
        private string m_Unit5;

        private int m_Unit5X;

        private int m_Quota;
        private int m_StockAlert;

        private long m_Price;

        private double m_ContentAmount;

        /// <summary>
        /// All ten group codes start at -1 rather than 0, so a fresh object reports -1 for every
        /// group it was never given.
        /// </summary>
        private int m_GroupCode1 = -1;
        private int m_GroupCode2 = -1;
        private int m_GroupCode3 = -1;
        private int m_GroupCode4 = -1;
        private int m_GroupCode5 = -1;
        private int m_GroupCode6 = -1;
        private int m_GroupCode7 = -1;
        private int m_GroupCode8 = -1;
        private int m_GroupCode9 = -1;
        private int m_GroupCode10 = -1;

        /// <summary>
        /// Exposed as the int property isHighLight rather than as a bool, so any int value can be
        /// stored.
        /// </summary>
        private int m_HighLight;

        private int m_ExtType;

        /// <summary>
        /// A single string that this class neither splits nor checks against Unit1 to Unit5.
        /// </summary>
        private string m_AllowedSalesUnits;
        /// <summary>
        /// VatIncluded starts false and the decimal VAT and limit fields start at 0.
        /// </summary>
        private bool m_VatIncluded;
        private decimal m_vatAmount;
        private int m_minimumOrderQuantity;
        private int m_orderQuantityFactor;
        private int m_vanStock;
        private decimal m_priceModifyDownLimit;
        private decimal m_priceModifyUpLimit;
        /// <summary>
        /// Starts at -1, like the group codes, rather than 0.
        /// </summary>
        private int m_companyID = -1;

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public int GroupID
        {
            get { return m_GroupID; }
            set { m_GroupID = value; }
        }

        public int AlternativeID
        {
            get { return m_AlternativeID; }
            set { m_AlternativeID = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int VatPer
        {
            get { return m_VatPer; }
            set { m_VatPer = value; }
        }

        public int VatID
        {
            get { return m_VatID; }
            set { m_VatID = value; }
        }

        public int UnitID
        {
            get { return m_UnitID; }
            set { m_UnitID = value; }
        }

        public string Unit1
        {
            get { return m_Unit1; }
            set { m_Unit1 = value; }
        }

        public string Unit2
        {
            get { return m_Unit2; }
            set { m_Unit2 = value; }
        }

        public int Unit2X
        {
            get { return m_Unit2X; }
            set { m_Unit2X = value; }
        }

        public string Unit3
        {
            get { return m_Unit3; }
            set { m_Unit3 = value; }
        }

        public int Unit3X
        {
            get { return m_Unit3X; }
            set { m_Unit3X = value; }
        }

        public string Unit4
        {
            get { return m_Unit4; }
            set { m_Unit4 = value; }
        }

        public int Unit4X
        {
            get { return m_Unit4X; }
            set { m_Unit4X = value; }
        }

        public string Unit5
        {
            get { return m_Unit5; }
            set { m_Unit5 = value; }
        }

        public int Unit5X
        {
            get { return m_Unit5X; }
            set { m_Unit5X = value; }
        }

        public int Quota
        {
            get { return m_Quota; }
            set { m_Quota = value; }
        }

        public int StockAlert
        {
            get { return m_StockAlert; }
            set { m_StockAlert = value; }
        }

        public long Price
        {
            get { return m_Price; }
            set { m_Price = value; }
        }

        public string ExtCode
        {
            get { return m_ExtCode; }
            set { m_ExtCode = value; }
        }

        public string SpeCode
        {
            get { return m_SpeCode; }
            set { m_SpeCode = value; }
        }

        public string CyphCode
        {
            get { return m_CyphCode; }
            set { m_CyphCode = value; }
        }

        public int CurrencyID
        {
            get { return m_CurrencyID; }
            set { m_CurrencyID = value; }
        }

        public double ContentAmount
        {
            get { return m_ContentAmount; }
            set { m_ContentAmount = value; }
        }

        public int GroupCode1
        {
            get { return m_GroupCode1; }
            set { m_GroupCode1 = value; }
        }

        public int GroupCode2
        {
            get { return m_GroupCode2; }
            set { m_GroupCode2 = value; }
        }

        public int GroupCode3
        {
            get { return m_GroupCode3; }
            set { m_GroupCode3 = value; }
        }

        public int GroupCode4
        {
            get { return m_GroupCode4; }
            set { m_GroupCode4 = value; }
        }

        public int GroupCode5
        {
            get { return m_GroupCode5; }
            set { m_GroupCode5 = value; }
        }

        public int GroupCode6
        {
            get { return m_GroupCode6; }
            set { m_GroupCode6 = value; }
        }

        public int GroupCode7
        {
            get { return m_GroupCode7; }
            set { m_GroupCode7 = value; }
        }

        public int GroupCode8
        {
            get { return m_GroupCode8; }
            set { m_GroupCode8 = value; }
        }

        public int GroupCode9
        {
            get { return m_GroupCode9; }
            set { m_GroupCode9 = value; }
        }

        public int GroupCode10
        {
            get { return m_GroupCode10; }
            set { m_GroupCode10 = value; }
        }

        public int isHighLight
        {
            get { return m_HighLight; }
            set { m_HighLight = value; }
        }

        public int ExtType
        {
            get { return m_ExtType; }
            set { m_ExtType = value; }
        }

        public string AllowedSalesUnits
        {
            get { return m_AllowedSalesUnits; }
            set { m_AllowedSalesUnits = value; }
        }

        /// <summary>
        /// Stored as plain ints. Nothing here rounds or checks an order quantity against
        /// MinimumOrderQuantity or OrderQuantityFactor.
        /// </summary>
        public int MinimumOrderQuantity
        {
            get
            {
                return m_minimumOrderQuantity;
            }
            set
            {
                m_minimumOrderQuantity = value;
            }
        }

        public int OrderQuantityFactor
        {
            get
            {
                return m_orderQuantityFactor;
            }
            set
            {
                m_orderQuantityFactor = value;
            }
        }

        public int CompanyID
        {
            get
            {
                return m_companyID;
            }
            set
            {
                m_companyID = value;
            }
        }

        /// <summary>
        /// VanStock is independent of Quota and StockAlert. All three start at 0 and are never
        /// compared with each other here.
        /// </summary>
        public int VanStock
        {
            get { return m_vanStock; }
            set { m_vanStock = value; }
        }
    }
}
