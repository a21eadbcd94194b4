using System;
using System.Runtime.InteropServices;

namespace Intermec.DataCollection
{
	/// <summary>
	/// Thin P/Invoke layer over itcscan.DLL. Most entry points return an int result code, where a
	/// negative value means failure; callers route that value through hr.hResult so a failure turns
	/// into an exception.
	/// </summary>
	internal class ITCScanWrapper
	{
		//Open a com port
		[DllImport("itcscan.DLL")]
		internal static extern int ITCSCAN_Open(ref int comHandle, string Device);

		/// <summary>
		/// Same as ITCSCAN_Open, but also passes a window handle, which the asynchronous read and
		/// notification calls below rely on to deliver their results.
		/// </summary>
		[DllImport("itcscan.DLL")]
		internal static extern int ITCSCAN_Open2(ref int comHandle, string Device, IntPtr hWnd);

		//Close the COM-PORT
		[DllImport("itcscan.DLL")]
		internal static extern int ITCSCAN_Close(int comHandle);

		//No wrapping ( Pass the buffer received from driver as it is)
		[DllImport("itcscan.DLL")]
		internal static extern unsafe int ITCSCAN_OldRead(int pHandle,
			byte[] pDataBuffer, uint DataBufferSize,
			ref uint BytesReturned, int Timeout, ref uint iSymbology, ref uint iDataType);

		//Internal use only - Cancel receiving data from a serial port.
		[DllImport("itcscan.DLL")]
		internal static extern int ITCSCAN_CancelNetRead(int pHandle, bool FlushBufferedData);

		//Cancels the current scan operation, if any is outstanding.
		[DllImport("itcscan.DLL")]
		internal static extern unsafe int ITCSCAN_CancelRead(int pHandle,
			bool FlushBufferedData,
			int *BCTotalDiscardedMessages,
			int *BCTotalDiscardedBytes);

		/// <summary>
		/// Turns the scan trigger on or off from software.
		/// </summary>
		[DllImport("itcscan.DLL")]
		internal static extern int ITCSCAN_SetTriggerScanner(int comHandle, bool On);

		/// <summary>
		/// The enable flag is passed as an int rather than a bool, so it must match the int read
		/// back by ITCSCAN_GetScannerEnable.
		/// </summary>
		[DllImport("itcscan.DLL")]
		internal static extern int ITCSCAN_SetScannerEnable(int comHandle, int On);

		/// <summary>
		/// Writes the current enable state into On; the value is only meaningful when the call
		/// returns a non-negative result.
		/// </summary>
		[DllImport("itcscan.DLL")]
		internal static extern int ITCSCAN_GetScannerEnable(int comHandle, ref int On);

		/// <summary>
		/// A malformed grid string comes back as -5, which hr reports as an invalid FilterGrid
		/// string.
		/// </summary>
		[DllImport("itcscan.DLL")]
		internal static extern int ITCSCAN_SetScannerFilterGrid (int comHandle, string pszGrid);

		//Get the filter grid from scanner
		[DllImport("itcscan.DLL")]
		internal static extern int ITCSCAN_GetScannerFilterGrid(int pHandle, 
			System.Text.StringBuilder lpDataGrid, ref int length);

        /// <summary>
        /// Size is the number of bytes of pData to send and must not be larger than the array.
        /// </summary>
        [DllImport("itcscan.DLL")]
        internal static extern int ITCSCAN_SetAttribute(int comHandle,int Attribute, byte[] pData, int Size);

		/// <summary>
		/// Devices without a data LED return a code that hr reports as "Valid DataLED not present".
		/// </summary>
		[DllImport("itcscan.DLL")]
		internal static extern int ITCSCAN_SetDataLED(int pHandle, bool On);

		/// <summary>
		/// Switches the read LED on or off.
		/// </summary>
		[DllImport("itcscan.DLL")]
		internal static extern int ITCSCAN_SetReadLED(int pHandle, bool On);

		//Issues a beep on the scanner
		[DllImport("itcscan.DLL")]
		internal static extern int ITCSCAN_IssueBeep(int pHandle);

		/// <summary>
		/// Fills the StringBuilder with the driver's text for Hresult; the builder needs enough
		/// capacity beforehand, since the call gets no length.
		/// </summary>
		[DllImport("itcscan.DLL")]
		internal static extern void ITCSCAN_GetErrorString(int Hresult, 
			System.Text.StringBuilder lpPostamblestring);

		//Asynchronous Operations
		[DllImport("itcscan.DLL")]
		internal static extern int ITCSCAN_WinAsyncRead(int pHandle, IntPtr hWnd, uint DataBufferSize);

