/*
 * Holds one customer's data as plain get and set properties over private fields, with no
 * validation and no logic besides getCodeAndName. Fields start with fixed defaults: -1 for most
 * int fields, an empty string for most string fields, 1 for GroupPayTerm and seven zero characters
 * for ShipDays. Arrays, lists, addresses, Name and the tax strings start as null. The nested
 * CustomerContact type holds the entries of the Contacts list.
 */
using System.Collections.Generic;
using bravaNia;


namespace bravaNia.DTO
{
    public class clsCustomer
    {
        /// <summary>
        /// -1 is the starting value here and for most int fields below; ID, CheckX, Isjoker and
        /// ParentCustomerID start at 0 instead.
        /// </summary>
        private int m_MainID = -1;
        private int m_ID;
        private int m_GroupID = -1;
        /// <summary>
        /// Has no initializer, so GroupIDs is null until assigned, and callers must check it before
        /// indexing.
        /// </summary>
        private int[] m_GroupIDs;
        /// <summary>
        /// GroupPayTerm starts at 1 rather than -1.
        /// </summary>
        private int m_GroupPayTerm = 1;
        private string m_GroupName = "";
        /// <summary>
        /// Name and the three tax strings below have no initializer and start as null, unlike most
        /// string fields here, which start as an empty string.
        /// </summary>
        private string m_name;
        private clsAddress m_billAddress;
        private clsAddress m_shipAddress;
        private int m_taxID = -1;
        private string m_taxOfficeNo;
        private string m_taxOffice;
        private string m_taxNo;
        /// <summary>
        /// RiskLimit and Risk are 64-bit integers that start at 0.
        /// </summary>
        private long m_riskLimit;
        private long m_risk;
        private int m_riskID = -1;
        private int m_checkX;
        /// <summary>
        /// The default is a seven-character string of "0" characters. Values assigned later are not
        /// checked for length or content.
        /// </summary>
        private string m_shipDays = "0000000";
        private int m_parentCustomerID;
        private string m_ExtCode = "";
        private string m_SpeCode = "";
        private string m_CyphCode = "";
        /// <summary>
        /// Balance is a double starting at 0, unlike the integer risk fields above.
        /// </summary>
        private double m_Balance;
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
        private int m_ShipmentDelay = -1;
        private string m_tapdk = "";
        private int m_DefaultPaytermID = -1;
        private string m_tcno = "";
        private string m_addField1 = "";
        private string m_addField2 = "";
        private string m_addField3 = "";
        private string m_tradingGroup = "";
        private string m_eligibleOperations = "";
        private string m_SpeCode2 = "";
        private string m_SpeCode3 = "";
        private string m_SpeCode4 = "";
        private string m_SpeCode5 = "";

        public string SpeCode2
        {
            get { return m_SpeCode2; }
            set { m_SpeCode2 = value; }
        }

        public string SpeCode3
        {
            get { return m_SpeCode3; }
            set { m_SpeCode3 = value; }
        }

        public string SpeCode4
        {
            get { return m_SpeCode4; }
            set { m_SpeCode4 = value; }
        }

        public string SpeCode5
        {
            get { return m_SpeCode5; }
            set { m_SpeCode5 = value; }
        }
        public string EligibleOperations
        {
            get { return m_eligibleOperations; }
            set { m_eligibleOperations = value; }
        }
        public string TradingGroup
        {
            get { return m_tradingGroup; }
            set { m_tradingGroup = value; }
        }

        public string AddField1
        {
            get { return m_addField1; }
            set { m_addField1 = value; }
        }
        public string AddField2
        {
            get { return m_addField2; }
            set { m_addField2 = value; }
        }
        public string AddField3
        {
            get { return m_addField3; }
            set { m_addField3 = value; }
        }
        
        public string TCNO
        {
            get { return m_tcno; }
            set { m_tcno = value; }
        }

        public string Tapdk
        {
            get { return m_tapdk; }
            set { m_tapdk = value; }
        }

