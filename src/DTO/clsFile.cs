using System;

namespace bravaNia.DTO
{
	/// <summary>
	/// The last file received (bo.LAST_FILE).
	/// </summary>
	public class clsFile
	{
	}
}
