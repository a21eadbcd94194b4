using System;

namespace Intermec.DataCollection
{
	/// <summary>
	/// ImageSupportInfo gets information about whether the Imaging subsystem and applications are supported.
	/// Check the imaging applications status before invoke them, if not installed then not launch them.
	/// This version of image management is .NET CF (C#) only.
	/// To use it, from your application create a new object and get the needed information.	
	/// </summary>	
	public class ImageSupportInfo
	{
		//ImageConfig info's.
		const double IMAGE_CONDITIONING_SUPPORT_START_VERSION = (double)0.4;
		private bool _ImageSupport;
		private bool _SigCapSupport;
		private bool _DocCapSupport;
		private bool __DocCapCameraSupport;
		double ImageConditioningVersionNumber;

		/// <summary>
		/// ITCIMAGER_Open function
		/// </summary>
		[System.Runtime.InteropServices.DllImport( "ITCImager.DLL" )]
		internal static extern Int32 ITCIMAGER_Open();

		/// <summary>
		/// ITCIMAGER_OpenSource function
		/// </summary>
		[System.Runtime.InteropServices.DllImport( "ITCImager.DLL" )]
		internal static extern Int32 ITCIMAGER_OpenSource(System.Text.StringBuilder ImageSource);

		/// <summary>
		/// ITCIMAGER_Close function
		/// </summary>
		[System.Runtime.InteropServices.DllImport( "ITCImager.DLL" )]
		internal static extern Int32 ITCIMAGER_Close();

		/// <summary>
		/// GetImageConfigInfo function
		/// </summary>
		[System.Runtime.InteropServices.DllImport( "ITCImager.DLL" )]
		internal static extern bool GetImageConfigInfo(byte GID, byte FID);

		/// <summary>
		/// GetImageConditioningStatus function
		/// </summary>
		[System.Runtime.InteropServices.DllImport( "ITCImager.DLL" )]
		internal static extern bool GetImageConditioningStatus(byte[] rgbCommandBuff, int CommandSize, byte[] retBuffer, ref int retBufferSize);

		/// <summary>
		/// This is the constructor of ImageSupportInfo. Needs to be called to create a new instance before any other method
		/// from the class.
		/// </summary>
		public ImageSupportInfo()
		{
			try
			{
				//Check if Imaging is supported
				Int32 Status = (Int32)(-1);
				try  {
					// Opens any available imager source first. Older DLLs without OpenSource raise
					// MissingMethodException, and the code then falls back to the plain Open call.
					System.Text.StringBuilder sImageSource = new System.Text.StringBuilder("any@1");
					Status = ITCIMAGER_OpenSource(sImageSource);
				}
				catch(System.MissingMethodException e){
					string m_emsg = e.Message;
					//Either image DLL is out dated or Image is not supported.
					Status = ITCIMAGER_Open();
				}


				// A nonzero status means the imager could not be opened, so every capability that
				// depends on it is reported as unsupported.
				if(Status != 0) {
					//Imaging not supported on this device
					_ImageSupport = false;
					_SigCapSupport = false;
					_DocCapSupport = false;
				}
				else {
					//Imaging supported
					_ImageSupport = true;

					//Check if Signature Capture application is supported
					if(GetSigCapConfig()) {
						_SigCapSupport = true;
					}
					else {
						_SigCapSupport = false;
					}

					//Check if Image Conditioning engine is installed on this device
					Int32 Num1 = 0;
					Int32 Num2 = 0;
					if(GetImageConditioningVersion(ref Num1,ref Num2))	{
						// Builds the version from two returned bytes, the minor byte read as the
						// decimal digits. For example, bytes 1 and 3 give 1.3, and 1 and 35 give 1.35.
						double Minor = Num2;
						while (Minor >= 1.0)
							Minor /= 10.0;
						ImageConditioningVersionNumber = Num1 + Minor;
						}
					//Check if Document Capture application is supported
					if (ImageConditioningVersionNumber >= IMAGE_CONDITIONING_SUPPORT_START_VERSION) {
						if (GetDocCapConfig())	{
							_DocCapSupport = true;
							}
						else {
							_DocCapSupport = false;
							}
						}
					else  {
						_DocCapSupport = false;
						}

					} // if(Status != 0) 

				// A failure on close is swallowed so that the flags already found are kept.
				try {
					ITCIMAGER_Close();
					}	
				catch(Exception e) {
					string m_emsg = e.Message;
					}
				}
			catch(System.MissingMethodException e) {
				string m_emsg = e.ToString();
				throw new Exception ("Need update the Itcimager.dll or Image is not supported on this device");
				}
			catch(Exception e) {
				// Rethrowing with only the message drops the original exception type and stack
				// trace.
				throw new Exception(e.Message);
				}
			// The camera check runs separately from the imager check, so it is made whatever the
			// imager result was.
			try {
				//check if any camera is supported for DocCap
				Int32 Status = (Int32)(-1);

				System.Text.StringBuilder sImageSource = new System.Text.StringBuilder("Camera");
				// Opens the source named "Camera" specifically. Any nonzero status reports no
				// camera document capture.
				try {
					Status = ITCIMAGER_OpenSource(sImageSource);
					}
				catch(System.MissingMethodException e) {
					string m_emsg = e.Message;
					//Image DLL is out dated, so no camera source can be opened.
					Status = (Int32)(-1);
					}

				if(Status != 0) {
					//camera is not supported on this device
					__DocCapCameraSupport = false;
					} // if(Status != 0) 
				else {
					// Uses the same document capture config check as the imager path, but here it
					// is not gated on the Image Conditioning version.
					if (GetDocCapConfig())
						__DocCapCameraSupport = true;
					else 
						__DocCapCameraSupport = false;
					}

				try {
					ITCIMAGER_Close();
					}		
				catch(Exception e) 
					{
					string m_emsg = e.Message;
					}
				}		
			catch(System.MissingMethodException e) {
				string m_emsg = e.ToString();
				throw new Exception ("Need update the Itcimager.dll or Image is not supported on this device");
				}
			catch(Exception e) {
				throw new Exception(e.Message);
				}

			} // constructor


