namespace bravaNia.DTO
{
	/// <summary>
	/// payment types for PSS
	/// </summary>
	public class clsPaymentTypes
	{
		public int id;
		/// <summary>
		/// name starts empty, not null, and id starts at 0.
		/// </summary>
		public string name = "";		
	}
}
