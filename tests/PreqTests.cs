/*
 * Checks Preq's project file load and save, and its lookup of page names by id, on a temp folder
 * and a LowerCaseHash. Preq keeps its documents in static fields, so the assembly attribute below
 * makes the test classes run one after another.
 */
using System;
using System.IO;
using System.Xml;
using Minotor.easyGen;
using Xunit;

// The program keeps its project, settings and plug-in documents in Preq's static fields, so
// test classes must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Minotor.easyGen.Tests
{
	public class PreqTests
	{
		/// <summary>
		/// Shared with AddHomeAgain, which Assert.Throws calls as an Action delegate on this same
		/// table.
		/// </summary>
		private LowerCaseHash names = new LowerCaseHash();

		private void AddHomeAgain()
		{
			names.Add("home", 3);
		}

		[Fact]
		public void FailedLoadKeepsTheOldFilenameAndSaveUnescapesSpaces()
		{
			string dir = Path.Combine(Path.GetTempPath(), "preq" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			// A name holding a literal %20 sits beside one with a space. The last check expects
			// this file's text exactly as written, so a save after loading it must not rewrite it.
			string good = Path.Combine(dir, "My%20Project.egproj");
			File.WriteAllText(good, "<project><name>one</name></project>");
			File.WriteAllText(Path.Combine(dir, "My Project.egproj"), "<project><name>one</name></project>");

			Assert.True(Preq.Load_ProjectDom(Path.Combine(dir, "My Project.egproj")));
			// The failed load leaves the earlier file name in place, so the save below still
			// writes My Project.egproj.
			Assert.False(Preq.Load_ProjectDom(Path.Combine(dir, "missing.egproj")));
			Preq.ProjectDom.LoadXml("<project><name>two</name></project>");
			Assert.True(Preq.Save_ProjectDom());
			XmlDocument saved = new XmlDocument();
			saved.Load(Path.Combine(dir, "My Project.egproj"));
			Assert.Equal("two", saved.SelectSingleNode("/project/name").InnerText);

			Assert.True(Preq.Load_ProjectDom(good));
			Assert.True(Preq.Save_ProjectDom());
			Assert.Equal("<project><name>one</name></project>", File.ReadAllText(good));
			Directory.Delete(dir, true);
		}

		[Fact]
		public void PageNamesAreCaseInsensitiveAndLookedUpById()
		{
			names.Add("Home", 1);
			names.Add("About", 2);
			Assert.True(names.Contains("HOME"));
			Assert.Equal(2, names["about"]);
			Assert.Throws<ArgumentException>(new Action(AddHomeAgain));

			Preq.PageNames = names;
			// Keys come back lower-cased, so id 1 gives home although Home was added. An unknown
			// id gives null.
			Assert.Equal("home", Preq.GetPageName(1));
			Assert.Null(Preq.GetPageName(9));
		}
	}
}