        public int DefaultPaytermID
        {
            get { return m_DefaultPaytermID; }
            set { m_DefaultPaytermID = value; }
        }
        public int MainID
        {
            get { return m_MainID; }
            set { m_MainID = value; }
        }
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
        /// <summary>
        /// The getter returns the array reference itself, so changes made through the returned
        /// array affect this object.
        /// </summary>
        public int[] GroupIDs
        {
            get { return m_GroupIDs; }
            set { m_GroupIDs = value; }
        }
        public string GroupName
        {
            get { return m_GroupName; }
            set { m_GroupName = value; }
        }
        public int GroupPayTerm
        {
            get { return m_GroupPayTerm; }
            set { m_GroupPayTerm = value; }
        }
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        /// <summary>
        /// Both address properties start as null because their fields have no initializer.
        /// </summary>
        public clsAddress BillAddress
        {
            get {
                return m_billAddress; 
            }
            set {
                m_billAddress = value; 
            }
        }
        public clsAddress ShipAddress
        {
            get { 
                return m_shipAddress; 
            }
            set {
                m_shipAddress = value; 
            }
        }
        public int TaxID
        {
            get { return m_taxID; }
            set { m_taxID = value; }
        }
        public string TaxOfficeNo
        {
            get { return m_taxOfficeNo; }
            set { m_taxOfficeNo = value; }
        }
        public string TaxOffice
        {
            get { return m_taxOffice; }
            set { m_taxOffice = value; }
        }
        public string TaxNo
        {
            get { return m_taxNo; }
            set { m_taxNo = value; }
        }
        public long RiskLimit
        {
            get { return m_riskLimit; }
            set { m_riskLimit = value; }
        }
        public long Risk
        {
            get { return m_risk; }
            set { m_risk = value; }
        }
        public int RiskID
        {
            get { return m_riskID; }
            set { m_riskID = value; }
        }
        public int CheckX
        {
            get { return m_checkX; }
            set { m_checkX = value; }
        }
        public string ShipDays
        {
            get { return m_shipDays; }
            set { m_shipDays = value; }
        }
        /// <summary>
        /// Backed by m_parentCustomerID, which starts at 0. The separate m_ParentCustomerID field
        /// declared at the end of the class, initialized to -1, is not read by this property.
        /// </summary>
        public int ParentCustomerID
        {
            get { return m_parentCustomerID; }
            set { m_parentCustomerID = value; }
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
        public double Balance
        {
            get { return m_Balance; }
            set { m_Balance = value; }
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
        public int ShipmentDelay
        {
            get { return m_ShipmentDelay; }
            set { m_ShipmentDelay = value; }
        }
        /// <summary>
        /// m_Contacts is declared after this property and has no initializer, so Contacts is null
        /// until a list is assigned.
        /// </summary>
        public List<CustomerContact> Contacts
        {
            get { return m_Contacts; }
            set { m_Contacts = value; }
        }
        /// <summary>
        /// False by default; nothing in this class links it to the SigningPhone values held in
        /// Contacts.
        /// </summary>
        public bool HasSigningPhone
        {
            get { return m_HasSigningPhone; }
            set { m_HasSigningPhone = value; }
        }

        private List<CustomerContact> m_Contacts;
        private bool m_HasSigningPhone;

        private int m_isjoker;
        public int Isjoker
        {
            get { return m_isjoker; }
            set { m_isjoker = value; }
        }

        /// <summary>
        /// ExemptVat defaults to false, like HasSigningPhone, and Isjoker defaults to 0.
        /// </summary>
        private bool m_ExemptVat;
        public bool ExemptVat
        {
            get { return m_ExemptVat; }
            set { m_ExemptVat = value; }
        }
        /// <summary>
        /// Builds "(ExtCode) Name". For example, ExtCode "A12" and Name "Shop" give "(A12) Shop". A
        /// null part becomes empty text in the concatenation, so a new object with no Name returns
        /// "() ".
        /// </summary>
        public string getCodeAndName()
        {
            try
            {
                return "(" + this.ExtCode + ") " + this.Name;
            }
            catch { }
            return "";
        }
        /// <summary>
        /// Plain holder with public fields and no defaults: Id starts at 0, while Name and
        /// SigningPhone start as null.
        /// </summary>
        public class CustomerContact
        {
            public int Id;
            public string Name;
            public string SigningPhone;
            public CustomerContact() { }
        }
        private int m_ParentCustomerID = -1;
    }
}
