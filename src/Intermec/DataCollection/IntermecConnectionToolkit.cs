using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Resources;
namespace Intermec.DataCollection
{
    /// <summary>
    /// These are static entry points into blinkce.dll. The port is chosen with Blink_On before the
    /// other calls, and the read and write calls work on the library's button buffer.
    /// </summary>
    public class Blink
    {
        /// <summary>
        /// The button sizes are single bits, so they can be combined; kBtnRead_All is 0 and has no
        /// bit set.
        /// </summary>
        public enum BtnReadKind : short
        {
            kBtnRead_All = 0x0000,
            kBtnRead_128 = 0x0001,
            kBtnRead_256 = 0x0002,
            kBtnRead_2K = 0x0004,
            kBtnRead_8K = 0x0008,
            kBtnRead_4K = 0x0010,
            kBtnRead_32K = 0x0020,
            kBtnRead_64K = 0x0040
        }

        /// <summary>
        /// The error values are single bits as well, so one result can carry several of them.
        /// btnErrNone is 0, which means none are set.
        /// </summary>
        public const short btnErrNone = 0x0000;
        public const short btnErrRead = 0x0001;
        public const short btnErrReadOnly = 0x0002;
        public const short btnErrWrite = 0x0004;
        public const short btnErrLocked = 0x0008;
        public const short btnErrWrongBtn = 0x0010;
        public const short btnErrChecksum = 0x0020;


