/*
 * One setting to sync: identity and display text, owning group name, order, default and current
 * value, whether users may edit it, and the config type saying how Value is read.
 */
using System.Collections.Generic;

namespace WELDAVIK.Licensing.Shared.SyncData
{
    public class AppSettingsItemSyncDTO
    {
        /// <summary>
        /// Leaves SelectValues and ValidationExpression null; assign them after construction when
        /// needed.
        /// </summary>
        public AppSettingsItemSyncDTO(string name, string displayName, string description, string appSettingsGroupName, int order, string defaultValue, bool isEditByUser, string value, AppSettingsConfigTypes appSettingsConfigType)
        {
            DisplayName = displayName;
            Name = name;
            Description = description;
            AppSettingsGroupName = appSettingsGroupName;
            Order = order;
            DefaultValue = defaultValue;
            IsEditByUser = isEditByUser;
            Value = value;
            AppSettingsConfigType = appSettingsConfigType;
        }

        public AppSettingsItemSyncDTO() { }

        public string DisplayName { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Only a string; nothing here checks that a group with this name exists.
        /// </summary>
        public string AppSettingsGroupName { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Nothing in this class checks that DefaultValue or Value fit the config type or match
        /// ValidationExpression.
        /// </summary>
        public string DefaultValue { get; set; }

        public bool IsEditByUser { get; set; }

        public string Value { get; set; }

        public AppSettingsConfigTypes AppSettingsConfigType { get; set; }
        
        /// <summary>
        /// Used when value is AppSettingsConfigTypes SelectList or CheckList
        /// </summary>
        public List<AppSettingsSelectValueSyncDTO> SelectValues { get; set; }

        public string ValidationExpression { get; set; }

    }
}
