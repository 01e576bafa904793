// Stands in for the platform's entry point (MainActivity / AppDelegate): sets up the headless Xamarin.Forms platform,
// loads the app with the platform's initializer, starts it and runs the text screen on the UI thread.
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client;

namespace CALLAREL.Host
{
    public static class Program
    {
        public static void Main()
        {
            var loop = new MainLoop();
            HeadlessForms.Init(loop);
            Trace.Listeners.Add(new ConsoleTraceListener(true));
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => Console.Error.WriteLine($"[Unhandled] {e.ExceptionObject}");
            TaskScheduler.UnobservedTaskException += (sender, e) => Console.Error.WriteLine($"[Unobserved] {e.Exception}");
            var screen = new TextScreen(loop);
            loop.Post(() =>
            {
                var app = new App(new PlatformInitializer());
                app.SendStart();
                new Thread(screen.ReadInput) { IsBackground = true }.Start();
            });
            loop.Run(screen.Refresh);
        }
    }
}
