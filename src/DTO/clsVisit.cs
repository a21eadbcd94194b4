/*
 * Carries the state of a single customer visit: route and customer keys, the order, return and
 * dispatch lists made during it, permission and progress flags, GPS position, signature data,
 * photo file lists and timing counters. The class only stores values, and its one method copies
 * the whole visit. Integer keys that start at -1 stay unset until assigned, while the other keys
 * start at zero.
 */
using System;
using System.Collections;

namespace bravaNia.DTO
{
	/// <summary>
	/// Summary description for ClsVisit.
	/// </summary>
	public class clsVisit
	{
		/// <summary>
		/// Warning bits of an order, stored together in tblOrderList.OrderType.
		/// </summary>
		public const int NEWCUSTOMER_WARNING = 1;
		/// <summary>
		/// Each warning is a distinct power of two, so several combine with bitwise OR into one
		/// int. An out-of-route order over its risk limit gives 2 | 4 = 6, and a single warning is
		/// tested with (value &amp; RISKLIMIT_WARNING) != 0.
		/// </summary>
		public const int OUTOFROUTE_WARNING = 2;
		public const int RISKLIMIT_WARNING = 4;
		public const int STOKWARNING_WARNING = 8;
		public const int FREE_WARNING = 16;
		public const int DISCOUNT_WARNING = 32;
		public const int CAMPAIGN_WARNING = 64;
		/// <summary>
		/// This is the highest bit used, so all eight warnings together give 255.
		/// </summary>
		public const int ALLOCATION_WARNING = 128;

		public clsVisit()
		{
		}

		/// <summary>
		/// Boolean fields default to false, so every permission and progress flag is off until set.
		/// </summary>
		private bool m_boolHasSavedBackOrder;
		private bool m_boolHasBackDispatch;
		private bool m_boolHasDispatch;
		private bool m_boolHasSavedDispatch;
		private bool m_boolHasSMSApprove;
		private bool m_boolHasPermissionDispatch;
		private bool m_boolHasPermissionPayment;
		private bool m_boolHasPermissionBackOrder;
		private bool m_boolHasPermissionOrder;
		private bool m_boolHasPermissionBackInvoice;
		private bool m_boolHasPermissionInvoice;

		public bool BoolHasSavedBackOrder
		{
			get{return m_boolHasSavedBackOrder;}
			set{m_boolHasSavedBackOrder=value;}
		}
		public bool BoolHasBackDispatch
		{
			get{return m_boolHasBackDispatch;}
			set{m_boolHasBackDispatch=value;}
		}
		public bool BoolHasDispatch
		{
			get{return m_boolHasDispatch;}
			set{m_boolHasDispatch=value;}
		}		
		public bool BoolHasSavedDispatch
		{
			get{return m_boolHasSavedDispatch;}
			set{m_boolHasSavedDispatch=value;}
		}
		public bool BoolHasSMSApprove
		{
			get{return m_boolHasSMSApprove;}
			set{m_boolHasSMSApprove=value;}
		}
		public bool BoolHasPermissionDispatch
		{
			get{return m_boolHasPermissionDispatch;}
			set{m_boolHasPermissionDispatch=value;}
		}
		public bool BoolHasPermissionPayment
		{
			get{return m_boolHasPermissionPayment;}
			set{m_boolHasPermissionPayment=value;}
		}
		public bool BoolHasPermissionBackOrder
		{
			get{return m_boolHasPermissionBackOrder;}
			set{m_boolHasPermissionBackOrder=value;}
		}
		public bool BoolHasPermissionOrder
		{
			get{return m_boolHasPermissionOrder;}
			set{m_boolHasPermissionOrder=value;}
		}
		public bool BoolHasPermissionBackInvoice
		{
			get{return m_boolHasPermissionBackInvoice;}
			set{m_boolHasPermissionBackInvoice=value;}
		}
		public bool BoolHasPermissionInvoice
		{
			get{return m_boolHasPermissionInvoice;}
			set{m_boolHasPermissionInvoice=value;}
		}
		/// <summary>
		/// The value -1 means no in-store order list has been assigned yet.
		/// </summary>
		private int m_orderinstorelistid=-1;
		public int Orderinstorelistid 
		{
			get{return m_orderinstorelistid;}
			set{m_orderinstorelistid=value;}
		}
		private bool m_boolhasorderinstore;
		public bool Boolhasorderinstore 
		{
			get{return m_boolhasorderinstore;}
			set{m_boolhasorderinstore=value;}
		}
		/// <summary>
		/// UniqueId, Reason and the signature strings start empty rather than null. StartTime and
		/// FinishTime start null, so callers see both kinds of unset string.
		/// </summary>
		private string m_UniqueId = "";
		public string UniqueId
		{
			get { return m_UniqueId; }
			set { m_UniqueId = value; }
		}
		private int m_ID = -1;
		public int ID		
		{
			get {return m_ID;}
			set {m_ID = value;}
		}
		private int m_RouteID = -1;
		public int RouteID
		{
			get {return m_RouteID;}
			set {m_RouteID = value;}
		}
		private int m_RouteType = -1;
		public int RouteType
		{
			get {return m_RouteType;}
			set {m_RouteType = value;}
		}
		private string m_StartTime;
		public string StartTime
		{
			get {return m_StartTime;}
			set {m_StartTime = value;}
		}
		private string m_FinishTime;
		public string FinishTime
		{
			get {return m_FinishTime;}
			set {m_FinishTime = value;}
		}
		private int m_CustomerMainID;
		public int CustomerMainID
		{
			get {return m_CustomerMainID;}
			set {m_CustomerMainID = value;}
		}
		private int m_OrderListID;
		public int OrderListID
		{
			get {return m_OrderListID;}
			set {m_OrderListID = value;}
		}
		private int m_BOrderListID;
		public int BOrderListID
		{
			get {return m_BOrderListID;}
			set {m_BOrderListID = value;}
		}
		private int m_customerID;
		public int CustomerID
		{
			get {return m_customerID;}
			set {m_customerID = value;}
		}
		private string m_Reason = "";
		public string Reason
		{
			get {return m_Reason;}
			set {m_Reason = value;}
		}
		private int m_DispatchListID;
		public int DispatchListID
		{
			get {return m_DispatchListID;}
			set {m_DispatchListID = value;}
		}
		private int m_BackDispatchListID;
		public int BackDispatchListID
		{
			get {return m_BackDispatchListID;}
			set {m_BackDispatchListID = value;}
		}
		private int m_customerOutOfRoute;
		public int CustomerOutOfRoute
		{
			get {return m_customerOutOfRoute;}
			set {m_customerOutOfRoute = value;}
		}
		private bool m_boolSent;
		public bool BoolSent
		{
			get {return m_boolSent;}
			set {m_boolSent = value;}
		}
		private bool m_boolHasBorder;
		public bool boolHasBorder
		{
			get {return m_boolHasBorder;}
			set {m_boolHasBorder = value;}
		}
		private bool m_boolHasOrder;
		public bool boolHasOrder
		{
			get {return m_boolHasOrder;}
			set {m_boolHasOrder = value;}
		}
		private bool m_boolHasSavedOrder;
		public bool boolHasSavedOrder
		{
			get {return m_boolHasSavedOrder;}
			set {m_boolHasSavedOrder = value;}
		}
		private bool m_boolHasCustomerChange;
		public bool boolHasCustomerChange
		{
			get {return m_boolHasCustomerChange;}
			set {m_boolHasCustomerChange = value;}
		}
		private bool m_boolHasSurvey;
		public bool boolHasSurvey
		{
			get {return m_boolHasSurvey;}
			set {m_boolHasSurvey = value;}
		}
		private bool m_boolRouteChanged;
		public bool boolRouteChanged
		{
			get {return m_boolRouteChanged;}
			set {m_boolRouteChanged = value;}
		}
		private bool m_boolHasInstore;
		public bool boolHasInstore
		{
			get {return m_boolHasInstore;}
			set {m_boolHasInstore = value;}
		}

