/*
 * Carries one problem: the ID, problem type and visit ids are -1 until assigned, Note starts as an
 * empty string, and filenames is an ArrayList that BOProblemPicture reads as strings to add one
 * picture record per entry.
 */
using System.Collections;
using bravaNia;

using System.Data.SqlClient;


namespace bravaNia.DTO
{
    public class clsProblem
    {
        private int m_ID = -1;
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        private int m_ProblemTypeId = -1;
        public int ProblemTypeId
        {
            get { return m_ProblemTypeId; }
            set { m_ProblemTypeId = value; }
        }
        private int m_VisitID = -1;
        public int VisitID
        {
            get { return m_VisitID; }
            set { m_VisitID = value; }
        }
        private string m_Note = "";
        public string Note
        {
            get { return m_Note; }
            set { m_Note = value; }
        }
        public ArrayList filenames = new ArrayList();
    }
}