		//Get the bytes, Symbology ID from recieved frame
		[DllImport("itcscan.DLL")]
		internal static extern unsafe void GetScannedDataValues(int pHandle,	
			int *BytesReturned, int *iSymbology, int *iDataType);

        //Get the bytes, Symbology ID and device handle from recieved frame
        [DllImport("itcscan.DLL")]
        internal static extern unsafe void GetScannedDataValues2(IntPtr pHandle,
            int* BytesReturned, int* iSymbology, int* iDataType, byte[] pDataBuffer, int* hDevice);

        //Get the bytes, Symbology ID, device handle and symbology detail from recieved frame
        [DllImport("itcscan.DLL")]
        internal static extern unsafe void GetScannedDataValues3(IntPtr pHandle,
            int* BytesReturned, int* iSymbology, int* iDataType, byte[] pDataBuffer, int* hDevice, int* iSymbologyDetail);

		//Get the data buffer from recieved frame
		[DllImport("itcscan.DLL")]
		internal static extern unsafe void GetScannedDataBuffer(int pHandle, void *pDataBuffer);

		//get total no. of bytes cancelled and filtered 
		[DllImport("itcscan.DLL")]
		internal static extern unsafe void GetCanceledDataValues(int pHandle,
			int *TotalDiscardedBytes, int *TotalDiscardedMessages);

		/// <summary>
		/// Unpacks a port or device notification. The three StringBuilders must be given capacity
		/// before the call, because no lengths are passed.
		/// </summary>
		[DllImport("itcscan.DLL")]
		internal static extern unsafe void GetNotificationValues(IntPtr pHandle, 
			int *GroupEvent, int *PortState, int *DeviceHandle, int *iPortID,
			System.Text.StringBuilder rgcFriendlyName, 
			System.Text.StringBuilder rgcDeviceType, 
			System.Text.StringBuilder rgcPortName);

		/// <summary>
		/// Ends the reading started by ITCSCAN_WinAsyncRead.
		/// </summary>
		[DllImport("itcscan.DLL")]
		internal static extern void ITCSCAN_WinStopReading(int pHandle);

		/// <summary>
		/// Sets the handle's wait event.
		/// </summary>
		[DllImport("itcscan.DLL")]
		internal static extern void ITCSCAN_SetWaitEvent(int pHandle);

		/// <summary>
		/// When AutoFlag is true, reads are set to run automatically.
		/// </summary>
		[DllImport("itcscan.DLL")]
		internal static extern void ITCSCAN_SetAutoReadFlag(int pHandle, bool AutoFlag);

		/// <summary>
		/// When ContinuesScan is true, the scanner keeps reading continuously instead of stopping
		/// after one code.
		/// </summary>
		[DllImport("itcscan.DLL")]
		internal static extern void ITCSCAN_SetContinuousReadFlag(int pHandle, bool ContinuesScan);

        //Added the informational message received from device handling
        //Messaged type - 1, received for any event - Scanner On/Off/Aim/LED Event
        //Messaged type - 0, Message received when barcode messagee is received.
        [DllImport("itcscan.DLL")]
        internal static extern int ITCSCAN_GetBarcodeMessage(int pHandle,ref int pMsgType,ref int pMsgData);

        //For setting handle of device on which next operation will be performed.
        [DllImport("itcscan.DLL")]
        internal static extern int ITCSCAN_SetActionOnNextDevice(int pHandle, int hDevice);

        //Supported command settings
        [DllImport("itcscan.DLL")]
        internal static extern  bool ITCSCAN_ControlCommandSettings(int pHandle, Byte[] CommandBuffer, int CommandSize);

        /// <summary>
        /// Unlike most calls here, the command functions return bool, not a result code, so their
        /// failures do not go through hr. On input retBufferSize holds the capacity of retBuffer,
        /// and on return it holds the number of bytes filled.
        /// </summary>
        [DllImport("itcscan.DLL")]
        internal static extern bool ITCSCAN_StatusCommand(int pHandle, Byte[] CommandBuffer, int CommandSize, byte[] retBuffer, ref int retBufferSize);

        /// <summary>
        /// Sends CommandSize bytes of setup command and returns true on success.
        /// </summary>
        [DllImport("itcscan.DLL")]
        internal static extern  bool ITCSCAN_SetupCommandSettings(int pHandle, Byte[] CommandBuffer, int CommandSize);

        /// <summary>
        /// Reads setup values back into retBuffer; retBufferSize is in/out, as with the status
        /// command.
        /// </summary>
        [DllImport("itcscan.DLL")]
        internal static extern  bool ITCSCAN_SetupComandRead(int pHandle, Byte[] CommandBuffer, int CommandSize, byte[] retBuffer, ref int retBufferSize);

