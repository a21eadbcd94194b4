/*
 * Captures photos with an external camera program and collects the new picture files into a list,
 * with an optional note per photo. btnAdd_Click records every file under the configured picture
 * folders and then starts the camera through the Windows CE CreateProcess. When the form is
 * activated again, it compares the folders with that record, adds the new paths to listBox and
 * closes the camera process. Each list entry is a path, optionally followed by "|" and a note, and
 * every use splits on '|' to get the path back. Closing is blocked until Save or a confirmed
 * Cancel, and on Cancel the listed files are deleted.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;

using bravaNia.Utils;
using bravaNia.SqlCommon;
using bravaNia.src.GUI;

namespace bravaNia.GUI
{
	public class frmPhoto : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.PictureBox pictureBox;
		private FancyButton btnAdd;
		private FancyButton btnRemove;
		public System.Windows.Forms.ComboBox listBox;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miSave;
		/// <summary>
		/// File listing taken just before the camera starts; it stays null until the first add,
		/// which makes frmPhoto_Activated do nothing.
		/// </summary>
		private ArrayList oldList;

		#region ProcessInfo
		/// <summary>
		/// The sequential layout matches the Win32 PROCESS_INFORMATION structure: process handle,
		/// thread handle, process ID, thread ID. As a class it is passed by reference, so
		/// CreateProcess fills it in.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class ProcessInfo
		{
			public int Process;
			public int Thread;
			public int ProcessID;
			public int ThreadID;

			public ProcessInfo()
			{
			}
		}
		#endregion

		/// <summary>
		/// Returns nonzero on success.
		/// </summary>
		[DllImport("coredll.dll")]
		public static extern int CreateProcess(string pszImageName, string pszCmdLine, int psaProcess, int psaThread, bool fInheritHandles, int fdwCreate, int pvEnvironment, string pszCurDir, int psiStartInfo, ProcessInfo pProcInfo);

		[DllImport("coredll.dll")]
		public static extern int WaitForSingleObject( int Handle, uint Wait );

		public System.Windows.Forms.ComboBox cbPhotoCategory;

		/// <summary>
		/// Holds the last note entered through btnInfo_Click; cleared when a new capture starts.
		/// </summary>
		public string reason = string.Empty;
		
		private System.Windows.Forms.Button btnInfo;

		/// <summary>
		/// Set from proc_info.Process after a launch and used by frmPhoto_Activated to close the
		/// camera.
		/// </summary>
		int processId;

		public frmNewNote newNote;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// While true, the Closing handler cancels every close; only miSave_Click and a confirmed
		/// miCancel_Click clear it.
		/// </summary>
		private bool stopClosing = true;		// for stopping an e.Cancel on closing

		public frmPhoto()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			System.Drawing.SizeF scaleDimensions = this.CurrentAutoScaleDimensions;

			// The buttons are placed in code, so they are scaled by hand: a 192 scale width (twice
			// the designer's 96) doubles every coordinate. For example, btnAdd moves to (8, 404)
			// with a size of 58 by 58.
			SizeF ratio = (scaleDimensions.Width == 192F) ? 
				new SizeF(2F, 2F) : new SizeF(1F, 1F);

			btnAdd = new FancyButton();
			btnAdd.Location = new System.Drawing.Point(4 * (int)ratio.Width, 202 * (int)ratio.Height);
			btnAdd.Size = new System.Drawing.Size(29 * (int)ratio.Width, 29 * (int)ratio.Height);
			btnAdd.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.arti.gif"));
			btnAdd.Click += new EventHandler(btnAdd_Click);
			btnAdd.TabIndex = 0;

			this.Controls.Add(this.btnAdd);

			btnRemove = new FancyButton();
			btnRemove.Location = new System.Drawing.Point(37 * (int)ratio.Width, 202 * (int)ratio.Height);
			btnRemove.Size = new System.Drawing.Size(29 * (int)ratio.Width, 29 * (int)ratio.Height);
			btnRemove.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.eksi.gif"));
			btnRemove.Click += new EventHandler(btnRemove_Click);
			btnRemove.TabIndex = 1;

			this.Controls.Add(this.btnRemove);

			btnAdd.BringToFront();
			btnRemove.BringToFront();

			// The category combo is filled before the prompt appears.
			populatePhotoCategory();
			MessageBox.Show("Lütfen Kategori Seçiniz.");
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			Common.Log("frmPhoto disposed");
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.panel = new System.Windows.Forms.Panel();
			this.listBox = new System.Windows.Forms.ComboBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miSave = new System.Windows.Forms.MenuItem();
			this.cbPhotoCategory = new System.Windows.Forms.ComboBox();
			this.btnInfo = new System.Windows.Forms.Button();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.Location = new System.Drawing.Point(1, 1);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(208, 172);
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// panel
			// 
			this.panel.BackColor = System.Drawing.SystemColors.ScrollBar;
			this.panel.Controls.Add(this.pictureBox);
			this.panel.Location = new System.Drawing.Point(4, 4);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(232, 195);
			// 
			// listBox
			// 
			this.listBox.Location = new System.Drawing.Point(4, 232);
			this.listBox.Name = "listBox";
			this.listBox.Size = new System.Drawing.Size(232, 22);
			this.listBox.TabIndex = 2;
			this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
			
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miCancel);
			this.mainMenu.MenuItems.Add(this.miSave);
			// 
			// miCancel
			// 
			this.miCancel.Text = "İptal";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			// 
			// miSave
			// 
			this.miSave.Text = "Kaydet";
			this.miSave.Click += new System.EventHandler(this.miSave_Click);
			// 
			// cbPhotoCategory
			// 
			this.cbPhotoCategory.Location = new System.Drawing.Point(150, 204);
			this.cbPhotoCategory.Name = "cbPhotoCategory";
			this.cbPhotoCategory.Size = new System.Drawing.Size(86, 22);
			this.cbPhotoCategory.TabIndex = 4;
			// 
			// btnInfo
			// 
			this.btnInfo.Location = new System.Drawing.Point(72, 205);
			this.btnInfo.Name = "btnInfo";
			this.btnInfo.Size = new System.Drawing.Size(72, 20);
			this.btnInfo.TabIndex = 6;
			this.btnInfo.Text = "Bilgi Notu";
			this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
			// 
			// frmPhoto
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.btnInfo);
			this.Controls.Add(this.cbPhotoCategory);
			this.Controls.Add(this.listBox);
			this.Controls.Add(this.panel);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmPhoto";
			this.Text = "Fotoğraflar";
			this.Load += new System.EventHandler(this.frmPhoto_Load);
			this.Activated += new System.EventHandler(this.frmPhoto_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPhoto_Closing);
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmPhoto_Load(object sender, System.EventArgs e)
		{
			pictureBox.Image = null;
		}

		/// <summary>
		/// Walks depth first, subfolders before files, and adds every file whatever its type. Any
		/// exception ends the walk of that folder, but entries already added stay in the list.
		/// </summary>
		private void GetPictures(ArrayList list, string path) 
		{
			try
			{
				string[] directories = Directory.GetDirectories(path);
	  
				for (int i=0; i < directories.Length; i++) 
				{
					if (directories[i].Length > 0)
						GetPictures(list, directories[i]);
				}
	  
				string[] files = Directory.GetFiles(path);
	  
				for ( int i=0; i < files.Length; i++ )
					list.Add(files[i]);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Concatenates the walks of every non-empty entry in Settings.PictureFolders, in order.
		/// </summary>
		private ArrayList GetAllPictures()
		{
			ArrayList list = new ArrayList();
			string[] folders = Settings.PictureFolders;
			for (int i=0; i < folders.Length; i++)
				if (folders[i].Length > 0)
					GetPictures(list, folders[i]);
			return list;
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			string[] cameaExes = Settings.CameraExecutables;
			bool found = false;

			// The listing must be taken before the camera runs, so that frmPhoto_Activated can
			// pick out the files created meanwhile.
			oldList = GetAllPictures();

			reason = string.Empty;
			newNote = null;

			// Tries each configured executable in turn and stops at the first one that starts.
			// found becomes true as soon as a file exists, even if launching it fails, so the
			// prompt below appears only when none of the paths exist.
			for (int i=0; i < cameaExes.Length; i++)
			{
				if (File.Exists(cameaExes[i]))
				{
					found = true;
					ProcessInfo proc_info = new ProcessInfo();
					GC.Collect();
					GC.WaitForPendingFinalizers();
					int return_value = CreateProcess(cameaExes[i], "", 0, 0, false, 0, 0, null, 0, proc_info);
					if (return_value != 0)
					{
						processId = proc_info.Process;
						break;
					}
				}
			}
			if (!found)
			{
				// Defaults to No. On Yes, the chosen file is written to the database and to
				// Settings.CameraExecutables, so the next click finds it; doubling single quotes
				// keeps the path valid inside the SQL string literal.
				if  (MessageBox.Show(Resource.Get("CantFindCameraExe"),"",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					frmOpenFileDialog openFileDialog = new frmOpenFileDialog(@"Windows\");
					if (Common.ShowDialog(openFileDialog)==DialogResult.OK)
					{											 
						ProcessInfo proc_info = new ProcessInfo();

						SqlCommonConnection DbConnection = new SqlCommonConnection(Settings.ConnectionString);
						if (DbConnection.State == ConnectionState.Closed)
							DbConnection.Open();
						SqlCommonCommand DbCmd = DbConnection.CreateCommand(false);
						DbCmd.CommandText= "UPDATE tblSalesmanPermissions SET VALUE='"+("" + openFileDialog.Selectedfile).Replace("'", "''")+"' WHERE ID=30";
						DbCmd.ExecuteNonQuery();
						DbCmd.Dispose();
						DbConnection.Close();

						Settings.CameraExecutables = new string[] {openFileDialog.Selectedfile};

						GC.Collect();
						CreateProcess(openFileDialog.Selectedfile, "", 0, 0, false, 0, 0, null, 0, proc_info);
						processId = proc_info.Process;
					}
					openFileDialog.Dispose();
					openFileDialog = null;
					GC.Collect();
				}
			}
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			// Does nothing when no entry is selected.
			if (listBox.SelectedIndex < 0)
				return;

			try
			{
				try
				{
					// A failed file delete is ignored, so the entry is still removed from the
					// list.
					File.Delete(listBox.Items[listBox.SelectedIndex].ToString().Split('|')[0]);
				}
				catch
				{
				}
				// The image is cleared first; setting SelectedIndex to 0 raises
				// SelectedIndexChanged, which loads the first remaining picture.
				pictureBox.Image = null;
				listBox.Items.RemoveAt(listBox.SelectedIndex);
				if (listBox.Items.Count > 0)
				{
					listBox.SelectedIndex = 0;
				}
				else
				{
					listBox.SelectedIndex = -1;
				}
			}
			catch
			{
			}
		}

		private void listBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				pictureBox.Image = null;
				GC.Collect();
				GC.WaitForPendingFinalizers();
				Bitmap picture;
				if (listBox.SelectedIndex >= 0)
					picture = new Bitmap(listBox.Items[listBox.SelectedIndex].ToString().Split('|')[0]);
				else
					return;

				// Fits the picture to the panel while keeping its aspect ratio. For a 640x480
				// picture in the 232x195 panel, 1.33 > 1.19, so the width is 232, the height is
				// 480 * 232 / 640 = 174 and top is (195 - 174) / 2 = 10. The bounds are relative
				// to the panel, which contains pictureBox.
				int toWidth = 0, toHeight = 0, top = 0, left = 0;
				if (((float)picture.Width / (float)picture.Height) > 
					((float)panel.Width / (float)panel.Height))
				{
					toWidth = panel.Width;
					toHeight =(int)(picture.Height * ((double)toWidth/(double)picture.Width));
					top = (panel.Height - toHeight) / 2;
				}
				else
				{
					toHeight = panel.Height;
					toWidth = (int)(picture.Width * ((double)toHeight/(double)picture.Height));
					left = (panel.Width - toWidth) / 2;
				}

				pictureBox.Bounds = new Rectangle(left, top, toWidth, toHeight);
				
				// Draws a resized copy so the source bitmap can be disposed right after.
				Bitmap dst = new Bitmap(toWidth, toHeight);
				Graphics g = Graphics.FromImage(dst);
				g.DrawImage(picture, new Rectangle(0, 0, toWidth, toHeight), 0, 0, picture.Width, 
					picture.Height, GraphicsUnit.Pixel, new System.Drawing.Imaging.ImageAttributes());

				picture.Dispose();
				pictureBox.Image = dst;
			}
			catch
			{
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Compares only the path part, so an entry that carries a note still matches.
		/// </summary>
		private int IndexOfPath(string path)
		{
			for (int i = 0; i < listBox.Items.Count; i++)
				if (listBox.Items[i].ToString().Split('|')[0].Equals(path))
					return i;
			return -1;
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
		}

		private void frmPhoto_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Files are deleted only on a real close whose DialogResult is Cancel, which only
			// miCancel_Click sets; Save keeps them.
			e.Cancel = stopClosing;		// stop form closing if stopClosing is true

			// if we're actually closing then run some code
			if (e.Cancel == false && this.DialogResult == DialogResult.Cancel)
			{	
				// delete pictures from the file system
				for (int i = 0; i < listBox.Items.Count; i++)
				{
					try
					{
						File.Delete(listBox.Items[i].ToString().Split('|')[0]);
					}
					catch
					{
					}
				}
			}
		}

		private void frmPhoto_Activated(object sender, System.EventArgs e)
		{
			if (oldList == null)
				return;

			ArrayList newList = GetAllPictures();
			
			// A file counts as new when it is missing from the earlier listing.
			for (int i = 0; i < newList.Count; i++)
			{
				bool found = false;
				for (int o = 0; o < oldList.Count; o++)
				{
					if (((string)newList[i]).Equals(oldList[o]))
					{
						found = true;
						break;
					}
				}
				
				// The path check stops a repeat activation adding the same file twice.
				if (!found && IndexOfPath((string)newList[i])<0)
					listBox.Items.Add(newList[i]);
			}

			try
			{
				// Selects the newest entry and shows it; with an empty list this is -1, and any
				// exception is ignored.
				listBox.SelectedIndex = listBox.Items.Count-1;
			}
			catch
			{
			}

			try
			{
				// Asks the camera to close, waits 500 ms, then kills it if it is still running;
				// any failure, such as a process that no longer exists, is ignored.
				Process pr = Process.GetProcessById(processId);
				pr.CloseMainWindow();
				Thread.Sleep(500);
				if (!pr.HasExited)
					pr.Kill();
			}
			catch
			{
			}
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{			
			// Cancel is the default button; only OK discards the photos.
			DialogResult result = 
				MessageBox.Show(Resource.Get("datawillbelost"),
				"Warning",
				MessageBoxButtons.OKCancel,
				MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button2);

			if (result == DialogResult.OK)
			{
				// This must come before setting DialogResult, which closes the form; otherwise the
				// Closing handler would cancel the close.
				stopClosing = false;		// stop blocking a form close
				this.DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Clears the block and closes with OK, which leaves the files on disk.
		/// </summary>
		private void miSave_Click(object sender, System.EventArgs e)
		{
			stopClosing = false;		// stop blocking a form close
			this.DialogResult = DialogResult.OK;
		}

		private void btnCameraChange_Click(object sender, System.EventArgs e)
		{
			Common.PushCursor(Cursors.WaitCursor);
			frmOpenFileDialog openFileDialog = new frmOpenFileDialog(@"Windows\");
			Common.PopCursor();
			if (Common.ShowDialog(openFileDialog)==DialogResult.OK)
			{											 
				ProcessInfo proc_info = new ProcessInfo();

				SqlCommonConnection DbConnection = new SqlCommonConnection(Settings.ConnectionString);
				if (DbConnection.State == ConnectionState.Closed)
					DbConnection.Open();
				SqlCommonCommand DbCmd = DbConnection.CreateCommand();
				DbCmd.CommandText= "UPDATE tblSalesmanPermissions SET VALUE='"+("" + openFileDialog.Selectedfile).Replace("'", "''")+"' WHERE ID=30";
				DbCmd.ExecuteNonQuery();
				DbCmd.Dispose();
				if (DbConnection.State == ConnectionState.Open)
					DbConnection.Close();

				Settings.CameraExecutables = new string[] {openFileDialog.Selectedfile};

				GC.Collect();
				CreateProcess(openFileDialog.Selectedfile, "", 0, 0, false, 0, 0, null, 0, proc_info);
				processId = proc_info.Process;
			}
			openFileDialog.Dispose();
			openFileDialog = null;
			GC.Collect();
		}

		private void populatePhotoCategory()
		{
			SqlCommonConnection DbConnection = new SqlCommonConnection(Settings.ConnectionString);
			if (DbConnection.State == ConnectionState.Closed)
				DbConnection.Open();

			// A row with ID 0 is inserted at the top, so index 0, selected below, is that entry
			// rather than a database category.
			SqlCommonDataAdapter da = new SqlCommonDataAdapter("SELECT ID, Name FROM tblInstorePhotoCategory WHERE Passive = -1 ORDER BY Name", DbConnection);
			DataSet ds = new DataSet();
			da.Fill(ds, "tblBrand");
			
			DataTable dt = ds.Tables["tblBrand"];
			DataRow dr = dt.NewRow();
			dr[0] = 0;
			dr[1] = " - GENEL -";
			dt.Rows.InsertAt(dr, 0);

			this.cbPhotoCategory.DataSource = dt;
			this.cbPhotoCategory.DisplayMember = "Name";
			this.cbPhotoCategory.ValueMember = "ID";
			if (this.cbPhotoCategory.Items.Count > 0)
				this.cbPhotoCategory.SelectedIndex = 0;
		}

		private void btnInfo_Click(object sender, System.EventArgs e)
		{
			// A note can only be attached to a selected photo.
			if (this.listBox.SelectedItem == null)
			{
				MessageBox.Show("Bilgi notu girmeden önce fotoğraf çekiniz.");
				return;
			}

			// newNote is kept between clicks, so the dialog reopens with its earlier content; it
			// is disposed and reset when the dialog is not OK, and btnAdd_Click also resets it.
			if (newNote == null)
				newNote = new frmNewNote(null);

			if (Common.ShowDialog(newNote)!=DialogResult.OK)
			{	
				newNote.Dispose();
				newNote = null;
				return;
			}

			reason = newNote.GetNote();
			if (this.listBox.SelectedItem != null)
			{		
				// The entry moves to the end of the list as "path|note" (unchanged if the note is
				// empty) and is selected again. An entry that already has a note gains another "|"
				// segment, but Split('|')[0] still returns the path.
				string t = this.listBox.SelectedItem.ToString();
				this.listBox.Items.RemoveAt(this.listBox.SelectedIndex);
				this.listBox.Items.Add(t + (reason.Length > 0 ? ("|"+reason):string.Empty));
				this.listBox.SelectedIndex = this.listBox.Items.Count-1;
			}
		}
	}
}
