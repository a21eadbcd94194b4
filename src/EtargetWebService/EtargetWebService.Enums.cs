/*
 * Enums sent to and from the web service, each placed in one XML schema namespace; XmlSerializer
 * writes enum members by name, so renaming a member changes what the service receives.
 */
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace bravaNia.EtargetWebService
{
    [XmlType(Namespace = "http://www.vendor.example/etarget/schema")]
    public enum CampaignDirection
    {
        In = 0,
        Out = 1
    }

    [XmlType(Namespace = "http://www.vendor.example/etarget/schema")]
    public enum ConflictPriority
    {
        Product = 0,
        ProductGroup = 1,
        GroupCodeDetail = 2
    }

    [XmlType(Namespace = "http://www.vendor.example/etarget/schema")]
    public enum ConsoleCommandType
    {
        OpenDay = 0,
        RecalculateSalesmanVisitTarget = 1,
        ResendVisits = 2,
        SendSpecialCommand = 3,
        DeleteCompanyInvoice = 4
    }
}
