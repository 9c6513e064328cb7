using System.IO;
using System.Threading.Tasks;
using DotNet.Utils.LinuxExt;
using DotNet.Utils.SystemExt;
using Xunit;

namespace DotNet.Utils.Tests
{
	/// <summary>
	/// Runs sudo, chown and mount for real: needs root, loop devices, ntfs-3g and a user pi.
	/// </summary>
	public class LinuxTests
	{
		private static string NewFolder(string name)
		{
			// A random parent folder keeps the name unique; cleanup deletes that parent.
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), name)).FullName;
		}

		private static string Owner(string path)
		{
			// Quoted because the folder name contains a space.
			return Cli.Execute("/usr/bin/stat", "-c %U \"" + path + "\"").Trim();
		}

		[Fact]
		public void ChangeOwnerOfAFileAndOfAFolderWithItsFiles()
		{
			var folder = NewFolder("owner test");
			var file = Path.Combine(folder, "file.txt");
			File.WriteAllText(file, "");
			var single = Path.GetTempFileName();
			try
			{
				Bash.ChangeOwnerFile("nobody", single);
				// The folder's files change owner too, as the check on file shows.
				Bash.ChangeOwnerDirectory("nobody", folder);

				Assert.Equal(new[] { "nobody", "nobody", "nobody" }, new[] { Owner(single), Owner(folder), Owner(file) });
			}
			finally
			{
				File.Delete(single);
				Directory.Delete(Path.GetDirectoryName(folder), true);
			}
		}

		[Fact]
		public async Task MountRejectAndRemountAStick()
		{
			var image = Path.GetTempFileName();
			var mountPoint = NewFolder("stick");
			string device = null;
			try
			{
				// An 8 MB NTFS image on a free loop device; losetup prints the device path, and
				// its last part, such as loop0, is the drive name.
				Cli.Execute("/usr/bin/truncate", "-s 8M " + image);
				Cli.Execute("/usr/sbin/mkntfs", "-F -Q -q " + image);
				device = Cli.Execute("/usr/sbin/losetup", "-f --show " + image).Trim();
				var drive = Path.GetFileName(device);

				Assert.True(UsbStorage.Select(drive));
				Assert.False(UsbStorage.Select("nodrive"));
				// A mount point carrying extra mount arguments must fail and leave nothing
				// mounted.
				Assert.False(await UsbStorage.Mount(drive, mountPoint + " -o ro"));
				Assert.DoesNotContain(mountPoint, Cli.Execute("/bin/mount", ""));

				Assert.True(await UsbStorage.Mount(drive, mountPoint));
				File.WriteAllText(Path.Combine(mountPoint, "file.txt"), "");
				// Files written on the stick belong to user pi.
				Assert.Equal("pi", Owner(Path.Combine(mountPoint, "file.txt")));
				// Reject given two paths in one string fails too.
				Assert.False(await UsbStorage.Reject(mountPoint + " " + mountPoint));
				Assert.True(await UsbStorage.Remount(drive, mountPoint));
				Assert.True(File.Exists(Path.Combine(mountPoint, "file.txt")));

				Assert.True(await UsbStorage.Reject(mountPoint));
				// Once rejected, the folder no longer shows the stick's files.
				Assert.False(File.Exists(Path.Combine(mountPoint, "file.txt")));
			}
			finally
			{
				// Runs whatever the test reached; the loop device is detached only if one was
				// attached.
				Cli.Execute("/usr/bin/umount", mountPoint);
				if (!string.IsNullOrEmpty(device)) Cli.Execute("/usr/sbin/losetup", "-d " + device);
				File.Delete(image);
				Directory.Delete(Path.GetDirectoryName(mountPoint), true);
			}
		}
	}
}
