using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DotNet.Utils;
using DotNet.Utils.SystemExt;
using NLog;
using Nito.AsyncEx;

namespace DotNet.Utils.FormsExt
{
	public class ShutdownHelper : SingletonBase<ShutdownHelper>
	{
		private static Logger Log = LogManager.GetCurrentClassLogger();

		public event EventHandler ShutdownCompleted
		{
			add { _onShutdownCompleted += value; }
			remove { _onShutdownCompleted -= value; }
		}

		public bool IsShuttingDown
		{ get { return _shutdownStarted; } }

		private bool _shutdownStarted;
		private List<Task> _runningTasks = new List<Task>();
		private List<IManagedTask> _managedTasks = new List<IManagedTask>();
		private AsyncLock myLock = new AsyncLock();

		private ShutdownHelper()
		{
			_shutdownStarted = false;
			Log.Info("ShutdownHelper initalized.");
		}

		private EventHandler _onShutdownCompleted;
		private void OnShutdownCompleted()
		{
			if (_onShutdownCompleted != null)
			  _onShutdownCompleted(this, EventArgs.Empty);
		}

		/// <summary>
		/// Executes shutdown, must be called from the UI-Thread.
		/// </summary>
		/// <returns></returns>
		public async Task ExecuteShutdown()
		{
			using (await myLock.LockAsync())
			{
				_shutdownStarted = true;
				// Stop is fired without awaiting; completion is observed through the registered
				// start tasks below.
				foreach (var managedTask in _managedTasks)
				{
					managedTask.Stop().Forget();
				}
				Log.Info("Started shutdown.");
				// Waits only for tasks registered before shutdown began; Register refuses new ones
				// once the flag is set.
				await Task.WhenAll(_runningTasks);
				OnShutdownCompleted();
				Log.Info("Shutdown completed.");
			}
		}

		//From this post
		//http://stackoverflow.com/questions/14455293/how-and-when-to-use-async-and-await
		private async Task<bool> Register(Task task)
		{
			// Checked again once the lock is taken, as ExecuteShutdown may set the flag meanwhile.
			if (_shutdownStarted)
			{
				Log.Warn("Shutdown registration aborted - shutdown in progress.");
				return false;
			}
			if (task == null || task.IsCompleted)
			{
				Log.Error("Can not register invalid or completed task for shutdown.");
				return false;
			}

			using (await myLock.LockAsync())
			{
				if (_shutdownStarted)
				{
					Log.Warn("Shutdown registration aborted - shutdown in progress.");
					return false;
				}
				//Clone the collection, otherwise we run into 
				//"Collection was modified" exceptions below
				var tmpList = new List<Task>(new[]{ task });
				// Completed tasks are pruned on every registration so the list does not grow
				// without bound.
				tmpList.AddRange(_runningTasks.Where(runningTask => !runningTask.IsCompleted));
				_runningTasks = tmpList;
			}
			return true;
		}

		public async Task RegisterAndStart(IManagedTask managedTask, bool runOnUiThread = true)
		{
			if (runOnUiThread)
			{
				// Indicator task must be awaited
				if (await Register(managedTask.Start())) _managedTasks.Add(managedTask);
			}
			else
			{
				// We have to use Task.Run here, otherwise debugging an executable from the task manager 
				// would get stuck if a task was started with .Wait()).
				if (await Register(Task.Run(() => managedTask.Start()))) _managedTasks.Add(managedTask);
			}
		}
	}
}
