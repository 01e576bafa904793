/*
 * Describes a settings group for syncing: identity, display text, order, parent group name, tags
 * and required features. Tags arrive either as a list or as one string split on
 * AppSettingsGroupExt.TagsSplitter, and every construction path leaves Tags non-null.
 */
using System.Collections.Generic;
using System.Linq;

namespace WELDAVIK.Licensing.Shared.SyncData
{
    public class AppSettingsGroupSyncDTO
    {
        /// <summary>
        /// The initializer keeps Tags non-null for the parameterless constructor and for
        /// deserialized JSON that omits the property.
        /// </summary>
        public List<string> Tags { get; set; } = new List<string>();

        public string ParentName { get; set; }

        public int Order { get; set; }

        public string DisplayName { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
        
        /// <summary>
        /// Devices with at least one of these features registered, must provide values
        /// </summary>
        public List<string> Features { get; set; }


        public AppSettingsGroupSyncDTO() { }

        /// <summary>
        /// Features is stored as passed, so it may be null.
        /// </summary>
        public AppSettingsGroupSyncDTO(string name, string displayName, string description, int order, string parentName, string tags, List<string> features)
        {
            Name = name;
            Description = description;
            DisplayName = displayName;
            Order = order;
            ParentName = parentName;
            Tags = GetTags(tags);
            Features = features;
        }

        /// <summary>
        /// Leaves Features null.
        /// </summary>
        public AppSettingsGroupSyncDTO(string name, string displayName, string description, int order, string parentName, string tags)
        {
            Name = name;
            Description = description;
            DisplayName = displayName;
            Order = order;
            ParentName = parentName;
            Tags = GetTags(tags);
        }
        
        public AppSettingsGroupSyncDTO(string name, string displayName, string description, int order, string parentName, List<string> tags, List<string> features)
        {
            Name = name;
            Description = description;
            DisplayName = displayName;
            Order = order;
            ParentName = parentName;
            // A null list becomes empty; a non-null list is kept by reference, so the caller's
            // later changes show here.
            Tags = (tags ?? new List<string>());
            Features = features;
        }

        public AppSettingsGroupSyncDTO(string name, string displayName, string description, int order, string parentName, List<string> tags)
        {
            Name = name;
            Description = description;
            DisplayName = displayName;
            Order = order;
            ParentName = parentName;
            Tags = (tags ?? new List<string>());
        }
        /// <summary>
        /// Parser from string to List
        /// </summary>
        public static List<string> GetTags(string tags)
        {
            // Splits without trimming or dropping empties: "a|b||c" gives a, b, an empty entry and
            // c, and an empty string gives one empty entry; null returns an empty list.
            var resultCollection = tags?.Split(AppSettingsGroupExt.TagsSplitter);
            if (resultCollection == null) return new List<string>();

            return resultCollection.ToList();
        }
                
    }
}
