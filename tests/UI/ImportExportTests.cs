/*
 * Exercises page import, the ImportFiles dialog, export locations and data sources against a
 * project saved in a fresh temp folder. After each step the test reads the saved XML back to show
 * the change reached disk. Most forms are only created and driven through their methods, or, for
 * ImportFiles, through a private click handler found by reflection. Only the AutoClose test shows
 * a dialog, and a timer presses its OK.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;
using Minotor.easyGen.UI;
using Xunit;

namespace Minotor.easyGen.Tests.UI
{
	public class ImportExportTests
	{
		private string dir;

		// A saved project whose working folder is a new temp folder; PageNames as the explorer fills them.
		private string NewProject(string pages)
		{
			dir = Path.Combine(Path.GetTempPath(), "ie" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "t.egproj");
			// The working folder is the temp folder, so copied HTML files and the .egp page files
			// are written there.
			File.WriteAllText(file, "<project><name>t</name><working>" + dir + "</working><pages>" + pages + "</pages><exports/><datasources/></project>");
			Preq.Load_ProjectDom(file);
			// PageNames is static, so each project starts from an empty table.
			Preq.PageNames = new LowerCaseHash();
			return file;
		}

		private string Html(string folder, string name)
		{
			Directory.CreateDirectory(Path.Combine(dir, folder));
			string f = Path.Combine(Path.Combine(dir, folder), name);
			File.WriteAllText(f, "<html>" + name + "</html>");
			return f;
		}

		private static XmlDocument Saved(string file)
		{
			XmlDocument d = new XmlDocument();
			d.Load(file);
			return d;
		}

		private static object Control(Form f, string name)
		{
			return f.Controls[name];
		}

		private static void Click(Form f, string handler)
		{
			// Calls a private instance event handler by name with a null sender, as if its control
			// had been clicked.
			f.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });
		}

		[Fact]
		public void ImportCopiesOrKeepsFilesAsUniquelyNamedPages()
		{
			// The existing page has id 4 and the name home. Imports therefore start at id 5, and a
			// file named home.html becomes home1.
			string project = NewProject("<page id=\"4\" modified=\"x\">old.egp</page>");
			Preq.PageNames.Add("home", 4);
			Minotor.easyGen.Import.Progress prog = new Minotor.easyGen.Import.Progress();
			prog.ImportPages = new ArrayList(new string[] { Html("a", "home.html"), Html("a", "news.htm") });
			prog.CopyToWorking = true;
			Assert.True(prog.ImportAll());

			// A second home.html, imported without CopyToWorking. Since home1 is now taken, it
			// becomes home2 with id 7 and keeps its source in folder b.
			string original = Html("b", "home.html");
			prog = new Minotor.easyGen.Import.Progress();
			prog.ImportPages = new ArrayList(new string[] { original });
			Assert.True(prog.ImportAll());

			XmlNodeList pages = Saved(project).SelectNodes("/project/pages/page");
			Assert.Equal(4, pages.Count);
			Assert.Equal("5", pages[1].Attributes["id"].Value);
			Assert.Equal(DateTime.Now.ToLongDateString(), pages[1].Attributes["modified"].Value);
			Assert.Equal(Path.Combine(dir, "home1.egp"), pages[1].InnerText);
			XmlDocument copied = Saved(pages[1].InnerText);
			Assert.Equal("home1", copied.SelectSingleNode("/page/name").InnerText);
			Assert.Equal(Path.Combine(dir, "home1.html"), copied.SelectSingleNode("/page/source").InnerText);
			Assert.Equal("<html>home.html</html>", File.ReadAllText(Path.Combine(dir, "home1.html")));
			// With CopyToWorking set, the page's source points at the copy in the working folder,
			// not at folder a.
			Assert.Equal(Path.Combine(dir, "news.htm"), Saved(pages[2].InnerText).SelectSingleNode("/page/source").InnerText);
			XmlDocument kept = Saved(pages[3].InnerText);
			Assert.Equal("home2", kept.SelectSingleNode("/page/name").InnerText);
			Assert.Equal(original, kept.SelectSingleNode("/page/source").InnerText);
			Assert.Equal(7, Preq.PageNames["home2"]);
		}

		[Fact]
		public void ImportReportsAFailedFileAndGoesOn()
		{
			NewProject("");
			Minotor.easyGen.Import.Progress prog = new Minotor.easyGen.Import.Progress();
			prog.ImportPages = new ArrayList(new string[] { Path.Combine(dir, "gone.html"), Html("a", "ok.html") });
			// One missing file makes ImportAll return false, but the next file is still imported
			// and reported.
			Assert.False(prog.ImportAll());
			ListBox results = (ListBox)Control(prog, "Results");
			Assert.StartsWith("gone.html failed", (string)results.Items[0]);
			Assert.Equal("ok.html imported as ok", results.Items[1]);
			Assert.Equal(1, Preq.ProjectDom.SelectNodes("/project/pages/page").Count);
		}

		[Fact]
		public void ImportFilesOkRunsTheImportWhichClosesItselfWhenAllIsDone()
		{
			NewProject("");
			ImportFiles dlg = new ImportFiles();
			((ListBox)Control(dlg, "Files")).Items.Add(Html("a", "one.html"));
			((CheckBox)Control(dlg, "CopyFiles")).Checked = false;
			Click(dlg, "OK_Click");
			Assert.Equal(DialogResult.OK, dlg.DialogResult);
			Assert.Equal(Path.Combine(dir, "one.egp"), Preq.ProjectDom.SelectSingleNode("/project/pages/page").InnerText);
		}

		[Fact]
		public void AutoCloseImportThatFailsStaysOpenAndEndsWithCancel()
		{
			NewProject("");
			Minotor.easyGen.Import.Progress prog = new Minotor.easyGen.Import.Progress();
			prog.ImportPages = new ArrayList(new string[] { Path.Combine(dir, "gone.html") });
			// After a failure the AutoClose form stays open and waits for OK. The timer presses OK
			// about 300 ms in, and the dialog result is Cancel.
			prog.AutoClose = true;
			Timer t = new Timer();
			t.Interval = 300;
			t.Tick += new EventHandler(ClickOK);
			t.Start();
			Assert.Equal(DialogResult.Cancel, prog.ShowDialog());
		}

		private void ClickOK(object sender, EventArgs e)
		{
			foreach (Form f in Application.OpenForms)
			{
				Button ok = f.Controls["OK"] as Button;
				// The first open form with an enabled OK button gets the click. The timer stops
				// first, so it clicks only once.
				if (ok != null && ok.Enabled)
				{
					((Timer)sender).Stop();
					ok.PerformClick();
					return;
				}
			}
		}

		[Fact]
		public void LocationsAddMakeDefaultAndRemove()
		{
			string project = NewProject("");
			Minotor.easyGen.Export.Locations loc = new Minotor.easyGen.Export.Locations();
			Assert.False(loc.AddLocation("", dir));
			Assert.True(loc.AddLocation("one", Path.Combine(dir, "one")));
			Assert.True(loc.AddLocation("two", Path.Combine(dir, "two")));
			// Index 1 is the second location, whose exid is 2, so default is written as 2.
			loc.SetDefault(1);
			XmlDocument saved = Saved(project);
			Assert.Equal("2", saved.SelectSingleNode("/project/exports/default").InnerText);
			Assert.Equal(Path.Combine(dir, "two"), saved.SelectSingleNode("/project/exports/export[@exid='2']/path").InnerText);

			// Removing the default location also removes the default element. One location is
			// left, both in the file and in the list.
			loc.RemoveLocation(1);
			saved = Saved(project);
			Assert.Null(saved.SelectSingleNode("/project/exports/default"));
			Assert.Equal("one", saved.SelectSingleNode("/project/exports/export/name").InnerText);
			Assert.Single(((ListBox)Control(loc, "List")).Items);
		}

		[Fact]
		public void DataSourcesAddChangeAndRemove()
		{
			string project = NewProject("");
			Minotor.easyGen.DataSources.Manager dm = new Minotor.easyGen.DataSources.Manager();
			Assert.True(dm.AddDataSource("Shop", "Data Source=a.db"));
			// Names are compared without regard to case, so shop is refused after Shop.
			Assert.False(dm.AddDataSource("shop", "other"));
			// Each data source gets its own file in the working folder, named after the source.
			// The project stores that file's path.
			string file = Path.Combine(dir, "Shop.xml");
			Assert.Equal(file, Saved(project).SelectSingleNode("/project/datasources/datasource").InnerText);
			Assert.Equal("Shop", Saved(file).SelectSingleNode("/datasource/name").InnerText);

			dm.ChangeConnection(0, "Data Source=b.db");
			Assert.Equal("Data Source=b.db", Saved(file).SelectSingleNode("/datasource/connection").InnerText);

			// Removal deletes the data source's file as well as its project entry.
			dm.RemoveDataSource(0);
			Assert.False(File.Exists(file));
			Assert.Null(Saved(project).SelectSingleNode("/project/datasources/datasource"));
		}
	}
}
