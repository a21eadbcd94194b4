/*
 * Carries the values of one stock loading demand line between other parts of the program: product
 * and amount, price, the owning demand id, unit index and id, the Unit2x to Unit5x values, and a
 * total. Each property only reads or writes its private backing field, with no checks or
 * conversions.
 */
namespace bravaNia.src.DTO
{
    public class clsStockLoadingDemandDetail
    {
        int productId;

        public int ProductId
        {
            get { return productId; }
            set { productId = value; }
        }
        int amount;

        public int Amount
        {
            get { return amount; }
            set { amount = value; }
        }
        double price;

        public double Price
        {
            get { return price; }
            set { price = value; }
        }
        int loadDemandId;

        public int LoadDemandId
        {
            get { return loadDemandId; }
            set { loadDemandId = value; }
        }
        int unitIndex;

        public int UnitIndex
        {
            get { return unitIndex; }
            set { unitIndex = value; }
        }
        int unitId;

        public int UnitId
        {
            get { return unitId; }
            set { unitId = value; }
        }
        double unit2x;

        public double Unit2x
        {
            get { return unit2x; }
            set { unit2x = value; }
        }
        double unit3x;

        public double Unit3x
        {
            get { return unit3x; }
            set { unit3x = value; }
        }
        double unit4x;

        public double Unit4x
        {
            get { return unit4x; }
            set { unit4x = value; }
        }
        double unit5x;

        public double Unit5x
        {
            get { return unit5x; }
            set { unit5x = value; }
        }
        /// <summary>
        /// Total is stored exactly as the caller sets it; nothing here recomputes it when Amount or
        /// Price change.
        /// </summary>
        double total;

        public double Total
        {
            get { return total; }
            set { total = value; }
        }
    }
}
