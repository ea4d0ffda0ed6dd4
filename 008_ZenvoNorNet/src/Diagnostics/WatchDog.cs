using System;
using System.Timers;

namespace ZenvoNor.Net.Diagnostics
{
    #region TWatchDog

    /// <summary>
    /// Provide timeout monitoring class.
    /// </summary>
    public class WatchDog : WatchDogBase
    {

        #region TUtilityWatchDog members

        /// <summary>Stop monitoring once task timeout has been detected.</summary>
        private bool oneShot;

        private Timer timer;

        #endregion

        #region TUtilityWatchDog.CreateInstance

        /// <summary>
        /// Generate instance. 
        /// </summary>
        /// <param name="millisecondsTimeout">Time to monitor, in milliseconds.</param>
        public WatchDog(int millisecondsTimeout) : this(millisecondsTimeout, false) {}

        /// <summary>
        /// Generate instance. 
        /// </summary>
        /// <param name="millisecondsTimeout">Time to monitor, in milliseconds.</param>
        /// <param name="oneShot">Set True, to stop monitoring once a tasktimeout has been detected.</param>
        public WatchDog(int millisecondsTimeout, bool oneShot) : this(TimeSpan.FromMilliseconds(millisecondsTimeout), oneShot) { }

        /// <summary>
        /// Generate instance. 
        /// </summary>
        /// <param name="timeout">Time to monitor, specified by <see cref="TimeSpan"/>.</param>
        public WatchDog(TimeSpan timeout) : this(timeout, false) {}

        /// <summary>
        /// Generate instance. 
        /// </summary>
        /// <param name="timeout">Time to monitor, specified by <see cref="TimeSpan"/>.</param>
        /// <param name="oneShot">Set True, to stop monitoring once a tasktimeout has been detected.</param>
        public WatchDog(TimeSpan timeout, bool oneShot) 
        {
            this.Timeout = timeout;
            this.oneShot = oneShot;
            // AutoReset keeps its default of true, so without oneShot the notice repeats every
            // Timeout until Stop.
            this.timer = new Timer();
            this.timer.Elapsed += new ElapsedEventHandler(this.OnElapsedHandler);
        }
        #endregion

        #region TUtilityWatchDog.Start, Stop and Reset

        /// <summary>
        /// Start monitoring.
        /// </summary>
        public override void Start()
        {
            // Setting Interval on an enabled timer restarts its countdown, which is what lets Stay
            // reset the elapsed time. A zero, negative or oversized Timeout throws here, not in
            // the constructor.
            this.timer.Interval = Timeout.TotalMilliseconds;
            this.timer.Enabled = true;
        }

        /// <summary>
        /// Stop monitoring.
        /// </summary>
        public override void Stop()
        {
            this.timer.Enabled = false;
        }

        /// <summary>
        /// Reset elapsed time, and restart monitoring with same interval.
        /// </summary>
        public override void Stay()
        {
            // If invoked on stopped monitoring, it does nothing.

            if (!this.timer.Enabled)
            { return; }

            // Restarting takes up any change to Timeout.
            this.Start();
        }

        #endregion

        #region WatchDog.OnElapsedHandler

        /// <summary>
        /// Called on elapsed timer event.
        /// </summary>
        private void OnElapsedHandler(object sender, ElapsedEventArgs e)
        {
            if (this.oneShot) 
            {
                // Stopping before OnBalked means a Stay called from the notice does nothing,
                // because the timer is already disabled.
                this.Stop();
            }
            // No SynchronizingObject is set, so this runs on a thread-pool thread and can overlap
            // other calls.
            this.OnBalked(e.SignalTime);
        }
        #endregion

    }
    #endregion
}
