/*
 * A modal settings dialog that loads values from the shared XML document Preq.SettingsDom into its
 * controls when constructed, lets the user edit them, and writes them back when OK is accepted.
 * Multi-font editing uses two lists: FontsLists holds one comma-separated font list per row plus a
 * trailing "{Add New}" row, and Fonts shows the separate names of the selected row.
 * UpdateFontsList joins Fonts back into the selected row after each add or remove. OK_Click runs
 * CheckValid, rewrites the settings nodes including a rebuilt fonts_list, saves the document, and
 * only then sets DialogResult so the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using Minotor.easyGen;

namespace Minotor.easyGen.UI
{
	public class Options : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox DefautDirectory;
		private System.Windows.Forms.Button Browse;
		private System.Windows.Forms.ComboBox WarnForm;
		private System.Windows.Forms.ComboBox WarnEdit;
		private System.Windows.Forms.CheckBox LineNumbers;
		private System.Windows.Forms.Label FontName;
		private System.Windows.Forms.Label FontSize;
		private System.Windows.Forms.Button ChangeFont;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.ListBox FontsLists;
		private System.Windows.Forms.Panel EditFonts;
		private System.Windows.Forms.Button RemoveFont;
		private System.Windows.Forms.Button AddFont;
		private System.Windows.Forms.ListBox Fonts;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private FontDialog fontDialogAdd;
		private FontDialog fontDialogChange;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button BrowseProgram;
		private System.Windows.Forms.TextBox ExternalEditor;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Button btnProxy;
		private System.ComponentModel.Container components = null;
		#region Content
		#region Methods
		#region Options()
		//--------------------------------------------------------------------------
		public Options()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			//
			// Set the location of the help file for context sensitive help
			//
			helpProvider1.HelpNamespace = Application.StartupPath+@"\Help Files\easyGen2Help.chm";
			// This runs after InitializeComponent because it writes into controls created there.
			SetOptions();
		}
		#endregion
		#region Dispose
		//--------------------------------------------------------------------------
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
		#endregion
		#region InitializeComponent
		//--------------------------------------------------------------------------
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.Browse = new System.Windows.Forms.Button();
			this.DefautDirectory = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.WarnEdit = new System.Windows.Forms.ComboBox();
			this.WarnForm = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.ChangeFont = new System.Windows.Forms.Button();
			this.FontSize = new System.Windows.Forms.Label();
			this.FontName = new System.Windows.Forms.Label();
			this.LineNumbers = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.EditFonts = new System.Windows.Forms.Panel();
			this.RemoveFont = new System.Windows.Forms.Button();
			this.AddFont = new System.Windows.Forms.Button();
			this.Fonts = new System.Windows.Forms.ListBox();
			this.FontsLists = new System.Windows.Forms.ListBox();
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.fontDialogAdd = new FontDialog();
			this.fontDialogChange = new FontDialog();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.BrowseProgram = new System.Windows.Forms.Button();
			this.ExternalEditor = new System.Windows.Forms.TextBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.btnProxy = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.EditFonts.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.Browse);
			this.groupBox1.Controls.Add(this.DefautDirectory);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(512, 64);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Projects";
			// 
			// Browse
			// 
			this.Browse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.Browse, "Options");
			this.helpProvider1.SetHelpNavigator(this.Browse, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.Browse, "Browse for a folder to store and look for project folders.");
			this.Browse.Location = new System.Drawing.Point(472, 24);
			this.Browse.Name = "Browse";
			this.helpProvider1.SetShowHelp(this.Browse, true);
			this.Browse.Size = new System.Drawing.Size(24, 20);
			this.Browse.TabIndex = 2;
			this.Browse.Text = "...";
			this.Browse.Click += new System.EventHandler(this.Browse_Click);
			// 
			// DefautDirectory
			// 
			this.helpProvider1.SetHelpKeyword(this.DefautDirectory, "Options");
			this.helpProvider1.SetHelpNavigator(this.DefautDirectory, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.DefautDirectory, "The directory where easyGen looks for and adds new project folders.");
			this.DefautDirectory.Location = new System.Drawing.Point(112, 24);
			this.DefautDirectory.Name = "DefautDirectory";
			this.helpProvider1.SetShowHelp(this.DefautDirectory, true);
			this.DefautDirectory.Size = new System.Drawing.Size(360, 20);
			this.DefautDirectory.TabIndex = 1;
			this.DefautDirectory.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Default Directory:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.WarnEdit);
			this.groupBox2.Controls.Add(this.WarnForm);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(8, 80);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(296, 104);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Designer";
			// 
			// WarnEdit
			// 
			this.WarnEdit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.helpProvider1.SetHelpKeyword(this.WarnEdit, "Options");
			this.helpProvider1.SetHelpNavigator(this.WarnEdit, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.WarnEdit, "The number of times to warn the user about editing the ID attribute of HTML eleme" +
				"nts when they switch from the designer to the HTML editor.");
			this.WarnEdit.Items.AddRange(new object[] {
														  "Always",
														  "Once",
														  "Never"});
			this.WarnEdit.Location = new System.Drawing.Point(216, 64);
			this.WarnEdit.Name = "WarnEdit";
			this.helpProvider1.SetShowHelp(this.WarnEdit, true);
			this.WarnEdit.Size = new System.Drawing.Size(64, 21);
			this.WarnEdit.TabIndex = 6;
			// 
			// WarnForm
			// 
			this.WarnForm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.helpProvider1.SetHelpKeyword(this.WarnForm, "Options");
			this.helpProvider1.SetHelpNavigator(this.WarnForm, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.WarnForm, "The number of times to alter the user if the input element they are adding is no" +
				"t contained within a form block.");
			this.WarnForm.Items.AddRange(new object[] {
														  "Always",
														  "Once",
														  "Never"});
			this.WarnForm.Location = new System.Drawing.Point(216, 32);
			this.WarnForm.Name = "WarnForm";
			this.helpProvider1.SetShowHelp(this.WarnForm, true);
			this.WarnForm.Size = new System.Drawing.Size(64, 21);
			this.WarnForm.TabIndex = 5;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 66);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(192, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Warn about editing HTML attributes:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 34);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(216, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Warn if input elements are not in a form:";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.ChangeFont);
			this.groupBox3.Controls.Add(this.FontSize);
			this.groupBox3.Controls.Add(this.FontName);
			this.groupBox3.Controls.Add(this.LineNumbers);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(312, 80);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(208, 104);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Editor";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 64);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(32, 16);
			this.label5.TabIndex = 5;
			this.label5.Text = "Size:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 48);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(32, 16);
			this.label4.TabIndex = 4;
			this.label4.Text = "Font:";
			// 
			// ChangeFont
			// 
			this.ChangeFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.ChangeFont, "Options");
			this.helpProvider1.SetHelpNavigator(this.ChangeFont, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.ChangeFont, "Change the default font used in the HTML editor.");
			this.ChangeFont.Location = new System.Drawing.Point(120, 64);
			this.ChangeFont.Name = "ChangeFont";
			this.helpProvider1.SetShowHelp(this.ChangeFont, true);
			this.ChangeFont.Size = new System.Drawing.Size(72, 24);
			this.ChangeFont.TabIndex = 3;
			this.ChangeFont.Text = "Change...";
			this.ChangeFont.Click += new System.EventHandler(this.ChangeFont_Click);
			// 
			// FontSize
			// 
			this.FontSize.Location = new System.Drawing.Point(48, 64);
			this.FontSize.Name = "FontSize";
			this.FontSize.Size = new System.Drawing.Size(72, 16);
			this.FontSize.TabIndex = 2;
			this.FontSize.Text = "10";
			// 
			// FontName
			// 
			this.FontName.Location = new System.Drawing.Point(48, 48);
			this.FontName.Name = "FontName";
			this.FontName.Size = new System.Drawing.Size(144, 16);
			this.FontName.TabIndex = 1;
			this.FontName.Text = "Default";
			// 
			// LineNumbers
			// 
			this.LineNumbers.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.LineNumbers, "Options");
			this.helpProvider1.SetHelpNavigator(this.LineNumbers, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.LineNumbers, "Show line numbers in the gutter of the HTML editor.");
			this.LineNumbers.Location = new System.Drawing.Point(16, 24);
			this.LineNumbers.Name = "LineNumbers";
			this.helpProvider1.SetShowHelp(this.LineNumbers, true);
			this.LineNumbers.Size = new System.Drawing.Size(120, 16);
			this.LineNumbers.TabIndex = 0;
			this.LineNumbers.Text = "Show line numbers";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.EditFonts);
			this.groupBox4.Controls.Add(this.FontsLists);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(8, 264);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(512, 120);
			this.groupBox4.TabIndex = 3;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Fonts List";
			// 
			// EditFonts
			// 
			this.EditFonts.Controls.Add(this.RemoveFont);
			this.EditFonts.Controls.Add(this.AddFont);
			this.EditFonts.Controls.Add(this.Fonts);
			this.EditFonts.Enabled = false;
			this.EditFonts.Location = new System.Drawing.Point(256, 24);
			this.EditFonts.Name = "EditFonts";
			this.EditFonts.Size = new System.Drawing.Size(240, 88);
			this.EditFonts.TabIndex = 1;
			// 
			// RemoveFont
			// 
			this.RemoveFont.Enabled = false;
			this.RemoveFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.RemoveFont, "Options");
			this.helpProvider1.SetHelpNavigator(this.RemoveFont, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.RemoveFont, "Remove the selected font from the list of fonts in the multi-font.");
			this.RemoveFont.Location = new System.Drawing.Point(168, 32);
			this.RemoveFont.Name = "RemoveFont";
			this.helpProvider1.SetShowHelp(this.RemoveFont, true);
			this.RemoveFont.Size = new System.Drawing.Size(72, 24);
			this.RemoveFont.TabIndex = 6;
			this.RemoveFont.Text = "Remove";
			this.RemoveFont.Click += new System.EventHandler(this.RemoveFont_Click);
			// 
			// AddFont
			// 
			this.AddFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.AddFont, "Options");
			this.helpProvider1.SetHelpNavigator(this.AddFont, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.AddFont, "Add a new font to the list of fonts in the multi-font.");
			this.AddFont.Location = new System.Drawing.Point(168, 0);
			this.AddFont.Name = "AddFont";
			this.helpProvider1.SetShowHelp(this.AddFont, true);
			this.AddFont.Size = new System.Drawing.Size(72, 24);
			this.AddFont.TabIndex = 5;
			this.AddFont.Text = "Add...";
			this.AddFont.Click += new System.EventHandler(this.AddFont_Click);
			// 
			// Fonts
			// 
			this.helpProvider1.SetHelpKeyword(this.Fonts, "Options");
			this.helpProvider1.SetHelpNavigator(this.Fonts, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.Fonts, "A list of the fonts used to make up the multi font list.");
			this.Fonts.Location = new System.Drawing.Point(0, 0);
			this.Fonts.Name = "Fonts";
			this.helpProvider1.SetShowHelp(this.Fonts, true);
			this.Fonts.Size = new System.Drawing.Size(160, 82);
			this.Fonts.TabIndex = 4;
			this.Fonts.SelectedIndexChanged += new System.EventHandler(this.Fonts_SelectedIndexChanged);
			// 
			// FontsLists
			// 
			this.helpProvider1.SetHelpKeyword(this.FontsLists, "Options");
			this.helpProvider1.SetHelpNavigator(this.FontsLists, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.FontsLists, "A list of all the multi-fonts available throughout easyGen.  To add a new multi-f" +
				"ont select the add new item at the bottom of the list.");
			this.FontsLists.Location = new System.Drawing.Point(16, 24);
			this.FontsLists.Name = "FontsLists";
			this.helpProvider1.SetShowHelp(this.FontsLists, true);
			this.FontsLists.Size = new System.Drawing.Size(232, 82);
			this.FontsLists.TabIndex = 0;
			this.FontsLists.SelectedIndexChanged += new System.EventHandler(this.FontsLists_SelectedIndexChanged);
			// 
			// OK
			// 
			this.OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.OK, "Options");
			this.helpProvider1.SetHelpNavigator(this.OK, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.OK, "Accept changes made to easyGen\'s options.");
			this.OK.Location = new System.Drawing.Point(336, 392);
			this.OK.Name = "OK";
			this.helpProvider1.SetShowHelp(this.OK, true);
			this.OK.Size = new System.Drawing.Size(88, 24);
			this.OK.TabIndex = 4;
			this.OK.Text = "OK";
			this.OK.Click += new System.EventHandler(this.OK_Click);
			// 
			// Cancel
			// 
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.Cancel, "Options");
			this.helpProvider1.SetHelpNavigator(this.Cancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.Cancel, "Cancel, do not change options.");
			this.Cancel.Location = new System.Drawing.Point(432, 392);
			this.Cancel.Name = "Cancel";
			this.helpProvider1.SetShowHelp(this.Cancel, true);
			this.Cancel.Size = new System.Drawing.Size(88, 24);
			this.Cancel.TabIndex = 5;
			this.Cancel.Text = "Cancel";
			// 
			// fontDialogAdd
			// 
			this.fontDialogAdd.AllowScriptChange = false;
			this.fontDialogAdd.AllowSimulations = false;
			this.fontDialogAdd.AllowVectorFonts = false;
			this.fontDialogAdd.AllowVerticalFonts = false;
			this.fontDialogAdd.FontMustExist = true;
			this.fontDialogAdd.ShowEffects = false;
			// 
			// fontDialogChange
			// 
			this.fontDialogChange.AllowScriptChange = false;
			this.fontDialogChange.AllowSimulations = false;
			this.fontDialogChange.AllowVerticalFonts = false;
			this.fontDialogChange.FontMustExist = true;
			this.fontDialogChange.MaxSize = 24;
			this.fontDialogChange.MinSize = 6;
			this.fontDialogChange.ShowEffects = false;
			// 
			// folderBrowserDialog1
			// 
			this.folderBrowserDialog1.Description = "Please select where you want to store the projects created in easyGen.";
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = @"C:\Program Files\Microsoft Visual Studio .NET 2003\Common7\IDE\Help Files\easyGen2H" +
				"elp.chm";
			// 
			// BrowseProgram
			// 
			this.BrowseProgram.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.BrowseProgram, "Options");
			this.helpProvider1.SetHelpNavigator(this.BrowseProgram, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.BrowseProgram, "Browse for the path to the external HTML editor.");
			this.BrowseProgram.Location = new System.Drawing.Point(472, 24);
			this.BrowseProgram.Name = "BrowseProgram";
			this.helpProvider1.SetShowHelp(this.BrowseProgram, true);
			this.BrowseProgram.Size = new System.Drawing.Size(24, 20);
			this.BrowseProgram.TabIndex = 4;
			this.BrowseProgram.Text = "...";
			this.BrowseProgram.Click += new System.EventHandler(this.BrowseProgram_Click);
			// 
			// ExternalEditor
			// 
			this.helpProvider1.SetHelpKeyword(this.ExternalEditor, "Options");
			this.helpProvider1.SetHelpNavigator(this.ExternalEditor, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.ExternalEditor, "The path to an external HTML editor.");
			this.ExternalEditor.Location = new System.Drawing.Point(112, 24);
			this.ExternalEditor.Name = "ExternalEditor";
			this.helpProvider1.SetShowHelp(this.ExternalEditor, true);
			this.ExternalEditor.Size = new System.Drawing.Size(360, 20);
			this.ExternalEditor.TabIndex = 3;
			this.ExternalEditor.Text = "";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.BrowseProgram);
			this.groupBox5.Controls.Add(this.ExternalEditor);
			this.groupBox5.Controls.Add(this.label6);
			this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox5.Location = new System.Drawing.Point(8, 192);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(512, 64);
			this.groupBox5.TabIndex = 6;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "External Page Editor";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(16, 26);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 16);
			this.label6.TabIndex = 0;
			this.label6.Text = "Program name:";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.DefaultExt = "exe";
			this.openFileDialog1.Filter = "Executables|*.exe|All Files|*.*";
			this.openFileDialog1.Title = "Select external file editor";
			// 
			// btnProxy
			// 
			this.btnProxy.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.btnProxy, "Options");
			this.helpProvider1.SetHelpNavigator(this.btnProxy, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this.btnProxy, "If you are using easyGen on a local area network and you need to pass through a p" +
				"roxy server in order to connect to the Internet. You can define your proxy serve"+
				"rs settings so easyGen is able to detect that you are connected to the Internet" +
				" and make the online features available.");
			this.btnProxy.Location = new System.Drawing.Point(8, 392);
			this.btnProxy.Name = "btnProxy";
			this.helpProvider1.SetShowHelp(this.btnProxy, true);
			this.btnProxy.Size = new System.Drawing.Size(88, 24);
			this.btnProxy.TabIndex = 7;
			this.btnProxy.Text = "LAN (proxy)";
			this.btnProxy.Click += new System.EventHandler(this.btnProxy_Click);
			// 
			// Options
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(530, 424);
			this.Controls.Add(this.btnProxy);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.helpProvider1.SetHelpKeyword(this, "Options");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Options";
			this.helpProvider1.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.EditFonts.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region SetOptions
		//--------------------------------------------------------------------------
		private void SetOptions()
		{
			// Each SelectSingleNode result is dereferenced directly, so these settings nodes must
			// exist when the dialog is built.
			DefautDirectory.Text = 
				Preq.SettingsDom.SelectSingleNode("/settings/projects_directory").InnerText;
			// WarnForm and WarnEdit are DropDownList combos, so setting Text selects the item with
			// that text, such as "Once".
			WarnForm.Text = 
				Preq.SettingsDom.SelectSingleNode("/settings/designer/warn_form").InnerText;
			WarnEdit.Text = 
				Preq.SettingsDom.SelectSingleNode("/settings/designer/warn_id").InnerText;
			// The line-number setting is stored by whether the element exists, not by its content,
			// so an absent node leaves the box unchecked.
			if(Preq.SettingsDom.SelectSingleNode("/settings/editor/show_line_numbers")!=null)
				LineNumbers.Checked = true;
			// FontName and FontSize are labels, and the stored text replaces their designer
			// defaults "Default" and "10".
			FontName.Text = 
				Preq.SettingsDom.SelectSingleNode("/settings/editor/font").InnerText;
			FontSize.Text = 
				Preq.SettingsDom.SelectSingleNode("/settings/editor/size").InnerText;
			ExternalEditor.Text = 
				Preq.SettingsDom.SelectSingleNode("/settings/external_editor").InnerText;
			// Each font node's text is a whole comma-separated list such as "Arial, Verdana",
			// shown as one row.
			foreach(System.Xml.XmlNode xnFont 
				in Preq.SettingsDom.SelectNodes("/settings/fonts_list/font"))
				FontsLists.Items.Add(xnFont.InnerText);
			// This last row is a marker that UpdateFontsList and OK_Click recognise by this exact
			// text; selecting it starts a new list.
			FontsLists.Items.Add("{Add New}");
		}
		#endregion
		#region Event Handlers
		#region Browse_Click
		//--------------------------------------------------------------------------
		private void Browse_Click(object sender, System.EventArgs e)
		{
			// Only an OK result changes the path; cancelling keeps the current text.
			if(folderBrowserDialog1.ShowDialog() == DialogResult.OK)
				DefautDirectory.Text = folderBrowserDialog1.SelectedPath;
		}
		#endregion
		#region ChangeFont_Click
		//--------------------------------------------------------------------------
		private void ChangeFont_Click(object sender, System.EventArgs e)
		{
			// fontDialogChange limits sizes to 6 through 24, and the size is stored as its
			// culture-formatted string, for example "10.5".
			if(fontDialogChange.ShowDialog() == DialogResult.OK)
			{
				FontName.Text = fontDialogChange.Font.Name;
				FontSize.Text = fontDialogChange.Font.Size.ToString();
			}
		}
		#endregion
		#region AddFont_Click
		//--------------------------------------------------------------------------
		private void AddFont_Click(object sender, System.EventArgs e)
		{
			// Only the family name is kept; size and style picked in the dialog are dropped before
			// the joined list is written back.
			if(fontDialogAdd.ShowDialog() == DialogResult.OK)
			{
				Fonts.Items.Add(fontDialogAdd.Font.Name);
				UpdateFontsList();
			}
		}
		#endregion
		#region FontsLists_SelectedIndexChanged
		//--------------------------------------------------------------------------
		private void FontsLists_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// For a row "Arial, Verdana", Split gives "Arial" and " Verdana", and Trim makes the
			// second "Verdana". For the "{Add New}" row, Fonts stays empty so a new list starts
			// blank.
			Fonts.Items.Clear();
			if(FontsLists.Text != "{Add New}")
			{
				string[] EachFont = FontsLists.Text.Split(',');
				foreach(string EachName in EachFont)
					Fonts.Items.Add(EachName.Trim());
			}
			EditFonts.Enabled = true;
			// The new list has no font selected, so Remove waits for one to be picked.
			RemoveFont.Enabled = false;
		}
		#endregion
		#region RemoveFont_Click
		//--------------------------------------------------------------------------
		private void RemoveFont_Click(object sender, System.EventArgs e)
		{
			// RemoveFont is enabled only after Fonts_SelectedIndexChanged, so a font is selected
			// here, and it is disabled again afterwards.
			Fonts.Items.RemoveAt(Fonts.SelectedIndex);
			UpdateFontsList();
			RemoveFont.Enabled = false;
		}
		#endregion
		#region UpdateFontsList
		//--------------------------------------------------------------------------
		private void UpdateFontsList()
		{
			// Names are joined with ", ", so ["Arial", "Verdana"] becomes "Arial, Verdana", the
			// same format FontsLists_SelectedIndexChanged splits.
			if(Fonts.Items.Count > 0)
			{
				string stFonts = "";
				string pad = "";
				foreach(string Font in Fonts.Items)
				{
					stFonts += pad + Font;
					pad = ", ";
				}
				// An existing row is replaced in place at the selected index.
				if(FontsLists.Text != "{Add New}")
					FontsLists.Items[FontsLists.SelectedIndex] = stFonts;
				else
				{
					// With "{Add New}" selected at index 2, the new string is inserted at 2 and
					// the marker moves to 3. Decrementing SelectedIndex puts the selection on the
					// inserted row, so later edits replace it instead of inserting again.
					FontsLists.Items.Insert(FontsLists.SelectedIndex, stFonts);
					FontsLists.SelectedIndex--;
				}
			}
			else
			{
				// A list whose last font was removed is deleted from FontsLists, and the editor
				// panel is disabled until another row is chosen.
				FontsLists.Items.RemoveAt(FontsLists.SelectedIndex);
				EditFonts.Enabled = false;
			}
		}
		#endregion
		#region Fonts_SelectedIndexChanged
		//--------------------------------------------------------------------------
		private void Fonts_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Any selection in Fonts makes Remove available.
			RemoveFont.Enabled = true;
		}
		#endregion
		#region OK_Click
		//--------------------------------------------------------------------------
		private void OK_Click(object sender, System.EventArgs e)
		{
			// On failure, DialogResult None keeps the dialog open; CheckValid has already shown a
			// message and focused the field at fault.
			if(CheckValid())
			{
				Preq.SettingsDom.SelectSingleNode("/settings/projects_directory").InnerText = 
					DefautDirectory.Text;
				Preq.SettingsDom.SelectSingleNode("/settings/designer/warn_form").InnerText = 
					WarnForm.Text;
				Preq.SettingsDom.SelectSingleNode("/settings/designer/warn_id").InnerText = 
					WarnEdit.Text;
				// The element is added only when it is missing and the box is checked, and removed
				// only when it is present and unchecked, so at most one of these two branches
				// runs.
				if(Preq.SettingsDom.SelectSingleNode("/settings/editor/show_line_numbers") == null && LineNumbers.Checked)
					Preq.SettingsDom.SelectSingleNode("/settings/editor").AppendChild(Preq.SettingsDom.CreateElement("show_line_numbers"));
				if(Preq.SettingsDom.SelectSingleNode("/settings/editor/show_line_numbers")!=null && !LineNumbers.Checked)
					Preq.SettingsDom.SelectSingleNode("/settings/editor").RemoveChild(Preq.SettingsDom.SelectSingleNode("/settings/editor/show_line_numbers"));
				Preq.SettingsDom.SelectSingleNode("/settings/editor/font").InnerText = 
					FontName.Text;
				Preq.SettingsDom.SelectSingleNode("/settings/editor/size").InnerText = 
					FontSize.Text;
				Preq.SettingsDom.SelectSingleNode("/settings/external_editor").InnerText = 
					ExternalEditor.Text;
				// The list node is emptied and rebuilt from FontsLists without the marker row, so
				// deleted lists also leave the settings.
				Preq.SettingsDom.SelectSingleNode("/settings/fonts_list").RemoveAll();
				foreach(string FontItem in FontsLists.Items)
				{
					if(FontItem!="{Add New}")
					{
						System.Xml.XmlElement xeFont = Preq.SettingsDom.CreateElement("font");
						xeFont.InnerText = FontItem;
						Preq.SettingsDom.SelectSingleNode("/settings/fonts_list").AppendChild(xeFont);
					}
				}
				// Saving happens before DialogResult is set, because setting it on a modal form
				// closes the dialog.
				Preq.Save_SettingsDom();
				DialogResult = DialogResult.OK;
			}
			else
				DialogResult = DialogResult.None;
		}
		#endregion
		#region BrowseProgram_Click
		//--------------------------------------------------------------------------
		private void BrowseProgram_Click(object sender, System.EventArgs e)
		{
			// The file dialog opens on the current path, and only an OK result replaces it.
			openFileDialog1.FileName = ExternalEditor.Text;
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
				ExternalEditor.Text = openFileDialog1.FileName;
		}
		#endregion
		#endregion Event Handlers
		#region CheckValid
		//--------------------------------------------------------------------------
		/// <summary>
		/// Check the information in the dialog is OK
		/// </summary>
		private bool CheckValid()
		{
			// The default directory must pass the FilePath check.
			if (Vali.Input(DefautDirectory.Text, Vali.CheckType.FilePath) == false)
			{
				MessageBox.Show("The default directory is not a valid windows path!",
					"Invalid default directory",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				DefautDirectory.Focus();
				return false;
			}
			// The external editor is optional, so an empty box skips the File check.
			if (ExternalEditor.Text != string.Empty)
			{
				if (Vali.Input(ExternalEditor.Text, Vali.CheckType.File) == false)
				{
					MessageBox.Show("The external editor specified cannot be found!",
						"External editor cannot be found",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
					ExternalEditor.Focus();
					return false;
				}
			}
				return true;
		}
		#endregion
		private void btnProxy_Click(object sender, System.EventArgs e)
		{
			// The proxy dialog is shown modally with this form as owner and disposed explicitly,
			// because a form shown with ShowDialog is not disposed when it closes.
			Proxy pxy = new Proxy();
			pxy.ShowDialog(this);
			pxy.Dispose();
		}
	}
	#endregion
	#endregion
}
