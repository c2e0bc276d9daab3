/*
 * Shows the About dialog: the constructor shows the application's product version and decrypts the
 * name, company and serial entries of the registration table into their labels.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Minotor.ToolBox;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// Help > About: the registration details (decrypted) and the program's version.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblCompany;
		private System.Windows.Forms.Label lblSerial;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public About(Hashtable registration)
		{
			InitializeComponent();
			lblVersion.Text = "Version " + Application.ProductVersion;
			// Name and Company must be present, because ToString is called on them directly.
			// Serial may be missing, and its label then stays empty.
			lblName.Text = Encryption.Decrypt(registration["Name"].ToString());
			lblCompany.Text = Encryption.Decrypt(registration["Company"].ToString());
			if (registration["Serial"] != null)
			{
				lblSerial.Text = Encryption.Decrypt(registration["Serial"].ToString());
			}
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
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.lblCompany = new System.Windows.Forms.Label();
			this.lblSerial = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(16, 16);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(296, 24);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Minotor easyGen";
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(16, 44);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(296, 16);
			this.lblVersion.TabIndex = 1;
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(16, 76);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(296, 16);
			this.lblName.TabIndex = 2;
			// 
			// lblCompany
			// 
			this.lblCompany.Location = new System.Drawing.Point(16, 96);
			this.lblCompany.Name = "lblCompany";
			this.lblCompany.Size = new System.Drawing.Size(296, 16);
			this.lblCompany.TabIndex = 3;
			// 
			// lblSerial
			// 
			this.lblSerial.Location = new System.Drawing.Point(16, 116);
			this.lblSerial.Name = "lblSerial";
			this.lblSerial.Size = new System.Drawing.Size(296, 16);
			this.lblSerial.TabIndex = 4;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(232, 148);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(328, 184);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblSerial);
			this.Controls.Add(this.lblCompany);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About easyGen";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
