using System;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	/// <summary>
	/// The salesman's route patterns (codes 320-322). The device keeps only its own salesman's
	/// patterns, all in tblRoutePattern, so the lines are handled as DBRoutePattern handles them:
	/// pattern ^ route MainID ^ position ^ passive.
	/// </summary>
	public class DBSalesmanRoutePattern : DBRoutePattern
	{
		public DBSalesmanRoutePattern(SqlCommonConnection sqlConnection) : base(sqlConnection)
		{
		}
	}
}
