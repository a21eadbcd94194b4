/*
 * Holds a salesman's identity, login name, password, company and logged-on state, with no logic
 * beyond reading and writing those values.
 */
namespace bravaNia.DTO
{
	/// <summary>
	/// Summary description for clsSalesMan.
	/// </summary>
	public class clsSalesMan
	{
		public clsSalesMan()
		{
		}
		#region public members
		private int m_ID;
		public int ID
		{
			get {return m_ID;}
			set {m_ID = value;}
		}
		private string m_UserName;
		public string UserName
		{
			get {return m_UserName;}
			set {m_UserName = value;}
		}
		private string m_Password;
		public string Password
		{
			get {return m_Password;}
			set {m_Password = value;}
		}
		private string m_Name;
		public string Name
		{
			get {return m_Name;}
			set {m_Name = value;}
		}
		private string m_Surname;
		public string Surname
		{
			get { return m_Surname; }
			set { m_Surname = value; }
		} 
		#endregion
		#region private members
		/// <summary>
		/// Starts false and changes only when a caller sets LogOn; the class never changes it
		/// itself.
		/// </summary>
		private bool isLoggedOn=false;
		public bool LogOn
		{
			get { return isLoggedOn; }
			set { isLoggedOn = value; }
		}
		#endregion
		private int m_CompanyID;
		public int CompanyID
		{
			get {return m_CompanyID;}
			set {m_CompanyID=value;}
		}

	}
}
