using System;

namespace bravaNia.DTO
{
	/// <summary>
	/// tblDocumentSettings IDs of the document series shown on the order screen: the hot-sell
	/// (invoice) series 1 and the order series 4, as frmOrderGrid.Totals and UpdateDocumentNumbers use them.
	/// </summary>
	public class clsDocument
	{
		public const int HotSellIcmal = 1;
		public const int OrderIcmal = 4;
	}
}
