/*
 * Plain data holder for one dispatch document: header values in public fields plus its lines, with
 * no checks or calculations of its own.
 */
using System;
using System.Collections;

namespace bravaNia.DTO
{
	/// <summary>
	/// One tblDispatchList row with its clsDispatchDetail lines in dispatch.
	/// </summary>
	public class clsDispatchList
	{
		public int ID;
		public string Uniqueid;
		public int customerID;
		public int DispatchTypeId;
		public string DocumentBeginNo;
		public string DocumentEndNo;
		public string BeginDocumentPrefix;
		public string BeginDocumentPostfix;
		public int Warehousetype;
		public string dispatchDate;
		public double totalPrice;
		public double totalVat;
		public double netPrice;
		public int CurrencyID;
		public int ReturnSentWait;
		public int Cancel;
		/// <summary>
		/// Each new instance starts with an empty, untyped list, so readers must cast every item
		/// they take out.
		/// </summary>
		public ArrayList dispatch = new ArrayList();
	}
}