        /**
         * This function tells the Blink RTK 
         * which serial port to use for all the following function calls.
         * 
         * \return ERROR_SUCCESS
         * \return kBlinkError_WrongDevice
         * \return kBlinkError_NotFound
         * \return kBlinkError_NotChecked
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_On(Int16 nPort, UInt32 baudrate, Int16 nParam);


        /**
         * This funciton turns the blink rtk off
         * \return ERROR_SUCCESS
         * \return kBlinkError_NotOn
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_Off();


        /**
         * This fucntion retrieves the version number of this rtk.
         * 
         * \param byMajor is the major version number
         * \param byMinor is the minor version number
         * \return ERROR_SUCCESS
         * \return kBlinkError_NotOn
         * \return kBlinkError_WrongParameter
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_GetVersion(ref Byte byMajor, ref Byte byMinor);


        /**
         * This function retrieves the version number of the device firmware
         * 
         * \param byMajor is the major version number
         * \param byMinor is the minor version number
         * \return ERROR_SUCCESS
         * \return kBlinkError_NotOn
         * \return kBlinkError_WrongParameter
         * \return kBlinkError_NotChecked
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_GetBlinkVersion(ref Byte byMajor, ref Byte byMinor);


        /// <summary>
        /// Only the native signature is declared; its return codes are set by blinkce.dll.
        /// </summary>
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_DLLVersion(ref Byte byMajor, ref Byte byMinor);

        /// <summary>
        /// info is passed by reference as a 64-bit value and filled by the native call.
        /// </summary>
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_GetDLLVersion(ref Byte byMajor, ref Byte byMinor, ref UInt64 info);

        /**
         * This function checks if there is a device physically connected
         * to the selected port. The port is selected with method Blink_On.
         * 
         * \param byContact Connection state.
         * @li 0 = device not physically connected.
         * @li 1 = device connected.
         * \return kBlinkError_NotFound
         * \return kBlinkError_Comunication
         * \return kBlinkError_ConnectCancel
         * \return kBlinkError_NotOn
         * \return kBlinkError_WrongDevice
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_Contact(ref Byte byContact);


        /**
         * This function reads the entire content of the button from the 
         * descriptor device.
         * Data is read into the BlinkRTK buffer so it can be accessesed 
         * by calling any of the File Access Functions, like Blink_BtnFile.... 
         * 
         * This function handle kBtnRead_2K/8K/4K or 32K/64K Button
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnRead(Int16 bRescue, string szPassword, Int16 nBtnReadKind);




        /**
         * This function starts the process of writing the RAM
         * content (BlinkRTK buffer) into the descriptor device (button).
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnWrite();


        /**
         * This functions returns the number of files stored on the button.
         * 
         * \return >0 number of files
         * \return kBlinkError_Comunication
         * \return kBlinkError_NotOn
         * \return kBlinkError_NotChecked
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnGetNumFiles();

        /// <summary>
        /// The caller must give the StringBuilder enough capacity before the call, because the
        /// native side writes the file name into it.
        /// </summary>
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnGetFileInfo(Int16 nFileNumber,
            System.Text.StringBuilder szBtnFileName, ref UInt16 uiSize);


        /**
         * This functions selects a file marker within the button file buffer
         * The next call to Blink_BtnFileReadStr function will recover the content
         * of the button from this position
         * 
         * \return kBlinkError_WrongParameter
         * \return kBlinkError_InvalidPosition
         * \return kBlinkError_Comunication
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnSelectFile(Int16 nFileNumber, UInt16 wFilePos);

        /// <summary>
        /// The StringBuilder must have capacity for at least wSize characters before the call.
        /// </summary>
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnFileReadBlk(System.Text.StringBuilder buffer, UInt16 wSize);

        /**
         * This function tries to write analyse_string string from the actual
         * buffer position, overwriting the content. The buffer position is then
         * moved to the next position. If there is not enough space in the current
         * file, automatically the button buffer is extended .
         * 
         * \return kBlinkError_Comunication
         * \return kBlinkError_NotOn
         * \return kBlinkError_WrongParameter
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnFileWriteBlk(string buffer, UInt16 wSize);

        /**
         * This function sets the actual buffer position to the given one.
         * Only files descriptors of type file are alowed, otherwise error
         * kBlinkError_InvalidOperation is returned and a stop is inserted.
         * All files with higher number than the stop will become invisible.
         * 
         * \return kBlinkError_Communication
         * \return kBlinkError_NotOn
         * \return kBlinkError_InvalidPosition
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnFileSetPos(UInt16 wFilePos);



        /**
         * This function reads the content of the button's creator string.
         * 
         * \return >0 number of bytes succesfuly read.
         * \return kBlinkError_Communication Problems en button communication
         * \return kBlinkError_NotOn Blink not started with Blink_Start
         * \return kBlinkError_NotChecked Not possible to recover string
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnGetCreatorStr(System.Text.StringBuilder szCreator);



        /**
         * This function tries to write the passed string as button creator string. 
         * If szCreator is too large, an error is returned. If no error occurs,
         * the written creator string is truncated to theoretical maximum buffer size.
         * 
         * \return "number of bytes written"
         * \return kBlinkError_WrongParameter szCreator is too large
         * \return kBlinkError_Comunication Problems en button communication
         * \return kBlinkError_NotOn Blink not started with Blink_Start
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnSetCreatorStr(string szCreator);



        /**
         * This function tries to read the actual button's lot number.
         * 
         * \return Blink_Created!=0 : ERROR_SUCCESS When Created = 0
         *         ERRORs that are gotten from interpreting with the Blink.h file
         * If the creator was set to button this function will return. 
         * ? ERROR_SUCCESS - if lot number gotten successfully.
         * ? Blink_Created!= 0: Not set to the button. Get one of the other 
         * ? errors defined in Blink.h
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnGetLotNumber(ref UInt16 wLotNumber);



        /**
         * This function tries to read the actual button's run number.
         * 
         * \return Blink_Created!=0 : ERROR_SUCCESS When Created = 0
         *         ERRORs that are gotten from interpreting with the Blink.h file
         * If the creator was set to button this function will return. 
         * ? ERROR_SUCCESS - if lot number gotten successfully.
         * ? Blink_Created!= 0: Not set to the button. Get one of the other 
         * ? errors defined in Blink.h
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnGetRunNumber(ref UInt32 dwRunNumber);


        /**
         * This function tries to read the actual button's serial number.
         * 
         * \return Blink_Created!=0 : ERROR_SUCCESS When Created = 0
         *         ERRORs that are gotten from interpreting with the Blink.h file
         * If the creator was set to button this function will return. 
         * ? ERROR_SUCCESS - if lot number gotten successfully.
         * ? Blink_Created!= 0: Not set to the button. Get one of the other 
         * ? errors defined in Blink.h
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnGetSerialNum(Byte[] buffer);

        /// <summary>
        /// The StringBuilder must have enough capacity for the serial number string before the
        /// call.
        /// </summary>
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnGetSerialNumStr(System.Text.StringBuilder szSerial);


        /**
         * This function tries to read the actual kind of button read.
         * 
         * \return Blink_Created!=0 : ERROR_SUCCESS When Created = 0
         *         ERRORs that are gotten from interpreting with the Blink.h file
         * If the creator was set to button this function will return. 
         * ? ERROR_SUCCESS - if button read gotten successfully.
         * ? Blink_Created!= 0: Not set to the button. Get one of the other 
         * ? errors defined in Blink.h
         * 
         * This function handle kBtnRead_2K/8K/4K or 32K/64K Button
         */
        [DllImport("blinkce.dll")]
        public static extern UInt16 Blink_BtnGetReadKind();


