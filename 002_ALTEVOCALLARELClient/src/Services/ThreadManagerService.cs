/*
 * Runs a batch of tasks with bounded parallelism and reports progress as they finish. WhenAll
 * wraps each task in a Polly bulkhead sized by processor count. After each task finishes it
 * publishes a ThreadManagerCounterChangedEvent carrying the completed count and the total, and it
 * logs failures before rethrowing. Run awaits tasks one by one on UWP and otherwise delegates to
 * WhenAll; the list overload invokes every factory first. Cancel signals the token source created
 * by the latest WhenAll call, and only the iOS path observes it.
 */
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using Polly;
using Polly.Bulkhead;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ALTEVO.CALLAREL.Client.Interfaces;


namespace ALTEVO.CALLAREL.Client.Services
{
    public class ThreadManagerService : IThreadManagerService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly Lazy<IAnalyticLogger> _logger;
        private readonly int _maxThreadCount;
        private readonly Lazy<IDeviceInfo> _deviceInfo;
        // cancellationToken
        private CancellationTokenSource _cancellationTokenSource;
        public ThreadManagerService(IEventAggregator eventAggregator, Lazy<IDeviceInfo> deviceInfo, Lazy<IAnalyticLogger> logger)
        {
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _deviceInfo = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));
            var coreCount = Environment.ProcessorCount;
            // Worked numbers: 8 cores give 6 slots, 4 cores give 3, and 2 cores give 1.
            if (coreCount > 4)
            {
                // Whe have more than 4 cores or processors available. So we can use 1 thread for the RunAll and 2 for the other tasks.
                _maxThreadCount = coreCount - 2;
            }
            else if (coreCount > 2)
            {
                // It is like 3 or 4 cores. We reserve one for RunAll and the remaining for other tasks.
                _maxThreadCount = coreCount - 1;
            }
            else
            {
                // We only have 1 or 2 cores. So we can only work sequentially
                _maxThreadCount = 1;
            }
            _logger.Value.Log(AnalyticsName.Thread, $"ThreadManagerService initialized with MaxThreadCount={_maxThreadCount}");
        }

        public async Task WhenAll(params Task[] tasks)
        {
            int counter = 0;
            int total = tasks?.Length ?? 0;
            if (total == 0)
            {
                return;
            }

            // The queue length of int.MaxValue lets every task wait for a slot instead of being
            // rejected; with a parallelism of 3 and ten tasks, at most three delegates await at
            // once and seven wait in the queue.
            AsyncBulkheadPolicy bulkhead = Policy.BulkheadAsync(_maxThreadCount, int.MaxValue);
            var pollyTasks = new List<Task>();

            // Create a new cancellation Token Source.
            _cancellationTokenSource?.Dispose();
            // Each call disposes and replaces the previous source, so Cancel only reaches the most
            // recent batch.
            _cancellationTokenSource = new CancellationTokenSource();
            CancellationToken token = _cancellationTokenSource.Token;
            token.ThrowIfCancellationRequested();
            foreach (Task task in tasks)
            {
                Task t = bulkhead.ExecuteAsync(async () =>
                 {
                     await task;
                     Interlocked.Increment(ref counter);
                     // The payload is {completed, total}, for example {3, 5} after the third of
                     // five tasks finishes.
                     _eventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new[] { counter, total });
                 });
                pollyTasks.Add(t);
            }

            Task whenAllTasks = Task.WhenAll(pollyTasks);

            try
            {
                // On iOS a cancellable delay stands in for the cancel signal
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // WhenAny returns when the delay is cancelled or every task has finished,
                    // without throwing in either case; after Cancel the method returns while
                    // queued and running work carries on.
                    await Task.WhenAny(Task.Delay(Timeout.Infinite, token), whenAllTasks);
                }
                    else
                {
                    await whenAllTasks;
                }
            }
            catch (Exception ex)
            {
                whenAllTasks.Exception?.Handle(inner => inner is BulkheadRejectedException);
                // Logged at high priority, then rethrown with its original stack so the caller
                // still sees the failure.
                _logger.Value.Log(AnalyticsName.Thread, @"ThreadManagerService - Exception thrown during parallel execution.", ex, LogPriority.High);
                throw;
            }
            finally
            {
                pollyTasks.Clear();
            }
        }
         public async Task Run(List<Func<Task>> tasksReferences)
        {
            List<Task> tasks = new List<Task>();
            foreach (Func<Task> task in tasksReferences)
            {
                // Invoking each factory here starts all the tasks before WhenAll sees them, so the
                // bulkhead bounds the awaiting delegates, not when the work begins.
                tasks.Add(task.Invoke());
            }

            await WhenAll(tasks.ToArray());
        }

        public Task Cancel()
        {
            _cancellationTokenSource.Cancel(true);
            return Task.CompletedTask;
        }
         public async Task Run(params Task[] tasks)
        {
            if (_deviceInfo.Value.Platform == Xamarin.Essentials.DevicePlatform.UWP)
            {
                int counter = 0;
                int total = tasks?.Length ?? 0;
                if (total == 0)
                {
                    return;
                }

                foreach (var task in tasks)
                {
                    // Tasks are awaited in array order, so progress events arrive in that order;
                    // the first failing task ends the loop and its exception propagates.
                    await task;
                    Interlocked.Increment(ref counter);
                    _eventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new[] { counter, total });
                }
            }
            else
            {
                await WhenAll(tasks);
            }
        }
    }
}