        /// <summary>
        /// This API returns the number of scanner devices found on the system
        /// when the BarcodeReader object was created. If no scanner devices
        /// were found, this value is 0.
        /// </summary>
         [DllImport("itcscan.DLL")]
        internal static extern int ITCSCAN_GetNumberOfDevices(int comHandle, ref int deviceNumber);

         /// <summary>
         /// Returns the count directly rather than through a ref parameter.
         /// </summary>
         [DllImport("itcscan.DLL")]
         internal static extern int ITCSCAN_GetNumberOfBluetoothScanners(int comHandle);

         /// <summary>
         /// Use isFirstDevice = true to start listing ports and false for each following one.
         /// </summary>
         [DllImport("itcscan.DLL")]
         internal static extern int  ITCSCAN_GetScannerPortNames(int comHandle, System.Text.StringBuilder PortName, bool isFirstDevice);

        /// <summary>
        /// To retrieve the Bluetooth scanner names.
        /// </summary>
         [DllImport("itcscan.DLL")]
         internal static extern int  ITCSCAN_GetBluetoothScannerNames(int comHandle, System.Text.StringBuilder ScannerName, ref int NumOfChar, bool isFirstDevice);

         /// <summary>
         /// Sends the setup read only to the scanner on the named port.
         /// </summary>
         [DllImport("itcscan.DLL")]
         internal static extern bool ITCSCAN_SetupComandReadWithPortName(int comHandle, System.Text.StringBuilder PortName, Byte[] rgbCommandBuff, int CommandSize, byte[] retBuffer, ref int retBufferSize);

         /// <summary>
         /// Sends the setup read only to the Bluetooth scanner with the given name.
         /// </summary>
         [DllImport("itcscan.DLL")]
         internal static extern bool ITCSCAN_SetupCommandReadWithBTScannerName(int comHandle, System.Text.StringBuilder ScannerName, Byte[] rgbCommandBuff, int CommandSize, byte[] retBuffer, ref int retBufferSize);

         /// <summary>
         /// Applies setup settings to the scanner on the named port only.
         /// </summary>
         [DllImport("itcscan.DLL")]
         internal static extern bool  ITCSCAN_SetupCommandSettingsWithPortName(int comHandle, System.Text.StringBuilder PortName, Byte[] rgbCommandBuff, int CommandSize);

         /// <summary>
         /// Applies setup settings to the named Bluetooth scanner only.
         /// </summary>
         [DllImport("itcscan.DLL")]
         internal static extern bool  ITCSCAN_SetupCommandSettingsWithBTScannerName(int comHandle, System.Text.StringBuilder ScannerName, Byte[] rgbCommandBuff, int CommandSize);

         /// <summary>
         /// Applies the same setup settings to every Bluetooth scanner.
         /// </summary>
         [DllImport("itcscan.DLL")]
         internal static extern bool  ITCSCAN_SetupCommandSettingsWithAllBTScanner(int comHandle, Byte[] rgbCommandBuff, int CommandSize);
         
         /// <summary>
         /// Status query sent to the scanner on the named port; retBufferSize is in/out.
         /// </summary>
         [DllImport("itcscan.DLL")]
         internal static extern bool  ITCSCAN_StatusCommandWithPortName(int comHandle, System.Text.StringBuilder PortName, Byte[] rgbCommandBuff, int CommandSize, byte[] retBuffer, ref int retBufferSize);

         /// <summary>
         /// Status query sent to the named Bluetooth scanner; retBufferSize is in/out.
         /// </summary>
         [DllImport("itcscan.DLL")]
         internal static extern bool ITCSCAN_StatusCommandWithBTScannerName(int comHandle, System.Text.StringBuilder ScannerName, Byte[] rgbCommandBuff, int CommandSize, byte[] retBuffer, ref int retBufferSize);

         /// <summary>
         /// Sends a control command to the scanner on the named port.
         /// </summary>
         [DllImport("itcscan.DLL")]
         internal static extern bool ITCSCAN_ControlCommandSettingsWithPortName(int comHandle, System.Text.StringBuilder PortName, Byte[] rgbCommandBuff, int CommandSize);
         
         /// <summary>
         /// Sends a control command to the named Bluetooth scanner.
         /// </summary>
         [DllImport("itcscan.DLL")]
         internal static extern bool  ITCSCAN_ControlCommandSettingsWithBTScannerName(int comHandle, System.Text.StringBuilder ScannerName, Byte[] rgbCommandBuff, int CommandSize);

         /// <summary>
         /// Sends a control command to every Bluetooth scanner.
         /// </summary>
         [DllImport("itcscan.DLL")]
         internal static extern bool  ITCSCAN_ControlCommandSettingsWithAllBTScanner(int comHandle, Byte[] rgbCommandBuff, int CommandSize);


	}
}
