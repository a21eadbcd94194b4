/*
 * Carries one payment's details as properties with sentinel defaults, and adds a static lookup
 * that reads a payment type's name from tblPaymentTypes through the supplied clsDB. Payment and
 * PaymentDate are public ArrayLists that callers fill themselves.
 */
using System.Data;
using System.Collections;
using bravaNia.DB;

namespace bravaNia.DTO
{
	/// <summary>
    /// Summary description for Payment.
	/// </summary>
	public class clsPayment
	{
		public clsPayment()
		{
		}
		
        private int id;
        private int visitID;
        /// <summary>
        /// These int fields start at -1 and the string fields at empty text, so an untouched
        /// property reads -1 or "" rather than 0 or null. id and visitID still start at 0.
        /// </summary>
        private int payType = -1;
        private int typeID = -1;
        private int bankID = -1;
        private string branch = "";
        private string checkCreditCardNo = "";
        private int cardTypeID = -1;
        private string owner = "";
        private int licenseTypeID = -1;
        private string licenseNo = "";
        private int paymentCount = -1;
        
        /// <summary>
        /// Both lists start as null. Nothing in this class creates them or keeps their lengths
        /// equal.
        /// </summary>
        public ArrayList Payment;
        public ArrayList PaymentDate;
        
        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        
        public int VisitID
        {
            get { return visitID; }
            set { visitID = value; }
        }
        
        public int PayType
        {
			get { return payType; }
			set { payType = value; }
		}
        
        public int TypeID
        {
            get { return typeID; }
            set { typeID = value; }
        }
        
        public int BankID
        {
            get { return bankID; }
            set { bankID = value; }
        }
        
        public string Branch
        {
            get { return branch; }
            set { branch = value; }
        }
        
        public string CheckCreditCardNo
        {
            get { return checkCreditCardNo; }
            set { checkCreditCardNo = value; }
        }
        
        public int CardTypeID
        {
            get { return cardTypeID; }
            set { cardTypeID = value; }
        }
        
        public string Owner
        {
            get { return owner; }
            set { owner = value; }
        }
        
        public int LicenseTypeID
        {
            get { return licenseTypeID; }
            set { licenseTypeID = value; }
        }
        
        public string LicenseNo
        {
            get { return licenseNo; }
            set { licenseNo = value; }
        }
        
        public int PaymentCount
        {
            get { return paymentCount; }
            set { paymentCount = value; }
        }
        
        /// <summary>
        /// Returns the first column of the first row the query yields, converted with ToString, so
        /// a DBNull value comes back as an empty string. When no row matches id, Rows[0] throws
        /// instead of returning empty text.
        /// </summary>
        public static string GetName(int id, clsDB DB)
        {
            DataTable tblPayment;
            tblPayment = DB.getDataTable("SELECT Name FROM tblPaymentTypes WHERE ID=" + id);
            return tblPayment.Rows[0][0].ToString();
        }
	}
}
