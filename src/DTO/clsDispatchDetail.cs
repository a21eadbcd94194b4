/*
 * Plain data holder for one dispatch line: product and unit ids, selected unit, quantity, prices,
 * VAT, currency and a detail type, each reached through a get/set property over a private field.
 * No property computes or checks anything, so NetPrice, TotalVat and TotalPrice hold whatever the
 * caller stored and are not derived from Quantity, ProductPrice or VatPer.
 */
using System.Data.SqlClient;

namespace bravaNia.DTO
{
	/// <summary>
	/// clsDispatch için özet açıklama.
	/// </summary>
	internal class clsDispatchDetail
    {
        #region Values
        private string m_uniqueid = "";

        private int m_productID = 0;
        private int m_unitID = 0;
        /// <summary>
        /// Starts as null, unlike m_uniqueid which starts as an empty string, so readers of
        /// SelectedUnitName must handle null.
        /// </summary>
        private string m_selectedUnitName = null;

        private int m_selectedUnit;
        private int m_selectedUnitX;
        private double m_amount;

        private double m_netPrice;
        private double m_totalVat;
        private double m_totalPrice;

        private double m_productPrice;

        
        private int m_currencyID;

        private int m_dispatchDetailType;
        private double m_vatPer;

		#endregion

		#region Properties

        public string Uniqueid
        {
            get { return m_uniqueid; }
            set { m_uniqueid = value; }
        }

		public int ProductID
		{
			get { return m_productID; }
			set { m_productID = value; }
		}

        public int UnitID
		{
			get { return m_unitID; }
			set { m_unitID = value; }
		}

        public double VatPer
        {
            get { return m_vatPer; }
            set { m_vatPer = value; }
        }

        public string SelectedUnitName
        {
            get { return m_selectedUnitName; }
            set { m_selectedUnitName = value; }
        }


        public int SelectedUnit
        {
            get { return m_selectedUnit; }
            set { m_selectedUnit = value; }
        }

        public int SelectedUnitX
        {
            get { return m_selectedUnitX; }
            set { m_selectedUnitX = value; }
        }

		/// <summary>
		/// Quantity is backed by m_amount; any value, including zero or negative, is stored
		/// unchanged.
		/// </summary>
		public double Quantity
		{
			get { return m_amount; }
			set { m_amount = value; }
		}

        

        public double TotalVat
        {
            get { return m_totalVat; }
            set { m_totalVat = value; }
        }


		public double NetPrice
		{
            get { return m_netPrice; }
            set { m_netPrice = value; }
		}

        

		/// <summary>
		/// Not recalculated when NetPrice, TotalVat, Quantity or ProductPrice change; callers must
		/// keep these figures consistent themselves.
		/// </summary>
		public double TotalPrice
		{
			get { return m_totalPrice; }
            set { m_totalPrice = value; }
		}

        

		
        public int CurrencyID
		{
			get { return m_currencyID; }
			set { m_currencyID = value; }
		}


        public int DispatchDetailType
        {
            get { return m_dispatchDetailType; }
            set { m_dispatchDetailType = value; }
        }

		

        public double ProductPrice
        {
            get { return m_productPrice; }
            set { m_productPrice = value; }
        }

		#endregion
		#region Constructor

        /// <summary>
        /// Leaves every numeric field at zero, Uniqueid empty and SelectedUnitName null.
        /// </summary>
        public clsDispatchDetail()
        {
        }

		#endregion
	}
}
