/*
 * Edits the current project's name, read from Preq.ProjectDom. The working folder is shown
 * read-only. OK writes the trimmed name back and saves through Preq.Save_ProjectDom. DemoMode
 * makes the name read-only and disables OK, leaving Cancel as the only way out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Minotor.easyGen;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// The current project's name (its working folder shown); OK saves the project.
	/// </summary>
	public class ProjectSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtWorking;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public ProjectSettings()
		{
			InitializeComponent();
			txtName.Text = Preq.ProjectDom.SelectSingleNode("/project/name").InnerText;
			txtWorking.Text = Preq.ProjectDom.SelectSingleNode("/project/working").InnerText;
		}

		public void DemoMode()
		{
			txtName.ReadOnly = true;
			btnOK.Enabled = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtWorking = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Project &name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(104, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(264, 20);
			this.txtName.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Working folder:";
			// 
			// txtWorking
			// 
			this.txtWorking.Location = new System.Drawing.Point(104, 36);
			this.txtWorking.Name = "txtWorking";
			this.txtWorking.ReadOnly = true;
			this.txtWorking.Size = new System.Drawing.Size(264, 20);
			this.txtWorking.TabIndex = 3;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(212, 68);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(293, 68);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// ProjectSettings
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(376, 100);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtWorking);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProjectSettings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Project Settings";
			this.ResumeLayout(false);
		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// A blank name is refused and the dialog stays open.
			if (txtName.Text.Trim() == "")
			{
				MessageBox.Show ("Please enter a name for the project.", "Project Settings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Only the name node changes. The working folder and the project's file and folder
			// names stay as they are.
			Preq.ProjectDom.SelectSingleNode("/project/name").InnerText = txtName.Text.Trim();
			Preq.Save_ProjectDom();
			this.DialogResult = DialogResult.OK;
		}
	}
}
