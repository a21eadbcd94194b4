/*
 * Inserts one row into tblProblemLog stamped with the database server's current time, using a
 * command made on the shared clsDB.self connection and disposed right after it runs.
 */
using bravaNia;

using System.Data.SqlClient;
using bravaNia.SqlCommon;
using bravaNia.DB;

namespace bravaNia.BO
{
    public class BOProblemLog
    {
        public void addProblemLog()
        {
            string cmdText = "INSERT INTO tblProblemLog (DateCreated) VALUES (GETDATE())";
            using (SqlCommonCommand cmd = clsDB.self.sqlConnection.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = cmdText;
                cmd.ExecuteNonQuery();
            }
        }


    }
}
