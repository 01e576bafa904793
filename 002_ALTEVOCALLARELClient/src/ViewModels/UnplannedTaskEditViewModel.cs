/*
 * Backs a form for creating an unplanned task, either blank or copied from an existing task that
 * carries a reference order. On first navigation it synchronizes orders and systems, caches every
 * service system, fills the customer, system, contact and operation-type pick lists, and sets
 * default date and time values. Changing Customer, System or ReferenceOrder on an unlinked task
 * reloads the dependent lists through the PropertyChanged handler, and a shared _isReloading flag
 * stops those reloads from starting each other again. Search popups set _isPopupDisplayed, so that
 * the next OnNavigatedTo merges the returned selection and CanNavigateAsync lets the popup open.
 * Saving combines the date and times into offsets, fills Item and sends it with Parameters to the
 * task service, either from the create command or from the leave check, depending on the
 * configured leave behaviour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Exceptions;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Interfaces.UnplannedTask;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using Prism.Commands;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class UnplannedTaskEditViewModel : BaseViewModel, IConfirmNavigationAsync
    {
        #region Fields

        /// <summary>
        /// Replaced in OnNavigatedTo by the task passed as a navigation parameter; otherwise this
        /// empty MyTask is what gets filled and saved.
        /// </summary>
        private IMyTask _item = new MyTask();
        /// <summary>
        /// Set just before navigating to a search page and cleared when OnNavigatedTo handles the
        /// return, so that return is not treated as a fresh load and CanNavigateAsync does not
        /// prompt or save while the popup opens.
        /// </summary>
        private bool _isPopupDisplayed;
        private ValidatableObject<string> _topic = new ValidatableObject<string>();
        private DateTime _startDate;
        private ValidatableObject<TimeSpan?> _startTime = new ValidatableObject<TimeSpan?>();
        private ValidatableObject<TimeSpan?> _endTime = new ValidatableObject<TimeSpan?>();
        private ObservableCollectionExt<IServiceSystem> _systems = new ObservableCollectionExt<IServiceSystem>();
        private IServiceSystem _system;
        private ObservableCollectionExt<IContact> _customers = new ObservableCollectionExt<IContact>();
        private IContact _customer;
        private ObservableCollectionExt<IContact> _contacts = new ObservableCollectionExt<IContact>();
        private IContact _contact;
        private string _referenceOrder;
        private ObservableCollectionExt<IOperationType> _operationTypes = new ObservableCollectionExt<IOperationType>();
        private IOperationType _operationType;
        private bool _isValid;
        /// <summary>
        /// Copied from BasicAppSettings on every OnNavigatedTo; Cancel and a successful create
        /// overwrite it so that CanNavigateAsync no longer saves or asks.
        /// </summary>
        private OnEditLeaveBehaviour _onEditLeave;
        /// <summary>
        /// Full list of service systems read once per fresh load; _LoadSystems and the
        /// reference-order branch of OnNavigatedTo only filter or search it and never query the
        /// service again.
        /// </summary>
        private List<IServiceSystem> _allSystems = new List<IServiceSystem>();
        private string _startEndTimeValidationMessage;

        #endregion

        #region Services

        private IContactService ContactService { get; }
        private IServiceSystemService SystemService { get; }
        private IServiceOrderService OrderService { get; }
        private IMyTaskService MyTaskService { get; }

        #endregion

        /// <summary>
        /// Each service is required; a null argument throws at construction, not at first use.
        /// </summary>
        public UnplannedTaskEditViewModel(BaseServices baseServices,IContactService contactService, IMyTaskService myTaskService,
            IServiceSystemService systemService, IServiceOrderService orderService) : base(baseServices)
        {
            ContactService = contactService ?? throw new ArgumentNullException(nameof(contactService));
            SystemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
            OrderService = orderService ?? throw new ArgumentNullException(nameof(orderService));
            MyTaskService = myTaskService ?? throw new ArgumentNullException(nameof(myTaskService));

            // The handler reloads pick lists when Customer, System or ReferenceOrder changes, so
            // it must be attached before any of those properties are set; Destroy detaches it.
            this.PropertyChanged += UnplannedTaskEditViewModel_PropertyChanged;
            // All three copy flags start true and are passed unchanged to CreateUnplannedTask
            // unless the view changes them.
            Parameters = new UnplannedTaskCreationParams()
            {
                IsCopyServiceCodes = true,
                IsCopyMaterials = true,
                IsCopyWorkingTimes = true
            };
        }

        #region Properties

        public IMyTask Item
        {
            get => _item;
            set => SetProperty(ref _item, value);
        }

        public ValidatableObject<string> Topic
        {
            get => _topic;
            set => SetProperty(ref _topic, value);
        }

        public DateTime StartDate
        {
            get => _startDate;
            set => SetProperty(ref _startDate, value);
        }

        public ValidatableObject<TimeSpan?> StartTime
        {
            get => _startTime;
            set => SetProperty(ref _startTime, value);
        }

        public ValidatableObject<TimeSpan?> EndTime
        {
            get => _endTime;
            set => SetProperty(ref _endTime, value);
        }
        public IServiceSystem System
        {
            get => _system;
            set => SetProperty(ref _system, value);
        }

        public ObservableCollectionExt<IServiceSystem> Systems
        {
            get => _systems;
            set => SetProperty(ref _systems, value);
        }

        public IContact Customer
        {
            get => _customer;
            set => SetProperty(ref _customer, value);
        }

        public ObservableCollectionExt<IContact> Customers
        {
            get => _customers;
            set => SetProperty(ref _customers, value);
        }

        public IContact Contact
        {
            get => _contact;
            set => SetProperty(ref _contact, value);
        }

        public ObservableCollectionExt<IContact> Contacts
        {
            get => _contacts;
            set => SetProperty(ref _contacts, value);
        }

        public string ReferenceOrder
        {
            get => _referenceOrder;
            // IsReferenceOrder is computed, so its change notification is raised by hand after
            // every set, even when the value is unchanged.
            set
            {
                SetProperty(ref _referenceOrder, value);
                RaisePropertyChanged(nameof(IsReferenceOrder));
            }
        }
        public bool IsReferenceOrder => !ReferenceOrder.IsNullOrWhiteSpace();

        public IOperationType OperationType
        {
            get => _operationType;
            set => SetProperty(ref _operationType, value);
        }

        public ObservableCollectionExt<IOperationType> OperationTypes
        {
            get => _operationTypes;
            set => SetProperty(ref _operationTypes, value);
        }

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        public string StartEndTimeValidationMessage
        {
            get => _startEndTimeValidationMessage;
            set => SetProperty(ref _startEndTimeValidationMessage, value);
        }

        /// <summary>
        /// Options object handed to MyTaskService.CreateUnplannedTask together with Item.
        /// </summary>
        public UnplannedTaskCreationParams Parameters { get; set; }

        #endregion

        #region Commands

        private DelegateCommand _cancelCommand;
        /// <summary>
        /// Each command is created on first access and then reused, so bindings always receive the
        /// same instance.
        /// </summary>
        public DelegateCommand CancelCommand =>
            _cancelCommand ??= new DelegateCommand(async () => { await _CancelCommandExecute(); });

        private DelegateCommand _createUnplannedTaskCommand;
        /// <summary>
        /// With Prism's ObservesCanExecute, the button is enabled only while IsValid is true and is
        /// re-evaluated whenever IsValid raises PropertyChanged, which _Validate causes.
        /// </summary>
        public DelegateCommand CreateUnplannedTaskCommand =>
            _createUnplannedTaskCommand ??= new DelegateCommand(async () => { await _CreateUnplannedTaskCommandExecute(); }).ObservesCanExecute(() =>IsValid);

        private DelegateCommand _findServiceSystemCommand;
        public DelegateCommand FindServiceSystemCommand =>
            _findServiceSystemCommand ??= new DelegateCommand(async () => { await _FindServiceSystemCommandExecute(); });

        private DelegateCommand _findCustomersCommand;
        public DelegateCommand FindCustomersCommand =>
            _findCustomersCommand ??= new DelegateCommand(async () => { await _FindCustomersCommandExecute(); });

        private DelegateCommand _validateInputsCommand;
        /// <summary>
        /// Lets the view re-run the topic and time validation after an edit; this is the only path
        /// besides OnNavigatedTo that updates IsValid.
        /// </summary>
        public DelegateCommand ValidateInputsCommand => _validateInputsCommand ??= new DelegateCommand(() => {_Validate();});

        private DelegateCommand _goBackCommand;
        public DelegateCommand GoBackCommand =>
            _goBackCommand ??= new DelegateCommand(async () => { await NavigationService.NavigateBackAsync(); });

        /// <summary>
        /// Cancel switches AutoSave to IgnoreChanges so that the following CanNavigateAsync neither
        /// saves nor prompts; a Notify setting is left as it is and the user is still asked.
        /// </summary>
        private async Task _CancelCommandExecute()
        {
            if (_onEditLeave == OnEditLeaveBehaviour.AutoSave)
            {
                _onEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
            }
            await NavigationService.NavigateBackAsync();
        }

        /// <summary>
        /// The guard ignores a second tap while a popup is open; the flag is cleared only when
        /// OnNavigatedTo runs on return.
        /// </summary>
        private async Task _FindCustomersCommandExecute()
        {
            if (_isPopupDisplayed)
                return;
            
            _isPopupDisplayed = true;

            await NavigationService.NavigateToAsync(NavigationConstants.LoadCustomersPage);

        }

        /// <summary>
        /// When a customer is chosen it is passed to the search page as a parameter; otherwise the
        /// search opens with no parameter.
        /// </summary>
        private async Task _FindServiceSystemCommandExecute()
        {
            if (_isPopupDisplayed)
                return;

            _isPopupDisplayed = true;
            if (Customer == null)
            {
                //Navigate without parameter
                await NavigationService.NavigateToAsync(NavigationConstants.SearchServiceSystem);
            }
            else
            {
                await NavigationService.NavigateToAsync(NavigationConstants.SearchServiceSystem,
                    Customer);
            }
        }

        /// <summary>
        /// Returns true only when the service call completed without throwing; every failure path
        /// shows a message and returns false, and the finally block clears the busy state on all
        /// paths.
        /// </summary>
        private async Task<bool> _SaveUnplannedTask()
        {
            Logger.LogActivity(AnalyticsName.Command,
                $"{nameof(UnplannedTaskEditViewModel)} - Create unplanned task");
            try
            {
                // Both times are placed on StartDate; for example, StartTime 08:30 and EndTime
                // 10:00 give start StartDate 08:30 and end StartDate 10:00, a missing start time
                // becomes midnight, and a missing end time leaves the end null.
                DateTime taskStart = StartDate.Date.Add(StartTime.Value ?? TimeSpan.Zero);
                DateTime? taskEnd = EndTime.Value == null ? null : StartDate.Date.Add(EndTime.Value.Value);

                // Checked before Item is modified, so a refused save leaves the task unchanged.
                if (Customer == null)
                {
                    //Vypiseme dialog kontaktu a ukončíme bez akceptace
                    SetIsNotBusy();
                    await ShowDialogAsync(Localizer.GetText(Dialogs.Dlg_Warning), Localizer.GetText(Dialogs.Dlg_UnplannedTaskCustomerIsEmpty), Localizer.GetText(Dialogs.Dlg_OK), null);
                    return false;
                }
#pragma warning disable 618
                Item.Name = Topic.Value;
                // The offset is the local zone's offset at that instant, so a date on the other
                // side of a daylight-saving change gets its own offset rather than the current
                // one.
                Item.Start = new DateTimeOffset(taskStart, TimeZoneInfo.Local.GetUtcOffset(taskStart));
                Item.End = taskEnd == null ? (DateTimeOffset?)null : new DateTimeOffset(taskEnd.Value, TimeZoneInfo.Local.GetUtcOffset(taskEnd.Value));
                Item.System = System;
                // The chosen contact person takes priority; the customer's id is used only when no
                // contact is selected.
                Item.ContactId = Contact?.Id ?? Customer?.Id;
                Item.OperationType = OperationType;
#pragma warning restore 618
                SetIsBusy(Localizer.GetText(Dialogs.Bsy_Saving));
                // The busy indicator is raised only now, after the customer check, so the warning
                // dialog is never hidden behind it.
                await MyTaskService.CreateUnplannedTask(Item, Parameters);
                return true;
            }
            catch (MissingConfigurationDataException exception)
            {
                Logger.Log(AnalyticsName.DataSave, "Save unplanned task failed.", exception, LogPriority.High);
                await ShowErrorAsync(Localizer.GetText(LocConst.Msg_UserNotConfigured));
                return false;
            }
            catch (Exception exception)
            {
                Logger.Log(AnalyticsName.DataSave, "Save unplanned task failed.", exception, LogPriority.High);
                await ShowExceptionAsync(exception, Localizer.GetText(LocConst.Err_DataSaveFailed));
                return false;
            }
            finally
            {
                SetIsNotBusy();
            }
        }

        private async Task _CreateUnplannedTaskCommandExecute()
        {
            // Navigation happens only after a successful save; on failure the user stays on the
            // form with the data as entered.
            if (await _SaveUnplannedTask())
            {
                // Stops CanNavigateAsync from saving a second time or asking about changes during
                // the back navigation that follows.
                _onEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
                await NavigationService.NavigateBackAsync();
            }
        }

        #endregion

        /// <summary>
        /// Handles two situations: a return from a search popup, which merges the picked value into
        /// the existing lists, and a fresh arrival, which loads everything. Validation rules are
        /// added and evaluated at the end in both cases.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            _onEditLeave = BasicAppSettings.OnEditLeaveBehaviour;
            // Read before the popup branch because a customer chosen on the search page arrives as
            // an IContact parameter.
            var selectedCustomer = NavigationService.GetParameterValue<IContact>(parameters);
            if (_isPopupDisplayed)
            {
                var selectedSystem = NavigationService.GetParameterValue<ServiceSystem>(parameters);
                if (selectedSystem != null)
                {
                    // Matching is by Id; an existing list entry is preferred, so the selected
                    // object is the one already shown in the picker.
                    var sys = Systems.FirstOrDefault(t => t.Id == selectedSystem.Id);
                    if (sys != null)
                    {
                        System = sys;
                    }
                    else
                    {
                        // A system missing from the current filtered list is added so that the
                        // picker can display it as the selection.
                        Systems.Add(selectedSystem);
                        System = selectedSystem;
                    }
                }

                if (selectedCustomer != null)
                {
                    var sys = Customers.FirstOrDefault(t => t.Id == selectedCustomer.Id);
                    if (sys != null)
                    {
                        Customer = sys;
                    }
                    else
                    {
                        Customers.Add(selectedCustomer);
                        Customer = selectedCustomer;
                    }
                    // Setting Customer may already trigger a reload through the PropertyChanged
                    // handler; this call refreshes contacts explicitly for the newly chosen
                    // customer.
                    await _LoadContacts();
                }
                _isPopupDisplayed = false;
            }
            else
            {
                SetIsBusy(Localizer.GetText(Dialogs.Bsy_Loading));
                try
                {
                    await OrderService.SynchronizeAsync(false); //initial synchronize
                    await SystemService.SynchronizeAsync(false); //initial synchronize
                    // Runs after both synchronizations so that the cached list reflects the latest
                    // data before any filtering.
                    _allSystems = await SystemService.GetServiceSystems();

                    // A task passed in means the form is prefilled from that task, and the new
                    // task is linked to it by its Reference.
                    var fromOrder = NavigationService.GetParameterValue<IMyTask>(parameters);
                    if (fromOrder != null)
                    {
                        Item = fromOrder;
#pragma warning disable 618
                        // With ReferenceOrder set, the PropertyChanged handler returns early and
                        // every loader takes its reference-order branch, so this must be set
                        // before _LoadDataAsync.
                        Item.ReferenceOrder = fromOrder.Reference;
                        ReferenceOrder = fromOrder.ReferenceOrder;

                        await _LoadDataAsync();
                        Topic.Value = fromOrder.Name;
                        // The copy is always scheduled for today; only the time of day is taken
                        // from the source start, or from the current time truncated to the minute
                        // when the source has none.
                        StartDate = DateTime.Today;
                        StartTime.Value = (fromOrder.Start ?? DateTimeOffset.Now.Floor(DateTimeResolution.Minute)).TimeOfDay;
                        Item.Start = StartDate.Add(StartTime.Value ?? new TimeSpan());
#pragma warning restore 618
                        // The source duration is carried over: a source running 09:00 to 11:30
                        // lasts 2:30, so a copy starting at 09:00 today gets the end time 11:30;
                        // without both source times the end stays empty.
                        TimeSpan? duration = fromOrder.End.HasValue && fromOrder.Start.HasValue ? fromOrder.End.Value - fromOrder.Start.Value : (TimeSpan?)null;
                        if (duration.HasValue)
                        {
                            Item.End = Item.Start?.Add(duration.Value);
                            EndTime.Value = Item.End?.TimeOfDay;
                        }
                        if (!fromOrder.ContactId.IsNullOrEmpty())
                        {
                            // The stored contact fills both Customer and Contact, so the customer
                            // picker and the contact picker show the same person.
                            IContact cont = await ContactService.GetContactAsync(fromOrder.ContactId);
                            Customer = cont;
                            Contact = cont;
                        }
                        if (fromOrder.System?.Id != null)
                        {
                            // The system is looked up in the cached list by Id; if it is not
                            // there, System becomes null.
                            System = _allSystems.FirstOrDefault(x => x.Id == fromOrder.System.Id);
                        }
                        OperationType = fromOrder.OperationType;
                    }
                    else //Clear every
                    {
                        await _LoadDataAsync();
                        StartDate = DateTime.Today;
                        StartTime.Value = DateTimeOffset.Now.Floor(DateTimeResolution.Minute).TimeOfDay;
                        // Operation types arrive sorted by name, so the default is the
                        // alphabetically first one; with an empty list nothing is selected.
                        if(OperationTypes.Any())
                            OperationType = OperationTypes.First();
                    }
                    // Raised explicitly because ReferenceOrder may not have changed on this path,
                    // yet the view still needs the current value.
                    RaisePropertyChanged(nameof(IsReferenceOrder));
                }
                catch (Exception exception)
                {
                    // A load failure is shown but not rethrown, so validation below still runs on
                    // whatever was loaded.
                    Logger.Log(AnalyticsName.DataLoad, "Load of unplanned task data failed.", exception, LogPriority.High);
                    await ShowExceptionAsync(exception, Localizer.GetText(LocConst.Err_DataLoadFailed));
                }
                finally
                {
                    SetIsNotBusy();
                }
            }
            _AddValidations();
            _Validate();
        }

        /// <summary>
        /// Outcomes: while a popup opens it returns true; with AutoSave and valid input it saves
        /// and asks the user only if the save fails; with Notify it offers to save valid input or
        /// warns about invalid input; otherwise, including after Cancel or a completed create, it
        /// allows leaving.
        /// </summary>
        public async Task<bool> CanNavigateAsync(INavigationParameters parameters)
        {
            if (_isPopupDisplayed)
                return true;

            // With AutoSave and invalid input nothing is saved and nothing is asked; the check
            // falls through and navigation is allowed.
            if (_onEditLeave == OnEditLeaveBehaviour.AutoSave && IsValid)
            {
                if (!await _SaveUnplannedTask())
                {
                    // The dialog result decides: Yes leaves without saving, No keeps the user on
                    // the page.
                    return await ShowDialogAsync(Localizer.GetText(Dialogs.Dlg_DataChanged),Localizer.GetText(Dialogs.Msg_LeavePageWithInvalidChanges),Localizer.GetText(Dialogs.Dlg_Yes),Localizer.GetText(Dialogs.Dlg_No));
                }
            }

            if (_onEditLeave == OnEditLeaveBehaviour.Notify)
            {
                if (IsValid)
                {
                    var result = await ShowDialogAsync(Localizer.GetText(Dialogs.Dlg_DataChanged), Localizer.GetText(Dialogs.Msg_SaveChanges), Localizer.GetText(Dialogs.Dlg_Yes), Localizer.GetText(Dialogs.Dlg_No));
                    if (result)
                    {
                        // When the user agrees to save, navigation is allowed only if the save
                        // succeeds; declining the save falls through and leaves without saving.
                        return await _SaveUnplannedTask();
                    }
                }
                else 
                {
                    return await ShowDialogAsync(Localizer.GetText(Dialogs.Dlg_DataChanged), Localizer.GetText(Dialogs.Msg_LeavePageWithInvalidChanges), Localizer.GetText(Dialogs.Dlg_Yes), Localizer.GetText(Dialogs.Dlg_No));
                }
            }
            
            return true;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// The order matters: customers are loaded first, then systems filtered by customer, then
        /// contacts filtered by system, then operation types, each reading the selection left by
        /// the step before.
        /// </summary>
        private async Task _LoadDataAsync()
        {
            using (Logger.LogTimedAnalytic(nameof(UnplannedTaskEditViewModel) + '.' + nameof(_LoadDataAsync)))
            {
                await _LoadCustomers();
                await _LoadSystems();
                await _LoadContacts();
                await _LoadOperationTypes();
            }
        }

        private async Task _LoadOperationTypes()
        {
            try
            {
                // Sorted by name before any insertion, so an injected operation type at index 0
                // sits ahead of the alphabetical list.
                var types = (await MyTaskService.GetOperationTypes()).OrderBy(x => x.Name).ToList();
                // For a task linked to a reference order, the task's own operation type object
                // replaces the list entry with the same Id, or is put first if the service does
                // not list it, so the current value can always be selected.
                if (Item?.ReferenceOrder != null && Item.OperationType != null)
                {
                    var existingType = types.FirstOrDefault(x => x.Id == Item.OperationType?.Id);
                    if (existingType != null)
                    {
                        types.Replace(existingType, Item.OperationType);
                    }
                    else
                    {
                        types.Insert(0, Item.OperationType);

                    }
                }
                OperationTypes.Reset(types);
                
                
            }
            catch (MissingConfigurationDataException exception)
            {
                Logger.Log(AnalyticsName.DataInconsistency, "Operation types are missing", exception, LogPriority.High);
                await ShowErrorAsync(Localizer.GetText(LocConst.Err_DataLoadFailed));
            }
            catch (Exception exception)
            {
                Logger.Log(AnalyticsName.DataLoad, "Load of Operation Types failed.", exception, LogPriority.High);
                await ShowExceptionAsync(exception, Localizer.GetText(LocConst.Err_DataLoadFailed));
            }
        }

        /// <summary>
        /// Builds the contact list for the current context, then tries to restore the previously
        /// selected contact.
        /// </summary>
        private async Task _LoadContacts()
        {
            var oldContact = Contact;
            List<IContact> contacts = new List<IContact>();
            // Linked task: contacts sharing the address of the reference order's contact, with the
            // task's own contact added at the top if it is not already in that list.
            if (Item?.ReferenceOrder != null)
            {
                var getOrder = await OrderService.GetServiceOrderByReference(Item.ReferenceOrder);
                var getContacts = await ContactService.GetContactsFromSameAddress(getOrder?.Contact);
                contacts = getContacts.OrderBy(x => x.FullName).ToList();
                if (!Item.ContactId.IsNullOrEmpty())
                {
                    if (!Item.ContactId.IsNullOrEmpty() && await ContactService.GetContactAsync(Item.ContactId) is { } cont)
                    {
                        if (contacts.FirstOrDefault(x => x.Id == Item.ContactId) == null)
                            contacts.Insert(0, cont);
                    }
                }
            }
            else
            {
                // Unlinked task: contacts of the selected system, de-duplicated by Id and sorted
                // by name. With a customer but no system, the list stays empty.
                if (System != null)
                {
                    List<IContact> sysContact = System.Contacts ?? new List<IContact>();
                    contacts.AddRange(sysContact);
                }
                contacts = contacts.DistinctBy(x => x.Id).OrderBy(x => x.FullName).ToList();

                // With neither customer nor system chosen, every contact that has a full name is
                // offered instead.
                if (Customer == null && System == null)
                {
                    var allContacts = await ContactService.GetContactsAsync();
                    contacts = allContacts.Where(x => x.FullName != null).OrderBy(x => x.FullName).ToList();
                }
            }

            // The selection is cleared and then restored by FullName, not Id, against the new
            // list; when no entry has the same name, Contact stays null.
            if (oldContact !=null)
            {
                Contacts.Reset(contacts);
                Contact = null;
                Contact = Contacts.FirstOrDefault(x => x.FullName == oldContact.FullName);
            }
            else
            {
                Contacts.Reset(contacts);
            }
        }

        /// <summary>
        /// Builds the system list for the current context and keeps the current system selected and
        /// listed even when the new filter would exclude it.
        /// </summary>
        private async Task _LoadSystems()
        {
            var oldSystem = System;
            List<IServiceSystem> oldSystems = new List<IServiceSystem>();
            if (Item?.ReferenceOrder != null)
            {
                // Systems qualify when any of their contacts shares a company address with the
                // order's contact; the task's own system replaces its Id match or is added at the
                // top.
                var order = await OrderService.GetServiceOrderByReference(ReferenceOrder);
                oldSystems = _allSystems
                    .Where(x => x != null && (x.Contacts.Any(c => c.CompanyAddress == order?.Contact?.CompanyAddress)))
                    .OrderBy(x => x.Name)
                    .ToList();
                var system = oldSystems.FirstOrDefault(x => x.Id == Item.System?.Id);
                if (system != null)
                {
                    oldSystems.Replace(system,Item.System);
                }
                else if (Item.System != null)
                {
                    oldSystems.Insert(0,Item.System);

                }
            }
            else
            {
                // Unlinked task: systems whose contacts share the customer's company address, or,
                // without a customer, every system with a non-blank name, sorted by name.
                if (Customer != null)
                {
                    oldSystems = _allSystems
                        .Where(x => x != null && (x.Contacts.Any(c => c.CompanyAddress == Customer.CompanyAddress))).ToList();
                }
                else
                {
                    oldSystems = _allSystems.Where(x => !x.Name.IsNullOrWhiteSpace()).ToList();
                }
                oldSystems = oldSystems.OrderBy(x => x.Name).ToList();
            }

            // Every entry except the current system is removed, then the new list minus that
            // system is appended, so the selected system stays as the first entry and is assigned
            // again after the list is rebuilt.
            if (oldSystem != null)
            {
                var tmp = Systems.Where(x => x.Id != oldSystem.Id).ToList();
                Systems.RemoveRange(tmp, global::System.Collections.Specialized.NotifyCollectionChangedAction.Reset);
                System = null;
                Systems.AddRange(oldSystems.Where(x => x.Id != oldSystem.Id).ToList(), global::System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                System = oldSystem;

            }
            else
            {
                Systems.Reset(oldSystems);
            }
        }

        /// <summary>
        /// Builds the customer list for the current context and keeps the current customer
        /// selected, in the same way _LoadSystems keeps its selection.
        /// </summary>
        private async Task _LoadCustomers()
        {
            var oldCustomer = Customer;
            var customers = new List<IContact>();
            if (Item?.ReferenceOrder != null)
            {
                // Linked task: the selected contact is the only customer offered, and with no
                // contact the list is empty.
                if (Contact != null)
                {
                    customers = new List<IContact>() { Contact };
                }
            }
            else
            {
                if (System != null)
                {
                    customers = await ContactService.GetContactsForServiceSystemAsync(System.Id);
                }
                else
                {
                    customers = await ContactService.GetContactsWithDistincAddressAsync();
                }
                // The selected contact is added when missing, so the person already chosen stays
                // among the candidates.
                if (Contact != null && !customers.Any(x => x.Id == Contact.Id))
                {
                    customers.Add(Contact);
                }

                // The candidates are passed through GetContactsWithDistincAddressAsync; with no
                // candidates, the service is called with no argument instead.
                if (customers.Any())
                {
                    customers = await ContactService.GetContactsWithDistincAddressAsync(customers);
                }
                else
                {
                    customers = await ContactService.GetContactsWithDistincAddressAsync();
                }
            }

            // Every entry except the current customer is removed, then the new list minus that
            // customer is appended, so the customer remains selected and appears first.
            if (oldCustomer != null)
            {
                var tmp = Customers.Where(x => x.Id != oldCustomer.Id).ToList();
                Customers.RemoveRange(tmp, global::System.Collections.Specialized.NotifyCollectionChangedAction.Reset);
                Customer = null;
                Customers.AddRange(customers.Where(x=> x.Id != oldCustomer.Id).ToList(),global::System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                Customer = oldCustomer;

            }
            else
            {
                Customers.Reset(customers);
            }


        }

        /// <summary>
        /// Runs for every property change but acts only on Customer, System and ReferenceOrder.
        /// Being an async event handler, it catches exceptions itself and shows them instead of
        /// letting them escape.
        /// </summary>
        private async void UnplannedTaskEditViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // different filter when task is linked to reference order
            if (Item?.ReferenceOrder != null)
                return;

            try
            {
                switch (e.PropertyName)
                {
                    case nameof(Customer):
                        await OnCustomerChanged();
                        break;
                    case nameof(System):
                        await OnSystemChanged();
                        break;
                    case nameof(ReferenceOrder):
                        await OnOrderChanged();
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Log(AnalyticsName.DataLoad, "Reload of pick lists failed.", exception, LogPriority.High);
                await ShowExceptionAsync(exception, Localizer.GetText(LocConst.Err_DataLoadFailed));
            }
        }
        /// <summary>
        /// Shared by all three reload methods: the loaders set Customer, System and Contact, which
        /// raise PropertyChanged again, and this flag makes those nested calls return at once.
        /// </summary>
        private bool _isReloading = false;
        /// <summary>
        /// Rebuilds customers, systems and contacts in dependency order; the finally block clears
        /// the flag and the busy state even if a load throws.
        /// </summary>
        public async Task OnOrderChanged()
        {
            if (_isReloading) //dont handle multiple event calls
                return;
            SetIsBusy(Localizer.GetText(Dialogs.Bsy_Loading));
            _isReloading = true;
            try
            {
                await _LoadCustomers();
                await _LoadSystems();
                await _LoadContacts();
            }
            finally
            {
                _isReloading = false;
                SetIsNotBusy();
            }
        }
        
        public async Task OnCustomerChanged()
        {
            if (_isReloading) //dont handle multiple event calls
                return;
            SetIsBusy(Localizer.GetText(Dialogs.Bsy_Loading));
            _isReloading = true;
            try
            {
                // The customer list is rebuilt only when the customer was cleared; a newly chosen
                // customer keeps the current list and only narrows systems and contacts.
                if (Customer == null)
                {
                    await _LoadCustomers();
                }
                await _LoadSystems();
                await _LoadContacts();
            }
            finally
            {
                _isReloading = false;
                SetIsNotBusy();
            }
        }

        /// <summary>
        /// A system change refilters customers and contacts; the system list itself is left
        /// unchanged.
        /// </summary>
        public async Task OnSystemChanged()
        {
            if (_isReloading)
                return;
            SetIsBusy(Localizer.GetText(Dialogs.Bsy_Loading));
            _isReloading = true;
            try
            {
                await _LoadCustomers();
                await _LoadContacts();
            }
            finally
            {
                _isReloading = false;
                SetIsNotBusy();
            }
        }
        /// <summary>
        /// Sets the validity flags on both time fields and a shared message, so only the field that
        /// is at fault is marked.
        /// </summary>
        private bool _ValidateStartEndTime()
        {
            // An end time without a start time marks the start as invalid.
            if (StartTime.Value == null && EndTime.Value != null)
            {
                StartTime.IsValid = false;
                EndTime.IsValid = true;
                StartEndTimeValidationMessage =
                    Localizer.GetText(LocConst.Vld_WorkingTimeStartIsEmpty);
                return false;
            }

            // Both times are placed on the same StartDate; for example, a start of 10:00 and an
            // end of 09:00 fail and mark the end, while equal times pass.
            if (StartTime.Value!=null && EndTime.Value != null)
            {
                var start = StartTime.Value.ToCurrentDateTimeOffset(StartDate);
                var end = EndTime.Value.ToCurrentDateTimeOffset(StartDate);
                if (start > end)
                {
                    if (start > end)
                    {
                        StartTime.IsValid = true;
                        EndTime.IsValid = false;
                        StartEndTimeValidationMessage =
                            Localizer.GetText(LocConst.Vld_WorkingTimeEndIsLowerThanStart);
                        return false;
                    }
                }
            }

            // Reached when the times are in order, when both are empty, or when only the start is
            // set; both fields are valid and the message is cleared.
            StartTime.IsValid = true;
            EndTime.IsValid = true;
            StartEndTimeValidationMessage = null;

            return true;
        }

        private void _AddValidations()
        {


            // Adds the rule that the topic must be filled, with a localized message.
            _topic.Validations.Add(new IsNotNullOrEmptyRule<string>()
            {
                ValidationMessage = Localizer.GetText(LocConst.Vld_UnplannedTaskTopicMustBeFilled)
            });
        }

        private void _Validate()
        {
            // The topic is validated first and on its own, so its error message appears even when
            // the time check fails.
            var isTopicValid = _topic.Validate();
            // IsValid gates the create command and decides whether CanNavigateAsync saves or only
            // warns.
            IsValid = _ValidateStartEndTime() && isTopicValid;
        }

        #region Destroy
        public override void Destroy()
        {
            // Detaches the handler attached in the constructor, so reload logic no longer runs for
            // this instance.
            this.PropertyChanged -= UnplannedTaskEditViewModel_PropertyChanged;

            base.Destroy();
        }
        #endregion
    }
}
