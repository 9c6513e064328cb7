/*
 * Changes the owner of a file, or recursively of a directory, by running chown under sudo through
 * Cli.Execute and logging the output at trace level. The "--" keeps a name that starts with a dash
 * from being read as an option.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using NLog;

using DotNet.Utils.SystemExt;

namespace DotNet.Utils.LinuxExt {

	public class Bash {

		private static readonly Logger Log = LogManager.GetCurrentClassLogger();

		public static void ChangeOwnerFile(string newOwner, string fileNameAndPath) {
			var arg = string.Format("/bin/chown -- {0} {1}", QuoteArgument(newOwner), QuoteArgument(fileNameAndPath));
			var message = Cli.Execute("/usr/bin/sudo", arg);
			Log.Trace(message);
		}

		public static void ChangeOwnerDirectory(string newOwner, string directoryPath) {
			var arg = string.Format("/bin/chown -R -- {0} {1}", QuoteArgument(newOwner), QuoteArgument(directoryPath));
			var message = Cli.Execute("/usr/bin/sudo", arg);
			Log.Trace(message); //We don't care if this fails...
		}

		/// <summary>
		/// Wraps the value in quotes and escapes each quote along with the backslashes before it.
		/// For example, a"b gives "a\"b", and a trailing backslash is doubled, so dir\ gives
		/// "dir\\".
		/// </summary>
		private static string QuoteArgument(string value) {
			if (value == null)
				return "\"\"";
			var escaped = Regex.Replace(value, @"(\\*)""", "$1$1\\\"");
			escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
			return "\"" + escaped + "\"";
		}
	}
}
