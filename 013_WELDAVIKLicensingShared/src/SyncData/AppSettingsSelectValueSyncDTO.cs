/*
 * One option of a select or check list setting: display text, stored value, whether selected or
 * enabled, order, and the features it depends on.
 */
using System.Collections.Generic;

namespace WELDAVIK.Licensing.Shared.SyncData
{
    public class AppSettingsSelectValueSyncDTO
    {
        public AppSettingsSelectValueSyncDTO(string displayName, string value, bool isSelected, int order, bool isEnabled, List<string> features)
        {
            DisplayName = displayName;
            Value = value;
            IsSelected = isSelected;
            Order = order;
            IsEnabled = isEnabled;
            // The list is stored by reference, not copied.
            Features = features;
        }

        /// <summary>
        /// Leaves Features null.
        /// </summary>
        public AppSettingsSelectValueSyncDTO(string displayName, string value, bool isSelected, int order, bool isEnabled)
        {
            DisplayName = displayName;
            Value = value;
            IsSelected = isSelected;
            Order = order;
            IsEnabled = isEnabled;
        }

        public string DisplayName { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Each option keeps its own flag, so nothing here limits a SelectList to one selected
        /// option.
        /// </summary>
        public bool IsSelected { get; set; }

        public int Order { get; set; }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// Features dependet to see or enable this option
        /// </summary>
        public List<string> Features { get; set; }

        public AppSettingsSelectValueSyncDTO() { }
    }
}
