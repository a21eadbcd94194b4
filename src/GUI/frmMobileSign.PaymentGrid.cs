using System;

using bravaNia.DTO;

namespace bravaNia.GUI
{
	/// <summary>
	/// The part of frmMobileSign that takes frmPaymentGrid: out of the build until that form is in.
	/// </summary>
	public partial class frmMobileSign
	{
		/// <summary>
		/// The documents to sign: the visit's order (may be null) and the payment taken in the
		/// payment grid (may be null).
		/// </summary>
		public void SetValues(clsCustomer customer, clsOrderList orderList, clsVisit visit, frmPaymentGrid paymentGridForm)
		{
			this.customer = customer;
			this.orderList = orderList;
			this.visit = visit;
			this.paymentAmount = paymentGridForm == null ? 0 : paymentGridForm.paymentPaid;
			ShowValues();
		}
	}
}
