/*
 * Wraps Prism's callback-based IDialogService.ShowDialog in awaitable tasks. Each method creates a
 * TaskCompletionSource, completes it from the dialog's close callback, and faults it if ShowDialog
 * throws before the dialog opens. The task therefore stays pending until the dialog reports its
 * result. The overloads differ in how they treat a result carrying an Exception and in what the
 * task yields.
 */
using Prism.Services.Dialogs;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class DialogExtensions
    {
        public static Task<IDialogResult> DisplayDialogAsync(this IDialogService dialogService, string name)
        {
            TaskCompletionSource<IDialogResult> tcs = new TaskCompletionSource<IDialogResult>();
          
            try
            {
                // No Exception check here: a result carrying one still completes the task
                // successfully.
                dialogService.ShowDialog(name, result =>
                {
                    tcs.SetResult(result);
                });
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task;
        }

        public static Task<IDialogResult> DisplayDialogAsync(this IDialogService dialogService, string name, IDialogParameters parameters)
        {
            var tcs = new TaskCompletionSource<IDialogResult>();
            try
            {
                dialogService.ShowDialog(name, parameters, result =>
                {
                    if (result.Exception != null)
                    {
                        // Surfaces an error raised inside the dialog to the awaiting caller as a
                        // faulted task.
                        tcs.SetException(result.Exception);
                    }
                    else
                    {
                        tcs.SetResult(result);
                    }
                });
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task;
        }

        public static Task<T> DisplayDialogAsync<T>(this IDialogService dialogService, string name, IDialogParameters parameters)
        {
            var tcs = new TaskCompletionSource<T>();
            try
            {
                var viewParameters = Prism.Common.UriParsingHelper.GetSegmentParameters(name, parameters);
                dialogService.ShowDialog(name, parameters, result =>
                {
                    // The value is read under the lower-cased type name, so T = DateTime reads the
                    // key 'datetime'; the closing dialog must store it under that key.
                    if (result.Exception != null)
                        tcs.SetException(result.Exception);
                    else
                        tcs.SetResult(result.Parameters.GetValue<T>(typeof(T).Name.ToLowerInvariant()));
                });
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task;
        }
    }
}
