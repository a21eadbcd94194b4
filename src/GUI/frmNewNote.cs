/*
 * Collects a free-text note of up to 250 characters in a multiline box and hands it back through
 * GetNote.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Takes a free-text note (the visit's note, or a photo's info note). With a database the
	/// past visit reasons of the customer list are not needed: the note is typed.
	/// </summary>
	public class frmNewNote : System.Windows.Forms.Form
	{
		private clsDB DB;

		private System.Windows.Forms.Label lblNote;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;

		public frmNewNote(clsDB DB)
		{
			this.DB = DB;
			InitializeComponent();
			lblNote.Text = Resource.Get("frmNewNote.note");
			miOK.Text = Resource.Get("general.menu.ok");
			miCancel.Text = Resource.Get("general.menu.cancel");
		}

		/// <summary>
		/// Returns the text whatever the dialog result, so it may hold typed text even after
		/// Cancel. Only DialogResult tells the two cases apart.
		/// </summary>
		public string GetNote()
		{
			return txtNote.Text;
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
			Common.Log("frmNewNote disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblNote = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// lblNote
			// 
			this.lblNote.BackColor = System.Drawing.SystemColors.Info;
			this.lblNote.Location = new System.Drawing.Point(3, 4);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(234, 20);
			this.lblNote.Text = "Not";
			// 
			// txtNote
			// 
			this.txtNote.AcceptsReturn = true;
			this.txtNote.BackColor = System.Drawing.Color.LightSteelBlue;
			this.txtNote.Location = new System.Drawing.Point(3, 28);
			this.txtNote.MaxLength = 250;
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(234, 120);
			this.txtNote.TabIndex = 0;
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
			// frmNewNote
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.txtNote);
			this.Controls.Add(this.lblNote);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmNewNote";
			this.Text = "Focus";
			this.Load += new System.EventHandler(this.frmNewNote_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void frmNewNote_Load(object sender, System.EventArgs e)
		{
			// Focus is set on Load so the user can type at once without tapping the box first.
			txtNote.Focus();
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			// An empty note is accepted too, since no check is made on the text.
			DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}
