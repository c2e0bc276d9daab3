/*
 * Edits the proxy entry of the shared settings document. The constructor copies /settings/proxy
 * into the fields. OK's click handler rebuilds that node from the fields and saves before the
 * dialog closes through the buttons' DialogResult. Cancel only closes, so it leaves the settings
 * document as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// The LAN (proxy) settings opened from Options: /settings/proxy/address, port and bypass
	/// (bypass is a flag, its presence means on). OK saves Settings.cfg; an empty address removes
	/// the proxy node, so the connection check goes direct.
	/// </summary>
	public class Proxy : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtAddress;
		private System.Windows.Forms.TextBox txtPort;
		private System.Windows.Forms.CheckBox chkBypass;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public Proxy()
		{
			InitializeComponent();
			// The settings are read once, at construction; with no proxy node the fields stay
			// blank and the box unchecked.
			XmlNode proxy = Preq.SettingsDom.SelectSingleNode("/settings/proxy");
			if (proxy != null)
			{
				txtAddress.Text = proxy.SelectSingleNode("address").InnerText;
				txtPort.Text = proxy.SelectSingleNode("port").InnerText;
				// The bypass element carries no text, so only whether it exists is read.
				chkBypass.Checked = proxy.SelectSingleNode("bypass") != null;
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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtAddress = new System.Windows.Forms.TextBox();
			this.txtPort = new System.Windows.Forms.TextBox();
			this.chkBypass = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Address:";
			// 
			// txtAddress
			// 
			this.txtAddress.Location = new System.Drawing.Point(72, 16);
			this.txtAddress.Name = "txtAddress";
			this.txtAddress.Size = new System.Drawing.Size(160, 20);
			this.txtAddress.TabIndex = 1;
			this.txtAddress.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(240, 18);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Port:";
			// 
			// txtPort
			// 
			this.txtPort.Location = new System.Drawing.Point(272, 16);
			this.txtPort.Name = "txtPort";
			this.txtPort.Size = new System.Drawing.Size(48, 20);
			this.txtPort.TabIndex = 3;
			this.txtPort.Text = "";
			// 
			// chkBypass
			// 
			this.chkBypass.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkBypass.Location = new System.Drawing.Point(16, 48);
			this.chkBypass.Name = "chkBypass";
			this.chkBypass.Size = new System.Drawing.Size(304, 16);
			this.chkBypass.TabIndex = 4;
			this.chkBypass.Text = "Bypass proxy server for local addresses";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(152, 80);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(240, 80);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			// 
			// Proxy
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(336, 116);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.chkBypass);
			this.Controls.Add(this.txtPort);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtAddress);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Proxy";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "LAN (proxy) settings";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			XmlNode settings = Preq.SettingsDom.SelectSingleNode("/settings");
			// The old node is removed before a new one is appended, so a save never leaves two
			// proxy elements, and a blank address ends with none.
			XmlNode proxy = settings.SelectSingleNode("proxy");
			if (proxy != null)
			{
				settings.RemoveChild(proxy);
			}
			// Only the address decides whether a proxy is written; the port is stored trimmed as
			// typed and may be empty.
			if (txtAddress.Text.Trim() != "")
			{
				proxy = Preq.SettingsDom.CreateElement("proxy");
				proxy.AppendChild(Preq.SettingsDom.CreateElement("address")).InnerText = txtAddress.Text.Trim();
				proxy.AppendChild(Preq.SettingsDom.CreateElement("port")).InnerText = txtPort.Text.Trim();
				if (chkBypass.Checked)
				{
					proxy.AppendChild(Preq.SettingsDom.CreateElement("bypass"));
				}
				settings.AppendChild(proxy);
			}
			// The file is written on every OK, whether or not anything changed.
			Preq.Save_SettingsDom();
		}
	}
}
