/*
 * Lists service systems and lets the user pick one to hand back to the previous page. The
 * constructor sets the sort group and a free-text search predicate that the base list view model
 * applies to the items. A tap only acts in multiple-selection mode: it loads the chosen system's
 * full data from the service system service and then navigates back with it. Busy state is set
 * around that work and cleared in all cases.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Resources;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class LoadSystemListViewModel : BaseListViewModel<IServiceSystem>
    {
        private readonly IServiceSystemService _serviceSystemService;

        public LoadSystemListViewModel(BaseServices baseServices, IServiceSystemService serviceSystemService, ISortSettings sortSettings) : base(baseServices, sortSettings)
        {
            _serviceSystemService = Ensure.NotNull(serviceSystemService, nameof(serviceSystemService));
            // Ties this list to the predefined service-system sort group, so the base class uses
            // that group's sort settings.
            SortGroupId = Interfaces.Settings.PredefinedSortGroup.SortGroupServiceSystemsId;

            // Joins Name, Reference, SerialNumber and FullAddress into one lowercased string and
            // looks for the lowercased search text in it, so matching ignores case and can span
            // field boundaries. For example, Name "AB" and Reference "CD" give "abcd", which
            // matches "bc". An item that is not a ServiceSystem makes every part null, so it
            // matches only when the search text is empty.
            SearchPredicate = (obj) =>
            {
                if (string.IsNullOrEmpty(SearchText))
                    return true;

                ServiceSystem? s = obj as ServiceSystem;

                return (s?.Name + s?.Reference + s?.SerialNumber + s?.FullAddress).ToLower().Contains(SearchText.ToLower());
            };
        }



        #region Properties

        /// <summary>
        /// Sealed override backed by a private field; SetProperty raises change notification when a
        /// new collection is assigned.
        /// </summary>
        public sealed override ObservableCollectionExt<IServiceSystem> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        private ObservableCollectionExt<IServiceSystem> _items = new ObservableCollectionExt<IServiceSystem>();
        #endregion

        #region Commands

        #region OpenServiceSystem

        private DelegateCommand<ServiceSystem> _itemTappedCommand;

        public DelegateCommand<ServiceSystem> ItemTappedCommand
        {
            get => _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<ServiceSystem>(async m => await _Open(m)));
            set => SetProperty(ref _itemTappedCommand, value);
        }

        /// <summary>
        /// Does nothing unless the list is in multiple-selection mode. The first service call's
        /// result is discarded, and GetServiceSystem supplies the value passed back. If that value
        /// is not a ServiceSystem, navigation goes back with no parameter.
        /// </summary>
        private async Task _Open(ServiceSystem system)
        {
            SetIsBusy();
            try
            {
                if (SelectMode == Syncfusion.ListView.XForms.SelectionMode.Multiple)
                {

                    Logger.LogActivity(AnalyticsName.Command,"LoadSystemListViewModel - Open");

                    await _serviceSystemService.GetServiceSystemsGetById(system.Id);

                    var fullSystem = await _serviceSystemService.GetServiceSystem(system.Id) as ServiceSystem;
                    if (fullSystem != null)
                        await NavigationService.NavigateBackAsync(fullSystem);
                    else
                        await NavigationService.NavigateBackAsync();
                }
            }
            catch (Exception ex)
            {
                Logger.Log( AnalyticsName.Navigation,"Downloading system info failed.", ex, LogPriority.High);
                await this.ShowExceptionAsync(ex, Localizer.GetText("Err_DownloadSystemFailed"));
            }
            finally
            {
                SetIsNotBusy();
            }
        }
        #endregion
        #endregion

        #region Methods

        public override async Task LoadItemsCommandExecuteAsync()
        {
            
        }

        public void CancelLoading()
        {
            _cancellationTokenSource?.Cancel();
        }
        private CancellationTokenSource? _cancellationTokenSource;
        #endregion
    }
}
