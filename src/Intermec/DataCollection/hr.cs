/*
 * Turns native result codes into exceptions. Assigning hr.hResult stores the code, and any
 * negative code is given a message and thrown as BarcodeReaderException, while zero or positive
 * codes pass silently.
 */
using System;

namespace Intermec.DataCollection
{
	# region Error Codes

	// Exit code from wrapper DLLs
	internal class hr
	{
		/// <summary>
		/// Shared static text, reused across assignments and never cleared between them.
		/// </summary>
		static string message;

		private static int _lasthResult;

		// Auto generates an error of type Barcodereader exception if the hResult returned from native code is negative
		internal static int hResult
		{

			get
			{
				return _lasthResult;
			}

			set 
			{
				// Stored before the check, so the getter still returns the failing code after the
				// throw.
				_lasthResult = value;

				if (_lasthResult < 0)
				{
					switch (_lasthResult)
					{
						case (-1051852800):
							message = "Invalid scanner name";
							break;
						case (-1056702410):
							message =  "Too many instances of BarcodeReader class";
							break;
						case (-1056702437):
							message =  "Can't process request, insufficient response buffer size";
							break;
							//Object does not implement DataLED
						case (-1051328510):
							message = "Valid DataLED not present";
							break;
							// Timeout period elapsed.
						case (-1050673148):
							message = "Timeout for Barcode Reader";
							break;
						case (-2147467263):
							message = "Not implemented";
							break;
						case (-1050673144):
							message = "Scanner is not connected to device";
							break;
						case (-1050673149):
							message = "Method or property is not supported with device type";
							break;
						case (-30):
							message = "Invalid scanner name for ISCP command methods";
							break;
						// No text is set here, so the exception carries the previous failure's
						// message, or null if there was none.
						case (-100):
							break;
						case (-5):
							message = "Invalid FilterGrid string";
							break;
						case (-6): 
							message = "Invalid butter size. Buffer size must >= 130.";
							break;
						default:
							// Codes print as two's-complement hex; for example, -2147467259
							// becomes "80004005".
							message = "Exception in Barcode COM wrapper hResult " + _lasthResult.ToString("X");;
							break;
					}
					throw new BarcodeReaderException(_lasthResult, message);
				}
			} // End of set


		}

	}

	#endregion


}
