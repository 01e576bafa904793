/*
 * Supplies file categories from the local configuration store as FileCategory models.
 * GetFileCategoriesAsync syncs the store, reads it, filters and sorts it, then maps it. The
 * lookups by id and for the default category both call it, so each of them triggers a fresh sync
 * and read.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class FileCategoryService : IFileCategoryService
    {
        /// <summary>
        /// Lazy wrappers delay resolving the data context and logger until first use through Value;
        /// the constructor only rejects null wrappers.
        /// </summary>
        private Lazy<IAppDataContext> _dataContext { get; }
        private Lazy<IAnalyticLogger> _logger { get; }

        public FileCategoryService(
            Lazy<IAppDataContext> dataContext,
            Lazy<IAnalyticLogger> logger)
        {
            _dataContext = dataContext ?? throw new ArgumentNullException("dataContext");
            _logger = logger ?? throw new ArgumentNullException("logger");
        }

        public async Task<List<FileCategory>> GetFileCategoriesAsync()
        {
            // Syncing runs before the read, so the list reflects the latest synchronized
            // configuration and not only what was stored earlier.
            await _dataContext.Value.IsdmConfigurationFileCategory.SyncAsync();

            var list = (await _dataContext.Value.IsdmConfigurationFileCategory.GetAllAsync())
                .Where(x => !x.GedmName.IsNullOrWhiteSpace())
                .ToList();

            // An empty result is logged as a data inconsistency but still returned as an empty
            // list, not treated as an error.
            if (!list.Any())
            {
                _logger.Value.Log(AnalyticsName.DataInconsistency, "There are no file categories.");
            }

            var result = new List<FileCategory>();

            // Sorting by name makes the order stable, which matters to GetDefaultFileCategoryAsync
            // when it falls back to the first entry.
            foreach (var item in list.OrderBy(x => x.GedmName))
            {
                var fileCategory = new FileCategory()
                {
                    Name = item.GedmName,
                    Id = item.Id,
                    LocalId = item.GedmLocalId,
                    GlobalId = item.GedmGlobalId,
                    IsDefault = item.IndmDefaultAppFileCategory,
                };

                result.Add(fileCategory);
            }

            return result;
        }

        public async Task<FileCategory> GetFileCategoryAsync(string categoryId)
        {
            var categories = await GetFileCategoriesAsync();

            // Returns null when no category has a matching Id; the comparison is exact and
            // ordinal.
            return categories.FirstOrDefault(t => t.Id == categoryId);
        }

        public async Task<FileCategory> GetDefaultFileCategoryAsync()
        {
            var result = (await GetFileCategoriesAsync()).ToList();

            var defaultItem = result.FirstOrDefault(x => x.IsDefault);
            
            if (defaultItem == null)
            {
                _logger.Value.Log(AnalyticsName.DataInconsistency, "Default file category is missing.");
                
                // Without a flagged default, the alphabetically first category is used; if the
                // list is empty this stays null after both inconsistencies are logged.
                defaultItem = result.FirstOrDefault();
            }

            return defaultItem;
        }
    }
}
