/*
 * Shows one of two objects in a property grid: the element's properties when set, otherwise the
 * page's. A grid edit is reported as PropertyChanged, passing on the grid's own event data, while
 * an element is shown. It is reported as PropertyPageChanged when only the page object is shown.
 */
using System;
using System.Windows.Forms;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// Carries no data. Listeners read the page object themselves.
	/// </summary>
	public class PropertyPageChangedEventArgs : System.EventArgs
	{
	}

	public delegate void PropertyPageChangedEventHandler(object sender, PropertyPageChangedEventArgs e);
	public delegate void PropertyChangedEventHandler(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e);

	/// <summary>
	/// Dock panel showing the chosen element's properties, or the page's own properties when no
	/// element is chosen. Setting Properties forgets the page's properties until they are set
	/// again (MainWindow sets Properties first, then SetPropertyPage).
	/// </summary>
	public class PropertiesInspector : System.Windows.Forms.UserControl
	{
		private object properties = null;
		private object propertyPage = null;
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.ComponentModel.Container components = null;

		public event PropertyChangedEventHandler PropertyChanged;
		public event PropertyPageChangedEventHandler PropertyPageChanged;

		public PropertiesInspector()
		{
			InitializeComponent();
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
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.TabIndex = 0;
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
			// 
			// PropertiesInspector
			// 
			this.Controls.Add(this.propertyGrid1);
			this.Name = "PropertiesInspector";
			this.Size = new System.Drawing.Size(282, 149);
			this.ResumeLayout(false);
		}
		#endregion

		public object Properties
		{
			get { return properties; }
			set
			{
				properties = value;
				propertyPage = null;
				ShowObject();
			}
		}

		public object SetPropertyPage
		{
			get { return propertyPage; }
			set
			{
				propertyPage = value;
				ShowObject();
			}
		}

		private void ShowObject()
		{
			// For example, with Properties null and a page object P set, the grid shows P. Once an
			// element is set it takes precedence.
			object shown = (properties != null) ? properties : propertyPage;
			// The same object again (the editor re-announcing its element) keeps the grid as it is.
			if (propertyGrid1.SelectedObject != shown)
			{
				propertyGrid1.SelectedObject = shown;
			}
		}

		private void propertyGrid1_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// With no element set, the edited object can only be the page object.
			if (properties == null)
			{
				if (PropertyPageChanged != null)
				{
					PropertyPageChanged(this, new PropertyPageChangedEventArgs());
				}
			}
			else if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}
	}
}
