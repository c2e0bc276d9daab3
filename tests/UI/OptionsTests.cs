/*
 * Drives the Options and Proxy dialogs through their private controls, reached by reflection, and
 * checks what they write into a temporary copy of Settings.cfg. Each test first loads that copy
 * through Preq.Load_SettingsDom so the dialogs read it and save to it, reads the saved XML back
 * with XPath, and deletes the copy at the end. For the modal Options dialog, a WinForms timer
 * started before ShowDialog ticks inside the dialog's message loop. It clicks OK, dismisses any
 * warning box while recording its caption, and cancels the dialog if it is still open, so the test
 * learns both what was refused and whether the dialog stayed up.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;
using Minotor.easyGen.UI;
using Xunit;

namespace Minotor.easyGen.Tests.UI
{
	public class OptionsTests
	{
		/// <summary>
		/// Caption of the warning box that Drive closed; null when no warning appeared.
		/// </summary>
		private string caption;

		// A copy of the shipped Settings.cfg, loaded as the program loads it.
		private static string LoadSettings()
		{
			// GetTempFileName already creates an empty file at this path, which is why the copy
			// below passes overwrite true.
			string file = Path.GetTempFileName();
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.cfg"), file, true);
			// The later assertions read this same path back, so the dialogs' saves are expected to
			// land in the file loaded here.
			Assert.True(Preq.Load_SettingsDom(file));
			return file;
		}

		/// <summary>
		/// GetField returns null for a name that doesn't exist, so a wrong control name fails here
		/// with a NullReferenceException.
		/// </summary>
		private static object Field(Form f, string name)
		{
			return f.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
		}

		/// <summary>
		/// Returning null for a missing node separates a removed element (null) from an element
		/// that is present but empty ("").
		/// </summary>
		private static string Saved(string file, string xpath)
		{
			XmlDocument d = new XmlDocument();
			d.Load(file);
			XmlNode n = d.SelectSingleNode(xpath);
			return n == null ? null : n.InnerText;
		}

		/// <summary>
		/// State shared between ShowAndClickOK and the Drive timer handler; ShowAndClickOK resets
		/// it before each showing.
		/// </summary>
		private Options opt;
		private int ticks;
		private bool openAfterOK;

		private void ClickOK()
		{
			((Button)Field(opt, "OK")).PerformClick();
		}

		// Runs inside the modal dialog: the first tick clicks OK (posted, so the timer ticks on
		// while the warning shows); a later tick closes the warning MessageBox (remembering its
		// caption); a tick that finds no MessageBox and the dialog still open notes that and
		// cancels it.
		private void Drive(object sender, EventArgs e)
		{
			ticks++;
			if (ticks == 1)
			{
				// Posting the click lets Drive return at once, so the timer keeps ticking while
				// the OK handler sits in a warning box's own modal loop.
				opt.BeginInvoke(new MethodInvoker(ClickOK));
				return;
			}
			foreach (Form f in Application.OpenForms)
			{
				if (f.GetType().Name == "MessageBoxForm")
				{
					caption = f.Text;
					f.Close();
					return;
				}
			}
			// Trace for a refused input: tick 1 posts the click and a warning opens, tick 2 closes
			// the warning, and tick 3 finds the dialog still visible, so it is cancelled and
			// ShowDialog returns Cancel. An accepted OK closes the dialog before tick 2.
			if (opt.Visible)
			{
				openAfterOK = true;
				// Setting DialogResult on a form shown with ShowDialog ends its modal loop.
				opt.DialogResult = DialogResult.Cancel;
			}
		}

		private DialogResult ShowAndClickOK(string directory, string editor)
		{
			opt = new Options();
			((TextBox)Field(opt, "DefautDirectory")).Text = directory;
			((TextBox)Field(opt, "ExternalEditor")).Text = editor;
			caption = null;
			ticks = 0;
			openAfterOK = false;
			Timer t = new Timer();
			t.Interval = 200;
			t.Tick += new EventHandler(Drive);
			t.Start();
			// Blocks in the modal loop; the timer's ticks run on this same UI thread inside it.
			DialogResult result = opt.ShowDialog();
			t.Stop();
			// A form shown with ShowDialog is hidden, not disposed, when it closes, so it is
			// disposed here.
			opt.Dispose();
			return result;
		}

		[Fact]
		public void OkSavesValidSettingsAndRefusesANonPathOrAMissingEditor()
		{
			string file = LoadSettings();
			Assert.Equal(DialogResult.Cancel, ShowAndClickOK("no path", ""));
			Assert.Equal("Invalid default directory", caption);
			Assert.True(openAfterOK);
			Assert.Equal(DialogResult.Cancel, ShowAndClickOK(Path.GetTempPath(), Path.Combine(Path.GetTempPath(), "no-such-editor")));
			Assert.Equal("External editor cannot be found", caption);
			Assert.True(openAfterOK);
			// Neither refused OK wrote a projects directory, so the shipped empty value is still
			// saved.
			Assert.Equal("", Saved(file, "/settings/projects_directory"));

			// An empty external editor is accepted, and no warning is shown for it.
			Assert.Equal(DialogResult.OK, ShowAndClickOK(Path.GetTempPath(), ""));
			Assert.Null(caption);
			Assert.Equal(Path.GetTempPath(), Saved(file, "/settings/projects_directory"));
			// A setting the dialog was not given keeps its shipped value through the save.
			Assert.Equal("Always", Saved(file, "/settings/designer/warn_form"));
			File.Delete(file);
		}

		// Remove takes the picked font out of its list; another list waits for a new pick.
		[Fact]
		public void RemoveTakesThePickedFontOutOfTheFontsList()
		{
			string file = LoadSettings();
			Options o = new Options();
			o.Show();
			ListBox lists = (ListBox)Field(o, "FontsLists");
			ListBox fonts = (ListBox)Field(o, "Fonts");
			Button remove = (Button)Field(o, "RemoveFont");
			lists.SelectedIndex = 0;
			fonts.SelectedIndex = 1;
			remove.PerformClick();
			Assert.Equal("Arial, sans-serif", lists.Items[0]);
			// A font is picked before the list changes, so the disabled button shows that
			// switching lists itself drops the pick.
			fonts.SelectedIndex = 0;
			lists.SelectedIndex = 1;
			Assert.False(remove.Enabled);
			o.Close();
			File.Delete(file);
		}

		[Fact]
		public void ProxySavesTheProxyAndAnEmptyAddressRemovesIt()
		{
			string file = LoadSettings();
			Proxy pxy = new Proxy();
			pxy.Show();
			((TextBox)Field(pxy, "txtAddress")).Text = "127.0.0.1";
			((TextBox)Field(pxy, "txtPort")).Text = "8080";
			((CheckBox)Field(pxy, "chkBypass")).Checked = true;
			((Button)Field(pxy, "btnOK")).PerformClick();
			pxy.Close();
			Assert.Equal("127.0.0.1", Saved(file, "/settings/proxy/address"));
			Assert.Equal("8080", Saved(file, "/settings/proxy/port"));
			// Only the element's presence is checked for the bypass flag.
			Assert.NotNull(Saved(file, "/settings/proxy/bypass"));

			pxy = new Proxy();
			pxy.Show();
			// A second Proxy dialog reads back the port the first one saved.
			Assert.Equal("8080", ((TextBox)Field(pxy, "txtPort")).Text);
			((TextBox)Field(pxy, "txtAddress")).Text = "";
			((Button)Field(pxy, "btnOK")).PerformClick();
			pxy.Close();
			// An empty address removes the whole proxy element, not only its address.
			Assert.Null(Saved(file, "/settings/proxy"));
			File.Delete(file);
		}
	}
}
