// Stand-in for AMS.Form.Placement, the component of the AMS.Form library that remembers where a
// window was left, which no package registry serves. Only the members MainWindow calls. The
// form's location, size and state are kept in the registry under HKEY_CURRENT_USER (Mono keeps
// it in a file under ~/.mono/registry), written when the form closes, read when it loads.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AMS.Form
{
	public class Placement : Component
	{
		private System.Windows.Forms.Form form;
		private string section = "";
		private bool restoreLocation;
		private bool restoreSize;
		private bool restoreState;

		/// <summary>
		/// The form whose placement is kept; it is restored in its Load event and saved in its
		/// Closing event.
		/// </summary>
		public System.Windows.Forms.Form Form
		{
			get { return form; }
			set
			{
				if(form != null)
				{
					form.Load -= new EventHandler(form_Load);
					form.Closing -= new CancelEventHandler(form_Closing);
				}
				form = value;
				if(form != null)
				{
					form.Load += new EventHandler(form_Load);
					form.Closing += new CancelEventHandler(form_Closing);
				}
			}
		}

		/// <summary>
		/// The registry key (below Software\ProductName) holding this form's values.
		/// </summary>
		public string Section
		{
			get { return section; }
			set { section = value; }
		}

		public bool RestoreLocation
		{
			get { return restoreLocation; }
			set { restoreLocation = value; }
		}

		public bool RestoreSize
		{
			get { return restoreSize; }
			set { restoreSize = value; }
		}

		public bool RestoreState
		{
			get { return restoreState; }
			set { restoreState = value; }
		}

		private string KeyName
		{
			get { return @"Software\" + Application.ProductName + @"\" + section; }
		}

		private void form_Load(object sender, EventArgs e)
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName);
			if(key == null)
				return;
			using(key)
			{
				if(restoreLocation && key.GetValue("Left") != null)
				{
					form.StartPosition = FormStartPosition.Manual;
					form.Location = new Point((int)key.GetValue("Left"), (int)key.GetValue("Top"));
				}
				if(restoreSize && key.GetValue("Width") != null)
					form.Size = new Size((int)key.GetValue("Width"), (int)key.GetValue("Height"));
				if(restoreState && key.GetValue("State") != null)
					form.WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), (string)key.GetValue("State"));
			}
		}

		private void form_Closing(object sender, CancelEventArgs e)
		{
			// A maximised form's own bounds are the screen's; the bounds it returns to are kept.
			Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
			FormWindowState state = form.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : form.WindowState;
			using(RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
			{
				key.SetValue("Left", bounds.X);
				key.SetValue("Top", bounds.Y);
				key.SetValue("Width", bounds.Width);
				key.SetValue("Height", bounds.Height);
				key.SetValue("State", state.ToString());
			}
		}
	}
}
