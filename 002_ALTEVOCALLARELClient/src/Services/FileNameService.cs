/*
 * Builds display file names for attachments from configurable format strings by replacing
 * angle-bracket placeholders. Each public overload takes the format for one entity kind, fills
 * entity-specific placeholders, then order-item data through SetOrderItemData where the entity has
 * an order item, then user and media-type data through SetGeneralData. When `<Counter>` remains,
 * it loads the entity's existing attachments and lets _CalculateCounter choose the first two-digit
 * number whose name is not already taken. With hasToReplaceCounter false the placeholder stays in
 * DisplayFileName and the number is kept in Counter, so CalculateCounter can later produce
 * successive names from one lookup.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class FileNameService : IFileNameService
    {
        private readonly Lazy<IMediaServiceSettings> _mediaServiceSettings;
        private readonly Lazy<IProtocolSettings> _protocolSettings;
        private readonly Lazy<IAttachmentService> _attachmentService;
        private readonly Lazy<IServiceRequestAttachmentService> _serviceRequestAttachmentService;
        private readonly Lazy<IActivityAttachmentService> _activityAttachmentService;
        private readonly Lazy<IEmployeeService> _employeeService;
        private readonly Lazy<ILocalizer> _localizer;

        public FileNameService(
            Lazy<ILocalizer> localizer,
            Lazy<IMediaServiceSettings> mediaServiceSettings,
            Lazy<IProtocolSettings> protocolSettings,
            Lazy<IAttachmentService> attachmentService,
            Lazy<IServiceRequestAttachmentService> serviceRequestAttachmentService,
            Lazy<IActivityAttachmentService> activityAttachmentService,
            Lazy<IEmployeeService> employeeService)
        {
            _mediaServiceSettings = Ensure.NotNull(mediaServiceSettings);
            _protocolSettings = Ensure.NotNull(protocolSettings);
            _attachmentService = Ensure.NotNull(attachmentService);
            _employeeService = Ensure.NotNull(employeeService);
            _localizer = Ensure.NotNull(localizer);
            _serviceRequestAttachmentService = Ensure.NotNull(serviceRequestAttachmentService);
            _activityAttachmentService = Ensure.NotNull(activityAttachmentService);
        }

        public async Task<MediaNameOptions> GetMediaNameOptionsFor(IMyTask myTask, MediaTypeEnum mediaType, bool hasToReplaceCounter = true)
        {
            // Only the task itself is checked; a null OrderItem is accepted and yields empty task
            // name and reference.
            Ensure.NotNull(myTask);

            MediaNameOptions result = new MediaNameOptions();
            string preset = _mediaServiceSettings.Value.TaskDocumentFileNameFormatString;
            preset = preset.Replace("<Entity>", _localizer.Value.GetText("Lbl_EntityMyTask"));
            preset = preset.Replace("<Name>", myTask.Name);
            IOrderItem orderItem = myTask.OrderItem;
            preset = SetOrderItemData(preset, orderItem);

            preset = await SetGeneralData(preset, mediaType);

            if (preset.Contains("<Counter>"))
            {
                IEnumerable<IAttachment> attachmentsAsync = await _attachmentService.Value.GetAttachmentsAsync(myTask, IndmAttachmentType.Attachment);

                IEnumerable<IBaseAttachment> list = attachmentsAsync.Select(x => x as IBaseAttachment).Where(x => x != null);
                // _CalculateCounter also writes a filled-in name into result.DisplayFileName, but
                // the assignment after this block overwrites it with the final preset.
                int counter = _CalculateCounter(list.ToList(), preset, result);
                result.Counter = counter;

                // Leaving `<Counter>` unreplaced lets a caller that adds several files at once
                // call CalculateCounter repeatedly, instead of recomputing from attachments that
                // are not yet saved.
                if (hasToReplaceCounter)
                {
                    preset = preset.Replace("<Counter>", counter.ToString("D2"));
                }
            }

            result.DisplayFileName = preset;

            return result;
        }

        /// <summary>
        /// Returns a copy whose name uses the current Counter, then increments Counter on the
        /// caller's input. Example: Counter 4 and name "Img_&lt;Counter&gt;" give a copy named
        /// "Img_04" and leave input.Counter at 5 for the next call. The copy is made through
        /// CopyPropertiesTo, so the returned options stay separate from the input's
        /// DisplayFileName.
        /// </summary>
        public MediaNameOptions CalculateCounter(ref MediaNameOptions input)
        {
            MediaNameOptions clone = new MediaNameOptions();
            input.CopyPropertiesTo(clone);

            clone.DisplayFileName = clone.DisplayFileName.Replace("<Counter>", clone.Counter.ToString("D2"));
            input.Counter++;

            return clone;
        }

        public async Task<MediaNameOptions> GetMediaNameOptionsFor(Expense expense, MediaTypeEnum mediaType, bool hasToReplaceCounter = true)
        {
            Ensure.NotNull(expense);

            MediaNameOptions result = new MediaNameOptions();
            string preset = _mediaServiceSettings.Value.ExpenseDocumentFileNameFormatString;
            preset = preset.Replace("<Entity>", _localizer.Value.GetText("Lbl_EntityExpense"));
            preset = preset.Replace("<Name>", expense.Name);

            IOrderItem orderItem = expense.OrderItem;
            preset = SetOrderItemData(preset, orderItem);

            preset = await SetGeneralData(preset, mediaType);

            // Calulate file counter.
            if (preset.Contains("<Counter>"))
            {
                IEnumerable<IAttachment> attachmentsAsync = await _attachmentService.Value.GetAttachmentsAsync(expense, IndmAttachmentType.Attachment);

                IEnumerable<IBaseAttachment> source = attachmentsAsync.Select(x => x as IBaseAttachment).Where(x => x != null);
                int counter = _CalculateCounter(source.ToList(), preset, result);
                result.Counter = counter;

                if (hasToReplaceCounter)
                {
                    preset = preset.Replace("<Counter>", counter.ToString("D2"));
                }
            }

            result.DisplayFileName = preset;

            return result;
        }

        public async Task<MediaNameOptions> GetMediaNameOptionsFor(CheckListItem checkListItem, MediaTypeEnum mediaType, bool hasToReplaceCounter = true)
        {
            Ensure.NotNull(checkListItem);

            MediaNameOptions result = new MediaNameOptions();
            string preset = _mediaServiceSettings.Value.CheckListItemDocumentFileNameFormatString;
            preset = preset.Replace("<Entity>", _localizer.Value.GetText("Lbl_EntityCheckList"));
            preset = preset.Replace("<Name>", checkListItem.HeaderLine);
            // D2 pads to at least two digits: 3 becomes "03", while 123 stays "123".
            preset = preset.Replace("<SortSequence>", checkListItem.SortSequence.ToString("D2"));

            // The group description falls back to the header line. The result is then cleaned for
            // use in a file name, and if cleaning leaves nothing, "CL" is used so the placeholder
            // never becomes empty.
            string groupDescription = checkListItem.GroupDescription.IsNullOrEmpty() ? checkListItem.HeaderLine : checkListItem.GroupDescription;

            groupDescription = groupDescription.ToCleanFileName();

            if(groupDescription.IsNullOrEmpty())
                groupDescription = "CL";

            preset = preset.Replace("<GroupDescription>", groupDescription);

            IOrderItem orderItem = checkListItem.OrderItem;
            preset = SetOrderItemData(preset, orderItem);

            preset = await SetGeneralData(preset, mediaType);

            // Calulate file counter.
            if (preset.Contains("<Counter>"))
            {
                IEnumerable<IAttachment> attachmentsAsync = await _attachmentService.Value.GetAttachmentsAsync(checkListItem, IndmAttachmentType.Attachment);

                IEnumerable<IBaseAttachment> source = attachmentsAsync.Select(x => x as IBaseAttachment).Where(x => x != null);
                int counter = _CalculateCounter(source.ToList(), preset, result);
                result.Counter = counter;

                if (hasToReplaceCounter)
                {
                    preset = preset.Replace("<Counter>", counter.ToString("D2"));
                }
            }

            result.DisplayFileName = preset;

            return result;
        }

        /// <summary>
        /// Starts from the number of existing attachments and counts upward until the filled-in
        /// name matches no existing name taken without its extension. Example: existing "Doc_01",
        /// "Doc_02" and "Doc_04" with preset "Doc_&lt;Counter&gt;" start at 3, try 4 (taken), then
        /// 5, and return 5. With no attachments the first try is 1, giving "01". Matching is an
        /// exact, case-sensitive string comparison. As a side effect result.DisplayFileName holds
        /// the last name tried.
        /// </summary>
        private static int _CalculateCounter(ICollection<IBaseAttachment> attachmentsAsync, string preset, MediaNameOptions result)
        {
            List<string> enumerable = attachmentsAsync.Select(x => Path.GetFileNameWithoutExtension(x.Name)).ToList();
            int num = enumerable.Count;
            string awTrackCode;
            do
            {
                num++;
                awTrackCode = preset.Replace("<Counter>", num.ToString("D2"));
                // The candidate is passed through result.DisplayFileName and read back, so the
                // comparison uses whatever that property returns.
                result.DisplayFileName = awTrackCode;
                awTrackCode = result.DisplayFileName;
            }
            while (enumerable.Any(x => x == awTrackCode));
            return num;
        }

        public async Task<MediaNameOptions> GetProtocolNameOptionsFor(IMyTask myTask)
        {
            Ensure.NotNull(myTask);

            MediaNameOptions result = new MediaNameOptions();
            string preset = _protocolSettings.Value.ProtocolFileNameFormatString;
            preset = preset.Replace("<Entity>", _localizer.Value.GetText("Lbl_EntityProtocol"));
            preset = preset.Replace("<Name>", myTask.Name);

            IOrderItem orderItem = myTask.OrderItem;

            preset = SetOrderItemData(preset, orderItem);

            preset = await SetGeneralData(preset, MediaTypeEnum.Document);

            // Calulate file counter.
            if (preset.Contains("<Counter>"))
            {
                // Protocol attachments are included alongside ordinary attachments, so a protocol
                // name cannot repeat a number used by either kind.
                IEnumerable<IAttachment> attachmentsAsync = await _attachmentService.Value.GetAttachmentsAsync(myTask, IndmAttachmentType.Attachment, IndmAttachmentType.Protocol);

                IEnumerable<IBaseAttachment> source = attachmentsAsync.Select(x => x as IBaseAttachment).Where(x => x != null);
                int counter = _CalculateCounter(source.ToList(), preset, result);

                // The counter is always replaced here and is not stored in result.Counter, so
                // these options are not meant for CalculateCounter.
                preset = preset.Replace("<Counter>", counter.ToString("D2"));
            }

            result.DisplayFileName = preset;

            return result;
        }

        public async Task<MediaNameOptions> GetMediaNameOptionsFor(IServiceRequest serviceRequest, MediaTypeEnum mediaType, bool hasToReplaceCounter = true)
        {
            Ensure.NotNull(serviceRequest);

            MediaNameOptions result = new MediaNameOptions();
            string preset = _mediaServiceSettings.Value.ServiceRequestDocumentFileNameFormatString;
            preset = preset.Replace("<Entity>", _localizer.Value.GetText("Lbl_EntityServiceRequest"));
            preset = preset.Replace("<Name>", serviceRequest.Name);

            // A service request has no order item. `<Reference>` is therefore filled from the
            // request's own OrderReference after the general data, and `<TaskName>` is not
            // replaced by this method.
            preset = await SetGeneralData(preset, mediaType);

            preset = preset.Replace("<Reference>", serviceRequest.OrderReference ?? "");

            if (preset.Contains("<Counter>"))
            {
                // Attachments come from the service-request attachment service rather than the
                // general attachment service used for tasks, expenses and checklist items.
                ICollection<IServiceRequestAttachment> attachmentsAsync = await _serviceRequestAttachmentService.Value.GetAttachmentsAsync(serviceRequest);

                IEnumerable<IBaseAttachment> list = attachmentsAsync.Select(x => x as IBaseAttachment).Where(x => x != null);
                int counter = _CalculateCounter(list.ToList(), preset, result);
                result.Counter = counter;

                if (hasToReplaceCounter)
                {
                    preset = preset.Replace("<Counter>", counter.ToString("D2"));
                }
            }

            result.DisplayFileName = preset;

            return result;
        }

        public async Task<MediaNameOptions> GetMediaNameOptionsFor(IActivity activity, MediaTypeEnum mediaType, bool hasToReplaceCounter = true)
        {
            Ensure.NotNull(activity);

            MediaNameOptions result = new MediaNameOptions();
            string preset = _mediaServiceSettings.Value.ActivityDocumentFileNameFormatString;
            preset = preset.Replace("<Entity>", _localizer.Value.GetText("Lbl_EntityActivity"));
            preset = preset.Replace("<Name>", activity.Name);

            preset = await SetGeneralData(preset, mediaType);

            // As with service requests, the reference comes from the activity itself, with null
            // turned into an empty string.
            preset = preset.Replace("<Reference>", activity.OrderReference ?? "");

            if (preset.Contains("<Counter>"))
            {
                ICollection<IActivityAttachment> attachmentsAsync = await _activityAttachmentService.Value.GetAttachmentsAsync(activity);

                IEnumerable<IBaseAttachment> list = attachmentsAsync.Select(x => x as IBaseAttachment).Where(x => x != null);
                int counter = _CalculateCounter(list.ToList(), preset, result);
                result.Counter = counter;

                if (hasToReplaceCounter)
                {
                    preset = preset.Replace("<Counter>", counter.ToString("D2"));
                }
            }

            result.DisplayFileName = preset;

            return result;
        }

        private string SetOrderItemData(string preset, IOrderItem orderItem)
        {
            string result = preset;
            result = result.Replace("<TaskName>", orderItem?.Name ?? "");

            // For an unplanned service order the reference is replaced by localized placeholder
            // text instead of the order reference, which such orders may not have.
            if (orderItem is ServiceOrderItem serviceOrderItem && serviceOrderItem.IsOrderUnplanned)
            {
                result = result.Replace("<Reference>", _localizer.Value.GetText("Lbl_FileNamePlaceholderUnplannedTask"));
            }
            else
            {
                result = result.Replace("<Reference>", orderItem?.OrderReference ?? "");
            }

            return result;
        }

        private async Task<string> SetGeneralData(string preset, MediaTypeEnum mediaType)
        {
            string result = preset;

            // The user placeholder takes only the logged-in employee's last name; an empty string
            // is used when no employee is returned or the name is null.
            IEmployee employee = await _employeeService.Value.GetLoggedEmployee();
            result = result.Replace("<UserName>", employee?.LastName ?? "");

            string attachmentTypePrefix = "";
            switch (mediaType)
            {
                case MediaTypeEnum.Image:
                    attachmentTypePrefix = _mediaServiceSettings.Value.PhotoFileNamePrefix;
                    break;
                case MediaTypeEnum.Video:
                    attachmentTypePrefix = _mediaServiceSettings.Value.VideoFileNamePrefix;
                    break;
                case MediaTypeEnum.Audio:
                    attachmentTypePrefix = _mediaServiceSettings.Value.AudioFileNamePrefix;
                    break;
                // Document and any other media type value both fall through to the document
                // prefix, so `<AttType>` is always filled.
                case MediaTypeEnum.Document:
                default:
                    attachmentTypePrefix = _mediaServiceSettings.Value.DocumentFileNamePrefix;
                    break;
            }
            result = result.Replace("<AttType>", attachmentTypePrefix);

            return result;
        }
    }
}
