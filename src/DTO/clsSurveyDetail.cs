using System;

namespace bravaNia.DTO
{
	/// <summary>
	/// One survey answer of a visit (tblSurveyTrans).
	/// </summary>
	public class clsSurveyDetail
	{
		public int ID;
		public string Reply;
		public int Type;
	}
}
