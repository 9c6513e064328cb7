using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace DotNet.Utils.Tests
{
	/// <summary>
	/// Starts the example program beside the tests, through the copy of the Mono runtime named after it.
	/// </summary>
	public class ExampleTests
	{
		private static Process StartExample(string folder)
		{
			return Process.Start(new ProcessStartInfo(Path.Combine(folder, "Example"), "Example.exe")
			{
				WorkingDirectory = folder,
				UseShellExecute = false
			});
		}

		[Fact]
		public void ASecondCopyEndsItselfWhileTheFirstRuns()
		{
			var folder = AppDomain.CurrentDomain.BaseDirectory;
			var settings = Path.Combine(folder, "Example.settings.xml");
			File.Delete(settings);
			using (var first = StartExample(folder))
			{
				try
				{
					// The settings file is created once the first copy is past its single-instance check.
					Assert.True(SpinWait.SpinUntil(() => File.Exists(settings) || first.HasExited, 30000));
					Assert.False(first.HasExited);
					using (var second = StartExample(folder))
					{
						Assert.True(second.WaitForExit(10000));
						Assert.Equal(137, second.ExitCode);
					}
					Thread.Sleep(500);
					Assert.False(first.HasExited);
				}
				finally
				{
					if (!first.HasExited) Process.GetProcessById(first.Id).Kill();
				}
			}
		}
	}
}
