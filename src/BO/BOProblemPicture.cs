/*
 * Adds one picture record per file name held by a problem, each built from the problem ID and the
 * bare file name and passed to DBProblemPicture.add.
 */
using bravaNia;

using System.Data.SqlClient;
using bravaNia.DTO;
using bravaNia.DB;



namespace bravaNia.BO
{
    public class BOProblemPicture
    {
        public void addProblemPicture(clsProblem problem)
        {
            DBProblemPicture cDBProblemPicture = new DBProblemPicture(clsDB.self.sqlConnection);
            if (problem.filenames.Count > 0)
            {
                foreach (string filename in problem.filenames)
                {
                    // Example: ID 7 and "C:\pics\a.jpg" give "7^a^0", since the directory and the
                    // extension are both dropped.
                    string parseString = problem.ID + "^" + System.IO.Path.GetFileNameWithoutExtension(filename) + "^0";
                    cDBProblemPicture.add(parseString);
                }
            }
        }

    }
}
