/*
 * Gathers the table-operation errors of all sync tables into one bindable list whenever the tab
 * becomes active. The info service is resolved through Lazy, so it is first created on the first
 * activation, not at construction. Each activation clears the list and refills it from every
 * table, then re-announces the header text and search flag, which are computed from the list's
 * count and have no setters of their own. Destroy drops the list, after which both computed
 * properties fall back to their empty-list answers without throwing.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Services;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class InfoSyncErrorsTabViewModel : BaseTabViewModel
    {
        #region Private fields
        private readonly Lazy<IInfoService> _infoService;

        /// <summary>
        /// Starts as an empty list so the view can bind before the first activation; it becomes
        /// null only through Destroy.
        /// </summary>
        private ObservableCollectionExt<MobileServiceTableOperationError> _errors = new ObservableCollectionExt<MobileServiceTableOperationError>();
        private string _searchText;
        #endregion

        #region Constructors
        public InfoSyncErrorsTabViewModel(BaseServices baseServices, Lazy<IInfoService> infoService)
            : base(baseServices)
        {
            _infoService = infoService ?? throw new ArgumentNullException(nameof(infoService));
        }
        #endregion

        #region Public properties
        public ObservableCollectionExt<MobileServiceTableOperationError> Errors
        {
            get => _errors;
            set => SetProperty(ref _errors, value);
        }

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        public string ListHeaderInfo
        {
            get
            {
                // With a null list, Errors?.Count is null and null == 0 is false, so the
                // placeholder text is shown only for a real, empty list.
                if (Errors?.Count == 0)
                    return Localizer.GetText("Lbl_NoErrorsInInfoList");
                return null;
            }
        }

        public bool IsSearchVisible
        {
            get
            {
                // A null list gives a null count, and null > 0 is false, so search stays hidden
                // after Destroy.
                if (Errors?.Count > 0) return true;
                return false;
            }
        }
        #endregion

        #region Lifecycle
        #region View & ViewModel Events
        #region OnActiveChanged
        /// <summary>
        /// OnActiveChanged Event Handler
        /// </summary>
        public override async void OnActiveChanged(object sender, EventArgs args)
        {
            base.OnActiveChanged(sender, args);

            // Data is fetched only on activation, so switching back to this tab always reloads the
            // errors.
            if (IsActive)
            {
                List<SyncTableInfo> syncTableInfos = await _infoService.Value.GetSyncTableInfosAsync();
                // Guards against activation after Destroy has set the list to null; the fetch has
                // already run by this point.
                if (Errors != null)
                {
                    // Clearing first keeps errors from earlier activations from piling up; without
                    // it each visit would append duplicates.
                    Errors.Clear();
                    foreach (SyncTableInfo syncTableInfo in syncTableInfos)
                    {
                        Errors.AddRange(syncTableInfo.Errors, NotifyCollectionChangedAction.Add);
                    }
                }

                // These properties are computed from Errors, so the view only sees the new count
                // when they are raised by hand.
                RaisePropertyChanged(nameof(ListHeaderInfo));
                RaisePropertyChanged(nameof(IsSearchVisible));
            }
        }
        #endregion
        #endregion

        #region Lifecycle management methods
        /// <summary>
        /// Handler for initializing property values provided using navigation parameters.<br/>
        /// Raised after <see cref="IInitialize.Initialize(INavigationParameters)"/>.<br/>
        /// Lazy loading pattern. It is called once (prior to OnActiveChanged) after navigation has ended.
        /// </summary>
        /// <param name="parameters">The navigation parameters, return value from calling INavigationService.GetNavigationParameters()</param> 
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);

            // InitializeAsync may be called more than once, and the base call still runs each
            // time; only the first call gets past this guard.
            if (HasInitialized)
                return;

            HasInitialized = true;
        }
        #endregion
        #endregion

        #region Destroy
        /// <summary>
        /// Releases all public properties.
        /// </summary>
        public override void Destroy()
        {
            Errors = null;

            base.Destroy();
        }
        #endregion

    }
}
