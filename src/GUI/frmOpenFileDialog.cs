/*
 * Lists the subfolders and files of one folder in a list box, with ".." first and each folder
 * marked by a trailing backslash. Double-clicking, or OK on a folder or "..", moves into that
 * folder and refills the list, so currentDir is the only navigation state that FillList,
 * OpenSelected and miOK_Click share. OK on a file joins currentDir and the item name into
 * Selectedfile and closes with DialogResult.OK. Cancel closes without setting Selectedfile.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Picks a file under a folder (the camera program of frmPhoto). A folder is opened by
	/// choosing it, ".." goes up; OK takes the chosen file into Selectedfile.
	/// </summary>
	public class frmOpenFileDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set only by OK on a file, and left null otherwise.
		/// </summary>
		public string Selectedfile;
		/// <summary>
		/// Rooted once the constructor has run; choosing ".." or a folder replaces it.
		/// </summary>
		private string currentDir;

		private System.Windows.Forms.Label lblDir;
		private System.Windows.Forms.ListBox lbFiles;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;

		public frmOpenFileDialog(string startDir)
		{
			InitializeComponent();
			miOK.Text = Resource.Get("general.menu.ok");
			miCancel.Text = Resource.Get("general.menu.cancel");
			// Device paths are rooted: "Windows\" is the folder \Windows.
			currentDir = Path.IsPathRooted(startDir) ? startDir : @"\" + startDir;
			FillList();
		}

		/// <summary>
		/// Rebuilds the list from currentDir: ".." first, then folders with a trailing backslash,
		/// then files. OpenSelected relies on that backslash to tell a folder from a file.
		/// </summary>
		private void FillList()
		{
			lblDir.Text = currentDir;
			lbFiles.Items.Clear();
			lbFiles.Items.Add("..");
			// If either listing throws, the entries added before it stay in the list.
			try
			{
				foreach (string dir in Directory.GetDirectories(currentDir))
					lbFiles.Items.Add(Path.GetFileName(dir) + @"\");
				foreach (string file in Directory.GetFiles(currentDir))
					lbFiles.Items.Add(Path.GetFileName(file));
			}
			catch
			{
				// An unreadable folder shows only "..".
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
			Common.Log("frmOpenFileDialog disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblDir = new System.Windows.Forms.Label();
			this.lbFiles = new System.Windows.Forms.ListBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// lblDir
			// 
			this.lblDir.BackColor = System.Drawing.SystemColors.Info;
			this.lblDir.Location = new System.Drawing.Point(3, 4);
			this.lblDir.Name = "lblDir";
			this.lblDir.Size = new System.Drawing.Size(234, 20);
			// 
			// lbFiles
			// 
			this.lbFiles.Location = new System.Drawing.Point(3, 28);
			this.lbFiles.Name = "lbFiles";
			this.lbFiles.Size = new System.Drawing.Size(234, 236);
			this.lbFiles.TabIndex = 0;
			this.lbFiles.DoubleClick += new System.EventHandler(this.lbFiles_DoubleClick);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miCancel);
			this.mainMenu.MenuItems.Add(this.miOK);
			// 
			// miCancel
			// 
			this.miCancel.Text = "İptal";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			// 
			// miOK
			// 
			this.miOK.Text = "Tamam";
			this.miOK.Click += new System.EventHandler(this.miOK_Click);
			// 
			// frmOpenFileDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.lbFiles);
			this.Controls.Add(this.lblDir);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmOpenFileDialog";
			this.Text = "Focus";
			this.ResumeLayout(false);
		}
		#endregion

		private void lbFiles_DoubleClick(object sender, System.EventArgs e)
		{
			OpenSelected();
		}

		/// <summary>
		/// Opens a chosen folder and returns false, or returns true for a chosen file.
		/// </summary>
		private bool OpenSelected()
		{
			if (lbFiles.SelectedItem == null)
				return false;
			string item = lbFiles.SelectedItem.ToString();
			if (item == "..")
			{
				// Trailing separators are trimmed first, so "\Windows\Temp\" gives the parent
				// "\Windows" instead of "\Windows\Temp". When GetParent returns null, currentDir
				// is kept and the same folder is listed again.
				DirectoryInfo parent = Directory.GetParent(currentDir.TrimEnd('\\', '/'));
				if (parent != null)
					currentDir = parent.FullName;
				FillList();
				return false;
			}
			// With the marker removed, "\Windows" and "Temp\" combine to "\Windows\Temp".
			if (item.EndsWith(@"\"))
			{
				currentDir = Path.Combine(currentDir, item.TrimEnd('\\'));
				FillList();
				return false;
			}
			// Both ".." and folders returned false above, so any item that reaches here is a file.
			return true;
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			// On ".." or a folder, OK navigates and the form stays open.
			if (!OpenSelected())
				return;
			// SelectedItem cannot be null here, because OpenSelected returned true.
			Selectedfile = Path.Combine(currentDir, lbFiles.SelectedItem.ToString());
			DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}
