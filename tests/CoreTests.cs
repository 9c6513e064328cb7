using System;
using System.Threading;
using System.Threading.Tasks;
using DotNet.Utils.FormsExt;
using DotNet.Utils.QuantumFramework;
using DotNet.Utils.SystemExt;
using qf4net;
using Xunit;

namespace DotNet.Utils.Tests
{
	public class CoreTests
	{
		[Fact]
		public void SoftClockRunsOnFromTheTimeSet()
		{
			Assert.Same(SoftClock.Instance, SoftClock.Instance);
			var start = new DateTime(2020, 1, 2, 10, 0, 0);
			SoftClock.Instance.Set(start);
			var first = SoftClock.Instance.Value;
			Thread.Sleep(50);
			var later = SoftClock.Instance.Value;
			Assert.InRange(first, start, start.AddSeconds(1));
			// 40 ms rather than 50 leaves room for sleep and timer resolution.
			Assert.True(later - first >= TimeSpan.FromMilliseconds(40));
		}

		private class StoppableTask : IManagedTask
		{
			private readonly TaskCompletionSource<bool> _running = new TaskCompletionSource<bool>();
			public bool Stopped;
			public TaskStatus Status { get; set; }
			/// <summary>
			/// The task completes only in Stop, like work that runs until told to stop.
			/// </summary>
			public Task Start() => _running.Task;
			public Task Stop()
			{
				Stopped = true;
				_running.TrySetResult(true);
				return Task.CompletedTask;
			}
		}

		[Fact]
		public async Task ShutdownStopsRegisteredTasksAndRefusesLateOnes()
		{
			var helper = ShutdownHelper.Instance;
			var task = new StoppableTask();
			var completed = 0;
			helper.ShutdownCompleted += (s, e) => completed++;
			await helper.RegisterAndStart(task);

			// The helper is a shared instance and stays shutting down, so the late task is never
			// stopped by the second shutdown.
			var shutdown = helper.ExecuteShutdown();
			// The 5-second bound makes a hanging shutdown fail the test instead of blocking the
			// run.
			Assert.Same(shutdown, await Task.WhenAny(shutdown, Task.Delay(5000)));

			Assert.True(task.Stopped);
			Assert.Equal(1, completed);
			Assert.True(helper.IsShuttingDown);
			var late = new StoppableTask();
			await helper.RegisterAndStart(late);
			await helper.ExecuteShutdown();
			Assert.False(late.Stopped);
		}

		private class Proxy : EventProxyBase
		{
			public readonly ManualResetEventSlim Subscribed = new ManualResetEventSlim();
			public override void InitializeSubscriptions()
			{
				// Only 100 and 101; the 102 published below must not arrive.
				SubscribeToEvents(new[] { 100, 101 });
				Subscribed.Set();
			}
		}

		[Fact]
		public async Task EventProxyPassesOnSubscribedEventsInOrder()
		{
			var proxy = new Proxy();
			proxy.Start();
			// Subscriptions may be set up after Start returns, so publish only once they are in
			// place.
			Assert.True(proxy.Subscribed.Wait(5000));

			QF.Instance.Publish(new UiEvent<string>(101, "a"));
			QF.Instance.Publish(new UiEvent<int>(102, 7));
			QF.Instance.Publish(new UiEvent<int>(100, 42));

			var first = (UiEvent<string>)await proxy.GetEvent();
			var second = (UiEvent<int>)await proxy.GetEvent();
			Assert.Equal(new object[] { 101, "a", 100, 42 }, new object[] { first.QSignal, first.Value, second.QSignal, second.Value });
			var none = proxy.GetEvent();
			// GetEvent still pending after 200 ms shows that 102 was filtered out.
			Assert.NotSame(none, await Task.WhenAny(none, Task.Delay(200)));
		}
	}
}
