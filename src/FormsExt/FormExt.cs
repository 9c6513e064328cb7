using System;
using System.Linq;
using System.Reflection;
using DotNet.Utils.SystemExt;
using NLog;
using System.Windows.Forms;

namespace DotNet.Utils.FormsExt {
	/// <summary>
	/// Class FormExt.
	/// </summary>
	public static class FormExt {

		/// <summary>
		/// Determines whether [is running in designer].
		/// </summary>
		/// <returns><c>true</c> if [is running in designer]; otherwise, <c>false</c>.</returns>
		public static bool IsRunningInDesigner() {
			// The entry assembly is null when hosted by the designer; other unmanaged hosts give
			// null as well.
			return Assembly.GetEntryAssembly() == null;
		}

		/// <summary>
		/// Shows the exception.
		/// </summary>
		/// <param name="ex">The ex.</param>
		public static void ShowException(this Exception ex, System.Windows.Forms.IWin32Window owner = null, Logger Log = null)
		{
			// Only the short type name is shown, for example "IOException", followed by the
			// unpacked message.
			var message = ex.GetType().ToString().Split('.').Last() + ":\n" + ex.UnpackExceptions();
			// ReSharper disable once PossibleNullReferenceException
			if (Log != null)
			{
				Log.Error("{0}", message);
                Log.Error(ex);
			}
			// When an owner is given, the dialog is shown modal to that window.
			if (owner != null)
				FlexibleMessageBox.Show(owner, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			else
				FlexibleMessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		public static void ShowError(this string msg, System.Windows.Forms.IWin32Window owner, Logger Log = null)
		{
			// ReSharper disable once PossibleNullReferenceException
			if (Log != null)
			{
				Log.Error("{0}", msg);
			}
			FlexibleMessageBox.Show(owner, msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}
}
