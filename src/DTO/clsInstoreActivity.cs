/*
 * Holds one in-store activity record as plain properties over private fields, with no logic of its
 * own. Every integer ID starts at -1 and the text starts as an empty string, so a field that was
 * never assigned reads as -1 rather than 0. Two public ID arrays and a list of file names travel
 * with the record.
 */
using System.Collections;

namespace bravaNia.DTO
{
    /// <summary>
    /// instore activity data
    /// </summary>
    public class clsInstoreActivity
    {
        public int InstoreActivityTypeID
        {
            get { return m_InstoreActivityTypeID; }
            set { m_InstoreActivityTypeID = value; }
        }

        public int InstoreActivityTypeDetailID
        {
            get { return m_InstoreActivityTypeDetailID; }
            set { m_InstoreActivityTypeDetailID = value; }
        }

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public int BrandID
        {
            get { return m_BrandID; }
            set { m_BrandID = value; }
        }

        public int ManufacturerID
        {
            get { return m_ManufacturerID; }
            set { m_ManufacturerID = value; }
        }

        public int ProductID
        {
            get { return m_ProductID; }
            set { m_ProductID = value; }
        }

        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        //for PSS
        //selected products IDs
        public int[] ProductIds;
        //selected option details IDs
        public int[] OptionDetailIds;       

        public int VisitID
        {
            get { return m_VisitID; }
            set { m_VisitID = value; }
        }

        public int ProductGroupID
        {
            get { return m_ProductGroupID;}
            set { m_ProductGroupID = value;}
        }

        #region private members

        /// <summary>
        /// The -1 starting values set an unassigned ID apart from the integer default of 0, so code
        /// reading these fields should test for -1.
        /// </summary>
        private int m_ID = -1;
        private int m_InstoreActivityTypeID = -1;
		private int m_InstoreActivityTypeDetailID = -1;
        private int m_BrandID = -1;
        private int m_ManufacturerID = -1;
        private int m_ProductID = -1;
        /// <summary>
        /// Text starts empty rather than null, so it can be read before assignment without a null
        /// check unless a caller sets it to null.
        /// </summary>
        private string m_Text = "";
        private int m_VisitID = -1;
        private int m_ProductGroupID = -1;

        #endregion

        /// <summary>
        /// Created with each instance, so callers can add to it at once; as an untyped ArrayList
        /// its elements come back as object and need a cast.
        /// </summary>
        public System.Collections.ArrayList Filenames = new System.Collections.ArrayList();
    }
}
