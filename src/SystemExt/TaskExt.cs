using System;
using System.Threading.Tasks;

namespace DotNet.Utils.SystemExt
	{
	public static class TaskExt
		{
		/// <summary>
		/// Tasks the result null.
		/// </summary>
		/// <returns>Task.</returns>
		public static Task TaskResultNull()
			{
			// Returns a task that is already complete, so callers can return it without starting
			// any work.
			return Task.FromResult<object>(null);
			}

		/// <summary>
		/// Use this explicitly if an async method is called from a sync method and
		/// forgetting the async Task result is intentional to prevent compiler warnings.
		/// </summary>
		public static void Forget(this Task task)
			{
			}

		public static void RunAsync(this Task task)
			{
			if (task == null)
				throw new ArgumentNullException(nameof(task), "task is null.");
			// Only a task in the Created state can be started; a task that is already running or
			// finished is left alone.
			if (task.Status == TaskStatus.Created)
				task.Start();
			}

		/// <summary>
		///     Run a System.Action on the UI thread in a fire-and-forget manner, continuing
		///     on the current thread.
		/// </summary>
		public static Task RunOnUiThread(this Action method)
			{
			var cancellationToken = new System.Threading.CancellationToken();
			TaskCreationOptions options = TaskCreationOptions.None;
			// This must be called on the UI thread, because the scheduler captures the current
			// synchronization context, and that context must not be null.
			var scheduler = TaskScheduler.FromCurrentSynchronizationContext(); //Use UI thread

			return Task.Factory.StartNew(method, cancellationToken, options, scheduler);
			}

		/// <summary>
		/// Tasks the extension.
		/// </summary>
		/// <typeparam name="T">The type of the t.</typeparam>
		/// <param name="task">The task.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>Task&lt;T&gt;.</returns>
		/// <exception cref="System.Threading.Tasks.TaskCanceledException"></exception>
		/// <example>await dbTask.WithWaitCancellation(token);</example>
		static public async Task<T> WithWaitCancellation<T>(this Task<T> task, System.Threading.CancellationToken cancellationToken)
			{
			// The task completion source.
			var tcs = new TaskCompletionSource<bool>();

			// Register with the cancellation token.
			using (cancellationToken.Register(CompleteSignal, tcs))

				// If the task waited on is the cancellation token...
				if (task != await Task.WhenAny(task, tcs.Task))
					throw new TaskCanceledException(task);

			// If this is reached, the awaited task finished first; awaiting it again passes on its
			// result or its exception.
			return await task;
			}

		/// <summary>
		/// Completes the signal task when the token is cancelled; TrySetResult ignores a second
		/// call.
		/// </summary>
		private static void CompleteSignal(object s)
			{
			((TaskCompletionSource<bool>)s).TrySetResult(true);
			}


		/// <summary>
		/// Waits for the given time; a cancellation ends the wait without an exception.
		/// </summary>
		/// <param name="delayMs">The delay ms.</param>
		/// <param name="token">The token.</param>
		/// <returns>Task.</returns>
		public static async Task Delay(int delayMs, System.Threading.CancellationToken token)
			{
			// Only TaskCanceledException is caught; a negative delay other than -1 still throws.
			try
				{
				// A delay of zero skips Task.Delay entirely, so a token that is already cancelled
				// does not end the wait early.
				if (delayMs != 0)
					await Task.Delay(delayMs, token);
				}
			catch (TaskCanceledException)
				{
				//Swallow since it is expected.
				// ignored
				}
			}
		}
	}
