/*
 * Attaches and detaches a USB drive's partition on Linux. Select looks for the drive name in
 * /proc/partitions. Mount and Reject run mount or umount through sudo, wait a second, then read
 * the plain mount listing to judge the outcome. Remount chains the three. Each method logs and
 * returns false instead of throwing.
 */
using NLog;
using System;
using System.Linq;
using System.Threading.Tasks;
using DotNet.Utils.SystemExt;

namespace DotNet.Utils.LinuxExt
{
	public class UsbStorage
	{
		private static Logger Log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Accepts only non-empty strings made of letters, digits, '/', '_', '-' and '.', so spaces
		/// and any other characters never reach the formatted command line.
		/// </summary>
		private static bool IsSafeArgument(string value)
		{
			return !string.IsNullOrEmpty(value)
				&& value.All(ch => char.IsLetterOrDigit(ch) || ch == '/' || ch == '_' || ch == '-' || ch == '.');
		}

		public static bool Select(string drive, bool verboseLog = true)
		{
			try
			{
				string currentStatus = System.IO.File.ReadAllText("/proc/partitions");
				// This is a substring test on the whole file, so "sda" also passes when only
				// "sda1" is listed.
				bool success = currentStatus.Contains(drive);

				if (verboseLog)
				{
					if (success) Log.Info("Select on {0} succesful.", drive);
					else Log.Info("Select on {0} failed.", drive);
				}
				return success;
			}
			catch(Exception e)
			{
				Log.Error(e);
			}

			if (verboseLog) Log.Info("Select on {0} failed.", drive);
			return false;
		}

		public static async Task<bool> Mount(string drive, string path)
		{
			try
			{
				if (!IsSafeArgument(drive) || !IsSafeArgument(path))
				{
					Log.Info("Mount of {0} on {1} failed.", drive, path);
					return false;
				}

				// For drive "sda1" and path "/media/usb" this becomes "/bin/mount /dev/sda1
				// /media/usb -o uid=pi,gid=pi", which is handed to sudo as its arguments.
				string mountCommand = string.Format("/bin/mount /dev/{0} {1} -o uid=pi,gid=pi", drive, path);
				string mountResult = Cli.Execute("/usr/bin/sudo", mountCommand);
				Log.Trace(mountResult);

				// Gives the mount a second to take effect before the listing is read back.
				await Task.Delay(1000);
				mountResult = Cli.Execute("/bin/mount", "");
				Log.Trace(mountResult);

				// Success is judged by the path standing as a mount point in the mount listing
				// ("<device> on <path> type ..."), not by the mount command's output.
				bool success = mountResult.Contains(" on " + path + " ");
				if (success) Log.Info("Mount of {0} on {1} succesful.", drive, path);
				else Log.Info("Mount of {0} on {1} failed.", drive, path);

				return success;
			}
			catch (Exception e)
			{
				Log.Error(e);
			}

			Log.Info("Mount of {0} on {1} failed.", drive, path);
			return false;
		}

		public static async Task<bool> Reject(string path)
		{
			try
			{
				if (!IsSafeArgument(path))
				{
					Log.Info("Reject of {0} failed.", path);
					return false;
				}

				string umountCommand = string.Format("/bin/umount {0}", path);
				string umountResult = Cli.Execute("/usr/bin/sudo", umountCommand);
				Log.Trace(umountResult);

				await Task.Delay(1000);
				umountResult = Cli.Execute("/bin/mount", "");
				Log.Trace(umountResult);

				// Reverse check: succeeds when the path no longer stands as a mount point.
				bool success = !umountResult.Contains(" on " + path + " ");
				if (success) Log.Info("Reject of {0} succesful.", path);
				else Log.Info("Reject of {0} failed.", path);

				return success;
			}
			catch (Exception e)
			{
				Log.Error(e);
			}

			Log.Info("Reject of {0} failed.", path);
			return false;
		}

		public static async Task<bool> Remount(string drive, string path)
		{
			// to make this a bit easier we always remount...
			bool isMounted = Select(drive);
			// Stops without touching the mount point when the drive is not listed in
			// /proc/partitions.
			if (!isMounted) return false;
			
			// A failed unmount ends the chain here, so Mount is never tried over a path that is
			// still mounted.
			if (! await Reject(path)) return false;
			await Task.Delay(1000);
			if (!await Mount(drive, path)) return false; 

			return true;
		}
	}
}
