/*
 * Runs a repeating integration test against the task, working time and attachment services. Each
 * cycle fetches tasks in Created or Started status and finds resource allocations that have no
 * recorded working time. For each one it saves a one-hour working time, attaches a PNG written
 * from an embedded resource, syncs the attachment and deletes the local copy. Cycles repeat until
 * the cycle limit is reached or a user stops the test, with an optional pause between them that a
 * stop cuts short. Progress goes to Output and to the base class log, which is published when the
 * loop ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models;

using WELDAVIK.DataModel.Enums.Confirmation;

using Prism.Ioc;

using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Services.TestDefinitions
{
    internal class WorkingTimeIntegrationTest : TestDefinitionBase
    {
        private readonly IMyTaskService _myTaskService;
        private readonly ITestService _testService;
        private readonly IWorkingTimeService _workingTimeService;
        private readonly IAttachmentService _attachmentService;
        private readonly ILocalEnvironmentService _scopeService;
        private readonly IMediaService _mediaService;

        /// <summary>
        /// Minutes between cycles, or null for no pause.
        /// </summary>
        private double? _period;
        /// <summary>
        /// Cycle limit, or null to run until stopped.
        /// </summary>
        private int? _numberOfCycles;

        /// <summary>
        /// The first placeholder receives the cycle counter and the second the number of resource
        /// allocations processed so far.
        /// </summary>
        private readonly string _outputString = "Backend requests: {0}\r\nProcessed resource allocations {1}";

        public WorkingTimeIntegrationTest ()
        {
            this._myTaskService = App.Current.Container.Resolve<IMyTaskService> ();
            this._testService = App.Current.Container.Resolve<ITestService> ();
            this._workingTimeService = App.Current.Container.Resolve<IWorkingTimeService> ();
            this._attachmentService = App.Current.Container.Resolve<IAttachmentService> ();
            this._scopeService = App.Current.Container.Resolve<ILocalEnvironmentService> ();
            this._mediaService = App.Current.Container.Resolve<IMediaService> ();

            this.Id = "Test1";
            this.Name = this._localizer.GetText ("Lbl_Test1Name");

            this.Output = string.Format (_outputString, 0, 0);

            // Order matters: Execute reads the period from the first entry and the cycle count
            // from the second, by index.
            this.Parameters = new List<TestParameter>
            {
                new TestParameter { Name = this._localizer.GetText ("Lbl_Test1ParameterPeriod"), Keyboard = Keyboard.Numeric, Value = null },
                new TestParameter { Name = this._localizer.GetText ("Lbl_Test1ParameterNumberOfCycles"), Keyboard = Keyboard.Numeric, Value = null },
            };
        }

        protected override async Task Execute ()
        {
            int cycleCounter = 1;
            int raCounter = 0;

            this.Output = string.Format (_outputString, cycleCounter, raCounter);

            // Empty or unparsable values become null, meaning no pause or no limit. Parsing uses
            // the current culture, so the decimal separator follows it.
            this._period = double.TryParse (this.Parameters.ToArray () [0].Value, out double period) ? period : null;
            this._numberOfCycles = int.TryParse (this.Parameters.ToArray () [1].Value, out int numberOfCycles) ? numberOfCycles : null;

            this._InitLog ("Started test <" + this._localizer.GetText ("Lbl_Test1Name") + ">");

            // Loops while this test is still the running one; a stop from the finally block or
            // from the Stop command empties CurrentTestRun and ends the loop.
            do
            {
                try
                {
                    this._LogMessage ("Sync started");
                    var allResourceAllocations = await _myTaskService.GetTasksAsync (new List<IndmConfirmationStatus> { IndmConfirmationStatus.Created, IndmConfirmationStatus.Started });
                    this._LogMessage ("Sync ended");

                    // Collects the allocation ids that already have a working time. Entries with
                    // no start, no end and a positive volume do not count, and neither do entries
                    // without an allocation id.
                    var existedRA = (await _testService.GetAllWorkingTimes ())
                        .Where (x => !(!x.IndmStart.HasValue && !x.IndmEnd.HasValue && (x.IndmVolume ?? 0) > 0))
                        .Where (x => x.IndmActualResourceAllocationId != null)
                        .Select (x => x.IndmActualResourceAllocationId!)
                        .Distinct ()
                        .ToList ();

                    // Except also removes duplicate ids, so each allocation is processed at most
                    // once per cycle.
                    var newResourceAllocationIds = allResourceAllocations
                        .Select (x => x.Id)
                        .Except (existedRA)
                        .ToList ();

                    if (newResourceAllocationIds.Any ())
                    {
                        // One timestamp per cycle, truncated to whole seconds, feeds the note
                        // suffix, the file name and the working time span.
                        var now = DateTimeOffset.Now.Floor (DateTimeResolution.Second);
                        // Produces yyyyMMdd_HHmmss in local time.
                        string timestampSufix = $"{now.Year:0000}{now.Month:00}{now.Day:00}_{now.Hour:00}{now.Minute:00}{now.Second:00}";

                        this._LogMessage ($"Cycle Nr. {cycleCounter}, Found {newResourceAllocationIds.Count} new resource alocations");

                        int counter = 1;

                        foreach (string newResourceAllocationId in newResourceAllocationIds)
                        {
                            var myTask = allResourceAllocations.First (x => x.Id == newResourceAllocationId);
                            this._LogMessage ("Processing RA: Id=" + newResourceAllocationId + ", Name=" + myTask.Name);

                            // The "##" format adds no leading zero, so the first allocation gets a
                            // suffix ending "_1" and the twelfth one ending "_12".
                            string suffix = $"{timestampSufix}_{counter++:##}";
                            // Start is the cycle time floored to the minute and End the same time
                            // plus one hour, floored the same way, so each entry spans exactly one
                            // hour.
                            WorkingTime wt = new WorkingTime ()
                            {
                                ResourceAllocationId = newResourceAllocationId,
                                ObjectType = IndmConfirmationObjectType.Actual,
                                KindOfWork = IndmKindOfWork.Worktime,
                                Start = now.Floor (DateTimeResolution.Minute),
                                End = now.AddHours (1).Floor (DateTimeResolution.Minute),
                                Name = "Test working time",
                                Note = $"Test working time {suffix}"
                            };

                            await this._workingTimeService.SaveWorkingTimeAsync (wt);
                            this._LogMessage ("Saved RA: Id=" + newResourceAllocationId + ", Name=" + myTask.Name);

                            var filename = $"TEST_IMG_{suffix}.png";
                            var media = await this._CreateTestImage (filename);

                            var attachment = await this._attachmentService.CreateAttachmentAsync (myTask, media, IndmAttachmentType.Attachment);
                            // The status is set before InsertAttachmentAsync and
                            // SyncAttachmentAsync, so both calls receive the attachment already
                            // marked ToUpload.
                            attachment.CloudStatus = AttachmentCloudStatus.ToUpload;

                            await this._attachmentService.InsertAttachmentAsync (attachment);
                            await this._attachmentService.SyncAttachmentAsync (attachment);

                            this._LogMessage ("Added Attachment : IndmAttachmentId=" + attachment.IndmAttachmentId + ", UploadFilePath=" + attachment.UploadFilePath);

                            // The local image is deleted only after the sync call has completed.
                            await this._DeleteTestImage (media);

                            raCounter++;
                            this.Output = string.Format (_outputString, cycleCounter, raCounter);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure ends the current cycle's work, and the remaining new allocations
                    // wait for the next cycle. Only the innermost exception's message is logged.
                    var message = ex.GetBaseException ();
                    this._LogMessage ("Exception: " + message.Message);
                }
                finally
                {
                    // Runs after every cycle, whether it failed or not. The counter is incremented
                    // before the limit check, so a limit of 3 stops after the second cycle, and a
                    // limit of 2 or less stops after the first.
                    this.Output = string.Format (_outputString, ++cycleCounter, raCounter);

                    // Test finish by reaching the total number of test cycles
                    if (this._numberOfCycles.HasValue && cycleCounter >= this._numberOfCycles)
                    {
                        this._StopTest ();
                    }
                }

                // Test delay
                if (this._period.HasValue)
                {
                    // Minutes become milliseconds, and the wait runs in 500 ms slices so a stop is
                    // noticed within half a second. For example, 0.5 minutes gives 30000 ms and 60
                    // slices, while anything under 500 ms gives no wait.
                    int periodInMilliseconds = (int)((this._period) * (1000 * 60));
                    int tmp = periodInMilliseconds / 500;
                    for (int i = 0; i < tmp; i++)
                    {
                        await Task.Delay (500);

                        // Test stopped by a user
                        if (this.CurrentTestRun != this.Id)
                        {
                            // Leaves only the pause; the outer while condition then ends the test.
                            break;
                        }
                    }
                }
            } while (this.CurrentTestRun == this.Id);

            // Runs once the loop ends, by cycle limit or by user stop, appending the finish line
            // and publishing the log.
            this._FinishLog ();
        }

        /// <summary>
        /// Returns null when the embedded sample image is missing. Otherwise it copies the image
        /// from its start into a new file in the TestImages folder of the environment's local
        /// storage, reusing the folder if it exists. GenerateUniqueName picks another file name
        /// when the requested one is taken, and the returned media info carries the actual path
        /// together with the requested name.
        /// </summary>
        private async Task<IMediaInfo?> _CreateTestImage (string filename)
        {
            string resourceID = "ALTEVO.CALLAREL.Client.Resources.Img.Test.sample.png";
            var currentAssambly = typeof (App).GetTypeInfo ().Assembly;
            var imageStream = currentAssambly.GetManifestResourceStream (resourceID);

            if (imageStream == null)
            {
                return null;
            }

            var rootFolder = await this._scopeService.CurrentEnvironment.GetLocalStorageRootFolderAsync ();
            var uploadFolder = await rootFolder.CreateFolderAsync (this._testImagesFolderName, PCLExt.FileStorage.CreationCollisionOption.OpenIfExists);
            var file = await uploadFolder.CreateFileAsync (filename, PCLExt.FileStorage.CreationCollisionOption.GenerateUniqueName);

            using (var stream = await file.OpenAsync (PCLExt.FileStorage.FileAccess.ReadAndWrite))
            {
                imageStream.Seek (0, SeekOrigin.Begin);
                imageStream.CopyTo (stream);
            }

            return this._mediaService.GetMediaInfo (file.Path, filename);
        }

        /// <summary>
        /// Deletion errors are swallowed, so a leftover file does not interrupt the cycle or its
        /// log.
        /// </summary>
        private async Task _DeleteTestImage (IMediaInfo mediaInfo)
        {
            try
            {
                var file = new PCLExt.FileStorage.Files.FileFromPath (mediaInfo.AppStoragePath);

                if (file.Exists)
                {
                    await file.DeleteAsync ();
                }
            }
            catch (Exception)
            {
                // Igonore delete error
            }
        }
    }
}
