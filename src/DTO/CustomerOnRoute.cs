using System;

// A namespace, not a class: files that use both bravaNia.DB and bravaNia.DTO name the struct
// bravaNia.DB.CustomerOnRoute unqualified, and a class of the same name here would make that ambiguous.
namespace bravaNia.DTO.CustomerOnRoute
{
	/// <summary>
	/// tblCustomerOnRoute.RouteType bits: order, payment, shipment and in-store (shelf) visits.
	/// </summary>
	[Flags]
	public enum RouteType
	{
		SimpleOrder = 1,
		Payment = 2,
		Shipment = 4,
		OnLine = 8
	}
}
