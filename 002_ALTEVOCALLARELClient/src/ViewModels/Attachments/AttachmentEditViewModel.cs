/*
 * Provides the edit screen for a single attachment: renaming it, choosing a file category, usage
 * type and protocol kind, previewing images, and stepping to the previous or next sibling
 * attachment. The attachment arrives through navigation arguments. Those arguments also decide
 * which of three services (activity, service request or plain attachment) handles every lookup,
 * download and save. The base edit flow loads the item into bindable properties, validates them,
 * writes them back and saves. Previous and next navigation reload the sibling list, sort it by
 * name and wrap around the ends, then re-run the image, property and backup steps for the new
 * item.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments.Model;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using ALTEVO.CALLAREL.Client.Validations;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Commands;
using Prism.Navigation;
using PCLExt.FileStorage.Files;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using Syncfusion.DataSource;
using Syncfusion.Data.Extensions;
using ALTEVO.CALLAREL.Client.Models.Checklist;

namespace ALTEVO.CALLAREL.Client.ViewModels.Attachments
{
    public class AttachmentEditViewModel : BaseEditViewModel<IBaseAttachment>
    {
        #region Fields
        private ValidatableObject<string> _name = new ValidatableObject<string>();
        /// <summary>
        /// Only one of these three flags is set at a time, by _GetAttachment. Every service
        /// dispatch below branches on them.
        /// </summary>
        private bool _isActivityAttachment;
        private bool _isServiceRequestAttachment;
        private bool _isAttachment;

        /// <summary>
        /// Holds the extension split off in LoadItemToPropertiesAsync, so the user edits only the
        /// base name and the extension is appended again when the item is updated.
        /// </summary>
        private string _attachmentFileExtension;

        private IOrderItem _orderItem;
        private ALTEVO.CALLAREL.Client.Models.Expense _expense;
        /// <summary>
        /// Comes from the navigation arguments. Only the direction of the first entry is used, to
        /// order siblings by name for previous and next navigation.
        /// </summary>
        private List<SortDescriptor> _sortDescriptors;
        private IServiceRequest _serviceRequest;
        private IActivity _activity;
        /// <summary>
        /// When set, it both limits usage-type validation and selects which sibling list
        /// LoadAttachments fetches.
        /// </summary>
        private CheckListItem _checkListItem;

        private List<FileCategory> _fileCategories;
        private FileCategory _selectedFileCategory;

        private IndmAttachmentUsageType _selectedAttachmentUsageType;

        private ProtocolKind _protocolKind;

        private Xamarin.Forms.ImageSource _attachmentImage;

        private string _usageTypeErrorMessage;

        /// <summary>
        /// These commands are created lazily on first access by the NavigateToPrevCommand and
        /// NavigateToNextCommand properties.
        /// </summary>
        private DelegateCommand _navigateToPreviosCommand;
        private DelegateCommand _navigateToNextCommand;
        #endregion

        #region Constructors
        public AttachmentEditViewModel(BaseServices baseServices, IAttachmentService attachmentService, Lazy<IActivityAttachmentService> activityAttachmentService, Lazy<IServiceRequestAttachmentService> serviceRequestAttachmentService, Lazy<IFileCategoryService> fileCategoryService)
            : base(baseServices)
        {
            AttachmentService = attachmentService ?? throw new ArgumentNullException(nameof(attachmentService));
            FileCategoryService = fileCategoryService ?? throw new ArgumentNullException(nameof(fileCategoryService));
            // Services wrapped in Lazy are resolved only on the first access to .Value. So a plain
            // attachment never creates the activity or service-request services unless a branch
            // actually needs them.
            ActivityAttachmentService = activityAttachmentService ?? throw new ArgumentNullException(nameof(activityAttachmentService)); ;
            ServiceRequestAttachmentService = serviceRequestAttachmentService ?? throw new ArgumentNullException(nameof(serviceRequestAttachmentService));
        }

        #endregion

        #region Properties
        private IAttachmentService AttachmentService { get; }
        private Lazy<IActivityAttachmentService> ActivityAttachmentService { get; }
        private Lazy<IServiceRequestAttachmentService> ServiceRequestAttachmentService { get; }
        private Lazy<IFileCategoryService> FileCategoryService { get; }

        public ValidatableObject<string> Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }


        public List<FileCategory> FileCategories
        {
            get => _fileCategories;
            set => SetProperty(ref _fileCategories, value);
        }
        
        public FileCategory SelectedFileCategory
        {
            get => _selectedFileCategory;
            set => SetProperty(ref _selectedFileCategory, value);
        }
        
        public IndmAttachmentUsageType SelectedAttachmentUsageType
        {
            get => _selectedAttachmentUsageType;
            set => SetProperty(ref _selectedAttachmentUsageType, value);
        }

        /// <summary>
        /// The setter also raises a change for ProtocolKindHelpText, because that text is derived
        /// from this value and has no setter of its own.
        /// </summary>
        public ProtocolKind ProtocolKind
        {
            get => _protocolKind;
            set => SetProperty(ref _protocolKind, value, () => 
            {
                RaisePropertyChanged(nameof(ProtocolKindHelpText));
            });
        }

        public string ProtocolKindHelpText
        {
            get => (ProtocolKind == ProtocolKind.Final) ? Localizer.GetText("Hlp_ProtocolKindFinal") : Localizer.GetText("Hlp_ProtocolKindPartial");
        }

        /// <summary>
        /// True only for Protocol or PartialProtocol items. UpdateItemFromPropertiesAsync writes
        /// ProtocolKind back only in that case, so other attachment types keep their type.
        /// </summary>
        public bool IsRelevantProtocolKind
        {
            get => (Item != null && (Item.AttachmentType == IndmAttachmentType.Protocol || Item.AttachmentType == IndmAttachmentType.PartialProtocol));
        }

        /// <summary>
        /// Compares the edited base name with the item's current name minus its extension. For an
        /// item named "report.pdf" with Name.Value "report", this is false.
        /// </summary>
        public bool IsAttachmentNameChanged
        {
            get => Name.Value != Path.GetFileNameWithoutExtension(Item?.Name);
        }

        public Xamarin.Forms.ImageSource AttachmentImage 
        {
            get => _attachmentImage;
            set => SetProperty(ref _attachmentImage, value, () => RaisePropertyChanged(nameof(ShowAttachmentImage)));
        }
        
        public MediaTypeEnum MediaType 
        {
            get => Item?.MediaType ?? MediaTypeEnum.Other; 
        }

        /// <summary>
        /// ShowAttachmentImage is true only for images. ShowMediaPlaceholder is true for any media
        /// type other than Other, so it also covers non-image media.
        /// </summary>
        public bool ShowAttachmentImage 
        {
            get => Item != null && Item.MediaType == MediaTypeEnum.Image;
        }

        public bool ShowMediaPlaceholder 
        {
            get => Item != null && Item.MediaType != MediaTypeEnum.Other;
        }

        public string UsageTypeErrorMessage
        {
            get => _usageTypeErrorMessage;
            set => SetProperty(ref _usageTypeErrorMessage, value);
        }

        /// <summary>
        /// Both commands are disabled while IsBusy is true, and ObservesProperty re-evaluates that
        /// on each IsBusy change. This stops overlapping navigations.
        /// </summary>
        public DelegateCommand NavigateToPrevCommand => _navigateToPreviosCommand ?? (_navigateToPreviosCommand = new DelegateCommand(async () => await _NavigateToPrev(), () => !IsBusy).ObservesProperty(() => IsBusy));
        public DelegateCommand NavigateToNextCommand => _navigateToNextCommand ?? (_navigateToNextCommand = new DelegateCommand(async () => await _NavigateToNext(), () => !IsBusy).ObservesProperty(() => IsBusy));

        #endregion

        #region Methods & Functions
        /// <summary>
        /// Resets all three type flags, then sets exactly one with this precedence: service request
        /// first, then activity, otherwise a plain attachment. The checklist item, order item and
        /// expense contexts therefore all count as plain attachments. It also copies the context
        /// objects that LoadAttachments needs later. It returns null when the navigation argument
        /// is missing.
        /// </summary>
        private IBaseAttachment _GetAttachment(INavigationParameters parameters) 
        {
            _isActivityAttachment = false;
            _isAttachment = false;
            _isServiceRequestAttachment = false;

            var navArguments = NavigationService.GetParameterValue<IAttachmentEditPageNavigationArgument>(parameters);
            
            if (navArguments == null)
                return null;

            if (navArguments.ServiceRequest != null)
            {
                _isServiceRequestAttachment = true;
            }
            else if (navArguments.Activity != null)
            {
                _isActivityAttachment = true;
            }
            else 
            {
                _isAttachment = true;
            }

            _checkListItem = navArguments.CheckListItem;
            _activity = navArguments.Activity;
            _serviceRequest = navArguments.ServiceRequest;
            _orderItem = navArguments.OrderItem;
            _sortDescriptors = navArguments.SortDescriptors;
            _expense = navArguments.Expense;

            return navArguments.Attachment;
        }

        /// <summary>
        /// A missing attachment goes to the bad-parameters handler. Otherwise the media-derived
        /// properties are refreshed after Item is set and before the image load, because their
        /// getters read Item.
        /// </summary>
        protected override async Task OnNavigatedToExecuteAsync(INavigationParameters parameters)
        {
            var attachment = this._GetAttachment(parameters);

            if (attachment == null)
            {
                await HandleBadNavigationParamsAsync();
            }
            else
            {
                Item = attachment;
                RaisePropertyChanged(nameof(ShowAttachmentImage));
                RaisePropertyChanged(nameof(ShowMediaPlaceholder));
                RaisePropertyChanged(nameof(MediaType));
                await _GetAttachmentImage(true);
            }
        }

        private async Task _GetAttachmentImage(bool manageSetIsBusy = true) 
        {
            if (ShowAttachmentImage)
            {
                if (Item.CloudStatus == AttachmentCloudStatus.ToDownload || !(await AttachmentLocalFileExists()))
                {
                    if (_CanDownload(false))
                    {
                        if (manageSetIsBusy)
                            SetIsBusy(Localizer.GetText("Bsy_Downloading"));
                        await _DownloadFileContent();
                        if (manageSetIsBusy)
                            SetIsNotBusy();
                    }
                    else if (_CanDownload(true)) 
                    {
                        var userConfirmed = await this.ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_QuestionDownloadAttachment"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No"));

                        if (userConfirmed) 
                        {
                            if (manageSetIsBusy)
                                SetIsBusy(Localizer.GetText("Bsy_Downloading"));
                            await _DownloadFileContent();
                            if (manageSetIsBusy)
                                SetIsNotBusy();
                        }
                        else 
                        {
                            return;
                        }
                    }
                }

                if ((await AttachmentLocalFileExists()))
                {
                    var path = await _GetLocalFilePath();

                    if (!path.IsNullOrEmpty())
                    {
                        // FromStream takes a factory, so the file is opened each time the image
                        // source reads it, not once here.
                        var localFile = new FileFromPath(path);

                        AttachmentImage = Xamarin.Forms.ImageSource.FromStream(() => localFile.Open(PCLExt.FileStorage.FileAccess.Read));
                        RaisePropertyChanged("AttachmentImage");
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when no type flag is set, for example before _GetAttachment has run. The
        /// casts assume that Item's runtime type matches the flag chosen for it.
        /// </summary>
        private async Task<bool> AttachmentLocalFileExists()
        {
            if (_isActivityAttachment)
            {
                return await ActivityAttachmentService.Value.ExistsOnLocalStorage((IActivityAttachment)Item);
            }
            else if (_isServiceRequestAttachment)
            {
                return await ServiceRequestAttachmentService.Value.ExistsOnLocalStorage((IServiceRequestAttachment)Item);
            }
            else if (_isAttachment)
            {
                return await AttachmentService.ExistsOnLocalStorage((IAttachment)Item);
            }

            return false;
        }

        /// <summary>
        /// Returns null when no flag is set. _GetAttachmentImage guards against a null or empty
        /// path before it opens the file.
        /// </summary>
        private async Task<string> _GetLocalFilePath()
        {
            if (_isActivityAttachment)
            {
                return await ActivityAttachmentService.Value.GetFullLocalStoragePathAsync((IActivityAttachment)Item);
            }
            else if (_isServiceRequestAttachment)
            {
                return await ServiceRequestAttachmentService.Value.GetFullLocalStoragePathAsync((IServiceRequestAttachment)Item);
            }
            else if (_isAttachment)
            {
                return await AttachmentService.GetFullLocalStoragePathAsync((IAttachment)Item);
            }

            return null;
        }

        /// <summary>
        /// The force argument is passed through to the matching service unchanged.
        /// _GetAttachmentImage calls this once without it and once with it to choose between a
        /// silent download and a confirmed one.
        /// </summary>
        private bool _CanDownload(bool force = false)
        {
            if (_isActivityAttachment)
            {
                return ActivityAttachmentService.Value.CanDownload((IActivityAttachment)Item, force);
            }
            else if (_isServiceRequestAttachment)
            {
                return ServiceRequestAttachmentService.Value.CanDownload((IServiceRequestAttachment)Item, force);
            }
            else if (_isAttachment)
            {
                return AttachmentService.CanDownload((IAttachment)Item, force);
            }

            return false;
        }

        /// <summary>
        /// Does nothing when no type flag is set.
        /// </summary>
        private async Task _DownloadFileContent()
        {
            if (_isActivityAttachment)
            {
                await ActivityAttachmentService.Value.DownloadContentFromCloudAsync((IActivityAttachment)Item);
            }
            else if (_isServiceRequestAttachment)
            {
                await ServiceRequestAttachmentService.Value.DownloadContentFromCloudAsync((IServiceRequestAttachment)Item);
            }
            else if (_isAttachment)
            {
                await AttachmentService.DownloadContentFromCloudAsync((IAttachment)Item);
            }
        }

        /// <summary>
        /// Copies a fixed list of fields into a new BaseAttachment. Fields outside that list, such
        /// as FileCategory, LastUpdatedAt and MediaType, are not captured. It runs again after each
        /// previous or next step, so the backup follows the item now shown.
        /// </summary>
        protected override void BackupItem()
        {
            if (Item != null)
            {
                Backup = new BaseAttachment();
                Backup.Id = Item.Id;
                Backup.Name = Item.Name;
                Backup.CloudStatus = Item.CloudStatus;
                Backup.Note = Item.Note;
                Backup.CreatorId = Item.CreatorId;
                Backup.FileCategoryId = Item.FileCategoryId;
                Backup.AttachmentType = Item.AttachmentType;
                Backup.UsageType = Item.UsageType;
                Backup.MimeType = Item.MimeType;
                Backup.FileSize = Item.FileSize;
                Backup.Md5 = Item.Md5;
                Backup.LocalStoragePath = Item.LocalStoragePath;
                Backup.LocalLibraryStoragePath = Item.LocalLibraryStoragePath;
                Backup.OnlineStorageUrl = Item.OnlineStorageUrl;
                Backup.UploadFilePath = Item.UploadFilePath;
            }
        }

        protected override void RestoreItem()
        {
            Backup = null;
        }

        /// <summary>
        /// Must run before UpdateItemFromPropertiesAsync, because it captures
        /// _attachmentFileExtension. For "scan.JPG", Name becomes "scan" and the extension ".JPG".
        /// </summary>
        protected override async Task LoadItemToPropertiesAsync()
        {
            SelectedAttachmentUsageType = Item.UsageType;
            Name.Value = Path.GetFileNameWithoutExtension(Item.Name);
            _attachmentFileExtension = Path.GetExtension(Item.Name);

            FileCategories = await FileCategoryService.Value.GetFileCategoriesAsync();

            // Resolves to null when no loaded category has the item's FileCategoryId. The update
            // step then leaves the item's category unchanged.
            SelectedFileCategory = FileCategories.FirstOrDefault(x => x.Id == Item.FileCategoryId);

            // Any attachment type other than PartialProtocol maps to Final, including non-protocol
            // types. The protocol selector is shown only when IsRelevantProtocolKind is true.
            ProtocolKind = (Item.AttachmentType == IndmAttachmentType.PartialProtocol) ? ProtocolKind.Partial : ProtocolKind.Final;
            RaisePropertyChanged(nameof(IsRelevantProtocolKind));
        }

        /// <summary>
        /// The name is rebuilt only when the base name differs. For example, editing "report" to
        /// "summary" with a stored extension of ".pdf" gives "summary.pdf".
        /// </summary>
        protected override async Task UpdateItemFromPropertiesAsync()
        {
            if (IsAttachmentNameChanged)
            {
                Item.Name = Name.Value + _attachmentFileExtension;
            }

            Item.UsageType = SelectedAttachmentUsageType;
            if (SelectedFileCategory != null)
            {
                Item.FileCategoryId = SelectedFileCategory.Id;
                Item.FileCategory = SelectedFileCategory;
            }
            if (IsRelevantProtocolKind)
            {
                Item.AttachmentType = (ProtocolKind == ProtocolKind.Partial) ? IndmAttachmentType.PartialProtocol : IndmAttachmentType.Protocol;
            }
        }

        /// <summary>
        /// Stamps LastUpdatedAt, then the matching service may replace the name with a unique one
        /// before the update. The three ifs are not chained, but _GetAttachment sets only one flag,
        /// so only one branch runs. On an exception the failure is logged and shown, and the method
        /// returns false. The busy state is cleared in every case.
        /// </summary>
        protected override async Task<bool> SaveItemAsync()
        {
            try
            {
                SetIsBusy(Localizer.GetText("Bsy_Saving"));

                Item.LastUpdatedAt = DateTimeOffset.Now;

                if (_isActivityAttachment)
                {
                    var attachment = (IActivityAttachment)Item;
                    attachment.Name = await ActivityAttachmentService.Value.GetUniqueAttachmentName(attachment);
                    await ActivityAttachmentService.Value.UpdateAttachmentAsync(attachment);
                }
                
                if (_isServiceRequestAttachment)
                {
                    var attachment = (IServiceRequestAttachment)Item;
                    attachment.Name = await ServiceRequestAttachmentService.Value.GetUniqueAttachmentName(attachment);
                    await ServiceRequestAttachmentService.Value.UpdateAttachmentAsync(attachment);
                }

                if (_isAttachment)
                {
                    var attachment = (IAttachment)Item;
                    attachment.Name = await AttachmentService.GetUniqueAttachmentName(attachment);
                    await AttachmentService.UpdateAttachmentAsync(attachment);
                }

                return true;
            }

            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.DataSave, "Save of attachment info failed.", ex, LogPriority.High);
                await ShowExceptionAsync(ex, Localizer.GetText("Err_DataSaveFailed"));
            }

            finally
            {
                SetIsNotBusy();
            }

            return false;
        }

        /// <summary>
        /// Name must be non-empty and pass IsValidFileNameRule. The rules are checked when
        /// ValidateItemCommandExecuteAsync calls Name.Validate().
        /// </summary>
        protected override void AddValidations()
        {
            Name.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Localizer.GetText("Vld_FileNameEmpty") });
            Name.Validations.Add(new IsValidFileNameRule() { ValidationMessage = Localizer.GetText("Vld_FileNameInvalidChars") });
        }

        protected override async Task ValidateItemCommandExecuteAsync()
        {
            // Both validations are run before they are combined, so UsageTypeErrorMessage is
            // updated even when the name is already invalid.
            bool isValidName = Name.Validate();
            bool isValidUsageType = ValidateUsageType();

            //set validation state
            IsValid = isValidName && isValidUsageType;
        }

        /// <summary>
        /// Checks if the selected usage type matches the checklist item usage type or is less strict
        /// </summary>
        private bool ValidateUsageType()
        {
            // if there is no checklist item no validation is needed
            if (_checkListItem == null)
                return true;

            // validate if the checklist type is less or equal to given type
            bool isValidUsageType = (IndmAttachmentUsageType)_checkListItem.UsageType <= SelectedAttachmentUsageType;

            // Clears the message on success, so a corrected selection removes an earlier error.
            UsageTypeErrorMessage = !isValidUsageType ? Localizer.GetText("Err_CheckListAttachmentUsageTypeMismatch") : "";

            return isValidUsageType;
        }

        /// <summary>
        /// Saving and leaving the current item go through CanNavigateAsync. Only if it returns true
        /// are the siblings reloaded, sorted, and advanced by one. With three items and the current
        /// one at index 2, the index becomes 3, which is past 2 and wraps to 0.
        /// </summary>
        private async Task _NavigateToNext()
        {
            try
            {
                SetIsBusy("");

                var canNavigate = await this.CanNavigateAsync(new NavigationParameters());

                if (!canNavigate)
                    return;

                var elems = await LoadAttachments();
                elems = OrderBySortDescriptor(elems, _sortDescriptors);
                // If the current item is not in the list, IndexOf returns -1, and the increment
                // lands on the first element.
                var currentIndex = GetCurrentIndex(elems);
                currentIndex++;

                if (currentIndex > elems.Count - 1)
                    currentIndex = 0;

                ShowElementAtIndex(elems, currentIndex);
                // This is awaited, so the image and property reload finish before the busy
                // state is cleared in finally.
                await _ReloadAfterModelChangeAsync();
            }

            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.Navigation, "Navigate to next attachment async failed.", ex, LogPriority.High);
                await ShowExceptionAsync(ex, Localizer.GetText("Err_AttachmentNavigation"));
            }

            finally
            {
                SetIsNotBusy();
            }
        }

        /// <summary>
        /// Mirrors _NavigateToNext but steps backward. From index 0 the index becomes -1 and wraps
        /// to Count - 1. A current item not found (-1) becomes -2, which also wraps to the last
        /// element.
        /// </summary>
        private async Task _NavigateToPrev()
        {
            try
            {
                SetIsBusy("");

                var canNavigate = await this.CanNavigateAsync(new NavigationParameters());

                if (!canNavigate)
                    return;

                var elems = await LoadAttachments();
                elems = OrderBySortDescriptor(elems, _sortDescriptors);
                var currentIndex = GetCurrentIndex(elems);
                currentIndex--;

                if (currentIndex < 0)
                    currentIndex = elems.Count - 1;

                ShowElementAtIndex(elems, currentIndex);
                // Awaited inside the try block, so any failure while reloading the new item is
                // logged and shown, and the busy state is cleared only afterwards.
                await _ReloadAfterModelChangeAsync();
            }

            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.Navigation, "Navigate to previous attachment async failed.", ex, LogPriority.High);
                await ShowExceptionAsync(ex, Localizer.GetText("Err_AttachmentNavigation"));
            }

            finally
            {
                SetIsNotBusy();
            }
        }

        /// <summary>
        /// Sorts by Name only, either ascending or descending based on the first descriptor. The
        /// list must therefore hold at least one entry, since First() throws on an empty list.
        /// </summary>
        private ICollection<IBaseAttachment> OrderBySortDescriptor(ICollection<IBaseAttachment> attachments, List<SortDescriptor> sortDescriptors)
        {
            if (sortDescriptors.First().Direction == ListSortDirection.Ascending)
            {
                return attachments.OrderBy(x => x.Name).ToList();
            }

            return attachments.OrderByDescending(x => x.Name).ToList();
        }

        /// <summary>
        /// ElementAtOrDefault gives null for an index outside the collection instead of throwing.
        /// That null becomes the new Item.
        /// </summary>
        private void ShowElementAtIndex(ICollection<IBaseAttachment> attachments, int currentIndex)
        {
            var item = attachments.ElementAtOrDefault(currentIndex);
            Item = item;
        }

        private int GetCurrentIndex(ICollection<IBaseAttachment> attachments)
        {
            // Matches by Id rather than by reference, because the reloaded list holds new
            // instances.
            var item = attachments.FirstOrDefault(x => x.Id == Item.Id);
            return attachments.ToList().IndexOf(item);
        }

        /// <summary>
        /// The siblings are chosen in this order: checklist item, then order item, then expense
        /// (each through the plain service, filtered to the Attachment type), then service request,
        /// then activity. The method returns null when none of these applies.
        /// </summary>
        private async Task<ICollection<IBaseAttachment>> LoadAttachments()
        {
            IEnumerable<IBaseAttachment> all = null;
            if (_checkListItem != null)
            {
                all = await AttachmentService.GetAttachmentsAsync(_checkListItem, IndmAttachmentType.Attachment);
            }
            else if (_orderItem != null)
            {
                all = await AttachmentService.GetAttachmentsAsync(_orderItem, IndmAttachmentType.Attachment);
            }
            else if (_expense != null)
            {
                all = await AttachmentService.GetAttachmentsAsync(_expense, IndmAttachmentType.Attachment);
            }
            else if (_isServiceRequestAttachment) 
            {
                all = await ServiceRequestAttachmentService.Value.GetAttachmentsAsync(_serviceRequest);
            }
            else if (_isActivityAttachment) 
            {
                all = await ActivityAttachmentService.Value.GetAttachmentsAsync(_activity);
            }

            return all != null ? all.ToList() : null;
        }

        private async void ReloadAfterModelChange()
        {
            await _ReloadAfterModelChangeAsync();
        }

        /// <summary>
        /// Refreshes the media flags, then loads the image without toggling busy, because the
        /// navigation caller already holds it. It then copies the new item into the bound
        /// properties and takes a fresh backup, so later edits are compared against this item.
        /// </summary>
        private async Task _ReloadAfterModelChangeAsync()
        {
            RaisePropertyChanged(nameof(ShowAttachmentImage));
            RaisePropertyChanged(nameof(ShowMediaPlaceholder));
            RaisePropertyChanged(nameof(MediaType));
            await _GetAttachmentImage(false);
            await LoadItemToPropertiesAsync();
            this.BackupItem();
        }
        #endregion
    }
}
