/*
 * Runs a survey one question at a time in a dialog, building a text box, combo box or checkbox
 * list for each question read from the database, and saves the collected answers when the survey
 * ends. readSurveyDetail loads a question chosen from surveyDetailID and nextID, and splits its
 * Text on '|' into a prompt and choices that may carry a ":id:" prefix naming a jump target.
 * btnNext_Click encodes the answer with generateAnswer, pushes it on the answers stack and loads
 * the next question; when the survey ends it pops and saves every answer. btnPrev_Click pops the
 * last answer, reloads that question and restores its controls, and btnFirst_Click clears the
 * stack and restarts.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Summary description for frmSurvey.
	/// </summary>
	public class frmSurvey : System.Windows.Forms.Form
	{
		private DB.clsDB DB;
		private System.Windows.Forms.Panel panelBack;
		private System.Windows.Forms.Panel panelScroll;
		private System.Windows.Forms.Label labelText;


		private ArrayList surveyDetails;
		private string[] choices;
		private int surveyID;
		private int customerID;
		private int Type;
		private Panel panelText;
		private VScrollBar scroll;
		private ArrayList controls;
		/// <summary>
		/// Holds one AnswerDetail per answered question, with the most recent on top, so Prev can
		/// step back in order.
		/// </summary>
		private Stack answers;
		/// <summary>
		/// A surveyDetailID of -1 means no question has been loaded yet; a nextID of -1 means there
		/// is no jump target, so the following question is taken in sequence.
		/// </summary>
		int surveyDetailID = -1;
		int nextID = -1;
        private FancyButton btnCancel;
        private FancyButton btnFirst;
        private FancyButton btnPrev;
        private FancyButton btnNext;
		private Panel panel1;
		private int CustomerGroupId;
		private MainMenu mainMenu;


		private void InitializeMyComponent(){

			SizeF f = base.CurrentAutoScaleDimensions;
			// Layout is doubled when the form reports a 192 autoscale width and left unscaled
			// otherwise; for example, btnCancel then lands at (16,4) with size 104x56.
			SizeF z = f.Width == 192 ? new SizeF(2, 2) : new SizeF(1, 1);

            btnCancel = new FancyButton();
            btnCancel.Location = new Point(8 * (int)z.Width, 2 * (int)z.Height);
            btnCancel.Size = new Size(52 * (int)z.Width, 28 * (int)z.Height);
            btnCancel.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.iptal_.gif"));
			btnCancel.Click += new System.EventHandler(btnCancel_Click);
			this.panel1.Controls.Add(btnCancel);
			
			btnFirst = new FancyButton();
            btnFirst.Location = new Point(62 * (int)z.Width, 2 * (int)z.Height);
            btnFirst.Size = new Size(42 * (int)z.Width, 28 * (int)z.Height);
            btnFirst.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.ilk.gif"));
			btnFirst.Click += new System.EventHandler(btnFirst_Click);
			this.panel1.Controls.Add(btnFirst);
			
			btnPrev = new FancyButton();
            btnPrev.Location = new Point(103 * (int)z.Width, 2 * (int)z.Height);
            btnPrev.Size = new Size(64 * (int)z.Width, 28 * (int)z.Height);
            btnPrev.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.onceki.gif"));
			btnPrev.Click += new System.EventHandler(btnPrev_Click);
			this.panel1.Controls.Add(btnPrev);

			btnNext = new FancyButton();
            btnNext.Location = new Point(166 * (int)z.Width, 2 * (int)z.Height);
            btnNext.Size = new Size(66 * (int)z.Width, 28 * (int)z.Height);
            btnNext.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.sonraki.gif"));
			btnNext.Click += new System.EventHandler(btnNext_Click);
			this.panel1.Controls.Add(btnNext);

			// This second Next button sits inside panelText beside the question label and shares
			// btnNext_Click.
			btnNext2 = new FancyButton();
            btnNext2.Location = new Point(187 * (int)z.Width, 0 * (int)z.Height);
            btnNext2.Size = new Size(21 * (int)z.Width, 60 * (int)z.Height);
            btnNext2.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.dikok.gif"));
			btnNext2.Click += new System.EventHandler(btnNext_Click);
			this.panelText.Controls.Add(btnNext2);
			panel1.SendToBack();
		}
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Snapshot of one answered question: its type, encoded answer, its ID and the jump target
		/// in force when it was answered.
		/// </summary>
		class AnswerDetail
		{
			public int Type;
			public string answer;
			public int surveyDetailID = -1;
			public int nextID = -1;
		}
        private FancyButton btnNext2;

		public frmSurvey(DB.clsDB DB, int surveyID, int customerID)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            InitializeMyComponent();

			this.DB = DB;
			this.surveyID = surveyID;
			this.customerID = customerID;
			

			surveyDetails = new ArrayList();


			controls =  new ArrayList();
			answers = new Stack();
			// If the first question cannot be read, the dialog result is already Cancel when the
			// form is shown.
			if (readSurveyDetail() == false)
			{
				DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Parses a segment shaped ":id:text"; for example ":42:Yes" sets nextID to 42. A segment
		/// with no leading colon, no second colon or a non-numeric id leaves nextID unchanged, and
		/// an empty segment throws on choice[0], which the catch absorbs.
		/// </summary>
		private void setNextID(string choice)
		{
			try
			{
				if (choice[0] != ':')
					return;
				
				int index = choice.IndexOf(':',1);
				if (index < 0)
					return;
				int id = int.Parse(choice.Substring(1,index-1));
				this.nextID = id;
			}
			catch
			{
			}
			finally
			{
			}
		}

		/// <summary>
		/// Strips a ":id:" prefix, so ":42:Yes" gives "Yes"; any other segment comes back whole,
		/// including an empty one, whose exception is caught.
		/// </summary>
		private string getText(string choice)
		{
			try
			{
				if (choice[0] != ':')
					return choice;
				
				int index = choice.IndexOf(':',1);
				if (index < 0)
					return choice;
				return choice.Remove(0,index+1);
			}
			catch
			{
				return choice;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Returns the last nonzero CustomerGroupId seen on a loaded question row, or 0 if none has
		/// been seen.
		/// </summary>
		public int GetCustomerGroupId()
		{
			return this.CustomerGroupId;
		}

		private bool readSurveyDetail()
		{
			bool ok = false;
			SqlCommon.SqlCommonDataReader dr;
			try
			{
				// On first load the question after -1 is asked for; with no jump target, the
				// question after the current one; otherwise the question whose ID is nextID. Prev
				// sets nextID to a popped ID, so this reloads that exact question.
				if (surveyDetailID == -1)
				{
					dr = DB.getNextSurveyDetailReader(surveyID, -1);
				}
				else if (nextID == -1)
				{
					dr = DB.getNextSurveyDetailReader(surveyID, surveyDetailID);
				}
				else
				{
					dr = DB.getSurveyDetailReader(surveyID, nextID);
				}
			}
			catch
			{
				// A reader failure returns before any control is touched, so the current question
				// stays on screen.
				return false;
			}

			if (dr.Read())
			{
				int realBottom  =0;
				int tmpcgid = (int)dr["CustomerGroupId"];

				if(tmpcgid != 0)
				{
					this.CustomerGroupId = tmpcgid;
				}

				// Clearing panelScroll also removes panelText, so it is added back before the new
				// answer controls.
				controls.Clear();
				panelScroll.Controls.Clear();
				this.panelScroll.Controls.Add(panelText);
				realBottom += panelText.Height;
				
				scroll.Value = 0;
				scroll.Enabled = false;

				// nextID is reset so a jump target from the previous question does not carry over;
				// only the prompt's prefix below or a chosen combo item can set it again.
				nextID = -1;
				// choices[0] is the prompt and every later segment is an answer option.
				choices = dr["Text"].ToString().Split("|".ToCharArray());
				surveyDetailID = int.Parse(dr["ID"].ToString());
				labelText.Text = getText(choices[0]);
				setNextID(choices[0]);
				Type = int.Parse(dr["Type"].ToString());
				// Type 1 is free text, 2 a single choice and 3 multiple checkboxes; any other type
				// creates no control, and generateAnswer then returns an empty string.
				if (Type == 1)
				{
					TextBox txt = new TextBox();
					txt.Text = "";
					realBottom+=Settings.ScreenComponentsPaddingSize;
					txt.BackColor = System.Drawing.Color.LightSteelBlue;
					txt.Location = new System.Drawing.Point(8,realBottom);
					txt.Multiline = true;
					txt.Size = new System.Drawing.Size(208,110);
					txt.LostFocus += new EventHandler(txt_LostFocus);
					txt.GotFocus += new EventHandler(txt_GotFocus);
					controls.Add(txt);
					this.panelScroll.Controls.Add(txt);
					txt.Focus();
				}
				else if (Type == 2)
				{
					ComboBox cbo = new ComboBox();
					for(int i = 1 ; i <choices.Length ; i++)
					{
						if (choices[i] != "")
						{
							cbo.Items.Add(getText(choices[i]));
						}
					}

                    realBottom += Settings.ScreenComponentsPaddingSize;
                    cbo.BackColor = System.Drawing.Color.LightSteelBlue; 
					cbo.Location = new System.Drawing.Point(8,realBottom);
					cbo.Size = new System.Drawing.Size(208,114);
					realBottom += cbo.Height;

					controls.Add(cbo);
					this.panelScroll.Controls.Add(cbo);
				}
				else if (Type == 3)
				{
                    realBottom += Settings.ScreenComponentsPaddingSize;
					int top = realBottom;

					// Every segment after the question becomes a checkbox; empty segments are skipped.
					for(int i = 1 ; i < choices.Length ; i++)
					{
						if (choices[i] == "")
							continue;

						CheckBox chk = new CheckBox();
						chk.Text = getText(choices[i]);
						chk.BackColor = System.Drawing.Color.LightSteelBlue;
						chk.Location = new System.Drawing.Point(8,top);
						chk.Size = new System.Drawing.Size(208,20);
                        top += Settings.ScreenComponentsPaddingSize; 
						controls.Add(chk);
						this.panelScroll.Controls.Add(chk);
					}

					// Compares the bottom of the checkboxes with the scroll bar height; for
					// example, a top of 300 against 192 gives a Maximum of 208 and a panelScroll
					// height of 328.
					if (top <= scroll.Size.Height)
					{
						scroll.Enabled = false;
					}
					else
					{
						scroll.Maximum = top - scroll.Size.Height + 100;
						scroll.Enabled = true;
						this.panelScroll.Size = new Size(this.panelScroll.Size.Width , (top+28));
					}
					
				}
				
				ok = true;
			}
			else
				ok = false;
			dr.Close();
			return ok;
		}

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
			// The log line is written after base disposal has run.
			Utils.Common.Log("frmSurvey disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panelBack = new System.Windows.Forms.Panel();
			this.scroll = new System.Windows.Forms.VScrollBar();
			this.panelScroll = new System.Windows.Forms.Panel();
			this.panelText = new System.Windows.Forms.Panel();
			this.labelText = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.panelBack.SuspendLayout();
			this.panelScroll.SuspendLayout();
			this.panelText.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBack
			// 
			this.panelBack.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
			this.panelBack.Controls.Add(this.scroll);
			this.panelBack.Controls.Add(this.panelScroll);
			this.panelBack.Location = new System.Drawing.Point(0, 0);
			this.panelBack.Name = "panelBack";
			this.panelBack.Size = new System.Drawing.Size(240, 192);
			// 
			// scroll
			// 
			this.scroll.Enabled = false;
			this.scroll.LargeChange = 92;
			this.scroll.Location = new System.Drawing.Point(224, 0);
			this.scroll.Maximum = 91;
			this.scroll.Name = "scroll";
			this.scroll.Size = new System.Drawing.Size(16, 192);
			this.scroll.SmallChange = 20;
			this.scroll.TabIndex = 0;
			this.scroll.ValueChanged += new System.EventHandler(this.scroll_ValueChanged);
			// 
			// panelScroll
			// 
			this.panelScroll.Controls.Add(this.panelText);
			this.panelScroll.Location = new System.Drawing.Point(0, 0);
			this.panelScroll.Name = "panelScroll";
			this.panelScroll.Size = new System.Drawing.Size(224, 192);
			// 
			// panelText
			// 
			this.panelText.BackColor = System.Drawing.Color.LightSteelBlue;
			this.panelText.Controls.Add(this.labelText);
			this.panelText.Location = new System.Drawing.Point(8, 8);
			this.panelText.Name = "panelText";
			this.panelText.Size = new System.Drawing.Size(208, 60);
			// 
			// labelText
			// 
			this.labelText.Location = new System.Drawing.Point(0, 0);
			this.labelText.Name = "labelText";
			this.labelText.Size = new System.Drawing.Size(187, 60);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.LightSteelBlue;
			this.panel1.Location = new System.Drawing.Point(0, 200);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 32);
			// 
			// frmSurvey
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panelBack);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmSurvey";
			this.Text = "Focus";
			this.panelBack.ResumeLayout(false);
			this.panelScroll.ResumeLayout(false);
			this.panelText.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Type 1 returns the raw text. Types 2 and 3 return one character per item, '1' if
		/// selected: choosing the second of three combo items gives "010". An empty combo selection
		/// throws, which btnNext_Click turns into a message.
		/// </summary>
		private string generateAnswer()
		{
			string answer = "";
			switch (Type)
			{
				case 1:
					TextBox txtCurrent = (TextBox)controls[0];
					answer = txtCurrent.Text;
					break;
				case 2:
					ComboBox cboCurrent = (ComboBox)controls[0];
					if (cboCurrent.SelectedIndex < 0)
					{
						throw new Exception();
					}
					for(int i = 0 ; i < cboCurrent.Items.Count ; i++)
					{
						if (i == cboCurrent.SelectedIndex)
							answer += "1";
						else
							answer += "0";
					}
					break;
				case 3:
					for(int i = 0 ; i < controls.Count ; i++)
					{
						CheckBox chkCurrent = (CheckBox)controls[i];
						if (chkCurrent.Checked)
							answer += "1";
						else
							answer += "0";
					}
					break;
			}
			return answer;
		}

		/// <summary>
		/// The on-screen input panel is shown only while the free-text box has focus.
		/// </summary>
		private void txt_GotFocus(object sender, EventArgs e)
		{
			Utils.Common.ShowInputPanel(); 
		}

		private void txt_LostFocus(object sender, EventArgs e)
		{
            Utils.Common.HideInputPanel(); 
		}
		

		private void surveyTabs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Utils.Common.HideInputPanel(); 
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			string ans = "";

			try
			{
				ans = generateAnswer();
			}
			catch
			{				
				MessageBox.Show("Lütfen seçim yapınız");
				return;
			}

			AnswerDetail ad = new AnswerDetail();
			ad.answer = ans;
			ad.nextID = nextID;
			ad.Type = Type;
			ad.surveyDetailID = surveyDetailID;
			// The answer is pushed before a combo item's jump target is applied, so ad.nextID
			// keeps the prompt's target.
			answers.Push(ad);


			if (Type == 2)
			{
				// A combo item's segment sits at SelectedIndex + 1 because choices[0] is the
				// prompt; a prefix on that segment overrides nextID.
				setNextID(choices[((ComboBox)controls[0]).SelectedIndex + 1]);
			}

			// nextID 0 ends the survey explicitly, and a failed read of the next question also
			// ends it. Answers are popped, so they are saved newest first, and they are discarded
			// when customerID is not positive.
			if ((nextID == 0) || (!readSurveyDetail()))
			{
				while (answers.Count > 0)
				{
					ad = (AnswerDetail)answers.Pop();
					if (customerID > 0)
					{
						DB.saveSurveyTrans(customerID, ad.surveyDetailID, ad.answer, ad.Type);
					}
				}
				
				MessageBox.Show(Utils.Resource.Get("surveycomplete"));
				this.DialogResult = DialogResult.OK;
			}
		}

		private void scroll_ValueChanged(object sender, System.EventArgs e)
		{
			// Moving panelScroll up by the scroll value stands in for scrolling its contents.
			this.panelScroll.Location = new System.Drawing.Point(this.panelScroll.Location.X,-scroll.Value);
		}

		private void btnFirst_Click(object sender, System.EventArgs e)
		{
			// Resetting both IDs after emptying the stack makes readSurveyDetail take its
			// first-question branch.
			while (answers.Count > 0)
			{
				answers.Pop();
			}
			surveyDetailID = -1;
			nextID = -1;
			if (!readSurveyDetail())
			{
				DialogResult = DialogResult.Cancel;
			}
		}

		private void btnPrev_Click(object sender, System.EventArgs e)
		{
			if (answers.Count == 0)
				return;

			AnswerDetail ad = (AnswerDetail)answers.Pop();
			// This makes readSurveyDetail fetch the popped question by its ID through
			// getSurveyDetailReader.
			nextID = ad.surveyDetailID;
			
			if (!readSurveyDetail())
			{
				DialogResult = DialogResult.Cancel;
				return;
			}
			switch (Type)
			{
				case 1:
					TextBox txtCurrent = (TextBox)controls[0];
					txtCurrent.Text = ad.answer;
					break;
				case 2:
					ComboBox cboCurrent = (ComboBox)controls[0];
					// Reapplies the stored '1' position; if the answer string is shorter than the
					// item list, the caught index errors simply leave the selection untouched.
					for(int i = 0 ; i < cboCurrent.Items.Count ; i++)
					{
						try
						{
							if (ad.answer[i] == '1')
							{
								cboCurrent.SelectedIndex = i;
							}
						}
						catch
						{
						}
					}
					break;
				case 3:
					// Only checks boxes that were '1'; the others stay unchecked because the boxes
					// were just created.
					for(int i = 0 ; i < controls.Count ; i++)
					{
						try
						{
							CheckBox chkCurrent = (CheckBox)controls[i];
							if (ad.answer[i] == '1')
							{
								chkCurrent.Checked = true;
							}
						}
						catch
						{
						}
					}
					break;
			}

		}
	}
}
