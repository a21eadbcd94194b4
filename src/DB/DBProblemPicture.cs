using System;
using System.Data;
using bravaNia.SqlCommon;
using bravaNia.Utils;

namespace bravaNia.DB
{
	/// <summary>
	/// A picture of a problem: a tblInstoreFile row with ProblemId, as the problem screen reads them.
	/// </summary>
	public class DBProblemPicture
	{
		private SqlCommonConnection sqlConnection;

		public DBProblemPicture(SqlCommonConnection sqlConnection)
		{
			this.sqlConnection = sqlConnection;
		}

		/// <summary>
		/// inserts one picture row
		/// </summary>
		/// <param name="parseString">'^' separated problem ID, file name and passive values</param>
		/// <returns>0</returns>
		public int add(string parseString)
		{
			StrTokenizer st = new StrTokenizer(parseString, '^');
			int problemId = int.Parse(st.getNext());
			string fileName = st.getNext();
			int passive = int.Parse(st.getNext());

			SqlCommonCommand command = sqlConnection.CreateCommand();
			try
			{
				command.CommandType = CommandType.Text;
				command.CommandText = "INSERT INTO tblInstoreFile (ProblemId, FileName, Passive) VALUES (?, ?, ?)";
				command.Parameters.Add(new SqlCommonParameter("@ProblemId", SqlDbType.Int)).Value = problemId;
				command.Parameters.Add(new SqlCommonParameter("@FileName", SqlDbType.NVarChar)).Value = fileName;
				command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = passive;
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Dispose();
			}
			return 0;
		}
	}
}
