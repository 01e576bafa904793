/*
 * Runs a callback on the Xamarin.Forms device timer, once or repeatedly, always on the main
 * thread, and can stop every timer started so far. Each Start captures the current
 * CancellationTokenSource. Stop swaps in a fresh one and cancels the old, so earlier timers end at
 * their next tick without calling back, while later Starts run normally.
 */
using System;
using System.Threading;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Helpers
{
    public class StoppableTimer
    {
        private CancellationTokenSource cancellation;

        public bool IsRunning { get; private set; } = false;

        public TimeSpan Timespan { get; }

        public Action Callback { get; }

        public StoppableTimer(TimeSpan timespan, Action callback)
        {
            Timespan = timespan;
            Callback = callback;
            cancellation = new CancellationTokenSource();
        }

        public void Start(bool continuous = true)
        {
            var cts = cancellation;
            Device.StartTimer(Timespan, () =>
            {
                if (cts.IsCancellationRequested)
                {
                    IsRunning = false;
                    return false;
                }
                Device.BeginInvokeOnMainThread(Callback);
                // Returning false ends the device timer after this tick, which FireOnce relies on
                // for a single run.
                return continuous;
            });
        }

        public void FireOnce()
        {
            IsRunning = true;
            // Start returns at once; the callback itself runs after Timespan.
            Start(false);
            IsRunning = false;
        }

        public void Stop() => Interlocked.Exchange(ref cancellation, new CancellationTokenSource()).Cancel();
    }
}
