/*
 * Shows a modal dialog that lists every plug-in recorded in the shared plug-in XML document in a
 * grid, shows a description and icon for the focused row, and lets the user install or remove
 * plug-ins. ListAllPlugIns rebuilds both the grid and the details table from Preq.PlugInsDom. It
 * runs on construction and again after each successful add or remove. Adding runs an installer
 * class from the chosen assembly and then reloads both configuration documents. Removing edits
 * both documents, deletes the plug-in's files, saves, and relists. The public RefreshActions flag
 * is set whenever menus or plug-ins may have changed.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Resources;

namespace Minotor.easyGen.UI
{
	public class PlugInManager : System.Windows.Forms.Form
	{
		/// <summary>
		/// Maps each plug-in name to a two-element object array holding its description and its
		/// image (or null). It is rebuilt by ListAllPlugIns and read when grid focus changes.
		/// </summary>
		private System.Collections.Hashtable details;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnCustomise;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// Set to true after customising, adding or removing; nothing in this class sets it back to
		/// false.
		/// </summary>
		public bool RefreshActions=false;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private Syncfusion.Windows.Forms.Tools.GradientPanel gradientPanel1;
		private SourceGrid.Grid grid1;
		private System.ComponentModel.IContainer components;

		public PlugInManager()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Replaces the HelpNamespace set in InitializeComponent with a path under the
			// application's startup directory.
			helpProvider1.HelpNamespace=Application.StartupPath+@"\Help Files\easyGen2Help.chm";

			// Must follow InitializeComponent, because it fills grid1, which only exists after
			// that call.
			ListAllPlugIns();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnCustomise = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.gradientPanel1 = new Syncfusion.Windows.Forms.Tools.GradientPanel();
			this.grid1 = new SourceGrid.Grid();
			this.groupBox1.SuspendLayout();
			this.gradientPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.helpProvider1.SetHelpString(this.label1, "A list of all the available plug-ins.");
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.helpProvider1.SetShowHelp(this.label1, true);
			this.label1.Size = new System.Drawing.Size(144, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Available Plug-Ins:";
			// 
			// btnAdd
			// 
			this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.btnAdd, "Plug-In Manager");
			this.helpProvider1.SetHelpNavigator(this.btnAdd, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.btnAdd, "If you have purchased a new plug-in for easyGen, click Add to locate and install" +
				" the plug-in so it is available for use in easyGen.");
			this.btnAdd.Location = new System.Drawing.Point(416, 24);
			this.btnAdd.Name = "btnAdd";
			this.helpProvider1.SetShowHelp(this.btnAdd, true);
			this.btnAdd.Size = new System.Drawing.Size(80, 24);
			this.btnAdd.TabIndex = 12;
			this.btnAdd.Text = "Add...";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.btnRemove, "Plug-In Manager");
			this.helpProvider1.SetHelpNavigator(this.btnRemove, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.btnRemove, "You should not need to remove plug-ins from the easyGen system, instead use the Cu" +
				"stomise Menu button to remove them from the active menu list.  However if such a" +
				"n occasion arises where you need to remove a plug-in, click remove.");
			this.btnRemove.Location = new System.Drawing.Point(416, 56);
			this.btnRemove.Name = "btnRemove";
			this.helpProvider1.SetShowHelp(this.btnRemove, true);
			this.btnRemove.Size = new System.Drawing.Size(80, 24);
			this.btnRemove.TabIndex = 13;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnCustomise
			// 
			this.btnCustomise.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.btnCustomise, "Plug-In Manager");
			this.helpProvider1.SetHelpNavigator(this.btnCustomise, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.btnCustomise, "Allows you to customise the various plug-in menus.");
			this.btnCustomise.Location = new System.Drawing.Point(8, 312);
			this.btnCustomise.Name = "btnCustomise";
			this.helpProvider1.SetShowHelp(this.btnCustomise, true);
			this.btnCustomise.Size = new System.Drawing.Size(128, 24);
			this.btnCustomise.TabIndex = 14;
			this.btnCustomise.Text = "Customise Menus...";
			this.btnCustomise.Click += new System.EventHandler(this.btnCustomise_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.pictureBox1);
			this.groupBox1.Controls.Add(this.lblDescription);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.groupBox1, "Plug-In Manager");
			this.helpProvider1.SetHelpNavigator(this.groupBox1, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.groupBox1, "Details of the currently selected plug-in.");
			this.groupBox1.Location = new System.Drawing.Point(8, 240);
			this.groupBox1.Name = "groupBox1";
			this.helpProvider1.SetShowHelp(this.groupBox1, true);
			this.groupBox1.Size = new System.Drawing.Size(400, 64);
			this.groupBox1.TabIndex = 15;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Details";
			// 
			// pictureBox1
			// 
			this.helpProvider1.SetHelpKeyword(this.pictureBox1, "Plug-In Manager");
			this.helpProvider1.SetHelpNavigator(this.pictureBox1, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.pictureBox1, "Details of the currently selected plug-in.");
			this.pictureBox1.Location = new System.Drawing.Point(8, 24);
			this.pictureBox1.Name = "pictureBox1";
			this.helpProvider1.SetShowHelp(this.pictureBox1, true);
			this.pictureBox1.Size = new System.Drawing.Size(18, 18);
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// lblDescription
			// 
			this.helpProvider1.SetHelpKeyword(this.lblDescription, "Plug-In Manager");
			this.helpProvider1.SetHelpNavigator(this.lblDescription, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.lblDescription, "Details of the currently selected plug-in.");
			this.lblDescription.Location = new System.Drawing.Point(32, 24);
			this.lblDescription.Name = "lblDescription";
			this.helpProvider1.SetShowHelp(this.lblDescription, true);
			this.lblDescription.Size = new System.Drawing.Size(360, 32);
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = "Select a plug-in.";
			// 
			// btnHelp
			// 
			this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.btnHelp, "Plug-In Manager");
			this.helpProvider1.SetHelpNavigator(this.btnHelp, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.btnHelp, "Get More help.");
			this.btnHelp.Location = new System.Drawing.Point(416, 312);
			this.btnHelp.Name = "btnHelp";
			this.helpProvider1.SetShowHelp(this.btnHelp, true);
			this.btnHelp.Size = new System.Drawing.Size(80, 24);
			this.btnHelp.TabIndex = 16;
			this.btnHelp.Text = "Help";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.btnClose, "Plug-In Manager");
			this.helpProvider1.SetHelpNavigator(this.btnClose, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.btnClose, "Close this dialogue.");
			this.btnClose.Location = new System.Drawing.Point(328, 312);
			this.btnClose.Name = "btnClose";
			this.helpProvider1.SetShowHelp(this.btnClose, true);
			this.btnClose.Size = new System.Drawing.Size(80, 24);
			this.btnClose.TabIndex = 17;
			this.btnClose.Text = "Close";
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.DefaultExt = "plgn";
			this.openFileDialog1.Filter = "easyGen Plug-Ins (*.plgn)|*.plgn";
			this.openFileDialog1.Title = "Select plug-in to install...";
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio .NET 2003\\Common7\\IDE\\Help Files\\eas" +
				"yGen2Help.chm";
			// 
			// gradientPanel1
			// 
			this.gradientPanel1.BorderColor = System.Drawing.Color.Black;
			this.gradientPanel1.Controls.Add(this.grid1);
			this.gradientPanel1.Location = new System.Drawing.Point(8, 24);
			this.gradientPanel1.Name = "gradientPanel1";
			this.gradientPanel1.Size = new System.Drawing.Size(400, 208);
			this.gradientPanel1.TabIndex = 18;
			this.gradientPanel1.ThemesEnabled = true;
			// 
			// grid1
			// 
			this.grid1.AutoSizeMinHeight = 10;
			this.grid1.AutoSizeMinWidth = 10;
			this.grid1.AutoStretchColumnsToFitWidth = true;
			this.grid1.BackColor = System.Drawing.SystemColors.Window;
			this.grid1.CellsContainerCursor = System.Windows.Forms.Cursors.Default;
			this.grid1.CellsContainerToolTipText = "";
			this.grid1.Cols = 0;
			this.grid1.CustomScrollArea = new System.Drawing.Size(0, 0);
			this.grid1.CustomScrollPosition = new System.Drawing.Point(0, 0);
			this.grid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid1.EnableMultiSelection = false;
			this.grid1.EnableRowColSpan = false;
			this.grid1.FixedCols = 0;
			this.grid1.FixedRows = 1;
			this.grid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.grid1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.grid1.GridContextMenu = SourceGrid.GridContextMenu.Default;
			this.grid1.GridScrollPosition = new System.Drawing.Point(0, 0);
			this.helpProvider1.SetHelpKeyword(this.grid1, "Plug-In Manager");
			this.helpProvider1.SetHelpNavigator(this.grid1, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.grid1, "A list of all the currently installed plug-ins.");
			this.grid1.Location = new System.Drawing.Point(0, 0);
			this.grid1.Name = "grid1";
			this.grid1.Redraw = true;
			this.grid1.Rows = 0;
			this.helpProvider1.SetShowHelp(this.grid1, true);
			this.grid1.Size = new System.Drawing.Size(398, 206);
			this.grid1.TabIndex = 11;
			this.grid1.ToolTipActive = true;
			this.grid1.CellFocusChange += new SourceGrid.CellEventHandler(this.grid1_CellFocusChange);
			// 
			// PlugInManager
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(504, 342);
			this.Controls.Add(this.gradientPanel1);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCustomise);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.helpProvider1.SetHelpKeyword(this, "Plug-In Manager");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PlugInManager";
			this.helpProvider1.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Plug-In Manager";
			this.groupBox1.ResumeLayout(false);
			this.gradientPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		
		private void ListAllPlugIns()
		{
			this.details=new Hashtable();

			// The grid is sized before any cell is set, so every category is counted first. For
			// example, 2 data sources and 3 generators give Redim(6,3): one header row plus five
			// plug-in rows.
			int nCount=0;
			nCount+=Preq.PlugInsDom.SelectNodes("/plugins/datasources/datasource").Count;
			nCount+=Preq.PlugInsDom.SelectNodes("/plugins/extras/extra").Count;
			nCount+=Preq.PlugInsDom.SelectNodes("/plugins/generators/generator").Count;
			nCount+=Preq.PlugInsDom.SelectNodes("/plugins/actions/action").Count;
			nCount+=Preq.PlugInsDom.SelectNodes("/plugins/scripts/script").Count;
			nCount+=Preq.PlugInsDom.SelectNodes("/plugins/toolbox/tool").Count;

			this.grid1.Redim(nCount+1,3);

			
			this.grid1[0,0]=new SourceGrid.CellHeader("Plug-In");
			this.grid1[0,1]=new SourceGrid.CellHeader("Type");
			this.grid1[0,2]=new SourceGrid.CellHeader("Location");

			// Copying the normal colours and borders into the focus settings keeps header cells
			// looking the same when focused.
			this.grid1[0,0].FocusBackColor=this.grid1[0,0].BackColor;
			this.grid1[0,1].FocusBackColor=this.grid1[0,1].BackColor;
			this.grid1[0,2].FocusBackColor=this.grid1[0,2].BackColor;

			this.grid1[0,0].FocusForeColor=this.grid1[0,0].ForeColor;
			this.grid1[0,1].FocusForeColor=this.grid1[0,1].ForeColor;
			this.grid1[0,2].FocusForeColor=this.grid1[0,2].ForeColor;

			this.grid1[0,0].FocusBorder=this.grid1[0,0].Border;
			this.grid1[0,1].FocusBorder=this.grid1[0,1].Border;
			this.grid1[0,2].FocusBorder=this.grid1[0,2].Border;


			// Each call returns the next free row, so the categories appear stacked in this order
			// under the header.
			int nRow=1;
			nRow=AddPlugIns(nRow,"datasources","datasource","Data Source Connector");
			nRow=AddPlugIns(nRow,"extras","extra","External Project Tool");
			nRow=AddPlugIns(nRow,"generators","generator","Source Code Generator");
			nRow=AddPlugIns(nRow,"actions","action","Server Action Wizard");
			nRow=AddPlugIns(nRow,"scripts","script","Client Action Wizard");
			nRow=AddPlugIns(nRow,"toolbox","tool","Page Editor Tool");

			this.grid1.StretchColumnsToFitWidth();
			this.grid1.AutoSizeMinHeight=18;
			this.grid1.AutoSizeAll();

		}


		/// <summary>
		/// Writes one row per matching node, starting at row y, and returns the row after the last
		/// one written. For example, y=3 with two nodes fills rows 3 and 4 and returns 5. It also
		/// records each plug-in's details.
		/// </summary>
		private int AddPlugIns(int y,string main, string sub, string type)
		{
			foreach(XmlNode detail in Preq.PlugInsDom.SelectNodes("/plugins/"+main+"/"+sub))
			{
				// Each node is expected to carry both name and dll attributes.
				string name=detail.Attributes["name"].Value;
				Color color=Color.Black;

				//Find DLL
				string dll=detail.Attributes["dll"].Value;
				string res="Minotor.easyGen.PlugIns.details";
				// A "internal::" prefix means the plug-in lives in PageEditor.dll in the startup
				// directory, and its resources use a different base name.
				if(dll.StartsWith("internal::"))
				{
					dll=Application.StartupPath+"\\PageEditor.dll";
					res="Minotor.easyGen.UI.details";

				}
				// A missing file turns the whole row red, and the Location column shows "File Not
				// Found" instead of the path.
				if(!File.Exists(dll))
				{
					dll="File Not Found";
					color=Color.Red;
					this.AddDetails(name,"This file no longer appears to be on your system, you should remove it from your plug-ins list.",null);
				}
				else
				{
					// Any failure in loading the assembly or reading its resources falls back to
					// placeholder text with no image.
					try
					{
						Assembly asm=Assembly.LoadFrom(dll);
						ResourceManager manager=new ResourceManager(res,asm);
						this.AddDetails(name,manager.GetString("description"),manager.GetObject("image"));
					}
					catch
					{
						this.AddDetails(name,"No details available!",null);
					}
				}
				// All three cells of the row get white borders and the same text colour.
				this.grid1[y,0]=new SourceGrid.Cell(name);
				this.grid1[y,0].SetAllBorderColor(Color.White);
				this.grid1[y,0].ForeColor=color;
				this.grid1[y,1]=new SourceGrid.Cell(type);
				this.grid1[y,1].SetAllBorderColor(Color.White);
				this.grid1[y,1].ForeColor=color;
				this.grid1[y,2]=new SourceGrid.Cell(dll);
				this.grid1[y,2].SetAllBorderColor(Color.White);
				this.grid1[y,2].ForeColor=color;


				y++;
			}
			return y;
		}


		/// <summary>
		/// If a name is already present, the call does nothing, so a later plug-in with the same
		/// name shows the first one's details.
		/// </summary>
		private void AddDetails(string name, string desc, object img)
		{
			if(!this.details.ContainsKey(name))
			{
				object[] obj=new object[2]{desc,img};
				this.details.Add(name,obj);
			}
		}

		/// <summary>
		/// The dialog is disposed once it closes, and RefreshActions is set however the user closed
		/// it.
		/// </summary>
		private void btnCustomise_Click(object sender, System.EventArgs e)
		{
			CustomiseLists dlg=new CustomiseLists();
			dlg.ShowDialog();
			dlg.Dispose();
			this.RefreshActions=true;
		}

		/// <summary>
		/// Focus is pushed back to plug-in rows and to the name column. A header cell moves focus
		/// to row 1, and any other column moves it to column 0 of the same row. The details are
		/// then looked up by the displayed name.
		/// </summary>
		private void grid1_CellFocusChange(object sender, SourceGrid.CellEventArgs e)
		{
			if(grid1.FocusCell!=null)
			{
				if(grid1.FocusCell.Row<1)
					this.grid1.SetFocusCell(this.grid1[1,0]);
				if(grid1.FocusCell.Col>0)
					this.grid1.SetFocusCell(this.grid1[grid1.FocusCell.Row,0]);

				object[] objs=null;
				objs=details[this.grid1[grid1.FocusCell.Row,0].Value] as object[];
				this.lblDescription.Text=objs[0].ToString();
				// A null image clears the picture box.
				this.pictureBox1.Image=(Image)objs[1];
				this.btnRemove.Enabled=true;

			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(DialogResult.OK==openFileDialog1.ShowDialog())
			{
				try
				{
					Assembly dll=Assembly.LoadFrom(this.openFileDialog1.FileName);
					// The chosen assembly must contain a type of this exact name with a
					// parameterless constructor and a ShowDialog method.
					Type type=dll.GetType("Minotor.easyGen.PlugIns.Installer.Install");
					object obj=Activator.CreateInstance(type);
					type.InvokeMember("ShowDialog",BindingFlags.InvokeMethod,null,obj,null);

					//Reload PlugIns DOM
					string fileIns=Application.StartupPath+@"\PlugIns.cfg";
					// Both configuration files are read again from the startup directory, so the
					// relisted grid reflects what is on disk after the installer has run.
					Preq.Load_PlugInsDom(fileIns);

					//Reload PlugInManager DOM
					string fileMgr=Application.StartupPath+@"\PlugInManager.cfg";
					Preq.Load_PlugInManagerDom(fileMgr);

					ListAllPlugIns();
					RefreshActions=true;
				}
				catch(Exception y)
				{
					Exception x=y;
					// Reflection wraps exceptions thrown inside the invoked method, so wrappers
					// are peeled off by their message text until the underlying error is reached.
					while(x.Message=="Exception has been thrown by the target of an invocation.")
						x=x.InnerException;
					MessageBox.Show("There has been a problem installing the Plug-In, the installer returned the following error:\n\n"+x.Message,"Plug-In Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if(this.grid1.FocusCell==null)
				return;
			DialogResult result=MessageBox.Show("Are you sure you want to remove this plug-in from your system?\nAny projects that use this plug-in will no longer export properly!\nIf this plug-in was supplied as part of your standard installation, you will need to contact Minotor for an install to re-install this plug-in!","Remove Plug-in",MessageBoxButtons.YesNo,MessageBoxIcon.Question);
			if(result==DialogResult.Yes)
			{
				string nodeName=null;
				string nodeManager=null;
				string nodeSecondary=null;
				string plugin=this.grid1[this.grid1.FocusCell.Row,0].Value.ToString();
				// The Type column text picks the XPath for each document. Generators may be
				// registered under either the server_lang or the client_lang list, so both are
				// tried.
				switch(this.grid1[this.grid1.FocusCell.Row,1].Value.ToString())
				{
					case "Data Source Connector":
						nodeName="/plugins/datasources/datasource";
						nodeManager="/plugin_manager/datasource/item";
						break;
					case "External Project Tool":
						nodeName="/plugins/extras/extra";
						nodeManager="/plugin_manager/extras/item";
						break;
					case "Source Code Generator":
						nodeName="/plugins/generators/generator";
						nodeManager="/plugin_manager/server_lang/item";
						nodeSecondary="/plugin_manager/client_lang/item";
						break;
					case "Server Action Wizard":
						nodeName="/plugins/actions/action";
						nodeManager="/plugin_manager/actions/item";
						break;
					case "Client Action Wizard":
						nodeName="/plugins/scripts/script";
						nodeManager="/plugin_manager/scripts/item";
						break;
					case "Page Editor Tool":
						nodeName="/plugins/toolbox/tool";
						nodeManager="/plugin_manager/toolbox/item";
						break;
				}
				// The plug-in name is placed inside single quotes to select the node with that
				// name attribute.
				XmlNode node=Preq.PlugInsDom.SelectSingleNode(nodeName+"[@name='"+plugin+"']");
				string dll=node.Attributes["dll"].Value;
				// Internal plug-ins are never removed; the user gets a warning instead.
				if(!dll.StartsWith("internal::"))
				{
					node.ParentNode.RemoveChild(node);

					//Get Manager
					XmlNode manager=Preq.PlugInManagerDom.SelectSingleNode(nodeManager+"[@name='"+plugin+"']");
					if(manager==null && nodeSecondary!=null)
						manager=Preq.PlugInManagerDom.SelectSingleNode(nodeSecondary+"[@name='"+plugin+"']");
					if(manager!=null)
						manager.ParentNode.RemoveChild(manager);

					string path=Path.GetDirectoryName(dll);
					string file=Path.GetFileName(dll);
					// Deletes every DLL in the plug-in's folder whose name starts with the plug-in
					// file's stem. For example, "Foo.dll" becomes the pattern "Foo*.dll", which
					// matches Foo.dll and Foo.Resources.dll.
					foreach(string delete in Directory.GetFiles(path,file.Replace(".dll","*.dll")))
						if(File.Exists(delete))File.Delete(delete);

					// Both documents are saved before the list is rebuilt, so the grid matches the
					// saved state.
					Preq.Save_PlugInManagerDom();
					Preq.Save_PlugInsDom();
					
					ListAllPlugIns();
					RefreshActions=true;
				}
				else
					MessageBox.Show("This is an internal easyGen plug-in and cannot be removed!","Cannot Remove Plug-In",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			// Opens the help file named by helpProvider1 at the "Plug-In Manager" topic.
			Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.Topic, "Plug-In Manager");
		}
	}
}