		/// <summary>
		/// These public lists are created along with the visit, so items can be added without a
		/// null check. They hold untyped objects, so readers must cast what they take out.
		/// </summary>
		public ArrayList filenames = new ArrayList();
		public ArrayList InstoreCategoryFilenames = new ArrayList();
		public ArrayList InstoreCategoryIds = new ArrayList();
		private int m_InstoreCategoryID = -1;


		private int m_orderReasonsID;
		public int orderReasonsID
		{
			get {return m_orderReasonsID;}
			set {m_orderReasonsID = value;}
		}
		private double m_Latitude;
		public double Latitude
		{
			get {return m_Latitude;}
			set {m_Latitude = value;}
		}
		private double m_Longitude;
		public double Longitude
		{
			get {return m_Longitude;}
			set {m_Longitude = value;}
		}
		/// <summary>
		/// GPSTime starts at the fixed date set here, not DateTime.MinValue, so an unset time can
		/// only be recognised by comparing it with that same value.
		/// </summary>
		private DateTime m_GPSTime = new DateTime(2000, 1, 1);
		public DateTime GPSTime
		{
			get { return m_GPSTime; }
			set { m_GPSTime = value; }
		}

		/// <summary>
		/// HasGPS is a separate flag and is not derived from Latitude, Longitude or GPSTime.
		/// </summary>
		private bool m_HasGPS;
		public bool HasGPS
		{
			get {return m_HasGPS;}
			set {m_HasGPS = value;}
		}		

		private bool m_IsSigned;
		public bool IsSigned
		{
			get {return m_IsSigned;}
			set {m_IsSigned = value;}
		}
		private string m_SignedData="";
		public string SignedData
		{
			get { return m_SignedData; }
			set { m_SignedData = value; }
		}
		private string m_SignHashCode = "";
		public string SignHashCode
		{
			get { return m_SignHashCode; }
			set { m_SignHashCode = value; }
		}

		private string m_SigningPhone = "";
		public string SigningPhone
		{
			get { return m_SigningPhone; }
			set { m_SigningPhone = value; }
		}
		private int m_SalesmanId;
		public int SalesmanId
		{
			get {return m_SalesmanId;}
			set {m_SalesmanId=value;}
		}

		public object CloneClass()
		{
			// MemberwiseClone makes a shallow copy. Value fields and string references are copied,
			// but the clone shares the same three ArrayList instances, so adding a filename to one
			// visit shows up in the other.
			return this.MemberwiseClone();
		}

		/// <summary>
		/// These timer counters are plain public ints that start at zero, and nothing in this class
		/// updates them.
		/// </summary>
		public int TimerOrderGridLoad;
		public int TimerOrderGridApplyCampaign;
		public int TimerVisitFindGPS;
	}
}