        /**
         * This function tries to read the actual attributes of button read.
         * 
         * \return Blink_Created!=0 : ERROR_SUCCESS When Created = 0
         *         ERRORs that are gotten from interpreting with the Blink.h file
         * If the creator was set to button this function will return. 
         * ? ERROR_SUCCESS - if button read gotten successfully.
         * ? Blink_Created!= 0: Not set to the button. Get one of the other 
         * ? errors defined in Blink.h
         */
        [DllImport("blinkce.dll")]
        public static extern UInt16 Blink_BtnGetAttributes();


        /**
         * This function try to write the passed string as button creator string 
         * and set protection flag to the button. 
         * If szCreator is too large, an error is returned. 
         * If no error occurs, the written creator string is truncated to theoretical
         * maximum buffer size.
         * 
         * \return "number of bytes written"
         * \return kBlinkError_WrongParameter szCreator is too large
         * \return kBlinkError_Comunication Problems en button communication
         * \return kBlinkError_NotOn Blink not started with Blink_Start
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnLock(Byte[] szNewCreator);




        /**
         * This function unlock button.
         * 
         * \return kBlinkError_Comunication Problems en button communication
         * \return kBlinkError_NotOn  Blink not started with Blink_Start
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnUnlock();


        /**
         * This function adds a file to the button.
         * The wFillChar parameter takes the value char casted as UInt16 type
         * 
         * \return kBlinkError_Comunication Problems in button communication
         * \return kBlinkError_InvalidPosition Problems adding the new file
         * \return kBlinkError_NotOn  Blink not started with Blink_Start
         * \return kBlinkError_WrongParameter szBtnFileName is NULL
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnAddFile(string szBtnFileName, UInt16 wSize, UInt16 wFillChar);

        /**
         * This function removes a file the button.
         * 
         * \return kBlinkError_WrongParameter Invalid file number
         * \return kBlinkError_Comunication Problems in button communication
         * \return kBlinkError_NotOn  Blink not started with Blink_Start
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnDeleteFile(UInt16 nFileNumber);



        /**
         * This funcion retrieves the content of the button from actual position.
         * It reads the content until First Stop Marker.
         * The button file position is automatically moved accordingly.
         * 
         * \return number of bytes read
         * \return kBlinkError_Comunication Problems en button communication
         * \return kBlinkError_NotOn  Blink not started with Blink_Start
         * \return kBlinkError_NotChecked Not possible to recover string
         * \return kBlinkError_WrongParameter nMaxLen is 0
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnFileReadStr(System.Text.StringBuilder STRING, Int16 nMaxLen);


        /**
         * This function tries to add analyse_string string from the actual buffer position.
         * The buffer position is then moved to the next position.
         * If there is not enough space in the current file, automatically 
         * the button buffer is extended.
         * 
         * \return kBlinkError_Comunication Communication problems
         * \return kBlinkError_WrongParameter aString is NULL
         * \return kBlinkError_NotOn Blink not started with Blink_Start
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnFileAppendStr(string aString);


        /**
         * This function returns the actual buffer position.
         * 
         * \return kBlinkError_Comunication Communication problems
         * \return kBlinkError_WrongParameter wFilePos is NULL
         * \return kBlinkError_NotOn Blink not started with Blink_Start
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnFileGetPos(ref UInt16 wFilePos);


        /**
         * This function increases or decreases the file size. If nNewSize is less than
         * current file size, part of buffer is deleted. In case of error the file is
         * left on the same position.
         * 
         * \return kBlinkError_NotOn not on 
         * \return kBlinkError_Comunication Communication problems
         * \return kBlinkError_WrongParameter nFileNumber is -1
         * \return btnErrLocked button locked
         * \return kBlinkError_SizeLimitReach button has reach limit
         * \return ERROR_SUCCESS everything ok
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnFileReallocate(Int32 nFileNumber, UInt16 wNewSize, byte cFillChar);


        /**
         * This function tries to write analyse_string string from the actual buffer position, 
         * overwriting the content. The buffer position is then moved to the next position.
         * If there is not enough space in the current file, automatically 
         * the button buffer is extended.
         * 
         * \return kBlinkError_Comunication Communication problems
         * \return kBlinkError_WrongParameter STRING is NULL
         * \return kBlinkError_NotOn Blink not started with Blink_Start
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnFileWriteStr(string STRING);


        /**
         * This function returns the amount of free memory in button expressed in bytes.
         * 
         * \return kBlinkError_Comunication Communication problems
         * \return kBlinkError_NotOn Blink not started with Blink_Start
         * \return >=0 amount of bytes free
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnGetFreeMem();


        /**
         * This function ignores ALL data changes made to buffer since last time a 
         * read or write operation was done. To read an incorrectly written button
         * try Blink_BtnUndo and then Blink_BtnRead 
         * 
         * \return ERROR_SUCCESS everything ok
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_BtnUndo();



        /**
         * Issue a WM_PROGRESS message to the system
         * nMode can be BLINK_NO_DIALOG, BLINK_TOP_WINDOW or BLINK_OWNER_WINDOW
         * If BLINK_TOP_WINDOW is specified, then Blink_RegisterProgressHWND() 
         * is not needed
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_RegisterProgressHWND(IntPtr hWnd);
        /// <summary>
        /// nMode takes one of the progress modes listed above. With the top-window mode,
        /// registering a window handle is not needed.
        /// </summary>
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_SetProgressMode(Int16 nMode);


    
        /**
         * Save a button file to disk (.DAT file)
         * 
         * \param nFileNumber Filenumber to save
         * \param szFilePath File .dat folder and path to write
         * \return ERROR_SUCCESS
         * \return kBlinkError_NotOn Blink is not on
         * \return kBlinkError_NotChecked Not possible to Read file
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_SaveButtonFile(Int16 nFileNumber, string szFilePath);

        /**
         * Save a button file by filename to disk (.DAT file)
         * 
         * \param szBtnFileName Filename of file to save
         * \param szFilePath File .dat folder and path to write
         * \return ERROR_SUCCESS
         * \return kBlinkError_NotOn Blink is not on
         * \return kBlinkError_NotChecked Not possible to Read file
         */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_SaveButtonFileByName(string szBtnFileName, string szFilePath);

