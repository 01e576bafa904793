using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using FluentResults;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Files;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    /// <summary>
    /// Post-upgrade step for 2.29.4 that clears out attachments and moves service request
    /// attachments to their own table.
    /// </summary>
    public class U2_29_000 : IUpgradeProvider
    {
        private readonly IAnalyticLogger _logger;
        private readonly IAppDataContext _dataContext;
        private readonly ILocalEnvironmentService _localEnvironmentService;
        #region Constructors
        public U2_29_000(IAnalyticLogger logger, IPreferencesExtended preferences, IAppDataContext dataContext, ILocalEnvironmentService localEnvironmentService)
        {
            Ensure.NotNull(logger);
            Ensure.NotNull(preferences);
            Ensure.NotNull(dataContext);
            Ensure.NotNull(localEnvironmentService);

            _logger = logger;
            _dataContext = dataContext;
            _localEnvironmentService = localEnvironmentService;
        }
        #endregion

        #region Public Methods
        public VersionCode ValidFor => new VersionCode(2, 29, 4);

        /// <summary>
        /// This is empty since this is the last upgrade provider that uses the old app data context.
        /// </summary>
        /// <returns></returns>
        public async Task<Result> InitDataContextAsync()
        {
            // Returning a failure tells the caller there is no data context to initialise for this
            // version.
            return await Task.FromResult(Result.Fail(new OldDataContextIsNotSpecifiedError(ValidFor)));
        }

        /// <summary>
        /// Database automatic model migration is automatically done on Database init, so this isn't used
        /// </summary>
        /// <returns></returns>
        public async Task UpgradeFirstAsync()
        {
        }

        /// <summary>
        /// Local attachments for offline service requests are now stored in their own table.
        /// 
        /// During upgrade:
        /// 1. LocalAttachments already marked as deleted are removed.
        /// 2. LocalAttchments which are to be deleted are deleted.
        /// 3. Old local attachments are copied over to LocalServiceRequestAttachment and then removed.
        /// </summary>
        /// <returns></returns>
        public async Task UpgradeLastAsync()
        {
            var methodName = $"Started {GetType()}";
            _logger.Log(AnalyticsName.PostUpgrade, methodName);

            _logger.Log(AnalyticsName.PostUpgrade, $"Converting local attachments for service request to it's new local table");

            //Delete all attachments that are to be deleted
            await _dataContext.LocalAttachment.DeleteAllAsync(x => x.CloudStatus == AttachmentCloudStatus.Deleted);
            // Rows already marked Deleted were removed above, so this list holds only ToDelete
            // rows, whose files and linked records still need clearing.
            var attachmentsToDelete = await _dataContext.LocalAttachment
                .GetAllAsync(s => s.CloudStatus == AttachmentCloudStatus.ToDelete);

            // The null check guards the loop only; an empty list simply skips it.
            if (attachmentsToDelete is not null)
                foreach (var attachment in attachmentsToDelete)
                {
                    // The file goes first, because once the row is deleted its storage path can no
                    // longer be found.
                    await _DeleteLocalAttachmentFile(attachment.LocalStoragePath);
                    if (!attachment.IndmAttachmentId.IsNullOrEmpty())
                    {
                        // Signatures are removed before their attachment so no signature row is
                        // left pointing at a deleted IndmAttachment.
                        await _dataContext.IndmSignature.DeleteAllAsync(t => t.IndmAttachmentId == attachment.IndmAttachmentId);
                        await _dataContext.IndmAttachment.DeleteAllAsync(t => t.Id == attachment.IndmAttachmentId);
                    }

                    await _dataContext.LocalAttachment.DeleteAsync(attachment);
                }

            //Convert attachments of service requests to a different table
            var oldAttachments = (await _dataContext.LocalAttachment.GetAllAsync()).Where(t => t.ServiceRequestId != null).ToList();
            // Each row is inserted into the new table before the old one is deleted, so a failure
            // between the two leaves a duplicate rather than a lost attachment.
            foreach (var old in oldAttachments)
            {
                var newAttachment = new LocalServiceRequestAttachment();
                // Every matching property is copied, including ServiceRequestId and CloudStatus,
                // so the new row keeps its upload state.
                old.CopyPropertiesTo(newAttachment);
                await _dataContext.LocalServiceRequestAttachment.InsertAsync(newAttachment);
                await _dataContext.LocalAttachment.DeleteAsync(old);
            }

            methodName = $"Ended {GetType()}";
            _logger.Log(AnalyticsName.PostUpgrade, methodName);
        }
        #endregion

        #region Private Methods
        private async Task _DeleteLocalAttachmentFile(string localStoragePath)
        {
            if (localStoragePath.IsNullOrEmpty())
                return;

            //Remove attachment file from device (if it exists)
            var root = await _localEnvironmentService.CurrentEnvironment.GetLocalStorageRootFolderAsync();
            // The stored path is relative to the local storage root of the current environment.
            var path = Path.Combine(root.Path, localStoragePath);

            if (path.IsNullOrEmpty())
                return;

            // Any failure here is swallowed so one unreadable file cannot stop the whole upgrade.
            try
            {
                var fileToDelete = new FileFromPath(path);
                if (fileToDelete.Exists)
                    await fileToDelete.DeleteAsync(default);
            }
            catch { }
        }
        #endregion
    }
}
