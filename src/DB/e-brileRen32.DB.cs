/*
 * Shared data-layer types with no behavior of their own: three delegate shapes for database
 * events, a struct bundling customer and route identifiers, and enums for campaign heading value
 * types, campaign detail codes and a delete action code.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Data.SqlClient;

namespace bravaNia.DB
{
    public delegate void DBEventHandler();
    public delegate void DBProcessEventHandler(int CommandNo, string parseString);
    /// <summary>
    /// Unlike the other two delegates it returns a value, so when several handlers are attached, a
    /// multicast invoke hands back only the last handler's string.
    /// </summary>
    public delegate string WhereClauseHandler();

    #region CustomerOnRoute Struct

    /// <summary>
    /// Value type holding both an Id and a MainId for the customer and for the route; assigning it
    /// copies all five ints.
    /// </summary>
    public struct CustomerOnRoute
    {
        public int CustomerId;
        public int CustomerMainId;
        public int RouteId;
        public int RouteMainId;
        public int RouteType;
    }

    #endregion

    #region CampaignHeading Enum

    public enum HeadingDataTypes
    {
        Integer = 0,
        Float = 1,
        Date = 2,
        Bool = 3,
        String = 4,
        /// <summary>
        /// Group codes are the scalar code plus 100, so Float (1) pairs with FloatGroup (101).
        /// </summary>
        IntegerGroup = 100,
        FloatGroup = 101,
        DateGroup = 102,
        BoolGroup = 103,
        StringGroup = 104
    }

    #endregion

    #region CampaignDetail Enum

    public enum DetailType
    {
        Item = 1,
        SalesmanDiscountOveritem = 10,
        CampaignDiscountOveritem = 11,
        SalesmanDiscountOverall = 12,
        CampaignDiscountOverall = 13,
        SalesmanPromotion = 20,
        CampaignPromotion = 21,
        // Names the order and return screens use for the same codes.
        Product = Item,
        /// <summary>
        /// Each alias shares its target's value, so a switch can't list an alias and its target as
        /// separate cases; the compiler rejects duplicate labels.
        /// </summary>
        SalesmanDiscount = SalesmanDiscountOveritem,
        Discount = CampaignDiscountOveritem,
        Promotion = CampaignDiscountOveritem,
        Overall = CampaignDiscountOverall,
        RDDetail = SalesmanPromotion,
        RDOverallDetail = CampaignPromotion,
        FreeItem = CampaignPromotion
    }

    /// <summary>
    /// Last digit of an action code: 2 deletes (Commands.callCommandAction).
    /// </summary>
    public enum EAlfaCommands
    {
        DELETE_CODE = 2
    }

    #endregion
}