        /**
         * Save a file from disk to the button
         
         * \return ERROR_SUCCESS
         * \return kBlinkError_NotOn Blink is not on
         * \return kBlinkError_NotChecked Not possible to Read file
         * \return kBlinkError_InvalidOperation Not enough memory to complete Operation
         * \return kBlinkError_WrongDevice wrong device type.for Operation
        */
        [DllImport("blinkce.dll")]
        public static extern Int16 Blink_SaveFileToButton(string szBtnFileName, string szFilePath);
    }


    /// <summary>
    /// Holds the handles for one scanner device. Each action first points the shared communication
    /// handle at this device and then performs the action, so the two calls must stay in that
    /// order.
    /// </summary>
    public class Device
    {
        private int _MyComHandle = 0;				// the communication Handle That sends data to the application
        /// <summary>
        /// -1 is kept until the constructor stores the real device handle.
        /// </summary>
        private int _DeviceHandle = -1;           // Object Handle
        private int _iPortID = 0;				// PortNumber of Object
        private string _FriendlyName = "";			// Friendlyname of Object
        private string _DeviceType = "";			// Type of Object
        private string _PortName = "";				// Portname of Object
        internal bool _Online = false;			// Online is true if device is powered on and connected
        internal bool _Trigger = false;			// determine if on screen scanner is triggered
        internal bool _ContinuesScan = false;		// determine if on screen scanner def is in continuies mode

