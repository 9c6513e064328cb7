// Stand-in for qf4net, an outside active-object framework that no registry serves: a small
// working framework with only the members that QuantumFramework/ calls. QF publishes an event to
// the active objects subscribed to its signal; each QActive dispatches the events posted to it,
// one at a time on its own thread, to its current state.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace qf4net
{
	public interface IQEvent
	{
		int QSignal { get; }
	}

	public class QEvent : IQEvent
	{
		public QEvent(int signal)
		{
			QSignal = signal;
		}

		public int QSignal { get; }
	}

	/// <summary>
	/// A state handles an event and returns null, or passes it up by returning its parent state.
	/// </summary>
	public delegate QState QState(IQEvent qEvent);

	public class QF
	{
		/// <summary>
		/// The framework's signal sent to a state on entry.
		/// </summary>
		internal const int EntrySignal = 2;

		private readonly List<KeyValuePair<int, QActive>> _subscriptions = new List<KeyValuePair<int, QActive>>();

		public static QF Instance { get; } = new QF();

		public void Subscribe(QActive qActive, int signal)
		{
			lock (_subscriptions)
			{
				_subscriptions.Add(new KeyValuePair<int, QActive>(signal, qActive));
			}
		}

		/// <summary>
		/// Hands the event to every subscriber of its signal.
		/// </summary>
		public void Publish(IQEvent qEvent)
		{
			QActive[] subscribers;
			lock (_subscriptions)
			{
				subscribers = _subscriptions.Where(s => s.Key == qEvent.QSignal).Select(s => s.Value).ToArray();
			}
			foreach (var subscriber in subscribers)
			{
				subscriber.Post(qEvent);
			}
		}
	}

	public abstract class QActive
	{
		private readonly BlockingCollection<IQEvent> _events = new BlockingCollection<IQEvent>();
		private QState _state;

		protected abstract void InitializeStateMachine();

		/// <summary>
		/// Makes the state the current one and sends it the entry signal.
		/// </summary>
		protected void InitializeState(QState state)
		{
			_state = state;
			Dispatch(new QEvent(QF.EntrySignal));
		}

		/// <summary>
		/// The outermost state: it takes every event passed up to it.
		/// </summary>
		protected QState TopState(IQEvent qEvent)
		{
			return null;
		}

		/// <summary>
		/// Initializes the state machine on a new thread of its own, which then dispatches the
		/// posted events.
		/// </summary>
		public void Start()
		{
			new Thread(Run) { IsBackground = true }.Start();
		}

		internal void Post(IQEvent qEvent)
		{
			_events.Add(qEvent);
		}

		private void Run()
		{
			InitializeStateMachine();
			foreach (var qEvent in _events.GetConsumingEnumerable())
			{
				Dispatch(qEvent);
			}
		}

		private void Dispatch(IQEvent qEvent)
		{
			for (var state = _state; state != null; state = state(qEvent))
			{
			}
		}
	}
}
