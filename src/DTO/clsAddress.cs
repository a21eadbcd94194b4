/*
 * Holds one address record as plain get/set properties over private fields, with no validation,
 * formatting or database access. Values are stored and returned exactly as they were assigned.
 */
namespace bravaNia.DTO
{
	/// <summary>
    /// Summary description for clsAddress.
	/// </summary>
	public class clsAddress
	{
		public clsAddress()
		{
		}
			
        /// <summary>
        /// Starts at -1 while the other int fields start at 0, so an unassigned MainID reads -1
        /// rather than 0.
        /// </summary>
        private int m_MainID = -1;
        /// <summary>
        /// All string fields start as null, not as empty text, until their setter runs.
        /// </summary>
        private string m_address1;
        private string m_address2;
        private string m_contact;
        private string m_street;
        private string m_appNo;
        private string m_district;
        private string m_quarter;
        private string m_web;
        private string m_eMail;
        private string m_phone1;
        private string m_phone2;
        private string m_fax;
        private string m_subCity;
        /// <summary>
        /// CityID, RegionID, CountryID and LanguageID default to 0 and accept any int, including
        /// negatives.
        /// </summary>
        private int m_cityID;
        private int m_regionID;
        /// <summary>
        /// City, Country and Language are stored separately from their ID fields. Setting one of a
        /// pair never updates the other, so callers must keep both in step themselves.
        /// </summary>
        private string m_city;
        private int m_countryID;
        private string m_country;
        private int m_languageID;
        private string m_language;
        private string m_gsm1;
        private string m_gsm2;

        /// <summary>
        /// No setter in this class rejects or adjusts a value, so -1, 0 and null all pass through
        /// unchanged.
        /// </summary>
        public int MainID
        {
            get { return m_MainID; }
            set { m_MainID = value; }
        }

        public string Address1
        {
            get { return m_address1; }
            set { m_address1 = value; }
        }

        public string Address2
        {
            get { return m_address2; }
            set { m_address2 = value; }
        }

        public string Contact
        {
            get { return m_contact; }
            set { m_contact = value; }
        }

        public string Street
        {
            get { return m_street; }
            set { m_street = value; }
        }

        public string AppNo
        {
            get { return m_appNo; }
            set { m_appNo = value; }
        }

        public string District
        {
            get { return m_district; }
            set { m_district = value; }
        }

        public string Quarter
        {
            get { return m_quarter; }
            set { m_quarter = value; }
        }

        public string Web
        {
            get { return m_web; }
            set { m_web = value; }
        }

        public string EMail
        {
            get { return m_eMail; }
            set { m_eMail = value; }
        }

        public string Phone1
        {
            get { return m_phone1; }
            set { m_phone1 = value; }
        }

        public string Phone2
        {
            get { return m_phone2; }
            set { m_phone2 = value; }
        }

        public string Fax
        {
            get { return m_fax; }
            set { m_fax = value; }
        }

        public string SubCity
        {
            get { return m_subCity; }
            set { m_subCity = value; }
        }

        public int CityID
        {
            get { return m_cityID; }
            set { m_cityID = value; }
        }

        public int RegionID
        {
            get { return m_regionID; }
            set { m_regionID = value; }
        }

        public string City
        {
            get { return m_city; }
            set { m_city = value; }
        }

        public int CountryID
        {
            get { return m_countryID; }
            set { m_countryID = value; }
        }

        public string Country
        {
            get { return m_country; }
            set { m_country = value; }
        }

        public int LanguageID
        {
            get { return m_languageID; }
            set { m_languageID = value; }
        }

        public string Language
        {
            get { return m_language; }
            set { m_language = value; }
        }

        public string Gsm1
        {
            get { return m_gsm1; }
            set { m_gsm1 = value; }
        }

        public string Gsm2
        {
            get { return m_gsm2; }
            set { m_gsm2 = value; }
        }
	}
}
