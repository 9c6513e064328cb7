using System.IO;
using DotNet.Utils.Configuration;
using Xunit;

namespace DotNet.Utils.Tests
{
	public class ConfigurationTests
	{
		public class Settings
		{
			public int Count { get; set; }
		}

		private class SettingsConfig : ConfigBase<Settings>
		{
			public SettingsConfig(string fileName)
			{
				ConfigurationFileName = fileName;
			}

			protected override Settings Init(Settings instance)
			{
				instance.Count = 3;
				return instance;
			}
		}

		[Fact]
		public void StoresRetrievesAndRecoversTheFile()
		{
			// A random name in the temp folder means no file exists yet, which the File.Exists
			// check below relies on.
			var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			var config = new SettingsConfig(file);
			var changed = 0;
			config.ConfigurationChanged += (s, e) => changed++;

			// Under the test host IsRunningInDesigner is true, so the defaults are not written.
			Assert.Equal(3, config.Retrieve().Count);
			Assert.False(File.Exists(file));

			config.Data.Count = 5;
			config.Store();
			// Store raises ConfigurationChanged exactly once.
			Assert.Equal(1, changed);
			Assert.Equal(5, new SettingsConfig(file).Retrieve().Count);

			// Truncated XML cannot be read, so Retrieve falls back to Init's 3 and flags the file
			// as recovered.
			File.WriteAllText(file, "<Settings><Count>");
			var recovered = new SettingsConfig(file);
			Assert.Equal(3, recovered.Retrieve().Count);
			Assert.True(recovered.IsFileRecovered);
		}
	}
}
