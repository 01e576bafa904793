// Stand-in for App Center: nothing leaves the device; analytics events, tracked errors and crash
// reports are appended to files in the data folder's "appcenter" folder. A crash (an unhandled
// exception) is written to last-crash.txt; the next start picks it up as the last session's crash.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        internal static bool Started { get; private set; }

        /// <summary>
        /// The app secret is never read, so any value, even null or empty, starts this stub, unlike
        /// App Center, which logs an error and does not start without a secret.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Started = true;
            Log.Write("appcenter.log", $"started with {string.Join(", ", services.Select(s => s.Name))}");
            if (services.Contains(typeof(Crashes.Crashes)))
            {
                Crashes.Crashes.Start();
            }
        }
    }

    internal static class Log
    {
        internal static string Folder => DataFolder.Get("appcenter");

        internal static void Write(string fileName, string text)
        {
            lock (typeof(Log))
            {
                File.AppendAllText(Path.Combine(Folder, fileName), $"{DateTime.Now:O} {text}{Environment.NewLine}");
            }
        }

        internal static string Properties(IDictionary<string, string> properties)
        {
            return properties == null ? string.Empty : string.Join("; ", properties.Select(p => $"{p.Key}={p.Value}"));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static bool _enabled = true;

        public static Task<bool> IsEnabledAsync() => Task.FromResult(_enabled && AppCenter.Started);

        public static Task SetEnabledAsync(bool enabled)
        {
            _enabled = enabled;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Unlike App Center, which keeps at most 20 properties per event and truncates long event
        /// names, keys and values, this stub writes the name and every property exactly as given.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (_enabled && AppCenter.Started)
            {
                Log.Write("analytics.log", $"{name} {Log.Properties(properties)}");
            }
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public enum UserConfirmation
    {
        DontSend,
        Send,
        AlwaysSend
    }

    public class ErrorReport
    {
        internal ErrorReport(string stackTrace)
        {
            StackTrace = stackTrace;
        }

        public string StackTrace { get; }
    }

    public class SendingErrorReportEventArgs : EventArgs
    {
        public ErrorReport Report { get; internal set; }
    }

    public class FailedToSendErrorReportEventArgs : EventArgs
    {
        public ErrorReport Report { get; internal set; }
    }

    public static class Crashes
    {
        private const string LastCrashFile = "last-crash.txt";
        private static bool _enabled = true;
        private static ErrorReport _lastSessionCrash;

        public static event EventHandler<SendingErrorReportEventArgs> SendingErrorReport;

        public static event EventHandler<FailedToSendErrorReportEventArgs> FailedToSendErrorReport;

        public static Task SetEnabledAsync(bool enabled)
        {
            _enabled = enabled;
            return Task.CompletedTask;
        }

        public static Task<bool> HasCrashedInLastSessionAsync() => Task.FromResult(_lastSessionCrash != null);

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (_enabled && AppCenter.Started)
            {
                Log.Write("errors.log", $"{exception} {Log.Properties(properties)}");
            }
        }

        /// <summary>
        /// Nothing here waits for the user's confirmation (no ShouldAwaitUserConfirmation), so the
        /// answer is only logged.
        /// </summary>
        public static void NotifyUserConfirmation(UserConfirmation userConfirmation)
        {
            Log.Write("appcenter.log", $"user confirmation: {userConfirmation}");
        }

        /// <summary>
        /// Picks up the crash the last run left and sends it shortly after the start, as the SDK
        /// does in the background; from now on an unhandled exception is left for the next run.
        /// </summary>
        internal static void Start()
        {
            var lastCrash = Path.Combine(Log.Folder, LastCrashFile);
            if (File.Exists(lastCrash))
            {
                var report = _lastSessionCrash = new ErrorReport(File.ReadAllText(lastCrash));
                File.Delete(lastCrash);
                Task.Delay(1000).ContinueWith(_ => Send(report));
            }

            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                if (_enabled)
                {
                    File.WriteAllText(Path.Combine(Log.Folder, LastCrashFile), e.ExceptionObject.ToString());
                }
            };
        }

        private static void Send(ErrorReport report)
        {
            SendingErrorReport?.Invoke(null, new SendingErrorReportEventArgs { Report = report });
            try
            {
                Log.Write("crashes.log", report.StackTrace);
            }
            catch (IOException)
            {
                FailedToSendErrorReport?.Invoke(null, new FailedToSendErrorReportEventArgs { Report = report });
            }
        }
    }
}
