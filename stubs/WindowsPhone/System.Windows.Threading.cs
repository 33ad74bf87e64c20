// Stand-in for Silverlight's DispatcherTimer. There is no UI thread here: it ticks on a timer thread.
using System.Collections.Generic;
using System.Threading;

namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        /// <summary>
        /// A running timer stays referenced, as the phone's dispatcher keeps it.
        /// </summary>
        private static readonly HashSet<DispatcherTimer> Running = new HashSet<DispatcherTimer>();

        private Timer _timer;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            _timer = new Timer(state => Application.Run(() => Tick?.Invoke(this, EventArgs.Empty)), null, Interval, Interval);
            lock (Running)
                Running.Add(this);
        }

        public void Stop()
        {
            _timer?.Dispose();
            lock (Running)
                Running.Remove(this);
        }
    }
}
