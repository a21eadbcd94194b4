namespace bravaNia.DevUtils.GUI
{
    /// <summary>
    /// Cart row TYPE codes of the order grid (DB.DetailType): the product row 1, the item
    /// discounts 10/11 and the document discounts 12/13.
    /// </summary>
    public enum belveBexColumnGridType
    {
        ITM = 1,
        ITM_DISC = 10,
        ITM_PABYDISC = 11,
        DOC_DISC = 12,
        DOC_PABYDISC = 13
    }
}
