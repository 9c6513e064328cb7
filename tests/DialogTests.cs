using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DotNet.Utils.FormsExt;
using DotNet.Utils.SystemExt;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace DotNet.Utils.Tests
{
	/// <summary>
	/// Dialogs open under Xvfb; one collection keeps them from running at once. The tests wait
	/// without await: a dialog leaves WinForms' synchronization context on the test's thread,
	/// where a continuation would never run.
	/// </summary>
	[Collection("Dialogs")]
	public class DialogTests
	{
		/// <summary>
		/// Waits for a form that opens after this call, closes it through its BeginInvoke and
		/// returns its caption and the thread it runs on.
		/// </summary>
		private static Task<(string Caption, int Thread)> CloseNextForm()
		{
			var before = Application.OpenForms.Cast<Form>().ToList();
			return Task.Run(() =>
			{
				for (var i = 0; i < 200; i++)
				{
					Thread.Sleep(100);
					try
					{
						// A form is listed before its window exists, and for a while after it closed.
						var form = Application.OpenForms.Cast<Form>().First(f => f.IsHandleCreated && !before.Contains(f));
						var closing = form.BeginInvoke(new Func<int>(() =>
						{
							form.Close();
							return Thread.CurrentThread.ManagedThreadId;
						}));
						return (form.Text, (int)form.EndInvoke(closing));
					}
					catch (InvalidOperationException)
					{
						// No such form yet, or the list changed while it was read.
					}
				}
				return (null, 0);
			});
		}

		[Fact]
		public void ShowExceptionLogsAndShowsTheUnpackedMessages()
		{
			var target = new MemoryTarget { Layout = "${message}" };
			var config = new LoggingConfiguration();
			config.AddRuleForAllLevels(target);
			var log = new LogFactory(config).GetLogger("test");
			var caption = CloseNextForm();

			new InvalidOperationException("outer", new Exception("inner")).ShowException(null, log);

			Assert.Equal("Error", caption.Result.Caption);
			Assert.Equal("InvalidOperationException:\nouter\ninner\n", target.Logs[0]);
		}

		[Fact]
		public void ShowErrorAndDisplayOpenAnErrorDialog()
		{
			var caption = CloseNextForm();
			"failed".ShowError(null);
			Assert.Equal("Error", caption.Result.Caption);

			caption = CloseNextForm();
			new Exception("failed").Display(null);
			Assert.Equal("Error", caption.Result.Caption);
		}

		[Fact]
		public void STADialogShowsOnAThreadOfItsOwn()
		{
			var closed = CloseNextForm();
			using (var dialog = new OpenFileDialog { Title = "Open" })
			{
				Assert.Equal(DialogResult.Cancel, STADialog.ShowDialog(dialog));
			}
			Assert.Equal("Open", closed.Result.Caption);
			Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, closed.Result.Thread);
		}
	}
}