		private Boolean GetSigCapConfig() 
			{
			return GetImageConfigInfo(0x76, 0x40);
			}


		private Boolean GetDocCapConfig() 
			{
			return GetImageConfigInfo(0x77, 0x40);
			}


		/// <summary>
		/// Returns information on whether image collection is supported on this device.
		/// </summary>
		/// <returns>Whether image collection is supported (true) or not (false).</returns>
		public bool SupportImage
			{
			get
				{
				return _ImageSupport;
				}
			}


		/// <summary>
		/// Returns information on whether signature capture is supported on the device.
		/// </summary>
		/// <returns>Whether signature capture is supported (true) or not (false).</returns>
		public bool SupportSigCap
			{
			get
				{
				return _SigCapSupport;
				}
			}


		/// <summary>
		/// Returns information on whether document capture is supported on the device.
		/// </summary>
		/// <returns>Whether document capture is supported (true) or not (false).</returns>
		public  bool SupportDocCap
			{
			get
				{
				return _DocCapSupport;
				}
			}


		/// <summary>
		/// Returns information on whether a camera is supported for document capture supported on the device.
		/// </summary>
		/// <returns>Whether document capture is supported (true) or not (false).</returns>
		public  bool SupportDocCapCamera
			{
			get
				{
				return __DocCapCameraSupport;
				}
			}

		/// <summary>
		/// Returns the Image Conditioning version.
		/// </summary>
		/// <returns>Image Conditioning version,e.g. 1.35</returns>
		public  double ImageConditioningVersion
			{
			get
				{
				return ImageConditioningVersionNumber;
				}
			}

		private Boolean GetImageConditioningVersion(ref Int32 num1,ref Int32 num2)
		{
			Boolean bStatus = false;
			Int32 CommandSize = 2;
			// Passed by reference for the native call to set. The result is read from fixed
			// positions 2 and 3 of the 64-byte buffer, whatever size comes back.
			Int32 retBufferSize = -1;
			byte[] m_rgbCommandBuff = new byte[CommandSize];
			byte[] retBuffer = new byte [64];         
			m_rgbCommandBuff[0] = (byte)0x20;
			m_rgbCommandBuff[1] = (byte)0x80;
			bStatus = GetImageConditioningStatus(m_rgbCommandBuff, CommandSize, retBuffer, ref retBufferSize);
			// num1 and num2 are changed only on success, so the caller's values stay as they were
			// on failure.
			if (bStatus == true)  {
			    num1 = (Int32)retBuffer[2];
				num2 = (Int32)retBuffer[3];
				}
			return bStatus;
		}
	} // class
} // namespace
