using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DotNet.Utils.SystemExt;
using Xunit;

namespace DotNet.Utils.Tests
{
	public class SystemExtTests
	{
		[Fact]
		public void ExceptionsUnpackOuterFirst()
		{
			var ex = new Exception("outer", new Exception("middle", new Exception("inner")));
			// Messages run outer to inner, each ending in "\n"; an AggregateException yields its
			// inner exceptions in order, without its own message.
			Assert.Equal("outer\nmiddle\ninner\n", ex.UnpackExceptions());
			Assert.Equal("a\nb\n", new AggregateException(new Exception("a"), new Exception("b")).UnpackExceptions());
		}

		[Fact]
		public void FilesAreCountedSizedNamedAndBackedUp()
		{
			var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			var file = Path.Combine(folder, "data.txt");
			try
			{
				File.WriteAllText(file, "a\nb\nc");
				// Three lines with no final newline count as 3 and are 5 bytes.
				Assert.Equal(3, FileHandling.CountLinesInFile(file));
				Assert.Equal(5, file.FileSize());
				// A missing file has size 0 rather than throwing.
				Assert.Equal(0, Path.Combine(folder, "missing").FileSize());
				Assert.True(FileHandling.IsFileNameValid("new.txt", folder));
				// A name already taken in the folder is invalid, as is one containing a separator.
				Assert.False(FileHandling.IsFileNameValid("data.txt", folder));
				Assert.False(FileHandling.IsFileNameValid("a/b", folder));

				// With backup on, the old content goes to a .bak named with a time stamp before
				// the new text is written.
				FileHandling.SaveTextFile(file, "new", true);
				Assert.Equal("new", File.ReadAllText(file));
				Assert.Equal("a\nb\nc", File.ReadAllText(Directory.GetFiles(folder, "data.txt.*.bak").Single()));
				// A file that did not exist gets no backup, which Single() below depends on.
				FileHandling.SaveTextFile(Path.Combine(folder, "fresh.txt"), "first", true);
				Assert.Equal("first", File.ReadAllText(Path.Combine(folder, "fresh.txt")));
				var workingDirectory = Environment.CurrentDirectory;
				// A relative path still puts the backup beside the file; the working directory is
				// restored so later tests are not affected.
				Environment.CurrentDirectory = folder;
				try
				{
					FileHandling.SaveTextFile("fresh.txt", "second", true);
				}
				finally
				{
					Environment.CurrentDirectory = workingDirectory;
				}
				Assert.Equal("first", File.ReadAllText(Directory.GetFiles(folder, "fresh.txt.*.bak").Single()));
				// Two-digit year, then month, day, hours, minutes, seconds and milliseconds:
				// 2020-01-02 03:04:05.007 gives "20-01-02_03-04-05-007".
				Assert.Equal("20-01-02_03-04-05-007", new DateTime(2020, 1, 2, 3, 4, 5, 7).ToFilenameString());
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void AssemblyInfoOfAFile()
		{
			var path = typeof(Conversion).Assembly.Location;
			// Expected values come from the library's own assembly attributes; the short version
			// drops the fourth part.
			Assert.Equal("1.2.3.4", AssemblyInfoApi.GetSoftwareVersion(path));
			Assert.Equal("1.2.3", AssemblyInfoApi.GetSoftwareVersionShort(path));
			Assert.Equal("DotNet.Utils", AssemblyInfoApi.GetApplicationTitle(path));
			Assert.Equal("DotNet.Utils", AssemblyInfoApi.GetApplicationName(path));
			Assert.Equal("DotNet.Utils developers", AssemblyInfoApi.GetApplicationPublisher(path));
			Assert.Equal("Copyright © DotNet.Utils developers", AssemblyInfoApi.GetApplicationCopyright(path));
			Assert.Equal("DotNet.Utils.dll", AssemblyInfoApi.GetAssemblyName(path));
			Assert.Equal("DotNet.Utils v1.2.3.4", AssemblyInfoApi.GetNameVersionTextWithDate(path));
		}

		[Fact]
		public async Task PingsLoopbackAndRefusesAMalformedAddress()
		{
			Assert.True(await Networking.IsServerOnline("127.0.0.1"));
			// A malformed address throws FormatException rather than returning false.
			await Assert.ThrowsAsync<FormatException>(() => Networking.IsServerOnline("not an address"));
		}

		[Fact]
		public void FindFreeUdpPortPassesOverABoundPort()
		{
			// Port 0 lets the system pick a free port, which the search must then skip; port + 1
			// has to be free.
			using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
			{
				var port = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
				Assert.Equal(port + 1, Networking.FindFreeUpdPort(port, 10));
			}
		}

		[Fact]
		public void DiscardInEmptiesWaitingBytes()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			using (var client = new TcpClient())
			{
				client.Connect((IPEndPoint)listener.LocalEndpoint);
				using (var server = listener.AcceptTcpClient())
				{
					server.GetStream().Write(new byte[] { 1, 2, 3 }, 0, 3);
					// Wait for all three bytes, so DiscardIn has them to drop and the next byte
					// read is the 9.
					SpinWait.SpinUntil(() => client.Available == 3, 5000);
					client.GetStream().DiscardIn();
					server.GetStream().WriteByte(9);
					Assert.Equal(9, client.GetStream().ReadByte());
				}
			}
			listener.Stop();
		}

		[Fact]
		public void IpAddressesAreIPv4()
		{
			// Only IPv4 addresses; the full list also leaves out loopback.
			Assert.All(Networking.GetLocalIpAddress(), a => Assert.Equal(AddressFamily.InterNetwork, a.AddressFamily));
			Assert.All(Networking.GetAllIpAddresses(), a =>
			{
				Assert.Equal(AddressFamily.InterNetwork, a.AddressFamily);
				Assert.NotEqual(IPAddress.Loopback, a);
			});
		}

		private class RecordingContext : SynchronizationContext
		{
			public int Posts;

			public override void Post(SendOrPostCallback d, object state)
			{
				Posts++;
				base.Post(d, state);
			}
		}

		[Fact]
		public async Task TaskHelpers()
		{
			Assert.Equal(5, await Task.FromResult(5).WithWaitCancellation(CancellationToken.None));
			var cancel = new CancellationTokenSource();
			var waiting = new TaskCompletionSource<int>().Task.WithWaitCancellation(cancel.Token);
			// Cancelled after the wrapper was made, so the wait ends with TaskCanceledException
			// while the inner task never completes.
			cancel.Cancel();
			await Assert.ThrowsAsync<TaskCanceledException>(() => waiting);
			// A cancelled token ends the delay at once without throwing, instead of waiting 10
			// seconds.
			await TaskExt.Delay(10000, cancel.Token);

			var created = new Task<int>(() => 1);
			// RunAsync starts a task created but not started; null throws ArgumentNullException.
			created.RunAsync();
			Assert.Equal(1, await created);
			Assert.Throws<ArgumentNullException>(() => ((Task)null).RunAsync());
			Assert.True(TaskExt.TaskResultNull().IsCompleted);

			var context = new RecordingContext();
			var previous = SynchronizationContext.Current;
			var ran = false;
			SynchronizationContext.SetSynchronizationContext(context);
			Task onUi;
			try
			{
				// The context current at the call is the one used, with one Post, even though the
				// previous one is restored before the action runs.
				onUi = new Action(() => ran = true).RunOnUiThread();
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext(previous);
			}
			await onUi;
			Assert.True(ran);
			Assert.Equal(1, context.Posts);
		}
	}
}
