using System;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace PrintingService
{
	/// <summary>
	/// Represents the Embedded Mobile Printing Engine used to print a page using the
	/// Software Logical Page method
	/// </summary>
	public class PrintEngine
	{
		/// <summary>
		/// Constructor of the PrintEngine
		/// </summary>
		public PrintEngine()
		{
			this.commDevice = new CommDevice();
			this.PageArray=new ArrayList();
		}
		private int timeout= 1;
		/// <summary>
		/// Initializes the ComDevice
		/// </summary>
		public void CommDeviceInit()
		{
			this.commDevice.Init();
		}

		/// <summary>
		/// Closes the ComDevice
		/// </summary>
		public void CommDeviceClose()
		{
			this.commDevice.ClosePort();
		}

		/// <summary>
		/// Creates a new page
		/// </summary>
		/// <param name="Width">The width of the page</param>
		/// <param name="Height">The height of the page</param>
		/// <returns>Returns true on success</returns>
		public bool CreatePage(int Width,int Height)
		{
			try
			{
				// The buffer is indexed [row, column] and its cells start as '\0', which
				// ReadLogicalPageByRow shows as a space. Creating a page also resets the bottom
				// line.
				this.PageBuffer=new char[Height,Width];
				this.iPageWidth=Width;
				this.iPageHeight=Height;
				this.iBottomLine=0;
				return true;
			}
			catch(Exception e)
			{
				// Constructing MobilePrintEngineException shows a message box, so every failure
				// here shows a dialog before the exception propagates.
				throw new MobilePrintEngineException("CreatePage() failed: "+e.ToString());
			}
		}

		/// <summary>
		/// Writes the specified Value to the internal page object on the specified X and Y coordinate
		/// </summary>
		/// <param name="x">X coordinate</param>
		/// <param name="y">Y coordinate</param>
		/// <param name="Value">Text to be written</param>
		public void WriteToLogicalPage(int x,int y,string Value)
		{
			// Callers pass 1-based coordinates, so x=1, y=1 writes cell [0,0].
			x-=1;
			y-=1;
			// The whole text must fit in the row: with width 40, x=38 leaves room for at most 3
			// characters.
			if( x+Value.Length>iPageWidth || x<0 || y>iPageHeight || y<0 )
			{
				throw new MobilePrintEngineException("Page overflow");
			}

			for(int o=0;o!=Value.Length;o++)
			{
				PageBuffer[y,x+o]=this.ConvertCharacter(Convert.ToChar(Value.Substring(o,1)));
			}

			//Save the last line if exist
			if( iBottomLine<y)
			{
				iBottomLine=y;
			}
		}

		/// <summary>
		/// Writes the specified Value to the internal page object on the specified X and Y coordinate formatting it,
		/// based on the specified Length and Alignment
		/// </summary>
		/// <param name="x">X coordinate</param>
		/// <param name="y">Y coordinate</param>
		/// <param name="Length">The length of the text to be written</param>
		/// <param name="Alignment">The alignment of the Value parameter [0=Left,1=Right]</param>
		/// <param name="Value">The value to be written</param>
		public void WriteToLogicalPage(int x,int y,int Length,int Alignment,string Value)
		{
			x-=1;
			y-=1;
			if( x+Length>iPageWidth || x<0 || y>iPageHeight || y<0 )
			{
				throw new MobilePrintEngineException("Page overflow");
			}
			// Text longer than the field is rejected, not truncated.
			if( Value.Length>Length )
			{
				throw new MobilePrintEngineException("Field overflow");
			}

			switch(Alignment)
			{
				case 0:
					for(int o=0;o!=Length;o++)
					{
						// Left alignment fills the rest of the field with spaces, so older text in
						// those cells is overwritten.
						PageBuffer[y,x+o]=(o<Value.Length)?this.ConvertCharacter(Convert.ToChar(Value.Substring(o,1))):' ';
					}
					break;
				case 1:
					// The padding is the field width minus the text length: Length 6 and "42" give
					// 4 spaces, then "42".
					int ofset=Length-Value.Length;
					for(int o=0;o!=ofset;o++)
					{
						PageBuffer[y,x+o]=' ';
					}
					for(int o=ofset;o!=Length;o++)
					{
						PageBuffer[y,x+o]=this.ConvertCharacter(Convert.ToChar(Value.Substring(o-ofset,1)));
					}
					break;
				default:
					throw new MobilePrintEngineException("Unexpected alignment");
			}

			//Save the last line if exist
			if( iBottomLine<y)
			{
				iBottomLine=y;
			}
		}

		/// <summary>
		/// Row accumulates across calls to ReadLogicalPageByRow, so the caller must reset it to ""
		/// before each row, as AddToPreview does.
		/// </summary>
		string Row;
		/// <summary>
		/// Converts the RowNumber row of the logical page to a string
		/// </summary>
		/// <param name="RowNumber">The row number to be converted to a string</param>
		/// <returns>Returns the row RowNumber in string</returns>
		private string ReadLogicalPageByRow(int RowNumber)
		{
			for(int o=0;o!=iPageWidth;o++)
			{
				if(PageBuffer[RowNumber,o]==0)
				{
					Row+=" ";
				}
				else
				{
					Row+=Convert.ToString(PageBuffer[RowNumber,o]);
				}
			}
			Row.Trim();
			return Row.ToString();
		}

		/// <summary>
		/// Disposes the unnesessary objects
		/// </summary>
		public void Dispose()
		{
			// PageArray is not recreated after this, so AddToPreview fails until a new engine is
			// built.
			this.PreviewBuffer=null;
			this.PageBuffer=null;
			this.PageArray=null;
			Row=null;
			GC.Collect();

		}

		/// <summary>
		/// Creates a new page and clears the current
		/// </summary>
		public void NewPage()
		{
			// The page keeps its last width and height, but its contents and bottom line are
			// reset.
			this.PageBuffer=null;
			GC.Collect();
			CreatePage(iPageWidth,iPageHeight);
		}

		
		private bool CheckPoint;


		/// <summary>
		/// Prints the current page followed by a form feed
		/// </summary>
		public void Print()
		{
			commDevice.Send(PageBuffer);  
			// CheckPoint tells t_Tick that the send has returned.
			this.CheckPoint = true;
			this.FormFeed();
		}

	
		private System.Threading.ThreadStart th;
		private System.Threading.Thread ths;
		private void BackGroundPrint()
		{
			commDevice.Send(PageBuffer);  
			this.CheckPoint = true;
			this.FormFeed();
		}

		private System.Windows.Forms.Timer t=new System.Windows.Forms.Timer();
		/// <summary>
		/// timeout starts at 1, so the print thread is aborted on the 29th tick if CheckPoint is
		/// still false. From tick 30 on, the timer disposes itself.
		/// </summary>
		private void t_Tick(object sender, EventArgs e)
		{
			this.timeout++;
			if(this.CheckPoint == false && this.timeout== 30)
			{
				this.ths.Abort();
				return;
			}
			if(this.timeout >= 30)
  				this.t.Dispose();
		}
		/// <summary>
		/// Sends a Form feed character to the printer
		/// </summary>
		public void FormFeed()
		{
			commDevice.Send((byte)10);
		}

		/// <summary>
		/// Closes the Com port
		/// </summary>
		public void CloseComPort()
		{
			commDevice.ClosePort();
		}

		/// <summary>
		/// Adds the current page to the preview stack
		/// </summary>
		public void AddToPreview()
		{
			// Only rows 0 to iBottomLine are kept, joined by CRLF with no trailing one: a bottom
			// line of 2 gives 3 rows and 2 separators.
			int i=0;
			PreviewBuffer=new StringBuilder();
			for(i=0;i!=iBottomLine+1;i++)
			{
				PreviewBuffer.Append(ReadLogicalPageByRow(i));
				if(i!=iBottomLine)
				{
					PreviewBuffer.Append("\r\n");
				}
				Row="";
			}

			// Each call adds a new page to the preview stack; pages are only cleared by the Back
			// button.
			PageArray.Add(PreviewBuffer);
		}

		public System.Collections.ArrayList _previewForms;
		/// <summary>
		/// Previews the stack of pages
		/// </summary>
		public void Preview(System.Collections.ArrayList previewForms)
		{
			// The first list passed in is kept, and later arguments are ignored until
			// btnBack_Click sets it back to null.
			if(_previewForms == null)
				_previewForms = previewForms;
			frmPrintPreview = new System.Windows.Forms.Form();
			this._previewForms.Add(this.frmPrintPreview);
			txtPreview=new System.Windows.Forms.TextBox();
			lblPageNumber=new System.Windows.Forms.Label();
			btnBack=new System.Windows.Forms.Button();
			btnPrev=new System.Windows.Forms.Button();
			btnNext=new System.Windows.Forms.Button();
			frmPrintPreview.Controls.Add(this.txtPreview);
			frmPrintPreview.Controls.Add(this.btnBack);
			frmPrintPreview.Controls.Add(this.btnPrev);
			frmPrintPreview.Controls.Add(this.btnNext);
			frmPrintPreview.Controls.Add(this.lblPageNumber);
			frmPrintPreview.ControlBox=true;
			frmPrintPreview.Menu=new MainMenu();
			frmPrintPreview.PerformAutoScale();
			Rectangle rect=frmPrintPreview.ClientRectangle;
			// Screens wider than 240 pixels double every scaled offset. At width 480 the buttons
			// are 100 wide and the text box loses 140 pixels of height.
			SizeF size = (rect.Width>240)?new SizeF(2, 2):new SizeF(1, 1);

			//Page preview textBox
			//----------------------
			txtPreview.Top=0;
			txtPreview.Left=0;
			txtPreview.Width=frmPrintPreview.ClientRectangle.Width;
			txtPreview.Height=frmPrintPreview.ClientRectangle.Height-70 * (int)(size.Height);
			txtPreview.Multiline=true;
			txtPreview.WordWrap=false;
			txtPreview.ReadOnly=true;
			txtPreview.ScrollBars=ScrollBars.Both;
			txtPreview.Font=new Font("Courier New",8.25F);
			//-----------------------

			//Back Button
			//-----------
			btnBack.Top= frmPrintPreview.ClientRectangle.Height - 60 * (int)(size.Height);
			btnBack.Width=50 * (int)(size.Width);
			btnBack.Height=25 * (int)(size.Height);
			btnBack.Left=5*(int)(size.Width);
			btnBack.Text="Geri";
			btnBack.Click+=new EventHandler(btnBack_Click);
			//-----------

			//Previous Page button(btnPrev)
			//-----------------------------
			btnPrev.Top=frmPrintPreview.ClientRectangle.Height-60 *(int)(size.Height);
			btnPrev.Width=50 * (int)(size.Width);
			btnPrev.Height=25 * (int)(size.Height);
			btnPrev.Left=frmPrintPreview.ClientRectangle.Width-115 *(int)(size.Width);
			btnPrev.Text="Önceki";
			btnPrev.Click+=new EventHandler(btnPrev_Click);
			//-----------------------------

			//Next Page button (btnNext)
			//--------------------------
			btnNext.Top=frmPrintPreview.ClientRectangle.Height-60 * (int)(size.Height);
			btnNext.Width=50 * (int)(size.Width);
			btnNext.Height=25 * (int)(size.Height);
			btnNext.Left=frmPrintPreview.ClientRectangle.Width-55 * (int)(size.Width);
			btnNext.Text="Sonraki";
			btnNext.Click+=new EventHandler(btnNext_Click);
			//--------------------------
		
			//lblPageNumber
			//-------------
			lblPageNumber.Font=new Font("Tahoma",8.25F,FontStyle.Bold);
			lblPageNumber.Top=frmPrintPreview.ClientRectangle.Height-55;
			lblPageNumber.Width=90 * (int)(size.Width);
			lblPageNumber.Height=20 * (int)(size.Height);
			lblPageNumber.Left=70 * (int)(size.Width);
			//-------------

			iPreviewPageIndex=0;
			lblPageNumber.Text="Sayfa #" + (iPreviewPageIndex+1).ToString();
			// At least one AddToPreview call must have come first, or this index throws.
			txtPreview.Text=PageArray[iPreviewPageIndex].ToString();
			frmPrintPreview.Show();
		}


		#region EventHandlers
		//Event handler for Back button (btnBack)
		//-------------
		private void btnBack_Click(object sender, EventArgs e)
		{
			// This clears every stacked page and disposes every preview form opened since the list
			// was adopted, including their controls.
			PageArray.Clear();
			this.PreviewBuffer=null;
			GC.Collect();
			// Print Preview Form Dispose
			for(int formdis=0; formdis < this._previewForms.Count; formdis++)
			{
				Form _f = (Form)_previewForms[formdis];
				for (int i=0; i < _f.Controls.Count; i++)
				{
					_f.Controls[i].Dispose();
				}
				_f.Dispose();
			}
			this._previewForms = null;
		}
		//------------

		//Event handler for Next page button (btnNext)
		//-------------
		private void btnNext_Click(object sender, EventArgs e)
		{
			// The index stops at the last page, so Next on the last page just shows it again.
			if(iPreviewPageIndex!=PageArray.Count-1)
			{
				iPreviewPageIndex++;
			}
			lblPageNumber.Text="Sayfa #" + (iPreviewPageIndex+1).ToString();
			txtPreview.Text=PageArray[iPreviewPageIndex].ToString();
		}
		//------------

		//Event handler for Previous page button (btnPrev)
		//-------------
		private void btnPrev_Click(object sender, EventArgs e)
		{
			// The index stops at 0, so Previous on the first page just shows it again.
			if(iPreviewPageIndex!=0)
			{
				iPreviewPageIndex--;
			}
			lblPageNumber.Text="Sayfa #" + (iPreviewPageIndex+1).ToString();
			txtPreview.Text=PageArray[iPreviewPageIndex].ToString();
		}
		//------------
		#endregion

		

		#region Properties
		/// <summary>
		///  Gets the Width of the current logical page
		/// </summary>
		public int PageWidth
		{
			get
			{
				return iPageWidth;
			}
		}

		/// <summary>
		/// Gets the Height of the current logical page
		/// </summary>
		public int PageHeight
		{
			get 
			{
				return iPageHeight;
			}
		}

		/// <summary>
		/// Sets/Gets the current port of the printer
		/// </summary>
		public string Port
		{
			get
			{
				return commDevice.Port;
			}
			set
			{
				commDevice.Port=value;
			}
		}
		#endregion
		#region Private methods

		//Converts the Turkish characters to English
		private char ConvertCharacter(char ch)
		{
			// Only the twelve Turkish letters are mapped to their base Latin letters; every other
			// character passes through unchanged.
			switch(ch)
			{
				//turkish char
				case 'Ç': ch = 'C'; break;
				case 'ç': ch = 'c'; break;
				case 'Ö': ch = 'O'; break;
				case 'ö': ch = 'o'; break;
				case 'Ü': ch = 'U'; break;
				case 'ü': ch = 'u'; break;
				case 'İ': ch = 'I'; break;
				case 'ı': ch = 'i'; break;
				case 'Ş': ch = 'S'; break;
				case 'ş': ch = 's'; break;
				case 'Ğ': ch = 'G'; break;
				case 'ğ': ch = 'g'; break;
			}
			return ch;		
		}
		#endregion

		#region PrintEngine Local Variables
		/// <summary>
		/// The width of the current logical page
		/// </summary>
		private int iPageWidth;

		/// <summary>
		/// The height of the current logical page
		/// </summary>
		private int iPageHeight;

		/// <summary>
		/// The bottom line of the text in the logical page
		/// </summary>
		private int iBottomLine;

		/// <summary>
		/// The current preview page index
		/// </summary>
		private int iPreviewPageIndex;


		/// <summary>
		/// The internal logical page
		/// </summary>
		private char[,] PageBuffer;

		/// <summary>
		/// The comm device object
		/// </summary>
		private CommDevice commDevice;

		/// <summary>
		/// The preview buffer stack
		/// </summary>
		private ArrayList PageArray;

		/// <summary>
		/// The page buffer
		/// </summary>
		private StringBuilder PreviewBuffer;

		/// <summary>
		/// The preview Form that displays the preview window
		/// </summary>
		private Form frmPrintPreview;
		private TextBox txtPreview;
		private Label lblPageNumber;
		private Button btnBack;
		private Button btnPrev;
		private Button btnNext;

		#endregion
	}

	/// <summary>
	/// Represents the PrintEngine Custom exception class
	/// </summary>
	public class MobilePrintEngineException:Exception 
	{
		/// <summary>
		/// Displays the Custom exception message
		/// </summary>
		/// <param name="sException">The displayed message</param>
		public MobilePrintEngineException(string sException)
		{
			// The dialog appears as soon as the exception is constructed, even if the caller later
			// catches it.
			MessageBox.Show("An error occured:"+sException,"MPE Exception");
		}
	}
}
