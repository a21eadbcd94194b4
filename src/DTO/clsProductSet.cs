/*
 * Describes one product inside a set as plain properties: the set row and its main item, the
 * contained product, a unit index, quantity, price and a promotion value kept as an int. No field
 * has an initializer, so unset values read as 0.
 */
namespace bravaNia.DTO
{
    /// <summary>
    /// a product in a set
    /// </summary>
    class clsProductSet
    {
        public int ID
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public int MainID
        {
            get { return m_MainId; }
            set { m_MainId = value; }
        }

        public int ContentProductId
        {
            get { return m_ContentProductId; }
            set { m_ContentProductId = value; }
        }

        public int UnitIndex
        {
            get { return m_UnitIndex; }
            set { m_UnitIndex = value; }
        }

        /// <summary>
        /// Quantity and Price are exposed as double but stored in float fields, so every set
        /// narrows the value. For example, 0.1 reads back as 0.100000001490116, and large values
        /// lose digits.
        /// </summary>
        public double Quantity
        {
            get { return m_Quantity; }
            set { m_Quantity = (float)value; }
        }

        public double Price
        {
            get { return m_Price; }
            set { m_Price = (float)value; }
        }

        public int IsPromotion
        {
            get { return m_IsPromotion; }
            set { m_IsPromotion = value; }
        }

        #region private members

        private int m_Id;
        private int m_MainId;
        private int m_ContentProductId;
        private int m_UnitIndex;

        private float m_Quantity;
        private float m_Price;

        private int m_IsPromotion;
        #endregion
    }
}
