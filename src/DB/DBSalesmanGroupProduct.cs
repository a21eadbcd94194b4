using System;
using System.Data;
using bravaNia.SqlCommon;
using bravaNia.Utils;

namespace bravaNia.DB
{
	/// <summary>
	/// The products of the salesman's group (codes 270-272): ID ^ SalesmanGroupID ^ ProductID ^ Passive.
	/// The device keeps this as tblProduct.SGPPassive, which the customer-group product rows read.
	/// </summary>
	public class DBSalesmanGroupProduct
	{
		private SqlCommonConnection sqlConnection;

		public DBSalesmanGroupProduct(SqlCommonConnection sqlConnection)
		{
			this.sqlConnection = sqlConnection;
		}

		public int add(string parseString)
		{
			return update(parseString);
		}

		/// <summary>
		/// sets SGPPassive of the product to the sent passive value
		/// </summary>
		/// <returns>1 if there was nothing to update, otherwise 0</returns>
		public int update(string parseString)
		{
			StrTokenizer st = new StrTokenizer(parseString, '^');
			st.getNext();
			st.getNext();
			string product = st.getNext();
			string passive = st.getNext();
			if (product == null || product.Length == 0 || passive == null || passive.Length == 0)
				return 1;

			return setSGPPassive(int.Parse(product), int.Parse(passive));
		}

		/// <summary>
		/// clears SGPPassive of the product
		/// </summary>
		public int delete(string parseString)
		{
			StrTokenizer st = new StrTokenizer(parseString, '^');
			st.getNext();
			st.getNext();
			string product = st.getNext();
			if (product == null || product.Length == 0)
				return 1;

			return setSGPPassive(int.Parse(product), System.DBNull.Value);
		}

		private int setSGPPassive(int productId, object passive)
		{
			SqlCommonCommand command = sqlConnection.CreateCommand();
			try
			{
				command.CommandType = CommandType.Text;
				command.CommandText = "UPDATE tblProduct SET SGPPassive = ? WHERE ID = ?";
				command.Parameters.Add(new SqlCommonParameter("@SGPPassive", SqlDbType.Int)).Value = passive;
				command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = productId;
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
