using System;
using MicroLibrary;
using NLog;

namespace DotNet.Utils.SystemExt
    {
    
    /// <summary>
    /// For and use cases such as testing where time needs to be artificially controlled and annotated utilizing methods which expect DateTimes.
    /// </summary>
    public class SoftClock : SingletonBase<SoftClock>
        {

        /// <summary>
        /// The reported time is the base value plus the stopwatch's elapsed time, so the clock
        /// keeps running after Set.
        /// </summary>
        private MicroStopwatch _stopwatch = new MicroStopwatch();
        private DateTime _baseDateTime = DateTime.Now;
        private readonly object _lock = new object();
        
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        private SoftClock()
            {
            Set(DateTime.Now);
            }

        public void Set(DateTime dateTime)
            {
            // Base value and stopwatch restart change together under the lock so Value never pairs
            // a new base with an old elapsed time.
            lock (_lock)
                {
                _baseDateTime = dateTime;
                _stopwatch.Restart();
                }
            Log.Info("Setting SoftClock: {0}", dateTime);
            }
        public DateTime Value
            {
            get
                {
                lock (_lock)
                    {
                    // Example: Set(10:00:00) and 90 seconds later this returns 10:01:30.
                    return _baseDateTime.Add(_stopwatch.Elapsed);
                    }
                }
            }

        }
    }
