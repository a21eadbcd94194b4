/*
 * Lists the customer's in-store tasks and lets the rep set a state and a note on each, editing the
 * clsTask objects in place. The constructor gets the assignment IDs from DB.getInstoreTasksTable,
 * loads the tasks with DB.getInstoreTasks, and tags each list item with its task. Selecting an
 * item copies the task's state and note into the controls while the loading flag is set. Later
 * edits in the combo or the note write back to the selected task, and combo changes keep tasks in
 * step with which tasks have a nonzero state.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// The customer's in-store tasks (assignments to the customer or its groups that are not yet
	/// done). For a chosen task the rep enters its result (done / not done) and a note; the tasks
	/// with a result are kept in tasks, which the customer list saves at the end of the visit
	/// (DB.saveTasks, state stored as 50 + StateId).
	/// </summary>
	public class frmTask : System.Windows.Forms.Form
	{
		/// <summary>
		/// Read by the caller; it holds each task whose StateId is not 0, in the order it first got
		/// a result.
		/// </summary>
		public ArrayList tasks = new ArrayList();
		private ArrayList allTasks;

		private System.Windows.Forms.ListView lvTasks;
		private System.Windows.Forms.ColumnHeader chTask;
		private System.Windows.Forms.ColumnHeader chDeadline;
		private System.Windows.Forms.ColumnHeader chState;
		private System.Windows.Forms.Label lblState;
		private System.Windows.Forms.ComboBox cbState;
		private System.Windows.Forms.Label lblNote;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;

		public frmTask(clsDB DB, clsCustomer customer)
		{
			InitializeComponent();
			chTask.Text = Resource.Get("frmTask.task");
			chDeadline.Text = Resource.Get("frmTask.deadline");
			chState.Text = Resource.Get("frmTask.state");
			lblState.Text = Resource.Get("frmTask.state");
			lblNote.Text = Resource.Get("frmTask.note");
			miOK.Text = Resource.Get("general.menu.ok");
			miCancel.Text = Resource.Get("general.menu.cancel");

			// Row 0 is the blank "no result" choice, 1 is done and 2 is not done; ID is the
			// ValueMember, so SelectedValue is the StateId itself.
			DataTable states = new DataTable();
			states.Columns.Add("ID", typeof(int));
			states.Columns.Add("Name", typeof(string));
			states.Rows.Add(new object[] { 0, "" });
			states.Rows.Add(new object[] { 1, Resource.Get("frmTask.done") });
			states.Rows.Add(new object[] { 2, Resource.Get("frmTask.notdone") });
			cbState.DataSource = states;
			cbState.DisplayMember = "Name";
			cbState.ValueMember = "ID";

			DataTable dtTasks = DB.getInstoreTasksTable(customer);
			// One assignment ID per table row, in table order; an empty table gives an empty
			// array.
			int[] assignments = new int[dtTasks.Rows.Count];
			for (int i = 0; i < dtTasks.Rows.Count; i++)
				assignments[i] = Convert.ToInt32(dtTasks.Rows[i]["ID"]);
			allTasks = DB.getInstoreTasks(assignments);
			foreach (clsTask task in allTasks)
			{
				ListViewItem item = new ListViewItem(task.Task);
				// A task without a deadline shows an empty cell.
				item.SubItems.Add(task.Deadline == null ? "" : task.Deadline);
				// The state column stays blank until the combo sets a result.
				item.SubItems.Add("");
				// The tag lets SelectedTask get back to the task without any index mapping.
				item.Tag = task;
				lvTasks.Items.Add(item);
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
			Common.Log("frmTask disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lvTasks = new System.Windows.Forms.ListView();
			this.chTask = new System.Windows.Forms.ColumnHeader();
			this.chDeadline = new System.Windows.Forms.ColumnHeader();
			this.chState = new System.Windows.Forms.ColumnHeader();
			this.lblState = new System.Windows.Forms.Label();
			this.cbState = new System.Windows.Forms.ComboBox();
			this.lblNote = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// lvTasks
			// 
			this.lvTasks.Columns.Add(this.chTask);
			this.lvTasks.Columns.Add(this.chDeadline);
			this.lvTasks.Columns.Add(this.chState);
			this.lvTasks.FullRowSelect = true;
			this.lvTasks.HideSelection = false;
			this.lvTasks.Location = new System.Drawing.Point(3, 3);
			this.lvTasks.MultiSelect = false;
			this.lvTasks.Name = "lvTasks";
			this.lvTasks.Size = new System.Drawing.Size(234, 140);
			this.lvTasks.TabIndex = 0;
			this.lvTasks.View = System.Windows.Forms.View.Details;
			this.lvTasks.SelectedIndexChanged += new System.EventHandler(this.lvTasks_SelectedIndexChanged);
			// 
			// chTask
			// 
			this.chTask.Text = "Görev";
			this.chTask.Width = 120;
			// 
			// chDeadline
			// 
			this.chDeadline.Text = "Son Tarih";
			this.chDeadline.Width = 60;
			// 
			// chState
			// 
			this.chState.Text = "Durum";
			this.chState.Width = 50;
			// 
			// lblState
			// 
			this.lblState.Location = new System.Drawing.Point(3, 150);
			this.lblState.Name = "lblState";
			this.lblState.Size = new System.Drawing.Size(60, 20);
			this.lblState.Text = "Durum";
			// 
			// cbState
			// 
			this.cbState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbState.Location = new System.Drawing.Point(66, 148);
			this.cbState.Name = "cbState";
			this.cbState.Size = new System.Drawing.Size(171, 21);
			this.cbState.TabIndex = 1;
			this.cbState.SelectedIndexChanged += new System.EventHandler(this.cbState_SelectedIndexChanged);
			// 
			// lblNote
			// 
			this.lblNote.Location = new System.Drawing.Point(3, 176);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(60, 20);
			this.lblNote.Text = "Not";
			// 
			// txtNote
			// 
			this.txtNote.Location = new System.Drawing.Point(66, 174);
			this.txtNote.MaxLength = 250;
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.Size = new System.Drawing.Size(171, 60);
			this.txtNote.TabIndex = 2;
			this.txtNote.TextChanged += new System.EventHandler(this.txtNote_TextChanged);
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
			// frmTask
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.txtNote);
			this.Controls.Add(this.lblNote);
			this.Controls.Add(this.cbState);
			this.Controls.Add(this.lblState);
			this.Controls.Add(this.lvTasks);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmTask";
			this.Text = "Görevler";
			this.ResumeLayout(false);
		}
		#endregion

		private clsTask SelectedTask()
		{
			// MultiSelect is off, so the first selected item is the only one.
			if (lvTasks.SelectedItems.Count == 0)
				return null;
			return (clsTask)lvTasks.SelectedItems[0].Tag;
		}

		/// <summary>
		/// True while a selection pushes task values into the controls, so the combo and note
		/// handlers do not write those values back.
		/// </summary>
		private bool loading;

		private void lvTasks_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			clsTask task = SelectedTask();
			if (task == null)
				return;
			loading = true;
			// Setting SelectedValue fires cbState_SelectedIndexChanged, which returns early
			// because loading is set.
			cbState.SelectedValue = task.StateId;
			txtNote.Text = task.Note;
			loading = false;
		}

		private void cbState_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			clsTask task = SelectedTask();
			if (loading || task == null || cbState.SelectedValue == null)
				return;
			task.StateId = Convert.ToInt32(cbState.SelectedValue);
			// For example, choosing not done sets StateId to 2 and adds the task; choosing the
			// blank entry again sets 0, clears the cell and removes the task.
			lvTasks.SelectedItems[0].SubItems[2].Text = task.StateId == 0 ? "" : cbState.Text;
			// Only tasks with a result are saved.
			if (task.StateId == 0)
				tasks.Remove(task);
			else if (!tasks.Contains(task))
				tasks.Add(task);
		}

		private void txtNote_TextChanged(object sender, System.EventArgs e)
		{
			clsTask task = SelectedTask();
			if (loading || task == null)
				return;
			// The note is stored even while the state is 0, but such a task stays out of tasks.
			task.Note = txtNote.Text;
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			// Nothing is copied here, because tasks is already kept current by the combo handler.
			DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			// Edits already made to the tasks and to the list are not undone on Cancel; only the
			// dialog result differs.
			DialogResult = DialogResult.Cancel;
		}
	}
}
