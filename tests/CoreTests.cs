using System;
using System.IO;
using Minotor.easyGen;
using Minotor.ToolBox;
using Xunit;

namespace Minotor.easyGen.Tests
{
	public class CoreTests
	{
		[Fact]
		public void ValiFilePathNeedsARootedPathAndFileAnExistingFile()
		{
			string file = Path.GetTempFileName();
			Assert.True(Vali.Input(Path.GetTempPath(), Vali.CheckType.FilePath));
			Assert.True(Vali.Input(Path.Combine(Path.GetTempPath(), "not there yet"), Vali.CheckType.FilePath));
			Assert.False(Vali.Input("not a path", Vali.CheckType.FilePath));
			Assert.False(Vali.Input("", Vali.CheckType.FilePath));
			Assert.False(Vali.Input(Path.GetTempPath() + "a\0b", Vali.CheckType.FilePath));

			Assert.True(Vali.Input(file, Vali.CheckType.File));
			Assert.False(Vali.Input(Path.GetTempPath(), Vali.CheckType.File));
			File.Delete(file);
			Assert.False(Vali.Input(file, Vali.CheckType.File));
		}

		[Fact]
		public void EncryptionRoundTripsAndHidesTheText()
		{
			string secret = Encryption.Encrypt("For evaluation use only");
			Assert.NotEqual("For evaluation use only", secret);
			Assert.Equal("For evaluation use only", Encryption.Decrypt(secret));
			Assert.Equal("", Encryption.Decrypt(Encryption.Encrypt("")));
		}
	}
}
