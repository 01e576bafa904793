/*
 * A view model for editing one service request. It mirrors the request's fields into bindable
 * properties, some wrapped in ValidatableObject, and their setters or change handlers write each
 * new value back into Item. The selection commands load and filter the customers, orders, systems
 * or contacts that can be chosen and open a search page. On return, OnNavigatedToExecuteAsync
 * reads the chosen entity from the navigation parameters and writes it into Item. Saving and
 * sending first copy the properties into Item and then call the request service. The lookup lists
 * are fetched once and cached in fields, and the flags _isFillingSubEntity and _canSkipSyncing
 * tell BackupItem and SaveItemAsync how to behave.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.ServiceRequest;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using FluentResults;
using Prism.Navigation;
using Prism.Commands;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// Works on the IServiceRequest held in the base class's Item and overrides its load, save,
    /// backup, restore and validation hooks.
    /// </summary>
    public class ServiceRequestEditViewModel : Base.BaseEditViewModel<IServiceRequest>
    {
        #region Services

        /// <summary>
        /// Each of these five services is passed through Ensure.NotNull in the constructor before
        /// it is stored.
        /// </summary>
        private readonly IServiceRequestService _serviceRequestService;
        private readonly IServiceRequestSettings _serviceRequestSettings;
        private readonly IContactService _contactService;
        private readonly Interfaces.MyTasks.IServiceOrderService _serviceOrderService;
        private readonly IServiceSystemService _serviceSystemService;

        #endregion

        #region Variables  

        /// <summary>
        /// Set by LoadItemToPropertiesAsync: true only when the request's status is Created, and
        /// false when Item is null.
        /// </summary>
        bool _isDraft;
        ValidatableObject<string> _customerName = new ValidatableObject<string>();
        string _customerId;
        string _description;
        ValidatableObject<string> _topic = new ValidatableObject<string>();
        /// <summary>
        /// Both search pages return an IContact, so these two flags record which one was opened;
        /// OnNavigatedToExecuteAsync then writes the returned contact into the customer fields or
        /// the contact fields and clears the flag.
        /// </summary>
        bool _isSearchingCustomer;
        bool _isSearchingContact;
        bool _isReturnFromSearch;
        /// <summary>
        /// Set before every navigation to a search page; while it is true BackupItem keeps the
        /// existing Backup, and BackupItem always resets it to false.
        /// </summary>
        bool _isFillingSubEntity;
        /// <summary>
        /// True only while a sub-page command runs SaveItemAsync, so that save does not start a
        /// synchronization.
        /// </summary>
        bool _canSkipSyncing;

        /// <summary>
        /// Lookup caches, null until the first fetch through _GetContacts, _GetOrders or
        /// _GetSystems, then kept for the life of this view model.
        /// </summary>
        List<IContact> _contacts;
        List<ServiceOrder> _orders;
        List<IServiceSystem> _systems;
        string _referenceOrder;
        string _systemId;
        ValidatableObject<string> _systemName = new ValidatableObject<string>();
        string _contactId;
        string _contactName;
        string _articles;
        string _documents;
        string _activitiesCount;

        #endregion

        #region Constructor

        public ServiceRequestEditViewModel(BaseServices baseServices,
                                           IServiceRequestService serviceRequestService,
                                           IServiceRequestSettings serviceRequestSettings,
                                           Interfaces.MyTasks.IServiceOrderService serviceOrderService,
                                           IServiceSystemService serviceSystemService,
                                           IContactService contactService)
            : base(baseServices)
        {
            _serviceRequestService = Ensure.NotNull(serviceRequestService);
            _serviceRequestSettings = Ensure.NotNull(serviceRequestSettings);
            _contactService = Ensure.NotNull(contactService);
            _serviceOrderService = Ensure.NotNull(serviceOrderService);
            _serviceSystemService = Ensure.NotNull(serviceSystemService);


            // The wrapper fields are created at declaration, so these handlers are attached before
            // any value is set and push each change of Value into Item.
            CustomerName.PropertyChanged += CustomerName_PropertyChanged;
            Topic.PropertyChanged += Topic_PropertyChanged;
            SystemName.PropertyChanged += SystemName_PropertyChanged;
        }

        void Topic_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes are copied; other property names raised by the wrapper are
            // ignored.
            if (e.PropertyName == nameof(Topic.Value))
            {
                if (Item != null) Item.Name = Topic.Value;
            }
        }
        /// <summary>
        /// Copies the new customer name into Item and raises CanClearCustomer, which depends on
        /// CustomerName.Value.
        /// </summary>
        void CustomerName_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CustomerName.Value))
            {
                if (Item != null)
                {
                    Item.CustomerName = CustomerName.Value;
                }

                RaisePropertyChanged(nameof(CanClearCustomer));
            }
        }
        /// <summary>
        /// Same pattern as the customer handler, refreshing CanClearSystem.
        /// </summary>
        void SystemName_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SystemName.Value))
            {
                if (Item != null) Item.SystemName = SystemName.Value;
                RaisePropertyChanged(nameof(CanClearSystem));
            }
        }

        #endregion

        #region Commands     

        DelegateCommand _sendServiceRequestCommand;
        /// <summary>
        /// Created on first access; Prism re-queries CanSendServiceRequest whenever
        /// Item.IsEditable, IsValid or IsBusy raises a change.
        /// </summary>
        public DelegateCommand SendServiceRequestCommand => _sendServiceRequestCommand ?? (_sendServiceRequestCommand = new DelegateCommand(async () => await _SendServiceRequestCommandExecute(), CanSendServiceRequest)
            .ObservesProperty(() => Item.IsEditable)
            .ObservesProperty(() => IsValid)
            .ObservesProperty(() => IsBusy));

        DelegateCommand _selectCustomerCommand;
        /// <summary>
        /// Can run only while Item is editable and nothing is busy, but its state is re-queried
        /// only when Item.IsEditable changes; the other three select commands below are built the
        /// same way.
        /// </summary>
        public DelegateCommand SelectCustomerCommand => _selectCustomerCommand ?? (_selectCustomerCommand = new DelegateCommand(async () => await _SelectCustomerCommandExecute(), ()=> Item.IsEditable && IsNotBusy).ObservesProperty(() => Item.IsEditable));

        DelegateCommand _selectReferenceOrderCommand;
        public DelegateCommand SelectReferenceOrderCommand => _selectReferenceOrderCommand ?? (_selectReferenceOrderCommand = new DelegateCommand(async () => await _SelectReferenceOrderCommandExecute(), () => Item.IsEditable && IsNotBusy).ObservesProperty(() => Item.IsEditable));

        DelegateCommand _selectSystemCommand;
        public DelegateCommand SelectSystemCommand => _selectSystemCommand ?? (_selectSystemCommand = new DelegateCommand(async () => await _SelectSystemCommandExecute(), () => Item.IsEditable && IsNotBusy).ObservesProperty(() => Item.IsEditable));

        DelegateCommand _selectContactCommand;
        public DelegateCommand SelectContactCommand => _selectContactCommand ?? (_selectContactCommand = new DelegateCommand(async () => await _SelectContactCommandExecute(), () => Item.IsEditable && IsNotBusy).ObservesProperty(() => Item.IsEditable));

        DelegateCommand _editArticlesCommand;
        /// <summary>
        /// Requires a valid form because the command saves the request before opening the sub-page;
        /// re-queried on changes of IsBusy and IsValid.
        /// </summary>
        public DelegateCommand EditArticlesCommand => _editArticlesCommand ?? (_editArticlesCommand = new DelegateCommand(async () => await _EditArticlesCommandExecute(), () => IsNotBusy && IsValid)
                                                                                                                                                                .ObservesProperty(() => IsBusy)
                                                                                                                                                                .ObservesProperty(() => IsValid));
        DelegateCommand _editDocumentsCommand;
        public DelegateCommand EditDocumentsCommand => _editDocumentsCommand ?? (_editDocumentsCommand = new DelegateCommand(async () => await _EditDocumentsCommandExecute(), () => IsNotBusy && IsValid)
                                                                                                                                                                .ObservesProperty(() => IsBusy)
                                                                                                                                                                .ObservesProperty(() => IsValid));
        DelegateCommand _editActivitiesCommand;
        public DelegateCommand EditActivitiesCommand => _editActivitiesCommand ?? (_editActivitiesCommand = new DelegateCommand(async () => await _EditActivitiesCommandExecute(), () => IsNotBusy && IsValid)
                                                                                                                                                                .ObservesProperty(() => IsBusy)
                                                                                                                                                                .ObservesProperty(() => IsValid));
        #endregion

        #region Properties

        public bool IsDraft { get => _isDraft; set => SetProperty(ref _isDraft, value); }

        public ValidatableObject<string> CustomerName { get => _customerName; set => SetProperty(ref _customerName, value); }
        /// <summary>
        /// Prism's SetProperty runs the callback only when the value changes, so Item is written
        /// only on a real change; a null Item leaves only the view-model field updated.
        /// </summary>
        public string CustomerId { get => _customerId; set => SetProperty(ref _customerId, value, () => { if (Item != null) Item.CustomerId = value; }); }

        /// <summary>
        /// Description is stored on the request as Note.
        /// </summary>
        public string Description { get => _description; set => SetProperty(ref _description, value, () => { if (Item != null) Item.Note = value; }); }

        public ValidatableObject<string> Topic { get => _topic; set => SetProperty(ref _topic, value); }

        /// <summary>
        /// Also raises CanClearReferenceOrder, which depends on this value.
        /// </summary>
        public string ReferenceOrder { get => _referenceOrder; set => SetProperty(ref _referenceOrder, value, () => { if (Item != null) Item.OrderReference = value; RaisePropertyChanged(nameof(CanClearReferenceOrder)); }); }
        public string SystemId { get => _systemId; set => SetProperty(ref _systemId, value, () => { if (Item != null) Item.SystemId = value; }); }
        public ValidatableObject<string> SystemName { get => _systemName; set => SetProperty(ref _systemName, value); }
        public string ContactId { get => _contactId; set => SetProperty(ref _contactId, value, () => { if (Item != null) Item.ContactId = value; }); }
        /// <summary>
        /// Also raises CanClearContact, which depends on this value.
        /// </summary>
        public string ContactName { get => _contactName; set => SetProperty(ref _contactName, value, () => { if (Item != null) Item.ContactName = value; RaisePropertyChanged(nameof(CanClearContact)); }); }

        /// <summary>
        /// Display labels built by the localizer from the article, document and activity counts;
        /// they are not copied into Item.
        /// </summary>
        public string Articles { get => _articles; set => SetProperty(ref _articles, value); }
        public string Documents { get => _documents; set => SetProperty(ref _documents, value); }
        public string ActivitiesCount { get => _activitiesCount; set => SetProperty(ref _activitiesCount, value); }

        //Clear properties
        public bool CanClearCustomer => Item?.IsEditable == true && !CustomerName.Value.IsNullOrWhiteSpace();
        /// <summary>
        /// A field can be cleared only when Item exists, is editable and the field has a non-blank
        /// value; a null Item gives false because null == true is false.
        /// </summary>
        public bool CanClearReferenceOrder => Item?.IsEditable == true && !ReferenceOrder.IsNullOrWhiteSpace();
        public bool CanClearSystem => Item?.IsEditable == true && !SystemName.Value.IsNullOrWhiteSpace();
        public bool CanClearContact => Item?.IsEditable == true && !ContactName.IsNullOrWhiteSpace();

        #endregion

        #region Private methods

        #region Command methods

        /// <summary>
        /// Copies the properties into Item before the busy state and the try block, then sends. The
        /// backup is taken whatever the result, so it reflects the request as it was sent.
        /// </summary>
        async Task _SendServiceRequestCommandExecute()
        {
            if (Item is null) return;

            await UpdateItemFromPropertiesAsync();

            try
            {
                SetIsBusy();

                Result sendResult = await _serviceRequestService.SendServiceRequestAsync(Item);

                BackupItem();

                if (sendResult.IsSuccess)
                {
                    // On success the service data is synchronized before going back, so the
                    // previous page sees the sent request.
                    await _SyncData();
                    await NavigationService.NavigateBackAsync();
                }
                else
                {
                    // When the send fails because of too many items, the article count label is
                    // refreshed before the errors are shown, so the user sees the current count.
                    if (sendResult.Errors.Any(x => x is Services.ServiceRequest.ServiceRequestTooManyItemsError))
                    {
                        var count = await _serviceRequestService.GetItemsCountAsync(Item);
                        Articles = Localizer.GetText("Lbl_ArticlesCount", count);
                    }

                    await ShowResultAsync(sendResult);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged at high priority and reported with a generic localized
                // message; the finally block always clears the busy state.
                Logger.Log(AnalyticsName.Error, "Error sending Service request", ex, LogPriority.High);
                await ShowErrorAsync(Localizer.GetText("Err_ErrorSendingServiceRequest"));
            }
            finally
            {
                SetIsNotBusy();
            }
        }
        /// <summary>
        /// Loads the filtered customers under a busy indicator and clears it before navigating, so
        /// the popup opens without it. The flags let the return path route the chosen contact to
        /// the customer fields and keep Backup unchanged.
        /// </summary>
        async Task _SelectCustomerCommandExecute()
        {
            SetIsBusy(Localizer.GetText("Bsy_Loading"));
            var customers = await _LoadAvailableCustomers();
            SetIsNotBusy();

            _isSearchingCustomer = true;
            _isFillingSubEntity = true;
            OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
            await NavigationService.NavigateToAsync(NavigationConstants.SearchCustomerPopup, customers);
        }

        /// <summary>
        /// No search flag is needed here because the page returns a ServiceOrder, which
        /// OnNavigatedToExecuteAsync tells apart by type.
        /// </summary>
        async Task _SelectReferenceOrderCommandExecute()
        {
            SetIsBusy(Localizer.GetText("Bsy_Loading"));
            var orders = await _LoadAvailableReferenceOrders();
            SetIsNotBusy();

            _isFillingSubEntity = true;
            OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
            await NavigationService.NavigateToAsync(NavigationConstants.SearchReferenceOrderPopup, orders);
        }

        /// <summary>
        /// Looks up the contact for the current CustomerId and passes it to the system search page;
        /// when that lookup returns null, the page is opened without a parameter.
        /// </summary>
        async Task _SelectSystemCommandExecute()
        {
            SetIsBusy(Localizer.GetText("Bsy_Loading"));
            await _LoadAvailableSystems();
            SetIsNotBusy();

            _isFillingSubEntity = true;
            OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;

            var contact = await _contactService.GetContactAsync(CustomerId);

            if (contact == null) await NavigationService.NavigateToAsync(NavigationConstants.SearchServiceSystem);
            else await NavigationService.NavigateToAsync(NavigationConstants.SearchServiceSystem, contact);
        }

        /// <summary>
        /// Mirrors customer selection, but sets _isSearchingContact so the returned contact fills
        /// the contact fields.
        /// </summary>
        async Task _SelectContactCommandExecute()
        {
            SetIsBusy(Localizer.GetText("Bsy_Loading"));
            var contacts = await _LoadAvailableContacts();
            SetIsNotBusy();

            _isSearchingContact = true;
            _isFillingSubEntity = true;
            OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
            await NavigationService.NavigateToAsync(NavigationConstants.SearchContactPage, contacts);
        }

        /// <summary>
        /// Saves first with syncing suppressed and then restores the flag. It navigates only if the
        /// save succeeded, passing Item so the articles page works on the stored request.
        /// </summary>
        async Task _EditArticlesCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ServiceRequestEditViewModel)} - Edit articles");

            _canSkipSyncing = true;
            var isSaved = await SaveItemAsync();
            _canSkipSyncing = false;

            if (isSaved)
            {
                OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
                await NavigationService.NavigateToAsync("ArticlesListPage", Item);
            }
        }
        /// <summary>
        /// Same save-then-navigate sequence as editing articles, opening the attachment list.
        /// </summary>
        async Task _EditDocumentsCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ServiceRequestEditViewModel)} - Edit documents");

            _canSkipSyncing = true;
            var isSaved = await SaveItemAsync();
            _canSkipSyncing = false;

            if (isSaved)
            {
                OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
                await NavigationService.NavigateToAsync("ServiceRequestAttachmentListPage", Item);
            }
        }
        /// <summary>
        /// Same save-then-navigate sequence, opening the activity list.
        /// </summary>
        async Task _EditActivitiesCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ServiceRequestEditViewModel)} - Edit activities");

            _canSkipSyncing = true;
            var isSaved = await SaveItemAsync();
            _canSkipSyncing = false;

            if (isSaved)
            {
                OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
                await NavigationService.NavigateToAsync("ActivityListPage", Item);
            }
        }
        #endregion

        #region Other methods

        /// <summary>
        /// Builds the customer choices from the other selections. With a reference order it returns
        /// contacts whose FullAddress equals that order's contact's, or an empty list if the order
        /// or its contact is not found. With no system and no contact it returns every contact.
        /// Otherwise it merges the system's contacts with those sharing the selected contact's
        /// FullAddress.
        /// </summary>
        private async Task<List<IContact>> _LoadAvailableCustomers()
        {
            var customers = new List<IContact>();

            if (!ReferenceOrder.IsNullOrWhiteSpace())
            {
                var order = (await _GetOrders()).FirstOrDefault(x => x.Reference == ReferenceOrder);
                var orderContact = order?.Contact;
                if (orderContact != null)
                {
                    var contacts = await _GetContacts();
                    customers = contacts.Where(x => x.FullAddress == orderContact.FullAddress).ToList();
                }
            }
            else if (SystemId.IsNullOrWhiteSpace() && ContactId.IsNullOrWhiteSpace())
            {
                var contacts = await _GetContacts();
                customers = contacts;
            }
            else
            {
                // Example: SystemId set and ContactId blank gives only the system's contacts. With
                // both set, contacts at the selected contact's address are merged in.
                if (!SystemId.IsNullOrWhiteSpace())
                {
                    var contacts = await _contactService.GetContactsForServiceSystemAsync(SystemId);
                    customers = contacts;
                }

                if(!ContactId.IsNullOrWhiteSpace())
                {
                    var contacts = await _GetContacts();
                    var contact = contacts.FirstOrDefault(x => x.Id == ContactId);

                    if (contact != null)
                    {
                        var companyAddress = contact?.FullAddress;
                        var contactCompany = (await _GetContacts()).Where(x => x.FullAddress == companyAddress).ToList();
                        // Union compares by default equality, so entries from two sources with the
                        // same Id can both survive it; DistinctBy then collapses them to one per
                        // Id.
                        customers = customers.Union(contactCompany).DistinctBy(x => x.Id).ToList();
                    }
                }
            }

            // Every branch ends sorted by LastName, then by Company.
            customers = customers.OrderBy(x => x.LastName).ThenBy(x => x.Company).ToList();
            return customers;
        }

        /// <summary>
        /// Starts from all cached orders. When CustomerId is non-null and matches a cached contact,
        /// it keeps only orders whose contact has that customer's CompanyAddress; an Id with no
        /// match leaves the list unfiltered.
        /// </summary>
        private async Task<List<ServiceOrder>> _LoadAvailableReferenceOrders()
        {
            var orders = await _GetOrders();

            if (CustomerId != null)
            {
                var contacts = await _GetContacts();
                var customer = contacts.FirstOrDefault(x => x.Id == CustomerId);
                if (customer != null)
                {
                    // Orders with no contact give a null address here and therefore match only a
                    // customer whose CompanyAddress is also null.
                    orders = orders.Where(x => x?.Contact?.CompanyAddress == customer?.CompanyAddress).ToList();
                }
            }

            orders = orders.OrderBy(x => x.Reference).ToList();
            return orders;
        }

        /// <summary>
        /// A reference order takes precedence over the customer: systems are kept when any of their
        /// contacts shares the CompanyAddress of the order's contact, or otherwise of the selected
        /// customer. With neither set, or no match found, every cached system is returned.
        /// </summary>
        private async Task<List<IServiceSystem>> _LoadAvailableSystems()
        {
            var systems = await _GetSystems();

            if (!ReferenceOrder.IsNullOrWhiteSpace())
            {
                var orders = await _GetOrders();
                var order = orders.FirstOrDefault(x => x.Reference == ReferenceOrder);
                if (order != null)
                {
                    systems = systems
                        .Where(x => x != null && x.Contacts.Any(c => c.CompanyAddress == order?.Contact?.CompanyAddress))
                        .OrderBy(x => x.Name)
                        .ToList();
                }
            }
            else if (!CustomerId.IsNullOrWhiteSpace())
            {
                var contacts = await _GetContacts();
                var customer = contacts.FirstOrDefault(x => x.Id == CustomerId);
                if (customer != null)
                {
                    systems = systems
                        .Where(x => x != null && x.Contacts.Any(c => c.CompanyAddress == customer.CompanyAddress))
                        .ToList();
                }
            }

            // This final sort by Reference sets the order returned in every branch.
            systems = systems.OrderBy(x => x.Reference).ToList();
            return systems;
        }

        /// <summary>
        /// Mirror of _LoadAvailableCustomers with the selected customer in place of the selected
        /// contact: a reference order restricts to its contact's address, no system and no customer
        /// gives all contacts, and otherwise the system's contacts are merged with those at the
        /// customer's FullAddress.
        /// </summary>
        private async Task<List<IContact>> _LoadAvailableContacts()
        {
            var contacts = new List<IContact>();

            if (!ReferenceOrder.IsNullOrWhiteSpace())
            {
                var order = (await _GetOrders()).FirstOrDefault(x => x.Reference == ReferenceOrder);
                var orderContact = order?.Contact;
                if (orderContact != null)
                {
                    var allContacts = await _GetContacts();
                    contacts = allContacts.Where(x => x.FullAddress == orderContact.FullAddress).ToList();
                }
            }
            else if (SystemId.IsNullOrWhiteSpace() && CustomerId.IsNullOrWhiteSpace())
            {
                var allContacts = await _GetContacts();
                contacts = allContacts;
            }
            else
            {
                if (!SystemId.IsNullOrWhiteSpace())
                {
                    var systemContacts = await _contactService.GetContactsForServiceSystemAsync(SystemId);
                    contacts = systemContacts;
                }

                if (!CustomerId.IsNullOrWhiteSpace())
                {
                    var allContacts = await _GetContacts();
                    var customer = allContacts.FirstOrDefault(x => x.Id == CustomerId);

                    if (customer != null)
                    {
                        var companyAddress = customer.FullAddress;
                        var contactCompany = (await _GetContacts()).Where(x => x.FullAddress == companyAddress).ToList();
                        // Deduplicated by Id for the same reason as in the customer list.
                        contacts = contacts.Union(contactCompany).DistinctBy(x => x.Id).ToList();
                    }
                }
            }

            contacts = contacts.OrderBy(x => x.LastName).ThenBy(x => x.Company).ToList();
            return contacts;
        }

        /// <summary>
        /// Copies Item into the properties, giving nulls and IsDraft false when Item is null. Each
        /// setter's callback writes the same value back into Item, so this does not change the
        /// request.
        /// </summary>
        protected override async Task LoadItemToPropertiesAsync()
        {
            IsDraft = Item?.Status == WELDAVIK.DataModel.Enums.ServiceRequest.IndmServiceRequestStatus.Created;
            Topic.Value = Item?.Name;
            Description = Item?.Note;
            CustomerId = Item?.CustomerId;
            CustomerName.Value = Item?.CustomerName;
            ReferenceOrder = Item?.OrderReference;
            SystemId = Item?.SystemId;
            SystemName.Value = Item?.SystemName;
            ContactId = Item?.ContactId;
            ContactName = Item?.ContactName;
        }

        /// <summary>
        /// On the first visit Item is null: the request comes from the navigation parameters, or a
        /// new one is created. The counts below are reloaded on every navigation, including returns
        /// from sub-pages.
        /// </summary>
        protected override async Task OnNavigatedToExecuteAsync(INavigationParameters parameters)
        {
            if (Item is null)
            {
                var item = NavigationService.GetParameterValue<IServiceRequest>(parameters);
                if (item == null)
                {
                    // A new request starts in the Created status, stamped with the current local
                    // time and offset.
                    item = new ServiceRequest()
                    {
                        Status = WELDAVIK.DataModel.Enums.ServiceRequest.IndmServiceRequestStatus.Created,
                        CreatedDate = DateTimeOffset.Now
                    };

                    // When opened from a task, the request is prefilled with the task's company,
                    // contact, system and order data.
                    var task = NavigationService.GetParameterValue<IMyTask>(parameters);
                    if (task != null)
                    {
                        item.CustomerName = task.Company;
                        item.CustomerId = task.ContactId;
                        item.SystemName = task.System?.Name;
                        item.SystemId = task.System?.Id;
                        item.OrderReference = task.OrderItem.OrderReference;
                        // Uses the task's company as contact name, falling back to the contact's
                        // full name when the company is null or empty.
                        item.ContactName = task.Company.IsNullOrEmpty() ? task.ContactFullName : task.Company;
                        item.ContactId = task.ContactId;
                        item.OrderId = task.OrderId;
                        item.OrderName = task.OrderItem.Name;
                    }
                }

                Item = item;
                // Validation runs right after Item is assigned, so IsValid and the command states
                // match the new request.
                ValidateItemCommand.Execute();
            }

            var articlesCount = await _serviceRequestService.GetItemsCountAsync(Item);
            Articles = Localizer.GetText("Lbl_ArticlesCount", articlesCount);

            var documentsCount = await _serviceRequestService.GetAttachmentsCountAsync(Item);
            Documents = Localizer.GetText("Lbl_DocumentsCount", documentsCount);

            var activitiesCount = await _serviceRequestService.GetActivitiesCountAsync(Item);
            ActivitiesCount = Localizer.GetText("Lbl_ActivitiesCount", activitiesCount);

            // A returned contact goes to the customer or contact fields, depending on which search
            // page was opened; the customer name shown is the contact's CompanyAddress.
            var contact = NavigationService.GetParameterValue<IContact>(parameters);
            if (contact != null)
            {
                _isReturnFromSearch = true;
                if (_isSearchingCustomer)
                {
                    Item.CustomerId = contact.Id;
                    Item.CustomerName = contact.CompanyAddress;
                    _isSearchingCustomer = false;
                }

                if (_isSearchingContact)
                {
                    Item.ContactId = contact.Id;
                    Item.ContactName = contact.CompanyOrFullName;
                    _isSearchingContact = false;
                }
            }

            // These results are written into Item only. UpdateItemFromPropertiesAsync copies the
            // properties over Item, so the properties must be reloaded from Item before the next
            // save or send for a selection to be kept.
            var order = NavigationService.GetParameterValue<ServiceOrder>(parameters);
            if (order != null)
            {
                _isReturnFromSearch = true;
                Item.OrderReference = order.Reference;
            }

            var serviceSystem = NavigationService.GetParameterValue<ServiceSystem>(parameters);
            if (serviceSystem != null)
            {
                _isReturnFromSearch = true;
                Item.SystemId = serviceSystem.Id;
                // The system name combines reference and name, e.g. Reference "S1" and Name "Pump"
                // give "S1 - Pump".
                Item.SystemName = serviceSystem.Reference + " - " + serviceSystem.Name;
            }
        }

        /// <summary>
        /// Snapshots the request's ids, texts, dates and status into Backup. A call while a
        /// sub-entity is being chosen leaves the earlier snapshot in place, and the flag is cleared
        /// in either case.
        /// </summary>
        protected override void BackupItem()
        {
            if (!_isFillingSubEntity && Item != null)
            {
                Backup = new ServiceRequest()
                {
                    Id = Item.Id,
                    Name = Item.Name,
                    OrderReference = Item.OrderReference,
                    Note = Item.Note,
                    CreatedDate = Item.CreatedDate,
                    SentDate = Item.SentDate,
                    Status = Item.Status,
                    SystemId = Item.SystemId,
                    ContactId = Item.ContactId,
                    CustomerId = Item.CustomerId,
                    OrderId = Item.OrderId
                };
            }

            _isFillingSubEntity = false;
        }

        /// <summary>
        /// Restoring clears Backup only; Item is not rolled back from it.
        /// </summary>
        protected override void RestoreItem() => Backup = null;

        /// <summary>
        /// Copies the properties into Item under a Saving indicator, then upserts when needed. The
        /// busy state is cleared before synchronizing and before results are shown, so RunSafe can
        /// show its own busy message. Returns false when Item is null or the upsert fails.
        /// </summary>
        protected override async Task<bool> SaveItemAsync()
        {
            if (Item is null) return false;

            SetIsBusy(Localizer.GetText("Bsy_Saving"));

            await UpdateItemFromPropertiesAsync();

            // When this setting is on, every save not made by a sub-page command is followed by a
            // synchronization with true as its argument.
            bool isAutoSendSetting = _serviceRequestSettings.CanSendServiceRequestAfterTaskCompletion;
            // An unchanged stored item skips the upsert and returns true, so the sub-page commands can
            // still navigate. A request never stored is upserted even when unchanged.
            if (IsItemChanged || Item.Id.IsNullOrEmpty())
            {
                var saveResult = await _serviceRequestService.UpsertServiceRequestAsync(Item);

                SetIsNotBusy();

                // Synchronizes only after a successful upsert, and never while a sub-page command
                // is saving.
                if (!_canSkipSyncing && saveResult.IsSuccess && isAutoSendSetting)
                    await RunSafe(_serviceRequestService.SynchronizeAsync(true),
                                Localizer.GetText("Bsy_Synchronizing"), Localizer.GetText("Err_SynchronizationFailed"));

                await ShowResultAsync(saveResult);

                return saveResult.IsSuccess;
            }

            SetIsNotBusy();

            // An unchanged request still triggers the automatic synchronization when the setting
            // is on.
            if (!_canSkipSyncing && isAutoSendSetting)
                await RunSafe(_serviceRequestService.SynchronizeAsync(true),
                                Localizer.GetText("Bsy_Synchronizing"), Localizer.GetText("Err_SynchronizationFailed"));

            return true;
        }

        /// <summary>
        /// Runs synchronously and returns a completed task; with a null Item nothing is written.
        /// </summary>
        protected override Task UpdateItemFromPropertiesAsync()
        {
            if (Item is null) return Task.CompletedTask;

            Item.Name = Topic.Value;
            Item.Note = Description;
            Item.CustomerName = CustomerName.Value;
            Item.CustomerId = CustomerId;
            Item.OrderReference = ReferenceOrder;
            Item.SystemId = SystemId;
            Item.SystemName = SystemName.Value;
            Item.ContactId = ContactId;
            Item.ContactName = ContactName;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Rebuilds the rules, then validates the customer, topic and system wrappers; the form is
        /// valid only when all three are. Raising IsValid explicitly notifies the commands that
        /// observe it.
        /// </summary>
        protected override async Task ValidateItemCommandExecuteAsync()
        {
            AddValidations();
            CustomerName.Validate();
            Topic.Validate();
            SystemName.Validate();

            IsValid = CustomerName.IsValid
                     && Topic.IsValid
                     && SystemName.IsValid;

            RaisePropertyChanged(nameof(IsValid));
        }

        /// <summary>
        /// The rule lists are cleared first, so repeated validations do not stack duplicate rules;
        /// only topic, customer name and system name are required.
        /// </summary>
        protected override void AddValidations()
        {
            Topic.Validations.Clear();
            CustomerName.Validations.Clear();
            SystemName.Validations.Clear();

            Topic.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Localizer.GetText("Vld_FieldIsRequired") });
            CustomerName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Localizer.GetText("Vld_IsCustomerEmpty") });
            SystemName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Localizer.GetText("Vld_FieldIsRequired") });
        }

        /// <summary>
        /// Passes the auto-send setting to SynchronizeAsync, whereas SaveItemAsync always passes
        /// true.
        /// </summary>
        async Task _SyncData()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Synchronize");

            var isAutoSendSetting = _serviceRequestSettings.CanSendServiceRequestAfterTaskCompletion;
            await RunSafe(_serviceRequestService.SynchronizeAsync(isAutoSendSetting),
                Localizer.GetText("Bsy_Synchronizing"), Localizer.GetText("Err_SynchronizationFailed"));
        }

        /// <summary>
        /// Fetches all contacts once; later calls return the cached list even if the underlying
        /// data has changed.
        /// </summary>
        private async Task<List<IContact>> _GetContacts()
        {
            return _contacts ??= await _contactService.GetContactsAsync();
        }

        private async Task<List<ServiceOrder>> _GetOrders()
        {
            // Keeps orders that are not unplanned tasks, and unplanned ones only when they carry a
            // non-blank ReferenceOrder; the filtered list is cached.
            return _orders ??=  (await _serviceOrderService.GetServiceOrders()).Where(x => !x.IsUnplannedTask || (x.IsUnplannedTask && !x.ReferenceOrder.IsNullOrWhiteSpace())).ToList();
        }

        private async Task<List<IServiceSystem>> _GetSystems()
        {
            // Systems with a blank name are dropped before caching.
            return _systems ??=  (await _serviceSystemService.GetServiceSystems()).Where(x => !x.Name.IsNullOrWhiteSpace()).ToList();
        }

        /// <summary>
        /// With the auto-send setting off, sending needs only an existing, valid, editable Item and
        /// no busy state. With the setting on, IsSendServiceRequestButtonEnabled must also be true.
        /// </summary>
        bool CanSendServiceRequest()
        {
            return (!_serviceRequestSettings.CanSendServiceRequestAfterTaskCompletion || (_serviceRequestSettings.CanSendServiceRequestAfterTaskCompletion && _serviceRequestSettings.IsSendServiceRequestButtonEnabled)) && Item != null && IsValid && IsNotBusy && Item.IsEditable;
        }

        /// <summary>
        /// Saving needs the same item conditions as sending, without the settings check.
        /// </summary>
        protected override bool CanSaveItem() => Item != null && IsNotBusy && IsValid && Item.IsEditable;

        #endregion

        #endregion
    }
}
