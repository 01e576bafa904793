using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models.Activities;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using WELDAVIK.DataModel.Enums.Activity;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using Prism.Navigation.Xaml;
using Syncfusion.SfComboBox.XForms;
using Syncfusion.SfNumericTextBox.XForms;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ActivityEditViewModel : BaseEditViewModel<IActivity>
    {
        #region Members

        /// <summary>
        /// Gets the activity service.
        /// </summary>
        /// <value>
        /// The activity service.
        /// </value>
        private IActivityService ActivityService { get; }

        /// <summary>
        /// Gets the employee service.
        /// </summary>
        /// <value>
        /// The employee service.
        /// </value>
        private IEmployeeService EmployeeService { get; }

        /// <summary>
        /// Gets the contact service.
        /// </summary>
        /// <value>
        /// The contact service.
        /// </value>
        private IContactService ContactService { get; }

        /// <summary>
        /// Gets the attachment service.
        /// </summary>
        /// <value>
        /// The attachment service.
        /// </value>
        private IActivityAttachmentService AttachmentService { get; }

        #endregion

        #region Fields

        private bool _isEditAttachmentsCommandExecuted;
        private bool _isSettingCustomer;
        private DateTime _submissionDate;
        private DateTime _dateOfDone;
        private IndmActivityPriority _selectedPriority;

        private IActivityTemplate _selectedTemplate;

        private ValidatableObject<string> _activityName = new ValidatableObject<string>();
        private ObservableCollectionExt<IActivityTemplate> _activityTemplates = new ObservableCollectionExt<IActivityTemplate>();

        private ValidatableObject<IActivityCategory> _selectedCategory = new ValidatableObject<IActivityCategory>();
        private ObservableCollectionExt<IActivityCategory> _categories = new ObservableCollectionExt<IActivityCategory>();

        private ValidatableObject<IEmployee> _selectedProcessor = new ValidatableObject<IEmployee>();
        private ObservableCollectionExt<IEmployee> _processors = new ObservableCollectionExt<IEmployee>();

        private ObservableCollectionExt<IContact> _customers = new ObservableCollectionExt<IContact>();
        private ObservableCollectionExt<IContact> _customersContacts = new ObservableCollectionExt<IContact>();
        private IContact _selectedCustomerContact;
        private IContact _selectedCustomer;

        private string _numberOfAttachments;
        private bool _isSendingActivity;

        private DelegateCommand _sendActivityCommand;
        private DelegateCommand _editAttachmentsCommand;
        private DelegateCommand _loadCustomersContactsCommand;

        #endregion

        public ActivityEditViewModel(BaseServices baseServices,
                                     IActivityService activityService,
                                     IEmployeeService employeeService,
                                     IContactService contactService,
                                     IActivityAttachmentService attachmentService) : base(baseServices)
        {
            // The other services are checked without a parameter name; only attachmentService is
            // assigned from the Ensure result.
            Ensure.NotNull(activityService);
            Ensure.NotNull(employeeService);
            Ensure.NotNull(contactService);
            AttachmentService = Ensure.NotNull(attachmentService, nameof(attachmentService));

            ActivityService = activityService;
            EmployeeService = employeeService;
            ContactService = contactService;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the name of the activity.
        /// </summary>
        /// <value>
        /// The name of the activity.
        /// </value>
        public ValidatableObject<string> ActivityName
        {
            get => _activityName;
            set => SetProperty(ref _activityName, value);
        }

        /// <summary>
        /// Gets or sets the submission date.
        /// </summary>
        /// <value>
        /// The submission date.
        /// </value>
        public DateTime SubmissionDate
        {
            get => _submissionDate;
            set => SetProperty(ref _submissionDate, value);
        }

        /// <summary>
        /// Gets the minimum submission date.
        /// </summary>
        /// <value>
        /// The minimum submission date.
        /// </value>
        public DateTime MinSubmissionDate => DateTime.Today;

        /// <summary>
        /// Gets or sets the date of done.
        /// </summary>
        /// <value>
        /// The date of done.
        /// </value>
        public DateTime DateOfDone
        {
            get => _dateOfDone;
            set => SetProperty(ref _dateOfDone, value, () => { RaisePropertyChanged(nameof(IsDoneDateVisible)); });
        }

        /// <summary>
        /// Gets a value indicating whether the Done date element is visible.
        /// </summary>
        public bool IsDoneDateVisible => DateOfDone > DateTime.MinValue;

        /// <summary>
        /// Gets a value indicating whether this instance can edit attachments.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can edit attachments; otherwise, <c>false</c>.
        /// </value>
        public bool CanEditAttachments => Item != null && Item.IsPartiallyEditable && IsValid;

        /// <summary>
        /// Gets a value indicating whether this instance can execute Send activity.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can execute Send activity; otherwise, <c>false</c>.
        /// </value>
        public bool CanExecuteSendActivity => Item != null && !IsSendingActivity && !IsBusy && IsValid && Item.IsReadyToSend;

        /// <summary>
        /// Gets or sets the selected priority.
        /// </summary>
        /// <value>
        /// The selected priority.
        /// </value>
        public IndmActivityPriority SelectedPriority
        {
            get => _selectedPriority;
            set
            {
                SetProperty(ref _selectedPriority, value);
                RaisePropertyChanged(nameof(SelectedPriorityDescription));
            }
        }

        /// <summary>
        /// Gets the description of selected priority.
        /// </summary>
        /// <value>
        /// The description of selected priority.
        /// </value>
        public string SelectedPriorityDescription => Localizer.GetText(SelectedPriority.GetDescription());

        /// <summary>
        /// Gets or sets the selected template.
        /// </summary>
        /// <value>
        /// The selected template.
        /// </value>
        public IActivityTemplate SelectedTemplate
        {
            get => _selectedTemplate;
            set => SetProperty(ref _selectedTemplate, value, () =>
            {
                // The template writes its values into Item, and the category and processor
                // selections are then refreshed from Item's ids; they become null when the id is
                // not found in the loaded lists.
                ActivityService.ApplyTemplate(Item, value);

                SelectedCategory.Value = Categories.FirstOrDefault(t => t.Id == Item.CategoryId);
                SelectedProcessor.Value = Processors.FirstOrDefault(t => t.Id == Item.ProcessorId);
            });
        }

        /// <summary>
        /// Gets or sets the activity templates.
        /// </summary>
        /// <value>
        /// The activity templates.
        /// </value>
        public ObservableCollectionExt<IActivityTemplate> ActivityTemplates
        {
            get => _activityTemplates;
            set => SetProperty(ref _activityTemplates, value);
        }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        public ValidatableObject<IActivityCategory> SelectedCategory
        {
            get => _selectedCategory;
            set => SetProperty(ref _selectedCategory, value);
        }

        public string SelectedCategoryName => SelectedCategory?.Value?.Name ?? "value is empty";

        /// <summary>
        /// Gets or sets the activity categories.
        /// </summary>
        /// <value>
        /// The activity categories.
        /// </value>
        public ObservableCollectionExt<IActivityCategory> Categories
        {
            get => _categories;
            set => SetProperty(ref _categories, value);
        }

        /// <summary>
        /// Gets or sets the processor.
        /// </summary>
        /// <value>
        /// The processor.
        /// </value>
        public ValidatableObject<IEmployee> SelectedProcessor
        {
            get => _selectedProcessor;
            set => SetProperty(ref _selectedProcessor, value);
        }

        /// <summary>
        /// Gets or sets the activity processors.
        /// </summary>
        /// <value>
        /// The activity processors.
        /// </value>
        public ObservableCollectionExt<IEmployee> Processors
        {
            get => _processors;
            set => SetProperty(ref _processors, value);
        }

        /// <summary>
        /// Zoznam customers-ov.
        /// Obsahuje vsetky contacty, bez toho aby sa nejaky opakoval a mal “rovnaku adresu” (cize zobrazuje sa len prvy Customer a krajina (StreetName, StreetNumber, City, Country))
        /// </summary>
        public ObservableCollectionExt<IContact> Customers
        {
            get

            {
                return _customers;
            }
            set { SetProperty(ref _customers, value); }
        }

        /// <summary>
        /// Zoznam contactov na customerov.
        /// </summary>
        public ObservableCollectionExt<IContact> CustomersContacts
        {
            get => _customersContacts;
            set => SetProperty(ref _customersContacts, value);
        }

        /// <summary>
        /// Gets or sets the customer contact.
        /// </summary>
        /// <value>
        /// The customer contact.
        /// </value>
        public IContact SelectedCustomerContact
        {
            get => _selectedCustomerContact;
            set => SetProperty(ref _selectedCustomerContact, value);
        }

        /// <summary>
        /// Gets or sets the customer.
        /// </summary>
        /// <value>
        /// The customer.
        /// </value>
        public IContact SelectedCustomer
        {
            get
            {
                return _selectedCustomer;
            }
            set
            {
                SetProperty(ref _selectedCustomer, value);

                // Choosing another customer reloads the contact list for its address, unless
                // _LoadCustomers is setting the customer itself.
                if (!_isSettingCustomer)
                    LoadCustomersContactsCommand.Execute();
            }
        }

        /// <summary>
        /// Gets or sets the number of attachments.
        /// </summary>
        /// <value>
        /// The number of attachments.
        /// </value>
        public string NumberOfAttachments
        {
            get => _numberOfAttachments;
            set => SetProperty(ref _numberOfAttachments, value);
        }

        public bool IsSendingActivity
        {
            get => _isSendingActivity;
            set => SetProperty(ref _isSendingActivity, value);
        }

        /// <summary>
        /// Gets the send activity command.
        /// </summary>
        /// <value>
        /// The send activity command.
        /// </value>
        public DelegateCommand SendActivityCommand =>
            _sendActivityCommand ??
            (_sendActivityCommand = new DelegateCommand(async () => await _SendActivityCommandExecute(),
                    () => CanExecuteSendActivity)
                .ObservesProperty(() => IsBusy)
                .ObservesProperty(() => IsValid)
                .ObservesProperty(() => IsSendingActivity));

        /// <summary>
        /// Gets the edit attachments command.
        /// </summary>
        /// <value>
        /// The edit attachments command.
        /// </value>
        public DelegateCommand EditAttachmentsCommand =>
            _editAttachmentsCommand ??
            (_editAttachmentsCommand = new DelegateCommand(async () => await _EditAttachmentsCommandExecute(),
                    () => CanEditAttachments)
                .ObservesProperty(() => Item)
                .ObservesProperty(() => IsBusy)
                .ObservesProperty(() => IsValid));

        /// <summary>
        /// Gets the load customers contacts command.
        /// </summary>
        /// <value>
        /// The load customers contacts command.
        /// </value>
        public DelegateCommand LoadCustomersContactsCommand =>
            _loadCustomersContactsCommand ??
            (_loadCustomersContactsCommand = new DelegateCommand(async () => 
                await _LoadCustomersContactsCommandExecute()));

        #endregion

        /// <summary>
        /// Listener for Send activity command click.
        /// </summary>
        private async Task _SendActivityCommandExecute()
        {
            // Set first so CanExecuteSendActivity turns false and a second tap cannot start a
            // parallel send while the awaits below run.
            IsSendingActivity = true;

            // check if activity can be send
            await UpdateItemFromPropertiesAsync();
            Result canSend = await ActivityService.CanSendAsync(Item);
            // On failure the sending flag is cleared so SendActivityCommand becomes executable
            // again through its ObservesProperty on IsSendingActivity.
            if (canSend.IsFailed)
            {
                await ShowResultAsync(canSend);
                IsSendingActivity = false;
                return;
            }

            // activity can be send, save changes
            await RunSafe(ActivityService.SendActivityAsync(Item),Localizer.GetText("Bsy_Saving"),Localizer.GetText("Err_DataSaveFailed"));

            // send changes
            await RunSafe(ActivityService.SynchronizeAsync(false), Localizer.GetText("Bsy_Synchronizing"), Localizer.GetText("Err_SynchronizationFailed"));

            // check if attachments are all uploaded..
            var allAttachments = await AttachmentService.GetAttachmentsAsync(Item);
            // Only attachments whose cloud status is ToUpload count as pending; an empty result
            // skips the question and goes straight back.
            var attachmentsToUpload = allAttachments.ToList();
            attachmentsToUpload = attachmentsToUpload
                                    .Where(x => x.CloudStatus == DataModelLocal.AttachmentCloudStatus.ToUpload)
                                    .ToList();

            if (attachmentsToUpload.Any())
            {
                // there are notuploaded attachments, ask if continue..
                bool sendWithoutAttachments = await ShowDialogAsync(Localizer.GetText("Dlg_Warning"),
                                                                    Localizer.GetText("Dlg_QuestionSendActivity_AttachmentsNotUploaded", attachmentsToUpload.Count),
                                                                    Localizer.GetText("Dlg_Yes"),
                                                                    Localizer.GetText("Dlg_No"));

                // try upload attachments
                if (sendWithoutAttachments)
                {
                    await RunSafe(AttachmentService.SyncAttachmentsAsync(attachmentsToUpload, true, true),Localizer.GetText("Bsy_Synchronizing"),Localizer.GetText("Err_SynchronizationFailed"));
                }
            }

            // Changes were already written by SendActivityAsync, so leaving the editor must not
            // prompt to save or discard them again.
            OnEditLeave = ALTEVO.CALLAREL.Client.Interfaces.Settings.OnEditLeaveBehaviour.IgnoreChanges;
            IsSendingActivity = false;
            await NavigationService.NavigateBackAsync();
        }

        /// <summary>
        /// Listener for Edit attachments command click.
        /// </summary>
        private async Task _EditAttachmentsCommandExecute()
        {
            Logger.LogActivity(Logging.Abstractions.AnalyticsName.Command, "ActivityEditViewModel - Edit attachments");

            // update item with changes made in view.
            await UpdateItemFromPropertiesAsync();

            // save item to temporary storage
            if (await SaveItemAsync())
            {
                // navigate to attachments because item was saved. Ignore changes bcs item is already saved.
                OnEditLeave = ALTEVO.CALLAREL.Client.Interfaces.Settings.OnEditLeaveBehaviour.IgnoreChanges;

                // Tells LoadItemToPropertiesAsync to skip reloading the fields when this screen is
                // shown again after the attachment list.
                _isEditAttachmentsCommandExecuted = true;
                await NavigationService.NavigateToAsync<IActivity>("ActivityAttachmentListPage", Item, null, true);
            }
        }

        /// <summary>
        /// Listener for load Customers Contacts command click.
        /// </summary>
        private async Task _LoadCustomersContactsCommandExecute()
        {
            SetIsBusy(Localizer.GetText("Bsy_Loading"));

            // load customers contacts with same address
            if (SelectedCustomer != null)
            {
                // The id is kept aside because resetting CustomersContacts can clear the bound
                // selection, and it is used afterwards to select the contact again.
                string customerContactId = SelectedCustomerContact?.Id;

                var customersContacts = await ContactService.GetContactsFromSameAddress(SelectedCustomer);
                // An empty result leaves the previous contact list and selection unchanged.
                if (customersContacts.Any())
                {
                    if (SelectedCustomerContact != null)
                    {
                        // The instance already selected replaces its equal in the new list, at the
                        // same position, so the selection stays the same object reference after
                        // Reset. For example, if the list is [A, B, C] and B is selected, the
                        // result is [A, selected B, C].
                        var customerContactToReplace = customersContacts.FirstOrDefault(x => x.Id == SelectedCustomerContact.Id);
                        if (customerContactToReplace != null)
                        {
                            int customerContactIndex = customersContacts.IndexOf(customerContactToReplace);
                            customersContacts.RemoveAt(customerContactIndex);
                            customersContacts.Insert(customerContactIndex, SelectedCustomerContact);
                        }
                    }

                    CustomersContacts.Reset(customersContacts);

                    // set back SelectedCustomerContact after we remove it by CustomersContacts.Reset(customersContacts)
                    if (customerContactId != null)
                    {
                        SelectedCustomerContact = CustomersContacts.FirstOrDefault(t => t.Id == customerContactId);
                    }
                }
            }
            else
            {
                CustomersContacts.Clear();
                SelectedCustomerContact = null;
            }

            SetIsNotBusy();
        }

        /// <summary>
        /// Backups the item.
        /// </summary>
        protected override void BackupItem()
        {
            if (Item == null)
                return;

            // A detached copy of the editable fields; RestoreItem only drops it and does not copy
            // it back into Item.
            Backup = new Activity
            {
                Id = Item.Id,
                Name = Item.Name,
                Note = Item.Note,
                ResubmissionDate = Item.ResubmissionDate,
                DoneDate = Item.DoneDate,
                Status = Item.Status,
                Priority = Item.Priority,
                ItemId = Item.ItemId,
                ServiceRequestId = Item.ServiceRequestId,
                ResourceAllocationId = Item.ResourceAllocationId,
                CategoryId = Item.CategoryId,
                CustomerId = Item.CustomerId,
                ProcessorId = Item.ProcessorId,
                EmployeeId = Item.EmployeeId
            };
        }

        /// <summary>
        /// Restores the item.
        /// </summary>
        protected override void RestoreItem() => Backup = null;

        /// <summary>
        /// Loads the properties from item.
        /// </summary>
        protected override async Task LoadItemToPropertiesAsync()
        {
            // After returning from the attachment list the fields keep what the user typed,
            // because reloading from Item would overwrite unsaved selections; only the attachment
            // count is refreshed.
            if (!_isEditAttachmentsCommandExecuted)
            {
                ActivityName.Value = Item.Name;

                // DateTime.MinValue stands for "not done" and hides the done-date field through
                // IsDoneDateVisible.
                DateOfDone = Item.DoneDate.HasValue ? Item.DoneDate.Value.LocalDateTime : DateTime.MinValue;
                SubmissionDate = Item.ResubmissionDate.Date;

                var listActivityTemplates = await ActivityService.GetActivityTemplatesAsync();
                if (!listActivityTemplates.IsNullOrEmpty())
                {
                    ActivityTemplates.Reset(listActivityTemplates);
                }

                SelectedPriority = Item.Priority;

                await _LoadCategories();
                await _LoadCustomers();
                await _LoadProcessors();
            }

            // The flag lives for exactly one reload; the next navigation back to this screen
            // reloads everything from Item again.
            _isEditAttachmentsCommandExecuted = false;

            var numberOfAttachments = await ActivityService.GetAttachmentsCountAsync(Item);
            NumberOfAttachments = Localizer.GetText("Lbl_AttachmentsCount", numberOfAttachments);
        }

        /// <summary>
        /// Updates the item from properties.
        /// </summary>
        protected override Task UpdateItemFromPropertiesAsync()
        {
            // The date is compared at day precision, so an unchanged day keeps the original time
            // and offset. Only a new day is written, at midnight with a zero offset.
            if (Item.ResubmissionDate.Date != SubmissionDate)
            {
                Item.ResubmissionDate = SubmissionDate.ToDateTimeOffsetWithZeroTimeAndOffset();
            }

            Item.Name = ActivityName.Value;
            Item.CategoryId = SelectedCategory.Value?.Id;
            Item.Category = SelectedCategory.Value;
            Item.Priority = SelectedPriority;
            Item.ProcessorId = SelectedProcessor.Value?.Id;
            Item.Processor = SelectedProcessor.Value;

            // -- set customer from SelectedCustomerContact
            Item.Customer = SelectedCustomerContact;
            Item.CustomerId = SelectedCustomerContact?.Id;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Saves the item.
        /// </summary>
        protected override async Task<bool> SaveItemAsync()
        {
            SetIsBusy(Localizer.GetText("Bsy_Saving"));
            var saveResult = await ActivityService.UpsertActivityAsync(Item);
            SetIsNotBusy();

            // Item is replaced with the returned instance only on success, so later saves work on
            // what the service stored.
            if (saveResult.IsSuccess)
                Item = saveResult.Value;

            await ShowResultAsync(saveResult);
            return saveResult.IsSuccess;
        }

        private async Task _LoadCustomers()
        {
            var customers = await ContactService.GetContactsWithDistincAddressAsync(null);
            if (!customers.IsNullOrEmpty())
            {
                if (SelectedCustomer != null)
                {
                    var customerToReplace = customers.FirstOrDefault(x => x.Id == SelectedCustomer.Id);
                    if (customerToReplace != null)
                    {
                        // Same swap as for contacts: the selected customer object keeps its place
                        // in the list so the combo box selection survives Reset.
                        int customerToReplaceIndex = customers.IndexOf(customerToReplace);
                        customers.RemoveAt(customerToReplaceIndex);
                        customers.Insert(customerToReplaceIndex, SelectedCustomer);
                    }
                }

                Customers.Reset(customers);
            }

            if (!Item.CustomerId.IsNullOrEmpty())
            {
                var customersContact = await ContactService.GetContactAsync(Item.CustomerId);
                if (customersContact != null)
                {
                    // The customer list holds one contact per distinct address, so the stored
                    // customer contact is mapped to the list entry sharing its CompanyAddress; if
                    // none matches, SelectedCustomer becomes null and the contact list is cleared.
                    var customer = Customers.FirstOrDefault(x => x.CompanyAddress == customersContact.CompanyAddress);

                    // The guard stops the SelectedCustomer setter from firing
                    // LoadCustomersContactsCommand, because the contacts are loaded and awaited
                    // directly on the next line, in order, before the contact is picked.
                    _isSettingCustomer = true;
                    SelectedCustomer = customer;
                    _isSettingCustomer = false;

                    await _LoadCustomersContactsCommandExecute();

                    // The stored CustomerId is a contact id, so it is looked up among the contacts
                    // at that address after they have been loaded.
                    var customerContact = CustomersContacts.FirstOrDefault(t => t.Id == customersContact.Id);

                    SelectedCustomerContact = customerContact;
                }
            }
        }


        private async Task _LoadCategories()
        {
            var categories = await ActivityService.GetCategoriesAsync();
            if (!categories.IsNullOrEmpty())
            {
                if (SelectedCategory.Value != null)
                {
                    var categoryToReplace = categories.FirstOrDefault(x => x.Id == SelectedCategory.Value.Id);
                    if (categoryToReplace != null)
                    {
                        // Swapping in the selected instance keeps the category selection bound to
                        // the same reference after Reset.
                        int categoryToReplaceIndex = categories.IndexOf(categoryToReplace);
                        categories.RemoveAt(categoryToReplaceIndex);
                        categories.Insert(categoryToReplaceIndex, SelectedCategory.Value);
                    }
                }

                Categories.Reset(categories);

                if (!Item.CategoryId.IsNullOrEmpty())
                {
                    SelectedCategory.Value = Categories.FirstOrDefault(x => x.Id == Item.CategoryId);
                }
            }
        }

        private async Task _LoadProcessors()
        {
            // Employees without a displayable full name are left out of the processor list.
            var users =
                (await EmployeeService.GetEmployees())
                .ToList()
                .Where(x => !x.FullName.IsNullOrWhiteSpace())
                .ToList();

            if (!users.IsNullOrEmpty())
            {
                if (SelectedProcessor.Value != null)
                {
                    var processorToReplace = users.FirstOrDefault(x => x.Id == SelectedProcessor.Value.Id);
                    if (processorToReplace != null)
                    {
                        // Swapping in the selected instance keeps the processor selection bound to
                        // the same reference after Reset.
                        int processorToReplaceIndex = users.IndexOf(processorToReplace);
                        users.RemoveAt(processorToReplaceIndex);
                        users.Insert(processorToReplaceIndex, SelectedProcessor.Value);
                    }
                }

                Processors.Reset(users);

                if (!Item.ProcessorId.IsNullOrEmpty())
                {
                    SelectedProcessor.Value = Processors.FirstOrDefault(x => x.Id == Item.ProcessorId);
                }
            }

        }

        /// <summary>
        /// Called when [navigated to execute asynchronous].
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected override async Task OnNavigatedToExecuteAsync(INavigationParameters parameters)
        {
            // load data from parameters
            var setActivityParameter = NavigationService.GetParameterValue<IActivity>(parameters);
            if (setActivityParameter != null)
            {
                Item = setActivityParameter;
            }

            var setMyTaskParameter = NavigationService.GetParameterValue<IMyTask>(parameters);
            if (setMyTaskParameter != null)
            {
                Logger.Log(Logging.Abstractions.AnalyticsName.DataCreate, $"{nameof(ActivityEditViewModel)}.OnNavigatedTo - Create Activity.");

                // create item and save it
                var creatingResult = await ActivityService.CreateActivityAsync(setMyTaskParameter);
                // When creation fails the error is shown and the screen navigates back, with Item
                // left as it was.
                if (creatingResult.IsSuccess)
                    Item = creatingResult.Value;
                else
                {
                    await ShowResultAsync(creatingResult);
                    await NavigationService.NavigateBackAsync();
                }
            }
        }

        /// <summary>
        /// Adds the validations.
        /// </summary>
        protected override void AddValidations()
        {
            _activityName.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Localizer.GetText("Vld_ActivityNameEmpty"),
            });

            _selectedCategory.Validations.Add(new IsNotNullOrEmptyRule<IActivityCategory>
            {
                ValidationMessage = Localizer.GetText("Vld_FieldIsRequired"),
            });

            _selectedProcessor.Validations.Add(new IsNotNullOrEmptyRule<IEmployee>
            {
                ValidationMessage = Localizer.GetText("Vld_FieldIsRequired"),
            });

        }

        /// <summary>
        /// Validates the item command execute.
        /// </summary>
        protected override Task ValidateItemCommandExecuteAsync()
        {
            bool isCategoryValid = SelectedCategory.Validate();          // "Category is required!"
            bool isProcessorValid = SelectedProcessor.Validate();        // "Processor is required!"
            bool isActivityName = ActivityName.Validate();               // "Activity is required!"

            // All three validations run before the results are combined, so every invalid field
            // shows its own message at once instead of stopping at the first failure.
            IsValid = isActivityName && isCategoryValid && isProcessorValid;

            return Task.CompletedTask;
        }
    }
}
