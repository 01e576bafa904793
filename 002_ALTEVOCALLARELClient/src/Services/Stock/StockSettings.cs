/*
 * Exposes stock-list settings (grouping mode, days shown, missing-material filter) as properties
 * read and written through the app settings provider under each property's name. A stored value
 * wins over the field defaults. ResetAsync writes the provider's default for each key back through
 * the same properties.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using Prism.Events;
using System;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Services.Settings;

namespace ALTEVO.CALLAREL.Client.Services.Stock
{
    public class StockSettings : BaseSettings, IStockSettings, IBaseSettings
    {
        /// <summary>
        /// Never assigned, so these default to the enum's zero value and false.
        /// </summary>
        private StocklistGroupingMode _defaultStocklistGroupingMode;
        private bool _defaultShowOnlyMissingMaterial;

        /// <summary>
        /// Used when no NumberOfShowedDays value is stored, so five days are shown.
        /// </summary>
        private int _defaultNumberOfShowedDays = 5;

        public StockSettings(Lazy<IAppSettingsProvider> appSettingsProvider, IEventAggregator eventAggregator) : base(eventAggregator, appSettingsProvider)
        {
        }


        public StocklistGroupingMode StocklistGroupingMode
        {
            // The key comes from nameof, so renaming the property changes the key, and values
            // stored under the old name are no longer found.
            get => AppSettingsProvider.GetSettingValue(nameof(StocklistGroupingMode), _defaultStocklistGroupingMode);
            set => AppSettingsProvider.SetSettingValue(nameof(StocklistGroupingMode), value);
        }

        public int NumberOfShowedDays
        {
            get => AppSettingsProvider.GetSettingValue(nameof(NumberOfShowedDays), _defaultNumberOfShowedDays);

            set => AppSettingsProvider.SetSettingValue(nameof(NumberOfShowedDays), value);
        }

        public bool FindOnlyMissingMaterial
        {
            get => AppSettingsProvider.GetSettingValue(nameof(FindOnlyMissingMaterial),
                _defaultShowOnlyMissingMaterial);
            set => AppSettingsProvider.SetSettingValue(nameof(FindOnlyMissingMaterial), value);
        }



        public override Task ResetAsync()
        {
            // Assigning through the properties persists each default via SetSettingValue. The work
            // is synchronous, so an already completed task is returned.
            StocklistGroupingMode =
                AppSettingsProvider.GetSettingDefaultValue(nameof(StocklistGroupingMode),
                    _defaultStocklistGroupingMode);
            NumberOfShowedDays = AppSettingsProvider.GetSettingDefaultValue(nameof(NumberOfShowedDays),
                _defaultNumberOfShowedDays);
            FindOnlyMissingMaterial = AppSettingsProvider.GetSettingDefaultValue(nameof(FindOnlyMissingMaterial), _defaultShowOnlyMissingMaterial);

            return Task.CompletedTask;
        }
    }
}
