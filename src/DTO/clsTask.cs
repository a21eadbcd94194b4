/*
 * Holds one in-store task assignment as plain properties over private fields: its state, deadline,
 * task text and note, plus the product, product-group and brand names shown with it. The
 * assignment and result IDs start at -1 and the text fields at empty strings. StateId starts at 0
 * and Deadline at null, because their fields have no initializer. A per-instance ArrayList carries
 * file names with the task.
 */
using System.Collections;

namespace bravaNia.DTO
{
    public class clsTask
    {
		private int m_StateId;
		private string m_Deadline;

		public int InstoreTaskAssignmentId
        {
            get { return m_InstoreTaskAssignmentId; }
            set { m_InstoreTaskAssignmentId = value; }
        }

		public int StateId
        {
            get { return m_StateId; }
            set { m_StateId = value; }
        }

		/// <summary>
		/// The deadline is kept as a string, so nothing here parses or checks it, and it reads back
		/// exactly as it was set.
		/// </summary>
		public string Deadline
        {
            get { return m_Deadline; }
            set { m_Deadline = value; }
        }

		public string Task
        {
            get { return m_Task; }
            set { m_Task = value; }
        }

		public string Note
        {
            get { return m_Note; }
            set { m_Note = value; }
        }

		public string ProductName
        {
            get { return m_ProductName; }
            set { m_ProductName = value; }
        }

		public string ProductGroupTreeName
        {
            get { return m_ProductGroupTreeName; }
            set { m_ProductGroupTreeName = value; }
        }

		public string BrandName
        {
            get { return m_BrandName; }
            set { m_BrandName = value; }
        }
        
        /// <summary>
        /// The property name ends in Id while its backing field is m_InstoreTaskResult; both hold
        /// the same value, which starts at -1.
        /// </summary>
        public int InstoreTaskResultId
        {
            get { return m_InstoreTaskResult; }
            set { m_InstoreTaskResult = value; }
        }
                
        /// <summary>
        /// Created per instance so file names can be added straight away; elements are stored as
        /// object and need a cast when read.
        /// </summary>
        public System.Collections.ArrayList Filenames = new System.Collections.ArrayList();

        #region private members
        private int m_InstoreTaskAssignmentId = -1;
        private string m_Task = "";
        private string m_Note = "";
		private string m_ProductName = "";
		private string m_ProductGroupTreeName = "";
						
		private string m_BrandName = "";
        private int m_InstoreTaskResult = -1;
        #endregion
    }
}