        public Device(int MyComHandle, int DHandle, int PortID, string fname, string devtype, string Portname)
        {
            _MyComHandle = MyComHandle;
            _iPortID = PortID;
            _DeviceHandle = DHandle;
            _FriendlyName = fname;
            _DeviceType = devtype;
            _PortName = Portname;
            // A new device starts online and not in continuous scan mode.
            _Online = true;
            _ContinuesScan = false;

        }
        public bool ScannerEnable
        {
            get
            {
                // local Method variables
                int TempValue = 0; ;

                // Without this call, the following query would go to whichever device the
                // communication handle was last pointed at.
                hr.hResult = ITCScanWrapper.ITCSCAN_SetActionOnNextDevice(_MyComHandle, _DeviceHandle);
                hr.hResult = ITCScanWrapper.ITCSCAN_GetScannerEnable(_MyComHandle, ref TempValue);

                // Any non-zero value reads as enabled. TempValue stays 0, meaning disabled, if the
                // query does not fill it.
                if (TempValue != 0)
                    return true;
                else
                    return false;
            }
            set
            {
                int TempValue;


                if (value == true)
                    TempValue = 1;
                else
                    TempValue = 0;

                // The target device is selected again before every set, because another Device
                // object sharing the same communication handle may have been selected since.
                hr.hResult = ITCScanWrapper.ITCSCAN_SetActionOnNextDevice(_MyComHandle, _DeviceHandle);
                hr.hResult = ITCScanWrapper.ITCSCAN_SetScannerEnable(_MyComHandle, TempValue);

            }
        }
        public bool ContinuesScan
        {
            get
            {
                return _ContinuesScan;
            }
            set
            {
                // Continuous mode is tied to the trigger: setting it true pulls the trigger and
                // setting it false releases it, which stops decoding.
                _ContinuesScan = value;
                // if continues set to false to stop decoding
                TriggerScanner = value;
            }
        }
        public bool TriggerScanner
        {
            set
            {
                hr.hResult = ITCScanWrapper.ITCSCAN_SetActionOnNextDevice(_MyComHandle, _DeviceHandle);
                hr.hResult = ITCScanWrapper.ITCSCAN_SetTriggerScanner(_MyComHandle, value);
                // The cached trigger state is updated even if the native calls fail, because their
                // results are not checked here.
                _Trigger = value;
            }

        }
        public bool ReadLED
        {
            set
            {
                hr.hResult = ITCScanWrapper.ITCSCAN_SetActionOnNextDevice(_MyComHandle, _DeviceHandle);
                // The read LED is set on the selected device only; no state is cached for it.
                hr.hResult = ITCScanWrapper.ITCSCAN_SetReadLED(_MyComHandle, value);
            }
        }
        /// <summary>
        /// The online flag is only set by the constructor and by code in this assembly, since the
        /// field is internal.
        /// </summary>
        public bool Online
        {
            get
            {
                return _Online;
            }
        }
        public int PortID
        {
            get
            {
                return _iPortID;
            }
        }
        public int DeviceHandle
        {
            get
            {
                return _DeviceHandle;
            }
        }
        public string DeviceType
        {
            get
            {
                return _DeviceType;
            }
        }
        public string FriendlyName
        {
            get
            {
                return _FriendlyName;
            }
        }
        public string PortName
        {
            get
            {
                return _PortName;
            }
        }
    }
}
