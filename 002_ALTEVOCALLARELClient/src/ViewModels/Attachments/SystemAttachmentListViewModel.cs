/*
 * Lists the attachments of one service system on top of the shared attachment base view model,
 * without editing or adding. Navigation supplies the system, then LoadItemsCommand runs, and
 * LoadItemsAsync replaces Items with what the attachment service returns for it. Creation and
 * media naming return null results, while syncing is always available. A private helper can build
 * a grouping of the items by file category.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Comparers;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Navigation;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.ViewModels.Attachments
{
    public class SystemAttachmentListViewModel : BaseAttachmentViewModel<ISystemAttachmentService, ISystemAttachment>
    {
        #region Fields
        private IServiceSystem _serviceSystem;
        #endregion

        #region Properties
        public IServiceSystem ServiceSystem
        {
            get => _serviceSystem;
            set => SetProperty(ref _serviceSystem, value);
        }
        #endregion
        public SystemAttachmentListViewModel(
            BaseServices baseServices,
            ISortSettings sortSettings,
            Lazy<IMediaService> mediaService,
            Lazy<IConnectivity> connectivity,
            ISystemAttachmentService attachmentService,
            Lazy<IFileNameService> fileNameService,
            ISyncService syncService, 
            IFileSystemHelper fileSystemHelper)
            : base(baseServices, sortSettings, mediaService, connectivity, attachmentService, fileNameService, syncService, fileSystemHelper)
        {
            SortGroupId = PredefinedSortGroup.SortGroupSystemDocumentsId;
            // Uses the same search as the service request list: empty text keeps all items,
            // otherwise the text must occur in the name or note, ignoring case.
            SearchPredicate =
                t =>
                    string.IsNullOrEmpty(SearchText) || t.Name.ToLowerSafe().Contains(SearchText.ToLower()) ||
                    t.Note.ToLowerSafe().Contains(SearchText.ToLower());
        }


        protected override string GetProposedSaveTargetName()
        {
            // Joins the reference and the name, so reference R1 and name Pump give R1_Pump;
            // ServiceSystem must be set.
            return $"{ServiceSystem.Reference}_{ServiceSystem.Name}";
        }
        protected override bool CanEdit => false;
        /// <summary>
        /// Unlike the service request list, syncing does not wait for a loaded system or an idle
        /// state.
        /// </summary>
        protected override bool CanSync => true;

        protected override Task<ISystemAttachment?> CreateAttachment(IMediaInfo media)
        {
            // Returns a completed null result without creating anything.
            return Task.FromResult<ISystemAttachment?>(null);
        }

        protected override async Task LoadItemsAsync()
        {
            if (ServiceSystem is not null)
            {
                var itemList = await AttachmentService.GetAttachmentsAsync(ServiceSystem);
                // A null result keeps the existing items.
                if (itemList != null)
                {
                    Items.Reset(itemList);
                }
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            var serviceSystem = NavigationService.GetParameterValue<IServiceSystem>(parameters);
            // A missing parameter keeps the system already held.
            if (serviceSystem is not null)
            {
                ServiceSystem = serviceSystem;
            }

            LoadItemsCommand.Execute();
        }


        private void _InitGroupingParameters()
        {
            GroupingParameters = new List<GroupDescriptor>()
            {
                new GroupDescriptor()
                {
                    // Groups items by category name, falling back to the category id, and then to
                    // N/A when neither is set or the item is not a system attachment.
                    PropertyName = "FileCategoryId",
                    KeySelector =
                        obj => (obj as ISystemAttachment)?.FileCategory?.Name ??
                               (obj as ISystemAttachment)?.FileCategoryId ?? "N/A",
                    Comparer = new CustomCategoryGroupComparer()
                }
            };
        }

        /// <summary>
        /// No naming options are produced, and the counter flag is ignored.
        /// </summary>
        protected override Task<MediaNameOptions?> GetMediaNameOptions(MediaTypeEnum mediaType,
            bool calculateCounter = true) => Task.FromResult<MediaNameOptions?>(null);
    }
}
