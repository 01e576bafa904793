/*
 * Runs app self-tests and handles their text reports through the event aggregator. The constructor
 * subscribes to save, open and send test-log events. Each handler turns any exception into a
 * warning dialog published as a DisplayDialogEvent. Saving writes a timestamped file into a
 * TestResults folder under the current environment's local storage root: the system report, a
 * blank line, then the log lines. Opening and emailing both pick the file for a test id with the
 * newest last-write time.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Services.TestDefinitions;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using PCLExt.FileStorage;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class TestService : ITestService
    {
        /// <summary>
        /// Dependencies are wrapped in Lazy, so each one is resolved only on its first Value
        /// access, not when the service is built.
        /// </summary>
        private readonly Lazy<IAppDataContext> _dataContext;
        private readonly Lazy<ILocalEnvironmentService> _scopeService;
        private readonly Lazy<IInfoService> _infoService;
        private readonly IEventAggregator _eventAggregator;
        private readonly Lazy<ILocalizer> _localizer;
        private readonly Lazy<IMediaTools> _mediaTools;
        private readonly Lazy<IEmail> _emailService;
        /// <summary>
        /// Saving and both lookups build names from these two values, so the saved name format and
        /// the search mask must stay in step.
        /// </summary>
        readonly string _testResultsFolderName = "TestResults";
        readonly string _testResultsFileNamePrefix = "TestResult";

        public TestService(
            Lazy<IAppDataContext> dataContext, 
            IEventAggregator eventAggregator,
            Lazy<ILocalEnvironmentService> scopeService, 
            Lazy<IInfoService> infoService,
            Lazy<IEmail> emailService,
            Lazy<ILocalizer> localizer,
            Lazy<IMediaTools> mediaTools)
        {
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            _scopeService = scopeService ?? throw new ArgumentNullException(nameof(scopeService));
            _infoService = infoService ?? throw new ArgumentNullException(nameof(infoService));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            _mediaTools = mediaTools ?? throw new ArgumentNullException(nameof(mediaTools));
            _emailService = emailService ?? throw new ArgumentNullException(nameof(emailService));

            // The async lambdas run as async void, so the publisher does not await them and could
            // not catch their errors; each one catches its own exception and reports it as a
            // warning dialog.
            _eventAggregator.GetEvent<SaveTestLogEvent>().Subscribe(async x => { try { await _SaveLog(x); } catch (Exception) { _DisplayDialog(_localizer.Value.GetText("Dlg_Warning"), "Error during saving the report file."); } });
            _eventAggregator.GetEvent<OpenTestLogEvent>().Subscribe(async x => { try { await _OpenTestResult(x); } catch (Exception) { _DisplayDialog(_localizer.Value.GetText("Dlg_Warning"), "Error during opening the report file."); } });
            _eventAggregator.GetEvent<SendTestLogEvent>().Subscribe(async x => { try { await _EmailTestResult(x); } catch (Exception) { _DisplayDialog(_localizer.Value.GetText("Dlg_Warning"), "Error during sending the report file."); } });
        }

        /// <summary>
        /// Each call builds new instances, so callers do not share test objects between calls.
        /// </summary>
        public List<TestDefinitionBase> GetTestList()
        {
            return new List<TestDefinitionBase>()
            {
                new WorkingTimeIntegrationTest()
            };
        }

        public async Task<List<IndmConfirmationObject>> GetAllWorkingTimes()
        {
            // Sync is awaited before reading; if it throws, no read happens.
            await _dataContext.Value.IndmConfirmationObject.SyncAsync();
            return (await _dataContext.Value.IndmConfirmationObject.GetAllAsync()).ToList();
        }

        private async Task _SaveLog(TestLog testLog)
        {
            // OpenIfExists creates the folder on first use and reuses it afterwards.
            var root = await (await _scopeService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync()).CreateFolderAsync(_testResultsFolderName, CreationCollisionOption.OpenIfExists);

            var now = DateTime.Now;
            // The stamp is local time in yyyyMMdd_HHmmss form, zero-padded, e.g. 9:05:07 becomes
            // 090507; saves within one second share a name, hence GenerateUniqueName below.
            string filename = $"{_testResultsFileNamePrefix}_{testLog.TestId}_{now.Year:0000}{now.Month:00}{now.Day:00}_{now.Hour:00}{now.Minute:00}{now.Second:00}.txt";
            using (var stream = await (await root.CreateFileAsync(filename, CreationCollisionOption.GenerateUniqueName)).OpenAsync(PCLExt.FileStorage.FileAccess.ReadAndWrite).ConfigureAwait(false))
            {
                // Truncating makes the writer start on an empty stream.
                stream.SetLength(0);
                // Disposing the writer flushes buffered lines before the stream is closed.
                using (var sw = new StreamWriter(stream))
                {
                    // The file already exists at this point, so if the report call throws, an
                    // empty file is left and becomes the newest match for its test id.
                    string systemInfo = await _infoService.Value.GetReportAsync();
                    await sw.WriteLineAsync(systemInfo).ConfigureAwait(false);
                    await sw.WriteLineAsync().ConfigureAwait(false);
                    foreach (var logLine in testLog.Log)
                    {
                        await sw.WriteLineAsync(logLine).ConfigureAwait(false);
                    }
                }
            }
        }

        private async Task _OpenTestResult(string testId)
        {
            var root = await (await _scopeService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync()).CreateFolderAsync(_testResultsFolderName, CreationCollisionOption.OpenIfExists);
            // The wildcard sits right after the id, so a mask for id 1 also matches files saved
            // for id 12.
            string nameMask = _testResultsFileNamePrefix + "_" + testId + "*.txt";
            // Newest write time wins; FirstOrDefault yields null when no file matches.
            var f = (await root.GetFilesAsync(nameMask)).OrderByDescending(x => x.LastWriteTime).FirstOrDefault();
            
            if (f == null)
            {
                _DisplayDialog(_localizer.Value.GetText("Dlg_Warning"), "No test result found.");
            }
            else
            {
                // Viewer failures are reported here, before the subscriber's own catch is reached.
                try
                {
                    await _mediaTools.Value.OpenFile(f.Path);
                }
                catch (Exception)
                {
                    _DisplayDialog(_localizer.Value.GetText("Dlg_Warning"), "Error during opening the report file.");
                }
            }
        }

        private async Task _EmailTestResult(string testId)
        {
            var root = await (await _scopeService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync()).CreateFolderAsync(_testResultsFolderName, CreationCollisionOption.OpenIfExists);
            string nameMask = _testResultsFileNamePrefix + "_" + testId + "*.txt";
            var f = (await root.GetFilesAsync(nameMask)).OrderByDescending(x => x.LastWriteTime).FirstOrDefault();
            
            // Without a file no composer is opened.
            if (f == null)
            {
                _DisplayDialog(_localizer.Value.GetText("Dlg_Warning"), "No test result found.");
                return;
            }

            // The attachment points at the stored file by path, with a plain-text MIME type.
            var message = new EmailMessage
            {
                Subject = "Test results",
                Body = "Attached you can find test result file.",
                Attachments = new List<EmailAttachment>()
                {
                    new EmailAttachment(f.Path, "text/plain")
                }
            };

            // This opens the platform mail composer for the user to send; its exceptions reach the
            // subscriber's catch.
            await _emailService.Value.ComposeAsync(message);
        }

        /// <summary>
        /// Only publishes the message; whatever subscribes to DisplayDialogEvent does the actual
        /// display.
        /// </summary>
        private void _DisplayDialog(string title, string message)
        {
            _eventAggregator.GetEvent<DisplayDialogEvent>().Publish(new DialogMessage() { Title = title, Message = message });
        }
    }
}
