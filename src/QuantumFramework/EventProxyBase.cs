/*
 * Passes a qf4net active object's events to async consumers: each event that reaches its one
 * state, except signals 2 and 3, is put on a queue that GetEvent awaits. At startup it names the
 * thread and calls the subclass's InitializeSubscriptions, which is expected to call
 * SubscribeToEvents. It then enters that queuing state.
 */
using Nito.AsyncEx;
using qf4net;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DotNet.Utils.QuantumFramework
{
    public class EventProxyBase : QActive
    {
        private QState _uiChanged;
        private AsyncProducerConsumerQueue<IQEvent> _eventQueue = new AsyncProducerConsumerQueue<IQEvent>();

        public EventProxyBase() : base()
        {
            _uiChanged = new QState(UiChanged);
        }

        protected override void InitializeStateMachine()
        {
            Thread.CurrentThread.Name = this.ToString();
            InitializeSubscriptions();
            InitializeState(_uiChanged);
        }

        /// <summary>
        /// Must be overridden; the base throws, which stops state machine initialization.
        /// </summary>
        public virtual void InitializeSubscriptions()
        {
            throw new NotImplementedException("Please subscribe for events in EventProxy by implementing InitializeSubscriptions().");
        }

        private QState UiChanged(IQEvent qEvent)
        {
            switch (qEvent.QSignal)
            {
                case 2:
                case 3:
                    break;

                default:
                    _eventQueue.Enqueue(qEvent);
                    break;
            }

            return TopState;
        }

        /// <summary>
        /// Completes once an event is queued; events come out in arrival order.
        /// </summary>
        public async Task<IQEvent> GetEvent()
        {
            return await _eventQueue.DequeueAsync();
        }

        public void SubscribeToEvents(IEnumerable<int> signals)
        {
            foreach (int signal in signals)
            {
                QF.Instance.Subscribe(this, signal);
            }
        }
    }
}
