using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DotNet.Utils.Configuration;
using DotNet.Utils.FormsExt;
using DotNet.Utils.SystemExt;
using DotNet.Utils.TypeConverters;
using NLog;

namespace DotNet.Utils.Example
{
	public enum Speed
	{
		[Description("Slow and steady")]
		Slow,
		[Description("As fast as it goes")]
		Fast
	}

	public class Settings
	{
		[TypeConverter(typeof(YesNoConverter))]
		public bool ShowTips { get; set; }

		[TypeConverter(typeof(EnumDescriptionConverter))]
		public Speed Speed { get; set; }
	}

	/// <summary>
	/// Keeps the settings in Example.settings.xml beside the program.
	/// </summary>
	public class SettingsConfig : ConfigBase<Settings>
	{
		public SettingsConfig()
		{
			// BaseDirectory, not the working directory, so the file is found beside the program
			// wherever it is started from.
			ConfigurationFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.settings.xml");
		}

		/// <summary>
		/// Defaults for a missing or unreadable file; only ShowTips differs from the type's own
		/// default.
		/// </summary>
		protected override Settings Init(Settings instance)
		{
			instance.ShowTips = true;
			return instance;
		}
	}

	public static class Program
	{
		private static readonly Logger Log = LogManager.GetCurrentClassLogger();

		[STAThread]
		public static void Main()
		{
			// A second copy brings the first to the front and ends itself.
			ApplicationExt.CheckSwitchIfAlreadyRunning();
			try
			{
				var config = new SettingsConfig();
				var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = config.Retrieve() };
				grid.ResizeDescriptionArea(3);
				var form = new Form { Text = AssemblyInfoApi.GetNameVersionText() };
				form.Controls.Add(grid);
				// The grid's edits reach the file only here, when the form closes.
				form.FormClosing += (sender, e) => config.Store();
				Application.Run(form);
			}
			catch (Exception ex)
			{
				ex.ShowException(null, Log);
			}
		}
	}
}
