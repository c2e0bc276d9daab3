/*
 * Reuses NewProject's controls but places the three group boxes at the same spot and shows one per
 * step, numbered 0 to 2. Next checks the input so far before advancing. Finish is the inherited
 * btnOK_Click, which runs the full check and creates the project.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// NewProject asked one step at a time: name, location, first page; Finish creates it.
	/// </summary>
	public class ProjectWizard : NewProject
	{
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnNext;
		private int step = 0;

		public ProjectWizard()
		{
			InitializeComponent();
			ShowStep (0);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.btnBack = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// grpName
			// 
			this.grpName.Text = "Step 1 of 3: What is your project's name?";
			// 
			// grpLocation
			// 
			this.grpLocation.Location = new System.Drawing.Point(8, 8);
			this.grpLocation.Text = "Step 2 of 3: Where should its folder be made?";
			// 
			// grpPage
			// 
			this.grpPage.Location = new System.Drawing.Point(8, 8);
			this.grpPage.Text = "Step 3 of 3: What should its first page be?";
			// 
			// btnBack
			// 
			this.btnBack.Location = new System.Drawing.Point(50, 76);
			this.btnBack.Name = "btnBack";
			this.btnBack.TabIndex = 5;
			this.btnBack.Text = "< &Back";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(131, 76);
			this.btnNext.Name = "btnNext";
			this.btnNext.TabIndex = 6;
			this.btnNext.Text = "&Next >";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(212, 76);
			this.btnOK.Text = "&Finish";
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(293, 76);
			// 
			// ProjectWizard
			// 
			this.AcceptButton = this.btnNext;
			this.ClientSize = new System.Drawing.Size(376, 108);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnNext);
			this.Name = "ProjectWizard";
			this.Text = "New Project Wizard";
			this.ResumeLayout(false);
		}
		#endregion

		private void ShowStep(int s)
		{
			step = s;
			grpName.Visible = step == 0;
			grpLocation.Visible = step == 1;
			grpPage.Visible = step == 2;
			btnBack.Enabled = step > 0;
			btnNext.Enabled = step < 2;
			btnOK.Enabled = step == 2;
			// Enter means Next before the last step and Finish on it.
			this.AcceptButton = step < 2 ? btnNext : btnOK;
			if (step == 0)
			{
				txtName.Focus();
			}
			else if (step == 1)
			{
				txtLocation.Focus();
			}
			else
			{
				(rbBasic.Checked ? rbBasic : rbBlank).Focus();
			}
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			// Step 0 checks only the name, because location is null. Step 1 also rejects an
			// existing project folder. On failure the wizard stays on the current step: for
			// example, an existing folder at step 1 shows the warning and remains on step 1.
			ShowStep (CanCreate(txtName.Text, step == 1 ? txtLocation.Text : null) ? step + 1 : step);
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			// Back is disabled on step 0, so step never goes below 0.
			ShowStep (step - 1);
		}
	}
}
